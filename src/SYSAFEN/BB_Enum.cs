namespace SYSAFEN
{
    /// <summary>
    /// What a reward gives.
    /// </summary>
    public enum RewardItemType
    {
        None,
        Nothing,
        Gold,
        Diamond,
        Exp,
        Lure,
        Line,
        Rod,
        Reel,
        Badge,
        AttackCapsule,
        SpeedCapsule,
        ExpCapsule,
        Cap,
        Sunglasses,
        Arm,
        TshirtFront,
        TshirtBack,
        PantsFront,
        PantsBack,
        Boat,
        Uniform,
        AquariumSlot,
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
    /// A caught fish's grade by weight, best first.
    /// </summary>
    public enum FishGradeType
    {
        SSS,
        SS,
        S,
        A,
        B,
        C,
        D,
    }
}
