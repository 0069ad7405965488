using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The host's "Dev" scene (no game menu opens these screens), entered after the game has started and signed in.</summary>
    public abstract class DevSceneTest : GameTest
    {
        protected DevSceneTest()
        {
            ServiceStandIns.Reset();
            Host.Execute("wait 3");
            Host.Execute("scene Dev");
            Host.Execute("wait 0.1");
        }

        protected void Click(string nameOrPath) => Host.Execute("click " + nameOrPath);
        /// <summary>
        /// Returns null for an object that is not active, which the tests use to check that
        /// something is hidden.
        /// </summary>
        protected static GameObject Active(string nameOrPath) => Engine.Find(nameOrPath, false);
        protected static string TextOf(string nameOrPath) => Active(nameOrPath).GetComponent<Text>().text;
        protected static bool Interactable(string nameOrPath) => Active(nameOrPath).GetComponent<Button>().interactable;
    }

    /// <summary>The platform sample screens over the service stand-ins.</summary>
    public class PlatformExampleTests : DevSceneTest
    {
        [Fact]
        public void LogoutDisablesSignedInFeaturesAndLoginShowsThePlayer()
        {
            // The label carries text before the id, so only its end is compared.
            Assert.EndsWith(UM_GameServiceManager.Instance.Player.PlayerId, TextOf("Text_PlayerID"));
            Click("Button_Logout");
            // After logout the signed-in features turn off, while Save Data stays usable.
            Assert.False(Interactable("Button_Leaderboard"));
            Assert.False(Interactable("Button_Multi"));
            Assert.True(Interactable("Button_SaveData"));
            Click("Button_Login");
            Assert.True(Interactable("Button_Billing"));
            Assert.Equal("Name : " + UM_GameServiceManager.Instance.Player.Name, TextOf("Text_PlayerName"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AchievementAndLeaderboardButtonsReachTheGameService()
        {
            Click("Button_Achievement");
            Click("Achievement/Button_UnlockAchievement_0");
            Click("Achievement/Button_AddRate_20");
            Click("Achievement/Button_AddRate_20");
            Click("Achievement/Button_IncrementAchievement_1");
            // Unlock sets achievement 0 to 100. Two AddRate_20 clicks make the rate 40, which
            // Increment then adds to achievement 1.
            Assert.Equal(100f, UM_GameServiceManager.Achievements[BF_Define.aAcievementID[0]]);
            Assert.Equal(40f, UM_GameServiceManager.Achievements[BF_Define.aAcievementID[1]]);
            Click("Achievement/Button_Back");

            Click("Button_Leaderboard");
            Click("Leaderboard/Button_AddScore_10");
            Click("Leaderboard/Button_SubmitScore_0");
            // After one AddScore_10 click, 110 is submitted, and the status text repeats the same
            // number.
            Assert.Equal(110, UM_GameServiceManager.Scores[BF_Define.aLeaderBoardID[0]]);
            Assert.Equal("submit complete score: 110", TextOf("Leaderboard/Text_Status"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BannerIsCreatedHiddenAndDestroyedByItsHandle()
        {
            Click("Button_Advertise");
            Click("Advertise/Button_CreateBanner");
            // The single entry's key is the banner handle, and its value tells whether the banner
            // is shown.
            var id = Assert.Single(UM_AdManager.Instance.Banners).Key;
            Click("Advertise/Button_HideBanner");
            // Hiding keeps the entry but sets it to false. Only Destroy removes it.
            Assert.False(UM_AdManager.Instance.Banners[id]);
            Click("Advertise/Button_DestroyBanner");
            Assert.Empty(UM_AdManager.Instance.Banners);
            Click("Advertise/Button_Interstitial");
            Host.Execute("wait 1");
            Assert.Contains("ShowInterstitialAd", UM_AdManager.Calls);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RefusedPurchaseLeavesDemoGoldAndPaidOneAddsItemGold()
        {
            Click("Button_Billing");
            Assert.Equal("200 Diamonds", TextOf("Billing/Text_ItemName_1"));
            Assert.Equal("골드 3000개", TextOf("Billing/Text_ItemGetGold_2"));
            Click("Billing/Button_Item1");
            // The flag is off by default, so the first purchase is refused and the demo gold stays
            // at 0.
            Assert.Equal("골드: 0", TextOf("Billing/Text_Gold"));

            UM_InAppPurchaseManager.PurchasesSucceedForTests = true;
            try { Click("Billing/Button_Item1"); }
            finally { UM_InAppPurchaseManager.PurchasesSucceedForTests = false; }
            Assert.Equal("골드: 2000", TextOf("Billing/Text_Gold"));
            Assert.Equal("알림", BF_PopupManager.Instance.TopNotice.Title);
            Assert.Equal("골드 2000 충전 완료", BF_PopupManager.Instance.TopNotice.Message);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LocalPushCancelDropsOnlyTheLastScheduled()
        {
            Click("Button_LocalPush");
            Click("LocalPush/Button_AddDelay_10");
            // Two pushes are scheduled, and the cancel below drops only the second, leaving the
            // one titled TITLE.
            Click("LocalPush/Button_SetLocalPush");
            Click("LocalPush/Button_SetLocalPush2");
            Click("LocalPush/Button_CancelLocalPush");
            var left = Assert.Single(UM_NotificationController.Scheduled);
            Assert.Equal("TITLE", left.Title);
            Click("LocalPush/Button_CancelAll");
            Assert.Empty(UM_NotificationController.Scheduled);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PushesOffSchedulesNothing()
        {
            // Pushes are switched off before the screen opens, so scheduling adds nothing.
            BF_Platform.Instance.SavePushOnOff(false);
            Click("Button_LocalPush");
            Click("LocalPush/Button_SetLocalPush");
            Assert.Empty(UM_NotificationController.Scheduled);
        }

        [Fact]
        public void SaveDataKeepsLocalScoreAcrossReopenAndClearResetsIt()
        {
            Click("Button_SaveData");
            Click("SaveData/Button_AddLocalScore_10");
            Click("SaveData/Button_SaveLocal");
            Click("SaveData/Button_AddCloudScore_10");
            Click("SaveData/Button_AddCloudScore_10");
            Click("SaveData/Button_SaveCloud");
            // Closing and reopening the screen shows the stored values: local 10 from one click,
            // cloud 20 from two.
            Click("SaveData/Button_Back");
            Click("Button_SaveData");
            Assert.Equal("Local score: 10", TextOf("SaveData/Text_LocalScoreInfo"));
            Assert.Equal("Cloud score: 20", TextOf("SaveData/Text_CloudScoreInfo"));
            Click("SaveData/Button_ClearLocal");
            Assert.Equal("Local score: 0", TextOf("SaveData/Text_LocalScoreInfo"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SocialShareScreenshotPostHidesTheIconAgain()
        {
            Click("Button_SocialShare");
            Click("SocialShare/Button_PostTwitter");
            Click("SocialShare/Button_PostWithScreenShot");
            Host.Execute("wait 0.1");
            Assert.Contains(UM_ShareUtility.Calls, c => c.StartsWith("TwitterShare \"twitter post\""));
            Assert.Contains(UM_ShareUtility.Calls, c => c.StartsWith("ShareMedia"));
            Assert.Null(Active("SocialShare/addIcon"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TwoLocalPlayersMatchExchangeScoresAndSeeTheResult()
        {
            Click("Button_Multi");
            Click("Multi/Button_Connect");
            Click("Multi/Button_Match");
            // a second local player joins through the host
            Host.Execute("peer join");
            Host.Execute("wait 0.1");
            Assert.NotNull(Active("Multi/State_Game"));
            Assert.Equal("Peer", TextOf("State_Game/Text_Name_1"));

            // The output is cleared so that only lines written by this click are searched.
            Output.GetStringBuilder().Clear();
            Click("State_Game/Button_AddScore_0");
            var line = Output.ToString().Split('\n').Single(l => l.StartsWith("peer received from "));
            // The packet's JSON starts at the first brace after the host's prefix.
            var packet = JsonUtility.FromJson<PacketScoreInfo>(line.Substring(line.IndexOf('{')));
            // One AddScore click sends player index 0, packet type 1 and a score of 1.
            Assert.Equal((0, 1, 1), (packet.playerListIndex, packet.packetType, packet.score));
            Host.Execute("peer send {\"packetType\":1,\"playerListIndex\":1,\"score\":3}");
            // The peer's packet for index 1 shows up as that player's score.
            Assert.Equal("3", TextOf("State_Game/Text_Score_1"));

            // The round ends within seven seconds, and the result screen keeps both scores.
            Host.Execute("wait 7");
            Assert.NotNull(Active("Multi/State_Result"));
            Assert.Equal("1", TextOf("State_Result/Text_Result_Score_0"));
            Assert.Equal("3", TextOf("State_Result/Text_Result_Score_1"));
            Click("Multi/Button_Back");
            // Leaving the screen deletes the real-time room.
            Assert.Equal(GP_RTM_RoomStatus.ROOM_STATUS_DELETED, GooglePlayRTM.Instance.currentRoom.status);
            Assert.Empty(Engine.Errors);
        }
    }
}
