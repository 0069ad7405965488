/*
 * Feeds catches, sales and gold into QuestViewModel for stage 11000 and reads back the progress,
 * reward flags and quest index of each slot. Every notification the view model raises lands in
 * m_slides, in order, so tests can count completions. Covered: a catch counts only for a quest
 * naming that fish and is capped at the goal, a claimed scenario slot moves to its next step,
 * daily quests renew when their time stamp is a day old, and the final quest opens once all three
 * scenario chains are claimed.
 */
using System.Collections.Generic;
using BaseFrame;
using SYSAFEN;
using Xunit;

namespace Game.Tests
{
    /// <summary>Stage quests as the result screen records them and the stage screen pays them (QuestViewModel).</summary>
    public class QuestTests : GameTest
    {
        /// <summary>
        /// Scenario quest ids are derived from this number, as stage + (slot+1)*10 + step.
        /// </summary>
        const int Stage = 11000;
        readonly QuestViewModel m_quest;
        readonly List<SlideNotification> m_slides = new List<SlideNotification>();

        public QuestTests()
        {
            // Binds a new save under "quest" before the view model is fetched, so every slot
            // starts at progress 0.
            BindNewSave("quest");
            m_quest = BF_App.Ioc.GetInstance<QuestViewModel>();
            // The list's Add is the callback, so each notification is appended as it is raised.
            m_quest.onNotifycation = m_slides.Add;
        }

        /// <summary>
        /// Each call records one catch with the same two values, 1f and 30f, so only the fish id
        /// and the count vary.
        /// </summary>
        void Catch(int fishId, int times = 1)
        {
            for (int i = 0; i < times; i++)
                m_quest.AddProgressByFish(Stage, fishId, 1f, 30f);
        }

        [Fact]
        public void OnlyTheFishAQuestNamesCountsAndTheGoalCapsIt()
        {
            // slot 1 wants 3 of fish 1101, slot 2 wants 3 of 1102
            var first = m_quest.GetQuestRecordStage(Stage, StageQuestType.Scenario, 0);
            Assert.Equal(new[] { 1101 }, first.fishIdList);

            // The condition holds for 1102 because slot 1 names it, even though slot 0 does not.
            Assert.True(m_quest.IsFishConditionStage(Stage, 1102, 1f, 30f));
            Catch(1102);
            // The catch goes to slot 1 alone; slot 0, which wants 1101, stays at 0.
            Assert.Equal(0, m_quest.GetProgressStage(Stage, StageQuestType.Scenario, 0));
            Assert.Equal(1, m_quest.GetProgressStage(Stage, StageQuestType.Scenario, 1));
            // A quest that is only partly done raises no notification.
            Assert.Empty(m_slides);

            // Four catches against a goal of 3 leave progress at 3. Only one StageQuestComplete is
            // raised, not one per extra catch.
            Catch(1101, 4);
            Assert.Equal(3, m_quest.GetProgressStage(Stage, StageQuestType.Scenario, 0));
            Assert.True(m_quest.IsRewardableStage(Stage, StageQuestType.Scenario, 0));
            Assert.False(m_quest.IsRewardableStage(Stage, StageQuestType.Scenario, 1));
            Assert.Equal(new[] { SlideNotification.StageQuestComplete }, m_slides);
            // a fish of another stage counts for none
            Assert.False(m_quest.IsFishConditionStage(Stage, 2101, 1f, 30f));
        }

        [Fact]
        public void ScenarioRewardIsTakenOnceAndTheChainMovesOn()
        {
            // Three catches of 1101 fill slot 0, so the claim that follows is accepted.
            Catch(1101, 3);
            m_quest.SetCompleteReceiveScenarioReward(Stage, 0);

            // the stage screen numbers the step from the id: stage + (slot+1)*10 + step
            int next = m_quest.GetQuestIndexStage(Stage, StageQuestType.Scenario, 0);
            // 11000 + (0+1)*10 + 1 = 11011, step 1 of slot 0.
            Assert.Equal(Stage + 10 + 1, next);
            Assert.False(m_quest.IsRewardableStage(Stage, StageQuestType.Scenario, 0));
            // The new step starts from zero; the earlier catches do not carry over.
            Assert.Equal(0, m_quest.GetProgressStage(Stage, StageQuestType.Scenario, 0));

            // a second claim of the same slot changes nothing
            m_quest.SetCompleteReceiveScenarioReward(Stage, 0);
            // The slot is no longer rewardable, so the index stays at 11011.
            Assert.Equal(next, m_quest.GetQuestIndexStage(Stage, StageQuestType.Scenario, 0));
        }

        // Daily quests: the day's first check sets the table's daily rows; a catch of any fish, a sale and gold move them.
        [Fact]
        public void DailyQuestsOfTheDayAreDoneAndAnnouncedThenRenewedTheNextDay()
        {
            // A reference into the player data, so changes the view model makes show up here.
            var daily = BF_DataManager.Instance.playerData.QuestGroup.dailyQuest;
            // Returns false even on this first check, yet the daily rows are set, as the next two
            // asserts show.
            Assert.False(m_quest.CheckForDailyQuestUpdate());
            Assert.Equal(QuestViewModel.DAILY_QUEST_COUNT, daily.normalQuests.Length);
            Assert.All(daily.normalQuests, s => Assert.Equal(QuestViewModel.QUEST_TYPE_DAILY, BF_Table.Instance.GetTblQuest(s.questIndex).questType));

            // Fish 2101 counts for no stage quest, but daily quests take a catch of any fish.
            Catch(2101, 3);
            m_quest.AddProgressByFunction(Stage, QuestConditionType.FuncSell);
            m_quest.AddProgressByGold(Stage, 300);
            Assert.All(daily.normalQuests, s => Assert.True(s.isReceivableReward));
            // One DailyQuestComplete per quest finished by the catches, the sale and the gold.
            Assert.Equal(new[] { SlideNotification.DailyQuestComplete, SlideNotification.DailyQuestComplete, SlideNotification.DailyQuestComplete }, m_slides);

            // a later check the same day keeps them; the next day brings fresh ones
            Assert.False(m_quest.CheckForDailyQuestUpdate());
            // Moving the stamp back one day makes the same data look a day old.
            daily.timeStamp = daily.timeStamp.AddDays(-1);
            // True means the quests were renewed; the new ones start unfinished.
            Assert.True(m_quest.CheckForDailyQuestUpdate());
            Assert.All(daily.normalQuests, s => Assert.False(s.isReceivableReward));
        }

        [Fact]
        public void FinalQuestStartsAfterTheThreeChainsAndPaysOnce()
        {
            var stage = BF_Table.Instance.GetTblStage(Stage);
            foreach (var chain in new[] { stage.questListScenarioFirst, stage.questListScenarioSecond, stage.questListScenarioThird })
            {
                foreach (var id in chain)
                {
                    // Reverses the id rule. For example, id 11021 gives (11021 - 11000) / 10 - 1 =
                    // 2 - 1 = 1, with integer division.
                    int slot = (id - Stage) / 10 - 1;
                    // Each step must be the slot's current quest before it is claimed, so the
                    // chains are walked in table order.
                    Assert.Equal(id, m_quest.GetQuestIndexStage(Stage, StageQuestType.Scenario, slot));
                    var quest = BF_Table.Instance.GetTblQuest(id);
                    Catch(quest.fishIdList[0], quest.fishCount);
                    // The final quest stays closed until the last step of every chain is claimed,
                    // including right after that step's catches.
                    Assert.False(m_quest.IsStartedFinal(Stage));
                    m_quest.SetCompleteReceiveScenarioReward(Stage, slot);
                }
            }
            Assert.True(m_quest.IsStartedFinal(Stage));

            // The final quest's row in the quest table has the stage's own id.
            Catch(BF_Table.Instance.GetTblQuest(Stage).fishIdList[0]);
            Assert.True(m_quest.IsRewardableStage(Stage, StageQuestType.Final));
            // Claiming the final reward clears its rewardable flag.
            m_quest.SetCompleteRewardFinal(Stage);
            Assert.False(m_quest.IsRewardableStage(Stage, StageQuestType.Final));
            // a later catch does not open it again
            Catch(BF_Table.Instance.GetTblQuest(Stage).fishIdList[0]);
            Assert.False(m_quest.IsRewardableStage(Stage, StageQuestType.Final));
        }
    }
}
