// Stand-in for RoR2BepInExPack: loading the game's junk (cut) content, of which only the cut item
// CooldownOnCrit is needed here; the game's content load then includes it.
using RoR2;
using UnityEngine;

namespace RoR2BepInExPack
{
    public static class RoR2BepInExPack
    {
        public static void LoadJunkContent()
        {
            var cooldownOnCrit = ScriptableObject.CreateInstance<ItemDef>();
            cooldownOnCrit.name = "CooldownOnCrit";
            cooldownOnCrit.nameToken = "ITEM_COOLDOWNONCRIT_NAME";
            cooldownOnCrit.descriptionToken = "ITEM_COOLDOWNONCRIT_DESC";
            cooldownOnCrit.pickupToken = "ITEM_COOLDOWNONCRIT_PICKUP";
            cooldownOnCrit.loreToken = "ITEM_COOLDOWNONCRIT_LORE";
            cooldownOnCrit.pickupModelPrefab = new GameObject("PickupCooldownOnCrit");
            JunkContent.Items.CooldownOnCrit = cooldownOnCrit;
        }
    }
}
