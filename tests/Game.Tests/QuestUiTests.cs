using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>The in-game quest panel of the Ready phase and the slide-down banner of finished quests.</summary>
    public class QuestUiTests : UiTest
    {
        const int Stage = 11000;
        static QuestViewModel Quests => BF_App.Ioc.GetInstance<QuestViewModel>();

        // the quest panel sits in the plain game's Ready view (the tutorial's dialog covers it)
        public QuestUiTests() => Angler.EndTutorial(Host);

        void Catch(int fishId, int times)
        {
            for (int i = 0; i < times; i++) Quests.AddProgressByFish(Stage, fishId, 1f, 30f);
        }

        // a finished scenario mission is paid from its detail (gold, exp and items) and the slot moves to the next step.
        [Fact]
        public void FinishedScenarioMissionIsPaidFromTheQuestPanel()
        {
            var quest = Quests.GetQuestRecordStage(Stage, StageQuestType.Scenario, 0);
            Catch(1101, 3);
            Click("_questButton");
            Host.Execute("wait 0.5");
            Assert.Equal("(3/3)", TextOf("questScenario1/ScenarioProgressText"));
            Assert.Equal("1-1", TextOf("questScenario1/ScenarioNumberText"));
            Assert.NotNull(Active("questScenario1/ScenarioCondition_Reward"));
            Assert.Null(Active("questScenario2/ScenarioCondition_Reward"));

            // the second slot opens its own mission, not yet to be paid
            Click("questScenario2/ScenarioBtn");
            Host.Execute("wait 0.5");
            Assert.Equal("(0/3)", TextOf("questDetailCountText"));
            Click("questDetailButtonOk");
            Host.Execute("wait 0.5");

            int gold = Player.Gold.Value;
            Click("questScenario1/ScenarioBtn");
            Host.Execute("wait 0.5");
            Assert.Equal("Reward", TextOf("questDetailButtonRewardTextBg"));
            Click("questDetailButtonReward");
            Assert.Contains($"XP x{quest.rewardExp}", Notice.Detail);
            Click("_okButton");
            Host.Execute("wait 0.5");

            Assert.Equal(gold + quest.rewardGold, Player.Gold.Value);
            Assert.Equal(quest.rewardExp, Player.Exp.Value);
            Assert.Equal(Stage + 10 + 1, Quests.GetQuestIndexStage(Stage, StageQuestType.Scenario, 0));
            Assert.Equal("1-2", TextOf("questScenario1/ScenarioNumberText"));
            Assert.Null(Active("questScenario1/ScenarioCondition_Reward"));
            Assert.Empty(Engine.Errors);
        }

        // a repeat mission pays gold and exp from the quest panel, the next one from the stage screen.
        [Fact]
        public void RepeatMissionPaysGoldAndExpThenTheNextOneStarts()
        {
            var repeat = Quests.GetQuestRecordStage(Stage, StageQuestType.Repeat);
            Catch(repeat.fishIdList[0], repeat.fishCount);
            int gold = Player.Gold.Value;
            Click("_questButton");
            Host.Execute("wait 0.5");
            Click("questButtonRepeatReward");
            Click("_okButton");
            Host.Execute("wait 0.5");

            Assert.Equal(gold + repeat.rewardGold, Player.Gold.Value);
            Assert.Equal(repeat.rewardExp, Player.Exp.Value);
            Assert.False(Quests.IsRewardableStage(Stage, StageQuestType.Repeat));
            Assert.Equal($"(0/{Quests.GetQuestRecordStage(Stage, StageQuestType.Repeat).fishCount})", TextOf("questRepeatCountText"));

            // the next one is paid from the stage screen, its exp once
            var next = Quests.GetQuestRecordStage(Stage, StageQuestType.Repeat);
            Catch(next.fishIdList[0], next.fishCount);
            gold = Player.Gold.Value;
            Click("questButtonOk");
            Click("_bottomViewController/_worldMapButton");
            Host.Execute("wait 0.5");
            Click("Button_Stage1");
            Host.Execute("wait 0.5");
            Click("ButtonRepeatMissionReward");
            Assert.Contains($"XP x{next.rewardExp}", Notice.Detail);
            Click("_okButton");
            Host.Execute("wait 0.5");
            Assert.Equal(gold + next.rewardGold, Player.Gold.Value);
            Assert.Equal(repeat.rewardExp + next.rewardExp, Player.Exp.Value);
            Assert.False(Quests.IsRewardableStage(Stage, StageQuestType.Repeat));
            Assert.Empty(Engine.Errors);
        }

        // The final mission's detail reads the stage being fished, also after another stage was looked at on the map.
        [Fact]
        public void FinalMissionDetailShowsTheFishedStagesProgress()
        {
            var stage = BF_Table.Instance.GetTblStage(Stage);
            foreach (var chain in new[] { stage.questListScenarioFirst, stage.questListScenarioSecond, stage.questListScenarioThird })
                foreach (var id in chain)
                {
                    var quest = BF_Table.Instance.GetTblQuest(id);
                    Catch(quest.fishIdList[0], quest.fishCount);
                    Quests.SetCompleteReceiveScenarioReward(Stage, (id - Stage) / 10 - 1);
                }
            var final = BF_Table.Instance.GetTblQuest(Stage);
            Catch(final.fishIdList[0], final.fishCount);
            Assert.True(Quests.IsStartedFinal(Stage));
            Assert.Equal(final.fishCount, Quests.GetProgressStage(Stage, StageQuestType.Final));
            BF_App.Ioc.GetInstance<StageViewModel>().SetStageUnlock(12000);
            Click("_bottomViewController/_worldMapButton");
            Host.Execute("wait 0.5");
            Click("Button_Stage2");
            Host.Execute("wait 0.5");
            Assert.Equal(12000, BB_GlobalData.prevMapid);
            // on to the tackle box, and back from there to the water
            Click("_bottomViewController/_tackleBoxButton");
            Click("_bottomViewController/_backButton");
            Assert.Equal(BF_Enum.eGameUi.InGame_Ui, Nav.GetCurrentGameUi());

            Click("_questButton");
            Host.Execute("wait 0.5");
            Click("questButtonFinal");
            Host.Execute("wait 0.5");
            Assert.Equal(QuestViewModel.GetProgressText(final, final.fishCount), TextOf("questDetailCountText"));
            Assert.True(Active("questDetailButtonReward").GetComponent<UnityEngine.UI.Button>().enabled);
            Assert.Empty(Engine.Errors);
        }

        // Quest and licence completions while fishing gather in one banner; the result screen shows it once.
        [Fact]
        public void CompletionsGatherInOneBannerThatShowsThemAndGoesAway()
        {
            Catch(1101, 3);
            var licence = Quests.GetQuestRecordLicense(10000);
            for (int i = 0; i < licence.fishCount; i++) Quests.AddProgressLicense(10000, 1101);
            Assert.Null(Active("StageQuestMessage001"));

            var banner = SlidePopupViewController.Spawn();
            Assert.Equal("Popup_Slide_New001", banner.name);
            banner.Show();
            Host.Execute("wait 0.5");
            Assert.NotNull(Active("StageQuestMessage001"));
            Assert.NotNull(Active("LicenseMessage001"));

            Host.Execute("wait 4");
            Assert.Null(Active("Popup_Slide_New001"));
            Assert.Empty(Engine.Errors);
        }
    }
}
