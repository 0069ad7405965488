using System.Linq;
using BaseFrame;
using SYSAFEN;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The cheat key panel (J35) and the dev test screens (J37) in the host's "Dev" scene.</summary>
    public class CheatTests : DevSceneTest
    {
        static PlayerViewModel Player => BF_App.Ioc.GetInstance<PlayerViewModel>();
        static int Players() => Active("BF_PoolManager").GetComponentsInChildren<BF_Player>().Length;
        static Toggle ToggleOf(string name) => Active(name).GetComponent<Toggle>();

        void EnterLevel(string text)
        {
            Host.Execute("type m_userLvIF " + text);
            Assert.Equal(text, Active("m_userLvIF").GetComponent<InputField>().text);
            Click("m_userLvBtn");
        }

        [Fact]
        public void LevelCheatSetsLevelAndExpJustBelowItsTotalAndSaves()
        {
            EnterLevel("30");
            Assert.Equal(30, Player.Level.Value);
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
            Assert.True(BF_PlayerPrefs.GetBool("USER_ATTACK", false));
            Assert.True(BF_PlayerPrefs.GetBool("FISH_RATE", false));
            Click("m_fishRateToggle");
            Assert.False(BF_PlayerPrefs.GetBool("FISH_RATE", true));

            Click("m_closeBtn");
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
            Assert.False(Interactable("Button_DespawnPlayer"));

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
            Click("Button_FadeOutBgm2");
            Host.Execute("wait 3.5");
            Assert.False(BF_Sound.Instance.IsPlaying(lobby));
            Assert.Equal(1f, BF_Sound.Instance.GetGroupVolume(lobby));
            Assert.True(Interactable("Button_PlayBgm"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ItemScreenFiltersByTypeAndBuysTheCellsItem()
        {
            Click("Button_Rod");
            var cells = Active("Item_Ui/Scroll").GetComponentsInChildren<ItemUnit>();
            var rods = BF_Table.Instance.GetTblItem().Values.Where(i => i.type == 1).ToList();
            Assert.Equal(rods.Count, cells.Length);
            Click("Item_Ui/Scroll/content/ItemUnit");
            Assert.Empty(Engine.Errors);
        }
    }
}
