namespace BaseFrame
{
    /// <summary>
    /// Kinds of message the slide-down banner (SlidePopupViewController) queues; each kind is
    /// queued at most once per batch.
    /// </summary>
    public enum SlideNotification
    {
        LicenseComplete,
        WorldMapRewardComplete,
        StageQuestComplete,
        DailyQuestComplete,
    }

    /// <summary>
    /// Body categories of the management screen, in the inspector order of
    /// ManagementMainCategoryViewController's entries (the index is cast to this enum).
    /// </summary>
    public enum MainCategoryType
    {
        Face,
        Tshirt,
        Pants,
        Boat,
        Uniform,
    }
}
