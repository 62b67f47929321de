// The start: does the host's part (BepInEx loads the plug-in, the game loads its content), then
// plays a little. dotnet run --project example -- [rings] [--lookingglass]
using LookingGlass.ItemStatsNameSpace;
using RoR2;
using UnityEngine;
using WickedRingRevived;

int rings = args.Length > 0 && int.TryParse(args[0], out var count) ? count : 3;
Host.Start(args.Contains("--lookingglass"));

var item = wickedItem.Definition;
Console.WriteLine($"item: {item.name}, index {(int)item.itemIndex}");
Console.WriteLine($"tokens: {item.nameToken}, {item.descriptionToken}, {item.pickupToken}, {item.loreToken}");
Console.WriteLine($"icon: {(bool)item.pickupIconSprite}, pickup model: {(bool)item.pickupModelPrefab}");

var survivor = Host.Survivor(rings);
var bare = Host.Survivor(0);
survivor.RecalculateStats();
bare.RecalculateStats();
Console.WriteLine($"crit with {rings} rings: {survivor.crit}; with none: {bare.crit}");

var enemy = new GameObject("Lemurian").AddComponent<HealthComponent>();
enemy.health = 100;
Console.WriteLine($"cooldowns before: {string.Join(", ", survivor.skillLocator.cooldowns)}");
Hit("a crit", crit: true);
enemy.invincible = true;
Hit("a blocked crit", crit: true);
enemy.invincible = false;
Hit("a plain hit", crit: false);

if (ItemDefinitions.allItemDefinitions.TryGetValue((int)item.itemIndex, out var stats))
{
    var values = stats.calculateValuesFlat(rings);
    for (int i = 0; i < values.Count; i++)
        Console.WriteLine($"LookingGlass: {stats.descriptions[i]}{values[i]} ({stats.valueTypes[i]}, {stats.measurementUnits[i]})");
}
else
    Console.WriteLine("LookingGlass: no stats registered");

void Hit(string what, bool crit)
{
    var damageInfo = new DamageInfo { damage = 10, crit = crit, attacker = survivor.gameObject };
    enemy.TakeDamage(damageInfo);
    Console.WriteLine($"cooldowns after {what}{(damageInfo.rejected ? " (rejected)" : "")}: {string.Join(", ", survivor.skillLocator.cooldowns)}; enemy health {enemy.health}");
}

public static class Host
{
    /// <summary>
    /// BepInEx's part: registers the installed plug-ins, creates this one and calls Awake; then
    /// the game's content load.
    /// </summary>
    public static WickedRingRevived.WickedRingRevived Start(bool lookingGlass)
    {
        var metadata = (BepInEx.BepInPlugin)Attribute.GetCustomAttribute(typeof(WickedRingRevived.WickedRingRevived), typeof(BepInEx.BepInPlugin));
        BepInEx.Bootstrap.Chainloader.PluginInfos[metadata.GUID] = new BepInEx.PluginInfo();
        if (lookingGlass)
            BepInEx.Bootstrap.Chainloader.PluginInfos[LookingGlassCompat.GUID] = new BepInEx.PluginInfo();
        var plugin = new WickedRingRevived.WickedRingRevived();
        plugin.Awake();
        RoR2.ContentManagement.ContentManager.LoadContent();
        return plugin;
    }

    /// <summary>
    /// A survivor as the game spawns one: body, master with an inventory holding the rings, and
    /// four skills with cooldowns running.
    /// </summary>
    public static CharacterBody Survivor(int rings)
    {
        var gameObject = new GameObject("Survivor");
        var body = gameObject.AddComponent<CharacterBody>();
        body.baseCrit = 1;
        body.master = gameObject.AddComponent<CharacterMaster>();
        body.master.inventory = gameObject.AddComponent<Inventory>();
        body.master.inventory.GiveItem(wickedItem.Definition, rings);
        body.skillLocator = gameObject.AddComponent<SkillLocator>();
        body.skillLocator.cooldowns = new float[] { 2, 4, 6, 8 };
        return body;
    }
}
