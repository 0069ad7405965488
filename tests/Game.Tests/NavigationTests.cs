/*
 * Tests UiNavigation by driving the headless game through the UiTest helpers: a test clicks a path
 * or sends a host command, then checks Nav's current screen, uri, depth and popup count, which
 * objects are active, and that Engine.Errors stayed empty. Changing screen from the bottom bar
 * keeps the depth at one, while opening one screen from another pushes it, and Back pops it and
 * restores the tab the screen was left on. A popup is counted apart from the screen depth and
 * takes the first Escape before the screen gets one.
 */
using BaseFrame;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>UiNavigation: screens pushed over one another, changed, gone back from, and popups over them.</summary>
    public class NavigationTests : UiTest
    {
        [Fact]
        public void ChangingScreenReplacesTheStackAndBackReturnsToTheGame()
        {
            Click("_bottomViewController/_tackleBoxButton");

            Assert.Equal(BF_Enum.eGameUi.TackleBox_Ui, Nav.GetCurrentGameUi());
            // Depth stays 1 because the bottom-bar button replaces the game screen instead of
            // pushing over it.
            Assert.Equal(1, Nav.Depth);
            Assert.Null(Active("InGame_Ui001"));
            Assert.NotNull(Active("TackleBox_List"));

            Click("_bottomViewController/_backButton");

            Assert.Equal(BF_Enum.eGameUi.InGame_Ui, Nav.GetCurrentGameUi());
            Assert.Equal(1, Nav.Depth);
            Assert.Null(Active("TackleBox_Ui001"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BackReopensTheScreenOnTheTabItWasLeftOn()
        {
            // the reel quick slot opens the tackle box on its reel tab
            Click("_reelQuickSlotViewController/_button");
            // Reading the uri here proves the quick slot chose the reel tab, not a default one.
            Assert.Equal("Reel", Nav.GetCurrentUri());
            Assert.True(IsOn("Tab_Reel"));

            Click("Tab_Rod");
            Assert.Equal("Rod", Nav.GetCurrentUri());

            Click("_settingButton");
            Assert.Equal(BF_Enum.eGameUi.Setting_Ui, Nav.GetCurrentGameUi());
            // Game, tackle box, then settings: the quick slot pushed to 2 and settings to 3, so
            // closing must land on 2.
            Assert.Equal(3, Nav.Depth);
            Assert.Null(Active("TackleBox_Ui001"));

            Click("Setting_Close");

            Assert.Equal(BF_Enum.eGameUi.TackleBox_Ui, Nav.GetCurrentGameUi());
            Assert.Equal(2, Nav.Depth);
            Assert.Null(Active("Setting_Ui001"));
            Assert.True(IsOn("Tab_Rod"));
            Assert.False(IsOn("Tab_Reel"));
            Assert.Equal("Starter Rod", TextOf("RodEquip_Item_Name_Text"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PopupOverAScreenTakesTheFirstBackAndLeavesTheScreen()
        {
            Click("_reelQuickSlotViewController/_button");
            Click("_questionReel");
            // Gives the popup time to show before its visibility and page are read.
            Host.Execute("wait 0.5");

            var help = Active("Questionmark_Ui001").GetComponent<QuestuonMark_Ui>();
            Assert.True(help.IsVisible);
            Assert.Equal(QuestuonMark_Ui.QuestionMark_Contents.Reel, help.Contents);
            Assert.NotNull(Active("Questionmark_Ui001/Pages/Reel"));
            Assert.Null(Active("Questionmark_Ui001/Pages/Rod"));
            Assert.Equal("Your reel sets how fast you reel in. Upgrade it with gold to pull harder.", TextOf("Questionmark_Ui001/Pages/Reel/Text"));
            // every help a "?" button opens has its page and its text
            foreach (var page in System.Enum.GetNames(typeof(QuestuonMark_Ui.QuestionMark_Contents)))
            {
                Assert.NotNull(help.transform.Find("Pages/" + page + "/Text"));
                // Passes only when the lookup yields text other than the key itself, so each page
                // has an entry of its own.
                Assert.NotEqual("Popup_QuestionMark_" + page, BF_Localization.Instance.GetTextPopup("Popup_QuestionMark_" + page));
            }

            Host.Execute("key Escape");
            Host.Execute("wait 0.5");

            // the popup faded out and went back to its pool; the screen stays as it was
            Assert.Null(Active("Questionmark_Ui001"));
            // Despawned, not merely hidden: the instance is back in the pool.
            Assert.False(BF_PoolManager.Instance.IsSpawned(help.transform));
            Assert.Equal(0, Nav.ContentPopupCount);
            Assert.Equal(BF_Enum.eGameUi.TackleBox_Ui, Nav.GetCurrentGameUi());
            Assert.NotNull(Active("TackleBox_Rod_Reel"));

            // the next back is the screen's own: the rod and reel page closes to the tackle list
            Host.Execute("key Escape");
            // The popup took the first Escape, so this one reaches the screen and closes only its
            // rod and reel page.
            Assert.Null(Active("TackleBox_Rod_Reel"));
            Assert.NotNull(Active("TackleBox_List"));
            Assert.Equal(BF_Enum.eGameUi.TackleBox_Ui, Nav.GetCurrentGameUi());
            Assert.Empty(Engine.Errors);
        }
    }
}
