// Stand-in for MMHOOK's On.RoR2 hooks: each hook added with += wraps what was there before and
// gets it as orig; the game's method runs the outermost.
using System;

namespace On.RoR2
{
    public static class CharacterBody
    {
        public delegate void orig_RecalculateStats(global::RoR2.CharacterBody self);
        public delegate void hook_RecalculateStats(orig_RecalculateStats orig, global::RoR2.CharacterBody self);

        internal static orig_RecalculateStats RecalculateStatsChain = self => self.BaseRecalculateStats();

        public static event hook_RecalculateStats RecalculateStats
        {
            add
            {
                var orig = RecalculateStatsChain;
                RecalculateStatsChain = self => value(orig, self);
            }
            // Removing a hook throws here; real MonoMod hooks can be removed with -=.
            remove => throw new NotSupportedException();
        }
    }

    public static class HealthComponent
    {
        public delegate void orig_TakeDamage(global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);
        public delegate void hook_TakeDamage(orig_TakeDamage orig, global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);

        internal static orig_TakeDamage TakeDamageChain = (self, damageInfo) => self.BaseTakeDamage(damageInfo);

        public static event hook_TakeDamage TakeDamage
        {
            add
            {
                var orig = TakeDamageChain;
                TakeDamageChain = (self, damageInfo) => value(orig, self, damageInfo);
            }
            remove => throw new NotSupportedException();
        }
    }
}
