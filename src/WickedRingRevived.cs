/*
 * Plugin entry point. Awake loads the game's junk content, builds the item, registers the content
 * pack provider and hooks stat recalculation and damage taken, then enables LookingGlass stats
 * when allowed. After the content packs are assigned, the item copies its text tokens and pickup
 * model from the junk CooldownOnCrit item.
 */
using BepInEx;
using R2API;
using UnityEngine;
using R2API.Utils;
using BepInEx.Configuration;
using RoR2;
using RoR2.ContentManagement;
using HG;
using RoR2BepInExPack;

namespace WickedRingRevived
{
    /// <summary>
    /// LookingGlass is a soft dependency, so the plugin loads without it; when it is present, it
    /// loads first and can be detected in Awake.
    /// </summary>
    [BepInDependency("___riskofthunder.RoR2BepInExPack")]
    [BepInDependency("com.bepis.r2api")]
    [BepInDependency("droppod.lookingglass", BepInDependency.DependencyFlags.SoftDependency)]
    [R2APISubmoduleDependency(nameof(ItemAPI), "LanguageAPI")]
    [BepInPlugin(ModGuid, ModName, ModVer)]
    
    public class WickedRingRevived : BaseUnityPlugin
    {
        private const string ModVer = "1.0.8";
        private const string ModName = "WickedRingRevived";
        private const string ModGuid = "com.ixladex.wickedringrevived";

        wickedItem item;

        public void Awake()
        {
            // Loads the junk content so that RoR2.JunkContent.Items.CooldownOnCrit exists when
            // ContentManager_onContentPacksAssigned reads it.
            RoR2BepInExPack.RoR2BepInExPack.LoadJunkContent();

            // Constructing the item sets the static Definition, which ContentPacks adds during
            // loading and the hooks below look up.
            item = new wickedItem();
            
            var contentPacks = new ContentPacks();

            contentPacks.Initialize();

            On.RoR2.CharacterBody.RecalculateStats += item.CharacterBody_RecalculateStats;
            On.RoR2.HealthComponent.TakeDamage += item.HealthComponent_TakeDamage;
            ContentManager.onContentPacksAssigned += ContentManager_onContentPacksAssigned;

            // The config entry defaults to true. Because the && checks the install state first,
            // Init is never called, and LookingGlass types are never loaded, when that mod is
            // missing.
            bool IsLookingGlassCompatActive = Config.Bind("Mod Compatability: LookingGlass", "Enable Compatability Patches?", true, "Add item stats to LookingGlass (if installed)?").Value;

            if (LookingGlassCompat.IsLookingGlassInstalled && IsLookingGlassCompatActive)
                LookingGlassCompat.Init(Logger);
        }

        /// <summary>
        /// Runs after the packs are assigned, when the junk item's data can be read; each token and
        /// the model are copied onto Definition from the same source item.
        /// </summary>
        public void ContentManager_onContentPacksAssigned(ReadOnlyArray<ReadOnlyContentPack> obj)
        {
            var cooldownOnCritJunk = RoR2.JunkContent.Items.CooldownOnCrit;
            wickedItem.Definition.nameToken = cooldownOnCritJunk.nameToken;
            wickedItem.Definition.descriptionToken = cooldownOnCritJunk.descriptionToken;
            wickedItem.Definition.pickupToken = cooldownOnCritJunk.pickupToken;
            wickedItem.Definition.pickupModelPrefab = cooldownOnCritJunk.pickupModelPrefab;
            wickedItem.Definition.loreToken = cooldownOnCritJunk.loreToken;
        }
    }
}
