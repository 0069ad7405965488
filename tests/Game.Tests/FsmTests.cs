using System.Linq;
using BaseFrame;
using SYSAFEN;
using UnityEngine.Headless;
using Xunit;

namespace Game.Tests
{
    /// <summary>The in-game state machine (InGame_Fsm / InGame_TutorialFsm) moved by the program's own screens.</summary>
    public class FsmTests : GameTest
    {
        static string[] Entered()
        {
            lock (UnityEngine.Debug.Lines)
                return UnityEngine.Debug.Lines.Where(x => x.StartsWith("[FSM] Enter : ")).Select(x => x.Substring(14)).ToArray();
        }

        [Fact]
        public void NewSaveRunsTheTutorialMachineThenPlayCastsFromReady()
        {
            lock (UnityEngine.Debug.Lines) UnityEngine.Debug.Lines.Clear();
            // the title signs in and opens the fishing scene; the screen starts its machine in Idle, then Ready
            Host.Execute("wait 6");
            var main = InGame_MainViewController.Current;
            Assert.IsType<InGame_TutorialFsm>(main.GetFsm());
            Assert.True(InGame_TutorialFsm.IsPlaying());
            Assert.Equal(new[] { "Idle", "Ready" }, Entered());

            // with the tutorial done, a new fish starts the plain machine in Ready; the reel button casts
            BF_DataManager.Instance.playerData.PlayStateGroup.isCompletedTutorial = true;
            main.ResetGame();
            Host.Execute("wait 1");
            Assert.IsType<InGame_Fsm>(main.GetFsm());
            Host.Execute("click _reelStartButton");
            Host.Execute("wait 0.2");

            Assert.Equal(new[] { "Idle", "Ready", "Ready", "Casting" }, Entered());
            Assert.True(main.GetFsm().IsState(InGameState.Casting));
        }
    }
}
