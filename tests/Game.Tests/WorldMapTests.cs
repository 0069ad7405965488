using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The world map with its reward box and fishing licence, opened from the bottom bar.</summary>
    public class WorldMapTests : UiTest
    {
        static QuestViewModel Quests => BF_App.Ioc.GetInstance<QuestViewModel>();
        static StageViewModel Stages => BF_App.Ioc.GetInstance<StageViewModel>();
        static InventoryViewModel Inventory => BF_App.Ioc.GetInstance<InventoryViewModel>();

        void OpenMap()
        {
            Click("_bottomViewController/_worldMapButton");
            Host.Execute("wait 0.5");
            Assert.Equal(BF_Enum.eGameUi.WorldMap_Ui, Nav.GetCurrentGameUi());
        }

        // the map shows the open and locked stages of the world, pages through worlds and opens a stage.
        [Fact]
        public void MapShowsTheWorldsStagesPagesAndOpensTheStageScreen()
        {
            OpenMap();
            Assert.NotNull(Active("Stage1_Open"));
            Assert.Equal("Sand Pier", TextOf("Stage1_Open_name_Text"));
            Assert.Null(Active("Stage2_Open"));
            Assert.Equal("Lv." + BF_Table.Instance.GetTblStage(12000).unlockLevel, TextOf("Stage2_Close_lv_Text"));
            Assert.Null(Active("Button_Prev"));

            Click("Button_Next");
            Assert.Equal(20000, BB_GlobalData.prevWorldMapIndex);
            Assert.NotNull(Active("Button_Prev"));
            Assert.NotNull(Active("Stage1_Close"));
            // the last world: Next stays, switched off, naming the world to come
            Click("Button_Next");
            Click("Button_Next");
            Assert.Equal(40000, BB_GlobalData.prevWorldMapIndex);
            Assert.False(Active("Button_Next").GetComponent<Button>().enabled);
            Assert.Equal("Coming soon", TextOf("Button_Next_zone_name_Text"));
            for (int i = 0; i < 3; i++) Click("Button_Prev");

            Click("Button_Stage1");
            Host.Execute("wait 0.5");
            Assert.Equal(BF_Enum.eGameUi.Stage_Ui, Nav.GetCurrentGameUi());
            Assert.Equal(11000, BB_GlobalData.prevMapid);
            Assert.Equal("Sandy Ridge, Sand Pier", TextOf("Stage_name_Text"));
            Assert.Empty(Engine.Errors);
        }

        // an open stage picked on the map is entered with Play.
        [Fact]
        public void OpenStagePickedOnTheMapIsPlayed()
        {
            Stages.SetStageUnlock(12000);
            OpenMap();
            Assert.NotNull(Active("Stage2_Open_mark"));
            Click("Button_Stage2");
            Host.Execute("wait 0.5");
            // browsing leaves the stage being played alone
            Assert.Equal(11000, BB_GlobalData.curMapId);
            Click("ButtonPlay");
            Host.Execute("wait 1");

            Assert.Equal(BF_Enum.eGameUi.InGame_Ui, Nav.GetCurrentGameUi());
            Assert.Equal(12000, BB_GlobalData.curMapId);
            Assert.Equal(12000, BF_DataManager.Instance.playerData.PlayStateGroup.lastScenarioStageIndex);
            Assert.False(Stages.GetStageNewOpen(12000));
            // the scene follows: the stage's map and shoal
            Assert.Equal(12000, InGameSceneController.Ioc.GetInstance<FishShoalController>().StageId);
            Assert.Contains("Map_12000", Show());
            Assert.DoesNotContain("Map_11000", Show());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StageBuffShowsForFiveMinutesThenIsCleared()
        {
            Stages.SetStageBuffExpTime(11000);
            OpenMap();
            Assert.NotNull(Active("Stage1_Specil_buff02_icon"));
            Assert.Null(Active("Stage1_Specil_buff03_icon"));

            // stamped 301 s ago: the map hides it and switches it off
            var buff = BF_DataManager.Instance.playerData.StageGroup.stageStateDict[11000].expBuff;
            buff.timeStamp = buff.timeStamp.AddSeconds(-301);
            Click("_bottomViewController/_backButton");
            OpenMap();
            Assert.Null(Active("Stage1_Specil_buff02_icon"));
            Assert.False(buff.isActive);
            Assert.Empty(Engine.Errors);
        }

        // ten fish in the world open the first box; three cards are drawn and OK grants them once.
        [Fact]
        public void TenFishOpenTheRewardBoxWhoseCardsAreGrantedOnOk()
        {
            for (int i = 0; i < 10; i++) Quests.AddWorldMapRewardCount(10000);
            OpenMap();
            Assert.Equal("10", TextOf("FishCount_Text"));
            Click("Button_WorldMap_Reward");
            Assert.NotNull(Active("WorldMap_RewardPopup"));
            Assert.Null(Active("Button_Ok"));
            for (int card = 1; card <= 3; card++) Click($"WorldMap_RewardPopup_Card{card}_Button");
            Assert.NotNull(Active("Button_Ok"));
            Assert.NotNull(Active("Button_Retry"));

            int gold = Player.Gold.Value;
            Click("Button_Ok");
            Click("_okButton");
            Host.Execute("wait 0.5");

            Assert.True(Quests.GetWorldMapRewardComplete(10000, 0));
            Assert.Null(Active("WorldMap_RewardPopup"));
            Assert.Null(Active("Button_WorldMap_Reward"));
            Assert.True(Player.Gold.Value >= gold);

            // the next box opens with its cards face down and no OK to take it empty
            for (int i = 0; i < 20; i++) Quests.AddWorldMapRewardCount(10000);
            Click("_noButton");
            Click("_bottomViewController/_backButton");
            OpenMap();
            Click("Button_WorldMap_Reward");
            Assert.NotNull(Active("WorldMap_RewardPopup_Card1_Button"));
            Assert.Null(Active("Button_Ok"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RetryCostsGoldThenDiamondsAndWithoutThemNothingIsRedrawn()
        {
            for (int i = 0; i < 10; i++) Quests.AddWorldMapRewardCount(10000);
            var box = BF_Table.Instance.GetTblRewardBox(10);
            Player.AddGold(box.retryPrice[0] - Player.Gold.Value);
            OpenMap();
            Click("Button_WorldMap_Reward");
            for (int card = 1; card <= 3; card++) Click($"WorldMap_RewardPopup_Card{card}_Button");

            // the first retry takes the gold and turns the cards back, hiding Retry and OK until they are drawn;
            // the next one is priced in diamonds
            Click("Button_Retry");
            Assert.Equal(0, Player.Gold.Value);
            Assert.NotNull(Active("WorldMap_RewardPopup_Card1_Button"));
            Assert.Null(Active("Button_Retry"));
            Assert.Null(Active("Button_Ok"));
            for (int card = 1; card <= 3; card++) Click($"WorldMap_RewardPopup_Card{card}_Button");
            Assert.Equal(box.retryPrice[1].ToString(), TextOf("Price_Text"));
            Assert.Equal("SYSAFEN_upmenu_dia_img02", Active("Price_icon").GetComponent<Image>().sprite.name);

            // the second wants diamonds the player lacks: a notice, the cards stay drawn
            Assert.True(Player.Diamond.Value < box.retryPrice[1]);
            Click("Button_Retry");
            Assert.NotNull(Notice);
            Assert.Null(Active("WorldMap_RewardPopup_Card1_Button"));
            Assert.False(Quests.GetWorldMapRewardComplete(10000, 0));

            // OK then lists the three cards drawn last
            Click("_okButton");
            Click("Button_Ok");
            Assert.Equal(3, Notice.Detail.Split('\n').Length);
        }

        // the first world's licence quest done, its reward gives badge 1 and the quest's gold.
        [Fact]
        public void FinishedLicenceGivesItsBadgeAndGoldOnce()
        {
            var quest = Quests.GetQuestRecordLicense(10000);
            Assert.Equal(1, quest.index);
            int fish = BF_Table.Instance.GetTblStage(11000).fishListGeneral[0];
            for (int i = 0; i < quest.fishCount; i++) Quests.AddProgressLicense(10000, fish);
            OpenMap();
            Assert.NotNull(Active("Licence_Complete_frame03_root"));

            Click("Button_Licence");
            Assert.Equal($"{quest.fishCount}/{quest.fishCount}", TextOf("LicenseQuest_progress_Text"));
            Assert.Equal($"Catch Fish x{quest.fishCount}", TextOf("LicenseQuest_Detail_text"));
            Assert.Equal("Reward", TextOf("ButtonReward_Text"));
            int gold = Player.Gold.Value;
            Click("WorldMap_LicensePopup/ButtonReward");
            // the popup lists what OK grants: the gold and the badge
            Assert.Equal($"Gold x{quest.rewardGold}\n{BF_Localization.Instance.GetTextTblBadge("tbl_badge_name_1")} x1", Notice.Detail);
            Click("_okButton");
            Host.Execute("wait 0.5");

            Assert.NotNull(Inventory.GetItemBadge(1));
            Assert.Equal(gold + quest.rewardGold, Player.Gold.Value);
            Assert.True(Quests.GetQuestStateLicense(10000).isCompletedReceiveReward);
            Assert.Null(Active("Licence_Complete_frame03_root"));

            // the reward button is off now
            Click("Button_Licence");
            Assert.False(Active("WorldMap_LicensePopup/ButtonReward").GetComponent<UnityEngine.UI.Button>().enabled);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void NextWorldsLicenceStartsOnlyOnceItsFirstStageIsOpen()
        {
            var first = Quests.GetQuestStateLicense(10000);
            first.isReceivableReward = true;
            Quests.SetCompleteRewardLicense(10000);
            Assert.False(Quests.GetQuestStateLicense(20000).isStarted);

            Stages.SetStageUnlock(21000);
            // browsing to the next world starts it; its quest is the second badge's
            OpenMap();
            Click("Button_Next");
            Assert.True(Quests.GetQuestStateLicense(20000).isStarted);
            Assert.Equal(2, Quests.GetQuestRecordLicense(20000).index);
            Assert.NotNull(Active("Licence_Ing"));
        }
    }
}
