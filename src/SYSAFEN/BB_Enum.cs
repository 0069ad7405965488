namespace SYSAFEN
{
    /// <summary>
    /// What a reward gives. Rod to Uniform are the tbl_item and tbl_sponsor type codes (the code casts a row's
    /// type to this enum); the reward tables use the same numbers.
    /// </summary>
    public enum RewardItemType
    {
        None = -1,
        Gold = 0,
        Rod = 1,
        Reel = 2,
        Lure = 3,
        Line = 4,
        AttackCapsule = 5,
        SpeedCapsule = 6,
        ExpCapsule = 7,
        Cap = 8,
        Sunglasses = 9,
        TshirtFront = 10,
        TshirtBack = 11,
        Arm = 12,
        PantsFront = 13,
        PantsBack = 14,
        Boat = 15,
        Uniform = 16,
        Badge = 17,
        AquariumSlot = 18,
        Diamond = 19,
        Exp = 20,
        Nothing = 21,
    }

    /// <summary>
    /// Keys of things done once per save (MiscGroupBundle.oneTimeKeyList).
    /// </summary>
    public enum OneTimeKey
    {
        V2CleanUpQuestReward,
        TutorialFailCompleted,
        ReceiveLevelupReward,
        LevelUpEvent5_1,
        LevelUpEvent5_2,
        LevelUpEvent5_3,
        LevelUpEvent10,
        LevelUpEvent10_1,
        LevelUpEvent15_1,
        LevelUpEvent15_2,
        LevelUpEvent15_3,
        LevelUpEvent20_1,
        LevelUpEvent20_2,
        LevelUpEvent20_3,
        LevelUpEvent40,
        LevelUpEvent40_1,
        LevelUpEvent60,
        LevelUpEvent60_1,
    }
}

namespace SYSAFEN
{
    /// <summary>
    /// Where an item was got (kept for analytics).
    /// </summary>
    public enum ItemLearningLocation
    {
        PuchaseShop,
        QuestReward,
        LuckyFishReward,
        Package,
        Archive,
    }

    /// <summary>
    /// The menus that show a red mark for something new.
    /// </summary>
    public enum RedMarkNotification
    {
        Management,
        Taklebox,
        RewardBox,
        License,
    }

    /// <summary>
    /// A caught fish's grade by weight, best first. Grades count from 1 (saved as FishInfo.fishGrade; the
    /// aquarium slot's marks read them from 1).
    /// </summary>
    public enum FishGradeType
    {
        SSS = 1,
        SS,
        S,
        A,
        B,
        C,
        D,
    }
}
