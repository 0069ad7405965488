using System;
using System.Linq;
using BaseFrame;
using SYSAFEN;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The aquarium list and a tank, reached from the side menu.</summary>
    public class AquariumTests : UiTest
    {
        static AquariumViewModel Aquariums => BF_App.Ioc.GetInstance<AquariumViewModel>();
        static AquaInfo Tank(int index) => Aquariums.GetSortedAquariumList().First(a => a.index == index);

        /// <summary>The tank's list row: every row is "Slot(Clone)", so the host tells them apart as "Slot(Clone)#2" and on.</summary>
        static string Row(int tank) => "AquariumList_Ui001/content/Slot(Clone)#" + (Aquariums.GetSortedAquariumList().FindIndex(a => a.index == tank) + 1);

        /// <summary>Taps a button inside the list row of the tank.</summary>
        void TapInRow(int tank, string button)
        {
            Click(Row(tank) + "/" + button);
            Host.Execute("wait 0.1");
        }

        /// <summary>A kept catch, as the result screen keeps it: into the first tank with room.</summary>
        static void Keep(int fishId, int gold, FishGradeType grade = FishGradeType.A) => Aquariums.AddHaveFish(11000, 10000, fishId, 1, 30f, 1f, 0, 0, gold, grade);

        static string RowText(int tank, string label) => TextOf(Row(tank) + "/" + label);

        // a gold tank is bought from its row, then the player enters the free tank.
        [Fact]
        public void BuyATankWithGoldThenEnterTheFirstTank()
        {
            Player.AddGold(5000);
            Click("_aquariumButton");
            Assert.Equal("0/4", RowText(1, "textFishCount"));
            Assert.Equal("0/0", RowText(2, "textFishCount"));

            TapInRow(2, "notOpenObj");
            Assert.Equal("Reef Tank\n5,000 Gold", Notice.Detail);
            Click("_yesButton");

            Assert.True(Tank(2).isOpen);
            Assert.Equal(500, Player.Gold.Value);
            Assert.Equal("0/4", RowText(2, "textFishCount"));
            Assert.NotNull(Active(Row(2) + "/btnMove"));

            TapInRow(1, "btnMove");
            Assert.Equal(BF_Enum.eGameUi.Aquarium_Ui, Nav.GetCurrentGameUi());
            Assert.Same(Tank(1), Aquariums.SelectedAquaInfo);
            Assert.Equal("0/4", TextOf("Aqua_fish_count_Text"));

            // left alone for 10 s with the list closed, the menu hides and offers the window view
            Host.Execute("wait 10.5");
            Click("Button_Window_Transparency");
            Assert.NotNull(Active("Button_ShowMenu"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TooLittleDiamondsOffersTheDiamondShopAndTheQuestTankHasNoPrice()
        {
            Click("_aquariumButton");
            TapInRow(3, "notOpenObj");
            Click("_yesButton");
            Assert.Equal("Not enough diamonds. Go to the shop?", Notice.Message);
            Click("_yesButton");

            Assert.False(Tank(3).isOpen);
            Assert.Equal(BF_Enum.eGameUi.Shop_Ui, Nav.GetCurrentGameUi());
            Assert.Equal("DIAMOND", Nav.GetCurrentUri());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AddedSlotsCostTheirStepPriceUpToTheMaximum()
        {
            Player.AddGold(1000);
            Click("_aquariumButton");

            TapInRow(1, "btnAddSlotObj");
            Assert.Equal("500 Gold", Notice.Detail);
            Click("_yesButton");
            Assert.Equal(1000, Player.Gold.Value);
            Assert.Equal(4 + BF_Define.ADD_AQUARIUM_SLOT_COUNT, Tank(1).nowSlotCount);
            Assert.Equal(1, Tank(1).slotBuyCount);
            Assert.Equal($"0/{Tank(1).nowSlotCount}", RowText(1, "textFishCount"));

            // the second slot costs the second price
            TapInRow(1, "btnAddSlotObj");
            Assert.Equal("1000 Gold", Notice.Detail);
            Click("_yesButton");
            Assert.Equal(0, Player.Gold.Value);
            Assert.Empty(Engine.Errors);
        }

        // a kept fish is picked in the tank and sold for its grown value.
        [Fact]
        public void SellTheSelectedFishForItsGrownValue()
        {
            Keep(1101, 100);
            Click("_aquariumButton");
            TapInRow(1, "btnMove");
            Assert.Equal("1/4", TextOf("Aqua_fish_count_Text"));

            Click("Button_SlotOpenClose");
            Click("slot0");
            Assert.Equal("100", TextOf("Fish_price_Text"));

            // the picked fish turns with a drag on its backdrop
            var drag = Active("SelectFishBackBlind").GetComponent<EventTrigger>();
            float turn = Active("SelectFishParent").transform.rotation.eulerAngles.y;
            var pointer = new PointerEventData(EventSystem.current);
            Input.mousePosition = new Vector3(100, 100);
            drag.OnPointerDown(pointer);
            Input.mousePosition = new Vector3(160, 100);
            drag.triggers.Find(t => t.eventID == EventTriggerType.Drag).callback.Invoke(pointer);
            drag.OnPointerUp(pointer);
            Assert.NotEqual(turn, Active("SelectFishParent").transform.rotation.eulerAngles.y, 1);

            // grown in the meantime: the panel follows within a second
            var fish = Aquariums.GetFishListInAquarium(1)[0];
            fish.getTime = BF_Time.GetNowDateTime().AddSeconds(-3600);
            fish.maxGlowTime = BF_Time.GetNowDateTime().AddSeconds(-1);
            Host.Execute("wait 1.1");
            Assert.Equal("110", TextOf("Fish_price_Text"));
            Assert.Equal("MAX", TextOf("Fish_Growth_time_Text"));

            Click("Button_SellFish");
            Assert.Equal("110 Gold", Notice.Detail);
            Click("_yesButton");

            Assert.Equal(610, Player.Gold.Value);
            Assert.Empty(Aquariums.GetFishListInAquarium(1));
            Assert.Equal("0/4", TextOf("Aqua_fish_count_Text"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SellAllFullGrownSellsOnlyThoseAtTheirFullValue()
        {
            // the best and the lowest grade each show their mark, and the list goes on to the add-slot cell
            Keep(1101, 100, FishGradeType.SSS);
            Keep(1102, 200, FishGradeType.D);
            // the first fish has grown fully: worth gold x (1 + containValue)
            Aquariums.GetFishListInAquarium(1)[0].maxGlowTime = BF_Time.GetNowDateTime().AddSeconds(-1);
            Aquariums.GetFishListInAquarium(1)[0].getTime = BF_Time.GetNowDateTime().AddSeconds(-3600);
            Click("_aquariumButton");
            TapInRow(1, "btnMove");
            Click("Button_SlotOpenClose");
            Assert.NotNull(Active("slot0/normalFishSlot/FishGrade1"));
            Assert.NotNull(Active("slot1/normalFishSlot/FishGrade7"));
            Assert.NotNull(Active("slot3/emptyFishSlot"));
            Assert.NotNull(Active("slot4/addFishSlot"));

            Click("Button_SellAllMaxFish");
            Assert.Equal("110 Gold", Notice.Detail);
            Click("_yesButton");

            Assert.Equal(610, Player.Gold.Value);
            Assert.Equal(1102, Aquariums.GetFishListInAquarium(1).Single().index);

            // none left grown: the notice says so and nothing is sold
            Click("Button_SellAllMaxFish");
            Assert.Equal(BF_Enum.ePopupType.Notice1, Notice.PopupType);
            Click("_okButton");
            Assert.Single(Aquariums.GetFishListInAquarium(1));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FullTanksDropTheCatchAndAFishMovesToAnotherOpenTank()
        {
            for (int i = 0; i < 5; i++) Keep(1101, 100);
            Assert.Equal(4, Aquariums.GetAquariumFishCount(1));
            Aquariums.OpenAquarium(2);

            Click("_aquariumButton");
            TapInRow(1, "btnMove");
            Click("Button_SlotOpenClose");
            Click("slot0");
            Click("Button_MoveFish");

            // rows: tank 1 (this one, full: no move), tank 2 (open, room), then the closed tanks
            Assert.False(Active("Popup_AquariumMove/content/Slot(Clone)/btnMoveAquarium").GetComponent<Button>().interactable);
            Assert.Null(Active("Popup_AquariumMove/content/Slot(Clone)#3/btnMoveAquarium"));
            Click("Popup_AquariumMove/content/Slot(Clone)#2/btnMoveAquarium");

            Assert.Null(Active("Popup_AquariumMove"));
            Assert.Equal(3, Aquariums.GetAquariumFishCount(1));
            Assert.Equal(1, Aquariums.GetAquariumFishCount(2));
            Assert.Equal("3/4", TextOf("Aqua_fish_count_Text"));
            Assert.Empty(Engine.Errors);
        }
    }
}
