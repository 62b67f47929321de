// Stand-in for Risk of Rain 2's own assembly (RoR2, RoR2.ContentManagement and HG): the few game
// objects the plug-in touches, each doing its plain part, and the content load at startup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HG;
using RoR2.ContentManagement;
using UnityEngine;

namespace HG
{
    /// <summary>
    /// Holds the array but offers no Length or indexer, unlike HG's ReadOnlyArray.
    /// </summary>
    public readonly struct ReadOnlyArray<T>
    {
        private readonly T[] src;

        public ReadOnlyArray(T[] src)
        {
            this.src = src;
        }
    }
}

namespace RoR2
{
    public enum ItemIndex
    {
        None = -1,
    }

    public enum ItemTier
    {
        Tier1,
        Tier2,
        Tier3,
    }

    public class ItemDef : ScriptableObject
    {
        public ItemIndex itemIndex = ItemIndex.None;
        public string nameToken;
        public string descriptionToken;
        public string pickupToken;
        public string loreToken;
        public GameObject pickupModelPrefab;
        public Sprite pickupIconSprite;
        public ItemTier deprecatedTier;
    }

    public class ResourceAvailability
    {
        private bool available;
        private event Action onAvailable;

        public void CallWhenAvailable(Action callback)
        {
            if (available)
                callback();
            else
                onAvailable += callback;
        }

        internal void MakeAvailable()
        {
            available = true;
            onAvailable?.Invoke();
        }
    }

    public static class ItemCatalog
    {
        public static ResourceAvailability availability = new();
    }

    public static class JunkContent
    {
        public static class Items
        {
            // Set only once the junk content has been loaded.
            public static ItemDef CooldownOnCrit;
        }
    }

    public class Inventory : MonoBehaviour
    {
        private readonly Dictionary<ItemIndex, int> stacks = new();

        public void GiveItem(ItemDef itemDef, int count = 1)
        {
            if (itemDef.itemIndex != ItemIndex.None)
                stacks[itemDef.itemIndex] = GetItemCountEffective(itemDef) + count;
        }

        public int GetItemCountEffective(ItemDef itemDef) => stacks.TryGetValue(itemDef.itemIndex, out var count) ? count : 0;
    }

    public class CharacterMaster : MonoBehaviour
    {
        public Inventory inventory;
    }

    public class SkillLocator : MonoBehaviour
    {
        // Remaining cooldown of each skill, in seconds.
        public float[] cooldowns = new float[0];

        public void DeductCooldownFromAllSkillsServer(float seconds)
        {
            for (int i = 0; i < cooldowns.Length; i++)
                cooldowns[i] = Math.Max(0f, cooldowns[i] - seconds);
        }
    }

    public class CharacterBody : MonoBehaviour
    {
        public float baseCrit;
        public float crit;
        public CharacterMaster master;
        public SkillLocator skillLocator;

        // Runs through the hooks added to On.RoR2.CharacterBody.RecalculateStats.
        public void RecalculateStats() => On.RoR2.CharacterBody.RecalculateStatsChain(this);

        /// <summary>
        /// Only copies baseCrit into crit; the game's method works out every stat from level, items
        /// and buffs.
        /// </summary>
        internal void BaseRecalculateStats() => crit = baseCrit;
    }

    public class DamageInfo
    {
        public float damage;
        public bool crit;
        public GameObject attacker;
        public bool rejected;
    }

    public class HealthComponent : MonoBehaviour
    {
        public float health;
        public bool invincible;

        // Runs through the hooks added to On.RoR2.HealthComponent.TakeDamage.
        public void TakeDamage(DamageInfo damageInfo) => On.RoR2.HealthComponent.TakeDamageChain(this, damageInfo);

        /// <summary>
        /// Damage comes off health as given, with no armor, shield or barrier, unlike the game.
        /// </summary>
        internal void BaseTakeDamage(DamageInfo damageInfo)
        {
            if (invincible)
                damageInfo.rejected = true;
            else
                health -= damageInfo.damage;
        }
    }

    public static class Util
    {
        /// <summary>
        /// Prints a line instead of posting the sound event as the game does.
        /// </summary>
        public static void PlaySound(string soundString, GameObject gameObject) => Console.WriteLine($"sound: {soundString} on {gameObject.name}");
    }

    public enum ItemDisplayRuleType
    {
        ParentedPrefab,
    }

    public struct ItemDisplayRule
    {
        public ItemDisplayRuleType ruleType;
        public GameObject followerPrefab;
        public string childName;
        public Vector3 localPos;
        public Vector3 localAngles;
        public Vector3 localScale;
    }
}

namespace RoR2.ContentManagement
{
    public class NamedAssetCollection<T> : List<T>
    {
        public void Add(T[] assets) => AddRange(assets);
    }

    public class ContentPack
    {
        public string identifier;
        public NamedAssetCollection<ItemDef> itemDefs = new();

        /// <summary>
        /// Copies only the identifier and the items; the game's Copy copies every asset collection.
        /// </summary>
        public static void Copy(ContentPack src, ContentPack dest)
        {
            dest.identifier = src.identifier;
            dest.itemDefs.Clear();
            dest.itemDefs.Add(src.itemDefs.ToArray());
        }
    }

    public readonly struct ReadOnlyContentPack
    {
        private readonly ContentPack src;

        public ReadOnlyContentPack(ContentPack src)
        {
            this.src = src;
        }
    }

    public abstract class ContentPackLoadArgs
    {
        public float progress;

        public void ReportProgress(float progress) => this.progress = progress;
    }

    public class LoadStaticContentAsyncArgs : ContentPackLoadArgs
    {
    }

    public class GetContentPackAsyncArgs : ContentPackLoadArgs
    {
        public ContentPack output = new();
    }

    public class FinalizeAsyncArgs : ContentPackLoadArgs
    {
    }

    public interface IContentPackProvider
    {
        string identifier { get; }
        IEnumerator LoadStaticContentAsync(LoadStaticContentAsyncArgs args);
        IEnumerator GenerateContentPackAsync(GetContentPackAsyncArgs args);
        IEnumerator FinalizeAsync(FinalizeAsyncArgs args);
    }

    public static class ContentManager
    {
        public delegate void AddContentPackProviderDelegate(IContentPackProvider contentPackProvider);

        public static event Action<AddContentPackProviderDelegate> collectContentPackProviders;
        public static event Action<ReadOnlyArray<ReadOnlyContentPack>> onContentPacksAssigned;

        /// <summary>
        /// The game's content load at startup, as one call: collects the providers, runs their
        /// three steps, adds the junk pack if it was loaded, gives every item an index, assigns
        /// the packs, then makes the item catalog available.
        /// </summary>
        public static void LoadContent()
        {
            var providers = new List<IContentPackProvider>();
            collectContentPackProviders?.Invoke(providers.Add);
            var packs = new List<ContentPack>();
            // Each provider runs all three steps to completion here, in turn and in one call; the
            // game runs them as coroutines over frames, each step for all providers before the
            // next.
            foreach (var provider in providers)
            {
                var args = new GetContentPackAsyncArgs();
                Run(provider.LoadStaticContentAsync(new LoadStaticContentAsyncArgs()));
                Run(provider.GenerateContentPackAsync(args));
                Run(provider.FinalizeAsync(new FinalizeAsyncArgs()));
                packs.Add(args.output);
            }
            if (JunkContent.Items.CooldownOnCrit)
                packs.Add(new ContentPack { identifier = "RoR2.Junk", itemDefs = { new[] { JunkContent.Items.CooldownOnCrit } } });
            var itemDefs = packs.SelectMany(pack => pack.itemDefs).ToList();
            for (int i = 0; i < itemDefs.Count; i++)
                itemDefs[i].itemIndex = (ItemIndex)i;
            onContentPacksAssigned?.Invoke(new ReadOnlyArray<ReadOnlyContentPack>(packs.Select(pack => new ReadOnlyContentPack(pack)).ToArray()));
            ItemCatalog.availability.MakeAvailable();
        }

        private static void Run(IEnumerator coroutine)
        {
            while (coroutine.MoveNext())
            {
            }
        }
    }
}
