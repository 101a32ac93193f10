/*
 * Drives the two private camp builders through reflection on a fresh RMScript, then reads back
 * what the RandomMap base class recorded: units, armies and triggers, in the order they were
 * created. The RandomMap constructor sets the thread-static Current, so ObjectDef placement during
 * the call lands on the map the test just made. Trigger and army indices in the asserts therefore
 * depend on the order in which a builder creates them.
 */
using System.Collections.Generic;
using System.Reflection;
using RandomMap;
using Xunit;

// Nothing in the script calls the camp builders yet, so these reach them by reflection on a map
// being generated, with the stand-in's Area handed in as a caller would.
public class CampTests
{
    /// <summary>
    /// GetMethod returns null for a missing or renamed method, so a rename fails here with a
    /// NullReferenceException. The arguments must match the parameter list in count and type, or
    /// Invoke throws. The int result comes back boxed and is unboxed by the cast.
    /// </summary>
    private static int Invoke(RMScript map, string strMethod, params object[] args)
    {
        return((int)typeof(RMScript).GetMethod(strMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(map, args));
    }

    private static int MakeCampInArea(RMScript map, string strFactoryUnit, Area spawnArea)
    {
        // The arguments are positional and must follow the builder's parameter order. The asserts
        // below depend on player 2, the 30-second start timer, the 10-second spawn interval, the
        // "50,60" target, the "Tents" grouping, the "CAMP_DONE" quest variable and the unit cap of
        // 4.
        return(Invoke(map, "Core_MakeCampInArea", 2, strFactoryUnit, "Soldier", 30.0f, 10.0f, "50,60", true, new Class("spawners"), spawnArea, 5.0f, 8.0f, "Tents", 1.0f, 2.0f, false, "CAMP_DONE", 4, -1));
    }

    private static int MakeCampAtLoc(RMScript map, float nSpawnInterval)
    {
        // The factory unit and grouping name are empty. The fractions 0.5 and 0.25 are expected to
        // be turned into meters against the map size that the test sets beforehand.
        return(Invoke(map, "Core_MakeCampAtLoc", 2, "", "Soldier", 0.0f, nSpawnInterval, "", false, new Class("spawners"), 0.5f, 0.25f, "", 0.0f, 0.0f, false, "", 0, (List<Constraint>)null, 0.0f, 0.0f, 19.0f, -1));
    }

    [Fact]
    public void CampInAreaSpawnsAtTheFactoryAndMarches()
    {
        RMScript map = new RMScript();

        Assert.Equal(2, MakeCampInArea(map, "Factory", new Area("camp", 100, 120, 20)));

        // Def is copied from the unit actually placed because ObjectDef ids come from a static
        // counter shared by every test, so no fixed value can match. Record equality then compares
        // the remaining fields, with Class compared by its name.
        Assert.Equal(new Unit(1, "Factory", 2, 100, 120, map.Units[0].Def, new Class("spawners")), map.Units[0]);
        Assert.Equal("Tents", map.Units[1].Proto);
        Assert.Equal("UtilsCA_CAMPA_1001_ARMY_SPAWN", map.Armies[1].Name);
        Assert.Equal(new[] { 1 }, map.Armies[1].Units);

        Trigger loop = map.Triggers[0];
        Assert.Equal(new object[] { "UtilsCA_CAMPA_1001_TRIGGER_LOOP", false, true }, new object[] { loop.Name, loop.Active, loop.Loop });
        // The trailing 0 is the index of the loop trigger, because CreateTrigger returns
        // Triggers.Count - 1 and the loop trigger was created first.
        Assert.Equal(new[] { "ArmyMove(2, 1, 50,60, true, 0)" }, map.Triggers[1].Effects);

        Trigger spawn = map.Triggers[2];
        Assert.False(spawn.Active);
        // The stub appends conditions in the order they are added, so this order is part of what
        // is checked. The checks are: the timer, army 2 near the factory at 100,120, fewer than 4
        // soldiers, CAMP_DONE still 0, population under 180, and ATTACK_COMPLETE still 0.
        Assert.Equal(new[] { "Timer(10)", "ArmyDistanceToPoint(2, 2, 100,120, <, 10)", "PlayerUnitCount(2, Soldier, <, 4)", "QuestVarCheck(CAMP_DONE, ==, 0)", "PlayerPopulation(2, <, 180)", "QuestVarCheck(ATTACK_COMPLETE, ==, 0)" }, spawn.Conditions);
        // FireEvent(1) names the trigger at index 1, which is the move trigger. In the same way,
        // the start trigger's FireEvent(2) below fires this spawn trigger.
        Assert.Equal(new[] { "ArmyDeploy(2, 1, Soldier, 100,120, 1, true)", "FireEvent(1)" }, spawn.Effects);

        Trigger start = map.Triggers[3];
        Assert.Equal(new object[] { "UtilsCA_CAMPA_1001_TRIGGER_START", true }, new object[] { start.Name, start.Active });
        Assert.Equal(new[] { "Timer(30)" }, start.Conditions);
        Assert.Equal(new[] { "FireEvent(2)" }, start.Effects);
    }

    [Fact]
    public void CampInAreaNeedsAnAreaAndAFactory()
    {
        RMScript map = new RMScript();

        // Both refusals must return -1 before anything is recorded; the three Empty checks show
        // that no partial unit, army or trigger is left behind.
        Assert.Equal(-1, MakeCampInArea(map, "Factory", null));
        Assert.Equal(-1, MakeCampInArea(map, "", new Area("camp", 100, 120, 20)));
        Assert.Empty(map.Units);
        Assert.Empty(map.Armies);
        Assert.Empty(map.Triggers);
    }

    [Fact]
    public void CampAtLocWithoutAFactoryDeploysAtTheLocation()
    {
        RMScript map = new RMScript();
        map.SizeX = 200;
        map.SizeZ = 100;

        // Without a factory the result is 0, and the spawn trigger is the first one created. With
        // SizeX 200 and SizeZ 100, the fractions give 0.5 × 200 = 100 and 0.25 × 100 = 25, which
        // is the deploy point 100,25.
        Assert.Equal(0, MakeCampAtLoc(map, 5.0f));
        Trigger spawn = map.Triggers[0];
        Assert.Equal(new[] { "Timer(5)", "PlayerPopulation(2, <, 180)", "QuestVarCheck(ATTACK_COMPLETE, ==, 0)" }, spawn.Conditions);
        Assert.Equal(new[] { "ArmyDeploy(2, 1, Soldier, 100,25, 1, true)" }, spawn.Effects);
        // A 5-second interval is expected to raise the spawn trigger to priority 4, while 6
        // seconds leaves it at 0.
        Assert.Equal(4, spawn.Priority);

        // Slower spawners keep the default priority.
        MakeCampAtLoc(map, 6.0f);
        Assert.Equal(0, map.Triggers[1].Priority);
    }
}
