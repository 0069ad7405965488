using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN {
    /// <summary>
    /// Data for a rank view: rows by index and a count, plus the player's own row.
    /// </summary>
    public interface ITournamentRankViewDataSource {
        TournamentRankRecordItem GetItem(int index);
        TournamentRankRecordItem GetMyItem();
        int GetCount();
    }
}
