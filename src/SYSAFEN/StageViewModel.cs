using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using JetBrains.Annotations;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// Codes of tbl_stage.stageType: a world row (the world map page, id = world) or a scenario stage (world + 1000·k).
    /// Kept as int constants because tbl_stage.stageType is an int.
    /// </summary>
    public static class StageType
    {
        public const int WorldStage = 0;
        public const int ScenarioStage = 1;
    }

    /// <summary>
    /// Stage states over the save's StageGroup: unlocks, the "new" mark (cleared on the first visit of the stage
    /// screen), the 300 s special buffs, release/sell counters and the archive full-collection reward.
    /// Writes straight into the bundle.
    /// </summary>
    [UsedImplicitly]
    public class StageViewModel
    {
        /// <summary>How long a special buff (exp, coin, lucky) lasts after Popup_SpecialFish stamps it.</summary>
        public const double BUFF_SECONDS = 300.0;

        private readonly PlayerBundleV2 _bundle;
        private readonly Dictionary<int, StageGroupBundle.StageState> _stageDict;

        public StageViewModel(PlayerBundleV2 bundle)
        {
            _bundle = bundle;
            if (bundle.StageGroup.stageStateDict == null)
                bundle.StageGroup.stageStateDict = new Dictionary<int, StageGroupBundle.StageState>();
            _stageDict = bundle.StageGroup.stageStateDict;

            // Every table stage gets a state; scenario stages the player's level already reached are open
            // (a new save opens its first stage this way).
            var table = BF_Singleton<BF_Table>.Instance.GetTblStage();
            if (table == null)
                return;
            foreach (var row in table.Values)
            {
                var state = GetOrCreate(row.index);
                if (row.stageType == StageType.ScenarioStage && !state.isUnlocked && row.unlockLevel <= bundle.PlayerGroup.level)
                {
                    state.isUnlocked = true;
                    state.isNewOpen = !state.isFirstIn;
                }
            }
        }

        private StageGroupBundle.StageState GetOrCreate(int stageIndex)
        {
            StageGroupBundle.StageState state;
            if (!_stageDict.TryGetValue(stageIndex, out state) || state == null)
            {
                state = new StageGroupBundle.StageState { stageIndex = stageIndex };
                _stageDict[stageIndex] = state;
            }
            state.coinBuff = state.coinBuff ?? new StageGroupBundle.StageBuffState();
            state.expBuff = state.expBuff ?? new StageGroupBundle.StageBuffState();
            state.luckyBuff = state.luckyBuff ?? new StageGroupBundle.StageBuffState();
            return state;
        }

        private StageGroupBundle.StageState Find(int stageIndex)
        {
            StageGroupBundle.StageState state;
            return _stageDict.TryGetValue(stageIndex, out state) ? state : null;
        }

        #region Unlock, first-in, new mark

        public bool GetStageUnlock(int stageIndex)
        {
            var state = Find(stageIndex);
            return state != null && state.isUnlocked;
        }

        /// <summary>Opens a stage (level reached or bought with diamonds); a stage never entered gets the "new" mark.</summary>
        public void SetStageUnlock(int stageIndex)
        {
            var state = GetOrCreate(stageIndex);
            if (state.isUnlocked)
                return;
            state.isUnlocked = true;
            state.isNewOpen = !state.isFirstIn;
        }

        public bool GetStageFirstIn(int stageIndex)
        {
            var state = Find(stageIndex);
            return state != null && state.isFirstIn;
        }

        /// <summary>The first visit of an open stage: the stage counts as entered and its "new" mark goes.</summary>
        public void SetStageNewOpen(int stageIndex)
        {
            var state = GetOrCreate(stageIndex);
            state.isFirstIn = true;
            state.isNewOpen = false;
        }

        /// <summary>True while an open stage has not been entered yet (the world map's "new" mark).</summary>
        public bool GetStageNewOpen(int stageIndex)
        {
            var state = Find(stageIndex);
            return state != null && state.isUnlocked && state.isNewOpen;
        }

        /// <summary>Any scenario stage with the "new" mark (red mark of the world map button).</summary>
        public bool IsStageRedMarkNotificationIcon()
        {
            return _stageDict.Values.Any(x => x != null && IsScenarioStage(x.stageIndex) && x.isUnlocked && x.isNewOpen);
        }

        /// <summary>Any stage of a later world with the "new" mark (red mark on the next-world button).</summary>
        public bool IsNextWorldmapRedmarkNotificationIcon(int worldMapIndex)
        {
            int nextWorld = (worldMapIndex / 10000 + 1) * 10000;
            return _stageDict.Values.Any(x => x != null && x.stageIndex >= nextWorld && IsScenarioStage(x.stageIndex)
                                              && x.isUnlocked && x.isNewOpen);
        }

        private static bool IsScenarioStage(int stageIndex)
        {
            var row = BF_Singleton<BF_Table>.Instance.GetTblStage(stageIndex);
            return row.hasValue && row.stageType == StageType.ScenarioStage;
        }

        #endregion

        #region Buffs (exp, coin, lucky), each for BUFF_SECONDS from its stamp

        private static bool IsBuffOn(StageGroupBundle.StageBuffState buff)
        {
            return buff != null && buff.isActive && BF_Time.DoElapsedTime(buff.timeStamp, BUFF_SECONDS) > 0f;
        }

        private void StampBuff(StageGroupBundle.StageBuffState buff)
        {
            buff.isActive = true;
            buff.timeStamp = BF_Time.GetNowDateTime();
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        public bool GetStageBuffExp(int stageIndex) { var s = Find(stageIndex); return s != null && IsBuffOn(s.expBuff); }
        public bool GetStageBuffCoin(int stageIndex) { var s = Find(stageIndex); return s != null && IsBuffOn(s.coinBuff); }
        public bool GetStageBuffLucky(int stageIndex) { var s = Find(stageIndex); return s != null && IsBuffOn(s.luckyBuff); }

        /// <summary>When the buff was stamped (default DateTime if never, which reads as expired).</summary>
        public DateTime GetStageBuffExpTime(int stageIndex) { var s = Find(stageIndex); return s != null && s.expBuff.isActive ? s.expBuff.timeStamp : default(DateTime); }
        public DateTime GetStageBuffCoinTime(int stageIndex) { var s = Find(stageIndex); return s != null && s.coinBuff.isActive ? s.coinBuff.timeStamp : default(DateTime); }
        public DateTime GetStageBuffLuckyTime(int stageIndex) { var s = Find(stageIndex); return s != null && s.luckyBuff.isActive ? s.luckyBuff.timeStamp : default(DateTime); }

        public void SetStageBuffExpTime(int stageIndex) { StampBuff(GetOrCreate(stageIndex).expBuff); }
        public void SetStageBuffCoinTime(int stageIndex) { StampBuff(GetOrCreate(stageIndex).coinBuff); }
        public void SetStageBuffLuckyTime(int stageIndex) { StampBuff(GetOrCreate(stageIndex).luckyBuff); }

        public void SetStageBuffExpOut(int stageIndex) { var s = Find(stageIndex); if (s != null) s.expBuff.isActive = false; }
        public void SetStageBuffCoinOut(int stageIndex) { var s = Find(stageIndex); if (s != null) s.coinBuff.isActive = false; }
        public void SetStageBuffLuckyOut(int stageIndex) { var s = Find(stageIndex); if (s != null) s.luckyBuff.isActive = false; }

        #endregion

        #region Counters

        /// <summary>Consecutive releases on the stage (doubles the special-fish roll at 9); a sell ends the streak.</summary>
        public void AddReleaseCount(int stageIndex)
        {
            var s = GetOrCreate(stageIndex);
            s.releaseCount++;
            s.sellCount = 0;
        }

        /// <summary>Consecutive sells on the stage (doubles the lucky-fish roll at 9); a release ends the streak.</summary>
        public void AddSellCount(int stageIndex)
        {
            var s = GetOrCreate(stageIndex);
            s.sellCount++;
            s.releaseCount = 0;
        }

        public int GetReleaseCount(int stageIndex) { var s = Find(stageIndex); return s == null ? 0 : s.releaseCount; }
        public int GetSellCount(int stageIndex) { var s = Find(stageIndex); return s == null ? 0 : s.sellCount; }

        /// <summary>Casts in a row that tried for the boss without getting it (boss roll from 3 on).</summary>
        public int GetNoBossCount(int stageIndex) { var s = Find(stageIndex); return s == null ? 0 : s.noBossCount; }
        public void AddNoBossCount(int stageIndex) { GetOrCreate(stageIndex).noBossCount++; }
        public void ResetNoBossCount(int stageIndex) { GetOrCreate(stageIndex).noBossCount = 0; }

        #endregion

        #region Archive full-collection reward

        public bool GetArchiveAllFishReward(int stageIndex)
        {
            var s = Find(stageIndex);
            return s != null && s.isArchiveFishReward;
        }

        /// <summary>The stage's full-collection gold is taken (once).</summary>
        public void SetArchiveAllFishReward(int stageIndex)
        {
            GetOrCreate(stageIndex).isArchiveFishReward = true;
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        /// <summary>Every fish of the stage's lists caught on that stage.</summary>
        public bool IsAllFishCaught(int stageIndex)
        {
            var row = BF_Singleton<BF_Table>.Instance.GetTblStage(stageIndex);
            if (!row.hasValue || row.stageType != StageType.ScenarioStage)
                return false;
            var fishIds = (row.fishListCommon ?? new int[0]).Concat(row.fishListGeneral ?? new int[0]).ToList();
            if (fishIds.Count == 0)
                return false;
            var archive = _bundle.ArchiveGroup.fishArchiveList ?? new List<FishInfo>();
            return fishIds.All(id => archive.Any(x => x.index == id && x.stageIndex == stageIndex));
        }

        /// <summary>Stages whose full collection is done and whose reward is not taken yet.</summary>
        public List<int> GetAllRewardStageIndex()
        {
            return _stageDict.Keys.Where(k => !GetArchiveAllFishReward(k) && IsAllFishCaught(k)).ToList();
        }

        public bool IsRewardAllFish()
        {
            return GetAllRewardStageIndex().Count > 0;
        }

        #endregion
    }
}
