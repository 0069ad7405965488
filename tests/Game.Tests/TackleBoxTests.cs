using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>The tackle box and its ad shop.</summary>
    public class TackleBoxTests : UiTest
    {
        static InventoryViewModel Inventory => BF_App.Ioc.GetInstance<InventoryViewModel>();

        // the rod is upgraded to the next one for its gold price, and the rod in hand changes.
        [Fact]
        public void RodUpgradeTakesTheNextRodsPriceAndPutsItInHand()
        {
            Click("_rodQuickSlotViewController/_button");
            Assert.Equal("500", TextOf("RodItem_Buy_price_Text_Slot01"));
            // the rod tab shows the rod page alone
            Assert.Null(Active("ReelEquip_Item_Name_Text"));
            Assert.Null(Active("AdShop"));

            Click("Rod_Upgrade_Button_Buy_Slot01");
            Click("_yesButton");

            Assert.Equal(BF_Enum.ePopupType.ItemUpgradeComplete, Notice.PopupType);
            Assert.Equal(101, Inventory.GetUseRod());
            Assert.Equal(0, Player.Gold.Value);
            Assert.Equal(101, BF_DataManager.Instance.playerData.InventoryGroup.useRodItemIndex);
            Assert.Equal("Bronze Rod", TextOf("RodEquip_Item_Name_Text"));
            Assert.Equal("SYSAFEN_RodReel_101", Active("Rod001/RodMesh").GetComponent<UnityEngine.Renderer>().material.mainTexture.name);
            Assert.Empty(Engine.Errors);
        }

        // the ad shop opens from its button; a watched video gives the slot's reward and uses one of its views.
        [Fact]
        public void AdShopVideoGivesTheRewardAndCountsTheViewDown()
        {
            Click("_bottomViewController/_tackleBoxButton");
            Assert.Null(Active("AdShop"));
            Click("Button_AdShop");
            Assert.Null(Active("TackleBox_List"));
            Assert.Equal("3/3", TextOf("AdShop_Count3"));
            Assert.Equal("Attack Capsule X 1", TextOf("AdShop_Title3"));

            Click("AdShop_Item3");
            // the video plays, then reports watched
            Host.Execute("wait 0.5");

            // tbl_adShop row 3: one attack capsule
            Assert.Equal(1, Inventory.GetItemAttackCapsule(500).itemCount);
            Assert.Equal("2/3", TextOf("AdShop_Count3"));
            Assert.Equal(BF_Enum.ePopupType.ItemReward1, Notice.PopupType);
            Assert.Equal(2, Inventory.GetAdRewardCnt(2));

            // new tackle: the equip guide offers the tackle box
            Click("_okButton");
            Assert.Equal("You have new tackle. Open the tackle box to equip it?", Notice.Message);
            Click("_noButton");
            Click("AdShop_Close");
            Host.Execute("wait 0.3");
            Assert.NotNull(Active("TackleBox_List"));
            Assert.Equal(0f, Active("AdShop").GetComponent<UnityEngine.CanvasGroup>().alpha);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AdShopSlotWithNoViewsLeftGivesNothingUntilItsCoolTimeRefillsIt()
        {
            Click("_bottomViewController/_tackleBoxButton");
            Click("Button_AdShop");
            // row 6: one view, an hour's cool time
            Click("AdShop_Item6");
            Host.Execute("wait 0.5");
            Click("_okButton");
            Assert.Equal(1500, Player.Gold.Value);
            Assert.False(Active("AdShop_Item6").GetComponent<UnityEngine.UI.Button>().interactable);

            Inventory.SetAdRewardCnt(5, 0);
            var adShop = Active("AdShop").GetComponent<AdShopViewController>();
            adShop.ButtonAdReward(5);
            Assert.Equal(1500, Player.Gold.Value);

            // an hour later the slot has its view back
            Inventory.SetAdRewardTime(5, System.DateTime.Now.AddHours(-2));
            adShop.Show();
            Host.Execute("wait 0.3");
            Assert.Equal("1/1", TextOf("AdShop_Count6"));
            Assert.True(Active("AdShop_Item6").GetComponent<UnityEngine.UI.Button>().interactable);

            // one cool time (600 s) past with all three views used brings back one view, not three
            Inventory.SetAdRewardCnt(0, 0);
            Inventory.SetAdRewardTime(0, System.DateTime.Now.AddSeconds(-700));
            adShop.Show();
            Host.Execute("wait 0.3");
            Assert.Equal("1/3", TextOf("AdShop_Count1"));
            Assert.True(Active("AdShop_Item1").GetComponent<UnityEngine.UI.Button>().interactable);
            Assert.Empty(Engine.Errors);
        }

        // two packs of a gold lure cost twice its price and put ten lures in the box.
        [Fact]
        public void LuresBoughtForGoldThroughTheCountPopupGoToTheBox()
        {
            Click("_bottomViewController/_tackleBoxButton");
            Click("Button_LureBox");
            Click("Lure_Item10001");
            Assert.Equal("60", TextOf("buy_Lure_Item_Price_Text_Gold"));

            Click("Button_buy_Lure_Gold");
            Assert.Equal(BF_Enum.ePopupType.ItemCountBuy, Notice.PopupType);
            Click("_plusButton");
            Click("_yesButton");

            Assert.Equal(BF_Enum.ePopupType.ItemCountBuyComplete, Notice.PopupType);
            Assert.Equal(500 - 120, Player.Gold.Value);
            Assert.Equal(10, Inventory.GetLureAmount(10001));
            Assert.Equal("10", TextOf("Lure_Item10001/Count"));
            Assert.Equal("  X  10", TextOf("LureLine_Possession_Count_Text"));

            // back to the list, then on to the shop: the lure model goes back to its pool once
            lock (UnityEngine.Debug.Lines) UnityEngine.Debug.Lines.Clear();
            Click("_okButton");
            Host.Execute("key Escape");
            Click("_topViewController/_goldButton");
            Assert.Equal(BF_Enum.eGameUi.Shop_Ui, Nav.GetCurrentGameUi());
            lock (UnityEngine.Debug.Lines) Assert.DoesNotContain(UnityEngine.Debug.Lines, l => l.Contains("not spawned from a pool"));
            Assert.Empty(Engine.Errors);
        }

        // The lure box opens on the equipped lure's world, and coming back from the shop reopens that world.
        [Fact]
        public void TheLureBoxKeepsTheEquippedLuresWorldOverTheShop()
        {
            Inventory.AddItem(20001, 5, ItemLearningLocation.PuchaseShop);
            Inventory.SetUseLure(20001);
            Click("_bottomViewController/_tackleBoxButton");
            Click("Button_LureBox");
            var lures = Active("Lure_List").GetComponent<UnityEngine.UI.ScrollRect>();
            Assert.Equal("Lure_Grid_World2", lures.content.name);

            Click("_topViewController/_diamondButton");
            Assert.Equal(BF_Enum.eGameUi.Shop_Ui, Nav.GetCurrentGameUi());
            Click("_bottomViewController/_backButton");

            Assert.Equal(BF_Enum.eGameUi.TackleBox_Ui, Nav.GetCurrentGameUi());
            Assert.Equal("Lure_map2", Nav.GetCurrentUri());
            Assert.Equal("Lure_Grid_World2", Active("Lure_List").GetComponent<UnityEngine.UI.ScrollRect>().content.name);
            Assert.Empty(Engine.Errors);
        }

        // tbl_item 10001: packs of 5, at most 99 held; a pack past that is refused and costs nothing.
        [Fact]
        public void ALurePackPastTheStackAmountIsRefused()
        {
            Inventory.AddItem(10001, 95, ItemLearningLocation.PuchaseShop);
            Click("_bottomViewController/_tackleBoxButton");
            Click("Button_LureBox");
            Click("Lure_Item10001");
            Click("Button_buy_Lure_Gold");
            Click("_yesButton");

            Assert.Equal(BF_Enum.ePopupType.Notice1, Notice.PopupType);
            Assert.Equal(BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Fail_Amount_Max"), Notice.Message);
            Assert.Equal(500, Player.Gold.Value);
            Assert.Equal(95, Inventory.GetLureAmount(10001));
            Assert.Empty(Engine.Errors);
        }

        // an owned attack capsule is equipped from its cell and shows in the equipped slot.
        [Fact]
        public void AnOwnedCapsuleIsEquippedFromItsCell()
        {
            Inventory.AddItem(500, 3, ItemLearningLocation.PuchaseShop);
            Click("_bottomViewController/_tackleBoxButton");
            Click("Button_CapsuleBox");
            Assert.Equal("  X  3", TextOf("Capsule_Possession_Count_Text"));
            Assert.Null(Active("ATK_Capsule_Item_icon"));

            Click("Capsule_Item500/Buttons/Button_EnableCapsule");

            Assert.Equal(500, Inventory.GetWearAttackCapsule());
            Assert.Equal(500, BF_DataManager.Instance.playerData.InventoryGroup.wearAttackCapsuleItemIndex);
            Assert.NotNull(Active("ATK_Capsule_Item_icon"));
            Assert.Equal("3", TextOf("ATK_Capsule_Item_counter_Text"));
            Assert.NotNull(Active("Capsule_Item500/Buttons/Button_DisableCapsule"));
            Assert.Empty(Engine.Errors);
        }
    }
}
