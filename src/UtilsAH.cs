public partial class RMScript
{
    /// <summary>
    /// Places strGrouping for the player at x, z in meters, named from the caller's prefix and index.
    /// </summary>
    private void UtilsAH_AddGrouping(int playerID, string strGrouping, float x, float z, string prefixString, int nIndex, bool bRotate)
    {
        PlaceGrouping(playerID, prefixString + nIndex + "_GROUPING", strGrouping, x, z, bRotate, playerGroupingClass);
    }
}
