using System;
using System.Collections.Generic;

namespace SYSAFEN
{
    /// <summary>
    /// An owned item: its table index, how many, and whether it is worn (equipped) or in use.
    /// </summary>
    [Serializable]
    public class ItemInfo
    {
        public int itemIndex;
        public int itemCount;
        public bool isItemWear;
        public bool isItemUse;

        public ItemInfo()
        {
        }

        public ItemInfo(int itemIndex, int itemCount, bool isItemWear)
        {
            this.itemIndex = itemIndex;
            this.itemCount = itemCount;
            this.isItemWear = isItemWear;
        }
    }

    /// <summary>
    /// A caught fish as kept in the archive and the aquariums.
    /// </summary>
    [Serializable]
    public class FishInfo
    {
        public int index;
        public int stageIndex;
        public int level;
        public int count;
        public int gold;
        public float weight;
        public float length;
        public int lureIndex;
        public int rewardIndex;
        public bool isReward;
        public int fishTypeMark;
        public int fishSizeMark;
        public int fishGrade;
        public int mark;
        public int aquariumIndex;
        public DateTime getTime;
        public DateTime maxGlowTime;
    }

    /// <summary>
    /// One aquarium: open or not, and its fish slots.
    /// </summary>
    [Serializable]
    public class AquaInfo
    {
        public int index;
        public bool isOpen;
        public int slotBuyCount;
        public int nowSlotCount;
        public int maxSlotCount;
        public double maxGrowthTime;
    }

    /// <summary>
    /// A skill bonus summed over its sources, with how many sources added to it.
    /// </summary>
    [Serializable]
    public class SkillValueInfo
    {
        public float skillvalue;
        public int skillvalueCnt;
    }

    /// <summary>
    /// A quest's state in the version-1 save: a list entry per condition.
    /// </summary>
    [Serializable]
    public class QuestInfo
    {
        public int questIndex;
        public bool isQuestStart;
        public bool isQuestRewardComplete;
        public List<bool> isQuestReward = new List<bool>();
        public List<int> questCount = new List<int>();
    }

    /// <summary>
    /// A world's licence quest and clear rewards in the version-1 save.
    /// </summary>
    [Serializable]
    public class WorldMapInfo
    {
        public QuestInfo licenseQuest = new QuestInfo();
        public int worldMapRewardCount;
        public List<bool> isWorldMapReward = new List<bool>();
        public List<bool> isWorldMapRewardComplete = new List<bool>();
    }

    /// <summary>
    /// A stage's state and quests in the version-1 save.
    /// </summary>
    [Serializable]
    public class StageInfo
    {
        public int stageIndex;
        public bool stageUnlock;
        public int noBossCount;
        public int releaseCount;
        public int sellCount;
        public bool isBuffExp;
        public DateTime buffExpTime;
        public bool isBuffCoin;
        public DateTime buffCoinTime;
        public bool isBuffLucky;
        public DateTime buffLuckyTime;
        public bool isArchiveFishReward;
        public bool isFirstIn;
        public bool isNewOpen;
        public QuestInfo repeatQuestData = new QuestInfo();
        public List<QuestInfo> scenarioQuestData = new List<QuestInfo>();
        public QuestInfo finalQuestData = new QuestInfo();
    }
}
