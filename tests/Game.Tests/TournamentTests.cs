using System;
using System.Collections.Generic;
using BaseFrame;
using SYSAFEN;
using Xunit;
using State = BaseFrame.BF_Enum.eTournameState;

namespace Game.Tests
{
    /// <summary>The world tournament's state on the clock (TournamentViewModel over TournamentGroupExtension).</summary>
    public class TournamentTests : GameTest
    {
        readonly TournamentViewModel m_tournament;
        readonly TournamentGroup m_group;

        public TournamentTests()
        {
            BindNewSave("cup");
            m_tournament = BF_App.Ioc.GetInstance<TournamentViewModel>();
            m_tournament.SelectTournament(10000);
            m_group = BF_DataManager.Instance.playerData.TournamentGroup.tournamentDict[10000];
        }

        /// <summary>Moves the stored finish times back, as if that much time had passed.</summary>
        void Pass(double seconds)
        {
            m_group.Tournament.PreparingFinishTime = m_group.Tournament.PreparingFinishTime.AddSeconds(-seconds);
            m_group.Tournament.ProgressFinishTime = m_group.Tournament.ProgressFinishTime.AddSeconds(-seconds);
        }

        [Fact]
        public void OpenWorldPreparesThenRunsThenPreparesTheNextRule()
        {
            // the world's first stage is open on a new save
            Assert.Equal(State.Locked, m_tournament.GetState());
            Assert.True(m_tournament.CheckState());
            Assert.Equal(State.Preparing, m_tournament.GetState());
            var rule = BF_Table.Instance.GetTblTournamentRule(10000);
            Assert.InRange((m_group.Tournament.PreparingFinishTime - BF_Time.GetNowDateTime(false)).TotalSeconds, rule.tournamentReadyTime - 5, rule.tournamentReadyTime);
            Assert.Equal(20, m_tournament.GetRankRecordItems().Count);

            Assert.False(m_tournament.CheckState());
            Pass(rule.tournamentReadyTime);
            Assert.True(m_tournament.CheckState());
            Assert.Equal(State.InProgress, m_tournament.GetState());

            m_tournament.JoinTournament();
            BB_GlobalData.curMapId = 10000;
            Assert.True(m_tournament.IsPlaying());
            m_tournament.Challenge();

            // the rivals score with the clock while it runs, with no catch of the player's
            Assert.All(m_tournament.GetRankRecordItems(), x => Assert.Equal(0f, x.RecordValue));
            Pass(rule.tournamentPlayTime / 2);
            m_tournament.CheckState();
            Assert.Contains(m_tournament.GetRankRecordItems(), x => !x.IsPlayer && x.RecordValue > 0);

            // 30 s past the end: the next tournament of the world prepares, 30 s shorter
            Pass(rule.tournamentPlayTime / 2 + 30);
            Assert.True(m_tournament.CheckState());
            Assert.Equal(State.Preparing, m_tournament.GetState());
            Assert.Equal(10001, m_group.Tournament.Index);
            double left = (m_group.Tournament.PreparingFinishTime - BF_Time.GetNowDateTime(false)).TotalSeconds;
            Assert.InRange(left, BF_Table.Instance.GetTblTournamentRule(10001).tournamentReadyTime - 35, BF_Table.Instance.GetTblTournamentRule(10001).tournamentReadyTime - 25);
            // the joined one is kept with its reward
            Assert.True(m_tournament.IsRewardable());
            Assert.Equal(10000, m_group.LastTournament.Index);
            // ranked at its end: the player, who caught nothing, is not first
            Assert.NotEqual(1, TournamentViewModel.GetPlayerRankRecord(m_tournament.GetLastRankRecordItems()).Rank);
        }

        [Fact]
        public void OverdueRoundsRunTheNextRuleAtOnceCyclingThroughEight()
        {
            m_tournament.CheckState();
            var seen = new List<int>();
            for (int round = 0; round < 9; round++)
            {
                // more than a whole preparing phase overdue: the next tournament is running at once
                Pass(7200);
                Assert.True(m_tournament.CheckState());
                Assert.Equal(State.InProgress, m_tournament.GetState());
                seen.Add(m_group.Tournament.Index);
                Assert.False(string.IsNullOrEmpty(m_tournament.GetTitle()));
                Assert.False(string.IsNullOrEmpty(m_tournament.GetExplain()));
            }
            Assert.Equal(new[] { 10000, 10001, 10002, 10003, 10004, 10005, 10006, 10007, 10000 }, seen);
        }
    }
}
