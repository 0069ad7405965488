namespace BaseFrame
{
    /// <summary>
    /// The framework's enums, used as BF_Enum.eX or through `using static BaseFrame.BF_Enum;`.
    /// </summary>
    public class BF_Enum
    {
        /// <summary>
        /// Sponsor parts worn by the player; in the order of the save's equipped-sponsor slots; Uniform covers them all.
        /// </summary>
        public enum eSponsorType
        {
            Cap,
            Sunglasses,
            Arm,
            TShirtFront,
            TShirtBack,
            PantsFront,
            PantsBack,
            Boat,
            Uniform,
            Max,
        }

        /// <summary>
        /// Game screens; each is the prefab of the same name.
        /// </summary>
        public enum eGameUi
        {
            InGame_Ui,
            WorldMap_Ui,
            Stage_Ui,
            Tournament_Ui,
            TackleBox_Ui,
            Shop_Ui,
            Setting_Ui,
            SponsorShip_Ui,
            Management_Ui,
            Archive_Ui,
            AquariumList_Ui,
            Aquarium_Ui,
        }

        public enum eGameScene
        {
            Title,
            InGame,
            Aquarium,
        }

        /// <summary>
        /// The popup kinds of BF_PopupManager (one enum for the button layouts and the popup kinds).
        /// Temp is 0, the value of any unset ePopupType.
        /// </summary>
        public enum ePopupType
        {
            Temp = 0,
            ButtonType0 = 1,
            ButtonType1 = 2,
            ButtonType2 = 3,
            PurchaseButtonType1 = 4,
            PurchaseButtonType2 = 5,
            Notice1,
            Notice2,
            ItemBuy,
            ItemBuyComplete,
            ItemCountBuy,
            ItemCountBuyComplete,
            ItemUpgrade,
            ItemUpgradeComplete,
            ItemReward1,
            ItemReward2,
            ItemReward3,
            LevelUp,
            TwoBtnLinkUrl,
            ApuaBuy,
        }

        public enum ePriceType
        {
            Gold,
            Diamond,
            RewardVideo,
        }

        public enum eTournamentRule
        {
            None,
            Amount,
            Kind,
            SumWeight,
            SumLength,
            ApproximateWeight,
            ApproximateLength,
        }

        public enum eTournameState
        {
            Locked,
            Preparing,
            InProgress,
            Finished,
        }

        public enum eIngameCommentType
        {
            BigFish,
            FishStength,
            FishEscape,
            YankingLeft,
            YankingRight,
            BigChance,
        }

        public enum eCastingDecision
        {
            Normal,
            Good,
            Perfect,
        }

        public enum eTimeType
        {
            Dawn,
            Morning,
            Afternoon,
            Evening,
        }

        public enum eLineStatusType
        {
            Fighting,
            Cuting,
        }

        public enum eGameStartMode
        {
            Start,
            Retry,
        }

        public enum eWeatherType
        {
            Sun,
        }

        public enum eLengthUnit
        {
            cm,
            m = cm,     // the settings screen's metric choice: it shows and toggles cm and yd
            yd,
        }

        public enum eWeightUnit
        {
            kg,
            lbs,
        }

        public enum eSound
        {
            BgmTitle,
            BgmLobby,
            BgmInGame,
            BusBgm,
        }

        public enum eAccountType
        {
            L,
        }

        public enum eAnchor
        {
            TopLeft,
            TopCenter,
            TopRight,
            Left,
            Center,
            Right,
            BottomLeft,
            BottomCenter,
            BottomRight,
        }

        public enum eFightingCommandType
        {
            None,
            Left,
            Right,
            Down,
        }
    }
}
