namespace BaseFrame
{
    /// <summary>
    /// Store and service ids of the newer screens.
    /// </summary>
    public static class Define
    {
        /// <summary>
        /// The store's products are the diamond packs, then the packages: product IAP_PACKAGE_BEGIN_INDEX is the
        /// starter package, and the screens' 1-based product number less it is the tbl_package index.
        /// </summary>
        public const int IAP_PACKAGE_BEGIN_INDEX = 6;

        public static readonly string LeaderBoardId = BF_Define.aSYSAFENLeaderBoardID[0];
    }
}
