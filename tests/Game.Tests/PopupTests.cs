/*
 * Walks a reel upgrade that cannot be paid for. The upgrade first asks Yes / No, and Escape backs
 * out of it. A second try answered Yes gives a shop offer, and its Yes opens the gold tab of the
 * shop. Gold and the equipped reel stay as they were the whole way.
 */
using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>BF_PopupManager's notice (Popup_Notice): its buttons, the back key, and the callbacks they run.</summary>
    public class PopupTests : UiTest
    {
        [Fact]
        public void UpgradeWithTooLittleGoldAsksThenOffersTheShop()
        {
            var inventory = BF_App.Ioc.GetInstance<InventoryViewModel>();
            // The end checks gold is still 400, so neither the cancelled upgrade nor the refused
            // one spends any gold.
            Player.SubGold(100);
            // Opens the view with the reel upgrade buttons, which is still up after the Escape.
            Click("_reelQuickSlotViewController/_button");

            Click("Reel_Upgrade_Button_Buy_Slot01");
            Assert.Equal(BF_Enum.ePopupType.ItemUpgrade, Notice.PopupType);
            Assert.Equal("Starter Reel", Notice.Detail);
            // An ItemUpgrade notice has Yes and No buttons and no OK button.
            Assert.NotNull(Active("_yesButton"));
            Assert.NotNull(Active("_noButton"));
            Assert.Null(Active("_okButton"));

            // back on a Yes / No notice answers No: nothing is bought
            Host.Execute("key Escape");
            Assert.Null(Notice);
            // 200 is the reel in use, and it stays 200 through every step.
            Assert.Equal(200, inventory.GetUseReel());
            Assert.NotNull(Active("TackleBox_Rod_Reel"));

            Click("Reel_Upgrade_Button_Buy_Slot01");
            Click("_yesButton");
            // Yes does not buy anything here: the notice is replaced by a Notice2 offering the
            // shop.
            Assert.Equal(BF_Enum.ePopupType.Notice2, Notice.PopupType);
            Assert.Equal("Not enough gold. Go to the shop?", Notice.Message);

            Click("_yesButton");

            Assert.Null(Notice);
            // The shop opens on its gold page: the URI is "GOLD" and Tab_Gold is on.
            Assert.Equal(BF_Enum.eGameUi.Shop_Ui, Nav.GetCurrentGameUi());
            Assert.Equal("GOLD", Nav.GetCurrentUri());
            Assert.True(IsOn("Tab_Gold"));
            Assert.Equal(400, Player.Gold.Value);
            Assert.Equal(200, inventory.GetUseReel());
            Assert.Empty(Engine.Errors);
        }
    }
}
