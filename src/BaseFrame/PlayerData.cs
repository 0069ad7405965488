/*
 * Holds the first save format as plain serializable fields: player stats and currencies, stage
 * progress and purchase flags, owned items per kind with the indexes of the ones in use,
 * tournament, aquarium and fish records, and world and stage progress. Every list and dictionary
 * except notificationDic starts empty rather than null, and level starts at 1 while the other
 * numbers start at zero.
 */
using System;
using System.Collections.Generic;
using SYSAFEN;

namespace BaseFrame
{
    /// <summary>
    /// The version-1 save. A save of this form is read once and moved into PlayerBundleV2 (PlayerBundleV2.Migration).
    /// </summary>
    [Serializable]
    public class PlayerData
    {
        public string platformName;
        public string nickName;
        /// <summary>
        /// A new save starts at level 1; every other number here starts at 0.
        /// </summary>
        public int level = 1;
        public int exp;
        public int gold;
        public int diamond;
        public int country;
        public int attack;
        public float rollingReelSpeed;
        public int lineLength;
        public float attackSpeed;

        /// <summary>
        /// Both stage indexes start at the same value, 11000, in a new save rather than at 0.
        /// </summary>
        public int lastScenarioStageIndex = 11000;
        public int lastStageIndex = 11000;
        public long leaderboardScore;
        public bool checkCloudSync;
        /// <summary>
        /// Starts at default(DateTime) until something assigns it.
        /// </summary>
        public DateTime cloudSyncTime;
        public bool isCompletedTutorial;
        public bool isCompletedRequest;
        public bool isEquipmentGuide;
        public bool isPuchaseSponPackage1;
        public bool isPuchaseSponPackage2;
        public bool isPuchaseSponPackage3;
        public bool isPuchaseWeekPackage;
        public int purchaseWeekCnt;
        public DateTime weekPackStandardTime;
        /// <summary>
        /// Both dictionaries are keyed by int and start empty, never null, in a new save.
        /// </summary>
        public Dictionary<int, int> commonCorrectionDic = new Dictionary<int, int>();
        public Dictionary<int, SkillValueInfo> skillValueDic = new Dictionary<int, SkillValueInfo>();

        public List<ItemInfo> itemBadgeList = new List<ItemInfo>();
        public List<ItemInfo> itemSponsorCapList = new List<ItemInfo>();
        public List<ItemInfo> itemSponsorSunglassesList = new List<ItemInfo>();
        public List<ItemInfo> itemSponsorArmList = new List<ItemInfo>();
        public List<ItemInfo> itemSponsorTShirtFrontList = new List<ItemInfo>();
        public List<ItemInfo> itemSponsorTShirtBackList = new List<ItemInfo>();
        public List<ItemInfo> itemSponsorPantsFrontList = new List<ItemInfo>();
        public List<ItemInfo> itemSponsorPantsBackList = new List<ItemInfo>();
        public List<ItemInfo> itemSponsorBoatList = new List<ItemInfo>();
        public List<ItemInfo> itemSponsorUniformList = new List<ItemInfo>();
        public List<ItemInfo> itemLureList = new List<ItemInfo>();
        public List<ItemInfo> itemLineList = new List<ItemInfo>();
        public List<ItemInfo> itemAttackCapsuleList = new List<ItemInfo>();
        public List<ItemInfo> itemSpeedCapsuleList = new List<ItemInfo>();
        public List<ItemInfo> itemExpCapsuleList = new List<ItemInfo>();
        /// <summary>
        /// The array has nine entries, as many as the itemSponsor lists above, and all of them are
        /// 0 in a new save.
        /// </summary>
        public int[] useSponsorItemIndexList = new int[9];
        public int useLureItemIndex;
        public int useLineItemIndex;
        public int useBadgeItemIndex;
        public int wearAttackCapsuleItemIndex;
        public int wearSpeedCapsuleItemIndex;
        public int wearExpCapsuleItemIndex;
        public int useRodItemIndex;
        public int useReelItemIndex;

        public Dictionary<int, TournamentGroup> tournamentDict = new Dictionary<int, TournamentGroup>();
        /// <summary>
        /// Has no initializer, unlike the collections around it, so a new save leaves it null until
        /// it is assigned.
        /// </summary>
        public Dictionary<string, bool> notificationDic;
        public List<AquaInfo> aquariumList = new List<AquaInfo>();
        public List<FishInfo> fishArchiveList = new List<FishInfo>();
        /// <summary>
        /// A new save holds an empty FishInfo here, not null.
        /// </summary>
        public FishInfo bestFish = new FishInfo();
        public List<FishInfo> haveFishList = new List<FishInfo>();

        /// <summary>World i (key (i + 1) * 10000 in the new save).</summary>
        public List<WorldMapInfo> worldMapInfoList = new List<WorldMapInfo>();
        /// <summary>Keyed by stage index.</summary>
        public Dictionary<int, StageInfo> stageInfoList = new Dictionary<int, StageInfo>();
    }
}
