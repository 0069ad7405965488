/*
 * Tracks quest progress and rewards in the save bundle's quest and world-map groups, creating
 * missing states on first read. Catch, item, function and gold events go through the AddProgress
 * methods. These offer the amount to every stage state and daily state through one AddRecord rule,
 * then raise onNotifycation. Reward-taking methods then move a chain on, start the final quest or
 * the next licence, or reset a world's boxes. Static helpers read tbl_quest rows to pick a quest's
 * kind, goal, sentence and reward list. The icon helpers key red marks and slide icons by world
 * and stage.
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
    /// Quests over the save's QuestGroup (and the world-map reward counts of WorldMapGroup):
    /// - scenario: per stage three chains of quests (tbl_stage.questListScenarioFirst/Second/Third); a chain moves to
    ///   its next quest when the reward is taken, and when all three chains are done the final quest starts;
    /// - final: tbl_stage.questListScenarioFinal; repeat: tbl_stage.questListRepeat, taken in turn (tbl_quest.indexNext);
    /// - licence: one per world (tbl_quest questType 3 of that world), the first world's starts at once, the next
    ///   starts when the previous reward is taken and the next world's first stage is open;
    /// - daily: tbl_quest rows of questType 5, renewed each day.
    /// Progress comes from fish, items, functions (QuestConditionType) and gold. A reward is taken once.
    /// </summary>
    [UsedImplicitly]
    public class QuestViewModel
    {
        public const int QUEST_TYPE_SCENARIO = 1;
        public const int QUEST_TYPE_FINAL = 2;
        public const int QUEST_TYPE_LICENSE = 3;
        public const int QUEST_TYPE_REPEAT = 4;
        public const int QUEST_TYPE_DAILY = 5;
        /// <summary>
        /// Daily quests are handed out in groups of this size; CheckForDailyQuestUpdate also uses
        /// it to count how many groups the table holds.
        /// </summary>
        public const int DAILY_QUEST_COUNT = 3;

        /// <summary>Caught-fish counts of a world at which a reward box opens.</summary>
        public static readonly int[] WORLD_MAP_REWARD_COUNTS = { 10, 30, 50, 70, 100 };

        /// <summary>Called when a quest becomes rewardable (the scene shows a slide popup).</summary>
        public Action<SlideNotification> onNotifycation;

        private readonly PlayerBundleV2 _bundle;
        private readonly QuestGroupBundle _questGroup;
        private readonly WorldMapGroupBundle _worldMapGroup;

        /// <summary>
        /// Which value a quest counts. GetKind derives it from whichever tbl_quest condition fields
        /// are set.
        /// </summary>
        private enum QuestKind { None, FishCount, FishLength, FishWeight, FishSumWeight, FishSumLength, Function, Gold, Item }

        public QuestViewModel(PlayerBundleV2 bundle)
        {
            _bundle = bundle;
            _questGroup = bundle.QuestGroup;
            _worldMapGroup = bundle.WorldMapGroup;
            // Saves can lack these containers. Filling them here lets every later lookup use
            // TryGetValue and indexers without null checks on the containers themselves.
            _questGroup.licenseQuestDict = _questGroup.licenseQuestDict ?? new Dictionary<int, QuestGroupBundle.QuestState>();
            _questGroup.stageQuestDict = _questGroup.stageQuestDict ?? new Dictionary<int, QuestGroupBundle.StageQuest>();
            _questGroup.dailyQuest = _questGroup.dailyQuest ?? new QuestGroupBundle.DailyQuest();
            _worldMapGroup.rewardDict = _worldMapGroup.rewardDict ?? new Dictionary<int, WorldMapGroupBundle.Reward>();
        }

        private static BF_Table Table { get { return BF_Singleton<BF_Table>.Instance; } }

        #region Static helpers (texts, goals, rewards)

        /// <summary>
        /// With a fish count, a length or weight threshold turns it into a per-catch threshold
        /// quest: each catch at least that long or heavy counts 1. Example: fishCount 3 with
        /// fishLength 50 gives FishLength with goal 3.
        /// </summary>
        private static QuestKind GetKind(tbl_quest quest)
        {
            // Same precedence as GetQuestGoal, so the counted value and the shown goal agree.
            if (quest.fishCount > 0)
            {
                if (quest.fishLength > 0f) return QuestKind.FishLength;
                if (quest.fishWeight > 0f) return QuestKind.FishWeight;
                return QuestKind.FishCount;
            }
            if (quest.fishSumWeight > 0f) return QuestKind.FishSumWeight;
            if (quest.fishSumLength > 0f) return QuestKind.FishSumLength;
            if (quest.functionCounts > 0) return QuestKind.Function;
            if (quest.gainGoldCounts > 0) return QuestKind.Gold;
            if (quest.itemCount > 0) return QuestKind.Item;
            return QuestKind.None;
        }

        /// <summary>The value a quest must reach: fish count, sum weight, sum length, function count, gold or items.</summary>
        public static float GetQuestGoal(tbl_quest quest)
        {
            // fishCount wins even when fishLength or fishWeight are set, because those are
            // per-catch thresholds, not the goal.
            if (quest.fishCount > 0) return quest.fishCount;
            if (quest.fishSumWeight > 0f) return quest.fishSumWeight;
            if (quest.fishSumLength > 0f) return quest.fishSumLength;
            if (quest.functionCounts > 0) return quest.functionCounts;
            if (quest.gainGoldCounts > 0) return quest.gainGoldCounts;
            if (quest.itemCount > 0) return quest.itemCount;
            return 0f;
        }

        /// <summary>"(progress/goal)", the progress capped at the goal.</summary>
        public static string GetProgressText(tbl_quest quest, int progress)
        {
            float goal = GetQuestGoal(quest);
            // Example: goal 5 with progress 7 shows (5/5), and progress −1 shows (0/5).
            float shown = Mathf.Min(Mathf.Max(progress, 0), goal);
            return string.Format("({0}/{1})", shown, goal);
        }

        private static string GetFishName(int fishId)
        {
            // Zero or negative ids, which GetQuestLocalization passes for "no particular fish",
            // use the generic fish title.
            if (fishId <= 0)
                return BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Fish_L");
            return BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", fishId));
        }

        /// <summary>
        /// The quest's sentence: the form text tbl_quest_form_{questForm} filled with fish names, counts, weights or
        /// lengths (in the player's units), items or function counts, as the forms of each range expect.
        /// </summary>
        public static string GetQuestLocalization(tbl_quest quest)
        {
            var format = BF_Singleton<BF_Localization>.Instance.GetTextTblQuest(string.Format("tbl_quest_form_{0}", quest.questForm));
            // Zero entries are dropped before names are built, so names[i] always belongs to
            // fishIds[i].
            var fishIds = (quest.fishIdList ?? new int[0]).Where(x => x != 0).ToArray();
            var names = fishIds.Select(GetFishName).Cast<object>().ToList();
            var weightUnit = BB_GlobalData.curUnitWeight.ToString();
            var lengthUnit = BB_GlobalData.curUnitLengthFish.ToString();
            var args = new List<object>();
            int form = quest.questForm;

            // Forms fall into bands by range. Any form not listed, such as 24 or anything above
            // 31, takes a single value in the last branch: functionCounts if positive, else
            // gainGoldCounts.
            if (form >= 1 && form <= 3)
            {
                // Pairs of fish name and count.
                for (int i = 0; i < fishIds.Length; i++)
                {
                    args.Add(names[i]);
                    // The per-fish count comes from fishCountsList when it has an entry at that
                    // position; otherwise every fish shares the single fishCount.
                    int count = quest.fishCountsList != null && i < quest.fishCountsList.Length ? quest.fishCountsList[i] : quest.fishCount;
                    args.Add(count);
                }
                // When no fish is listed, a generic name with fishCount still fills one name/count
                // pair.
                if (fishIds.Length == 0)
                {
                    args.Add(GetFishName(-1));
                    args.Add(quest.fishCount);
                }
            }
            else if (form >= 4 && form <= 6) { args.AddRange(names); args.Add(quest.fishCount); }
            else if (form >= 7 && form <= 9) { args.AddRange(names); args.Add(BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(quest.fishSumWeight, BB_GlobalData.curUnitWeight))); args.Add(weightUnit); }
            else if (form == 10) { args.Add(BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(quest.fishSumWeight, BB_GlobalData.curUnitWeight))); args.Add(weightUnit); }
            else if (form >= 11 && form <= 13) { args.AddRange(names); args.Add(BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(quest.fishWeight, BB_GlobalData.curUnitWeight))); args.Add(weightUnit); args.Add(quest.fishCount); }
            else if (form == 14) { args.Add(BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(quest.fishWeight, BB_GlobalData.curUnitWeight))); args.Add(weightUnit); args.Add(quest.fishCount); }
            else if (form >= 15 && form <= 17) { args.AddRange(names); args.Add(BF_Util.RoundToSecond(BF_Util.LenghFishUnitConverter(quest.fishSumLength, BB_GlobalData.curUnitLengthFish))); args.Add(lengthUnit); }
            else if (form == 18) { args.Add(BF_Util.RoundToSecond(BF_Util.LenghFishUnitConverter(quest.fishSumLength, BB_GlobalData.curUnitLengthFish))); args.Add(lengthUnit); }
            else if (form >= 19 && form <= 21) { args.AddRange(names); args.Add(BF_Util.RoundToSecond(BF_Util.LenghFishUnitConverter(quest.fishLength, BB_GlobalData.curUnitLengthFish))); args.Add(lengthUnit); args.Add(quest.fishCount); }
            else if (form == 22) { args.Add(BF_Util.RoundToSecond(BF_Util.LenghFishUnitConverter(quest.fishLength, BB_GlobalData.curUnitLengthFish))); args.Add(lengthUnit); args.Add(quest.fishCount); }
            else if (form == 23) { args.Add(quest.fishCount); }
            else if (form >= 25 && form <= 30) { args.Add(Table.GetTblItem(quest.itemId).GetName()); args.Add(quest.itemCount); }
            else if (form == 31) { args.Add(quest.functionType); args.Add(quest.functionCounts); }
            else { args.Add(quest.functionCounts > 0 ? quest.functionCounts : quest.gainGoldCounts); }

            try
            {
                return string.Format(format, args.ToArray());
            }
            catch (FormatException)
            {
                // The row names fewer values than its form asks for: the form text is shown as it is.
                return format;
            }
        }

        /// <summary>
        /// What the quest gives: gold (index 0), diamonds (-1), exp (-2), its items and its sponsor item, as
        /// InventoryViewModel.AddRewardItems takes them.
        /// </summary>
        public static List<RewardItemDesc> GetQuestRewardItems(tbl_quest quest)
        {
            // Currency rewards use indices 0, −1 and −2. Item and sponsor entries are added only
            // for positive indices, so they cannot collide with these.
            var list = new List<RewardItemDesc>();
            if (quest.rewardGold > 0)
                list.Add(new RewardItemDesc(0, quest.rewardGold, ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Gold, 0, quest.rewardGold), RewardItemType.Gold));
            if (quest.rewardDiamond > 0)
                list.Add(new RewardItemDesc(-1, quest.rewardDiamond, ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Diamond, -1, quest.rewardDiamond), RewardItemType.Diamond));
            if (quest.rewardExp > 0)
                list.Add(new RewardItemDesc(-2, quest.rewardExp, ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Exp, -2, quest.rewardExp), RewardItemType.Exp));

            if (quest.rewardItemIdList != null)
            {
                for (int i = 0; i < quest.rewardItemIdList.Length; i++)
                {
                    int index = quest.rewardItemIdList[i];
                    // Non-positive ids are empty slots in the list and are skipped.
                    if (index <= 0)
                        continue;
                    // A missing or shorter count list gives amount 1 for that item.
                    int amount = quest.rewardItemCountsList != null && i < quest.rewardItemCountsList.Length ? quest.rewardItemCountsList[i] : 1;
                    var type = GetItemRewardType(index);
                    list.Add(new RewardItemDesc(index, amount, ResourcesHelper.LoadRewardThumbnailTexture(type, index, amount), type));
                }
            }

            if (quest.rewardSponsorId > 0)
            {
                var type = GetSponsorRewardType(quest.rewardSponsorId);
                list.Add(new RewardItemDesc(quest.rewardSponsorId, 1, ResourcesHelper.LoadRewardThumbnailTexture(type, quest.rewardSponsorId, 1), type));
            }
            return list;
        }

        /// <summary>tbl_item.type is a RewardItemType code: 1 rod, 2 reel, 3 lure, 4 line, 5/6/7 attack/speed/exp capsule.</summary>
        public static RewardItemType GetItemRewardType(int itemIndex)
        {
            var item = Table.GetTblItem(itemIndex);
            if (item.hasValue)
                return (RewardItemType)item.type;
            // Rows missing from the table fall back on the index bands of InventoryViewModel.AddItem.
            if (itemIndex >= 10000) return RewardItemType.Lure;
            // Example: index 650 gives SpeedCapsule, 450 gives Line, 250 and 350 give Reel, and
            // 150 gives Rod.
            if (itemIndex >= 700) return RewardItemType.ExpCapsule;
            if (itemIndex >= 600) return RewardItemType.SpeedCapsule;
            if (itemIndex >= 500) return RewardItemType.AttackCapsule;
            if (itemIndex >= 400) return RewardItemType.Line;
            if (itemIndex >= 200) return RewardItemType.Reel;
            return RewardItemType.Rod;
        }

        public static RewardItemType GetSponsorRewardType(int sponsorIndex)
        {
            // tbl_sponsor.type is a RewardItemType code, 8 cap … 16 uniform (InGame_ResultViewController casts it so).
            var sponsor = Table.GetTblSponsor(sponsorIndex);
            // A missing sponsor row gives None rather than a cast of a default type value.
            return sponsor.hasValue ? (RewardItemType)sponsor.type : RewardItemType.None;
        }

        #endregion

        #region Progress rules

        private static bool FishMatches(tbl_quest quest, int fishId)
        {
            // No list (licence quests) or -1 means any fish.
            if (quest.fishIdList == null || quest.fishIdList.Length == 0)
                return true;
            // Example: a list {−1} matches every fish, while {3, 7} matches only fish 3 and 7.
            return quest.fishIdList.Any(x => x == -1 || x == fishId);
        }

        private static bool IsOpen(QuestGroupBundle.QuestState state)
        {
            // Open means a real quest index that is started, whose goal is not yet reached and
            // whose reward is not taken. Once the goal is reached, no further progress is recorded
            // until the state is replaced. A null state is closed, so callers may pass missing
            // final or repeat states.
            return state != null && state.questIndex > 0 && state.isStarted && !state.isReceivableReward && !state.isCompletedReceiveReward;
        }

        /// <summary>Would this catch move the quest forward?</summary>
        private static bool FishCounts(tbl_quest quest, int fishId, float weight, float length)
        {
            // Sum quests accept any matching catch here; the amount they add is chosen later in
            // AddByFish. The None, Function, Gold and Item kinds never count a fish.
            switch (GetKind(quest))
            {
                case QuestKind.FishCount: return FishMatches(quest, fishId);
                case QuestKind.FishLength: return FishMatches(quest, fishId) && length >= quest.fishLength;
                case QuestKind.FishWeight: return FishMatches(quest, fishId) && weight >= quest.fishWeight;
                case QuestKind.FishSumWeight:
                case QuestKind.FishSumLength: return FishMatches(quest, fishId);
                default: return false;
            }
        }

        /// <summary>Adds to the record, caps it at the goal and flags the reward; true when the goal is newly reached.</summary>
        private static bool AddRecord(QuestGroupBundle.QuestState state, tbl_quest quest, float amount)
        {
            // Zero or negative amounts never count, so negative gold cannot lower a record.
            if (amount <= 0f)
                return false;
            float goal = GetQuestGoal(quest);
            // Extra progress past the goal is dropped. Example: goal 10, record 8, amount 5 gives
            // 10 and flags the reward.
            state.recordValue = Mathf.Min(state.recordValue + amount, goal);
            // A goal of 0, meaning no condition field is set, never completes; its record stays at
            // 0.
            if (state.recordValue >= goal && goal > 0f)
            {
                state.isReceivableReward = true;
                return true;
            }
            return false;
        }

        private static bool AddByFish(QuestGroupBundle.QuestState state, int fishId, float weight, float length)
        {
            if (!IsOpen(state))
                return false;
            var quest = Table.GetTblQuest(state.questIndex);
            if (!quest.hasValue || !FishCounts(quest, fishId, weight, length))
                return false;
            var kind = GetKind(quest);
            // Sum quests add the catch's weight or length; every other fish kind adds 1. Example:
            // FishSumWeight with goal 10 and catches of 4.2 and 6.1 gives 4.2, then 10 (capped),
            // and becomes rewardable.
            float amount = kind == QuestKind.FishSumWeight ? weight : kind == QuestKind.FishSumLength ? length : 1f;
            return AddRecord(state, quest, amount);
        }

        private static bool AddByItem(QuestGroupBundle.QuestState state, int itemId)
        {
            if (!IsOpen(state))
                return false;
            var quest = Table.GetTblQuest(state.questIndex);
            // Called when an item is used up; buy quests (itemConditionType 1) count elsewhere.
            if (!quest.hasValue || GetKind(quest) != QuestKind.Item || quest.itemId != itemId || quest.itemConditionType == 1)
                return false;
            return AddRecord(state, quest, 1f);
        }

        private static bool AddByFunction(QuestGroupBundle.QuestState state, QuestConditionType type)
        {
            if (!IsOpen(state))
                return false;
            var quest = Table.GetTblQuest(state.questIndex);
            if (!quest.hasValue || GetKind(quest) != QuestKind.Function || quest.functionType != (int)type)
                return false;
            return AddRecord(state, quest, 1f);
        }

        private static bool AddByGold(QuestGroupBundle.QuestState state, int gold)
        {
            if (!IsOpen(state))
                return false;
            var quest = Table.GetTblQuest(state.questIndex);
            if (!quest.hasValue || GetKind(quest) != QuestKind.Gold)
                return false;
            // Any gold earned counts in full; there is no source filter.
            return AddRecord(state, quest, gold);
        }

        #endregion

        #region Stage quests (scenario, final, repeat)

        private static int[] GetScenarioChain(tbl_stage stage, int slot)
        {
            // Slot 0 and slot 1 pick the first and second chains; any other slot picks the third.
            // A null chain is treated as empty.
            int[] chain = slot == 0 ? stage.questListScenarioFirst : slot == 1 ? stage.questListScenarioSecond : stage.questListScenarioThird;
            return chain ?? new int[0];
        }

        /// <summary>The stage's quest states, made from tbl_stage on first use.</summary>
        private QuestGroupBundle.StageQuest GetStageQuest(int stageId)
        {
            QuestGroupBundle.StageQuest stageQuest;
            // A saved stage keeps its states as saved; only a lost scenarioList is replaced, with
            // an empty one.
            if (_questGroup.stageQuestDict.TryGetValue(stageId, out stageQuest) && stageQuest != null)
            {
                stageQuest.scenarioList = stageQuest.scenarioList ?? new List<QuestGroupBundle.QuestState>();
                return stageQuest;
            }

            var stage = Table.GetTblStage(stageId);
            stageQuest = new QuestGroupBundle.StageQuest { scenarioList = new List<QuestGroupBundle.QuestState>() };
            // Each slot starts on its chain's first quest and is started only if the chain has
            // one. An empty chain gives index 0, which IsOpen rejects.
            for (int slot = 0; slot < 3; slot++)
            {
                var chain = GetScenarioChain(stage, slot);
                stageQuest.scenarioList.Add(new QuestGroupBundle.QuestState(chain.Length > 0 ? chain[0] : 0, chain.Length > 0));
            }
            // The final quest exists from the start but stays unstarted until
            // SetCompleteReceiveScenarioReward starts it.
            stageQuest.final = new QuestGroupBundle.QuestState(stage.questListScenarioFinal, false);
            var repeats = stage.questListRepeat ?? new int[0];
            stageQuest.repeat = new QuestGroupBundle.QuestState(repeats.Length > 0 ? repeats[0] : 0, repeats.Length > 0);

            // States for a stage id missing from the table are returned but not stored, so lookups
            // with such ids add nothing to the save.
            if (stage.hasValue)
                _questGroup.stageQuestDict[stageId] = stageQuest;
            return stageQuest;
        }

        private QuestGroupBundle.QuestState GetState(int stageId, StageQuestType type, int slot)
        {
            var stageQuest = GetStageQuest(stageId);
            switch (type)
            {
                case StageQuestType.Final: return stageQuest.final;
                case StageQuestType.Repeat: return stageQuest.repeat;
                default:
                    // Out-of-range slots give null, which the public getters turn into 0 or false.
                    return slot >= 0 && slot < stageQuest.scenarioList.Count ? stageQuest.scenarioList[slot] : null;
            }
        }

        public int GetQuestIndexStage(int stageId, StageQuestType type, int slot = 0)
        {
            var state = GetState(stageId, type, slot);
            return state == null ? 0 : state.questIndex;
        }

        public tbl_quest GetQuestRecordStage(int stageId, StageQuestType type, int slot = 0)
        {
            return Table.GetTblQuest(GetQuestIndexStage(stageId, type, slot));
        }

        public int GetProgressStage(int stageId, StageQuestType type, int slot = 0)
        {
            var state = GetState(stageId, type, slot);
            // The record is a float because of sum quests, and the cast drops the fraction.
            // Example: 7.8 shows as 7.
            return state == null ? 0 : (int)state.recordValue;
        }

        /// <summary>
        /// Scenario and repeat: the goal is reached (a scenario chain's last quest stays so after its reward, see
        /// IsCompletedReceiveScenarioReward). Final: the goal is reached and the reward not taken.
        /// </summary>
        public bool IsRewardableStage(int stageId, StageQuestType type, int slot = 0)
        {
            var state = GetState(stageId, type, slot);
            if (state == null)
                return false;
            if (type == StageQuestType.Final)
                return state.isReceivableReward && !state.isCompletedReceiveReward;
            // A repeat quest stays rewardable until SetNextRepeat replaces its state.
            return state.isReceivableReward;
        }

        public bool IsCompletedReceiveScenarioReward(int stageId, int slot)
        {
            var state = GetState(stageId, StageQuestType.Scenario, slot);
            return state != null && state.isCompletedReceiveReward;
        }

        /// <summary>
        /// The scenario reward of a slot is taken: the chain moves to its next quest, or, at its end, is done; when the
        /// three chains are done the final quest starts. Nothing happens if the slot is not rewardable.
        /// </summary>
        public void SetCompleteReceiveScenarioReward(int stageId, int slot)
        {
            var stageQuest = GetStageQuest(stageId);
            if (slot < 0 || slot >= stageQuest.scenarioList.Count)
                return;
            var state = stageQuest.scenarioList[slot];
            // The slot must have reached its goal and not be finished, so a second call for the
            // same reward does nothing.
            if (!state.isReceivableReward || state.isCompletedReceiveReward)
                return;

            var chain = GetScenarioChain(Table.GetTblStage(stageId), slot);
            int pos = Array.IndexOf(chain, state.questIndex);
            // Example: with chain {101, 102, 103}, quest 102 moves on to 103. Quest 103 gives 0,
            // which ends the chain.
            int next = pos >= 0 && pos + 1 < chain.Length ? chain[pos + 1] : 0;
            if (next == 0 && pos < 0)
            {
                // A quest not in the table's chain (older save numbering) follows its own indexNext.
                var quest = Table.GetTblQuest(state.questIndex);
                // The next row must exist in the table, so an indexNext pointing nowhere ends the
                // chain instead.
                if (quest.indexNext > 0 && Table.GetTblQuest(quest.indexNext).hasValue)
                    next = quest.indexNext;
            }

            // A fresh started state with record 0 replaces the slot, and the rewarded state is
            // dropped.
            if (next > 0)
                stageQuest.scenarioList[slot] = new QuestGroupBundle.QuestState(next, true);
            else
                state.isCompletedReceiveReward = true;

            // Empty chains (index 0) count as done, so a stage with fewer than three chains can
            // still start its final quest. A final quest that has already started is left as it
            // is.
            if (stageQuest.scenarioList.All(x => x.isCompletedReceiveReward || x.questIndex == 0) && stageQuest.final != null
                && stageQuest.final.questIndex > 0 && !stageQuest.final.isStarted)
            {
                stageQuest.final.isStarted = true;
            }
        }

        public bool IsStartedFinal(int stageId)
        {
            var final = GetStageQuest(stageId).final;
            return final != null && final.isStarted;
        }

        /// <summary>The final reward is taken (once).</summary>
        public void SetCompleteRewardFinal(int stageId)
        {
            var final = GetStageQuest(stageId).final;
            if (final == null || !final.isReceivableReward || final.isCompletedReceiveReward)
                return;
            // With both flags changed, IsRewardableStage returns false and
            // TryRemoveScenarioQuestNotificationIcon no longer counts the final quest as pending.
            final.isReceivableReward = false;
            final.isCompletedReceiveReward = true;
        }

        /// <summary>After the repeat reward: the next repeat quest (tbl_quest.indexNext, else the next of the list).</summary>
        public void SetNextRepeat(int stageId)
        {
            var stageQuest = GetStageQuest(stageId);
            var repeat = stageQuest.repeat;
            // Only a repeat quest that has reached its goal moves on. The new state is not
            // rewardable, so a second call does nothing.
            if (repeat == null || !repeat.isReceivableReward)
                return;

            var repeats = Table.GetTblStage(stageId).questListRepeat ?? new int[0];
            var quest = Table.GetTblQuest(repeat.questIndex);
            int next = 0;
            // indexNext wins when it names an existing row; otherwise the list is walked in a
            // cycle. Example: list {201, 202, 203} at 203 gives (2+1)%3 = 0, which is 201. A quest
            // missing from the list gives IndexOf −1, so it moves to the first entry.
            if (quest.indexNext > 0 && Table.GetTblQuest(quest.indexNext).hasValue)
                next = quest.indexNext;
            else if (repeats.Length > 0)
                next = repeats[(Array.IndexOf(repeats, repeat.questIndex) + 1) % repeats.Length];
            else
                next = repeat.questIndex;

            // The new state starts with record 0 even when next is the same quest, which happens
            // when there is neither a list nor an indexNext.
            stageQuest.repeat = new QuestGroupBundle.QuestState(next, true);
        }

        /// <summary>
        /// The order is the three scenario slots, then final, then repeat. A null final or repeat
        /// is yielded as it is, and IsOpen treats it as closed.
        /// </summary>
        private IEnumerable<QuestGroupBundle.QuestState> GetStageStates(int stageId)
        {
            var stageQuest = GetStageQuest(stageId);
            foreach (var s in stageQuest.scenarioList)
                yield return s;
            yield return stageQuest.final;
            yield return stageQuest.repeat;
        }

        /// <summary>Would this fish count for a scenario, final or repeat quest of the stage (the quest mark)?</summary>
        public bool IsFishConditionStage(int stageId, int fishId, float weight, float length)
        {
            // IsOpen is checked before the table row is read, and Any stops at the first quest
            // that would count the fish.
            return GetStageStates(stageId).Any(s => IsOpen(s) && FishCounts(Table.GetTblQuest(s.questIndex), fishId, weight, length));
        }

        public void AddProgressByFish(int stageId, int fishId, float weight, float length)
        {
            bool completed = false;
            // ToList takes all the states before any change. |= does not short-circuit, so every
            // state is tried and one catch can advance several quests.
            foreach (var s in GetStageStates(stageId).ToList())
                completed |= AddByFish(s, fishId, weight, length);
            // AddByFish comes before the non-short-circuit |, so every daily state is updated even
            // after one has completed.
            bool daily = DailyStates().Aggregate(false, (c, s) => AddByFish(s, fishId, weight, length) | c);
            Notify(completed, daily);
        }

        /// <summary>
        /// Counts one use of itemId toward Item quests that are not buy quests, in the stage and in
        /// the daily quests.
        /// </summary>
        public void AddProgressbyItem(int stageId, int itemId)
        {
            bool completed = false;
            foreach (var s in GetStageStates(stageId).ToList())
                completed |= AddByItem(s, itemId);
            bool daily = DailyStates().Aggregate(false, (c, s) => AddByItem(s, itemId) | c);
            Notify(completed, daily);
        }

        /// <summary>
        /// Each call counts one occurrence of the function, for stage and daily Function quests of
        /// that type.
        /// </summary>
        public void AddProgressByFunction(int stageId, QuestConditionType type)
        {
            bool completed = false;
            foreach (var s in GetStageStates(stageId).ToList())
                completed |= AddByFunction(s, type);
            bool daily = DailyStates().Aggregate(false, (c, s) => AddByFunction(s, type) | c);
            Notify(completed, daily);
        }

        /// <summary>
        /// Gold goes in as an amount; zero or negative gold is ignored by AddRecord.
        /// </summary>
        public void AddProgressByGold(int stageId, int gold)
        {
            bool completed = false;
            foreach (var s in GetStageStates(stageId).ToList())
                completed |= AddByGold(s, gold);
            bool daily = DailyStates().Aggregate(false, (c, s) => AddByGold(s, gold) | c);
            Notify(completed, daily);
        }

        /// <summary>
        /// Stage and daily completions raise separate messages, so one event can raise two
        /// notifications.
        /// </summary>
        private void Notify(bool stageCompleted, bool dailyCompleted)
        {
            if (stageCompleted && onNotifycation != null)
                onNotifycation(SlideNotification.StageQuestComplete);
            if (dailyCompleted && onNotifycation != null)
                onNotifycation(SlideNotification.DailyQuestComplete);
        }

        #endregion

        #region Licence (one per world)

        /// <summary>The world's licence quest: the questType 3 row of the world, else row world/10000 (quest index = badge index).</summary>
        private static int GetLicenseQuestIndex(int worldMapId)
        {
            // Scans every quest row each time a new licence state is made. The first questType 3
            // row whose stageId equals the world id wins.
            var quests = Table.GetTblQuest();
            if (quests != null)
            {
                foreach (var q in quests.Values)
                {
                    if (q.questType == QUEST_TYPE_LICENSE && q.stageId == worldMapId)
                        return q.index;
                }
            }
            // Fallback example: world 20000 gives quest 2.
            return worldMapId / 10000;
        }

        public QuestGroupBundle.QuestState GetQuestStateLicense(int worldMapId)
        {
            QuestGroupBundle.QuestState state;
            // States are created lazily and stored, so even a read adds the world to
            // licenseQuestDict.
            if (!_questGroup.licenseQuestDict.TryGetValue(worldMapId, out state) || state == null)
            {
                // Only the first world's licence starts by itself.
                int first = Table.GetTblStage().Values.Where(x => x.stageType == StageType.WorldStage).Select(x => x.index).DefaultIfEmpty(10000).Min();
                // The first world is the smallest WorldStage index, or 10000 when the table has
                // none.
                state = new QuestGroupBundle.QuestState(GetLicenseQuestIndex(worldMapId), worldMapId == first);
                _questGroup.licenseQuestDict[worldMapId] = state;
            }
            return state;
        }

        public tbl_quest GetQuestRecordLicense(int worldMapId)
        {
            return Table.GetTblQuest(GetQuestStateLicense(worldMapId).questIndex);
        }

        public int GetProgressLicense(int worldMapId)
        {
            return (int)GetQuestStateLicense(worldMapId).recordValue;
        }

        public bool IsRewardableLicense(int worldMapId)
        {
            var state = GetQuestStateLicense(worldMapId);
            return state.isReceivableReward && !state.isCompletedReceiveReward;
        }

        public bool IsFishConditionLicense(int worldMapId, int fishId)
        {
            var state = GetQuestStateLicense(worldMapId);
            // Licence checks pass weight and length 0, so a licence quest with a length or weight
            // threshold above zero never matches here.
            return IsOpen(state) && FishCounts(Table.GetTblQuest(state.questIndex), fishId, 0f, 0f);
        }

        public void AddProgressLicense(int worldMapId, int fishId)
        {
            var state = GetQuestStateLicense(worldMapId);
            // With weight and length 0, a sum-weight or sum-length licence quest matches but adds
            // 0, which AddRecord ignores. Only count-type licence quests can progress.
            if (AddByFish(state, fishId, 0f, 0f))
            {
                // The red mark stays until TryRemoveLicenseORRewardBoxNotificationIcon finds
                // nothing left to take in this world.
                AddRedMarkNotificationIcon(RedMarkNotification.License, worldMapId);
                if (onNotifycation != null)
                    onNotifycation(SlideNotification.LicenseComplete);
            }
        }

        /// <summary>
        /// The licence reward is taken; the next world's licence starts once that world's first stage is open
        /// (called again from the world map when the stage opens later).
        /// </summary>
        public void SetCompleteRewardLicense(int worldMapId)
        {
            var state = GetQuestStateLicense(worldMapId);
            // A licence already taken passes again, so a later call from the world map still
            // reaches the next-world check below. A licence whose goal is not yet reached stops at
            // the return.
            if (state.isReceivableReward || state.isCompletedReceiveReward)
            {
                state.isReceivableReward = false;
                state.isCompletedReceiveReward = true;
            }
            if (!state.isCompletedReceiveReward)
                return;

            // World ids step by 10000, and a world's first stage is the next world id + 1000.
            // Example: world 10000 checks world 20000 and stage 21000.
            int nextWorld = worldMapId + 10000;
            var stageVm = BF_App.Ioc.GetInstance<StageViewModel>();
            if (Table.GetTblStage(nextWorld).hasValue && stageVm.GetStageUnlock(nextWorld + 1000))
                GetQuestStateLicense(nextWorld).isStarted = true;
        }

        public bool IsAllLicenseRedMarkCheck()
        {
            return _questGroup.licenseQuestDict.Values.Any(x => x != null && x.isReceivableReward && !x.isCompletedReceiveReward);
        }

        #endregion

        #region World map reward box (caught fish per world)

        private WorldMapGroupBundle.Reward GetWorldReward(int worldMapId)
        {
            WorldMapGroupBundle.Reward reward;
            if (!_worldMapGroup.rewardDict.TryGetValue(worldMapId, out reward) || reward == null)
            {
                reward = new WorldMapGroupBundle.Reward();
                _worldMapGroup.rewardDict[worldMapId] = reward;
            }
            // Shorter or missing flag lists are padded to one entry per threshold, so box numbers
            // 0 to 4 index them without going out of range.
            reward.isWorldMapReward = reward.isWorldMapReward ?? new List<bool>();
            reward.isWorldMapRewardComplete = reward.isWorldMapRewardComplete ?? new List<bool>();
            while (reward.isWorldMapReward.Count < WORLD_MAP_REWARD_COUNTS.Length) reward.isWorldMapReward.Add(false);
            while (reward.isWorldMapRewardComplete.Count < WORLD_MAP_REWARD_COUNTS.Length) reward.isWorldMapRewardComplete.Add(false);
            return reward;
        }

        /// <summary>One more fish caught in the world (capped at 100); each threshold reached opens its box.</summary>
        public void AddWorldMapRewardCount(int worldMapId)
        {
            var reward = GetWorldReward(worldMapId);
            // The count stops at the last threshold, 100. Example: going from 29 to 30 opens box
            // 1; box 0 opened at 10.
            reward.worldMapRewardCount = Mathf.Min(reward.worldMapRewardCount + 1, WORLD_MAP_REWARD_COUNTS[WORLD_MAP_REWARD_COUNTS.Length - 1]);
            bool opened = false;
            // Every threshold at or below the count is checked, so a count that has passed several
            // unopened thresholds opens each of them in one call.
            for (int i = 0; i < WORLD_MAP_REWARD_COUNTS.Length; i++)
            {
                if (reward.worldMapRewardCount >= WORLD_MAP_REWARD_COUNTS[i] && !reward.isWorldMapReward[i])
                {
                    reward.isWorldMapReward[i] = true;
                    opened = true;
                }
            }
            if (opened && onNotifycation != null)
                onNotifycation(SlideNotification.WorldMapRewardComplete);
        }

        public int GetWorldMapRewardCount(int worldMapId)
        {
            return GetWorldReward(worldMapId).worldMapRewardCount;
        }

        public bool GetWorldMapReward(int worldMapId, int number)
        {
            // number is the threshold position in WORLD_MAP_REWARD_COUNTS, from 0 to 4.
            return GetWorldReward(worldMapId).isWorldMapReward[number];
        }

        public bool GetWorldMapRewardComplete(int worldMapId, int number)
        {
            return GetWorldReward(worldMapId).isWorldMapRewardComplete[number];
        }

        /// <summary>Box `number` is taken; taking the last box starts the world's count again.</summary>
        public void SetWorldMapRewardComplete(int worldMapId, int number)
        {
            var reward = GetWorldReward(worldMapId);
            reward.isWorldMapRewardComplete[number] = true;
            // Only the last box resets the cycle: the count returns to 0 and all opened and taken
            // flags clear, so the world's five boxes can be earned again from the first catch.
            if (number == WORLD_MAP_REWARD_COUNTS.Length - 1)
            {
                reward.worldMapRewardCount = 0;
                for (int i = 0; i < reward.isWorldMapReward.Count; i++)
                {
                    reward.isWorldMapReward[i] = false;
                    reward.isWorldMapRewardComplete[i] = false;
                }
            }
        }

        /// <summary>An opened box of the world not taken yet.</summary>
        public bool IsRewardBoxRedMarkCheck(int worldMapId)
        {
            var reward = GetWorldReward(worldMapId);
            for (int i = 0; i < WORLD_MAP_REWARD_COUNTS.Length; i++)
            {
                if (reward.isWorldMapReward[i] && !reward.isWorldMapRewardComplete[i])
                    return true;
            }
            return false;
        }

        public bool IsAllRewardBoxRedMarkCheck()
        {
            // The keys are copied first because GetWorldReward stores a new entry in rewardDict
            // when it finds a null value while the check runs.
            return _worldMapGroup.rewardDict.Keys.ToList().Any(IsRewardBoxRedMarkCheck);
        }

        #endregion

        #region Daily quests

        private IEnumerable<QuestGroupBundle.QuestState> DailyStates()
        {
            var daily = _questGroup.dailyQuest;
            // Null normalQuests gives no states, so daily progress only starts after
            // CheckForDailyQuestUpdate has set quests.
            return daily.normalQuests ?? new QuestGroupBundle.QuestState[0];
        }

        /// <summary>
        /// On the first call of a new day the daily quests are renewed (questType 5 rows, in turn); true when they
        /// were, so a pending "daily quest complete" message is dropped.
        /// </summary>
        public bool CheckForDailyQuestUpdate()
        {
            var daily = _questGroup.dailyQuest;
            var today = BF_Time.GetNowDateTime().Date;
            // Only calendar dates are compared, so any later call on the same day returns false
            // and keeps the current quests.
            if (daily.timeStamp.Date == today)
                return false;

            // An unset timestamp (default DateTime) is the first run, not a renewal. The day count
            // stays, the group index is not advanced, and false is returned.
            bool renewed = daily.timeStamp != default(DateTime);
            if (renewed)
                daily.day++;
            daily.timeStamp = BF_Time.GetNowDateTime();
            daily.isFinalRewarded = false;

            // Daily rows are sorted by index so that groups of three stay the same between calls.
            var rows = Table.GetTblQuest().Values.Where(x => x.questType == QUEST_TYPE_DAILY).Select(x => x.index).OrderBy(x => x).ToList();
            if (rows.Count == 0)
            {
                daily.normalQuests = new QuestGroupBundle.QuestState[0];
                return renewed;
            }
            // The number of groups is the row count rounded up to whole groups of three, and each
            // renewal moves to the next group, wrapping around. Example: 7 rows give 3 groups.
            // Renewing at group 2 goes to 0 (rows 0–2), and group 2 itself holds only row 6.
            daily.normalQuestGroupIndex = (daily.normalQuestGroupIndex + (renewed ? 1 : 0)) % Math.Max(1, (rows.Count + DAILY_QUEST_COUNT - 1) / DAILY_QUEST_COUNT);
            // Every new state starts with record 0, so the previous day's unfinished progress is
            // dropped.
            daily.normalQuests = rows.Skip(daily.normalQuestGroupIndex * DAILY_QUEST_COUNT).Take(DAILY_QUEST_COUNT)
                .Select(x => new QuestGroupBundle.QuestState(x, true)).ToArray();
            return renewed;
        }

        #endregion

        #region Notification icons (world map / stage red marks)

        private static NotificationIconViewModel Icons { get { return BF_App.Ioc.GetInstance<NotificationIconViewModel>(); } }

        private static string RedMarkKey(RedMarkNotification notification, int worldMapId)
        {
            // Example key: QUEST_License_20000.
            return string.Format("QUEST_{0}_{1}", notification, worldMapId);
        }

        private static string SlideKey(SlideNotification notification, int worldMapId, int stageId)
        {
            // A negative stageId gives a world-level key without the stage part; the licence and
            // world-map reward icons pass −1.
            return stageId < 0
                ? string.Format("QUEST_{0}_{1}", notification, worldMapId)
                : string.Format("QUEST_{0}_{1}_{2}", notification, worldMapId, stageId);
        }

        private static void RefreshWorldMapRedMark()
        {
            var ui = BF_Singleton_MonoBehaviour<BF_UiManager>.Instance;
            // When no UI manager instance is returned, only the icon store changes and nothing is
            // redrawn.
            if (ui != null)
                ui.RedMarkNotificationRefresh_Worldmap();
        }

        public void AddRedMarkNotificationIcon(RedMarkNotification notification, int worldMapId)
        {
            Icons.Add(RedMarkKey(notification, worldMapId));
            RefreshWorldMapRedMark();
        }

        /// <summary>Removes the licence or reward-box red mark of the world once nothing is left to take there.</summary>
        public void TryRemoveLicenseORRewardBoxNotificationIcon(RedMarkNotification notification, int worldMapId)
        {
            // Removal waits until the world has nothing left to take, so taking one of two opened
            // boxes keeps the mark.
            bool pending = notification == RedMarkNotification.License ? IsRewardableLicense(worldMapId) : IsRewardBoxRedMarkCheck(worldMapId);
            if (pending)
                return;
            Icons.Remove(RedMarkKey(notification, worldMapId));
            RefreshWorldMapRedMark();
        }

        /// <summary>Keeps the icon of a completed quest (slide notification) until its reward is taken.</summary>
        public void AddNotificationIcon(SlideNotification notification, int worldMapId, int stageId)
        {
            Icons.Add(SlideKey(notification, worldMapId, stageId));
        }

        public bool IsVisibleNotificationIcon(SlideNotification notification, int worldMapId, int stageId)
        {
            return Icons.ContainsKey(SlideKey(notification, worldMapId, stageId));
        }

        public void TryRemoveScenarioQuestNotificationIcon(int worldMapId, int stageId)
        {
            var stageQuest = GetStageQuest(stageId);
            // Pending mirrors the stage's rewardable rules. A finished scenario chain keeps
            // isReceivableReward but is excluded by the isCompletedReceiveReward test. A repeat
            // quest counts until SetNextRepeat replaces it.
            bool pending = stageQuest.scenarioList.Any(x => x.isReceivableReward && !x.isCompletedReceiveReward)
                           || (stageQuest.final != null && stageQuest.final.isReceivableReward && !stageQuest.final.isCompletedReceiveReward)
                           || (stageQuest.repeat != null && stageQuest.repeat.isReceivableReward);
            if (!pending)
                Icons.Remove(SlideKey(SlideNotification.StageQuestComplete, worldMapId, stageId));
        }

        public void TryRemoveLicenseQuestNotificationIcon(int worldMapId)
        {
            // The world-level slide icon goes once the licence reward is taken or the goal is not
            // reached.
            if (!IsRewardableLicense(worldMapId))
                Icons.Remove(SlideKey(SlideNotification.LicenseComplete, worldMapId, -1));
        }

        public void TryRemoveWorldMapRewardNotificationIcon(int worldMapId)
        {
            // The slide icon goes only when no opened box of the world is left untaken.
            if (!IsRewardBoxRedMarkCheck(worldMapId))
                Icons.Remove(SlideKey(SlideNotification.WorldMapRewardComplete, worldMapId, -1));
        }

        #endregion
    }
}
