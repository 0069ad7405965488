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
