using BaseFrame;
using JetBrains.Annotations;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// One fight: the fish's distance on the line (0 = landed, FightingLineRange = line run out), how the fight
    /// ended (LandingType, FailType for a failure), and how the next cast starts (a fresh fish or a retry of the
    /// same one, set by the in-game flow).
    /// </summary>
    [UsedImplicitly]
    public class FightingViewModel
    {
        /// <summary>A fight starts with the fish at this share of the line.</summary>
        public const float START_DISTANCE_RATE = 0.5f;

        private readonly PlayerBundleV2 _bundle;

        public FightingViewModel(PlayerBundleV2 bundle)
        {
            _bundle = bundle;
            StartMode = BF_Enum.eGameStartMode.Start;
            LandingType = LandingType.None;
            FailType = LandingType.None;
        }

        /// <summary>Start: a new fish is picked on the next cast; Retry: the same fish again.</summary>
        public BF_Enum.eGameStartMode StartMode { get; set; }

        /// <summary>Distance of the fish (m), kept within 0..FightingLineRange by the distance view.</summary>
        public float FishDistance { get; set; }

        /// <summary>Line length of this fight: the line's range, the arm sponsor's bonus and the badge's percent.</summary>
        public float FightingLineRange { get; private set; }

        public LandingType LandingType { get; private set; }

        /// <summary>The way the last fight was lost (None after a success).</summary>
        public LandingType FailType { get; private set; }

        /// <summary>The line length the equipped line, arm sponsor and badge give.</summary>
        public float GetLineRange()
        {
            var inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            float range = inventoryVm.GetUseLineRecord().range;
            var arm = inventoryVm.GetUseSponsorRecord(BF_Enum.eSponsorType.Arm);
            if (arm.hasValue)
                range += arm.rangeIncrease;
            var badge = inventoryVm.GetUseBadgeRecord();
            if (badge.hasValue && badge.lineLength > 0f)
                range *= 1f + badge.lineLength * 0.01f;
            // Without a line row the save's own line length is used.
            if (range <= 0f)
                range = Mathf.Max(1, _bundle.PlayerGroup.lineLength);
            return range;
        }

        /// <summary>A fight begins: the line length is taken from the equipment and the fish starts half way.</summary>
        public void StartFighting()
        {
            FightingLineRange = GetLineRange();
            FishDistance = FightingLineRange * START_DISTANCE_RATE;
            BB_GlobalData.fishUiDistance = FishDistance;
            LandingType = LandingType.None;
        }

        /// <summary>The fight ends this way; Short/Long from the tension gauge are the low/high tension failures.</summary>
        public void LandingGroupOpenDirection(LandingType type)
        {
            LandingType = type;
            FailType = type == LandingType.Success ? LandingType.None : type;
        }
    }
}
