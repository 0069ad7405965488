/*
 * Drives the shop through clicks, with UM_InAppPurchaseManager standing in for store billing.
 * Purchases are refused unless PurchasesSucceedForTests is set. Each attempt is logged in Calls.
 * Dispose clears the flag so one test's setting cannot reach the next. The gold page sells gold
 * for diamonds and sends the player to the diamond page when too few are held.
 */
using BaseFrame;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>The shop screen (Shop_Ui, ShopViewController): diamond packs through store billing, gold packs for diamonds.</summary>
    public class ShopTests : UiTest
    {
        public override void Dispose()
        {
            // The flag is static, so it must be reset before the next test builds its screen.
            UM_InAppPurchaseManager.PurchasesSucceedForTests = false;
            base.Dispose();
        }

        [Fact]
        public void RefusedDiamondPurchaseKeepsTheDiamondsAndSaysItFailed()
        {
            Click("_topViewController/_diamondButton");
            Assert.Equal(BF_Enum.eGameUi.Shop_Ui, Nav.GetCurrentGameUi());
            Assert.True(IsOn("Tab_Diamond"));
            // prices come from the store, which has them from tbl_shop's diamond rows
            Assert.Equal("₩1,000", TextOf("Diamond_Price1"));
            Assert.Equal("₩6,000", TextOf("Diamond_Price6"));

            // Asks the store for pack 1, which is refused by default.
            Click("Diamond_Item1");

            // The latest entry in Calls is the refused purchase with its reason.
            Assert.Equal("Purchase diamond_1 failed: payment declined (unpaid)", UM_InAppPurchaseManager.Calls[UM_InAppPurchaseManager.Calls.Count - 1]);
            // the input blocker was up while the store answered, and is down again
            Assert.NotNull(Engine.Find("Popup_ScreenDontTouch", true));
            Assert.Null(Active("Popup_ScreenDontTouch"));
            Assert.Equal(BF_Enum.ePopupType.Notice1, Notice.PopupType);
            Assert.Equal("The diamond purchase failed.", Notice.Message);
            // Neither the live diamond value nor the saved data changes.
            Assert.Equal(0, Player.Diamond.Value);
            Assert.Equal(0, BF_DataManager.Instance.playerData.PlayerGroup.diamond);

            Click("_okButton");
            Assert.Null(Notice);
            // OK closes the notice and leaves the shop open.
            Assert.Equal(BF_Enum.eGameUi.Shop_Ui, Nav.GetCurrentGameUi());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PaidDiamondPackAddsItsAmountAndBonus()
        {
            // From here store purchases succeed.
            UM_InAppPurchaseManager.PurchasesSucceedForTests = true;
            Click("_topViewController/_diamondButton");

            Click("Diamond_Item3");

            // Pack 3 gives 450 plus a 30 bonus, 480 in all. The saved data and the notice text
            // carry the same total.
            Assert.Equal(450 + 30, Player.Diamond.Value);
            Assert.Equal(480, BF_DataManager.Instance.playerData.PlayerGroup.diamond);
            Assert.Equal(BF_Enum.ePopupType.ItemBuyComplete, Notice.PopupType);
            Assert.Equal("480 Diamond", Notice.Detail);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void GoldPackTakesDiamondsOrTurnsToTheDiamondPage()
        {
            Click("_topViewController/_goldButton");
            Assert.True(IsOn("Tab_Gold"));

            Click("Gold_Item1");
            Assert.Equal("1,000 Gold", Notice.Detail);
            Click("_yesButton");
            // 10 diamonds needed, none held
            Assert.Equal("Not enough diamonds. Go to the shop?", Notice.Message);
            Click("_yesButton");
            // Accepting turns to the diamond page; the gold items are hidden and the gold stays at
            // 500.
            Assert.True(IsOn("Tab_Diamond"));
            Assert.Null(Active("Gold_Item1"));
            Assert.Equal(500, Player.Gold.Value);

            // With 15 diamonds the 10-diamond pack goes through: 15 - 10 = 5 diamonds, and 500 +
            // 1000 = 1500 gold.
            Player.AddDiamond(15);
            Click("Tab_Gold");
            Click("Gold_Item1");
            Click("_yesButton");

            Assert.Equal(BF_Enum.ePopupType.ItemBuyComplete, Notice.PopupType);
            Assert.Equal(5, Player.Diamond.Value);
            Assert.Equal(1500, Player.Gold.Value);
            Assert.Empty(Engine.Errors);
        }
    }
}
