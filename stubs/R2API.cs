// Stand-in for R2API: the ItemAPI type named in the submodule attribute, and the display rule table.
using System;
using System.Collections.Generic;
using RoR2;

namespace R2API
{
    public static class ItemAPI
    {
    }

    /// <summary>
    /// Display rules by body model name; the default rules serve models that are not listed.
    /// </summary>
    public class ItemDisplayRuleDict : Dictionary<string, ItemDisplayRule[]>
    {
        public ItemDisplayRuleDict(params ItemDisplayRule[] defaultRules)
        {
            DefaultRules = defaultRules;
        }

        public ItemDisplayRule[] DefaultRules { get; }
    }
}

namespace R2API.Utils
{
    [AttributeUsage(AttributeTargets.Class)]
    public class R2APISubmoduleDependency : Attribute
    {
        public R2APISubmoduleDependency(params string[] submoduleNames)
        {
            SubmoduleNames = submoduleNames;
        }

        public string[] SubmoduleNames { get; }
    }
}
