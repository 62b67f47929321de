/*
 * Adds stat lines for the item to LookingGlass's item stats table once the item catalog is ready.
 * Init stores the logger and defers RegisterItemStats until ItemCatalog reports availability, when
 * the item has been given an index. RegisterItemStats fills parallel lists of descriptions, value
 * types and units, and their order must match the values that calculateValuesFlat returns. It
 * stores the result under the item's index, and any exception is logged instead of being thrown.
 */
using BepInEx;
using BepInEx.Bootstrap;
using BepInEx.Configuration;
using BepInEx.Logging;
using LookingGlass.ItemStatsNameSpace;
using R2API;
using R2API.Utils;
using RoR2;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using static LookingGlass.ItemStatsNameSpace.ItemStatsDef;

namespace WickedRingRevived;

internal static class LookingGlassCompat
{
    public const string GUID = "droppod.lookingglass";

    /// <summary>
    /// True when BepInEx has loaded a plugin with this GUID; the plugin checks it before calling
    /// Init, so LookingGlass types are touched only when that mod is present.
    /// </summary>
    public static bool IsLookingGlassInstalled => Chainloader.PluginInfos.ContainsKey(GUID);

    private static ManualLogSource logger;

    /// <summary>
    /// MethodImpl prevents Init from being inlined to prevent TypeLoadException if LookingGlass is not installed
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Init(ManualLogSource log)
    {
        logger = log;

        ItemCatalog.availability.CallWhenAvailable(RegisterItemStats);
    }

    /// <summary>
    /// MethodImpl prevents RegisterItemStats from being inlined to prevent TypeLoadException if LookingGlass is not installed
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void RegisterItemStats()
    {
        try
        {
            ItemDef itemDef = wickedItem.Definition;

            // Abort if there's a problem
            if (!itemDef || itemDef.itemIndex == ItemIndex.None) { return; }

            ItemStatsDef stats = new ItemStatsDef();
            stats.descriptions.Add("Crit Chance: ");
            stats.valueTypes.Add(ItemStatsDef.ValueType.Damage);
            stats.measurementUnits.Add(MeasurementUnits.Percentage);

            stats.descriptions.Add("Cooldown Reduction On Crit: ");
            stats.valueTypes.Add(ItemStatsDef.ValueType.Utility);
            stats.measurementUnits.Add(MeasurementUnits.Number);

            // The value list follows the description order. Crit stays at 0.05 for any stack
            // count, while cooldown reduction grows with stacks: 3 rings give 3.0.
            stats.calculateValuesFlat = (int count) => new List<float>
            {
                /* Crit Chance */ 0.05f,
                /* Cooldown Reduced */ 1.0f * count,
            };

            // The array is indexed by item index, which is safe only because the None case
            // returned early above; any entry already there is replaced.
            ItemDefinitions.allItemDefinitions[(int)itemDef.itemIndex] = stats;
        }
        catch (Exception ex)
        {
            logger?.LogError($"Failed to register LookingGlass item stats: {ex}");
        }
    }
}
