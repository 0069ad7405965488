/*
 * Keeps one tournament per world in the save's tournament dictionary and runs it for both the UI
 * and the fishing loop. The constructor makes sure that each world row of the stage table with a
 * tournament rule has a group, then selects the lowest world id. Most UI calls act on Selected,
 * while casts and landings act on Playing, the group keyed by the current map id. CheckState and
 * CheckAllState move the rivals' records with the clock before the group advances its own state,
 * AddLandingFish scores the player by the rule type, and Rank reorders the shared record list in
 * place. The reward comes from the last tournament's list by the player's rank band and is granted
 * through the inventory and player view models.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using JetBrains.Annotations;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// Tournaments over the save's TournamentGroup, one per world (map id = world id). The states follow the clock
    /// (TournamentGroupExtension.CheckState: Locked until the world's first stage opens, then Preparing and
    /// InProgress by tbl_tournamentRule times). Rivals come from tbl_ai; the player joins the selected world's
    /// tournament, landings add to the player's record, the rivals' records grow with the play time, and the last
    /// joined tournament pays its rank reward once.
    /// </summary>
    [UsedImplicitly]
    public class TournamentViewModel
    {
        /// <summary>
        /// Formatted with the selected world id, so each world keeps its own reminder flag in
        /// PlayerPrefs, e.g. "TOURNAMENT_REMIND_20000".
        /// </summary>
        private const string REMIND_KEY = "TOURNAMENT_REMIND_{0}";

        private readonly PlayerBundleV2 _bundle;
        /// <summary>
        /// The same dictionary instance as the bundle's, so every change made through it is part of
        /// the save data.
        /// </summary>
        private readonly Dictionary<int, TournamentGroup> _groups;
        /// <summary>
        /// Chosen by SelectTournament; the key for Selected and for the reminder flag.
        /// </summary>
        private int _selectedWorld;

        public TournamentViewModel(PlayerBundleV2 bundle)
        {
            _bundle = bundle;
            // A save without the dictionary gets an empty one, which is then filled below.
            if (bundle.TournamentGroup.tournamentDict == null)
                bundle.TournamentGroup.tournamentDict = new Dictionary<int, TournamentGroup>();
            _groups = bundle.TournamentGroup.tournamentDict;

            var table = BF_Singleton<BF_Table>.Instance;
            // Only world rows that also have a tournament rule get a group.
            foreach (var row in table.GetTblStage().Values.Where(x => x.stageType == StageType.WorldStage))
            {
                if (!table.GetTblTournamentRule(row.index).hasValue)
                    continue;
                TournamentGroup group;
                // A group that is missing, null or lacks either tournament is replaced and
                // initialised, so later code can read Selected.Tournament without a null check.
                if (!_groups.TryGetValue(row.index, out group) || group == null || group.Tournament == null || group.LastTournament == null)
                {
                    group = new TournamentGroup();
                    _groups[row.index] = group;
                    group.Init(row.index);
                }
            }
            // Starts on the lowest world id; DefaultIfEmpty(10000) keeps Min from throwing when
            // the dictionary is empty.
            _selectedWorld = _groups.Keys.DefaultIfEmpty(10000).Min();
        }

        private TournamentGroup Selected
        {
            get
            {
                TournamentGroup group;
                // If the selected id has no group, this falls back to the first group in
                // dictionary order.
                if (_groups.TryGetValue(_selectedWorld, out group))
                    return group;
                return _groups.Values.First();
            }
        }

        private TournamentGroup Playing
        {
            get
            {
                TournamentGroup group;
                // Null unless the current map id is itself the key of a tournament group, i.e. the
                // player is on a tournament map.
                return _groups.TryGetValue(BB_GlobalData.curMapId, out group) ? group : null;
            }
        }

        /// <summary>
        /// Every remaining time and every rival share below is measured against this one clock.
        /// </summary>
        private static DateTime Now { get { return BF_Time.GetNowDateTime(false); } }

        /// <summary>Shows and acts on the world's tournament.</summary>
        public void SelectTournament(int worldMapId)
        {
            // An unknown id is ignored and the previous selection stays.
            if (_groups.ContainsKey(worldMapId))
                _selectedWorld = worldMapId;
        }

        #region State

        public BF_Enum.eTournameState GetState()
        {
            return Selected.Tournament.State;
        }

        /// <summary>Moves the selected tournament one step on the clock; true if its state changed (saved then).</summary>
        public bool CheckState()
        {
            // The rivals are moved first, so their records are current when the group decides
            // whether the state changes.
            UpdateNpcs(Selected.Tournament);
            bool changed = Selected.CheckState();
            if (changed)
                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            return changed;
        }

        public void CheckAllState()
        {
            bool changed = false;
            // Iterates a copy; |= does not short-circuit, so every group is checked even after one
            // has changed, and one save covers them all.
            foreach (var group in _groups.Values.ToList())
            {
                UpdateNpcs(group.Tournament);
                changed |= group.CheckState();
            }
            if (changed)
                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        /// <summary>The player fishes on a world map id whose tournament is running and joined.</summary>
        public bool IsPlaying()
        {
            var group = Playing;
            // Playing on the map is not enough: the tournament must also be InProgress and joined
            // by the player.
            return group != null && group.Tournament.State == BF_Enum.eTournameState.InProgress && group.Tournament.Joined;
        }

        private static string FormatRemaining(TimeSpan span)
        {
            // A finish time already passed shows as 00:00:00 instead of a negative time.
            if (span.TotalSeconds < 0)
                span = TimeSpan.Zero;
            // The whole hours are cast to int, so a span longer than a day keeps counting hours,
            // e.g. 26 h 5 min 9 s gives "26:05:09".
            return string.Format("{0:00}:{1:00}:{2:00}", (int)span.TotalHours, span.Minutes, span.Seconds);
        }

        public string GetRemainingTimePreparing()
        {
            return FormatRemaining(Selected.Tournament.PreparingFinishTime - Now);
        }

        public string GetRemainingTimeInProgress()
        {
            return FormatRemaining(Selected.Tournament.ProgressFinishTime - Now);
        }

        #endregion

        #region Join, play, records

        /// <summary>Joins the selected tournament (it must be running).</summary>
        public void JoinTournament()
        {
            var tournament = Selected.Tournament;
            // Joining works only while the tournament runs; the player's row takes the current
            // nickname.
            if (tournament.State != BF_Enum.eTournameState.InProgress)
                return;
            tournament.Joined = true;
            var me = GetPlayerRankRecord(tournament.RankRecords);
            if (me != null)
                me.Name = GetNickName();
        }

        /// <summary>One cast in the tournament.</summary>
        public void Challenge()
        {
            var group = Playing;
            // Counts only while IsPlaying holds; the cast also stamps the last catch time.
            if (group == null || !IsPlaying())
                return;
            group.Tournament.ChallengesCount++;
            group.LastCatchTime = Now;
        }

        private static bool IsObjectFish(tbl_tournamentRule rule, int fishId)
        {
            // An empty or missing list lets every fish count, and an entry of zero or less in the
            // list also counts for any fish.
            if (rule.objectFishList == null || rule.objectFishList.Length == 0)
                return true;
            return rule.objectFishList.Any(x => x <= 0 || x == fishId);
        }

        /// <summary>A landed fish adds to the player's record as the rule counts it, then the ranks are redone.</summary>
        public void AddLandingFish(int fishId, float length, float weight)
        {
            var group = Playing;
            if (group == null || !IsPlaying())
                return;
            var tournament = group.Tournament;
            var rule = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(tournament.Index);
            var me = GetPlayerRankRecord(tournament.RankRecords);
            if (me == null || !IsObjectFish(rule, fishId))
                return;

            // Each rule reads its own measure of the landed fish from RecordValue and ScoreValues.
            switch ((BF_Enum.eTournamentRule)rule.ruleType)
            {
                case BF_Enum.eTournamentRule.Amount:
                    // Amount: one point for each landed fish.
                    me.RecordValue += 1;
                    break;
                case BF_Enum.eTournamentRule.Kind:
                    // Distinct species: the ids are kept in ScoreValues.
                    if (!me.ScoreValues.Contains(fishId))
                    {
                        // Kind: ScoreValues holds the distinct fish ids and RecordValue is their
                        // count, so a repeated species adds nothing.
                        me.ScoreValues.Add(fishId);
                        me.RecordValue = me.ScoreValues.Count;
                    }
                    break;
                case BF_Enum.eTournamentRule.SumWeight:
                    // The sum rules add the measured weight or length to the running total.
                    me.RecordValue += weight;
                    break;
                case BF_Enum.eTournamentRule.SumLength:
                    me.RecordValue += length;
                    break;
                case BF_Enum.eTournamentRule.ApproximateWeight:
                    // Keeps the smallest gap to the standard, so a lower value is better; e.g.
                    // standard 50, weights 47 and then 52 give a gap of 3, then min(3, 2) = 2.
                    // Every measured value goes into ScoreValues.
                    me.RecordValue = Mathf.Min(me.RecordValue, Mathf.Abs(weight - rule.objectStandard));
                    me.ScoreValues.Add(weight);
                    break;
                case BF_Enum.eTournamentRule.ApproximateLength:
                    me.RecordValue = Mathf.Min(me.RecordValue, Mathf.Abs(length - rule.objectStandard));
                    me.ScoreValues.Add(length);
                    break;
            }
            // The rivals are moved and all rows re-ranked after every scored landing.
            group.LastCatchTime = Now;
            UpdateNpcLandingFish();
        }

        private static bool IsMinimumRule(BF_Enum.eTournamentRule rule)
        {
            // Under these two rules the smallest record ranks first.
            return rule == BF_Enum.eTournamentRule.ApproximateWeight || rule == BF_Enum.eTournamentRule.ApproximateLength;
        }

        public void UpdateNpcLandingFish()
        {
            // When the player is not on a tournament map, the selected tournament is updated
            // instead.
            UpdateNpcs((Playing ?? Selected).Tournament);
        }

        /// <summary>
        /// Rivals' records follow the elapsed share of the play time, each with its own steady pace (from its name and
        /// the tournament), and the table is ranked again. CheckState moves them with the clock.
        /// </summary>
        private static void UpdateNpcs(TournamentInfo tournament)
        {
            // Rivals do not move while the tournament is locked.
            if (tournament.State == BF_Enum.eTournameState.Locked)
                return;
            var rule = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(tournament.Index);
            var ruleType = (BF_Enum.eTournamentRule)rule.ruleType;

            // The play time is taken as at least 1 s so that the division below never divides by
            // zero; the start is the finish time minus the play time.
            double playSeconds = Math.Max(1, rule.tournamentPlayTime);
            double elapsed = (Now - (tournament.ProgressFinishTime.AddSeconds(-playSeconds))).TotalSeconds;
            // The elapsed fraction of the play time, clamped to 0..1, while in progress; 1 once
            // Finished; 0 in any other state, such as Preparing.
            float share = tournament.State == BF_Enum.eTournameState.InProgress
                ? Mathf.Clamp01((float)(elapsed / playSeconds))
                : tournament.State == BF_Enum.eTournameState.Finished ? 1f : 0f;

            // The goal is the first objectFishCounts entry, and at least 1.
            float target = Mathf.Max(1f, rule.objectFishCounts != null && rule.objectFishCounts.Length > 0 ? rule.objectFishCounts[0] : 1);
            foreach (var item in tournament.RankRecords.Where(x => !x.IsPlayer))
            {
                // Seeded from the name hash and the tournament index, so a rival gets the same
                // pace on every call of a run; the pace lies in 0.3 .. 1.3.
                var random = new System.Random(item.Name.GetHashCode() ^ tournament.Index);
                float pace = 0.3f + (float)random.NextDouble();
                switch (ruleType)
                {
                    case BF_Enum.eTournamentRule.Amount:
                    case BF_Enum.eTournamentRule.Kind:
                        // Counts are whole fish; e.g. goal 10, pace 0.8 and share 0.5 give
                        // floor(4.0) = 4.
                        item.RecordValue = Mathf.Floor(target * pace * share);
                        break;
                    case BF_Enum.eTournamentRule.SumWeight:
                    case BF_Enum.eTournamentRule.SumLength:
                        // The sums scale the count by the standard, which is taken as at least 1.
                        item.RecordValue = target * pace * share * Mathf.Max(1f, rule.objectStandard);
                        break;
                    case BF_Enum.eTournamentRule.ApproximateWeight:
                    case BF_Enum.eTournamentRule.ApproximateLength:
                        if (share > 0f)
                            item.RecordValue = Mathf.Max(0.01f, Mathf.Max(1f, rule.objectStandard) * pace * (1f - 0.9f * share));
                        break;
                }
            }
            Rank(tournament.RankRecords, ruleType);
        }

        private static void Rank(List<TournamentRankRecordItem> records, BF_Enum.eTournamentRule ruleType)
        {
            // On a tie the player ranks above the rival, since true sorts before false when
            // ordering descending.
            var ordered = IsMinimumRule(ruleType)
                ? records.OrderBy(x => x.RecordValue).ThenByDescending(x => x.IsPlayer).ToList()
                : records.OrderByDescending(x => x.RecordValue).ThenByDescending(x => x.IsPlayer).ToList();
            // Clear and AddRange reorder the same list instance, so a caller holding the list from
            // GetRankRecordItems sees the new order; the ranks start at 1.
            records.Clear();
            records.AddRange(ordered);
            for (int i = 0; i < records.Count; i++)
                records[i].Rank = i + 1;
        }

        public List<TournamentRankRecordItem> GetRankRecordItems()
        {
            return Selected.Tournament.RankRecords;
        }

        public List<TournamentRankRecordItem> GetLastRankRecordItems()
        {
            // Null when the selected world has no last tournament.
            return Selected.LastTournament == null ? null : Selected.LastTournament.RankRecords;
        }

        public static TournamentRankRecordItem GetPlayerRankRecord(List<TournamentRankRecordItem> items)
        {
            // The player's row is the one flagged IsPlayer; a null list gives null.
            return items == null ? null : items.Find(x => x.IsPlayer);
        }

        public string GetNickName()
        {
            return _bundle.PlayerGroup.nickName;
        }

        /// <summary>
        /// After a restart: the player's rows carry the current nickname (no rival keeps it), and a tournament map
        /// left from a closed app goes back to the last scenario stage when that tournament is no longer playable.
        /// </summary>
        public void CleanupByNickName(string nickName)
        {
            foreach (var group in _groups.Values)
            {
                foreach (var info in new[] { group.Tournament, group.LastTournament })
                {
                    if (info == null)
                        continue;
                    // Rival rows named like the player are removed, but only when the nickname is
                    // not empty; then every player row takes the nickname.
                    info.RankRecords.RemoveAll(x => !x.IsPlayer && x.Name == nickName && !string.IsNullOrEmpty(nickName));
                    foreach (var me in info.RankRecords.Where(x => x.IsPlayer))
                        me.Name = nickName;
                }
            }

            // Left on a tournament map whose tournament can no longer be played, the player is
            // sent back to the scenario stage.
            if (_groups.ContainsKey(BB_GlobalData.curMapId) && !IsPlaying())
                RestoreScenarioStage();
        }

        /// <summary>Back from the tournament map to the last scenario stage.</summary>
        public void RestoreScenarioStage()
        {
            int stage = _bundle.PlayStateGroup.lastScenarioStageIndex;
            // A save with no scenario stage recorded starts at stage 11000.
            if (stage <= 0)
                stage = 11000;
            BB_GlobalData.curMapId = stage;
            // The world index comes from integer division, e.g. stage 23000 gives world 20000.
            BB_GlobalData.curWorldMapIndex = stage / 10000 * 10000;
            _bundle.PlayStateGroup.lastStageIndex = stage;
        }

        #endregion

        #region Texts, marks, reminders

        public string GetTitle() { return Selected.Tournament.GetTitle(); }
        public string GetExplain() { return Selected.Tournament.GetExplain(); }
        public string GetLastTitle() { return Selected.LastTournament.GetTitle(); }
        public string GetLastExplain() { return Selected.LastTournament.GetExplain(); }

        /// <summary>The tournament mark of a form; -1 takes the selected tournament's form.</summary>
        public Texture GetMarkIcon(int index)
        {
            // Any negative index, not just -1, takes the form of the selected tournament.
            if (index < 0)
                index = GetForm(Selected.Tournament);
            return Resources.Load<Texture>(string.Format("Texture/UI/Tournament/TournamentMark/TournamentMark{0}", index));
        }

        /// <summary>The mark of the selected world's last tournament.</summary>
        public Texture GetLastMarkIcon()
        {
            return GetMarkIcon(GetForm(Selected.LastTournament));
        }

        private static int GetForm(TournamentInfo tournament)
        {
            var rule = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(tournament.Index);
            // A rule with no positive form uses form 1.
            return rule.formName > 0 ? rule.formName : 1;
        }

        public bool IsRemind()
        {
            // Reads the flag of the selected world only; a missing key reads as off.
            return PlayerPrefs.GetInt(string.Format(REMIND_KEY, _selectedWorld), 0) == 1;
        }

        public void SetRemind(bool remind)
        {
            PlayerPrefs.SetInt(string.Format(REMIND_KEY, _selectedWorld), remind ? 1 : 0);
        }

        public bool IsJoinedLast()
        {
            // False when there is no last tournament or the player did not join it.
            return Selected.LastTournament != null && Selected.LastTournament.Joined;
        }

        #endregion

        #region Rewards

        public List<TournamentRewardItemDesc> GetRewards()
        {
            return Selected.Tournament.RewardList;
        }

        public bool IsRewardable()
        {
            // Whether the reward can be taken is decided by the group itself.
            return Selected.IsRewardable();
        }

        public bool IsRewarded()
        {
            return Selected.LastTournament != null && Selected.LastTournament.Rewarded;
        }

        /// <summary>Rank to reward band: 1, 2, 3, 4–5, 6–10, 11–15, 16–20.</summary>
        public static int GetRewardBand(int rank)
        {
            // Maps the rank to a 0-based index into RewardList: ranks 1–3 give 0–2, 4–5 give 3,
            // 6–10 give 4, 11–15 give 5, and any rank above 15 gives 6; a rank of 0 or less gives
            // 0.
            if (rank <= 3) return Math.Max(0, rank - 1);
            if (rank <= 5) return 3;
            if (rank <= 10) return 4;
            if (rank <= 15) return 5;
            return 6;
        }

        private List<RewardItemDesc> GetLastRewardDescs()
        {
            var list = new List<RewardItemDesc>();
            var last = Selected.LastTournament;
            var me = last == null ? null : GetPlayerRankRecord(last.RankRecords);
            if (me == null || last.RewardList.Count == 0)
                return list;
            // The band is capped at the last entry; e.g. rank 12 gives band 5, so a four-entry
            // list uses entry 3.
            var desc = last.RewardList[Math.Min(GetRewardBand(me.Rank), last.RewardList.Count - 1)];

            if (desc.ItemIndex > 0)
            {
                // Item ids from 800 to 1699 use the sponsor reward mapping, and any other id uses
                // the item mapping.
                bool sponsor = desc.ItemIndex >= 800 && desc.ItemIndex < 1700;
                var type = sponsor ? QuestViewModel.GetSponsorRewardType(desc.ItemIndex) : QuestViewModel.GetItemRewardType(desc.ItemIndex);
                list.Add(new RewardItemDesc(desc.ItemIndex, desc.ItemAmount, ResourcesHelper.LoadRewardThumbnailTexture(type, desc.ItemIndex, desc.ItemAmount), type));
            }
            if (desc.MoneyAmount > 0)
            {
                // MoneyIndex 0 means gold; any other value means diamonds.
                var type = desc.MoneyIndex == 0 ? RewardItemType.Gold : RewardItemType.Diamond;
                list.Add(new RewardItemDesc(desc.MoneyIndex, desc.MoneyAmount, ResourcesHelper.LoadRewardThumbnailTexture(type, desc.MoneyIndex, desc.MoneyAmount), type));
            }
            if (desc.XpAmount > 0)
                list.Add(new RewardItemDesc(-2, desc.XpAmount, ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Exp, -2, desc.XpAmount), RewardItemType.Exp));
            return list;
        }

        /// <summary>The last tournament's reward for the player's rank: (thumbnail, index, amount).</summary>
        public Tuple<Texture, int, int>[] GetLastRewardItems()
        {
            return GetLastRewardDescs().Select(x => Tuple.Create(x.Texture, x.Index, x.Amount)).ToArray();
        }

        /// <summary>Grants the last tournament's reward once (items, money, exp) and saves.</summary>
        public void GetRewarded(PlayerViewModel playerVm)
        {
            // Rewarded is set only after the grant, so IsRewardable has to be false from then on
            // to keep the reward at one grant.
            if (!IsRewardable())
                return;
            var descs = GetLastRewardDescs();
            var inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            foreach (var desc in descs)
            {
                // Exp goes to the player and everything else to the inventory, recorded as a quest
                // reward.
                if (desc.Index == -2)
                    playerVm.AddExp(desc.Amount);
                else
                    inventoryVm.AddRewardItem(desc, ItemLearningLocation.QuestReward);
            }
            Selected.LastTournament.Rewarded = true;
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        #endregion
    }
}
