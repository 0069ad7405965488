using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>The item info slide-in and the input blocker.</summary>
    public class SlidePopupTests : UiTest
    {
        // a sponsor's info button slides in its name and effect, which slides out again.
        [Fact]
        public void ASponsorsInfoButtonSlidesInItsNameAndEffect()
        {
            Click("_sponsorShipButton");
            Click("Sponsor_Cap");
            Click("SponsorItem006/Info");

            Assert.Equal("Lucky Cap", TextOf("Popup_Slide/Slide/popup_type2/Item_name_Text"));
            Assert.Equal("Lucky fish chance +6%", TextOf("Item_effect_Text"));
            Assert.Null(Active("popup_type1"));

            // in for 0.3 s, held 1.5 s, out for 0.3 s; then the next item shows
            Host.Execute("wait 2.5");
            Click("SponsorItem001/Info");
            Assert.NotEqual("Lucky Cap", TextOf("Item_name_Text"));
            Assert.Empty(Engine.Errors);
        }

        // an item in a reward list slides in its stats; a tap while it shows changes nothing.
        [Fact]
        public void AnItemsInfoShowsItsStatsAndATapWhileItShowsIsIgnored()
        {
            BF_PopupManager.Instance.OpenSlideItemInfo(500);
            Assert.Equal(BF_Localization.Instance.GetTextTblItem("tbl_item_name_500"), TextOf("Item_name_Text"));
            Assert.StartsWith(BF_Localization.Instance.GetTextCommon("Common_Title_ATK_L") + " + ", TextOf("Item_effect_Text"));

            BF_PopupManager.Instance.OpenSlideItemInfo(10001);
            Assert.Equal(BF_Localization.Instance.GetTextTblItem("tbl_item_name_500"), TextOf("Item_name_Text"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ClosingTheScreenBlockerHidesIt()
        {
            BF_PopupManager.Instance.OpenPopupScreenDontTouch();
            Assert.NotNull(Active("Popup_ScreenDontTouch"));

            BF_PopupManager.Instance.ClosePopupScreenDontTouch();

            Assert.Null(Active("Popup_ScreenDontTouch"));
            Assert.Empty(Engine.Errors);
        }
    }
}
