using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>Sponsor gear: bought on the sponsorship screen, worn on the management screen.</summary>
    public class SponsorTests : UiTest
    {
        static InventoryViewModel Inventory => BF_App.Ioc.GetInstance<InventoryViewModel>();

        // a gold sponsor of the cap list is bought for its extra price and owned from then on.
        [Fact]
        public void GoldCapSponsorIsBoughtFromTheCapList()
        {
            lock (UnityEngine.Debug.Lines) UnityEngine.Debug.Lines.Clear();
            Player.AddGold(700);
            Click("_sponsorShipButton");
            Assert.Equal(BF_Enum.eGameUi.SponsorShip_Ui, Nav.GetCurrentGameUi());

            Click("Sponsor_Cap");
            Assert.Equal("Cap", Nav.GetCurrentUri());
            // caps raise the lucky fish chance (tbl_sponsor.luckyRateUp)
            Assert.Equal("A sponsor cap raises your lucky fish chance.", TextOf("_tipText"));
            // 802 lasts for ever: the infinity mark without the duration text
            Assert.NotNull(Active("SponsorItem002/DefaultInfinity"));
            Assert.Null(Active("SponsorItem002/Duration"));
            Assert.Equal("10", TextOf("SponsorItem001/Duration"));
            Assert.Null(Active("SponsorItem001/DefaultInfinity"));
            lock (UnityEngine.Debug.Lines) Assert.DoesNotContain(UnityEngine.Debug.Lines, l => l.StartsWith("Error: "));
            // 806 is the cap bought with gold (tbl_sponsor.extraBuyType 2)
            Assert.Equal("1,000", TextOf("SponsorItem006/BuyGold/Price"));
            Click("SponsorItem006/BuyGold");
            Click("_yesButton");

            Assert.Equal(BF_Enum.ePopupType.ItemBuyComplete, Notice.PopupType);
            Assert.Equal(200, Player.Gold.Value);
            Assert.NotNull(Inventory.GetSponsorItem(BF_Enum.eSponsorType.Cap, 806));
            // the row turns owned and shows what is left of its duration (tbl_sponsor 806: 10)
            Click("_okButton");
            Assert.Equal("10", TextOf("SponsorItem006/HoldCount"));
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

        static float AbilityAlpha => Active("Middle_Ability_Text").GetComponent<UnityEngine.CanvasGroup>().alpha;

        // an owned cap is worn from the face category, and a second tap takes it off.
        [Fact]
        public void OwnedCapIsWornAndTakenOffOnTheManagementScreen()
        {
            Inventory.AddSponsorItem(BF_Enum.eSponsorType.Cap, 802);
            Click("_managementButton");
            Assert.Equal(BF_Enum.eGameUi.Management_Ui, Nav.GetCurrentGameUi());

            Click("Main_Face");
            Host.Execute("wait 0.5");
            // the face has two slots (cap, sunglasses); nothing worn shows no bonus
            Assert.NotNull(Active("Middle_Slot1"));
            Assert.Null(Active("Middle_Slot2"));
            Assert.Equal(0f, AbilityAlpha);
            var item = Active("Sponsor_Content").transform.GetChild(0);
            Assert.False(item.Find("Use").gameObject.activeSelf);

            Click(item.name);
            Host.Execute("wait 0.5");

            Assert.Equal(802, Inventory.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Cap));
            Assert.True(item.Find("Use").gameObject.activeSelf);
            // the player puts the cap on
            Assert.Equal("SYSAFEN_Sponsor_802", Active("PlayerM001/_capPart").GetComponent<UnityEngine.Renderer>().material.mainTexture.name);
            Assert.Equal("Lucky fish chance +2%", TextOf("Middle_Ability_Text"));
            Assert.Equal(1f, AbilityAlpha);

            Click(item.name);
            Host.Execute("wait 0.5");
            Assert.True(Inventory.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Cap) <= 0);
            Assert.Null(Active("PlayerM001/_capPart"));
            Assert.Equal(0f, AbilityAlpha);
            Assert.Empty(Engine.Errors);
        }

        // The worn gear, rod and reel of the save are on the player from the start.
        [Fact]
        public void WornGearIsOnThePlayerAtTheNextStart()
        {
            Assert.Null(Active("PlayerM001/_capPart"));
            Inventory.AddSponsorItem(BF_Enum.eSponsorType.Cap, 802);
            Inventory.SetUseSponsorItem(BF_Enum.eSponsorType.Cap, 802);
            BF_DataManager.Instance.SavePlayerLocalData();

            Restart();
            Host.Execute("wait 5");

            Assert.Equal("SYSAFEN_Sponsor_802", Active("PlayerM001/_capPart").GetComponent<UnityEngine.Renderer>().material.mainTexture.name);
            Assert.Null(Active("PlayerM001/_sunglassessPart"));
            Assert.Equal("SYSAFEN_RodReel_100", Active("Rod001/RodMesh").GetComponent<UnityEngine.Renderer>().material.mainTexture.name);
            Assert.Empty(Engine.Errors);
        }

        // a badge from the save is listed, picked and worn; its attack counts in my info.
        [Fact]
        public void OwnedBadgeIsPickedAndWornOnTheManagementScreen()
        {
            Inventory.AddItemBadge(2, 1);
            Inventory.AddItemBadge(4, 1);
            Click("_managementButton");
            Assert.Equal("1", TextOf("Lv_Text"));
            int attack = int.Parse(TextOf("Atk_Text"));

            Click("Badge_Content/BadgeItem(Clone)");
            Click("Badge_Use");

            Assert.Equal(2, Inventory.BadgeIndex.Value);
            // tbl_badge 2: attack +10
            Assert.Equal(attack + 10, int.Parse(TextOf("Atk_Text")));
            Assert.False(Active("Badge_Use").GetComponent<UnityEngine.UI.Button>().interactable);

            // tbl_badge 4: line + 10 m, shown in the chosen unit as my info's line is
            Click("Badge_Content/BadgeItem(Clone)#2");
            Assert.Equal(BF_Localization.Instance.GetTextCommon("Common_Title_Line_Length_M") + " + 1000.00cm", TextOf("_badgeDetailText"));
            Assert.Empty(Engine.Errors);
        }

        // the user detail opens over the categories; its close button and Back close it again.
        [Fact]
        public void UserDetailClosesWithItsButtonAndWithBack()
        {
            Click("_managementButton");
            Click("_userDetailViewBtn");
            Host.Execute("wait 0.5");
            Assert.Null(Active("Main"));
            Assert.NotNull(Active("Detail_Blind"));

            Click("_userDetailClsoseBtn");
            Host.Execute("wait 0.5");
            Assert.NotNull(Active("Main"));
            Assert.Null(Active("Detail_Blind"));
            // the middle bar is back: a category still lists its slots
            Click("Main_Face");
            Host.Execute("wait 0.5");
            Assert.NotNull(Active("Middle_Slot1"));

            Click("_userDetailViewBtn");
            Host.Execute("wait 0.5");
            Click("_infoMoreViewBtn");
            Assert.Equal("My info", TextOf("Popup_Management/_titleText"));
            Nav.DidInputBack();
            Nav.DidInputBack();
            Host.Execute("wait 0.5");
            Assert.NotNull(Active("Main"));
            Assert.Equal(BF_Enum.eGameUi.Management_Ui, Nav.GetCurrentGameUi());
            Assert.Empty(Engine.Errors);
        }
    }
}
