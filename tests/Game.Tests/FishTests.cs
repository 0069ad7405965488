using System.Linq;
using BaseFrame;
using SYSAFEN;
using Xunit;

namespace Game.Tests
{
    /// <summary>Which fish bites a cast: FishViewModel.PickFish over the stage's fish lists and rates.</summary>
    public class FishTests : GameTest
    {
        readonly FishViewModel m_fish;

        public FishTests()
        {
            BindNewSave("fish");
            m_fish = BF_App.Ioc.GetInstance<FishViewModel>();
            UnityEngine.Random.InitState(7);
        }

        /// <summary>Casts on the map as the casting screen sets them up (SetEquationParameters, then BiteFish).</summary>
        BiteFish[] Cast(int mapId, bool tournament, int times)
        {
            BB_GlobalData.curMapId = mapId;
            InGame_Equation.SetPlayer(BF_App.Ioc.GetInstance<PlayerViewModel>(), BF_App.Ioc.GetInstance<PlayStateViewModel>(),
                mapId, tournament, BF_App.Ioc.GetInstance<InventoryViewModel>());
            InGame_Equation.SetMisc(BF_App.Ioc.GetInstance<InventoryViewModel>(), BF_App.Ioc.GetInstance<StageViewModel>());
            return Enumerable.Range(0, times).Select(_ =>
            {
                m_fish.Init(false);
                m_fish.PickFish(tournament);
                Assert.Equal(m_fish.BitedFish.FishId, m_fish.FishId);
                Assert.Equal(m_fish.BitedFish.IsBoss, m_fish.IsBossFish);
                return m_fish.BitedFish;
            }).ToArray();
        }

        static void AssertPicksFromLists(tbl_stage stage, BiteFish[] picks)
        {
            var general = stage.fishListGeneral;
            foreach (var p in picks)
            {
                int expected = p.IsGeneralFish ? general[p.IndexInSchoolChild] : stage.fishListCommon[p.IndexInSchoolChild - general.Length];
                Assert.Equal(expected, p.FishId);
                Assert.Equal(p.IndexInSchoolChild < general.Length, p.IsGeneralFish);
                // the boss is the last fish of the general list
                Assert.Equal(p.IndexInSchoolChild == general.Length - 1, p.IsBoss);
            }
        }

        [Fact]
        public void StageCastsPickFromTheStageListsAtItsRates()
        {
            var stage = BF_Table.Instance.GetTblStage(11000);
            var picks = Cast(11000, false, 2000);

            AssertPicksFromLists(stage, picks);
            // rates (of 10000): the stage's one general fish, its boss, 500 plus the starting lure's favour 20; the
            // rest shared by the two common fish
            double boss = picks.Count(x => x.IsBoss) / 2000.0;
            Assert.InRange(boss, 0.03, 0.08);
            Assert.Equal(picks.Count(x => x.IsGeneralFish), picks.Count(x => x.IsBoss));
            Assert.InRange(m_fish.Level, stage.fishLevelMin, stage.fishLevelMax);
        }

        [Fact]
        public void TournamentCastsPickFromTheWorldListsWithoutBossTries()
        {
            var world = BF_Table.Instance.GetTblStage(10000);
            BF_App.Ioc.GetInstance<PlayerViewModel>().Level.Value = 10;
            var picks = Cast(10000, true, 500);

            AssertPicksFromLists(world, picks);
            Assert.All(picks, x => Assert.False(x.IsTryBoss));
            Assert.True(picks.Select(x => x.FishId).Distinct().Count() > 3);
            // the fish level comes from the world's stage the player's level reaches (level 10: the second)
            var second = BF_Table.Instance.GetTblStage(12000);
            Assert.InRange(m_fish.Level, second.fishLevelMin, second.fishLevelMax);
            Assert.Equal(0, BF_App.Ioc.GetInstance<StageViewModel>().GetNoBossCount(10000));

            // a fish in that stage's range pays as it does there, without the cut for an over-level player
            m_fish.SetAttribute(null);
            InGame_Equation.SetFish(m_fish.FishId, second.fishLevelMin);
            int exp = InGame_Equation.GetExpByCatchedFish(), gold = InGame_Equation.GetGoldByCatchedFish(0f, 0f);
            InGame_Equation.SetPlayer(BF_App.Ioc.GetInstance<PlayerViewModel>(), BF_App.Ioc.GetInstance<PlayStateViewModel>(),
                12000, false, BF_App.Ioc.GetInstance<InventoryViewModel>());
            Assert.Equal(exp, InGame_Equation.GetExpByCatchedFish());
            Assert.Equal(gold, InGame_Equation.GetGoldByCatchedFish(0f, 0f));
        }
    }
}
