using System.Linq;
using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>The level-up event, opened from the quest tank's row in the aquarium list.</summary>
    public class LevelUpEventTests : UiTest
    {
        static AquariumViewModel Aquariums => BF_App.Ioc.GetInstance<AquariumViewModel>();
        static System.Collections.Generic.List<string> OneTimeKeys => BF_DataManager.Instance.playerData.MiscGroup.oneTimeKeyList;

        /// <summary>Opens the event from tank 4 (opened by the event, so its row links there).</summary>
        void OpenEvent()
        {
            Click("_aquariumButton");
            var content = Active("AquariumList_Ui001/content").transform;
            int row = Aquariums.GetSortedAquariumList().FindIndex(a => a.index == 4) + 1;   // child 0 is the row template
            Assert.True(Engine.Click(content.GetChild(row).Find("notOpenQuestObj").gameObject));
            Host.Execute("wait 0.3");
            Assert.NotNull(Active("Reward5_1"));
        }

        // at level 5 the level-5 gold reward is claimed once, and its key is kept.
        [Fact]
        public void ALevel5RewardIsClaimedAndItsKeyIsStored()
        {
            Player.AddExp(2500);
            Assert.Equal(5, Player.Level.Value);
            OpenEvent();
            int gold = Player.Gold.Value;
            Assert.Equal("X1000", TextOf("Reward5_1/_amountText"));

            Click("Reward5_1");

            Assert.Equal(gold + 1000, Player.Gold.Value);
            // the claim refreshes the steps: the step's indicator keeps one spin
            var tween5 = Active("Tween5").transform;
            Assert.Single(DG.Tweening.DOTween.PlayingTweens(), t => t.target == tween5);
            Assert.Equal(BF_Enum.ePopupType.ItemReward1, Notice.PopupType);
            Assert.Contains(OneTimeKey.LevelUpEvent5_1.ToString(), OneTimeKeys);
            Assert.NotNull(Active("Reward5_1/_completedObj"));
            Assert.Equal(string.Empty, TextOf("Reward5_1/_amountText"));

            // claimed: a second tap gives nothing
            Click("_okButton");
            Click("Reward5_1");
            Assert.Equal(gold + 1000, Player.Gold.Value);
            Assert.Single(OneTimeKeys, k => k == OneTimeKey.LevelUpEvent5_1.ToString());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ARewardAboveThePlayersLevelIsRefused()
        {
            Assert.True(Player.Level.Value < 5);
            OpenEvent();
            int gold = Player.Gold.Value;

            Click("Reward5_1");

            Assert.Equal(gold, Player.Gold.Value);
            Assert.DoesNotContain(OneTimeKey.LevelUpEvent5_1.ToString(), OneTimeKeys);
            Assert.Null(Active("Reward5_1/_completedObj"));
            Assert.Empty(Engine.Errors);
        }
    }
}
