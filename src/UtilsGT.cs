using System;

public partial class RMScript
{
    /// <summary>
    /// Keeps the human player's tier, from the playerLevel map variable, as a quest variable
    /// before the scenario loads.
    /// </summary>
    private void UtilsGT_PreInit()
    {
        int nLevel;
        if (!Int32.TryParse(VariableGet("playerLevel", ""), out nLevel))
        {
            nLevel = _gtStartingPlayerLevel;
        }
        nLevel = Math.Clamp(nLevel, _gtStartingPlayerLevel, _gtMaxPlayerLevel);
        // One tier for each entry of the nugget tables.
        QuestVarSet(_gtPlayerTier, (nLevel - _gtStartingPlayerLevel) / _gtLevelsPerTier);
    }

    /// <summary>
    /// Sets Gaia's nugget strength by the player's tier.
    /// </summary>
    private void UtilsGT_Init()
    {
        int nTier = QuestVarGet(_gtPlayerTier);
        CreateTrigger("UtilsGT_" + _gtCurrentTrackingIndex + "_NUGGET_STRENGTH", true);
        _gtCurrentTrackingIndex++;
        TriggerEffect_ModifyProtoUnit(0, "Nugget", "Hitpoints", _gtNuggetHp[nTier]);
        TriggerEffect_ModifyProtoUnit(0, "Nugget", "MeleeDPS", _gtNuggetMeleeDps[nTier]);
        TriggerEffect_ModifyProtoUnit(0, "Nugget", "RangedDPS", _gtNuggetRangedDps[nTier]);
    }
}
