/*
 * Main builds the map: it runs a GT pre-init step, reads the scenarioFile variable and stops early
 * if that is empty. Otherwise it registers civ-matching unit replacements, loads the terrain and
 * scenario, and places external objects of a quest class. It then runs the GT init and finishes
 * with PostInitSetup, which raises the human and co-op players to age 3 and creates a trigger per
 * player that grants civ-specific buildings. The fields hold the tables and running counters
 * shared with the other partial files; the camp builders, for example, read m_CurrentCampIndex and
 * m_MaxPopAllowed.
 */
using System;
using System.Collections.Generic;
using RandomMap;

public partial class RMScript : RandomMap.RandomMap
{
    public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();

    public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();

    private Class playerGroupingClass = new Class("player Grouping");

    private string m_PopupTextResourceBonus = "{61954}";

    private int m_CurrentCTTriggerIndex = 1001;
    private int m_CurrentCHTriggerIndex = 1001;

    private int m_TechStatusActive = 2;
    private int m_TechStatusObtainable = 1;

    /// <summary>
    /// Holds eight entries, one for each row of the three eight-row, three-column tables below; the
    /// row comments name the same techs in the same order in each table.
    /// </summary>
    private int[] m_TechData_Start = new int[] { 74, 113, 780, 833, 1916, 1420, 1576, 2364 };
    private int[,] m_TechData_Age = new int[,]
    {
        {
            //Ox Cart
            0,
            1,
            2
        },
        {
            //Donkey Carts
            110,
            111,
            112
        },
        {
            //Mule Carts
            773,
            774,
            775
        },
        {
            //Support Hull
            830,
            831,
            832
        },
        {
            //Wagon Cargo
            1917,
            1918,
            1919
        },
        {
            //Phalanx
            1483,
            1418,
            1419
        },
        {
            //Pressing Attack
            1573,
            1574,
            1575
        },
        {
            //Popular Assemblies
            2365,
            2366,
            2367
        }
    };

    private int[,] m_TechData_ChampionAge = new int[,]
    {
        {
            //Ox Cart
            0,
            1498,
            1179
        },
        {
            //Donkey Carts
            110,
            111,
            112
        },
        {
            //Mule Carts
            1777,
            1499,
            1181
        },
        {
            //Support Hull
            1757,
            1500,
            1180
        },
        {
            //Wagon Cargo
            1917,
            1992,
            1993
        },
        {
            //Phalanx
            1483,
            1501,
            1505
        },
        {
            //Pressing Attack
            1744,
            1646,
            1648
        },
        {
            //Popular Assemblies
            2365,
            2467,
            2468
        }
    };

    /// <summary>
    /// Uses -1 in the slots where the ChampionAge and Age tables hold an ID, so only the Donkey
    /// Carts row and the first Phalanx slot carry values.
    /// </summary>
    private int[,] m_TechData_DummyAge = new int[,]
    {
        {
            //Ox Cart
            -1,
            -1,
            -1
        },
        {
            //Donkey Carts
            442,
            443,
            444
        },
        {
            //Mule Carts
            -1,
            -1,
            -1
        },
        {
            //Support Hull
            -1,
            -1,
            -1
        },
        {
            //Wagon Cargo
            -1,
            -1,
            -1
        },
        {
            //Phalanx
            1484,
            -1,
            -1
        },
        {
            //Pressing Attack
            -1,
            -1,
            -1
        },
        {
            //Popular Assemblies
            -1,
            -1,
            -1
        }
    };

    private int _gtCurrentTrackingIndex = 1001;

    private readonly int _gtLevelsPerTier = 5;
    private readonly int _gtMaxPlayerLevel = 40;

    /// <summary>
    /// These three arrays hold five values each and line up slot by slot, so one index picks the HP
    /// and both DPS values together.
    /// </summary>
    private readonly float[] _gtNuggetHp = { 150, 180, 225, 450, 700 };
    private readonly float[] _gtNuggetMeleeDps = { 0.18f, 0.18f, 0.27f, 0.55f, 0.7f };
    private readonly float[] _gtNuggetRangedDps = { 0.15f, 0.15f, 0.27f, 0.55f, 0.7f };

    private readonly string _gtPlayerTier = "GT_PlayerTier";
    
    private readonly int _gtStartingPlayerLevel = 20;

    /// <summary>
    /// Each camp builder appends this to every army, object and trigger name it makes and then
    /// increments it, so camp 1001 and camp 1002 never share a name.
    /// </summary>
    private int m_CurrentCampIndex = 1001;
    private int m_CurrentGroupIndex = 1001;
    private int m_CurrentForceCompleteIndex = 1;
    private int m_CurrentObjectIndex = 1;
    private int m_CurrentAreaIndex = 1;

    /// <summary>
    /// The camp spawn triggers deploy only while the player's population is below this, so camps
    /// stop near 180.
    /// </summary>
    private int m_MaxPopAllowed = 180;

    /// <summary>
    /// Fixed slots: the human player is 1 and the co-op partner is 3; PreInitSetup and
    /// PostInitSetup check slot 3 with IsPlayerHuman before using it.
    /// </summary>
    private int m_HumanPlayerID = 1;
    private int m_CoOpHumanPlayerID = 3;
    
    public override void Main()
    {
        // Runs before the scenarioFile check, so it still runs when loading fails.
        UtilsGT_PreInit();

        SetStatusText("", 0.01f);
        string strFilename = VariableGet("scenarioFile", "");

        // VariableGet defaults to "", so a missing variable and an empty one both end Main here
        // with a failure status and no map setup.
        if(string.IsNullOrEmpty(strFilename))
        {
            SetStatusText("Failed to load. Invalid scenarioFile.", 1.0f);
            return;
        }

        // Unit replacements are registered before InitializeFromScenario is called.
        PreInitSetup();
        GetTerrain("Greek Inland");
        InitializeFromScenario(strFilename);
        SetSkipBeautify(true);

        //Quest class
        Class questClass = new Class("questTargets");
        Constraint questTargetConstraint = new ClassDistanceConstraint("quest target constraint", questClass, 30);
        ExternalObjectSet questObjs = PlaceExternalObjects(questClass, 0);

        UtilsGT_Init();

        FinishMapVisuals();
        PostInitSetup(questClass, questObjs);
        SetStatusText("Done.", 1.0f);
    }

    private void PreInitSetup()
    {
        UtilsCH_ReplaceUnitToMatchPlayerCiv("Gr_Bldg_LookoutTower", m_HumanPlayerID);
        UtilsCH_ReplaceUnitToMatchPlayerCiv("Gr_Civ_Villager", m_HumanPlayerID);
        if (IsPlayerHuman(m_CoOpHumanPlayerID))
        {
            UtilsCH_ReplaceUnitToMatchPlayerCiv("Ba_Civ_Villager", m_CoOpHumanPlayerID);
        }
        else
        {
            // When slot 3 has no human, this villager is given an empty replacement name rather
            // than a civ-matched one.
            AddObjectReplacement("Ba_Civ_Villager", "");
        }
    }

    private void FinishMapVisuals()
    {
    }

    private void PostInitSetup(Class cQuestClass, ExternalObjectSet objSet)
    {
        TechLevelSet techLevelSet = new TechLevelSet();
        // One TechLevelSet at age 3 is shared by both players' upgrades.
        techLevelSet.PlayerAge = 3;

        UtilsCH_UpgradeTech(m_HumanPlayerID, techLevelSet, 0.0f);
        SetUpAgeBuildings(m_HumanPlayerID);

        if(IsPlayerHuman(m_CoOpHumanPlayerID))
        {
            UtilsCH_UpgradeTech(m_CoOpHumanPlayerID, techLevelSet, 0.0f);
            SetUpAgeBuildings(m_CoOpHumanPlayerID);
        }
    }

    private void SetUpAgeBuildings(int PlayerID)
    {
        string playerCiv = GetPlayerCiv(PlayerID);
        // The UnitCreate effects below are added after this call, the same create-then-add order
        // the camp builders use for their triggers.
        CreateTrigger("P" + PlayerID + "_SetUpAgeBuildings", true, true, false, 4, false, false);

        // Only the human and co-op players get fixed spots; for any other ID these stay empty.
        string firstBuildingLocation = "";
        string secondBuildingLocation = "";
        if (PlayerID == m_HumanPlayerID)
        {
            // The second building sits 8 units lower in z than the first, for example 82 and 74
            // here and 147 and 139 for the co-op player.
            firstBuildingLocation = GetTriggerLocationString(188, 82);
            secondBuildingLocation = GetTriggerLocationString(188, 74);
        }
        else if (PlayerID == m_CoOpHumanPlayerID)
        {
            firstBuildingLocation = GetTriggerLocationString(188, 147);
            secondBuildingLocation = GetTriggerLocationString(188, 139);
        }

        // Civs are matched by substring, with "Eg" checked first; a civ matching neither check
        // gets a trigger with no effects.
        if(playerCiv.Contains("Eg"))
        {
            //give the player some age locked buildings
            TriggerEffect_UnitCreate(PlayerID, "Eg_Bldg_Temple1", firstBuildingLocation);
            TriggerEffect_UnitCreate(PlayerID, "Eg_Bldg_Temple2", secondBuildingLocation);
        }
        else if(playerCiv.Contains("Ba"))
        {
            //give the player some age locked buildings
            //babylon gets the shrines/ziggurats
            TriggerEffect_UnitCreate(PlayerID, "Ba_Bldg_Ziggurat", firstBuildingLocation);
        }
    }
}
