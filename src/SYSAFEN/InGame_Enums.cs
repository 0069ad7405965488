namespace SYSAFEN
{
    /// <summary>
    /// Tension state the tension gauge reports to the tutorial. The gauge writes Short/Long and
    /// the tutorial dialog reads LowOver/HighOver, so those are the same values.
    /// </summary>
    public enum TutorialTention
    {
        None,
        TentionNotOver,
        TentionShort,
        TentionLong,
        TentionGetOff,
        TentionLowOver = TentionShort,
        TentionHighOver = TentionLong,
    }

    /// <summary>
    /// Which way the arrow (direction) event asks the player to turn.
    /// </summary>
    public enum ArrowEventType
    {
        Left,
        Right,
    }

    /// <summary>
    /// How a fight ended. The tension gauge writes Short (too slack) / Long (too tight) and the
    /// failure screen reads LowTentionFail / HighTentionFail, so those are the same values.
    /// </summary>
    public enum LandingType
    {
        None,
        Success,
        DistancFail,
        Short,
        Long,
        LowTentionFail = Short,
        HighTentionFail = Long,
    }

    /// <summary>
    /// Player animator states (played by name through BF_Player.PlayAnimation).
    /// </summary>
    public enum PlayerAnim
    {
        Idle,
        Hook,
        HookLoop,
        FirstTouch,
        ArrowEventLeft,
        ArrowEventRight,
        BigChanceEvent,
        Landing,
    }

    /// <summary>
    /// Player animator triggers (set by name through BF_Player.PlayAnimationTrigger).
    /// </summary>
    public enum PlayerAnimTrigger
    {
        Ready,
        LureAction,
        Reaction,
        FishUp,
        Failure,
    }

    /// <summary>
    /// Fish animator triggers (FishController.PlayAnimation sets the trigger of this name).
    /// </summary>
    public enum FishAnim
    {
        Idle,
        Swim,
        Jump,
        Struggle,
        Success,
        Archive,
    }
}
