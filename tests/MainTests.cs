/*
 * Runs the whole script through Runner.Run against one scenario file, then checks status text,
 * terrain, units, triggers and quest variables. The scenario holds two Gr_ units for player 1, one
 * Ba_ villager for player 3 and one quest chest. The civ arguments decide which names the
 * replacements swap or drop before the file is read. Triggers are looked up by name rather than by
 * position, since their positions follow creation order.
 */
using System.IO;
using System.Linq;
using RandomMap;
using Xunit;

// Main as the runner joins it: name=value arguments in, what the stand-in recorded out.
public class MainTests
{
    /// <summary>
    /// Written once and shared by every test in the class; the tests only read it.
    /// </summary>
    private static readonly string s_strScenario = WriteScenario();

    private static string WriteScenario()
    {
        string strFile = Path.GetTempFileName();
        // The text uses the format InitializeFromScenario reads: a 200 by 100 size line, three
        // unit lines of proto, player, x and z, and one object line. The leading # line is skipped
        // as a comment.
        File.WriteAllText(strFile, "# test\nsize 200 100\nunit Gr_Civ_Villager 1 10 20\nunit Gr_Bldg_LookoutTower 1 30 40\nunit Ba_Civ_Villager 3 50 60\nobject Quest_Chest 70 80\n");
        return(strFile);
    }

    private static RMScript Run(params string[] args)
    {
        // The scenario path is appended after the caller's pairs, so scenarioFile is set for every
        // test that goes through this helper.
        return(Runner.Run(args.Append("scenarioFile=" + s_strScenario).ToArray()));
    }

    private static string[] UnitsOf(RMScript map)
    {
        return(map.Units.Select(u => $"{u.Proto} {u.Player} {u.X},{u.Z}").ToArray());
    }

    private static Trigger TriggerOf(RMScript map, string strName)
    {
        // Single throws when no trigger, or more than one, has the name, so a missing or
        // duplicated trigger fails the test at this point.
        return(map.Triggers.Single(t => t.Name == strName));
    }

    [Fact]
    public void MainBuildsTheMapFromTheScenario()
    {
        RMScript map = Run("player1=Greek", "player3=Babylonian");

        Assert.Equal("Done.", map.StatusText);
        Assert.Equal("Greek Inland", map.Terrain);
        // Each civ's prefix matches the units already in the file, so the names stay as written.
        // The chest is expected last, as player 0.
        Assert.Equal(new[] { "Gr_Civ_Villager 1 10,20", "Gr_Bldg_LookoutTower 1 30,40", "Ba_Civ_Villager 3 50,60", "Quest_Chest 0 70,80" }, UnitsOf(map));
        // Units[3] is the chest, and its Class record compares by name.
        Assert.Equal(new Class("questTargets"), map.Units[3].Class);
    }

    [Fact]
    public void MainRefusesAnEmptyScenarioFile()
    {
        // Calls Runner.Run directly so that scenarioFile is empty. The asserts expect Main to stop
        // before any terrain, unit or trigger is recorded.
        RMScript map = Runner.Run(new[] { "player1=Greek", "scenarioFile=" });

        Assert.Equal("Failed to load. Invalid scenarioFile.", map.StatusText);
        Assert.Null(map.Terrain);
        Assert.Empty(map.Units);
        Assert.Empty(map.Triggers);
    }

    [Fact]
    public void UnitsMatchTheHumanPlayersCivs()
    {
        // For an Egyptian player 1, the replacement keeps everything after the first two letters,
        // so "Gr_Civ_Villager" becomes "Eg" + "_Civ_Villager".
        Assert.Equal(new[] { "Eg_Civ_Villager 1 10,20", "Eg_Bldg_LookoutTower 1 30,40", "Ba_Civ_Villager 3 50,60", "Quest_Chest 0 70,80" }, UnitsOf(Run("player1=Egyptian", "player3=Babylonian")));
        // Without a human player 3 the Babylonian villagers are dropped.
        Assert.Equal(new[] { "Eg_Civ_Villager 1 10,20", "Eg_Bldg_LookoutTower 1 30,40", "Quest_Chest 0 70,80" }, UnitsOf(Run("player1=Egyptian")));
    }

    [Fact]
    public void HumanPlayersReachAgeThreeAtTimeZero()
    {
        RMScript map = Run("player1=Greek", "player3=Babylonian");
        // The 1002 suffix ties this test to the order in which UtilsCH triggers are created, since
        // the index grows by one per trigger.
        Trigger upgrade = TriggerOf(map, "UtilsCH_1002_UPGRADE_TECH");

        Assert.True(upgrade.Active);
        Assert.Equal(new[] { "Timer(0)" }, upgrade.Conditions);
        // Donkey Carts: start tech, ages 2 and 3 with their dummy techs, then age 4 obtainable.
        Assert.Equal(new[] { "SetTechStatus(3, 113, 2)", "SetTechStatus(3, 110, 2)", "SetTechStatus(3, 442, 2)", "SetTechStatus(3, 111, 2)", "SetTechStatus(3, 443, 2)", "SetTechStatus(3, 112, 1)" }, upgrade.Effects.Skip(4).Take(6));
        // Eight lines of four, and the three dummy techs that aren't -1.
        Assert.Equal(35, upgrade.Effects.Count);
        // UtilsCH_UpgradeTech skips dummy entries that hold -1, so no -1 tech reaches
        // SetTechStatus.
        Assert.DoesNotContain("SetTechStatus(3, -1, 2)", upgrade.Effects);
    }

    [Fact]
    public void AgeBuildingsByCiv()
    {
        RMScript map = Run("player1=Egyptian", "player3=Babylonian");
        // Egyptian player 1 is expected to get two temples and Babylonian player 3 one ziggurat.
        // The locations print as x,z strings.
        Assert.Equal(new[] { "UnitCreate(1, Eg_Bldg_Temple1, 188,82)", "UnitCreate(1, Eg_Bldg_Temple2, 188,74)" }, TriggerOf(map, "P1_SetUpAgeBuildings").Effects);
        Assert.Equal(new[] { "UnitCreate(3, Ba_Bldg_Ziggurat, 188,147)" }, TriggerOf(map, "P3_SetUpAgeBuildings").Effects);

        // A Greek player still gets this trigger, but with no effects.
        Assert.Empty(TriggerOf(Run("player1=Greek"), "P1_SetUpAgeBuildings").Effects);
    }

    [Theory]
    [InlineData("5", 0, "ModifyProtoUnit(0, Nugget, Hitpoints, 150)")]
    [InlineData("31", 2, "ModifyProtoUnit(0, Nugget, Hitpoints, 225)")]
    [InlineData("99", 4, "ModifyProtoUnit(0, Nugget, Hitpoints, 700)")]
    public void PlayerTierSetsNuggetStrength(string strLevel, int nTier, string strHitpoints)
    {
        RMScript map = Run("player1=Greek", "playerLevel=" + strLevel);

        // The tier is (clamped level − starting level) / levels per tier. Each case checks that
        // the stored value is the one the matching nugget tables are indexed by.
        Assert.Equal(nTier, map.QuestVars["GT_PlayerTier"]);
        // Effects[0] is the hitpoints change because UtilsGT_Init adds it before the two damage
        // changes.
        Assert.Equal(strHitpoints, TriggerOf(map, "UtilsGT_1001_NUGGET_STRENGTH").Effects[0]);
    }
}
