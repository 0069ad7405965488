namespace SYSAFEN
{
    /// <summary>
    /// The fight events: the major ones (big chance, arrow, escape) and the score events that change the fish's
    /// strength, dexterity or the tension for a while.
    /// </summary>
    public enum FightingEvent
    {
        None,
        Arrow,
        TensionTieUp,
        BigChance,
        Escape,
        FishStrengthVar,
        FishDexVar,
        TensionVar,
    }

    /// <summary>
    /// The group a score event belongs to (ScoreEventViewModel draws them; InGame_Equation weighs them).
    /// </summary>
    public enum FightingEventGroup
    {
        None,
        GroupA,
        GroupB,
        GroupC,
        GroupD,
        GroupE,
        TensionTieUp,
        Arrow,
    }
}
