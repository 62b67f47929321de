/*
 * Tests the plug-in against the stubbed game through an xunit class fixture, Started, which starts
 * it once with LookingGlass installed. Each test then builds survivors with Host.Survivor and
 * drives them through the stubbed hooks, or reads the statics the plug-in's start filled:
 * wickedItem.Definition, the junk item and LookingGlass's item table. All tests share that one
 * started state.
 */
using System.Reflection;
using LookingGlass.ItemStatsNameSpace;
using RoR2;
using UnityEngine;
using WickedRingRevived;
using Xunit;

/// <summary>
/// The game's state is static, so the plug-in is started once for the whole run, as the example
/// starts it, with LookingGlass installed.
/// </summary>
public class Started
{
    public WickedRingRevived.WickedRingRevived Plugin { get; } = Host.Start(lookingGlass: true);
}

public class JobTests : IClassFixture<Started>
{
    private readonly Started started;

    public JobTests(Started started)
    {
        this.started = started;
    }

    [Fact]
    public void ItemIsRegisteredWithTheCutItemsTextAndModel()
    {
        var item = wickedItem.Definition;
        var junk = JunkContent.Items.CooldownOnCrit;
        Assert.NotEqual(ItemIndex.None, item.itemIndex);
        // The index must differ from the junk item's, so the ring is its own registered item and
        // not the cut item reused.
        Assert.NotEqual(junk.itemIndex, item.itemIndex);
        Assert.Equal(new[] { junk.nameToken, junk.descriptionToken, junk.pickupToken, junk.loreToken },
            new[] { item.nameToken, item.descriptionToken, item.pickupToken, item.loreToken });
        Assert.Same(junk.pickupModelPrefab, item.pickupModelPrefab);
    }

    [Fact]
    public void CritBonusIsAFlatFiveWhileARingIsHeld()
    {
        var crits = new[] { 0, 1, 3 }.Select(rings =>
        {
            var body = Host.Survivor(rings);
            body.RecalculateStats();
            return body.crit;
        });
        // No ring gives 1, the survivor's own crit; one ring and three rings both give 6, so the
        // bonus is a flat 5 that does not grow with stacks.
        Assert.Equal(new[] { 1f, 6f, 6f }, crits);
    }

    [Fact]
    public void OnlyAnAcceptedCritByAHolderTakesOneSecondPerRingOffEveryCooldown()
    {
        var holder = Host.Survivor(3);
        var bare = Host.Survivor(0);
        var enemy = new GameObject("Lemurian").AddComponent<HealthComponent>();
        void Hit(CharacterBody attacker, bool crit) => enemy.TakeDamage(new DamageInfo { damage = 1, crit = crit, attacker = attacker.gameObject });

        Hit(holder, crit: true);
        // With three rings each cooldown drops by 3 and clamps at zero: the bare survivor's 2, 4,
        // 6, 8 become 0, 1, 3, 5.
        Assert.Equal(new[] { 0f, 1f, 3f, 5f }, holder.skillLocator.cooldowns);
        Hit(holder, crit: false);
        Hit(bare, crit: true);
        enemy.invincible = true;
        Hit(holder, crit: true);
        // A hit that is not a crit, a crit from a survivor without the ring, and a crit the
        // invincible enemy rejects leave every cooldown unchanged.
        Assert.Equal(new[] { 0f, 1f, 3f, 5f }, holder.skillLocator.cooldowns);
        Assert.Equal(new[] { 2f, 4f, 6f, 8f }, bare.skillLocator.cooldowns);
    }

    [Fact]
    public void LookingGlassStatsGiveFivePercentAndOnePerRing()
    {
        var stats = ItemDefinitions.allItemDefinitions[(int)wickedItem.Definition.itemIndex];
        // For three rings the values are 0.05, the flat 5% crit as a fraction, and 3, one second
        // per ring; each of the other lists needs one entry per value.
        Assert.Equal(new[] { 0.05f, 3f }, stats.calculateValuesFlat(3));
        Assert.Equal(2, stats.descriptions.Count);
        Assert.Equal(2, stats.valueTypes.Count);
        Assert.Equal(2, stats.measurementUnits.Count);
    }

    [Fact]
    public void DisplayRulesCoverTheElevenModels()
    {
        // The wickedItem instance is a private instance field of the plug-in, so it is read by
        // reflection.
        var item = (wickedItem)typeof(WickedRingRevived.WickedRingRevived).GetField("item", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(started.Plugin);
        var rules = item.BuildDisplayRules();
        Assert.Equal(11, rules.Count);
        var toolbot = Assert.Single(rules["mdlToolbot"]);
        Assert.Equal("MainWheelL", toolbot.childName);
        Assert.Equal(new Vector3(1f, 1f, 1f), toolbot.localScale);
    }
}
