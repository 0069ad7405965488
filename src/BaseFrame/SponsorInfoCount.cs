namespace BaseFrame
{
    /// <summary>
    /// Sponsor counts of the management screen, per way of getting them (the four worlds, reward box, cash,
    /// roulette, all) and how many of each the player owns; filled by ManagementInfoViewController and handed to
    /// the info and sponsor popups. A struct: the screen sets the members of its field in place, and the popups get a copy.
    /// </summary>
    public struct SponsorInfoCount
    {
        public int World1SponLowerCnt { get; set; }
        public int World2LowerSponCnt { get; set; }
        public int World3LowerSponCnt { get; set; }
        public int World4LowerSponCnt { get; set; }
        public int RewardBoxLowerCnt { get; set; }
        public int CashLowerCnt { get; set; }
        public int RulletteLowerCnt { get; set; }
        public int allCnt { get; set; }

        public int haveWorld1LowerCnt { get; set; }
        public int haveWorld2LowerCnt { get; set; }
        public int haveWorld3LowerCnt { get; set; }
        public int haveWorld4LowerCnt { get; set; }
        public int haveRewardLowerCnt { get; set; }
        public int haveCashLowerCnt { get; set; }
        public int haveRulletLowerCnt { get; set; }
        public int haveAllLowerCnt { get; set; }

        /// <summary>Owned share of all sponsors, 0..1.</summary>
        public float GetHaveRate()
        {
            return allCnt <= 0 ? 0f : (float)haveAllLowerCnt / allCnt;
        }
    }
}
