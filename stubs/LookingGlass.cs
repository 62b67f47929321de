// Stand-in for LookingGlass: the item stats definition and the table it is read from, by item index.
using System;
using System.Collections.Generic;

namespace LookingGlass.ItemStatsNameSpace
{
    public class ItemStatsDef
    {
        public enum ValueType
        {
            Damage,
            Utility,
        }

        public enum MeasurementUnits
        {
            Percentage,
            Number,
        }

        public List<string> descriptions = new();
        public List<ValueType> valueTypes = new();
        public List<MeasurementUnits> measurementUnits = new();
        public Func<int, List<float>> calculateValuesFlat;
    }

    public static class ItemDefinitions
    {
        public static Dictionary<int, ItemStatsDef> allItemDefinitions = new();
    }
}
