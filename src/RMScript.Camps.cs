using System;
using System.Collections.Generic;
using RandomMap;

public partial class RMScript : RandomMap.RandomMap {
    /// <summary>
    /// Builds one enemy camp: places a factory unit inside spawnArea, then creates triggers that
    /// deploy strDeployUnit at the factory on a timer and march the deploy army to strTargetLoc.
    /// Returns the spawn trigger index, or -1 when nothing was built.
    /// </summary>
    private int Core_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, int nPredefinedArmyID)
    {
        // Without an area or a factory unit there is no position to deploy from, so no army or
        // trigger is created and the camp index is not advanced.
        if ((spawnArea == null) || String.IsNullOrEmpty(strFactoryUnit))
        {
            return(-1);
        }

        //Actual location of units
        float locX = 0.0f;
        float locZ = 0.0f;

        string prefixString = "UtilsCA_CAMPA_";
        string strTriggerState = "true";
        string strTriggerLocation = null;
        int nMoveTriggerIndex = -1;
        int nSpawnTriggerIndex = -1;
        int nCycleTriggerIndex = -1;
        int nGroupArmyId = -1;

        // A caller-supplied army lets several camps feed one formation; -1 means this camp gets
        // its own deploy army.
        int nFormationArmyId = nPredefinedArmyID;
        if (nFormationArmyId == (-1))
        {
            nFormationArmyId = CreateArmy(playerID, prefixString + m_CurrentCampIndex + "_ARMY_DEPLOY");
        }

        //Create the factory object
        ObjectDef factoryDef = new ObjectDef(prefixString + m_CurrentCampIndex + "_FACTORY");
        factoryDef.AddItem(strFactoryUnit, 1, 0);
        factoryDef.AddToClass(cSpawnerClass);
        // Zero or negative distances skip the constraint, so the factory may sit on the area edge
        // or next to another spawner.
        if (nEdgeDist > 0.0f)
        {
            Constraint edgeConstraint = new EdgeDistanceConstraint(prefixString + m_CurrentCampIndex + "_EDGE", spawnArea, nEdgeDist);
            factoryDef.AddConstraint(edgeConstraint);
        }
        if (nClassDist > 0.0f)
        {
            Constraint classConstraint = new ClassDistanceConstraint(prefixString + m_CurrentCampIndex + "_CLASS", cSpawnerClass, nClassDist);
            factoryDef.AddConstraint(classConstraint);
        }

        // The placed factory's position becomes the deploy point for every later trigger, so
        // placement must happen before any trigger is built.
        factoryDef.PlaceInArea(playerID, spawnArea, 1);

        //Convert the factory from unit units to trigger units
        GetUnitPosition(factoryDef.GetUnitPlacedOfPlayer(playerID), out locX, out locZ);
        strTriggerLocation = GetTriggerLocationString(locX, locZ);

        //we need to track units in a seperate army before we add them into the original army because the original group will be
        //moved around by the "grouping" effect. We need to use distance to point to test if the unit is in the area we spawned the
        //factory.
        //position trigger to factory
        nGroupArmyId = CreateArmy(playerID, prefixString + m_CurrentCampIndex + "_ARMY_SPAWN");
        // The spawn army holds only the factory, so the distance test below checks that the
        // factory still stands near its original spot.
        AddUnitsToArmy(playerID, nGroupArmyId, factoryDef.mID);

        //Form the grouping
        if (!String.IsNullOrEmpty(strCampGrouping))
        {
            UtilsAH_AddGrouping(playerID, strCampGrouping, locX + offsetX, locZ + offsetZ, prefixString, m_CurrentCampIndex, bRotate);
        }

        // trigger to move the group unless they drop before the destination
        // trigger to move the group forever, until they reach the goal
        if (!String.IsNullOrEmpty(strTargetLoc))
        {
            // The loop trigger re-issues the move order every 19 seconds, so units that stop or
            // get distracted are pushed toward the target again.
            if (bForceArmy)
            {
                nCycleTriggerIndex = CreateTrigger(prefixString + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                TriggerCondition_Timer(19.0f);
                TriggerEffect_ArmyMove(playerID, nFormationArmyId, strTargetLoc, "true");
            }

            // The move trigger has no condition of its own; it only runs when the spawn trigger
            // fires it; the move starts the loop trigger, if there is one.
            nMoveTriggerIndex = CreateTrigger(prefixString + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
            TriggerEffect_ArmyMove(playerID, nFormationArmyId, strTargetLoc, "true", nCycleTriggerIndex);
        }

        // the spawn trigger, which reruns after spawning whether or not the unit was a the goal
        nSpawnTriggerIndex = CreateTrigger(prefixString + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);
        TriggerCondition_Timer(nSpawnInterval);

        // Spawning pauses whenever the factory is more than 10 units from where it was placed,
        // including after it is destroyed.
        if (nGroupArmyId > -1)
        {
            TriggerCondition_ArmyDistanceToPoint(playerID, nGroupArmyId, strTriggerLocation, "<", 10.0f);
        }

        if (MaintainCount > 0)
        {
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
        }

        if (!String.IsNullOrEmpty(strReqQuestVar))
        {
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }
        // Camps stop deploying near the population cap.
        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
        // Setting the ATTACK_COMPLETE quest variable to anything but 0 halts every camp at once.
        TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

        TriggerEffect_ArmyDeploy(playerID, nFormationArmyId, strDeployUnit, strTriggerLocation, 1, strTriggerState);

        //Fire the move event last
        if (nMoveTriggerIndex > -1)
        {
            // Firing the move after the deploy means the freshly spawned unit is already in the
            // army when the move order goes out.
            TriggerEffect_FireEvent(nMoveTriggerIndex);
        }

        //if nStartDelay is set then we need to make our trigger inactive and fire it after the given delay
        if (nStartDelay > 0)
        {
            // Applies to the spawn trigger just built; the start trigger below turns it on by
            // firing it once after nStartDelay.
            SetTriggerActive(false);
            CreateTrigger(prefixString + m_CurrentCampIndex + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(nSpawnTriggerIndex);
        }

        // The index is shared by every camp name, so each call must advance it or trigger and army
        // names would collide.
        m_CurrentCampIndex++;
        return(nSpawnTriggerIndex);
    }

    /// <summary>
    /// Same as the area version, but the factory is placed near a map location; with no factory
    /// unit the camp deploys straight at that location.
    /// </summary>
    private int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID)
    {
        //Actual location of units
        float xLoc = 0.0f;
        float zLoc = 0.0f;

        string prefixString = "UtilsCA_CAMPL_";
        string strTriggerState = "true";
        string strTriggerLocation = null;
        int nMoveTriggerIndex = -1;
        int nSpawnTriggerIndex = -1;
        int nCycleTriggerIndex = -1;
        int nGroupArmyId = -1;

        int nFormationArmyId = nPredefinedArmyID;
        if (nFormationArmyId == (-1))
        {
            nFormationArmyId = CreateArmy(playerID, prefixString + m_CurrentCampIndex + "_ARMY_DEPLOY");
        }

        //Create the factory object
        if (!String.IsNullOrEmpty(strFactoryUnit))
        {
            ObjectDef factoryDef = new ObjectDef(prefixString + m_CurrentCampIndex + "_FACTORY");
            factoryDef.AddItem(strFactoryUnit, 1, 0);
            factoryDef.SetMinDistance(minFactoryDistance);
            factoryDef.SetMaxDistance(maxFactoryDistance);
            factoryDef.AddToClass(cSpawnerClass);
            if (factoryConstraints != null)
            {
                foreach (Constraint cFactoryConstraint in factoryConstraints)
                {
                    factoryDef.AddConstraint(cFactoryConstraint);
                }
            }

            // Placement around locX/locZ is bounded by the min and max factory distances plus any
            // extra constraints passed in.
            factoryDef.PlaceAtLoc(playerID, locX, locZ, 1);

            //Convert the factory from unit units to trigger units
            GetUnitPosition(factoryDef.GetUnitPlacedOfPlayer(playerID), out xLoc, out zLoc);
            strTriggerLocation = GetTriggerLocationString(xLoc, zLoc);

            nGroupArmyId = CreateArmy(playerID, prefixString + m_CurrentCampIndex + "_ARMY_SPAWN");
            AddUnitsToArmy(playerID, nGroupArmyId, factoryDef.mID);
        }
        else
        {
            // Without a factory, locX/locZ are map fractions converted to meters; no spawn army
            // exists, so the distance condition is skipped.
            xLoc = XFractionToMeters(locX);
            zLoc = ZFractionToMeters(locZ);
            strTriggerLocation = GetTriggerLocationString(xLoc, zLoc);
        }

        //we need to track units in a seperate army before we add them into the original army because the original group will be 
        //moved around by the "grouping" effect. We need to use distance to point to test if the unit is in the area we spawned the
        //factory
        //position trigger to factory

        //Form the grouping
        if (!String.IsNullOrEmpty(strCampGrouping))
        {
            UtilsAH_AddGrouping(playerID, strCampGrouping, xLoc + offsetX, zLoc + offsetZ, prefixString, m_CurrentCampIndex, bRotate);
        }

        // trigger to move the group unless they drop before the destination
        // trigger to move the group forever, until they reach the goal
        if (!String.IsNullOrEmpty(strTargetLoc))
        {
            if (bForceArmy)
            {
                nCycleTriggerIndex = CreateTrigger(prefixString + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                TriggerCondition_Timer(nLoopDelay);
                TriggerEffect_ArmyMove(playerID, nFormationArmyId, strTargetLoc, "true");
            }

            nMoveTriggerIndex = CreateTrigger(prefixString + m_CurrentCampIndex + "_TRIGGER_MOVE", false, false);
            // Receives the loop trigger index, or -1 when bForceArmy is off.
            TriggerEffect_ArmyMove(playerID, nFormationArmyId, strTargetLoc, "true", nCycleTriggerIndex);
        }

        // the spawn trigger, which reruns after spawning whether or not the unit was a the goal
        nSpawnTriggerIndex = CreateTrigger(prefixString + m_CurrentCampIndex + "_TRIGGER_SPAWN", true, false, true);

        // Fast spawners get priority 4 so their short timers keep up; slower ones keep the default
        // priority.
        if (nSpawnInterval <= 5.0f)
        {
            // seems to need more priority than I'm allowed.
            // this is a weak fix; high interval spawners will become even lower priority
            SetTriggerPriority(4);
        }
        TriggerCondition_Timer(nSpawnInterval);

        if (nGroupArmyId > -1)
        {
            //this fails sometimes if units die 
            TriggerCondition_ArmyDistanceToPoint(playerID, nGroupArmyId, strTriggerLocation, "<", 10.0f);
        }

        if (MaintainCount > 0)
        {
            // Strictly below MaintainCount, so the count never exceeds it through this trigger.
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
        }

        if (!String.IsNullOrEmpty(strReqQuestVar))
        {
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }
        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
        TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);

        TriggerEffect_ArmyDeploy(playerID, nFormationArmyId, strDeployUnit, strTriggerLocation, 1, strTriggerState);

        //fire move trigger last
        if (nMoveTriggerIndex > -1)
        {
            TriggerEffect_FireEvent(nMoveTriggerIndex);
        }

        //if nStartDelay is set then we need to make our trigger inactive and fire it after the given delay
        if (nStartDelay > 0)
        {
            SetTriggerActive(false);
            CreateTrigger(prefixString + m_CurrentCampIndex + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(nSpawnTriggerIndex);
        }

        m_CurrentCampIndex++;
        return(nSpawnTriggerIndex);
    }
}
