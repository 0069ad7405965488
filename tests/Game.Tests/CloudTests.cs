using System;
using System.Collections.Generic;
using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>Cloud save and load from the side menu; the in-game platform login and account link.</summary>
    public class CloudTests : GameTest
    {

        public CloudTests()
        {
            Env("PLATFORM_PLAYER_ID", "p-alice");
            Env("PLATFORM_PLAYER_NAME", "Alice");
        }



        static PlayerBundleV2 Save => BF_DataManager.Instance.playerData;
        static PlayerViewModel Player => BF_App.Ioc.GetInstance<PlayerViewModel>();
        static Popup_Notice Notice => BF_PopupManager.Instance.TopNotice;
        void Click(string name) => Host.Execute("click " + name);
        static bool IsActive(string name) => Engine.Find(name, false) != null;

        /// <summary>Plays on (again, after a restart) until the InGame screen is up.</summary>
        void WaitForInGame()
        {
            Host.Execute("wait 0.1");
            for (int i = 0; i < 60 && !(SceneManager.GetActiveScene().name == "InGame" && IsActive("InGame_Ui001")); i++) Host.Execute("wait 0.1");
            Assert.Equal("InGame", SceneManager.GetActiveScene().name);
            Host.Execute("wait 1");
        }

        /// <summary>Starts as a guest: the title skips the platform, as after an earlier guest start.</summary>
        void StartAsGuest(int gold)
        {
            BF_App.Instance.SaveGuestLogin(true);
            WaitForInGame();
            Assert.Equal(BF_SystemInfomation.USER_ID, BF_DataManager.Instance.platformID);
            Player.AddGold(gold - Player.Gold.Value);
            BF_DataManager.Instance.SavePlayerLocalData();
        }

        // save to the cloud, spend, load back: the restart brings the saved gold back.
        [Fact]
        public void CloudSaveThenLoadRestartsOnTheSavedGame()
        {
            WaitForInGame();
            Player.AddGold(300);
            Click("_saveButton");
            Assert.Equal("Save your game to the cloud?", Notice.Message);
            Click("_yesButton");
            Assert.Equal("Game saved.", Notice.Message);
            // the input blocker was up while the cloud saved, and is down again
            Assert.NotNull(Engine.Find("Popup_ScreenDontTouch", true));
            Assert.False(IsActive("Popup_ScreenDontTouch"));
            Click("_okButton");
            Assert.NotEqual("-", Engine.Find("_syncTimeLabel", false).GetComponent<UnityEngine.UI.Text>().text);

            Player.SubGold(700);
            Click("_loadButton");
            Assert.Equal("Load your saved game? Current progress will be replaced.", Notice.Message);
            Click("_yesButton");
            // the game restarts on the notice's OK, and no popup open then survives it
            Assert.Equal("Your saved game is loaded.", Notice.Message);
            BF_PopupManager.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, "", "left open", null, false);
            Click("_okButton");
            Assert.Empty(BF_PopupManager.Instance.OpenNotices);
            WaitForInGame();

            // the title started again and loaded the local save the cloud data replaced
            Assert.Equal(800, Save.PlayerGroup.gold);
            Assert.Equal(800, Player.Gold.Value);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LoadWithNothingInTheCloudSaysSoAndKeepsTheGame()
        {
            WaitForInGame();
            Player.AddGold(100);
            Click("_loadButton");
            Click("_yesButton");

            Assert.Equal("There is no saved game.", Notice.Message);
            Assert.Equal(600, Save.PlayerGroup.gold);
            Assert.Equal("InGame", SceneManager.GetActiveScene().name);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void OfflineTheLoadButtonSaysSoAndASignedOutSaveFirstSignsIn()
        {
            StartAsGuest(500);
            Env("UNITY_NETWORK", "none");
            Click("_loadButton");
            Assert.Equal("Network error. Please try again.", Notice.Message);
            Click("_okButton");

            Env("UNITY_NETWORK", null);
            Click("_saveButton");
            Click("_yesButton");
            // the guest signed in (the account had no save: the play moved to it), then the save went up
            Assert.Equal("p-alice", BF_DataManager.Instance.platformID);
            Assert.Equal("Game saved.", Notice.Message);
            Assert.Contains("CreateNewSnapshot PlayerData", string.Join("\n", GooglePlaySavedGamesManager.Calls));
            Assert.Empty(Engine.Errors);
        }

        // a guest signs in from the side menu; the account has no save, so the play goes on under it.
        [Fact]
        public void GuestSignsInAndKeepsThePlayWhenTheAccountHasNoSave()
        {
            StartAsGuest(777);
            Assert.True(IsActive("_googleLoginButton"));

            Click("_googleLoginButton");

            Assert.Equal("p-alice", BF_DataManager.Instance.platformID);
            Assert.Equal(777, Save.PlayerGroup.gold);
            Assert.False(BF_App.Instance.LoadGuestLogin());
            Assert.False(IsActive("_googleLoginButton"));
            Assert.Equal("InGame", SceneManager.GetActiveScene().name);
            // the save now lives under the account: a restart (no longer a guest) finds it
            Host.Execute("scene Title");
            WaitForInGame();
            Assert.Equal(777, Save.PlayerGroup.gold);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void GuestWhoseAccountHasASaveIsLinkedAndRestartsOnTheAccountSave()
        {
            // the account already played: 900 gold under p-alice
            BF_DataManager.Instance.platformID = "p-alice";
            BF_DataManager.Instance.LoadPlayerLocalData();
            Save.PlayerGroup.gold = 900;
            BF_DataManager.Instance.SavePlayerLocalData();
            StartAsGuest(777);

            Click("_googleLoginButton");
            Assert.Equal("Your account is linked. The game will restart.", Notice.Message);
            Click("_okButton");
            WaitForInGame();

            Assert.Equal("p-alice", BF_DataManager.Instance.platformID);
            Assert.Equal(900, Save.PlayerGroup.gold);
            Assert.False(BF_App.Instance.LoadGuestLogin());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FailedInGameSignInCountsATryAndStaysGuest()
        {
            StartAsGuest(500);
            Env("PLATFORM_LOGIN_FAIL", "1");
            int tries = BF_App.Instance.LoadPlatformLoginTryCount();

            Click("_googleLoginButton");

            Assert.Equal(tries + 1, BF_App.Instance.LoadPlatformLoginTryCount());
            Assert.Equal(BF_SystemInfomation.USER_ID, BF_DataManager.Instance.platformID);
            Assert.True(IsActive("_googleLoginButton"));
            Assert.Empty(Engine.Errors);
        }
    }
}
