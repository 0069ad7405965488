/*
 * Exercises PlayerViewModel and InventoryViewModel on a new save. The constructor binds that save
 * with platform id "player" and takes both view models from BF_App.Ioc. The tests cover leveling
 * from tbl_user totals, the level cap, the attack bonus from capsules, gold and diamond changes,
 * and the lure stack limit. The changes show up in BF_DataManager's player data, because the view
 * model writes into the save.
 */
using BaseFrame;
using SYSAFEN;
using Xunit;

namespace Game.Tests
{
    /// <summary>The player's level, money and items, on a new save bound as the title binds it.</summary>
    public class PlayerTests : GameTest
    {
        readonly PlayerViewModel m_player;
        readonly InventoryViewModel m_inventory;

        public PlayerTests()
        {
            BindNewSave("player");
            m_player = BF_App.Ioc.GetInstance<PlayerViewModel>();
            m_inventory = BF_App.Ioc.GetInstance<InventoryViewModel>();
        }

        [Fact]
        public void ExpPastTheLevelTotalLevelsUpAndCarriesOver()
        {
            int total1 = BF_Table.Instance.GetTblUser(1).exp_total;

            // Reaching exactly the level-1 total does not level up, so AddExp returns false.
            Assert.False(m_player.AddExp(total1));
            Assert.Equal(1, m_player.Level.Value);

            // Five points past the total do level up. Exp is cumulative and stays at total1 + 5
            // instead of resetting.
            Assert.True(m_player.AddExp(5));
            Assert.Equal(2, m_player.Level.Value);
            Assert.Equal(total1 + 5, m_player.Exp.Value);
            // the view model writes straight into the save
            Assert.Equal(2, BF_DataManager.Instance.playerData.PlayerGroup.level);
        }

        [Fact]
        public void LevelStopsAtSixty()
        {
            m_player.Level.Value = 60;
            // At level 60 the level stays put, and the exp is clamped to the level-60 total.
            Assert.False(m_player.AddExp(1000000));
            Assert.Equal(60, m_player.Level.Value);
            Assert.Equal(BF_Table.Instance.GetTblUser(60).exp_total, m_player.Exp.Value);
        }

        // Big-chance hits take the attack capsule in use (tbl_item 501: +20 %), as normal hits do; an exp capsule adds none.
        [Fact]
        public void TheCapsuleAttackBonusIsTheAttackCapsuleInUse()
        {
            m_inventory.AddItem(701, 1, ItemLearningLocation.PuchaseShop);
            m_inventory.SetWearExpCapsule(701);
            m_inventory.SetUseExpCapsule(701);
            // An exp capsule worn and in use adds no attack bonus.
            Assert.Equal(0f, m_inventory.GetAttackByCapsule());

            m_inventory.AddItem(501, 1, ItemLearningLocation.PuchaseShop);
            m_inventory.SetWearAttackCapsule(501);
            m_inventory.SetUseAttackCapsule(501);
            // With attack capsule 501 worn and in use, the bonus is 0.2.
            Assert.Equal(0.2f, m_inventory.GetAttackByCapsule());
        }

        [Fact]
        public void GoldAndDiamondsChangeAndTooFewDiamondsAreRefused()
        {
            int changed = 0;
            // The handler gets signed changes: +250 and then -100 give 150. The gold of 650 means
            // the new save starts with 500.
            m_player.OnChangedGold = x => changed += x;
            m_player.AddGold(250);
            m_player.SubGold(100);
            Assert.Equal(650, m_player.Gold.Value);
            Assert.Equal(150, changed);

            m_player.AddDiamond(30);
            // The exact amount counts as enough, and one more does not.
            Assert.True(m_player.IsEnoughDiamond(30));
            Assert.False(m_player.IsEnoughDiamond(31));
            m_player.SubDiamond(30);
            // Spending all 30 leaves 0 in the save, so the new save starts with no diamonds.
            Assert.Equal(0, BF_DataManager.Instance.playerData.PlayerGroup.diamond);
        }

        [Fact]
        public void LureStackIsCappedAndUseSpendsTheEquippedLure()
        {
            int stack = BF_Table.Instance.GetTblItem(10000).stackAmount;
            // A new save holds 16 of lure 10000.
            Assert.Equal(16, m_inventory.GetItemLure(10000).itemCount);

            m_inventory.AddItemLure(10000, stack + 50, ItemLearningLocation.PuchaseShop);
            // Adding past the table's stackAmount clamps the count to the stack.
            Assert.Equal(stack, m_inventory.GetItemLure(10000).itemCount);

            // a full stack takes no more
            m_inventory.AddItemLure(10000, 1, ItemLearningLocation.PuchaseShop);
            Assert.Equal(stack, m_inventory.GetItemLure(10000).itemCount);

            // The count drops by one, so lure 10000 is the equipped lure on the new save.
            m_inventory.SubItemLureCount();
            Assert.Equal(stack - 1, m_inventory.GetItemLure(10000).itemCount);
        }
    }
}
