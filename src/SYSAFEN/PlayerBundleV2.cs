/*
 * Holds a player's save data as one serializable bundle split into group objects, each of which
 * builds its own empty collections. GenerateNew gives a fresh player their starting values.
 * Migration fills a bundle from the older PlayerData format. CleanUp repairs and re-keys data
 * after loading and can run again without changing it further: its filters repeat harmlessly, the
 * quest reward step is guarded by a one-time key, and the re-keying only touches keys 0 to 3,
 * which the first run removes. The group classes hold only fields, and Migration and CleanUp read
 * and write those fields directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;

namespace SYSAFEN
{
    [Serializable]
    public class PlayerBundleV2
    {
        /// <summary>
        /// 한단계 버전 올릴때마다 올려줌
        /// </summary>
        public static int BundleVersion = 2;

        /// <summary>
        /// Takes the static BundleVersion when the object is built, so a newly created bundle
        /// records the current format number.
        /// </summary>
        public int version = BundleVersion;

        public PlayerGroupBundle PlayerGroup = new PlayerGroupBundle();

        public PlayStateBundle PlayStateGroup = new PlayStateBundle();

        public InventoryGroupBundle InventoryGroup = new InventoryGroupBundle();

        public TournamentBundle TournamentGroup = new TournamentBundle();

        public NotificationBundle NotificationGroup = new NotificationBundle();

        public AquariumGroupBundle AquariumGroup = new AquariumGroupBundle();

        public ArchiveGroupBundle ArchiveGroup = new ArchiveGroupBundle();

        public WorldMapGroupBundle WorldMapGroup = new WorldMapGroupBundle();

        public StageGroupBundle StageGroup = new StageGroupBundle();

        public QuestGroupBundle QuestGroup = new QuestGroupBundle();

        public MiscGroupBundle MiscGroup = new MiscGroupBundle();

        /// <summary>
        /// Builds the default profile for a new player: starting level, currency and fishing stats,
        /// the first stage index, and one lure and one line item.
        /// </summary>
        public static PlayerBundleV2 GenerateNew()
        {
            Log.Verbose(LogCategory.System, "새로운 PlayerBundleV2 생성");

            var playerBundle = new PlayerBundleV2();

            playerBundle.PlayerGroup.level = 1;
            playerBundle.PlayerGroup.gold = 500;
            playerBundle.PlayerGroup.diamond = 0;

            playerBundle.PlayerGroup.attack = 9;
            playerBundle.PlayerGroup.attackSpeed = 0.1f;
            playerBundle.PlayerGroup.rollingReelSpeed = 1.0f;
            playerBundle.PlayerGroup.lineLength = 100;

            // 11000 matches the default that the PlayStateBundle constructor already gives
            // lastScenarioStageIndex, and lastStageIndex starts at the same stage.
            playerBundle.PlayStateGroup.lastScenarioStageIndex = 11000;
            playerBundle.PlayStateGroup.lastStageIndex = 11000;

            playerBundle.InventoryGroup.useBadgeItemIndex = 0;
            // The lure and line items added here carry the same indices (10000 and 400) that are
            // set as equipped below, so the equipped lure and line are in the inventory.
            playerBundle.InventoryGroup.itemLureList.Add(new ItemInfo(10000, 16, true));
            playerBundle.InventoryGroup.itemLineList.Add(new ItemInfo(400, 16, true));
            playerBundle.InventoryGroup.useLineItemIndex = 400;
            playerBundle.InventoryGroup.useLureItemIndex = 10000;
            playerBundle.InventoryGroup.useRodItemIndex = 100;
            playerBundle.InventoryGroup.useReelItemIndex = 200;

            playerBundle.QuestGroup.dailyQuest.rewardGroup = 1;

            return playerBundle;
        }

        /// <summary>
        /// Copies each V1 field into its V2 group. It expects `to` to be freshly built: the
        /// Dictionary.Add calls below throw on a key that already exists.
        /// </summary>
        public static void Migration(PlayerData from, PlayerBundleV2 to)
        {
            Log.Warning(LogCategory.System, "V1에서 V2로 Migration");

            #region PlayerGroup
            to.PlayerGroup.platformName = from.platformName;
            to.PlayerGroup.nickName = from.nickName;

            to.PlayerGroup.level = from.level;
            to.PlayerGroup.exp = from.exp;
            to.PlayerGroup.gold = from.gold;
            to.PlayerGroup.diamond = from.diamond;
            to.PlayerGroup.country = from.country;

            to.PlayerGroup.attack = from.attack;
            to.PlayerGroup.rollingReelSpeed = from.rollingReelSpeed;
            to.PlayerGroup.lineLength = from.lineLength;
            to.PlayerGroup.attackSpeed = from.attackSpeed;
            #endregion

            #region PlayStateGroup
            to.PlayStateGroup.lastScenarioStageIndex = from.lastScenarioStageIndex;
            to.PlayStateGroup.lastStageIndex = from.lastStageIndex;

            to.PlayStateGroup.leaderboardScore = from.leaderboardScore;
            to.PlayStateGroup.checkCloudSync = from.checkCloudSync;
            to.PlayStateGroup.cloudSyncTime = from.cloudSyncTime;

            to.PlayStateGroup.isCompletedTutorial = from.isCompletedTutorial;
            to.PlayStateGroup.isCompletedRequest = from.isCompletedRequest;
            to.PlayStateGroup.isEquipmentGuide = from.isEquipmentGuide;

            to.PlayStateGroup.isPuchaseStarterPackage = from.isPuchaseWeekPackage;
            to.PlayStateGroup.isPuchaseSponPackage1 = from.isPuchaseSponPackage1;
            to.PlayStateGroup.isPuchaseSponPackage2 = from.isPuchaseSponPackage2;
            to.PlayStateGroup.isPuchaseSponPackage3 = from.isPuchaseSponPackage3;
            to.PlayStateGroup.isPuchaseWeekPackage = from.isPuchaseWeekPackage;
            to.PlayStateGroup.purchaseWeekCnt = from.purchaseWeekCnt;
            to.PlayStateGroup.weekPackStandardTime = from.weekPackStandardTime;

            // These assignments replace the empty dictionaries that the PlayStateBundle
            // constructor created.
            to.PlayStateGroup.commonCorrectionDic = from.commonCorrectionDic;
            to.PlayStateGroup.skillValueDic = from.skillValueDic;
            #endregion

            #region InventoryGroup
            to.InventoryGroup.itemBadgeList = from.itemBadgeList;

            to.InventoryGroup.itemSponsorCapList = from.itemSponsorCapList;
            to.InventoryGroup.itemSponsorSunglassesList = from.itemSponsorSunglassesList;
            to.InventoryGroup.itemSponsorArmList = from.itemSponsorArmList;
            to.InventoryGroup.itemSponsorTShirtFrontList = from.itemSponsorTShirtFrontList;
            to.InventoryGroup.itemSponsorTShirtBackList = from.itemSponsorTShirtBackList;
            to.InventoryGroup.itemSponsorPantsFrontList = from.itemSponsorPantsFrontList;
            to.InventoryGroup.itemSponsorPantsBackList = from.itemSponsorPantsBackList;
            to.InventoryGroup.itemSponsorBoatList = from.itemSponsorBoatList;
            to.InventoryGroup.itemSponsorUniformList = from.itemSponsorUniformList;

            to.InventoryGroup.itemLureList = from.itemLureList;
            to.InventoryGroup.itemLineList = from.itemLineList;

            to.InventoryGroup.itemAttackCapsuleList = from.itemAttackCapsuleList;
            to.InventoryGroup.itemSpeedCapsuleList = from.itemSpeedCapsuleList;
            to.InventoryGroup.itemExpCapsuleList = from.itemExpCapsuleList;

            to.InventoryGroup.useSponsorItemIndexList = from.useSponsorItemIndexList;
            to.InventoryGroup.useLureItemIndex = from.useLureItemIndex;
            to.InventoryGroup.useLineItemIndex = from.useLineItemIndex;
            to.InventoryGroup.useBadgeItemIndex = from.useBadgeItemIndex;

            to.InventoryGroup.wearAttackCapsuleItemIndex = from.wearAttackCapsuleItemIndex;
            to.InventoryGroup.wearSpeedCapsuleItemIndex = from.wearSpeedCapsuleItemIndex;
            to.InventoryGroup.wearExpCapsuleItemIndex = from.wearExpCapsuleItemIndex;

            to.InventoryGroup.useRodItemIndex = from.useRodItemIndex;
            to.InventoryGroup.useReelItemIndex = from.useReelItemIndex;
            #endregion

            to.TournamentGroup.tournamentDict = from.tournamentDict;

            to.NotificationGroup.notificationDict = from.notificationDic;

            to.AquariumGroup.aquariumList = from.aquariumList;

            #region ArchiveGroup
            to.ArchiveGroup.fishArchiveList = from.fishArchiveList;
            to.ArchiveGroup.bestFish = from.bestFish;
            to.ArchiveGroup.haveFishList = from.haveFishList;
            #endregion

            #region WorldMapGroup, QuestGroup

            // Turns one V1 quest into a QuestState. It reads only the first element of
            // isQuestReward and questCount, so both V1 arrays must hold at least one entry or the
            // index throws.
            Func<QuestInfo, QuestGroupBundle.QuestState> questMigreation =
                v1 => new QuestGroupBundle.QuestState()
                {
                    questIndex = v1.questIndex,
                    isReceivableReward = v1.isQuestReward[0],
                    isCompletedReceiveReward = v1.isQuestRewardComplete,
                    isStarted = v1.isQuestStart,
                    recordValue = v1.questCount[0]
                };

            // World map entries are keyed by position: index 0 becomes key 10000, index 1 becomes
            // 20000, and so on. The license quest and the reward for the same world share that
            // key.
            for (int i = 0; i < from.worldMapInfoList.Count; i++)
            {
                var item = from.worldMapInfoList[i];
                int key = (i + 1) * 10000;

                to.QuestGroup.licenseQuestDict.Add(key, questMigreation(item.licenseQuest));

                to.WorldMapGroup.rewardDict.Add(key,
                    new WorldMapGroupBundle.Reward()
                    {
                        worldMapRewardCount = item.worldMapRewardCount,
                        isWorldMapReward = item.isWorldMapReward,
                        isWorldMapRewardComplete = item.isWorldMapRewardComplete,
                    });
            }
            #endregion

            #region StageGroup, QuestGroup
            // Each V1 stage entry is stored under its own key in both stageStateDict and
            // stageQuestDict, so stage state and stage quests can be looked up with the same
            // index.
            foreach (var item in from.stageInfoList)
            {
                to.StageGroup.stageStateDict.Add(item.Key,
                    new StageGroupBundle.StageState()
                    {
                        stageIndex = item.Value.stageIndex,
                        isUnlocked = item.Value.stageUnlock,
                        noBossCount = item.Value.noBossCount,
                        releaseCount = item.Value.releaseCount,
                        sellCount = item.Value.sellCount,
                        expBuff = new StageGroupBundle.StageBuffState()
                        {
                            isActive = item.Value.isBuffExp,
                            timeStamp = item.Value.buffExpTime
                        },
                        coinBuff = new StageGroupBundle.StageBuffState()
                        {
                            isActive = item.Value.isBuffCoin,
                            timeStamp = item.Value.buffCoinTime
                        },
                        luckyBuff = new StageGroupBundle.StageBuffState()
                        {
                            isActive = item.Value.isBuffLucky,
                            timeStamp = item.Value.buffLuckyTime
                        },
                        isArchiveFishReward = item.Value.isArchiveFishReward,
                        isFirstIn = item.Value.isFirstIn,
                        isNewOpen = item.Value.isNewOpen,
                    });

                to.QuestGroup.stageQuestDict.Add(item.Key,
                    new QuestGroupBundle.StageQuest()
                    {
                        repeat = questMigreation(item.Value.repeatQuestData),
                        scenarioList = item.Value.scenarioQuestData.Select(x => questMigreation(x)).ToList(),
                        final = questMigreation(item.Value.finalQuestData),
                    });
            }
            #endregion
        }

        /// <summary>
        /// BundleVersion이 변경될 때마다 정리해줘야 할 게 있으면 여기다 추가해줌
        /// 게임 로딩이 완료된 모든 시점에서 호출 가능해야 함
        /// 마이그레이션 대처용은 단순 삽입이 아니라 변경, 삭제가 이뤄질 내용도 기록해두면 좋을듯.. 큰 유닛 4개만 체크
        /// </summary>
        public void CleanUp()
        {
            #region v1 -> v2 Migration 모자라던 기초공사 보수

            // A bundle whose notificationDict comes back null gets an empty dictionary, so later
            // lookups have something to work on.
            NotificationGroup.notificationDict = NotificationGroup.notificationDict ?? new Dictionary<string, bool>();
            #endregion

            #region 인벤토리에 Sponsor의 Front 아이템이 들어있는 것 Back으로 보정

            #region Pants Back
            // Keeps only the pants-back items for which IsBetweenThan(1400, 1500) is true. Items
            // outside that range are dropped from this list.
            InventoryGroup.itemSponsorPantsBackList.RemoveAll(x => !x.itemIndex.IsBetweenThan(1400, 1500));

            // Slot 6 of the equipped sponsor array belongs to pants back. If it holds an index
            // outside the range it is reset to 0. The array must have at least 7 entries; the
            // constructor creates 9.
            if (!InventoryGroup.useSponsorItemIndexList[6].IsBetweenThan(1400, 1500))
            {
                InventoryGroup.useSponsorItemIndexList[6] = 0;
            }
            #endregion

            #region TShirt Back
            InventoryGroup.itemSponsorTShirtBackList.RemoveAll(x => !x.itemIndex.IsBetweenThan(1100, 1200));

            // Slot 4 of the equipped sponsor array belongs to t-shirt back and is checked against
            // its own range in the same way.
            if (!InventoryGroup.useSponsorItemIndexList[4].IsBetweenThan(1100, 1200))
            {
                InventoryGroup.useSponsorItemIndexList[4] = 0;
            }
            #endregion

            #endregion
            #region 퀘스트 추가열매리콜

            // The key is stored before the items are granted, so this block runs at most once per
            // bundle no matter how often CleanUp is called.
            if (!MiscGroup.oneTimeKeyList.Contains(OneTimeKey.V2CleanUpQuestReward.ToString()))
            {
                MiscGroup.oneTimeKeyList.Add(OneTimeKey.V2CleanUpQuestReward.ToString());

                // Grants a pants-back item for a stage, but only if that stage has quest data, its
                // final quest exists, and its final quest reward was already received. If the item
                // is already owned, nothing is added.
                Action<int, int> insertPack =
                    (stage, reward) =>
                    {
                        if (!QuestGroup.stageQuestDict.ContainsKey(stage))
                        {
                            return;
                        }

                        var endQuest = QuestGroup.stageQuestDict[stage].final;

                        if (endQuest == null || endQuest.isCompletedReceiveReward == false)
                        {
                            return;
                        }

                        // All returns true on an empty list, so a player with no pants-back items
                        // still gets the reward.
                        if (InventoryGroup.itemSponsorPantsBackList.All(x => x.itemIndex != reward))
                        {
                            InventoryGroup.itemSponsorPantsBackList.Add(new ItemInfo(reward, -1, false));
                        }
                    };

                // Both reward indices lie in the 1400 to 1500 band that the filter above keeps.
                // Because the filter runs before this block, the items it adds are not removed by
                // it.
                insertPack(23000, 1402);
                insertPack(41000, 1404);
            }
            #endregion
            #region 월드퀘스트 보상키 기존꺼 숫자 큰쪽으로 칩니다
            // Moves world rewards stored under keys 0 to 3 to (i + 1) * 10000. For example, key 2
            // goes to 30000. If the target key already exists, the entry with the larger
            // worldMapRewardCount is kept. On a tie, the entry from the old key wins, because only
            // a strictly greater count replaces it.
            for (int i = 0; i < 4; i++)
            {
                if (!WorldMapGroup.rewardDict.ContainsKey(i))
                {
                    continue;
                }

                var reward = WorldMapGroup.rewardDict[i];

                // The old key is removed first. Since (i + 1) * 10000 never equals i for i from 0
                // to 3, the Add below cannot collide with it.
                WorldMapGroup.rewardDict.Remove(i);

                int key = (i + 1) * 10000;

                if (WorldMapGroup.rewardDict.ContainsKey(key))
                {
                    var otherReward = WorldMapGroup.rewardDict[key];

                    if (otherReward.worldMapRewardCount > reward.worldMapRewardCount)
                        reward = otherReward;

                    WorldMapGroup.rewardDict.Remove(key);
                }

                WorldMapGroup.rewardDict.Add(key, reward);
            }

            // Applies the same re-keying to license quests, comparing recordValue. For example, a
            // quest under key 0 with recordValue 5 and one under 10000 with 8 leave a single entry
            // at 10000 with 8.
            for (int i = 0; i < 4; i++)
            {
                if (!QuestGroup.licenseQuestDict.ContainsKey(i))
                {
                    continue;
                }

                var reward = QuestGroup.licenseQuestDict[i];

                QuestGroup.licenseQuestDict.Remove(i);

                int key = (i + 1) * 10000;

                if (QuestGroup.licenseQuestDict.ContainsKey(key))
                {
                    var otherReward = QuestGroup.licenseQuestDict[key];

                    if (otherReward.recordValue > reward.recordValue)
                        reward = otherReward;

                    QuestGroup.licenseQuestDict.Remove(key);
                }

                QuestGroup.licenseQuestDict.Add(key, reward);
            }
            #endregion
        }
    }

    #region Bundle Groups

    /// <summary>
    /// Core player stats that GenerateNew seeds and Migration copies one-to-one from V1.
    /// </summary>
    [Serializable]
    public class PlayerGroupBundle
    {
        public string platformName;
        public string nickName;

        public int level;
        public int exp;
        public int gold;
        public int diamond;
        public int country;

        public int attack;
        public float rollingReelSpeed; // 릴 감는 속도
        public int lineLength; // 낚시줄 길이
        public float attackSpeed; // 공격첸지 속도
    }

    [Serializable]
    public class PlayStateBundle
    {
        /// <summary>
        /// Sets a starting scenario stage and a fixed week-package reference time, and creates the
        /// two dictionaries so that a new bundle never has them null.
        /// </summary>
        public PlayStateBundle()
        {
            lastScenarioStageIndex = 11000;
            weekPackStandardTime = new DateTime(2018, 1, 8);
            commonCorrectionDic = new Dictionary<int, int>();
            skillValueDic = new Dictionary<int, SkillValueInfo>();
        }

        public int lastScenarioStageIndex;
        public int lastStageIndex;

        public long leaderboardScore; // 리더보드 점수
        public bool checkCloudSync;  // PlayServices에 한번이라도 시도 했는지? 만일 중간에 인터넷이 끊겨서 퇴장했다면 다음 번에 연결됐을 때 다시 체크를 해야하니까
        public DateTime cloudSyncTime; // 동시에 들어와서 싱크를 시도할 때가 있는지 타임쫓아서 체크

        public bool isCompletedTutorial;
        public bool isCompletedRequest;
        public bool isEquipmentGuide;

        public bool isPuchaseStarterPackage;
        public bool isPuchaseSponPackage1;
        public bool isPuchaseSponPackage2;
        public bool isPuchaseSponPackage3;
        public bool isPuchaseWeekPackage;
        public int purchaseWeekCnt;
        public DateTime weekPackStandardTime;
        public Dictionary<int, int> commonCorrectionDic;

        public Dictionary<int, SkillValueInfo> skillValueDic;
    }

    [Serializable]
    public class InventoryGroupBundle
    {
        /// <summary>
        /// Creates every list and dictionary empty. useSponsorItemIndexList gets 9 slots, one per
        /// sponsor list above; CleanUp reads slots 4 and 6.
        /// </summary>
        public InventoryGroupBundle()
        {
            itemBadgeList = new List<ItemInfo>();


            itemSponsorCapList = new List<ItemInfo>();
            itemSponsorSunglassesList = new List<ItemInfo>();
            itemSponsorArmList = new List<ItemInfo>();
            itemSponsorTShirtFrontList = new List<ItemInfo>();
            itemSponsorTShirtBackList = new List<ItemInfo>();
            itemSponsorPantsFrontList = new List<ItemInfo>();
            itemSponsorPantsBackList = new List<ItemInfo>();
            itemSponsorBoatList = new List<ItemInfo>();
            itemSponsorUniformList = new List<ItemInfo>();

            itemLureList = new List<ItemInfo>();
            itemLineList = new List<ItemInfo>();

            itemAttackCapsuleList = new List<ItemInfo>();
            itemSpeedCapsuleList = new List<ItemInfo>();
            itemExpCapsuleList = new List<ItemInfo>();

            useSponsorItemIndexList = new int[9];

            adRewardTimeDic = new Dictionary<int, DateTime>();
            adRewardCntDic = new Dictionary<int, int>();
        }

        public List<ItemInfo> itemBadgeList;

        #region Sponsor
        public List<ItemInfo> itemSponsorCapList;
        public List<ItemInfo> itemSponsorSunglassesList;
        public List<ItemInfo> itemSponsorArmList;
        public List<ItemInfo> itemSponsorTShirtFrontList;
        public List<ItemInfo> itemSponsorTShirtBackList;
        public List<ItemInfo> itemSponsorPantsFrontList;
        public List<ItemInfo> itemSponsorPantsBackList;
        public List<ItemInfo> itemSponsorBoatList;
        public List<ItemInfo> itemSponsorUniformList;
        #endregion

        #region 소모품
        public List<ItemInfo> itemLureList;
        public List<ItemInfo> itemLineList;
        #endregion

        #region 영구 지속성
        public List<ItemInfo> itemAttackCapsuleList;
        public List<ItemInfo> itemSpeedCapsuleList;
        public List<ItemInfo> itemExpCapsuleList;
        #endregion

        /// <summary>
        /// Equipped sponsor item indices by slot, where 0 means empty. CleanUp writes 0 into a slot
        /// whose item is out of range.
        /// </summary>
        public int[] useSponsorItemIndexList;
        public int useLureItemIndex;
        public int useLineItemIndex;
        public int useBadgeItemIndex;

        public int wearAttackCapsuleItemIndex;
        public int wearSpeedCapsuleItemIndex;
        public int wearExpCapsuleItemIndex;

        public int useRodItemIndex;
        public int useReelItemIndex;

        public DateTime lureRePurcahseTime;
        public DateTime lineRePurcahseTime;

        public Dictionary<int, DateTime> adRewardTimeDic; // Key: Index(AD DB), Value: LimitTime
        public Dictionary<int, int> adRewardCntDic; // Key: Index(AD DB), Value: RewardCnt
    }

    /// <summary>
    /// Per-tournament state by integer key, filled from V1 tournamentDict during Migration.
    /// </summary>
    [Serializable]
    public class TournamentBundle
    {
        public TournamentBundle()
        {
            tournamentDict = new Dictionary<int, TournamentGroup>();
        }

        public Dictionary<int, TournamentGroup> tournamentDict;
    }

    /// <summary>
    /// String-keyed flags. CleanUp restores the dictionary if it comes back null.
    /// </summary>
    [Serializable]
    public class NotificationBundle
    {
        public NotificationBundle()
        {
            notificationDict = new Dictionary<string, bool>();
        }

        public Dictionary<string, bool> notificationDict;
    }

    /// <summary>
    /// The code that fills rewardDict uses keys that are multiples of 10000 (10000, 20000, ...).
    /// CleanUp moves entries stored under 0 to 3 onto those keys.
    /// </summary>
    [Serializable]
    public class WorldMapGroupBundle
    {
        [Serializable]
        public class Reward
        {
            public int worldMapRewardCount; // 월드를 클리어한 스테이지의 숫자.
            /// <summary>
            /// These two lists are taken as-is from V1 world map entries. Nothing in this bundle
            /// checks that they match worldMapRewardCount.
            /// </summary>
            public List<bool> isWorldMapReward; // 스테이지 클리어 별로 보상을 받았는지
            public List<bool> isWorldMapRewardComplete; // 스테이지 클리어 별 보상을 완료 했는지
        }

        public WorldMapGroupBundle()
        {
            rewardDict = new Dictionary<int, Reward>();
        }

        /// <summary>
        /// int: worldIndex
        /// </summary>
        public Dictionary<int, Reward> rewardDict;
    }

    [Serializable]
    public class StageGroupBundle
    {
        [Serializable]
        public class StageBuffState
        {
            public bool isActive;
            public DateTime timeStamp;
        }

        [Serializable]
        public class StageState
        {
            public int stageIndex;
            public bool isUnlocked;
            public int noBossCount;
            public int releaseCount;
            public int sellCount;
            /// <summary>
            /// The buff objects are created with the stage, so a StageState built without an
            /// initializer still has non-null buffs.
            /// </summary>
            public StageBuffState coinBuff = new StageBuffState();
            public StageBuffState expBuff =  new StageBuffState();
            public StageBuffState luckyBuff = new StageBuffState();
            public bool isArchiveFishReward;
            public bool isFirstIn;
            public bool isNewOpen;
        }

        /// <summary>
        /// int: stageIndex
        /// </summary>
        public Dictionary<int,StageState> stageStateDict = new Dictionary<int, StageState>();
    }

    /// <summary>
    /// licenseQuestDict uses the same 10000-step keys as WorldMapGroupBundle.rewardDict.
    /// stageQuestDict shares its keys with StageGroupBundle.stageStateDict, and CleanUp looks up
    /// stages 23000 and 41000 there.
    /// </summary>
    [Serializable]
    public class QuestGroupBundle
    {
        [Serializable]
        public class QuestState
        {
            /// <summary>
            /// Because a two-argument constructor exists, this empty one is needed so that
            /// Migration can write new QuestState() with an object initializer.
            /// </summary>
            public QuestState()
            {
                
            }

            public QuestState(int questIndex, bool isStarted)
            {
                this.questIndex = questIndex;
                this.isStarted = isStarted;
            }

            public int questIndex;
            public bool isStarted;
            /// <summary>
            /// CleanUp keeps the entry with the larger value of this field when two license quests
            /// land on the same key.
            /// </summary>
            public float recordValue; // 퀘스트 정도? 낚시 잡은거

            public bool isReceivableReward; // 보상을 받을 수 있는지
            public bool isCompletedReceiveReward; // 보상을 받았는지 bool
        }

        [Serializable]
        public class StageQuest
        {
            public QuestState repeat;
            public List<QuestState> scenarioList;
            /// <summary>
            /// CleanUp treats a null final quest, or one whose reward was not received, as a reason
            /// to grant nothing for the stage.
            /// </summary>
            public QuestState final;
        }

        [Serializable]
        public class DailyQuest
        {
            /// <summary>
            /// Starts on day 1 with an empty normal quest array rather than null. GenerateNew sets
            /// rewardGroup to 1.
            /// </summary>
            public int day = 1;

            public QuestState[] normalQuests = new QuestState[0];
            public int normalQuestGroupIndex;
            public bool isFinalRewarded;

            public int rewardGroup;

            public DateTime timeStamp;
        }

        /// <summary>
        /// key: 월드맵퀘스트인덱스
        /// </summary>
        public Dictionary<int, QuestState> licenseQuestDict = new Dictionary<int, QuestState>();

        /// <summary>
        /// key: scenarioStageIndex
        /// </summary>
        public Dictionary<int, StageQuest> stageQuestDict = new Dictionary<int, StageQuest>();

        public DailyQuest dailyQuest = new DailyQuest();
    }

    [Serializable]
    public class AquariumGroupBundle
    {
        /// <summary>
        /// Created empty; Migration replaces it with the V1 aquarium list.
        /// </summary>
        public List<AquaInfo> aquariumList = new List<AquaInfo>();
    }

    [Serializable]
    public class ArchiveGroupBundle
    {
        /// <summary>
        /// Creates both fish lists empty and a default bestFish, so a new bundle has no null
        /// archive members.
        /// </summary>
        public ArchiveGroupBundle()
        {
            haveFishList = new List<FishInfo>();
            fishArchiveList = new List<FishInfo>();
            bestFish = new FishInfo();
        }

        // 보유하고 있는 어종.
        public List<FishInfo> haveFishList;

        // 어종별 낚은 갯수와 최고 기록.
        public List<FishInfo> fishArchiveList;

        public FishInfo bestFish;
    }

    [Serializable]
    public class MiscGroupBundle
    {
        /// <summary>
        /// Stores OneTimeKey names as strings. CleanUp checks a key here before running a one-off
        /// change and adds it before doing the work.
        /// </summary>
        public List<string> oneTimeKeyList = new List<string>();
    }
    #endregion
}
