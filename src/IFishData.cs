using BaseFrame;
using UnityEngine;

/// <summary>
/// Base of a fish object's data: the fish's table rows (tbl_fishInfo, and tbl_fishStatus for its level) and
/// its hp, loaded by InitFishData. Subclasses (FishData) add their own setup around the base calls.
/// </summary>
public abstract class IFishData : MonoBehaviour
{
    /// <summary>tbl_fishInfo index of this fish.</summary>
    public int fishIndex;
    public int fishLevel = 1;

    protected tbl_fishInfo fishInfo;
    protected tbl_fishStatus fishStatus;
    protected int fishHp;

    public int FishHp { get { return fishHp; } }

    /// <summary>Loads the rows and fills the hp.</summary>
    protected virtual void InitFishData()
    {
        GetTableData();
        fishHp = fishStatus.hasValue ? fishStatus.hp : 0;
    }

    /// <summary>Reads the fish's rows from the tables (status row = statusType + level).</summary>
    protected virtual void GetTableData()
    {
        var table = BF_Singleton<BF_Table>.Instance;
        fishInfo = table.GetTblFishInfo(fishIndex);
        fishStatus = fishInfo.hasValue ? table.GetTblFishStatus(fishInfo.statusType + fishLevel) : default(tbl_fishStatus);
    }
}
