/*
 * Tests the base-info overlay and the popups over the game screen by driving them as a player
 * would through the UiTest helpers. Player changes the save's values, Click and the Host's wait
 * commands move the UI, and Active, TextOf and Nav read back what is on screen. The level-up tests
 * share one order: exp is added first so Player.Level rises, then Scene.PopupLevelUp shows the
 * popup, and a half-second wait lets it come up before its texts and buttons are read. Every test
 * ends by asserting that the engine logged no errors.
 */
using System.Linq;
using BaseFrame;
using SYSAFEN;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The base-info overlay, and the popups over the game: level up and the special-fish buff.</summary>
    public class BaseInfoTests : UiTest
    {
        /// <summary>
        /// Resolved from the in-game scene's own container on each use, which is the one that holds
        /// the controller owning PopupLevelUp.
        /// </summary>
        static InGameSceneController Scene => InGameSceneController.Ioc.GetInstance<InGameSceneController>();
        static StageViewModel Stages => BF_App.Ioc.GetInstance<StageViewModel>();

        // the bars follow the player, open their screens, and swap menu for back off the game screen.
        [Fact]
        public void BarsFollowThePlayerOpenTheirScreensAndSwapMenuForBack()
        {
            Player.AddGold(50);
            Player.AddDiamond(7);
            // 550 is the 50 added on top of the save's starting 500 gold.
            Assert.Equal("550", TextOf("_goldLabel"));
            Assert.Equal("7", TextOf("_diamondLabel"));
            Assert.False(string.IsNullOrEmpty(TextOf("_tipViewController/_textAni")));
            Assert.Null(Active("_backButton"));

            Click("_diamondButton");
            Assert.Equal(BF_Enum.eGameUi.Shop_Ui, Nav.GetCurrentGameUi());
            Assert.Equal("DIAMOND", Nav.GetCurrentUri());
            Assert.Null(Active("_menuButton"));
            // Read through the view controller's IsVisible rather than Active, because the object
            // is still found by its path while the bar is hidden.
            Assert.False(Active("BaseInfo_Ui/_playerViewController").GetComponent<BaseInfoPlayerViewController>().IsVisible);

            Click("_backButton");
            Assert.Equal(BF_Enum.eGameUi.InGame_Ui, Nav.GetCurrentGameUi());
            Assert.NotNull(Active("_menuButton"));
            Assert.Null(Active("_backButton"));

            Click("_worldMapButton");
            Assert.Equal(BF_Enum.eGameUi.WorldMap_Ui, Nav.GetCurrentGameUi());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ExpBarShowsTheShareOfTheCurrentLevel()
        {
            Player.AddExp(60);
            // Level 1 spans 120 exp, so 60 exp fills half the bar.
            Assert.Equal(0.5f, Active("BaseInfo_Ui/_playerViewController/_expSprite").GetComponent<Image>().fillAmount);

            // level 2 runs from 120 (level 1's total) over 280 more
            Player.AddExp(60 + 70);
            Assert.Equal("Lv.2", TextOf("BaseInfo_Ui/_playerViewController/_levelLabel"));
            // 190 exp in total is 70 past level 1's 120, and 70 of level 2's 280 gives a fill of
            // 0.25.
            Assert.Equal(0.25f, Active("BaseInfo_Ui/_playerViewController/_expSprite").GetComponent<Image>().fillAmount);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MenuRedMarkFollowsTheMarksBehindItWhenTheOverlayComesBack()
        {
            var archive = BF_App.Ioc.GetInstance<FishArchiveViewModel>();
            // Hiding the overlay first means the marks can only be right if ShowBaseInfoUi
            // refreshes them when it brings the overlay back, not as the catches happen.
            BF_UiManager.Instance.ShowBaseInfoUi(false);
            // two catches of one fish make its archive gold ready while the overlay is away
            archive.AddArchiveFish(1103, 11000, 10000, 1, 30f, 1f, 0, 0, FishGradeType.A);
            archive.AddArchiveFish(1103, 11000, 10000, 1, 30f, 1f, 0, 0, FishGradeType.A);
            // Called after the catches, in the same order the Catch helper in ArchiveTests uses.
            archive.AddRedMarkNotificationIcon();

            BF_UiManager.Instance.ShowBaseInfoUi();

            Assert.NotNull(Active("_archiveRedMark"));
            Assert.NotNull(Active("_sideMenuRedMark"));
            Assert.NotNull(Active("_bottomMenuRedMark"));
            // Nothing waits in the aquarium, so the side and bottom menu marks here come from the
            // archive's gold alone.
            Assert.Null(Active("_aquariumRedMark"));
            Assert.Empty(Engine.Errors);
        }

        // a level up to a stage's recommended level grants the level's reward and offers that stage.
        [Fact]
        public void LevelUpGrantsTheLevelsRewardsAndMovesToTheNewStage()
        {
            Player.AddExp(2500);
            // Read between the two gains, so the later assertion measures only what the 101-exp
            // step to level 6 and its popup add.
            int gold = Player.Gold.Value;
            Player.AddExp(101);
            Assert.Equal(6, Player.Level.Value);
            Scene.PopupLevelUp();
            Host.Execute("wait 0.5");

            Assert.Equal("6", TextOf("_levelText"));
            // Level 6 is stage 12000's recommended level, so the popup names that stage and the
            // stage is unlocked.
            Assert.Equal("Dune Bay is now open.", TextOf("_congratulationText"));
            Assert.Equal(gold + 600, Player.Gold.Value);
            Assert.True(Stages.GetStageUnlock(12000));

            // The go button must move every record of the current stage together: the global map
            // id, the save's last stage and the shoal's stage, while the world index stays 10000.
            Click("_worldToGoBtn");
            Assert.Equal(12000, BB_GlobalData.curMapId);
            Assert.Equal(10000, BB_GlobalData.curWorldMapIndex);
            Assert.Equal(12000, BF_DataManager.Instance.playerData.PlayStateGroup.lastStageIndex);
            Assert.Equal(12000, InGameSceneController.Ioc.GetInstance<FishShoalController>().StageId);
            Host.Execute("wait 0.5");
            Assert.Null(Active("_levelText"));
            Assert.Empty(Engine.Errors);
        }

        // One gain across two levels (5 to 7) pays both levels' rewards and opens the stage of the level between.
        [Fact]
        public void ALevelUpPastTwoLevelsPaysBothAndOpensTheStageBetween()
        {
            Player.AddExp(2500);
            int gold = Player.Gold.Value;
            // Level 6's exp_total is where level 7 starts, so with 2500 already in, this gain
            // lands exactly one exp past it.
            Player.AddExp(BF_Table.Instance.GetTblUser(6).exp_total - 2500 + 1);
            Assert.Equal(7, Player.Level.Value);
            Scene.PopupLevelUp();
            Host.Execute("wait 0.5");

            Assert.Equal("7", TextOf("_levelText"));
            // The one popup pays both steps: 600 for level 6 and 700 for level 7.
            Assert.Equal(gold + 600 + 700, Player.Gold.Value);
            Assert.True(Stages.GetStageUnlock(12000));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void OkAtLevelThreeAddsGoldAndGuidesToTheAquariumList()
        {
            // Level 2 ends at 120 + 280 = 400, so 401 exp reaches level 3 in one gain.
            Player.AddExp(401);
            Assert.Equal(3, Player.Level.Value);
            Scene.PopupLevelUp();
            Host.Execute("wait 0.5");
            Assert.Equal("Level up!", TextOf("_congratulationText"));
            // No stage opens at level 3, so the popup shows only the plain congratulation and no
            // go button.
            Assert.Null(Active("_worldToGoBtn"));
            int gold = Player.Gold.Value;

            Click("_oneBtn");
            Assert.Equal(gold + 1050, Player.Gold.Value);
            Assert.Equal("The aquarium is open. Keep your best catches there.", Notice.Message);
            Click("_oneBtn");   // under the notice's blind: no player can press it again
            Assert.Equal(gold + 1050, Player.Gold.Value);
            Click("_yesButton");
            Host.Execute("wait 0.5");

            Assert.Equal(BF_Enum.eGameUi.AquariumList_Ui, Nav.GetCurrentGameUi());
            Assert.Null(Active("_levelText"));
            Assert.Empty(Engine.Errors);
        }

        // The level's reward is saved with the popup: the level-4 guide leaves the screen before the caller's save.
        [Fact]
        public void LevelFoursRewardIsKeptAfterTheSponsorGuideLeavesTheScreen()
        {
            // One exp past level 3's total takes the player from level 1 to level 4 in a single
            // gain.
            Player.AddExp(BF_Table.Instance.GetTblUser(3).exp_total + 1);
            Assert.Equal(4, Player.Level.Value);
            int gold = Player.Gold.Value;
            Scene.PopupLevelUp();
            Host.Execute("wait 0.5");
            // level 4 gives gold only: no empty diamond slot
            Assert.Contains("[Text \"X400\"]", Show());
            Assert.DoesNotContain("[Text \"X0\"]", Show());

            Click("_oneBtn");
            Assert.Equal("Sponsors are open. Wear their gear for bonuses.", Notice.Message);
            Click("_yesButton");
            Host.Execute("wait 0.5");
            Assert.Equal(BF_Enum.eGameUi.Management_Ui, Nav.GetCurrentGameUi());

            // The restart reloads from the saved data, so the gold checked after it proves the
            // rewards were written to the save and not only held in memory.
            Restart();
            Host.Execute("wait 5");
            Assert.Equal(4, Player.Level.Value);
            // the one gain passed levels 2 to 4: each level's gold is paid
            Assert.Equal(gold + 200 + 300 + 400, Player.Gold.Value);
            Assert.Empty(Engine.Errors);
        }

        // the special-fish popup rolls one buff; OK stamps it on the current stage.
        [Fact]
        public void SpecialFishPopupStampsTheBuffItShowsOnTheStage()
        {
            // Pushed straight onto the navigation and shown by hand, with no catch to trigger it.
            var popup = UiNavigation.PushContentPopup<Popup_SpecialFish>("Popup_SpecialFish");
            popup.Show();
            string shown = TextOf("infoText");
            Assert.Equal("Special buff", TextOf("titleText"));

            Click("closeButton");

            int stage = BB_GlobalData.curMapId;
            // Exactly one of the three stage buffs must be set. Its index in this array picks the
            // expected text, so the names below must stay in the same order as these getters.
            var on = new[] { Stages.GetStageBuffExp(stage), Stages.GetStageBuffCoin(stage), Stages.GetStageBuffLucky(stage) };
            Assert.Equal(1, on.Count(b => b));
            var names = new[] { "XP + 10%", "Gold gain + 10%", "Lucky fish chance + 10%" };
            Assert.Equal(names[System.Array.IndexOf(on, true)], shown);
            Assert.False(popup.IsVisible);
            Assert.Empty(Engine.Errors);
        }
    }
}
