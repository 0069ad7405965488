using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>Sponsor gear: bought on the sponsorship screen (J26), worn on the management screen (J27).</summary>
    public class SponsorTests : UiTest
    {
        static InventoryViewModel Inventory => BF_App.Ioc.GetInstance<InventoryViewModel>();

        // J26: a gold sponsor of the cap list is bought for its extra price and owned from then on.
        [Fact]
        public void GoldCapSponsorIsBoughtFromTheCapList()
        {
            Player.AddGold(700);
            Click("_sponsorShipButton");
            Assert.Equal(BF_Enum.eGameUi.SponsorShip_Ui, Nav.GetCurrentGameUi());

            Click("Sponsor_Cap");
            Assert.Equal("Cap", Nav.GetCurrentUri());
            // 806 is the cap bought with gold (tbl_sponsor.extraBuyType 2)
            Assert.Equal("1,000", TextOf("SponsorItem006/BuyGold/Price"));
            Click("SponsorItem006/BuyGold");
            Click("_yesButton");

            Assert.Equal(BF_Enum.ePopupType.ItemBuyComplete, Notice.PopupType);
            Assert.Equal(200, Player.Gold.Value);
            Assert.NotNull(Inventory.GetSponsorItem(BF_Enum.eSponsorType.Cap, 806));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CashSponsorWithoutDiamondsOffersTheDiamondShopAndBackReturnsToTheList()
        {
            Click("_sponsorShipButton");
            Click("Sponsor_Boat");
            Click("SponsorItem005/BuyDia");
            Click("_yesButton");

            Assert.Equal("Not enough diamonds. Go to the shop?", Notice.Message);
            Assert.Null(Inventory.GetSponsorItem(BF_Enum.eSponsorType.Boat, 1505));
            Click("_yesButton");
            Assert.Equal(BF_Enum.eGameUi.Shop_Ui, Nav.GetCurrentGameUi());
            Assert.Equal("DIAMOND", Nav.GetCurrentUri());

            Nav.DidInputBack();
            // the sponsor screen reopens on the list it was left on
            Assert.Equal(BF_Enum.eGameUi.SponsorShip_Ui, Nav.GetCurrentGameUi());
            Assert.NotNull(Active("SponsorItem005/BuyDia"));
            Assert.Empty(Engine.Errors);
        }

        // Owning every sponsor item: the management count reads all of the items its sources list.
        [Fact]
        public void OwningEverySponsorItemShowsTheFullCount()
        {
            foreach (var row in BF_Table.Instance.GetTblSponsor()) Inventory.AddSponsorItem(row.Key);
            Click("_managementButton");
            Host.Execute("wait 0.5");
            var count = TextOf("_sponsorAllCnt").Split('/');
            Assert.Equal(count[1], count[0]);
            Assert.Empty(Engine.Errors);
        }

        // J27: an owned cap is worn from the face category, and a second tap takes it off.
        [Fact]
        public void OwnedCapIsWornAndTakenOffOnTheManagementScreen()
        {
            Inventory.AddSponsorItem(BF_Enum.eSponsorType.Cap, 802);
            Click("_managementButton");
            Assert.Equal(BF_Enum.eGameUi.Management_Ui, Nav.GetCurrentGameUi());

            Click("Main_Face");
            Host.Execute("wait 0.5");
            var item = Active("Sponsor_Content").transform.GetChild(0);
            Assert.False(item.Find("Use").gameObject.activeSelf);

            Click(item.name);

            Assert.Equal(802, Inventory.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Cap));
            Assert.True(item.Find("Use").gameObject.activeSelf);
            // the player puts the cap on
            Assert.Equal("SYSAFEN_Sponsor_802", Active("PlayerM001/_capPart").GetComponent<UnityEngine.Renderer>().material.mainTexture.name);
            Assert.StartsWith("Lucky fish chance +", TextOf("Middle_Ability_Text"));

            Click(item.name);
            Assert.True(Inventory.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Cap) <= 0);
            Assert.Null(Active("PlayerM001/_capPart"));
            Assert.Empty(Engine.Errors);
        }
    }
}
