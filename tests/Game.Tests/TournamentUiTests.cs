using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>The world tournament screens: from the world map's tournament mark to the cup in the game and back.</summary>
    public class TournamentUiTests : UiTest
    {
        static TournamentViewModel Cup => BF_App.Ioc.GetInstance<TournamentViewModel>();
        static TournamentGroup Group => BF_DataManager.Instance.playerData.TournamentGroup.tournamentDict[10000];

        /// <summary>Moves the stored finish times back, as if that much time had passed.</summary>
        static void Pass(double seconds)
        {
            Group.Tournament.PreparingFinishTime = Group.Tournament.PreparingFinishTime.AddSeconds(-seconds);
            Group.Tournament.ProgressFinishTime = Group.Tournament.ProgressFinishTime.AddSeconds(-seconds);
        }

        public TournamentUiTests()
        {
            // the cup is played in the plain game (the tutorial's dialogs pause it)
            Angler.EndTutorial(Host);
        }

        void OpenTournament()
        {
            Click("_bottomViewController/_worldMapButton");
            Host.Execute("wait 0.5");
            Click("Tournament_Close");
            Host.Execute("wait 0.5");
            Assert.Equal(BF_Enum.eGameUi.Tournament_Ui, Nav.GetCurrentGameUi());
        }

        // the preparing page turns into the running cup by itself; Play enters the cup's water.
        [Fact]
        public void PreparingCupStartsOnTheClockAndPlayEntersIt()
        {
            OpenTournament();
            Assert.True(Active("Preparing").GetComponent<TournamentPreparingViewController>().IsVisible);
            Assert.Equal(Cup.GetTitle(), TextOf("Preparing/_title"));

            Pass(BF_Table.Instance.GetTblTournamentRule(10000).tournamentReadyTime);
            Host.Execute("wait 0.5");
            Assert.True(Active("Progress").GetComponent<TournamentProgressViewController>().IsVisible);
            Assert.False(Active("Preparing").GetComponent<TournamentPreparingViewController>().IsVisible);
            // the first cup's last result holds no rank of the player's
            Click("Progress/_lastResultButton");
            Host.Execute("wait 0.5");
            Assert.Empty(Engine.Errors);
            Host.Execute("key Escape");
            Host.Execute("wait 0.5");

            Click("Progress/_playButton");
            Host.Execute("wait 1");
            Assert.Equal(BF_Enum.eGameUi.InGame_Ui, Nav.GetCurrentGameUi());
            Assert.Equal(10000, BB_GlobalData.curMapId);
            Assert.Equal(10000, InGameSceneController.Ioc.GetInstance<FishShoalController>().StageId);
            Assert.True(Cup.IsPlaying());
            Assert.Equal(10000, BF_DataManager.Instance.playerData.PlayStateGroup.lastStageIndex);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WhenTheCupEndsInTheGameANoticeLeadsBackToTheTournamentScreen()
        {
            OpenTournament();
            Pass(BF_Table.Instance.GetTblTournamentRule(10000).tournamentReadyTime);
            Host.Execute("wait 0.5");
            Click("Progress/_playButton");
            Host.Execute("wait 1");
            // a bite in the cup's water counts as a challenge (InGame_CastingViewController)
            Cup.Challenge();
            // the ranking opens over the game and closes again
            var rank = Active("_tournamentVc/_rankView").GetComponent<TournamentRankViewController>();
            Click("_rankOpenButton");
            Assert.True(rank.IsVisible);
            Assert.Equal(Cup.GetRankRecordItems().Count, rank.transform.Find("_scrollContent").childCount);
            Click("_rankCloseButton");
            Assert.False(rank.IsVisible);

            Pass(BF_Table.Instance.GetTblTournamentRule(10000).tournamentPlayTime);
            Host.Execute("wait 3");
            Assert.NotNull(Notice);
            Click("_okButton");
            Host.Execute("wait 1");

            // the scenario stage is back and the next cup prepares; the joined one waits with its reward
            Assert.Equal(BF_Enum.eGameUi.Tournament_Ui, Nav.GetCurrentGameUi());
            Assert.Equal(11000, BB_GlobalData.curMapId);
            Assert.Equal(11000, InGameSceneController.Ioc.GetInstance<FishShoalController>().StageId);
            Assert.True(Active("Preparing").GetComponent<TournamentPreparingViewController>().IsVisible);
            Assert.True(Cup.IsRewardable());
            Assert.NotNull(Active("Preparing/_lastUnconfirmedResult"));

            // the last result shows the cup's own mark and pays the rank's reward (exp shown as XP) once
            Click("Preparing/_lastResultButton");
            Host.Execute("wait 0.5");
            Assert.EndsWith("TournamentMark1", Active("LastResult/_markIcon").GetComponent<UnityEngine.UI.RawImage>().texture.name);
            Click("LastResult/_rewardButton");
            Assert.Contains("XP x", Notice.Detail);
            Assert.DoesNotContain("Diamond", Notice.Detail);
            Click("_okButton");
            Host.Execute("wait 0.5");
            Assert.True(Cup.IsRewarded());
            Assert.False(Active("LastResult/_rewardButton").GetComponent<UnityEngine.UI.Button>().interactable);
            Host.Execute("key Escape");
            Host.Execute("wait 0.5");
            Assert.Null(Active("Preparing/_lastUnconfirmedResult"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LockedWorldCupCannotBeOpened()
        {
            Click("_bottomViewController/_worldMapButton");
            Click("Button_Next");
            Assert.NotNull(Active("Tournament_Lock"));
            Assert.Null(Active("Tournament_Close"));
            Assert.Null(Active("Tournament_Open"));
            Assert.Equal(BF_Enum.eGameUi.WorldMap_Ui, Nav.GetCurrentGameUi());
        }
    }
}
