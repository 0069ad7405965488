/*
 * Buys packages from the sponsor-pack page of the hot-package popup, reached through the
 * management screen. The static UM_InAppPurchaseManager.PurchasesSucceedForTests flag decides
 * whether store billing pays. When it pays, the pack's items arrive once and the pack shows sold
 * out. When it does not, nothing is granted and the manager's call log records "unpaid". The week
 * pack is checked against the maxBuyCounts of tbl_package row 5.
 */
using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Packages: the hot-package popup the management screen opens for cash sponsors; store billing pays them.</summary>
    public class PackageTests : UiTest
    {
        static InventoryViewModel Inventory => BF_App.Ioc.GetInstance<InventoryViewModel>();

        public override void Dispose()
        {
            // The flag is static and outlives this test object, so it is cleared here for whatever
            // runs next.
            UM_InAppPurchaseManager.PurchasesSucceedForTests = false;
            base.Dispose();
        }

        /// <summary>Management, uniform category, "go": the sponsor-pack page of the hot packages.</summary>
        void OpenSponsorPacks()
        {
            Click("_managementButton");
            Click("Main_Uniform");
            Click("Go_SponsorShip");
            Host.Execute("wait 0.3");
            // The popup opens inside InGame_Ui rather than as a game UI of its own.
            Assert.Equal(BF_Enum.eGameUi.InGame_Ui, Nav.GetCurrentGameUi());
            Assert.NotNull(Active("Package_Ui001/Hot_Package"));
            Assert.True(IsOn("Tab_SponPack"));
        }

        // a paid sponsor pack gives its sponsors and diamonds once, then shows sold out.
        [Fact]
        public void PaidSponsorPackGivesItsItemsOnceAndIsSoldOut()
        {
            UM_InAppPurchaseManager.PurchasesSucceedForTests = true;
            OpenSponsorPacks();
            Assert.Null(Active("SponPack_Soldout1"));

            Click("SponPack_Buy1");

            // tbl_package row 2: sponsors 805, 905, 1005 and 50 diamonds
            Assert.Equal(50, Player.Diamond.Value);
            Assert.NotNull(Inventory.GetSponsorItem(BF_Enum.eSponsorType.Cap, 805));
            Assert.NotNull(Inventory.GetSponsorItem(BF_Enum.eSponsorType.TShirtFront, 1005));
            Assert.True(Player.IsPurchaseSponPack1());
            Assert.NotNull(Active("SponPack_Soldout1"));
            Assert.False(Active("SponPack_Buy1").GetComponent<Button>().interactable);
            // Only the "Notice" prefix of the popup type's name is checked, so any notice variant
            // passes.
            Assert.Equal("Notice", Notice.PopupType.ToString().Substring(0, 6));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void UnpaidPackGivesNothingAndSaysSo()
        {
            OpenSponsorPacks();

            Click("SponPack_Buy1");

            // The last entry in the manager's call log belongs to this purchase.
            Assert.Contains("unpaid", UM_InAppPurchaseManager.Calls[UM_InAppPurchaseManager.Calls.Count - 1]);
            // The new save starts with no diamonds, and a refused purchase leaves it that way.
            Assert.Equal(0, Player.Diamond.Value);
            Assert.Null(Inventory.GetSponsorItem(BF_Enum.eSponsorType.Cap, 805));
            Assert.False(Player.IsPurchaseSponPack1());
            Assert.True(Active("SponPack_Buy1").GetComponent<Button>().interactable);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WeekPackStopsAtItsWeeklyMaximum()
        {
            UM_InAppPurchaseManager.PurchasesSucceedForTests = true;
            OpenSponsorPacks();
            Click("Tab_WeekPack");
            int max = BF_Table.Instance.GetTblPackage(5).maxBuyCounts;
            // Each call adds one to the weekly count, so it ends at max - 1. For example, max 3
            // gives two calls and a count of 2, and the buy below makes 3.
            for (int i = 1; i < max; i++) Player.SetPuchaseWeekCount(1);

            Click("WeekPack_Buy1");
            Assert.Equal(max, Player.GetPuchaseWeekCount());
            Assert.True(Player.IsPuchaseWeekPack());
            // Once the weekly maximum is reached, the page's WeekPack_Buy3 button is disabled.
            Assert.False(Active("WeekPack_Buy3").GetComponent<Button>().interactable);
            Assert.Empty(Engine.Errors);
        }
    }
}
