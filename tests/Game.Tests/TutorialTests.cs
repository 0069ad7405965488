using System.Reflection;
using BaseFrame;
using Player;
using SYSAFEN;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The first-play tutorial: a new save plays it in the InGame scene until the plain game takes over.</summary>
    public class TutorialTests : UiTest
    {
        static bool DialogUp => Angler.Touchable("Tutorial_Ui001/_skipButton") && Active("Tutorial_Ui001/_skipButton").GetComponent<Button>().IsInteractable();

        /// <summary>One move of a new player: answer a popup, tap through a dialog, tap the casting bars, follow the arrow, sell the catch, else reel by the gauge.</summary>
        void Play(ref bool held)
        {
            if (Active("Popup_Notice/_okButton") != null) Click("Popup_Notice/_okButton");
            else if (Active("_oneBtn") != null) Click("_oneBtn");
            else if (DialogUp) Click("Tutorial_Ui001/_skipButton");
            else if (Active("_castingVc/_reelButtonTrigger") != null) Click("_castingVc/_reelButtonTrigger");
            else if (Active("_indicator") is GameObject arrow) Host.Execute(arrow.transform.localScale.x < 0 ? "key LeftArrow" : "key RightArrow");
            else if (Angler.In(InGameState.Success) && Active("_okButton") != null) Click("_okButton");
            else if (Angler.In(InGameState.Success) && Active("_sellButton") != null) Click("_sellButton");
            else if (Angler.In(InGameState.Fighting))
            {
                if (!held && Angler.Tension <= 0.1f) { Host.Execute("hold"); held = true; }
                else if (held && Angler.Tension >= 0.9f) { Host.Execute("release"); held = false; }
            }
            Host.Execute("wait 0.05");
        }

        // dialogs, cast, fight and landing of the fixed fish; the end is saved and the next start plays the plain game.
        [Fact]
        public void ANewPlayerPlaysTheTutorialThroughAndTheNextStartOpensThePlainGame()
        {
            Assert.IsType<InGame_TutorialFsm>(Angler.Main.GetFsm());
            Click("_reelStartButton");   // under the dialog's overlay: no player can press it
            Assert.True(Angler.In(InGameState.Ready));
            IgaworksUnityAOS.IgaworksUnityPluginAOS.Calls.Clear();
            bool held = false, noText = false;
            int fish = 0;
            var grade = FishGradeType.D;
            for (int i = 0; i < 2000 && !InGame_TutorialFsm.IsCompleted(); i++)
            {
                Play(ref held);
                if (fish == 0 && Angler.In(InGameState.Fighting)) fish = Angler.Fish.FishId;
                if (Angler.In(InGameState.Success)) grade = Angler.Fish.grade;
                // every step has its text; the tutorial's result never offers the reward video
                lock (UnityEngine.Debug.Lines) { noText |= UnityEngine.Debug.Lines.Exists(l => l.StartsWith("Warning: [Tutorial] :")); UnityEngine.Debug.Lines.Clear(); }
                Assert.Null(Active("_adRewardBtn"));
            }
            Assert.False(noText);
            Assert.True(InGame_TutorialFsm.IsCompleted(), string.Join("\n", Engine.Errors));
            Host.Execute("wait 1");

            Assert.IsNotType<InGame_TutorialFsm>(Angler.Main.GetFsm());
            Assert.False(InGame_TutorialFsm.IsPlaying());
            Assert.Null(Active("Tutorial_Ui001"));
            Assert.True(Angler.In(InGameState.Ready));
            Assert.True(BF_UiManager.Instance.baseInfo.IsVisible);
            // the fixed fish: the tutorial's own fish 1, a row of the fish table
            Assert.Equal(1, fish);
            Assert.Equal(1, BF_Table.Instance.GetTblFishInfo(fish).index);
            // its fixed weight factor, 3 times the table weight, grades SS whatever the species' size
            Assert.Equal(FishGradeType.SS, grade);
            Assert.Contains("firstTimeExperience TutoLanding", IgaworksUnityAOS.IgaworksUnityPluginAOS.Calls);
            Assert.Contains("firstTimeExperience TutoEnd", IgaworksUnityAOS.IgaworksUnityPluginAOS.Calls);
            // the completion popup points at the quests: its button opens the quest panel
            Click("Popup_TutorialReward(Clone)/uiRoot/questInfoBtn");
            Assert.Null(Active("Popup_TutorialReward(Clone)"));
            Assert.True(Active("_readyVc/_questVc").GetComponent<InGame_QuestViewController>().IsVisible);
            Assert.Contains("firstTimeExperience TutoQuest", IgaworksUnityAOS.IgaworksUnityPluginAOS.Calls);
            Assert.Empty(Engine.Errors);

            // a second start on the same data folder, as the host starts it
            Restart();
            Host.Execute("wait 5");
            Assert.Equal("InGame", SceneManager.GetActiveScene().name);
            Assert.True(BF_DataManager.Instance.playerData.PlayStateGroup.isCompletedTutorial);
            Assert.Equal("true", PlayerPrefs.GetString("isOnceApllicationQuit"));
            Assert.IsNotType<InGame_TutorialFsm>(Angler.Main.GetFsm());
            Assert.Null(Active("Tutorial_Ui001"));
            Assert.Empty(Engine.Errors);
        }

        // A tutorial cast left untapped times out: Ready again, the cast is taught again in one tutorial view.
        [Fact]
        public void ATimedOutTutorialCastGoesBackToReadyAndTeachesTheCastAgain()
        {
            string first = TextOf("Tutorial_Ui001/_message");
            for (int i = 0; i < 100 && !Angler.In(InGameState.Casting); i++) { if (DialogUp) Click("Tutorial_Ui001/_skipButton"); Host.Execute("wait 0.05"); }
            for (int i = 0; i < 20; i++) { if (DialogUp) Click("Tutorial_Ui001/_skipButton"); Host.Execute("wait 0.05"); }
            Assert.True(Angler.In(InGameState.Casting));

            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 12));
            Host.Execute("wait 0.5");
            Assert.True(DialogUp);
            Assert.Equal(first, TextOf("Tutorial_Ui001/_message"));
            Assert.Null(Active("Tutorial_Ui002"));
            Assert.False(InGame_TutorialFsm.IsCompleted());
            Assert.Empty(Engine.Errors);
        }
    }
}
