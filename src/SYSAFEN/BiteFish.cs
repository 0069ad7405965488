namespace SYSAFEN
{
    /// <summary>
    /// The fish picked to bite on a cast (InGame_Equation.GetFishSet / the editor cheat). The index
    /// runs over the stage's general list, then its common list, which is also the order of the
    /// fish the shoal spawns (FishShoalController.EnterStage).
    /// </summary>
    public class BiteFish
    {
        public int FishId { get; set; }

        /// <summary>Index into fishListGeneral followed by fishListCommon.</summary>
        public int IndexInSchoolChild { get; set; }

        public bool IsGeneralFish { get; set; }

        /// <summary>The cast could have given a boss (top-tier lure of the stage's grade).</summary>
        public bool IsTryBoss { get; set; }

        public bool IsBoss { get; set; }

        public override string ToString()
        {
            return string.Format("[BiteFish] id {0}, index {1}, general {2}, boss {3}/{4}",
                FishId, IndexInSchoolChild, IsGeneralFish, IsBoss, IsTryBoss);
        }
    }
}
