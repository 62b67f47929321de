/*
 * Defines the item and its behaviour. Construction loads an icon from an embedded asset bundle and
 * builds the ItemDef, which other classes reach through the static Definition. The plugin attaches
 * the two hook methods: one adds flat crit after stats are recalculated, the other cuts skill
 * cooldowns when a holder lands a critical hit that is not rejected. BuildDisplayRules says where
 * the model sits on each survivor's body.
 */
using BepInEx;
using BepInEx.Configuration;
using R2API;
using RoR2;
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace WickedRingRevived
{
    partial class wickedItem
    {
        public GameObject ItemModel;
        public Sprite ItemIcon;

        /// <summary>
        /// Static, so it is shared by all instances; each new wickedItem replaces it with a fresh
        /// ItemDef.
        /// </summary>
        public static ItemDef Definition { get; private set; }

        public wickedItem()
        {
            // Must run before BuildItemDefinition, which copies ItemIcon into the definition.
            LoadAssets();
            Definition = BuildItemDefinition();
        }

        private void LoadAssets()
        {
            // Reads the asset bundle embedded as a manifest resource in this assembly; the stream
            // is disposed once the icon has been loaded.
            using (Stream bundleStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("WickedRingRevived.wickedringrevived"))
            {
                var bundle = AssetBundle.LoadFromStream(bundleStream);

                ItemIcon = bundle.LoadAsset<Sprite>("Assets/wickedring/texwickedringicon.png");
            }
        }

        /// <summary>
        /// Tokens and the pickup model are copied from the cut item once the content packs are
        /// assigned. The tier goes through deprecatedTier because the tier catalog is not loaded yet.
        /// </summary>
        private ItemDef BuildItemDefinition()
        {
            ItemDef itemDef = ScriptableObject.CreateInstance<ItemDef>();
            itemDef.name = "WickedRingRevived";
            itemDef.deprecatedTier = ItemTier.Tier2;
            itemDef.pickupIconSprite = ItemIcon;
            return itemDef;
        }

        /// <summary>
        /// Returns rules keyed by body model name. Each rule parents ItemModel to a named child
        /// transform, mostly FootL, with a local position, Euler angles in degrees and a uniform
        /// scale.
        /// </summary>
        public ItemDisplayRuleDict BuildDisplayRules()
        {
            ItemDisplayRuleDict rules = new ItemDisplayRuleDict(Array.Empty<ItemDisplayRule>());

            rules.Add("mdlCommandoDualies", new ItemDisplayRule[]
            {
                new ItemDisplayRule
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "FootL",
                    localPos = new Vector3(0.01159f, 0.14157f, -0.06636f),
                    localAngles = new Vector3(300.0000f, 180.0000f, 180.0000f),
                    localScale = new Vector3(0.1f, 0.1f, 0.1f),
                }
            });
            rules.Add("mdlHuntress", new ItemDisplayRule[]
            {
                new ItemDisplayRule
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "FootL",
                    localPos = new Vector3(0.01371f, 0.05648f, -0.09268f),
                    localAngles = new Vector3(300.0000f, 180.0000f, 180.0000f),
                    localScale = new Vector3(0.075f, 0.075f, 0.075f),
                }
            });
            // This body attaches the model to MainWheelL instead of a foot, with scale 1.
            rules.Add("mdlToolbot", new ItemDisplayRule[]
            {
                new ItemDisplayRule
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "MainWheelL",
                    localPos = new Vector3(-0.01748f, 1.08975f, -1.52357f),
                    localAngles = new Vector3(300.0000f, 0.0000f, 0.0000f),
                    localScale = new Vector3(1f, 1f, 1f),
                }
            });
            rules.Add("mdlEngi", new ItemDisplayRule[]
            {
                new ItemDisplayRule
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "FootL",
                    localPos = new Vector3(-0.00026f, 0.20756f, -0.12849f),
                    localAngles = new Vector3(310.0000f, 180.0000f, 180.0000f),
                    localScale = new Vector3(0.1f, 0.1f, 0.1f),
                }
            });
            rules.Add("mdlMage", new ItemDisplayRule[]
            {
                new ItemDisplayRule
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "FootL",
                    localPos = new Vector3(-0.01180f, 0.09237f, -0.05244f),
                    localAngles = new Vector3(15.0000f, 180.0000f, 180.0000f),
                    localScale = new Vector3(0.075f, 0.075f, 0.075f),
                }
            });
            rules.Add("mdlMerc", new ItemDisplayRule[]
            {
               new ItemDisplayRule
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "FootL",
                    localPos = new Vector3(-0.00364f, 0.07695f, -0.06853f),
                    localAngles = new Vector3(340.0000f, 180.0000f, 180.0000f),
                    localScale = new Vector3(0.075f, 0.075f, 0.075f),
                }
            });
            rules.Add("mdlTreebot", new ItemDisplayRule[]
            {
                new ItemDisplayRule
                {
                    // This body attaches the model to FootFrontL, with scale 0.3.
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "FootFrontL",
                    localPos = new Vector3(0.00159f, 0.02400f, -0.00071f),
                    localAngles = new Vector3(0.0000f, 120.0000f, 180.0000f),
                    localScale = new Vector3(0.3f, 0.3f, 0.3f),
                }
            });
            rules.Add("mdlLoader", new ItemDisplayRule[]
            {
                new ItemDisplayRule
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "FootL",
                    localPos = new Vector3(0.01360f, 0.04410f, -0.08881f),
                    localAngles = new Vector3(0.00001f, 180.0000f, 180.0000f),
                    localScale = new Vector3(0.1f, 0.1f, 0.1f),
                }
            });
            rules.Add("mdlCroco", new ItemDisplayRule[]
            {
                new ItemDisplayRule
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "FootL",
                    localPos = new Vector3(-0.16550f, 0.32189f, -1.29760f),
                    localAngles = new Vector3(10f, 180.0000f, 180.0000f),
                    localScale = new Vector3(0.500f, 0.500f, 0.500f),
                }
            });
            rules.Add("mdlCaptain", new ItemDisplayRule[]
            {
                new ItemDisplayRule
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "FootL",
                    localPos = new Vector3(0.05678f, 0.12228f, -0.13881f),
                    localAngles = new Vector3(345.0000f, 150.0000f, 180.0000f),
                    localScale = new Vector3(0.08f, 0.08f, 0.08f),
                }
            });
            rules.Add("mdlBandit2", new ItemDisplayRule[]
            {
                new ItemDisplayRule
                {
                    ruleType = ItemDisplayRuleType.ParentedPrefab,
                    followerPrefab = ItemModel,
                    childName = "FootL",
                    localPos = new Vector3(0.02064f, 0.09363f, -0.11238f),
                    localAngles = new Vector3(330.0000f, 170.0000f, 180.0000f),
                    localScale = new Vector3(0.1f, 0.1f, 0.1f),
                }
            });

            return rules;
        }

        /// <summary>
        /// The original runs first so the bonus is added on top of the crit value it computes. The
        /// bonus is a flat 5 for any positive count, so 1 ring and 10 rings both give +5.
        /// </summary>
        public void CharacterBody_RecalculateStats(On.RoR2.CharacterBody.orig_RecalculateStats orig, CharacterBody self)
        {
            orig(self);
            // Body, master and inventory are checked in turn; if any is missing, no bonus is
            // added.
            if (self)
            {
                if (self.master)
                {
                    if (self.master.inventory)
                    {
                        if (self.master.inventory.GetItemCountEffective(Definition) > 0)
                        {
                            self.crit += 5;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The original runs first, so damageInfo.rejected reflects the outcome of this hit. Only
        /// critical hits that were not rejected go on to the attacker lookup.
        /// </summary>
        public void HealthComponent_TakeDamage(On.RoR2.HealthComponent.orig_TakeDamage orig, HealthComponent self, DamageInfo damageInfo)
        {
            orig(self, damageInfo);
            if (damageInfo.crit && !damageInfo.rejected)
            {
                if (damageInfo.attacker)
                {
                    // The attacker is a GameObject; the holder's stats and skills live on its
                    // CharacterBody.
                    var attacker = damageInfo.attacker.GetComponent<CharacterBody>();
                    if (attacker)
                    {
                        var master = attacker.master;
                        if (master)
                        {
                            var itemCount = master.inventory.GetItemCountEffective(Definition);
                            if (itemCount > 0)
                            {
                                // One second per stack: 3 rings take 3 seconds off the cooldown of
                                // every skill.
                                var duration = 1.0f * itemCount;
                                var skillLocator = attacker.skillLocator;
                                if (skillLocator)
                                {
                                    skillLocator.DeductCooldownFromAllSkillsServer(duration);
                                }
                                // The sound plays for any positive item count, even when the
                                // attacker has no skill locator and no cooldown was cut.
                                Util.PlaySound("Play_item_proc_crit_cooldown", damageInfo.attacker.gameObject);
                            }
                        }
                    }
                }
            }
        }
    }
}
