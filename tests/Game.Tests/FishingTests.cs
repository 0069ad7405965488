using System;
using System.Linq;
using BaseFrame;
using Player;
using SYSAFEN;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>What a player does at the water: cast, tap the lure-action bars, work the reel by the tension gauge.</summary>
    public static class Angler
    {
        public static InGame_MainViewController Main => InGame_MainViewController.Current;
        public static FishViewModel Fish => BF_App.Ioc.GetInstance<FishViewModel>();
        public static FightingViewModel Fight => BF_App.Ioc.GetInstance<FightingViewModel>();

        public static bool In(InGameState state) => Main.GetFsm().IsState(state);

        /// <summary>The tutorial done as its last step ends it: its view goes back to the pool, a new fish starts the plain machine in Ready.</summary>
        public static void EndTutorial(Host host)
        {
            BF_DataManager.Instance.playerData.PlayStateGroup.isCompletedTutorial = true;
            BF_PoolManager.Instance.DespawnUi(UnityEngine.Object.FindObjectOfType<InGame_TutorialViewController>().transform);
            Main.ResetGame();
            host.Execute("wait 1");
        }

        /// <summary>The tutorial done, with the player on level 2, so one catch's exp cannot bring a level-up popup into the result.</summary>
        public static void SkipTutorial(Host host)
        {
            BF_App.Ioc.GetInstance<PlayerViewModel>().AddExp(BF_Table.Instance.GetTblUser(1).exp_total + 1);
            EndTutorial(host);
        }

        /// <summary>Waits in small steps, at most `seconds`, until the machine is in the state.</summary>
        public static bool WaitFor(Host host, InGameState state, float seconds)
        {
            for (float t = 0; t < seconds && !In(state); t += 0.1f) host.Execute("wait 0.1");
            return In(state);
        }

        /// <summary>Whether the object is on screen where a player could touch it.</summary>
        public static bool Touchable(string nameOrPath) => Engine.Find(nameOrPath, false) is GameObject go && Engine.Untouchable(go) == null;

        /// <summary>Waits until the object is on screen where a player could touch it, then taps it.</summary>
        public static void Tap(Host host, string nameOrPath, float seconds = 10)
        {
            for (float t = 0; t < seconds && !Touchable(nameOrPath); t += 0.1f) host.Execute("wait 0.1");
            Assert.True(Touchable(nameOrPath), nameOrPath + " never showed");
            host.Execute("click " + nameOrPath);
        }

        /// <summary>Taps the reel button, then each lure-action bar while its pin runs, until a fish bites.</summary>
        public static void Cast(Host host)
        {
            Tap(host, "_reelStartButton");
            for (int i = 0; i < 150 && !In(InGameState.Fighting); i++)
            {
                if (Engine.Find("_castingVc/_reelButtonTrigger", false) != null)
                    host.Execute("click _castingVc/_reelButtonTrigger");
                host.Execute("wait 0.1");
            }
            Assert.True(In(InGameState.Fighting));
        }

        public static float Tension => Engine.Find("_tensionBarGauge", false).GetComponent<Image>().fillAmount;

        /// <summary>Works the reel by the gauge: holds until the tension is high, lets go until it is low.</summary>
        public static void Reel(Host host, float low = 0.1f, float high = 0.9f)
        {
            host.Execute("hold");
            bool held = true;
            for (int i = 0; i < 1200 && In(InGameState.Fighting); i++)
            {
                if (held && Tension >= high) { host.Execute("release"); held = false; }
                else if (!held && Tension <= low) { host.Execute("hold"); held = true; }
                else host.Execute("wait 0.05");
            }
            if (held) host.Execute("release");
        }

        /// <summary>Cast, fight and land a fish; the result screen's choices are on screen.</summary>
        public static void Catch(Host host)
        {
            Cast(host);
            Reel(host);
            Assert.True(WaitFor(host, InGameState.Success, 10), $"fish {Fish.FishId} Lv{Fish.Level} hp {Fish.Hp}: {Fight.LandingType} " + string.Join("|", Engine.Errors));
            Assert.Equal(LandingType.Success, Fight.LandingType);
            for (int i = 0; i < 100 && !Touchable("_sellButton"); i++) host.Execute("wait 0.1");
        }
    }

    /// <summary>The fishing itself: ready, cast and bite, fight, landing, the catch's result, the lost fish.</summary>
    public class FishingTests : UiTest
    {
        const int Stage = 11000;

        public FishingTests()
        {
            Angler.SkipTutorial(Host);
            // a player past the first lost fish (its free continue and guide are used up)
            Player.SetInvalidOneTimeKey(OneTimeKey.TutorialFailCompleted);
        }

        static PlayerBundleV2 Save => BF_DataManager.Instance.playerData;
        static InventoryViewModel Inventory => BF_App.Ioc.GetInstance<InventoryViewModel>();
        static FishShoalController Shoal => InGameSceneController.Ioc.GetInstance<FishShoalController>();

        // Ready shows the hub with the stage's repeat quest; the reel button hides the hub and casts.
        [Fact]
        public void ReadyShowsTheHubAndTheRepeatQuestAndTheReelButtonCasts()
        {
            var quests = BF_App.Ioc.GetInstance<QuestViewModel>();
            Assert.True(Angler.In(InGameState.Ready));
            Assert.True(BF_UiManager.Instance.baseInfo.IsVisible);
            Assert.Equal(QuestViewModel.GetQuestLocalization(quests.GetQuestRecordStage(Stage, StageQuestType.Repeat)), TextOf("_repeatQuestTitleText"));
            // each item slot is its own button and opens its page of the tackle box (no capsule worn: the slot is empty)
            Assert.Null(Active("_capsule1Slot/ItemObject"));
            foreach (var (slot, page) in new[] { ("_lineSlot", TackleBox_Ui.URI.Line), ("_capsule1Slot", TackleBox_Ui.URI.Capsule) })
            {
                Click("_itemEquipSlotVc/" + slot + "/ItemButton");
                Assert.Equal(page.ToString(), Nav.GetCurrentUri());
                Host.Execute("key Escape");
                Host.Execute("key Escape");
                Assert.Equal(BF_Enum.eGameUi.InGame_Ui, Nav.GetCurrentGameUi());
            }
            Host.Execute("wait 0.3");

            Click("_reelStartButton");
            Host.Execute("wait 0.2");
            Assert.True(Angler.In(InGameState.Casting));
            Assert.False(BF_UiManager.Instance.baseInfo.IsVisible);
            Click("_aquariumButton");   // on the hidden overlay (alpha 0): no player can press it
            Assert.Equal(BF_Enum.eGameUi.InGame_Ui, Nav.GetCurrentGameUi());
            Assert.Empty(Engine.Errors);
        }

        // with the line or the lure used up, the reel tap opens the tackle box on that page instead of casting.
        [Fact]
        public void WithNoLineOrLureLeftTheReelTapOpensTheTackleBoxOnThatPage()
        {
            int lure = Inventory.GetLureAmount(Inventory.GetUseLure());
            while (Inventory.GetLineAmount(Inventory.GetUseLine()) > 0) Inventory.SubItemLineCount();

            Click("_reelStartButton");
            Host.Execute("wait 0.3");

            Assert.Equal(BF_Enum.eGameUi.TackleBox_Ui, Nav.GetCurrentGameUi());
            Assert.Equal(TackleBox_Ui.URI.Line.ToString(), Nav.GetCurrentUri());
            Assert.NotNull(Active("Line_List"));
            Assert.Null(Active("Lure_List"));
            // the game screen is off under the tackle box; back out of it, the fish waits in Ready, not cast
            Host.Execute("key Escape");
            Host.Execute("key Escape");
            Assert.Equal(BF_Enum.eGameUi.InGame_Ui, Nav.GetCurrentGameUi());
            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 2));
            Assert.Equal(lure, Inventory.GetLureAmount(Inventory.GetUseLure()));

            // no lure left: the lure page opens, and again on the next tap (its other worlds' grids are hidden then)
            while (Inventory.GetLureAmount(Inventory.GetUseLure()) > 0) Inventory.SubItemLureCount();
            for (int tap = 0; tap < 2; tap++)
            {
                Click("_reelStartButton");
                Host.Execute("wait 0.3");
                Assert.Equal(TackleBox_Ui.URI.Lure_map1.ToString(), Nav.GetCurrentUri());
                Assert.NotNull(Active("Lure_List"));
                Host.Execute("key Escape");
                Host.Execute("key Escape");
                Assert.True(Angler.WaitFor(Host, InGameState.Ready, 2));
            }
            Assert.Empty(Engine.Errors);
        }

        // a tap a bar scores the lure action; the bite hooks the picked fish of the shoal and uses up one lure and one line.
        [Fact]
        public void CastingScoresEachBarAndTheBiteHooksTheShoalsFishAndUsesUpLureAndLine()
        {
            int lure = Inventory.GetLureAmount(Inventory.GetUseLure()), line = Inventory.GetLineAmount(Inventory.GetUseLine());
            Assert.Equal(BF_Table.Instance.GetTblStage(Stage).fishListGeneral.Length + BF_Table.Instance.GetTblStage(Stage).fishListCommon.Length,
                Shoal.Fishes.Count(f => f != null));

            // each bar's pin sweeps across it: tapped over the zone's centre, every bar scores Perfect
            Click("_reelStartButton");
            for (int i = 0; i < 600 && !Angler.In(InGameState.Fighting); i++)
            {
                var pin = Enumerable.Range(0, 3).Select(b => Active($"_castingVc/_castingBarVcs{b}/_pinTween")).FirstOrDefault(x => x != null);
                if (pin != null && Active("_castingVc/_reelButtonTrigger") != null
                    && Math.Abs(pin.transform.localPosition.x - pin.transform.parent.Find("_zoneObject").localPosition.x) < 15)
                    Click("_castingVc/_reelButtonTrigger");
                Host.Execute("wait 0.03");
            }
            Assert.True(Angler.In(InGameState.Fighting));

            Assert.Equal(Enumerable.Repeat(BF_Enum.eCastingDecision.Perfect, Inventory.GetUseLureRecord().lureActionCount), BB_GlobalData.curInGameLureAction);
            Assert.Same(Shoal.Fishes[Angler.Fish.BitedFish.IndexInSchoolChild], Shoal.GetBiteFish());
            Assert.Contains(Angler.Fish.FishId, BF_Table.Instance.GetTblStage(Stage).fishListGeneral.Concat(BF_Table.Instance.GetTblStage(Stage).fishListCommon));
            Assert.Equal(lure - 1, Inventory.GetLureAmount(Inventory.GetUseLure()));
            Assert.Equal(line - 1, Inventory.GetLineAmount(Inventory.GetUseLine()));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CastingWithoutATapTimesOutBackToReadyAndKeepsTheLure()
        {
            int lure = Inventory.GetLureAmount(Inventory.GetUseLure());
            Click("_reelStartButton");
            Host.Execute("wait 3");
            Assert.True(Angler.In(InGameState.Casting));

            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 12));
            Assert.Equal(lure, Inventory.GetLureAmount(Inventory.GetUseLure()));
            Assert.Empty(Engine.Errors);
        }

        // the reel held down too long: the tension stays at the top and the line breaks.
        [Fact]
        public void HoldingTheReelTooLongBreaksTheLine()
        {
            // the long line puts the fish far out, so holding cannot bring it in before the line breaks
            Inventory.AddItem(402, 1, ItemLearningLocation.PuchaseShop);
            Inventory.SetUseLine(402);
            Angler.Cast(Host);
            Host.Execute("hold");
            Assert.True(Angler.WaitFor(Host, InGameState.Failure, 20));
            Host.Execute("release");

            Assert.Equal(LandingType.HighTentionFail, Angler.Fight.FailType);
            Assert.True(Angler.Fish.Hp > 0);
            var comment = Angler.Fish.GetNormalizedHp() <= 0.3f ? "Ingame_Fighting_Fail_2" : "Ingame_Fighting_Fail_7";
            Assert.Equal(BF_Localization.Instance.GetTextIngame(comment), TextOf("_FailCommentDetailText"));
            Assert.Empty(Engine.Errors);
        }

        // reeling by the gauge wears the fish down and brings it in; the landing lifts it to the player.
        [Fact]
        public void ReelingByTheGaugeWearsTheFishDownAndTheLandingLiftsItToThePlayer()
        {
            Angler.Cast(Host);
            // the fish starts half way out on the line
            Assert.Equal(Angler.Fight.FightingLineRange * FightingViewModel.START_DISTANCE_RATE, BB_GlobalData.fishUiDistance);
            // a big-chance gain fills its bar at once, and the trailing bar catches up after its one-second hold
            InGameSceneController.Ioc.GetInstance<InGame_EventSystem>().BigChanceEventVm.IncreaseScore(10);
            Host.Execute("wait 1.6");
            float gauge1 = Active("_bigChanceBarGauge1").GetComponent<Image>().fillAmount;
            Assert.True(gauge1 > 0f);
            Assert.Equal(gauge1, Active("_bigChanceBarGauge2").GetComponent<Image>().fillAmount);

            Angler.Reel(Host);
            Assert.True(Angler.WaitFor(Host, InGameState.Success, 10));

            Assert.Equal(0f, Angler.Fight.FishDistance);
            Assert.True(Angler.Fish.GetNormalizedHp() < 1f);
            Assert.Same(BF_Player.Instance.lipRoot.transform, Shoal.GetBiteFish().transform.parent);
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Engine.Errors);
        }

        // a fish landed while the big chance's ball is in the zone ends the trigger with the fight.
        [Fact]
        public void AFishLandedDuringTheBigChanceEndsItsTriggerWithTheFight()
        {
            var events = InGameSceneController.Ioc.GetInstance<InGame_EventSystem>();
            Angler.Cast(Host);
            var trigger = Active("_fightingVc/_bigChanceEventVc").GetComponent<BigChanceEventViewController>().GetEventTrigger();
            // a full gauge starts the big chance; its ball falls into the zone after a second
            events.BigChanceEventVm.IncreaseScore(BigChanceEventViewModel.MAX_SCORE);
            Host.Execute("wait 1.2");
            Assert.True(trigger.IsInZone);

            // pulled in at once, as the tutorial lands its fish
            Angler.Main.FightingVc.GetDistanceViewController().UpdateDistance(-BB_GlobalData.fishUiDistance * 2);
            Assert.True(Angler.WaitFor(Host, InGameState.Success, 5));
            Assert.False(trigger.IsRunning);
            Assert.False(events.BigChanceEventVm.IsActiveSkill);
            Assert.Empty(Engine.Errors);
        }

        // selling pays the shown gold and exp, counts the sale and advances the stage quest that names the fish.
        [Fact]
        public void SellingPaysTheShownGoldAndExpAndAdvancesTheQuestThatNamesTheFish()
        {
            var quests = BF_App.Ioc.GetInstance<QuestViewModel>();
            int gold = Player.Gold.Value, exp = Player.Exp.Value;
            Angler.Catch(Host);
            int fish = Angler.Fish.FishId;
            int shownGold = int.Parse(TextOf("_coinInfoText")), shownExp = int.Parse(TextOf("_expInfoText"));
            Assert.True(shownGold > 0 && shownExp > 0);
            Assert.NotNull(BF_App.Ioc.GetInstance<FishArchiveViewModel>().GetArchiveFish(fish, Stage));
            Assert.Equal(Angler.Fish.IsLuckyFish, Active("_luckeyButton") != null);

            Click("_sellButton");
            Host.Execute("wait 0.3");
            Click("_okButton");
            // chosen once: keep, sell and release are out of reach, so the catch is paid once
            Assert.Null(Active("_sellButton"));
            Assert.Null(Active("_containButton"));
            Assert.Null(Active("_releaseButton"));
            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 3));

            Assert.Equal(gold + shownGold, Player.Gold.Value);
            Assert.Equal(exp + shownExp, Player.Exp.Value);
            Assert.Equal(1, BF_App.Ioc.GetInstance<StageViewModel>().GetSellCount(Stage));
            for (int slot = 0; slot < 3; slot++)
            {
                bool named = quests.GetQuestRecordStage(Stage, StageQuestType.Scenario, slot).fishIdList.Contains(fish);
                Assert.Equal(named ? 1 : 0, quests.GetProgressStage(Stage, StageQuestType.Scenario, slot));
            }
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ReleasingCountsTheReleaseAndPaysExpWithTheReleaseBonusButNoGold()
        {
            int gold = Player.Gold.Value, exp = Player.Exp.Value;
            Angler.Catch(Host);
            int bonusExp = InGame_Equation.GetExpByCatchedFish(0.5f);
            Assert.True(bonusExp > int.Parse(TextOf("_expInfoText")), bonusExp + " " + TextOf("_expInfoText") + " " + InGame_Equation.GetExpByCatchedFish());

            Click("_releaseButton");
            Host.Execute("wait 0.3");
            Assert.Equal("Release this fish? You get 50% more exp, but no gold.", TextOf("_messageText"));
            Click("_okButton");
            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 3));

            Assert.Equal(gold, Player.Gold.Value);
            Assert.Equal(exp + bonusExp, Player.Exp.Value);
            Assert.Equal(1, BF_App.Ioc.GetInstance<StageViewModel>().GetReleaseCount(Stage));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void KeepingPutsTheFishInTheAquarium()
        {
            Angler.Catch(Host);
            int fish = Angler.Fish.FishId;

            Click("_containButton");
            Assert.Null(Active("_containButton"));
            Host.Execute("wait 0.3");
            Click("_okButton");
            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 3));

            var kept = Save.ArchiveGroup.haveFishList.Single();
            Assert.Equal(fish, kept.index);
            Assert.Equal(Stage, kept.stageIndex);
            Assert.Empty(Engine.Errors);
        }

        // a lucky fish's result offers its box once: the tap pays one reward and the box is gone.
        [Fact]
        public void ALuckyFishsBoxPaysOneRewardAndIsGone()
        {
            Angler.Cast(Host);
            typeof(FishViewModel).GetProperty("IsLuckyFish").SetValue(Angler.Fish, true);
            Angler.Reel(Host);
            Assert.True(Angler.WaitFor(Host, InGameState.Success, 10));
            // before the result's roll, neither the box nor the video offer can be tapped
            Assert.Null(Active("_luckeyButton"));
            Assert.Null(Active("_adRewardBtn"));
            Angler.Tap(Host, "_luckeyButton");
            Host.Execute("wait 0.3");
            Assert.Equal(BF_Enum.ePopupType.ItemReward1, Notice.PopupType);
            Click("_okButton");
            Assert.Null(Active("_luckeyButton"));
            Assert.Empty(Engine.Errors);
        }

        // a slack line loses the fish; offline the retry costs the fish's retry price in gold and casts it again.
        [Fact]
        public void OfflineRetryCostsGoldAndCastsTheSameFishAgain()
        {
            Angler.Cast(Host);
            int fish = Angler.Fish.FishId, level = Angler.Fish.Level;
            Environment.SetEnvironmentVariable("UNITY_NETWORK", "none");
            try
            {
                Assert.True(Angler.WaitFor(Host, InGameState.Failure, 20));
                // never reeled, the fish ran the line out
                Assert.Equal(LandingType.DistancFail, Angler.Fight.FailType);
                int price = BF_Table.Instance.GetTblFishStatus(BF_Table.Instance.GetTblFishInfo(fish).statusType + level).retryCost;
                Assert.Equal(price.ToString(), TextOf("_retryPriceText"));
                int gold = Player.Gold.Value;

                Angler.Tap(Host, "_retryButton");
                Host.Execute("wait 0.3");
                Click("_yesButton");
                Assert.True(Angler.WaitFor(Host, InGameState.Ready, 3));
                Assert.Equal(gold - price, Player.Gold.Value);
            }
            finally { Environment.SetEnvironmentVariable("UNITY_NETWORK", null); }

            Angler.Cast(Host);
            Assert.Equal(fish, Angler.Fish.FishId);
            Assert.Equal(level, Angler.Fish.Level);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ContinueCostsDiamondsAndTheFightGoesOnWithTheSameFish()
        {
            Player.AddDiamond(50);
            Angler.Cast(Host);
            int fish = Angler.Fish.FishId;
            Assert.True(Angler.WaitFor(Host, InGameState.Failure, 20));
            var costs = BF_Table.Instance.GetTblFishInfo(fish).continueCost;
            Assert.Equal(costs[0].ToString(), TextOf("_continuePriceText"));

            Angler.Tap(Host, "_continueButton");
            Host.Execute("wait 0.3");
            Click("_yesButton");
            Assert.True(Angler.WaitFor(Host, InGameState.Fighting, 5));
            Assert.Equal(50 - costs[0], Player.Diamond.Value);
            Assert.Equal(fish, Angler.Fish.FishId);

            // the continued fish landed and sold, the next fish's failure offers all its continues again
            Angler.Reel(Host);
            Assert.True(Angler.WaitFor(Host, InGameState.Success, 10));
            Angler.Tap(Host, "_sellButton", 15);
            Angler.Tap(Host, "_okButton");
            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 3));
            Angler.Cast(Host);
            Assert.True(Angler.WaitFor(Host, InGameState.Failure, 20));
            costs = BF_Table.Instance.GetTblFishInfo(Angler.Fish.FishId).continueCost;
            Assert.Equal(costs[0].ToString(), TextOf("_continuePriceText"));
            Assert.Equal(string.Format(BF_Localization.Instance.GetTextPopup("Popup_Continue_Counts"), costs.Length), TextOf("_continueCountText"));
            Assert.Empty(Engine.Errors);
        }

        // Every continue used: the next losses of that fish, a retry's included, offer none.
        [Fact]
        public void AfterTheLastContinueNoneIsOfferedAgain()
        {
            Player.AddDiamond(35);
            Angler.Cast(Host);
            var costs = BF_Table.Instance.GetTblFishInfo(Angler.Fish.FishId).continueCost;
            foreach (int cost in costs)
            {
                Assert.True(Angler.WaitFor(Host, InGameState.Failure, 20));
                Assert.Equal(cost.ToString(), TextOf("_continuePriceText"));
                Angler.Tap(Host, "_continueButton");
                Host.Execute("wait 0.3");
                Click("_yesButton");
                Assert.True(Angler.WaitFor(Host, InGameState.Fighting, 5));
            }
            Assert.Equal(0, Player.Diamond.Value);

            Assert.True(Angler.WaitFor(Host, InGameState.Failure, 20));
            Assert.Null(Active("_continueButton"));
            Angler.Tap(Host, "_retryAdButton");
            Host.Execute("wait 0.5");
            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 3));
            Angler.Cast(Host);
            Assert.True(Angler.WaitFor(Host, InGameState.Failure, 20));
            Assert.Null(Active("_continueButton"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheFirstLostFishShowsTheGuideAndContinuesFreeWithLureAndLineRefunded()
        {
            Save.MiscGroup.oneTimeKeyList.Remove(OneTimeKey.TutorialFailCompleted.ToString());   // as on a new save
            Angler.Cast(Host);
            int lure = Inventory.GetLureAmount(Inventory.GetUseLure());
            Assert.True(Angler.WaitFor(Host, InGameState.Failure, 20));
            Assert.Equal(lure + 1, Inventory.GetLureAmount(Inventory.GetUseLure()));
            Assert.Equal(BF_Localization.Instance.GetTextIngame("Ingame_Fighting_Fail_First_1"), TextOf("_FailCommentDetailText"));
            for (int i = 0; i < 4; i++) { Angler.Tap(Host, "_skipBtn"); Host.Execute("wait 0.1"); }
            Assert.Equal(BF_Localization.Instance.GetTextIngame("Ingame_Fighting_Fail_First_5"), TextOf("_FailCommentDetailText"));

            Angler.Tap(Host, "_continueButton");
            Assert.True(Angler.WaitFor(Host, InGameState.Fighting, 5));
            Assert.Equal(0, Player.Diamond.Value);
            Assert.Equal(lure, Inventory.GetLureAmount(Inventory.GetUseLure()));
            Assert.False(Player.IsValidOneTimeKey(OneTimeKey.TutorialFailCompleted));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ClosingTheFailureStartsANewFishFromReady()
        {
            Angler.Cast(Host);
            typeof(FishViewModel).GetProperty("IsLuckyFish").SetValue(Angler.Fish, true);
            Assert.True(Angler.WaitFor(Host, InGameState.Failure, 20));
            // a lost lucky fish shows its type mark
            Assert.Equal("SYSAFEN_FishMark_index5", Active("_fishTypeMark").GetComponent<Image>().sprite.name);

            Angler.Tap(Host, "_closeButton");
            Assert.True(Angler.WaitFor(Host, InGameState.Ready, 2));
            Assert.Equal(BF_Enum.eGameStartMode.Start, Angler.Fight.StartMode);
            Assert.Null(Active("_failFishObject/" + Shoal.GetBiteFish()?.name));
            Assert.Empty(Engine.Errors);
        }

        // The lucky and special rolls are out of 10000 (tbl_fishInfo.luckyRate 500 = 5 %, specialRate 200 = 2 %).
        [Fact]
        public void LuckyAndSpecialRollsAreOutOf10000()
        {
            Angler.Cast(Host);
            int lucky = 0, special = 0, n = 20000;
            for (int i = 0; i < n; i++)
            {
                if (InGame_Equation.IsLuckyFish(0, false)) lucky++;
                if (InGame_Equation.IsSpecialFish(0)) special++;
            }
            var info = BF_Table.Instance.GetTblFishInfo(Angler.Fish.FishId);
            Assert.InRange(lucky, n * info.luckyRate / 10000f * 0.8f, n * info.luckyRate / 10000f * 1.2f);
            Assert.InRange(special, n * info.specialRate / 10000f * 0.7f, n * info.specialRate / 10000f * 1.3f);
        }
    }
}
