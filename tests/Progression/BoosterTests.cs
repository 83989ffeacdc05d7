/*
 * Tests BoosterManager: a rolled booster is saved, counts down only after the level's start
 * trigger, shows its remaining time as minutes and seconds, and raises its ship stat on the next
 * start. The second test rolls many boosters, checks that the drill modifiers are never chosen,
 * and that expired boosters are dropped, including from the saved list. Boosters builds the
 * manager inactive with a display of two ability slots and a label for the rolled name, then
 * activates it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class BoosterTests : EngineTest
{
    static BoosterManager Boosters(float duration = 15 * 60f)
    {
        var go = Inactive("Boosters");
        var bm = go.AddComponent<BoosterManager>();
        bm.boosterDuration = duration;
        var bi = go.AddComponent<BoosterImages>();
        // One info per modifier value, with the value's name as text, so the rolled-name label
        // reads the enum name, such as "critDamage".
        bi.abilityInfos = Array.ConvertAll((CharacterConfig.modifier[])Enum.GetValues(typeof(CharacterConfig.modifier)),
            m => new BoosterImages.abilityInfo { typ = m, Text = m.ToString() });
        bi.abilityDisplays = new BoosterImages.abilityDisplay[2];
        for (int i = 0; i < 2; i++)
            bi.abilityDisplays[i] = new BoosterImages.abilityDisplay { abilityText = PilotScenes.Text("Left" + i), abilityImage = new GameObject("Icon" + i).AddComponent<Image>() };
        bi.rolledBoosterTypeName = PilotScenes.Text("Rolled");
        bm.bi = bi;
        go.SetActive(true);
        return bm;
    }

    [Fact]
    public void P10_a_booster_is_saved_counts_down_only_in_play_and_raises_the_stat()
    {
        BoosterManager bm = Boosters();
        LevelScene level = LevelScene.Build(levelDuration: 60f);
        Loop.Frames(2);

        UnityEngine.Random.InitState(2);   // rolls flyDynamic (no booster), then critDamage
        bm.addRandomBooster();
        BoosterManager.booster b = Assert.Single(bm.AllBoosters.boosters);
        Assert.Equal(CharacterConfig.modifier.critDamage, b.modifier);
        Assert.Equal("critDamage", bm.bi.rolledBoosterTypeName.text);
        Loop.Run(3f);   // waiting for the start: no count-down
        // 900 s is the default 15 × 60 s duration, unchanged while the level has not started.
        Assert.Equal(900f, b.restTime);

        level.gameState.triggerStart();
        Loop.Run(3f);
        // Three seconds of play take 900 to 897 s, shown as "14:57": 897 = 14 × 60 + 57.
        Assert.Equal(897f, b.restTime);
        Assert.Equal("14:57", bm.bi.abilityDisplays[0].abilityText.text);

        // A new run that keeps saved prefs; the hangar must reload the booster with its 897 s
        // left.
        Loop.Reset();   // the next start
        var h = PilotScenes.Hangar.Build();
        Loop.Run(3f);
        Assert.Equal(897f, Assert.Single(h.boosters.AllBoosters.boosters).restTime);
        // The critDamage booster is expected to add 5 sublevels to that stat and leave
        // weaponDamage at its base of 10.
        Assert.Equal(5, h.ship.critDamageMultiplier.__BoosterSublevel);
        Assert.Equal(15, h.ship.critDamageMultiplier.__OverallValue);   // 10 + 5 sublevels of +1
        Assert.Equal(10, h.ship.weaponDamage.__OverallValue);
        Assert.Empty(Loop.Errors);
    }

    [Fact]
    public void Boosters_never_boost_the_drill_and_run_out_in_play()
    {
        // A 2 s duration lets all 40 boosters run out within the test's run time.
        BoosterManager bm = Boosters(2f);
        LevelScene level = LevelScene.Build(levelDuration: 60f);
        Loop.Frames(2);
        // Rolls 40 boosters at once; every one must be among the nine listed modifiers.
        bm.addRandomBooster(40);
        Assert.All(bm.AllBoosters.boosters, b => Assert.Contains(b.modifier, new[] {
            CharacterConfig.modifier.armor, CharacterConfig.modifier.shield, CharacterConfig.modifier.shotDmg,
            CharacterConfig.modifier.critChance, CharacterConfig.modifier.powrupTime, CharacterConfig.modifier.shieldRegeneration,
            CharacterConfig.modifier.shotRate, CharacterConfig.modifier.critDamage, CharacterConfig.modifier.headHunter }));

        level.gameState.triggerStart();
        Loop.Run(2.5f);
        Assert.Equal(40, bm.AllBoosters.boosters.Count);   // 0 s left is still running
        Loop.Run(45f);   // expired boosters are dropped one a second
        Assert.Empty(bm.AllBoosters.boosters);
        // Once no booster is left, the first display slot shows empty text.
        Assert.Equal("", bm.bi.abilityDisplays[0].abilityText.text);
        // Reloading from saved data also finds no boosters, so dropped boosters are removed from
        // the saved list too.
        bm.loadBoosters();
        Assert.Empty(bm.AllBoosters.boosters);
        Assert.Empty(Loop.Errors);
    }
}
