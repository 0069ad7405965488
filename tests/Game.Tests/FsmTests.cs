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
            Angler.EndTutorial(Host);
            Assert.IsType<InGame_Fsm>(main.GetFsm());
            Host.Execute("click _reelStartButton");
            Host.Execute("wait 0.2");

            Assert.Equal(new[] { "Idle", "Ready", "Ready", "Casting" }, Entered());
            Assert.True(main.GetFsm().IsState(InGameState.Casting));
        }

        /// <summary>The plain game (tutorial done) waiting in Ready, with the log of entered states cleared.</summary>
        void PlainGameInReady()
        {
            Host.Execute("wait 6");
            Angler.SkipTutorial(Host);
            Assert.True(Angler.In(InGameState.Ready));
            lock (UnityEngine.Debug.Lines) UnityEngine.Debug.Lines.Clear();
        }

        [Fact]
        public void ACastFightAndLandingRunTheMachineToSuccessAndTheSaleBackToReady()
        {
            PlainGameInReady();
            Angler.Catch(Host);
            Assert.Equal(new[] { "Casting", "Fighting", "Landing", "Success" }, Entered());

            Host.Execute("click _sellButton");
            Host.Execute("wait 0.3");
            Host.Execute("click _okButton");
            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 3));
            Assert.Equal(new[] { "Casting", "Fighting", "Landing", "Success", "Ready" }, Entered());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AnUnreeledFishRunsTheLineOutAndRetryCastsTheSameFishAgain()
        {
            PlainGameInReady();
            Angler.Cast(Host);
            int fish = Angler.Fish.FishId;
            // the player never reels: the fish runs the line out
            Assert.True(Angler.WaitFor(Host, InGameState.Failure, 20));
            Assert.Equal(LandingType.DistancFail, Angler.Fight.FailType);
            Assert.Equal(new[] { "Casting", "Fighting", "Landing", "Failure" }, Entered());

            // online, a reward video pays for the retry
            Angler.Tap(Host, "_retryAdButton");
            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 3));
            Assert.Equal(BF_Enum.eGameStartMode.Retry, Angler.Fight.StartMode);
            Angler.Cast(Host);

            Assert.Equal(new[] { "Casting", "Fighting", "Landing", "Failure", "Ready", "Casting", "Fighting" }, Entered());
            Assert.Equal(fish, Angler.Fish.FishId);
            lock (UnityEngine.Debug.Lines)
                Assert.Single(UnityEngine.Debug.Lines, l => l.StartsWith("[FishViewModel] pick"));
            Assert.Empty(Engine.Errors);
        }
    }
}
