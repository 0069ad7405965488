/*
 * Drives the game from a fresh start through the headless host, checking the title, the data load,
 * the login, the InGame scene and the Aquarium scene. Environment variables choose the platform
 * player, the network, the platform and a failing login, and each test sets them before its first
 * wait, because the title reads them while it is still loading. Tests then wait until the active
 * scene has the expected name and check the save bundle, PlayerPrefs, the recorded game-service
 * calls and the scene tree text from Show. Restart starts the game again on the same stored data,
 * which lets a save carry over from one start to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BaseFrame;
using Player;
using SYSAFEN;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start: title, data load and login, the InGame scene, the Aquarium scene.</summary>
    public class StartTests : GameTest
    {

        public StartTests()
        {
            Env("PLATFORM_PLAYER_ID", "p-alice");
            Env("PLATFORM_PLAYER_NAME", "Alice");
            // The recorded calls are cleared so that Contains and DoesNotContain checks on them
            // see only the calls made during this test.
            UM_GameServiceManager.Calls.Clear();
        }



        /// <summary>
        /// Polls in steps of 0.1 seconds, at most 50 times, so about five seconds of host time. It
        /// stops as soon as the active scene has the name, and a failure message carries the host
        /// output and the engine errors.
        /// </summary>
        void WaitForScene(string scene)
        {
            for (int i = 0; i < 50 && SceneManager.GetActiveScene().name != scene; i++) Host.Execute("wait 0.1");
            Assert.True(scene == SceneManager.GetActiveScene().name, Output + string.Join("\n", Engine.Errors));
        }


        /// <summary>
        /// Evaluated on every access, so it always gives the bundle the data manager holds at that
        /// moment, including after a restart.
        /// </summary>
        static PlayerBundleV2 Save => BF_DataManager.Instance.playerData;

        /// <summary>A save for this player that has finished the tutorial (written before the title loads it).</summary>
        static void SaveFinishedTutorial(string platformId)
        {
            // The id is set before the load so that the load and the save both act on this
            // player's save. The only caller runs this before any wait, so the title later loads
            // the save with the tutorial flag already set.
            BF_DataManager.Instance.platformID = platformId;
            BF_DataManager.Instance.LoadPlayerLocalData();
            Save.PlayStateGroup.isCompletedTutorial = true;
            BF_DataManager.Instance.SavePlayerLocalData();
        }

        // the title shows the version, fills the bar, signs the player in on a new save and enters InGame.
        [Fact]
        public void FirstStartShowsVersionFillsBarAndEntersInGameOnNewSave()
        {
            // One short wait lets the title draw before its version text is read.
            Host.Execute("wait 0.1");
            Assert.Contains("_version [Text \"v1.0.3\"]", Show());

            // Polls at most 40 times, 0.033 seconds apart, while the title is still active. The
            // flag keeps a full bar that was seen once, because the bar can be gone by the time
            // the scene changes.
            bool full = false;
            for (int i = 0; i < 40 && SceneManager.GetActiveScene().name == "Title"; i++)
            {
                full |= Show().Contains("_loadingBar [Slider value=1]");
                Host.Execute("wait 0.033");
            }
            Assert.True(full);
            Assert.Equal("InGame", SceneManager.GetActiveScene().name);

            // A new save takes its id and name from the variables set in the constructor, and
            // starts with 500 gold, level 1 and map 11000.
            Assert.Equal("p-alice", BF_DataManager.Instance.platformID);
            Assert.Equal("Alice", Save.PlayerGroup.nickName);
            Assert.Equal(500, Save.PlayerGroup.gold);
            Assert.Equal(1, Save.PlayerGroup.level);
            Assert.Equal(11000, BB_GlobalData.curMapId);
            Assert.False(BF_App.Instance.LoadGuestLogin());
            Assert.Equal("false", PlayerPrefs.GetString("isCrossPromotion"));
            Assert.Equal("false", PlayerPrefs.GetString("isOnceApllicationQuit"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SecondStartLoadsTheSaveOfThatPlayerAndAnotherPlayerGetsHisOwn()
        {
            // Once InGame is reached, the first start has made the save, so the 250 gold written
            // here lands in p-alice's save.
            WaitForScene("InGame");
            BF_App.Ioc.GetInstance<PlayerViewModel>().AddGold(250);
            BF_DataManager.Instance.SavePlayerLocalData();

            Restart();
            WaitForScene("InGame");
            // 750 is the starting 500 plus the 250 saved, which shows the restart loaded that same
            // save.
            Assert.Equal(750, Save.PlayerGroup.gold);

            // A new platform id gets a new save with the new name and the starting 500 gold.
            Env("PLATFORM_PLAYER_ID", "p-bob");
            Env("PLATFORM_PLAYER_NAME", "Bob");
            Restart();
            WaitForScene("InGame");
            Assert.Equal("Bob", Save.PlayerGroup.nickName);
            Assert.Equal(500, Save.PlayerGroup.gold);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WithoutNetworkThePlayerGoesOnAsGuestAndStaysGuest()
        {
            // With no network the id falls back to the device's user id and the nickname to the
            // guest name.
            Env("UNITY_NETWORK", "none");
            WaitForScene("InGame");

            Assert.Equal(BF_SystemInfomation.USER_ID, BF_DataManager.Instance.platformID);
            Assert.Equal(BF_Define.GUEST_NICK_NAME, Save.PlayerGroup.nickName);
            Assert.True(BF_App.Instance.LoadGuestLogin());

            // back online, the saved guest flag still skips the platform
            Env("UNITY_NETWORK", null);
            // Setting the variable to null clears it for the next start.
            Restart();
            WaitForScene("InGame");
            Assert.Equal("GUEST", Save.PlayerGroup.nickName);
            Assert.DoesNotContain(UM_GameServiceManager.Calls, c => c.StartsWith("Connect"));
        }

        [Fact]
        public void FailedLoginCountsATryAndGoesOnAsGuest()
        {
            // The connect attempt fails, so one try is counted and play goes on as guest with the
            // device id.
            Env("PLATFORM_LOGIN_FAIL", "1");
            WaitForScene("InGame");

            Assert.Contains("Connect failed", UM_GameServiceManager.Calls);
            Assert.Equal(1, BF_App.Instance.LoadPlatformLoginTryCount());
            Assert.Equal(BF_SystemInfomation.USER_ID, BF_DataManager.Instance.platformID);
            Assert.Equal("GUEST", Save.PlayerGroup.nickName);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// The three rows place the iPhone limit between 3 tries (still connects) and 4 tries
        /// (skips). On Android, 4 tries still connect.
        /// </summary>
        [Theory]
        [InlineData("IPhonePlayer", 4, false)]
        [InlineData("IPhonePlayer", 3, true)]
        [InlineData("Android", 4, true)]
        public void OnIPhonePastTheMaximumTriesTheTitleSkipsThePlatform(string platform, int tries, bool platformLogin)
        {
            Env("UNITY_PLATFORM", platform);
            // the title is still loading: the flags are read when it logs in
            BF_App.Instance.SaveGuestLogin(false);
            for (int i = 0; i < tries; i++) BF_App.Instance.AddPlatformLoginTryCount();
            WaitForScene("InGame");

            Assert.Equal(platformLogin, UM_GameServiceManager.Calls.Contains("Connect p-alice"));
            Assert.Equal(platformLogin ? "Alice" : "GUEST", Save.PlayerGroup.nickName);
        }

        [Fact]
        public void KeyHOnTheTitleWipesPlayerPrefs()
        {
            // The probe key and the guest flag both have to be gone after the key is pressed.
            PlayerPrefs.SetString("probe", "x");
            BF_App.Instance.SaveGuestLogin(true);
            Host.Execute("key H");

            Assert.False(PlayerPrefs.HasKey("probe"));
            WaitForScene("InGame");
            // the guest flag went with it: the platform signs the player in
            Assert.Equal("Alice", Save.PlayerGroup.nickName);
        }

        // the InGame scene spawns the world, registers the scene services and pushes InGame_Ui.
        [Fact]
        public void InGameSceneSpawnsTheWorldAndPushesInGameUi()
        {
            // Set before the scene loads, so the check below shows that the tutorial's sky leaves
            // this value unchanged.
            BB_GlobalData.curTime = BF_Enum.eTimeType.Morning;
            WaitForScene("InGame");
            Host.Execute("wait 0.5");

            var screen = Show();
            foreach (var part in new[] { "Water001", "Boat1001 [Boat]", "PlayerM001 [BF_Player]", "Rod001 [RodViewController]",
                         "RodLine001 [LineRenderer] [InGame_LineRender]", "FishShoal001 [FishShoalController]", "Map_11000001",
                         "InGame_Ui001 [InGame_MainViewController]", "InGameSceneController [InGameSceneController]" })
                Assert.Contains(part, screen);
            Assert.Equal(BF_Enum.eGameUi.InGame_Ui, UiNavigation.Instance.GetCurrentGameUi());
            Assert.NotNull(InGameSceneController.Ioc.GetInstance<Boat>());
            Assert.NotNull(InGameSceneController.Ioc.GetInstance<RodViewController>());
            Assert.NotNull(InGameSceneController.Ioc.GetInstance<InGame_MainViewController>());
            // a new save plays the tutorial
            Assert.IsType<InGame_TutorialFsm>(InGame_MainViewController.Current.GetFsm());
            Assert.Contains("Tutorial_Ui001 [InGame_TutorialViewController]", screen);
            // the tutorial's sky: hour 0, the time of day left as it was
            Assert.Equal(0f, InGameSceneController.Ioc.GetInstance<TOD_Sky>().Cycle.Hour);
            Assert.Equal(BF_Enum.eTimeType.Morning, BB_GlobalData.curTime);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AfterTheTutorialThePlainMachineRunsUnderTheBaseInfoAndTheSkyMatchesTheTime()
        {
            // With a finished tutorial the scene starts its plain state machine instead of the
            // tutorial one.
            SaveFinishedTutorial("p-alice");
            WaitForScene("InGame");
            Host.Execute("wait 1");

            Assert.IsNotType<InGame_TutorialFsm>(InGame_MainViewController.Current.GetFsm());
            Assert.Equal("true", PlayerPrefs.GetString("isOnceApllicationQuit"));
            Assert.True(BF_UiManager.Instance.baseInfo.IsVisible);
            Assert.Contains("_goldLabel [Text \"500\"]", Show());
            // Expected sky hour for each time type; for example, Afternoon must give hour 12.
            var hours = new Dictionary<BF_Enum.eTimeType, float>
            {
                { BF_Enum.eTimeType.Dawn, 0f }, { BF_Enum.eTimeType.Morning, 5f }, { BF_Enum.eTimeType.Afternoon, 12f }, { BF_Enum.eTimeType.Evening, 18f },
            };
            Assert.Equal(hours[BB_GlobalData.curTime], InGameSceneController.Ioc.GetInstance<TOD_Sky>().Cycle.Hour);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RespawnAfterAStageChangeSwapsTheMapAndFillsTheShoal()
        {
            WaitForScene("InGame");
            var scene = InGameSceneController.Ioc.GetInstance<InGameSceneController>();

            // Respawn reads the current map id, so the id has to be changed before the call.
            BB_GlobalData.curMapId = 12000;
            scene.Respawn();

            var screen = Show();
            Assert.Contains("Map_12000", screen);
            Assert.DoesNotContain("Map_11000", screen);
            var shoal = InGameSceneController.Ioc.GetInstance<FishShoalController>();
            Assert.Equal(12000, shoal.StageId);
            var stage = BF_Table.Instance.GetTblStage(12000);
            // One fish per entry of the general and common lists; null slots are not counted.
            Assert.Equal(stage.fishListGeneral.Count() + stage.fishListCommon.Count(), shoal.Fishes.Count(f => f != null));
            Assert.Empty(Engine.Errors);
        }

        // the Aquarium scene pushes Aquarium_Ui for the tank picked in the aquarium list.
        [Fact]
        public void AquariumSceneShowsThePickedTankAndOpensItsSlotList()
        {
            WaitForScene("InGame");
            // a new save has never opened a tank: the screen opens its Home Tank
            var tank = BF_DataManager.Instance.playerData.AquariumGroup.aquariumList.First(a => a.isOpen);

            Host.Execute("scene Aquarium");
            Host.Execute("wait 0.5");
            Assert.Equal(BF_Enum.eGameUi.Aquarium_Ui, UiNavigation.Instance.GetCurrentGameUi());
            var screen = Show();
            Assert.Contains("Aquarium_Ui001 [Aquarium_Ui]", screen);
            Assert.Contains("FishShoalAquarium001 [FishShoalAquariumController]", screen);
            Assert.Contains($"Aqua_fish_count_Text [Text \"0/{tank.nowSlotCount}\"]", screen);
            Assert.Contains("Aqua_title_name_Text [Text \"Home Tank\"]", screen);
            Assert.Contains("slot_closed_img", screen);

            // The slot toggle swaps the closed image for the opened one.
            Host.Execute("click Button_SlotOpenClose");
            Assert.Contains("slot_opened_img", Show());
            Assert.Empty(Engine.Errors);
        }
    }
}
