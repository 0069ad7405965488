using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>Stages open by the player's level (on a level-up) or for diamonds (the stage screen's Play); the stage screen's rewards.</summary>
    public class StageTests : UiTest
    {
        static StageViewModel Stages { get { return BF_App.Ioc.GetInstance<StageViewModel>(); } }
        static QuestViewModel Quests { get { return BF_App.Ioc.GetInstance<QuestViewModel>(); } }

        /// <summary>The stage screen of a stage of the first world, as the world map opens it.</summary>
        void OpenStageScreen(int stage)
        {
            BB_GlobalData.prevWorldMapIndex = 10000;
            BB_GlobalData.prevMapid = stage;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
            Host.Execute("wait 0.5");
        }

        /// <summary>Catches the fish of stage 11000's quest (the first of its kind) up to its goal.</summary>
        static tbl_quest FinishQuest(StageQuestType type)
        {
            var quest = Quests.GetQuestRecordStage(11000, type);
            for (int i = 0; i < quest.fishCount; i++) Quests.AddProgressByFish(11000, quest.fishIdList[0], 0f, 0f);
            return quest;
        }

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

            OpenStageScreen(13000);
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
            // the scene follows: the stage's map and shoal
            Assert.Equal(13000, InGameSceneController.Ioc.GetInstance<FishShoalController>().StageId);
            Assert.Contains("Map_13000", Show());
        }

        [Fact]
        public void TooFewDiamondsLeaveTheStageLocked()
        {
            Stages.SetStageUnlock(12000);
            Player.AddDiamond(-Player.Diamond.Value);
            // the stage played (11000) has its repeat quest done; the locked one shows its own progress
            FinishQuest(StageQuestType.Repeat);

            OpenStageScreen(13000);
            Assert.Equal(QuestViewModel.GetProgressText(Quests.GetQuestRecordStage(13000, StageQuestType.Repeat), 0), TextOf("RepeatMission_Info_Counter_Text"));
            Assert.Null(Active("ButtonRepeatMissionReward"));
            Host.Execute("click ButtonPlay");
            Host.Execute("wait 0.5");
            Host.Execute("click _yesButton");
            Host.Execute("wait 0.5");

            Assert.False(Stages.GetStageUnlock(13000));
            Assert.Equal(0, Player.Diamond.Value);
            Assert.NotNull(BF_PopupManager.Instance.TopNotice);
            AssertNoStageErrors();
        }

        // the stage screen's buttons: the repeat reward, the scenario list, a slot's detail and its reward.
        [Fact]
        public void StageRewardsAreTakenFromTheListDetailAndTheRepeatButton()
        {
            var repeat = FinishQuest(StageQuestType.Repeat);
            var first = FinishQuest(StageQuestType.Scenario);
            OpenStageScreen(11000);
            Assert.Null(Active("ScenarioMissionList_Slot1"));
            Assert.Null(Active("ScenarioMissionList_Detail_Popup"));

            int gold = Player.Gold.Value;
            Click("ButtonRepeatMissionReward");
            Click("_okButton");
            Host.Execute("wait 0.5");
            Assert.Equal(gold + repeat.rewardGold, Player.Gold.Value);
            Assert.NotEqual(repeat.index, Quests.GetQuestIndexStage(11000, StageQuestType.Repeat));

            // the list covers the stage info; its first slot opens the detail, whose reward moves the chain on
            Click("ButtonScenarioMissionListOpen");
            Assert.Null(Active("Stage_Info"));
            Assert.NotNull(Active("ScenarioMissionList_Slot1_Reward"));
            Click("ScenarioMissionList_Slot1");
            Assert.Equal("Reward", TextOf("ScenarioMissionList_Detail_Popup/ButtonReward/Reward_Text"));
            Click("ScenarioMissionList_Detail_Popup/ButtonReward");
            Click("_okButton");
            Host.Execute("wait 0.5");
            Assert.Equal(first.indexNext, Quests.GetQuestIndexStage(11000, StageQuestType.Scenario, 0));
            Assert.Null(Active("ScenarioMissionList_Detail_Popup"));
            Assert.NotNull(Active("ScenarioMissionList_Slot2_Progress"));

            // a later slot's detail has its reward off; OK closes it, back closes the list
            Click("ScenarioMissionList_Slot3");
            Assert.False(Active("ScenarioMissionList_Detail_Popup/ButtonReward").GetComponent<UnityEngine.UI.Button>().enabled);
            Click("ScenarioMissionList_Detail_Popup/ButtonOk");
            Assert.Null(Active("ScenarioMissionList_Detail_Popup"));
            Host.Execute("key Escape");
            Assert.NotNull(Active("Stage_Info"));
            Assert.Null(Active("ScenarioMissionList_Popup"));
            AssertNoStageErrors();
        }
    }
}
