using RandomMap;

public partial class RMScript
{
    /// <summary>
    /// Makes the scenario's strUnit load as the same unit of the player's civ; a unit's civ is its
    /// first two letters, as "Gr" in "Gr_Civ_Villager".
    /// </summary>
    private void UtilsCH_ReplaceUnitToMatchPlayerCiv(string strUnit, int playerID)
    {
        string strCiv = GetPlayerCiv(playerID);
        // A player without a civ keeps the scenario's units.
        if (strCiv.Length < 2)
        {
            return;
        }
        AddObjectReplacement(strUnit, strCiv.Substring(0, 2) + strUnit.Substring(2));
    }

    /// <summary>
    /// One trigger, after nDelay, that gives the player every tech line up to the set's age and
    /// lets the next age's tech be researched.
    /// </summary>
    private void UtilsCH_UpgradeTech(int playerID, TechLevelSet techLevelSet, float nDelay)
    {
        CreateTrigger("UtilsCH_" + m_CurrentCHTriggerIndex + "_UPGRADE_TECH", true);
        m_CurrentCHTriggerIndex++;
        TriggerCondition_Timer(nDelay);

        for (int nLine = 0; nLine < m_TechData_Start.Length; nLine++)
        {
            TriggerEffect_SetTechStatus(playerID, m_TechData_Start[nLine], m_TechStatusActive);
            // The age tables start at age 2.
            for (int nAge = 2; nAge <= techLevelSet.PlayerAge; nAge++)
            {
                TriggerEffect_SetTechStatus(playerID, m_TechData_Age[nLine, nAge - 2], m_TechStatusActive);
                if (m_TechData_DummyAge[nLine, nAge - 2] != (-1))
                {
                    TriggerEffect_SetTechStatus(playerID, m_TechData_DummyAge[nLine, nAge - 2], m_TechStatusActive);
                }
            }
            if (techLevelSet.PlayerAge - 1 < m_TechData_Age.GetLength(1))
            {
                TriggerEffect_SetTechStatus(playerID, m_TechData_Age[nLine, techLevelSet.PlayerAge - 1], m_TechStatusObtainable);
            }
        }
    }
}
