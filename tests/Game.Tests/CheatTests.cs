/*
 * Tests drive the cheat panel and the dev screens of the "Dev" scene through the host's type,
 * click, wait and scene commands, then check the player view model, saved prefs, pooled players,
 * sound state and the top notice, and every test ends by asserting the engine logged no errors.
 * Small helpers read toggles, count pooled players, and enter a level by typing it and pressing
 * its button.
 */
using System.Linq;
using BaseFrame;
using SYSAFEN;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The cheat key panel and the dev test screens in the host's "Dev" scene.</summary>
    public class CheatTests : DevSceneTest
    {
        static PlayerViewModel Player => BF_App.Ioc.GetInstance<PlayerViewModel>();
        /// <summary>
        /// GetComponentsInChildren skips inactive objects by default, so a player deactivated on
        /// despawn drops out of this count.
        /// </summary>
        static int Players() => Active("BF_PoolManager").GetComponentsInChildren<BF_Player>().Length;
        static Toggle ToggleOf(string name) => Active(name).GetComponent<Toggle>();

        void EnterLevel(string text)
        {
            // The field is checked before the click so a test fails here, not later, if the typed
            // text never reached the input the button reads.
            Host.Execute("type m_userLvIF " + text);
            Assert.Equal(text, Active("m_userLvIF").GetComponent<InputField>().text);
            Click("m_userLvBtn");
        }

        [Fact]
        public void LevelCheatSetsLevelAndExpJustBelowItsTotalAndSaves()
        {
            EnterLevel("30");
            Assert.Equal(30, Player.Level.Value);
            // Level 30 puts exp at one below row 30's exp_total, e.g. a total of 5000 gives 4999.
            Assert.Equal(BF_Table.Instance.GetTblUser(30).exp_total - 1, Player.Exp.Value);
            Assert.Equal(30, BF_DataManager.Instance.playerData.PlayerGroup.level);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData("61")]
        [InlineData("0")]
        [InlineData("abc")]
        public void LevelOutsideOneToSixtyIsRefused(string text)
        {
            // The level is taken first so a refused entry can be shown to leave it unchanged; "61"
            // is above the range, "0" below it, and "abc" is not a number.
            int level = Player.Level.Value;
            EnterLevel(text);
            Assert.Equal(level, Player.Level.Value);
            Assert.Contains("1~60", BF_PopupManager.Instance.TopNotice.Message);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TogglesAreSavedAndRestoredWhenThePanelOpensAgain()
        {
            Click("m_userAttackUpToggle");
            Click("m_fishRateToggle");
            // Each default passed to GetBool is the opposite of the expected value, so a key that
            // was never written makes the assertion fail instead of passing by default.
            Assert.True(BF_PlayerPrefs.GetBool("USER_ATTACK", false));
            Assert.True(BF_PlayerPrefs.GetBool("FISH_RATE", false));
            Click("m_fishRateToggle");
            Assert.False(BF_PlayerPrefs.GetBool("FISH_RATE", true));

            Click("m_closeBtn");
            // Reloading the scene rebuilds the panel, so the toggle states seen next come from the
            // saved prefs, not from the old objects.
            Host.Execute("scene Dev");
            Assert.True(ToggleOf("m_userAttackUpToggle").isOn);
            Assert.False(ToggleOf("m_fishRateToggle").isOn);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PoolScreenSpawnsAndDespawnsThePlayerAndTogglesAFish()
        {
            int before = Players();
            Click("Button_SpawnPlayer");
            Assert.Equal(before + 1, Players());
            Click("Button_DespawnPlayer");
            Assert.Equal(before, Players());
            // With no player left to despawn, the despawn button is expected to be off.
            Assert.False(Interactable("Button_DespawnPlayer"));

            Assert.Equal("Spawn Fish1", TextOf("Text_Fish1"));
            Assert.Equal("Spawn Fish2", TextOf("Text_Fish2"));
            Click("Button_Fish1");
            Assert.Equal("Despawn Fish1", TextOf("Text_Fish1"));
            Click("Button_Fish1");
            Assert.Equal("Spawn Fish1", TextOf("Text_Fish1"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SoundScreenPlaysMutesAndFadesTheLobbyBgmToAStop()
        {
            string lobby = BF_Enum.eSound.BgmLobby.ToString();
            Click("Button_PlayBgm");
            Assert.True(BF_Sound.Instance.IsPlaying(lobby));
            Click("Button_MuteBgm");
            Assert.False(Interactable("Button_StopBgm"));
            Click("Button_MuteBgm");
            // The wait runs past the fade so the BGM has stopped; the group volume is then
            // expected back at 1, not left at the faded level.
            Click("Button_FadeOutBgm2");
            Host.Execute("wait 3.5");
            Assert.False(BF_Sound.Instance.IsPlaying(lobby));
            Assert.Equal(1f, BF_Sound.Instance.GetGroupVolume(lobby));
            Assert.True(Interactable("Button_PlayBgm"));

            // play all: the three BGMs play together, and their bus stops them
            Click("Button_PlayAllBgm");
            // The three BGM objects are looked up under BF_Sound by name to read their AudioSource
            // state directly.
            var all = new[] { "BgmTitle", "BgmLobby", "BgmInGame" }.Select(n => Active("BF_Sound/" + n)).ToList();
            Assert.All(all, bgm => Assert.True(bgm.GetComponent<AudioSource>().isPlaying));
            Click("Button_StopBusBgm");
            Assert.All(all, bgm => Assert.False(bgm.GetComponent<AudioSource>().isPlaying));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ItemScreenFiltersByTypeAndBuysTheCellsItem()
        {
            // on open it lists every item
            Assert.Equal(BF_Table.Instance.GetTblItem().Count, Active("Item_Ui/Scroll").GetComponentsInChildren<ItemUnit>().Length);
            Click("Button_Rod");
            var cells = Active("Item_Ui/Scroll").GetComponentsInChildren<ItemUnit>();
            // Rods are the table items whose type is 1, and the filtered list is expected to hold
            // exactly one cell per rod.
            var rods = BF_Table.Instance.GetTblItem().Values.Where(i => i.type == 1).ToList();
            Assert.Equal(rods.Count, cells.Length);
            Assert.True(Engine.Click(cells[0].gameObject));
            // the item bought is the notice's message; the title stays empty
            Assert.Contains("구매완료(Gold ", BF_PopupManager.Instance.TopNotice.Message);
            Assert.Equal("", BF_PopupManager.Instance.TopNotice.Title);
            Assert.Empty(Engine.Errors);
        }
    }
}
