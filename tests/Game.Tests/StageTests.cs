using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>Stages open by the player's level (on a level-up) or for diamonds (the stage screen's Play).</summary>
    public class StageTests : GameTest
    {
        public StageTests()
        {
            // the title signs in and opens the fishing scene
            Host.Execute("wait 6");
        }

        static PlayerViewModel Player { get { return BF_App.Ioc.GetInstance<PlayerViewModel>(); } }
        static StageViewModel Stages { get { return BF_App.Ioc.GetInstance<StageViewModel>(); } }

        static void AssertNoStageErrors()
        {
            Assert.DoesNotContain(Engine.Errors, e => e.ToString().Contains("Stage_Ui"));
        }

        [Fact]
        public void LevelUpToTheUnlockLevelOpensTheStage()
        {
            int unlockLevel = BF_Table.Instance.GetTblStage(12000).unlockLevel;
            Assert.True(Stages.GetStageUnlock(11000));

            while (Player.Level.Value < unlockLevel)
            {
                Assert.False(Stages.GetStageUnlock(12000));
                // just past the level's total, as a catch gives it; the level-up popup refreshes the stages
                Assert.True(Player.AddExp(BF_Table.Instance.GetTblUser(Player.Level.Value).exp_total - Player.Exp.Value + 1));
                Player.RefreshUnlockStages();
            }
            Assert.True(Stages.GetStageUnlock(12000));
            Assert.True(Stages.GetStageNewOpen(12000));
            Assert.False(Stages.GetStageUnlock(13000));
        }

        [Fact]
        public void LockedStageAfterAnOpenOneIsBoughtWithDiamondsOnPlay()
        {
            int cost = BF_Table.Instance.GetTblStage(13000).unlockCost;
            Stages.SetStageUnlock(12000);
            Player.AddDiamond(cost + 5 - Player.Diamond.Value);

            BB_GlobalData.prevWorldMapIndex = 10000;
            BB_GlobalData.prevMapid = 13000;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
            Host.Execute("wait 0.5");
            Host.Execute("click ButtonPlay");
            Host.Execute("wait 0.5");
            AssertNoStageErrors();
            Assert.False(Stages.GetStageUnlock(13000));
            Host.Execute("click _yesButton");
            Host.Execute("wait 0.5");

            Assert.True(Stages.GetStageUnlock(13000));
            Assert.Equal(5, Player.Diamond.Value);
            Assert.Equal(13000, BB_GlobalData.curMapId);
            Assert.Equal(13000, BF_DataManager.Instance.playerData.PlayStateGroup.lastScenarioStageIndex);
        }

        [Fact]
        public void TooFewDiamondsLeaveTheStageLocked()
        {
            Stages.SetStageUnlock(12000);
            Player.AddDiamond(-Player.Diamond.Value);

            BB_GlobalData.prevWorldMapIndex = 10000;
            BB_GlobalData.prevMapid = 13000;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
            Host.Execute("wait 0.5");
            Host.Execute("click ButtonPlay");
            Host.Execute("wait 0.5");
            Host.Execute("click _yesButton");
            Host.Execute("wait 0.5");

            Assert.False(Stages.GetStageUnlock(13000));
            Assert.Equal(0, Player.Diamond.Value);
            Assert.NotNull(BF_PopupManager.Instance.TopNotice);
            AssertNoStageErrors();
        }
    }
}
