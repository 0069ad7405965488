/*
 * Drives a world-map screen that shows one world at a time, selected by the shared global
 * prevWorldMapIndex, which holds a multiple of 10000 such as 20000. The same index is used to
 * derive the stage indexes (+1000, +2000, +3000), the world number (×0.0001), the reward-box table
 * row (×0.001) and the quest, tournament and license lookups. Awake caches UI components, and
 * OnSpawned pulls the view models and calls InitData, which rebuilds every panel; the prev/next
 * buttons change the index and call InitData again. The reward box keeps per-opening state in
 * fields across card taps, retries and the final grant in rewardSave. The license popup fills
 * parallel reward lists that the claim callback relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LORNEREX;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine;
using UnityEngine.UI;
using JetBrains.Annotations;
using UnityEngine.SceneManagement;

namespace EVVONEX {

    /// <summary>
    /// Screen controller built on IBaseUi, whose RectTransforms, Labels, Sprites, Textures and
    /// Buttons dictionaries are looked up by scene object name. Every key used here must exist in
    /// the prefab, or the lookup fails at runtime.
    /// </summary>
    public class WorldMap_Ui : IBaseUi {
        #region ANIMATION

        /// <summary>
        /// Pulse tweens for the "last played" markers: Ani1 belongs to the tournament point, and
        /// Ani2 to Ani4 belong to stages 1 to 3, matching the switch in LastStagePointAniPlay.
        /// </summary>
        private DOTweenAnimation stagePointAni1, stagePointAni2, stagePointAni3, stagePointAni4;
        /// <summary>
        /// Slide tween on WorldMap_Grid; WroldMapGridAniPlay rebuilds it with a new end value on
        /// each world change.
        /// </summary>
        private DOTweenAnimation worldMapLoadingAni;
        private GameObject RewardBoxPopup;
        private DOTweenAnimation RewardBoxPopupAni;
        /// <summary>
        /// Per-card tweens for the three reward-box cards; they are rewound on every box open and
        /// retry so each reveal starts from the first frame.
        /// </summary>
        private DOTweenAnimation RewardBoxCardScaleAni1, RewardBoxCardScaleAni2, RewardBoxCardScaleAni3;
        private DOTweenAnimation RewardBoxCardMoveAni1, RewardBoxCardMoveAni2, RewardBoxCardMoveAni3;
        private GameObject LicencePopup;

        #endregion
        #region TOURNAMENT

        /// <summary>
        /// Resolved from the IoC container in OnSpawned, so they are null until the object has been
        /// spawned at least once.
        /// </summary>
        private TournamentViewModel _tournamentVm;
        private QuestViewModel _questVm;
        /// <summary>
        /// Handle of the running countdown coroutine; StartTournamentTime stops it before starting
        /// another so only one timer updates the labels.
        /// </summary>
        private Coroutine _tournamentTimer;

        #endregion

        /// <summary>
        /// Gold won across the three cards of the current opening; it is reset on open and on retry
        /// and added to the player only in rewardSave.
        /// </summary>
        private int getGold;
        /// <summary>
        /// Number of cards revealed in the current opening; ActiveButton shows the OK/Retry buttons
        /// once it reaches 3.
        /// </summary>
        private int openCount;
        /// <summary>
        /// Retries used in this box session; it indexes retryPrice and retrtType and is compared
        /// with retryPrice.Length to decide whether Retry is still offered.
        /// </summary>
        private int retryCount;
        /// <summary>
        /// Cost of the next retry, read from the reward-box table, and paid in gold or diamonds
        /// depending on retrtType.
        /// </summary>
        private int retryPrice;

        private Color worldSelectColor = Color.white;
        private Color worldNonSelctColor = Color.gray;
        private Color OpneColor = Color.white;
        /// <summary>
        /// Locked stage markers keep full RGB but alpha 100/255 (about 0.39), so they render faded
        /// rather than tinted.
        /// </summary>
        private Color CloseColor = new Color(1.0f, 1.0f, 1.0f, 100.0f / 255.0f);

        /// <summary>
        /// Items and sponsor items drawn by the cards; rewardSave grants them through
        /// PlayerViewModel, so they must stay intact until the reward popup's callback runs.
        /// </summary>
        private List<ItemInfo> itemlist = new List<ItemInfo>();
        private List<ItemInfo> sponsorList = new List<ItemInfo>();
        /// <summary>
        /// Parallel lists shown in the reward popup: entry i of the index list pairs with entry i
        /// of the count list, and index 0 stands for gold.
        /// </summary>
        private List<int> popupItemIndex = new List<int>();
        private List<int> popupItemCount = new List<int>();
        /// <summary>
        /// Parallel reward lists for the license claim popup; OpenLicensePopup fills them only when
        /// the license reward is claimable.
        /// </summary>
        private List<int> rewardItemIndex = new List<int>();
        private List<int> rewardItemCount = new List<int>();

        /// <summary>
        /// Names accepted by OpenUri; Enum.Parse also accepts the numeric string "0" for
        /// Tournament.
        /// </summary>
        public enum URI {
            Tournament = 0,
        }

        /// <summary>
        /// Unity calls Awake once, before OnSpawned, so the Init* caches and Init's component
        /// lookups are ready when InitData first uses them.
        /// </summary>
        private void Awake() {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();

            // Init must come after the Init* calls because it reads the RectTransforms dictionary
            // those calls fill.
            Init();
        }
        /// <summary>
        /// Marked UsedImplicitly because it is invoked by name from outside rather than through a
        /// direct reference. It runs on each spawn, so the view models are fetched again and the
        /// screen is rebuilt each time.
        /// </summary>
        [UsedImplicitly] private void OnSpawned() {
            _tournamentVm = SimpleIoc.Default.GetInstance<TournamentViewModel>();
            _questVm = SimpleIoc.Default.GetInstance<QuestViewModel>();

            // Stretches the screen to full size and recentres it before any layout-dependent work
            // in InitData.
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ExtendScreenFullSize(gameObject);
            transform.transform.localPosition = Vector3.zero;
            // Copies the current map and world into the prev* globals, which the whole screen then
            // reads and the prev/next buttons modify, leaving the cur* values untouched.
            LORNEREX.BB_GlobalData.prevMapid = LORNEREX.BB_GlobalData.curMapId;
            LORNEREX.BB_GlobalData.prevWorldMapIndex = LORNEREX.BB_GlobalData.curWorldMapIndex;

            InitData();
        }

        /// <summary>
        /// Pairs with the RegisterBackEvent in OpenLicensePopup: if the screen is disabled while
        /// the license popup is still open, the back handler is removed so it does not outlive the
        /// screen.
        /// </summary>
        private void OnDisable()
        {
            if (RectTransforms["WorldMap_LicensePopup"].gameObject.activeSelf)
            {
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonLicenceOk);
            }
        }

        /// <summary>
        /// Replays the marker pulse once Unity starts the component, since InitData may already
        /// have run from OnSpawned before Start.
        /// </summary>
        private void Start()
        {
            LastStagePointAniPlay();
        }

        /// <summary>
        /// Looks up the tween components by object name once. A missing DOTweenAnimation leaves the
        /// field null and later Rewind/Restart calls would fail.
        /// </summary>
        private void Init() {
            stagePointAni1 = RectTransforms["Tournament_Location_01"].GetComponent<DOTweenAnimation>();
            stagePointAni2 = RectTransforms["Stage1_Location_01"].GetComponent<DOTweenAnimation>();
            stagePointAni3 = RectTransforms["Stage2_Location_01"].GetComponent<DOTweenAnimation>();
            stagePointAni4 = RectTransforms["Stage3_Location_01"].GetComponent<DOTweenAnimation>();
            worldMapLoadingAni = RectTransforms["WorldMap_Grid"].GetComponent<DOTweenAnimation>();
            RewardBoxPopupAni = RectTransforms["RewardBox_root"].GetComponent<DOTweenAnimation>();
            RewardBoxCardScaleAni1 = RectTransforms["WorldMap_RewardPopup_Card1"].GetComponent<DOTweenAnimation>();
            RewardBoxCardScaleAni2 = RectTransforms["WorldMap_RewardPopup_Card2"].GetComponent<DOTweenAnimation>();
            RewardBoxCardScaleAni3 = RectTransforms["WorldMap_RewardPopup_Card3"].GetComponent<DOTweenAnimation>();
            RewardBoxCardMoveAni1 = RectTransforms["WorldMap_RewardPopup_Card1_Move"].GetComponent<DOTweenAnimation>();
            RewardBoxCardMoveAni2 = RectTransforms["WorldMap_RewardPopup_Card2_Move"].GetComponent<DOTweenAnimation>();
            RewardBoxCardMoveAni3 = RectTransforms["WorldMap_RewardPopup_Card3_Move"].GetComponent<DOTweenAnimation>();

            // The reward button starts hidden; SetRewardGage shows it only when a tier is
            // claimable.
            RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(false);
            RewardBoxPopup = RectTransforms["WorldMap_RewardPopup"].gameObject;
            LicencePopup = RectTransforms["WorldMap_LicensePopup"].gameObject;
        }
        /// <summary>
        /// Rebuilds the whole screen for prevWorldMapIndex. It can run repeatedly (spawn, prev,
        /// next), so each step first resets the state it sets.
        /// </summary>
        private void InitData() {
            // Applies only from world 2 upward (index above 10000): prevMap is the previous
            // world's index, e.g. 30000 gives 20000.
            if (LORNEREX.BB_GlobalData.prevWorldMapIndex > 10000) {
                int prevMap = LORNEREX.BB_GlobalData.prevWorldMapIndex - 10000;
                var prevMapData = _questVm.GetLicenseMissionInfo(prevMap);
                // Calls SetLicenseMissionStatus on the previous world only when all of these hold:
                // that world's first quest reward flag is still false, its reward-complete flag is
                // set, this world's license quest has not started, and this world's stage 1 (index
                // +1000) is unlocked.
                if (prevMapData.isQuestReward[0] == false && prevMapData.isQuestRewardComplete) {
                    var currentMapData = _questVm.GetLicenseMissionInfo(LORNEREX.BB_GlobalData.prevWorldMapIndex);
                    if (currentMapData.isQuestStart == false &&
                        BF_DataManager.Instance.playerData.GetStageUnlock(LORNEREX.BB_GlobalData.prevWorldMapIndex + 1000) == true) {
                        _questVm.SetLicenseMissionStatus(prevMap);
                    }
                }
            }

            // Rewinds every tween so nothing left from the previously shown world keeps playing or
            // stays mid-way.
            stagePointAni1.DORewind();
            stagePointAni2.DORewind();
            stagePointAni3.DORewind();
            stagePointAni4.DORewind();
            worldMapLoadingAni.DORewind();

            RewardBoxPopupAni.DORewind();
            RewardBoxCardScaleAni1.DORewind();
            RewardBoxCardScaleAni2.DORewind();
            RewardBoxCardScaleAni3.DORewind();
            RewardBoxCardMoveAni1.DORewind();
            RewardBoxCardMoveAni2.DORewind();
            RewardBoxCardMoveAni3.DORewind();

            // Closes any reward-box popup that was open when the world changed.
            RewardBoxPopup.SetActive(false);
            
            // Order matters: stage data first, then the grid slide, gauge, navigation, license and
            // tournament panels, and the marker last because it hides and re-shows the location
            // points.
            SetWorldMapInfo();
            WroldMapGridAniPlay(false);
            SetRewardGage();
            SetMoveMapInfo();
            SetLicenceInfo();
            StartTournamentTime();
            LastStagePointAniPlay();

            // Scales the grid uniformly so its height matches the parent canvas height, e.g.
            // canvas 1080 high and grid 1350 high gives scale 0.8. Without a parent Canvas the
            // scale is left unchanged.
            Canvas c = worldMapLoadingAni.GetComponentInParent<Canvas>();
            if (c != null)
            {
                Vector2 cs = c.rectTransform().sizeDelta;
                float us = cs.y / worldMapLoadingAni.rectTransform().sizeDelta.y;
                worldMapLoadingAni.transform.localScale = new Vector2(us, us);
            }
        }

        /// <summary>
        /// Deep-link entry point; Enum.Parse throws ArgumentException for any string that is not a
        /// URI member name or its number.
        /// </summary>
        public override void OpenUri(string uri) {
            switch ((URI)Enum.Parse(typeof(URI), uri)) {
                case URI.Tournament:
                    ButtonTournament();
                    break;
            }
        }

        #region WORLDMAP

        /// <summary>
        /// Draws the fish-count gauge as five 134-unit segments across 670 units, with boundaries
        /// at counts 10, 30, 50, 70 and 100, and decides whether the claim button appears and
        /// where.
        /// </summary>
        public void SetRewardGage() {
            // Hidden up front so every early return and every branch that finds nothing claimable
            // leaves it hidden.
            RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(false);
            // With a count of 0 or less, the gauge is emptied and the counter marker is put at x =
            // 670 × 0 − 336 = −336, the left end of the bar.
            if(_questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) <= 0)
            {
                Labels["FishCount_Text"].text = _questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex).ToString();
                Sprites["WorldMap_Reward_gauge"].fillAmount = 0f;

                float rewardBarWidth = 134f;
                float currentBoxWidth = rewardBarWidth * 0f / 670;

                Vector3 pos = RectTransforms["WorldMap_Reward_FishCount"].localPosition;
                pos.x = 670 * currentBoxWidth - 336;
                RectTransforms["WorldMap_Reward_FishCount"].localPosition = pos;

                return;
            }

            // spentCnt counts full segments passed and currentWidth is the fraction of the current
            // segment. The first segment spans 0 to 10, the next three span 20 counts each, and
            // the last spans 30.
            float barWidth = 134f;
            int spentCnt = 0;
            float currentWidth = 0f;
            float currentBtnPos = 0f;
            // Example: a count of 80 gives spentCnt 4 and currentWidth (80−70)/30 ≈ 0.333. At
            // exactly 100 the fraction is 1, which fills the bar.
            if (_questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) >= 70)
            {
                spentCnt = 4;
                currentWidth = (_questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) - 70f) / 30f;
            }
            else if (_questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) >= 50)
            {
                spentCnt = 3;
                currentWidth = (_questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) - 50f) / 20f;
            }
            else if (_questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) >= 30)
            {
                spentCnt = 2;
                currentWidth = (_questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) - 30f) / 20f;
            }
            else if (_questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) >= 10)
            {
                spentCnt = 1;
                currentWidth = (_questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) - 10f) / 20f;
            }
            else if (_questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) >= 0f)
            {
                spentCnt = 0;
                currentWidth = _questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) / 10f;
            }

            RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(false);

            // The claim button is placed under the first tier whose reward is not yet collected,
            // but only if that tier's threshold (10, 30, 50, 70, 100) is met. rewardSave marks
            // tiers in the same first-uncollected order, so the tier shown is the tier granted.
            int rewardCnt = _questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex);
            if (rewardCnt >= 10)
            {
                // Because of the else-if chain, an uncollected tier blocks all later tiers: with
                // tier 0 uncollected nothing past it can show, and a later tier can only be
                // reached when every earlier one is collected.
                if (_questVm.GetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 0) == false && rewardCnt >= 10)
                {
                    currentBtnPos = RectTransforms["WorldMap_Reward_TargetCount1"].localPosition.x;
                    RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(true);
                    Debug.Log("Check1");
                }
                else if (_questVm.GetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 1) == false && rewardCnt >= 30)
                {
                    currentBtnPos = RectTransforms["WorldMap_Reward_TargetCount2"].localPosition.x;
                    RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(true);
                    Debug.Log("Check2");
                }
                else if (_questVm.GetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 2) == false && rewardCnt >= 50)
                {
                    currentBtnPos = RectTransforms["WorldMap_Reward_TargetCount3"].localPosition.x;
                    RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(true);
                    Debug.Log("Check3");
                }
                else if (_questVm.GetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 3) == false && rewardCnt >= 70)
                {
                    currentBtnPos = RectTransforms["WorldMap_Reward_TargetCount4"].localPosition.x;
                    RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(true);
                    Debug.Log("Check4");
                }
                else if (_questVm.GetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 4) == false && rewardCnt >= 100)
                {
                    currentBtnPos = RectTransforms["WorldMap_Reward_TargetCount5"].localPosition.x;
                    RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(true);
                    Debug.Log("Check5");
                }

                // When no tier qualifies, currentBtnPos stays 0 and the hidden button is moved to
                // x = 0.
                var pos = RectTransforms["Button_WorldMap_Reward"].localPosition;
                pos.x = currentBtnPos;
                RectTransforms["Button_WorldMap_Reward"].localPosition = pos;
            }

            // Fill fraction over the full bar, e.g. a count of 40 gives spentCnt 2 and
            // currentWidth (40−30)/20 = 0.5, so (268 + 67)/670 = 0.5 and the marker lands at 670 ×
            // 0.5 − 336 = −1.
            float currentBoxWidth1 = (barWidth * spentCnt + barWidth * currentWidth) / 670;
            Vector3 target = RectTransforms["WorldMap_Reward_FishCount"].localPosition;
            // The marker x maps fraction 0 to −336 and 1 to 334; nothing clamps it, so counts
            // above 100 push it further right.
            target.x = 670 * currentBoxWidth1 - 336;
            RectTransforms["WorldMap_Reward_FishCount"].localPosition = target;

            Sprites["WorldMap_Reward_gauge"].fillAmount = currentBoxWidth1;
            Labels["FishCount_Text"].text = _questVm.GetWorldMapRewardCount(LORNEREX.BB_GlobalData.prevWorldMapIndex).ToString();
        }

        /// <summary>
        /// Restarts the grid slide from x = −100. The argument picks the direction: true ends at
        /// −50 (used when moving to the previous world), false ends at −150.
        /// </summary>
        public void WroldMapGridAniPlay(bool _prev) {
            RectTransforms["WorldMap_Grid"].localPosition = new Vector3(-100, 0, 0);
            // isFrom false makes the tween run from the current position toward endValueV3, rather
            // than from the end value back.
            worldMapLoadingAni.isFrom = false;

            if (_prev) {
                worldMapLoadingAni.endValueV3 = new Vector3(-50, 0, 0);
            } else {
                worldMapLoadingAni.endValueV3 = new Vector3(-150, 0, 0);
            }

            // The old tween must be killed and recreated because DOTweenAnimation builds its tween
            // from endValueV3 at creation; restarting alone would replay the old end value.
            worldMapLoadingAni.DOKill();
            worldMapLoadingAni.CreateTween();
            worldMapLoadingAni.DORestart();
        }

        /// <summary>
        /// Highlights where the player last played, but only when that stage lies in the displayed
        /// world; every marker is hidden and paused first so a stale highlight never remains.
        /// </summary>
        public void LastStagePointAniPlay() {
            RectTransforms["Stage1_Location_01"].localScale = Vector3.zero;
            RectTransforms["Stage2_Location_01"].localScale = Vector3.zero;
            RectTransforms["Stage3_Location_01"].localScale = Vector3.zero;
            RectTransforms["Tournament_Location_01"].localScale = Vector3.zero;

            stagePointAni1.DOPause();
            stagePointAni2.DOPause();
            stagePointAni3.DOPause();
            stagePointAni4.DOPause();

            // Scaling by 0.0001 and truncating gives the world number, e.g. last stage 21000 and
            // displayed 20000 both give world 2.
            float playerLastWorld = BF_DataManager.Instance.playerData.GetLastStageIndex() * 0.0001f;
            float prevWorld = LORNEREX.BB_GlobalData.prevWorldMapIndex * 0.0001f;

            if ((int)playerLastWorld == (int)prevWorld) {
                // The offset inside the world picks the marker: 0 is the tournament point, and
                // 1000, 2000 and 3000 are stages 1 to 3. Example: 21000 − 20000 = 1000 shows
                // Stage1. Any other offset shows none.
                int playerLastStage = BF_DataManager.Instance.playerData.GetLastStageIndex() - LORNEREX.BB_GlobalData.prevWorldMapIndex;
                switch (playerLastStage) {
                    case 0:
                        RectTransforms["Tournament_Location_01"].localScale = Vector3.one;
                        stagePointAni1.DORestart();
                        break;
                    case 1000:
                        RectTransforms["Stage1_Location_01"].localScale = Vector3.one;
                        stagePointAni2.DORestart();
                        break;
                    case 2000:
                        RectTransforms["Stage2_Location_01"].localScale = Vector3.one;
                        stagePointAni3.DORestart();
                        break;
                    case 3000:
                        RectTransforms["Stage3_Location_01"].localScale = Vector3.one;
                        stagePointAni4.DORestart();
                        break;
                }
            }
        }

        /// <summary>
        /// Fills stage names, levels, lock state, buff icons and button positions for the displayed
        /// world from the stage table, the localisation tables and the player data.
        /// </summary>
        public void SetWorldMapInfo() {
            // The zone background texture name ends in the world index, e.g. ...img20000.
            // Resources.Load returns null when no asset matches, which leaves the RawImage empty.
            Textures["WorldMap_Zone_Bg"].texture = Resources.Load(string.Format("Texture/UI/WorldMap/MainImage/SYSAFEN_zone_bg_img{0}", LORNEREX.BB_GlobalData.prevWorldMapIndex)) as Texture2D;

            // Both the Open and Close variants of each stage get text here. The loop below then
            // overwrites the level line of whichever variant is shown: recommended level with a
            // prefix for open stages, unlock level for locked ones.
            Labels["Stage1_Open_lv_Text"].text = string.Format("Lv.{0}", BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 1000).recommendLevel);
            Labels["Stage1_Open_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", LORNEREX.BB_GlobalData.prevWorldMapIndex + 1000));

            Labels["Stage1_Close_lv_Text"].text = string.Format("Lv.{0}", BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 1000).recommendLevel);
            Labels["Stage1_Close_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", LORNEREX.BB_GlobalData.prevWorldMapIndex + 1000));

            Labels["Stage2_Open_lv_Text"].text = string.Format("Lv.{0}", BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 2000).recommendLevel);
            Labels["Stage2_Open_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", LORNEREX.BB_GlobalData.prevWorldMapIndex + 2000));

            Labels["Stage2_Close_lv_Text"].text = string.Format("Lv.{0}", BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 2000).recommendLevel);
            Labels["Stage2_Close_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", LORNEREX.BB_GlobalData.prevWorldMapIndex + 2000));

            Labels["Stage3_Open_lv_Text"].text = string.Format("Lv.{0}", BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 3000).recommendLevel);
            Labels["Stage3_Open_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", LORNEREX.BB_GlobalData.prevWorldMapIndex + 3000));

            Labels["Stage3_Close_lv_Text"].text = string.Format("Lv.{0}", BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 3000).recommendLevel);
            Labels["Stage3_Close_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", LORNEREX.BB_GlobalData.prevWorldMapIndex + 3000));

            // i runs 1 to 3, one pass per stage; idx is the world index plus i × 1000, e.g. 20000
            // + 2000 = 22000 for stage 2.
            for (int i = 1; i < 4; i++)
            {
                int idx = LORNEREX.BB_GlobalData.prevWorldMapIndex + (i * 1000);
                // Open and Close objects are toggled as a pair so exactly one is active for each
                // stage.
                if (BF_DataManager.Instance.playerData.GetStageUnlock(idx) == true)
                {
                    RectTransforms[string.Format("Stage{0}_Open", i)].gameObject.SetActive(true);
                    RectTransforms[string.Format("Stage{0}_Close", i)].gameObject.SetActive(false);

                    Labels[string.Format("Stage{0}_Open_lv_Text", i)].text = string.Format(
                        BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Recommended_L") + "Lv.{0}",
                        BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + (i * 1000)).recommendLevel);
                    Sprites[string.Format("Stage{0}_Location_02", i)].color = OpneColor;
                    Sprites[string.Format("Stage{0}_Location_03", i)].color = OpneColor;
                    Sprites[string.Format("Stage{0}_Location_04", i)].color = OpneColor;

                    int stageIndex = LORNEREX.BB_GlobalData.prevWorldMapIndex + (i * 1000);

                    // The "new" mark follows the player's new-open flag for this stage and is
                    // toggled both ways because the screen is reused across worlds.
                    if (BF_DataManager.Instance.playerData.GetStageNewOpen(stageIndex) == true)
                    {
                        RectTransforms[string.Format("Stage{0}_Open_mark", i)].gameObject.SetActive(true);
                    }
                    else
                    {
                        RectTransforms[string.Format("Stage{0}_Open_mark", i)].gameObject.SetActive(false);
                    }

                    // Each stage buff (exp, coin, lucky) reads its stored time through
                    // BF_Time.DoElapsedTime with 300 seconds. A zero result counts as expired.
                    float expTarget = (float)BF_Time.DoElapsedTime(BF_DataManager.Instance.playerData.GetStageBuffExpTime(stageIndex), 300d);
                    float coinTarget = (float)BF_Time.DoElapsedTime(BF_DataManager.Instance.playerData.GetStageBuffCoinTime(stageIndex), 300d);
                    float luckyTarget = (float)BF_Time.DoElapsedTime(BF_DataManager.Instance.playerData.GetStageBuffLuckyTime(stageIndex), 300d);

                    // On an expired buff the icon and cooldown background are hidden and the
                    // player data is told the buff ran out. buff02 is exp, buff03 is coin and
                    // buff01 is lucky.
                    if (System.Math.Abs(expTarget) < Mathf.Epsilon)
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff02_icon", i)].gameObject.SetActive(false);
                        Sprites[string.Format("Stage{0}_Specil_buff02_cool_bg", i)].gameObject.SetActive(false);
                        BF_DataManager.Instance.playerData.SetStageBuffExpOut(stageIndex);
                    }
                    else
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff02_icon", i)].gameObject.SetActive(true);
                        Sprites[string.Format("Stage{0}_Specil_buff02_cool_bg", i)].gameObject.SetActive(true);
                        expTarget /= 300f;
                    }

                    if (System.Math.Abs(coinTarget) < Mathf.Epsilon)
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff03_icon", i)].gameObject.SetActive(false);
                        Sprites[string.Format("Stage{0}_Specil_buff03_cool_bg", i)].gameObject.SetActive(false);
                        BF_DataManager.Instance.playerData.SetStageBuffCoinOut(stageIndex);
                    }
                    else
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff03_icon", i)].gameObject.SetActive(true);
                        Sprites[string.Format("Stage{0}_Specil_buff03_cool_bg", i)].gameObject.SetActive(true);
                        coinTarget /= 300f;
                    }

                    if (System.Math.Abs(luckyTarget) < Mathf.Epsilon)
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff01_icon", i)].gameObject.SetActive(false);
                        Sprites[string.Format("Stage{0}_Specil_buff01_cool_bg", i)].gameObject.SetActive(false);
                        BF_DataManager.Instance.playerData.SetStageBuffLuckyOut(stageIndex);
                    }
                    else
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff01_icon", i)].gameObject.SetActive(true);
                        Sprites[string.Format("Stage{0}_Specil_buff01_cool_bg", i)].gameObject.SetActive(true);
                        luckyTarget /= 300f;
                    }
                }
                else
                {
                    // Locked stages show the Close variant with the table's unlockLevel and fade
                    // their location sprites with CloseColor.
                    RectTransforms[string.Format("Stage{0}_Open", i)].gameObject.SetActive(false);
                    RectTransforms[string.Format("Stage{0}_Close", i)].gameObject.SetActive(true);

                    Labels[string.Format("Stage{0}_Close_lv_Text", i)].text = string.Format("Lv.{0}", BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + (i * 1000)).unlockLevel);
                    Sprites[string.Format("Stage{0}_Location_02", i)].color = CloseColor;
                    Sprites[string.Format("Stage{0}_Location_03", i)].color = CloseColor;
                    Sprites[string.Format("Stage{0}_Location_04", i)].color = CloseColor;
                }
            }

            #region Set position
            // Stage, tournament and license buttons are placed from the table's
            // stagePosition/licencePosition as (x, y) local coordinates. The tournament and
            // license rows are looked up with the bare world index.
            RectTransforms["Button_Stage1"].localPosition = new Vector3(
                BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 1000).stagePosition[0],
                BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 1000).stagePosition[1],
                0);

            RectTransforms["Button_Stage2"].localPosition = new Vector3(
              BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 2000).stagePosition[0],
              BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 2000).stagePosition[1],
              0);

            RectTransforms["Button_Stage3"].localPosition = new Vector3(
              BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 3000).stagePosition[0],
              BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex + 3000).stagePosition[1],
              0);

            RectTransforms["Button_Tournament"].localPosition = new Vector3(
               BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex).stagePosition[0],
               BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex).stagePosition[1],
               0);

            RectTransforms["Button_Licence"].localPosition = new Vector3(
               BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex).licencePosition[0],
               BF_Singleton<BF_Table>.Instance.GetTblStage(LORNEREX.BB_GlobalData.prevWorldMapIndex).licencePosition[1],
               0);
            #endregion
        }

        /// <summary>
        /// Refreshes the tournament state for the displayed world and shows exactly one of the
        /// Lock, Close (preparing) or Open (in progress) panels, starting a countdown for the last
        /// two.
        /// </summary>
        private void StartTournamentTime() {
            _tournamentVm.CheckState();
            _tournamentVm.SelectTournament(LORNEREX.BB_GlobalData.prevWorldMapIndex);

            // All three panels are hidden first, so a state not handled by the switch leaves none
            // visible.
            RectTransforms["Tournament_Open"].gameObject.SetActive(false);
            RectTransforms["Tournament_Close"].gameObject.SetActive(false);
            RectTransforms["Tournament_Lock"].gameObject.SetActive(false);

            // Stops the previous countdown so world changes or re-entry never leave two coroutines
            // writing the labels.
            if (_tournamentTimer != null) {
                StopCoroutine(_tournamentTimer);
                _tournamentTimer = null;
            }

            switch (_tournamentVm.GetState()) {
                case BF_Enum.eTournameState.Locked:
                    RectTransforms["Tournament_Lock"].gameObject.SetActive(true);
                    break;
                case BF_Enum.eTournameState.Preparing:
                    RectTransforms["Tournament_Close"].gameObject.SetActive(true);
                    _tournamentTimer = StartCoroutine(StartTournamentPreparingTimer());
                    break;
                case BF_Enum.eTournameState.InProgress:
                    SetTournamentOpenState();
                    RectTransforms["Tournament_Open"].gameObject.SetActive(true);
                    _tournamentTimer = StartCoroutine(StartTournamentProgressTimer());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates the preparing countdown every 0.1 s until CheckState returns true, then calls
        /// StartTournamentTime to pick the panel for the new state.
        /// </summary>
        private IEnumerator StartTournamentPreparingTimer() {
            Text label = Labels["Tournament_Close_Time_Text"];
            do {
                label.text = _tournamentVm.GetRemainingTimePreparing();
                yield return new WaitForSeconds(0.1f);
            } while (!_tournamentVm.CheckState());
            StartTournamentTime();
        }

        /// <summary>
        /// Same polling as the preparing timer, but for the in-progress label; when CheckState
        /// returns true the panels are rebuilt.
        /// </summary>
        private IEnumerator StartTournamentProgressTimer() {
            Text label = Labels["Tournament_Open_Time_Text"];
            do {
                label.text = _tournamentVm.GetRemainingTimeInProgress();
                yield return new WaitForSeconds(0.1f);
            } while (!_tournamentVm.CheckState());
            StartTournamentTime();
        }

        /// <summary>
        /// Shows the license badge panel for the displayed world: Complete, In progress or Locked.
        /// It also closes the license popup, so a world change never leaves it open for the old
        /// world.
        /// </summary>
        public void SetLicenceInfo() {
            CloseLicensePopup();

            RectTransforms["Licence_Complete"].gameObject.SetActive(false);
            RectTransforms["Licence_Ing"].gameObject.SetActive(false);
            RectTransforms["Licence_Lock"].gameObject.SetActive(false);

            QuestInfo questInfo = _questVm.GetLicenseMissionInfo(LORNEREX.BB_GlobalData.prevWorldMapIndex);
            // Complete wins when either the first reward flag or the reward-complete flag is set;
            // started quests that are neither show progress, and anything else shows Locked.
            if(questInfo.isQuestReward[0] || questInfo.isQuestRewardComplete)
            {
                RectTransforms["Licence_Complete"].gameObject.SetActive(true);
                Labels["Licence_Complete_title_Text"].text = string.Format("{0}", BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", LORNEREX.BB_GlobalData.prevWorldMapIndex)));
            }
            else if(questInfo.isQuestStart)
            {
                RectTransforms["Licence_Ing"].gameObject.SetActive(true);
                tbl_quest questTableData = BF_Singleton<BF_Table>.Instance.GetTblQuest(_questVm.GetLicenseMissionIndex(LORNEREX.BB_GlobalData.prevWorldMapIndex));
                // Badge art is named after the quest table index. The gauge fill is the mission
                // count over the first target count, e.g. 3 caught of 10 gives 0.3.
                Textures["Licence_Ing_img01"].texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", questTableData.index)) as Texture;
                float baseLine = 0f;
                baseLine = _questVm.GetLicenseMissionCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) / (float)BF_Singleton<BF_Table>.Instance.GetTblQuest(_questVm.GetLicenseMissionIndex(LORNEREX.BB_GlobalData.prevWorldMapIndex)).fishCountsList[0];
                Sprites[string.Format("Licence_Ing_gauge")].fillAmount = baseLine;
            }
            else
            {
                RectTransforms["Licence_Lock"].gameObject.SetActive(true);
            }

            // The in-progress title is set in every case, even when that panel is hidden, so it is
            // already current when the state changes.
            Labels[string.Format("Licence_Ing_title_Text")].text = string.Format("{0}", BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", LORNEREX.BB_GlobalData.prevWorldMapIndex)));

        }

        /// <summary>
        /// Sets up navigation for worlds 1 to 4, one every 10000: hides Prev on world 1 and
        /// disables the Next button component on world 4.
        /// </summary>
        public void SetMoveMapInfo() {
            int prevMapNum = LORNEREX.BB_GlobalData.prevWorldMapIndex - 10000;       //Prev Map
            int nextMapNum = LORNEREX.BB_GlobalData.prevWorldMapIndex + 10000;       //Next Map 

            // On world 1 the previous index is 10000 − 10000 = 0, so the Prev button is hidden.
            if (prevMapNum <= 0) {
                RectTransforms["Button_Prev"].gameObject.SetActive(false);
            } else {
                Labels["Button_Prev_zone_name_Text"].text = string.Format("{0}", BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", prevMapNum)));
                RectTransforms["Button_Prev"].gameObject.SetActive(true);
            }

            // On world 4 the next index is 50000, which exceeds 40000, so the Button component is
            // disabled while its object and label stay visible.
            if (nextMapNum > 40000) {
                Buttons["Button_Next"].enabled = false;
            } else {
                Buttons["Button_Next"].enabled = true;
            }

            Labels["Button_Next_zone_name_Text"].text = string.Format("{0}", BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", nextMapNum)));

            // Highlights one of the four page dots: the truncated world number, e.g. 30000 ×
            // 0.0001 → 3, picks Page03_view.
            float currentWorldNum = LORNEREX.BB_GlobalData.prevWorldMapIndex * 0.0001f;

            for (int i = 1; i < 5; i++) {
                if ((int)currentWorldNum == i) {
                    Sprites[string.Format("Page0{0}_view", i)].color = worldSelectColor;
                } else {
                    Sprites[string.Format("Page0{0}_view", i)].color = worldNonSelctColor;
                }
            }
        }

        /// <summary>
        /// Moves back one world by changing the shared index, then rebuilds everything. The grid
        /// slide called afterwards overrides the slide InitData already started.
        /// </summary>
        public void ButtonWorldMapPrev() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            LORNEREX.BB_GlobalData.prevWorldMapIndex -= 10000;
            _tournamentVm.SelectTournament(LORNEREX.BB_GlobalData.prevWorldMapIndex);

            InitData();
            WroldMapGridAniPlay(true);
        }

        /// <summary>
        /// Moves forward one world. No bound is checked here; it relies on SetMoveMapInfo having
        /// disabled Next on the last world.
        /// </summary>
        public void ButtonWorldMapNext() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            LORNEREX.BB_GlobalData.prevWorldMapIndex += 10000;
            _tournamentVm.SelectTournament(LORNEREX.BB_GlobalData.prevWorldMapIndex);

            InitData();
            WroldMapGridAniPlay(false);
        }

        /// <summary>
        /// Records the chosen stage index (world + 1000) in prevMapid before pushing the stage
        /// screen, which reads it from there.
        /// </summary>
        public void ButtonStage1() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            LORNEREX.BB_GlobalData.prevMapid = LORNEREX.BB_GlobalData.prevWorldMapIndex + 1000;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui, null);
        }

        public void ButtonStage2() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            LORNEREX.BB_GlobalData.prevMapid = LORNEREX.BB_GlobalData.prevWorldMapIndex + 2000;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui, null);
        }

        public void ButtonStage3() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            LORNEREX.BB_GlobalData.prevMapid = LORNEREX.BB_GlobalData.prevWorldMapIndex + 3000;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui, null);
        }

        /// <summary>
        /// The tournament uses the bare world index as its map id; OpenUri also routes here.
        /// </summary>
        public void ButtonTournament() {
            LORNEREX.BB_GlobalData.prevMapid = LORNEREX.BB_GlobalData.prevWorldMapIndex;

            UiNavigation.PushGameUi(BF_Enum.eGameUi.Tournament_Ui, null);
        }

        /// <summary>
        /// Tracks whether EmptyBackbutton is currently registered, so registration and
        /// unregistration happen at most once each.
        /// </summary>
        private bool _isEnableBackbutton = false;
        /// <summary>
        /// Empty back handler registered while reward cards are being revealed; being registered is
        /// its only purpose.
        /// </summary>
        public void EmptyBackbutton()
        {

        }

        /// <summary>
        /// Registers or unregisters EmptyBackbutton only when the requested state differs, e.g.
        /// three card taps in a row register it once.
        /// </summary>
        public void SetEnableBackbutton(bool _is)
        {
            if(_isEnableBackbutton == _is)
            {
                return;
            }

            _isEnableBackbutton = _is;
            if(_isEnableBackbutton == true)
            {
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(EmptyBackbutton);
            }
            else
            {
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(EmptyBackbutton);
            }
        }

        /// <summary>
        /// Back handler and exit path for the reward box: unregisters itself, hides the popup and
        /// brings back the shared bottom, menu and shop groups that ButtonReward hid.
        /// </summary>
        public void CloseRewardBox()
        {
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(CloseRewardBox);

            RewardBoxPopup.SetActive(false);

            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(true);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(true);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(true);
        }

        /// <summary>
        /// Opens the reward box: resets all per-opening state, rewinds the card tweens, shows the
        /// three face-down cards and loads the first retry price.
        /// </summary>
        public void ButtonReward() {
            // Set without unregistering, so the first card tap's SetEnableBackbutton(true)
            // registers the empty handler afresh for this opening.
            _isEnableBackbutton = false;
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(CloseRewardBox);
            RectTransforms["Button_Retry"].gameObject.SetActive(false);
            RectTransforms["Button_Ok"].gameObject.SetActive(false);
            RectTransforms["NoRetry"].gameObject.SetActive(false);

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Box_Open");

            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(false);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(false);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(false);

            // Clearing here keeps draws from a previous opening out of both the popup lists and
            // the grant in rewardSave.
            popupItemIndex.Clear();
            popupItemCount.Clear();

            itemlist.Clear();
            sponsorList.Clear();
            getGold = 0;
            openCount = 0;
            retryCount = 0;

            RewardBoxPopupAni.DORewind();
            RewardBoxCardScaleAni1.DORewind();
            RewardBoxCardScaleAni2.DORewind();
            RewardBoxCardScaleAni3.DORewind();
            RewardBoxCardMoveAni1.DORewind();
            RewardBoxCardMoveAni2.DORewind();
            RewardBoxCardMoveAni3.DORewind();

            RectTransforms["WorldMap_RewardPopup_Card1_Button"].gameObject.SetActive(true);
            RectTransforms["WorldMap_RewardPopup_Card1_back"].gameObject.SetActive(true);

            RectTransforms["WorldMap_RewardPopup_Card2_Button"].gameObject.SetActive(true);
            RectTransforms["WorldMap_RewardPopup_Card2_back"].gameObject.SetActive(true);

            RectTransforms["WorldMap_RewardPopup_Card3_Button"].gameObject.SetActive(true);
            RectTransforms["WorldMap_RewardPopup_Card3_back"].gameObject.SetActive(true);

            RewardBoxPopup.SetActive(true);

            RewardBoxPopupAni.DORestart();

            // The background music stops while the box is open; rewardSave starts it again after
            // the grant.
            BF_Singleton<BF_Sound>.Instance.StopNowBgm();

            // The reward-box row is the world index × 0.001, e.g. 20000 → 20.
            float rewardBoxIndex = LORNEREX.BB_GlobalData.prevWorldMapIndex * 0.001f;
            int rewardIndex = (int)rewardBoxIndex;

            // The first retry uses price slot 0; the caution label shows the retries left as
            // Length − retryCount, e.g. 3 price slots gives 3.
            retryPrice = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).retryPrice[retryCount];
            Labels["RewardBox_Retrycaution_Text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_RewardBox_Reopen_Counts"), BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).retryPrice.Length - retryCount);
            Labels["Price_Text"].text = retryPrice.ToString();

            // A retrtType of 1 shows the gold icon; any other value shows the diamond icon, and
            // ButtonRewardBoxRetry charges the same currency.
            if (BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).retrtType[retryCount] == 1) {
                Sprites["Price_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_gold_img02");
            } else {
                Sprites["Price_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_dia_img02");
            }
        }

        /// <summary>
        /// Confirms the opened cards: drops the empty back handler, sends an analytics event, then
        /// opens the reward popup with rewardSave as its callback, so nothing is granted until that
        /// popup calls back.
        /// </summary>
        public void ButtonRewardBoxOk() {
            SetEnableBackbutton(false);
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.SetReservationAdMob(true);

            BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("GAINreward");
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward3, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info"), popupItemIndex, popupItemCount,rewardSave,true);
        }

        /// <summary>
        /// Grants everything drawn in this opening, marks the first uncollected tier as claimed,
        /// then closes the box, refreshes the gauge and saves.
        /// </summary>
        public void rewardSave()
        {
            var playerCtrl = SimpleIoc.Default.GetInstance<PlayerViewModel>();

            // Regular items and sponsor items go through PlayerViewModel, while gold goes straight
            // into player data as the sum of the gold cards.
            for (int i = 0; i < itemlist.Count; i++)
            {
                playerCtrl.AddItem(itemlist[i].itemIndex, itemlist[i].itemCount);
            }
            for (int j = 0; j < sponsorList.Count; j++)
            {
                playerCtrl.AddSponsorItem(sponsorList[j]);
            }

            BF_Singleton<BF_DataManager>.Instance.playerData.AddGold(getGold);

            // Only the first uncollected tier (0 to 4) is marked, matching the tier SetRewardGage
            // placed the button under. The analytics name uses the world number and a 1-based box
            // number, e.g. GAINw2box3 for tier 2 of world 2.
            if (_questVm.GetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 0)== false)
            {
                float temp = LORNEREX.BB_GlobalData.prevWorldMapIndex;
                temp *= 0.0001f;

                BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention(string.Format("GAINw{0}box{1}", (int)temp, 1));
                _questVm.SetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 0);
                Debug.Log("reward1");
            }
            else if (_questVm.GetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 1) == false)
            {
                float temp = LORNEREX.BB_GlobalData.prevWorldMapIndex;
                temp *= 0.0001f;

                BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention(string.Format("GAINw{0}box{1}", (int)temp, 2));
                _questVm.SetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 1);
                Debug.Log("reward2");
            }
            else if (_questVm.GetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 2) == false)
            {
                float temp = LORNEREX.BB_GlobalData.prevWorldMapIndex;
                temp *= 0.0001f;

                BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention(string.Format("GAINw{0}box{1}", (int)temp, 3));
                _questVm.SetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 2);
                Debug.Log("reward3");
            }
            else if (_questVm.GetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 3) == false)
            {
                float temp = LORNEREX.BB_GlobalData.prevWorldMapIndex;
                temp *= 0.0001f;

                BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention(string.Format("GAINw{0}box{1}", (int)temp, 4));
                _questVm.SetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 3);
                Debug.Log("reward4");
            }
            else if (_questVm.GetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 4) == false)
            {
                float temp = LORNEREX.BB_GlobalData.prevWorldMapIndex;
                temp *= 0.0001f;

                BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention(string.Format("GAINw{0}box{1}", (int)temp, 5));
                _questVm.SetWorldMapRewardComplete(LORNEREX.BB_GlobalData.prevWorldMapIndex, 4);
            }

            // CloseRewardBox unregisters the back handler; SetRewardGage then recomputes the
            // button from the tier just marked, so it moves on or hides.
            CloseRewardBox();
            SetRewardGage();
            
            BF_Singleton<BF_Sound>.Instance.PlayBgm();
            // Saved after the grant and the tier flag so both are persisted together.
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(true);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(true);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(true);

            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.RefreshBaseInfo(BF_Enum.eGameUi.WorldMap_Ui);
        }

        /// <summary>
        /// Pays for a re-draw in the currency given by retrtType[retryCount]. If the balance is
        /// short, a notice opens and the cards stay as they are.
        /// </summary>
        public void ButtonRewardBoxRetry() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Box_Open");

            // Same row derivation as ButtonReward: world index × 0.001.
            float rewardBoxIndex = LORNEREX.BB_GlobalData.prevWorldMapIndex * 0.001f;
            int rewardIndex = (int)rewardBoxIndex;

            // The Retry button only appears while retryCount is below retryPrice.Length (see
            // ActiveButton), which keeps retryPrice[retryCount] in range when this runs.
            if (BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).retrtType[retryCount] == 1) {
                if (BF_Singleton<BF_DataManager>.Instance.playerData.GetGold() < this.retryPrice) {
                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Gold_Insufficiency_Warn"), null, true);
                } else {
                    BF_Singleton<BF_DataManager>.Instance.playerData.SubGold(retryPrice);

                    SetRewardRetry(rewardIndex);
                }
            } else {
                if (this.retryPrice > BF_Singleton<BF_DataManager>.Instance.playerData.GetDiamond()) {
                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Warn"), null, true);
                } else {
                    BF_Singleton<BF_DataManager>.Instance.playerData.SubDiamond(retryPrice);
                    SetRewardRetry(rewardIndex);
                }
            }

            // Runs whether or not the payment went through, so the shared groups stay hidden while
            // the box remains open.
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(false);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(false);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(false);
        }

        /// <summary>
        /// Re-deals the box after a paid retry: clears this opening's draws and gold, re-shows the
        /// three face-down cards and advances to the next retry price. retryCount is kept so the
        /// cap holds across retries.
        /// </summary>
        public void SetRewardRetry(int _index) {
            // Refreshes the shared user info so the deducted gold or diamonds show at once.
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetUserInfo();
            popupItemIndex.Clear();
            popupItemCount.Clear();
            itemlist.Clear();
            sponsorList.Clear();
            getGold = 0;
            openCount = 0;
            RectTransforms["Button_Retry"].gameObject.SetActive(false);
            RectTransforms["Button_Ok"].gameObject.SetActive(false);

            RectTransforms["WorldMap_RewardPopup_Card1_Button"].gameObject.SetActive(true);
            RectTransforms["WorldMap_RewardPopup_Card1_back"].gameObject.SetActive(true);

            RectTransforms["WorldMap_RewardPopup_Card2_Button"].gameObject.SetActive(true);
            RectTransforms["WorldMap_RewardPopup_Card2_back"].gameObject.SetActive(true);

            RectTransforms["WorldMap_RewardPopup_Card3_Button"].gameObject.SetActive(true);
            RectTransforms["WorldMap_RewardPopup_Card3_back"].gameObject.SetActive(true);

            RewardBoxPopupAni.DORewind();
            RewardBoxCardScaleAni1.DORewind();
            RewardBoxCardScaleAni2.DORewind();
            RewardBoxCardScaleAni3.DORewind();
            RewardBoxCardMoveAni1.DORewind();
            RewardBoxCardMoveAni2.DORewind();
            RewardBoxCardMoveAni3.DORewind();

            RewardBoxPopupAni.DORestart();

            // Advances retryCount and clamps the price index to the last slot. Example with 3
            // prices: after the third retry retryCount is 3, the price stays at slot 2, the label
            // shows 0 left, and ActiveButton will show NoRetry.
            retryCount++;
            if (BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retryPrice.Length <= retryCount) {
                retryPrice = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retryPrice[BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retryPrice.Length - 1];
            } else {
                retryPrice = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retryPrice[retryCount];
            }

            // The currency type index is clamped to retrtType's last slot the same way, so the
            // icon lookup stays in range.
            if (BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retrtType[Mathf.Min(retryCount, BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retrtType.Length - 1)] == 1) {
                Sprites["Price_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_gold_img02");
            } else {
                Sprites["Price_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_dia_img02");
            }

            Labels["RewardBox_Retrycaution_Text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_RewardBox_Reopen_Counts"), BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retryPrice.Length - retryCount);
            Labels["Price_Text"].text = retryPrice.ToString();
        }

        /// <summary>
        /// Reveals card 1: draws a category by the table's categoryRate, then a reward within it,
        /// records it for the popup and the grant, and hides the card button so it can't be tapped
        /// twice.
        /// </summary>
        public void ButtonRewardCard1() {
            // Registers the empty back handler so a back press during the reveal does not close
            // the box; ButtonRewardBoxOk removes it.
            SetEnableBackbutton(true);

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            float rewardBoxIndex = LORNEREX.BB_GlobalData.prevWorldMapIndex * 0.001f;
            int rewardIndex = (int)rewardBoxIndex;

            float[] RewardRateKind = new float[3];
            RewardRateKind = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).categoryRate;

            // ProbabilityRandom returns an index into the rate array: 0 is an item, 1 a sponsor
            // item, 2 gold. Any other result records nothing, yet the card still counts as opened.
            int category = BF_Util.ProbabilityRandom(RewardRateKind);
            if (category == 0) {
                float[] RewardRateItem = new float[4];
                RewardRateItem = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).itemRate;

                // The picked index selects matching entries in itemLists and itemCounts, so the
                // rate, item and count arrays must line up.
                int pick = BF_Util.ProbabilityRandom(RewardRateItem);
                ItemInfo _info = new ItemInfo();
                _info.isItemWear = false;
                _info.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).itemLists[pick];
                _info.itemCount = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).itemCounts[pick];
                itemlist.Add(_info);

                Texture _itemicon = null;
                // Thumbnails: indexes 500 and up use the capsule art, 400 to 499 the line art, and
                // anything lower gets no icon (null texture).
                if (_info.itemIndex >= 700) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _info.itemIndex)) as Texture;
                } else if (_info.itemIndex >= 600) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _info.itemIndex)) as Texture;
                } else if (_info.itemIndex >= 500) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _info.itemIndex)) as Texture;
                } else if (_info.itemIndex >= 400) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_line_thum{0}", _info.itemIndex)) as Texture;
                }

                Textures["WorldMap_RewardPopup_Card1_item_icon"].texture = _itemicon;
                Labels["WorldMap_RewardPopup_Card1_item_name_Text"].text = string.Format("{0}", BF_Singleton<BF_Localization>.Instance.GetTextTblItem((string.Format("tbl_item_name_{0}", _info.itemIndex))));
                Labels["WorldMap_RewardPopup_Card1_item_counter_Text"].text = string.Format("X{0}", _info.itemCount);

                // Each revealed card adds exactly one entry to both popup lists, keeping them the
                // same length.
                popupItemIndex.Add(_info.itemIndex);
                popupItemCount.Add(_info.itemCount);

            } else if (category == 1) {
                float[] RewardRateSponsor = new float[15];
                RewardRateSponsor = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).sponsorRate;

                // The sponsor pick selects from sponsorLists. The count comes from the sponsor
                // table's duraction, not from the box table.
                int pick = BF_Util.ProbabilityRandom(RewardRateSponsor);
                ItemInfo _info = new ItemInfo();
                _info.isItemWear = false;
                _info.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).sponsorLists[pick];
                tbl_sponsor itemsponcer = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_info.itemIndex);
                _info.itemCount = itemsponcer.duraction;
                sponsorList.Add(_info);

                Texture _itemicon = null;
                // Sponsor types 8 to 15 each have their own thumbnail folder; any other type
                // leaves the icon null.
                if (itemsponcer.type == 15) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 14) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 13) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 12) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 11) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 10) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 9) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 8) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _info.itemIndex)) as Texture;
                }
                Textures["WorldMap_RewardPopup_Card1_item_icon"].texture = _itemicon;
                Labels["WorldMap_RewardPopup_Card1_item_name_Text"].text = string.Format("{0}", itemsponcer.name);
                // A negative duration is displayed as the infinity sign; zero and positive values
                // show as x and the number.
                if (_info.itemCount < 0) {
                    Labels["WorldMap_RewardPopup_Card1_item_counter_Text"].text = string.Format("{0}", "∞");
                } else {
                    Labels["WorldMap_RewardPopup_Card1_item_counter_Text"].text = string.Format("x{0}", _info.itemCount);
                }

                popupItemIndex.Add(_info.itemIndex);
                popupItemCount.Add(_info.itemCount);
            } else if (category == 2) {
                float[] RewardRateMoney = new float[5];
                RewardRateMoney = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyRate;

                int rewardCount = BF_Util.ProbabilityRandom(RewardRateMoney);
                // Gold from several cards adds up in getGold. The popup gets the single card's
                // amount under item index 0.
                getGold += BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyAmountLists[rewardCount];

                Textures["WorldMap_RewardPopup_Card1_item_icon"].texture = Resources.Load("Texture/UI/Common/SYSAFEN_upmenu_gold_img02") as Texture;
                Labels["WorldMap_RewardPopup_Card1_item_name_Text"].text = string.Format("{0}", BF_Singleton<BF_Localization>.Instance.GetTextTblItem("Common_Title_FreeGold_M"));
                Labels["WorldMap_RewardPopup_Card1_item_counter_Text"].text = string.Format("X{0}", BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyAmountLists[rewardCount]);

                popupItemIndex.Add(0);
                popupItemCount.Add(BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyAmountLists[rewardCount]);
            }

            // Hiding the card button makes each card count at most once toward openCount within an
            // opening.
            RectTransforms["WorldMap_RewardPopup_Card1_Button"].gameObject.SetActive(false);
            openCount++;

            ActiveButton();
        }

        /// <summary>
        /// Same draw as card 1, writing to card 2's icon and labels; the shared lists and getGold
        /// gather all three cards.
        /// </summary>
        public void ButtonRewardCard2() {
            SetEnableBackbutton(true);


            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            float rewardBoxIndex = LORNEREX.BB_GlobalData.prevWorldMapIndex * 0.001f;
            int rewardIndex = (int)rewardBoxIndex;

            float[] RewardRateKind = new float[3];
            RewardRateKind = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).categoryRate;

            // Each card draws independently, so two cards can produce the same item and both are
            // granted.
            int category = BF_Util.ProbabilityRandom(RewardRateKind);
            if (category == 0) {
                float[] RewardRateItem = new float[4];
                RewardRateItem = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).itemRate;

                int pick = BF_Util.ProbabilityRandom(RewardRateItem);
                ItemInfo _info = new ItemInfo();
                _info.isItemWear = false;
                _info.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).itemLists[pick];
                _info.itemCount = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).itemCounts[pick];
                itemlist.Add(_info);

                Texture _itemicon = null;
                if (_info.itemIndex >= 700) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _info.itemIndex)) as Texture;
                } else if (_info.itemIndex >= 600) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _info.itemIndex)) as Texture;
                } else if (_info.itemIndex >= 500) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _info.itemIndex)) as Texture;
                } else if (_info.itemIndex >= 400) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_line_thum{0}", _info.itemIndex)) as Texture;
                }

                Textures["WorldMap_RewardPopup_Card2_item_icon"].texture = _itemicon;
                Labels["WorldMap_RewardPopup_Card2_item_name_Text"].text = string.Format("{0}", BF_Singleton<BF_Localization>.Instance.GetTextTblItem((string.Format("tbl_item_name_{0}", _info.itemIndex))));
                Labels["WorldMap_RewardPopup_Card2_item_counter_Text"].text = string.Format("X{0}", _info.itemCount);

                popupItemIndex.Add(_info.itemIndex);
                popupItemCount.Add(_info.itemCount);

            } else if (category == 1) {
                float[] RewardRateSponsor = new float[15];
                RewardRateSponsor = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).sponsorRate;

                // Sponsor draws are added to sponsorList as separate entries even when they
                // repeat, and rewardSave grants each one.
                int pick = BF_Util.ProbabilityRandom(RewardRateSponsor);
                ItemInfo _info = new ItemInfo();
                _info.isItemWear = false;
                _info.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).sponsorLists[pick];
                tbl_sponsor itemsponcer = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_info.itemIndex);
                _info.itemCount = itemsponcer.duraction;
                sponsorList.Add(_info);

                Texture _itemicon = null;
                if (itemsponcer.type == 15) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 14) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 13) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 12) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 11) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 10) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 9) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 8) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _info.itemIndex)) as Texture;
                }
                Textures["WorldMap_RewardPopup_Card2_item_icon"].texture = _itemicon;
                Labels["WorldMap_RewardPopup_Card2_item_name_Text"].text = string.Format("{0}", itemsponcer.name);
                if (_info.itemCount < 0) {
                    Labels["WorldMap_RewardPopup_Card2_item_counter_Text"].text = string.Format("{0}", "∞");
                } else {
                    Labels["WorldMap_RewardPopup_Card2_item_counter_Text"].text = string.Format("x{0}", _info.itemCount);
                }

                popupItemIndex.Add(_info.itemIndex);
                popupItemCount.Add(_info.itemCount);
            } else if (category == 2) {
                float[] RewardRateMoney = new float[5];
                RewardRateMoney = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyRate;

                // The gold amount comes from moneyAmountLists at the drawn index; moneyRate must
                // line up with that list.
                int rewardCount = BF_Util.ProbabilityRandom(RewardRateMoney);
                getGold += BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyAmountLists[rewardCount];

                Textures["WorldMap_RewardPopup_Card2_item_icon"].texture = Resources.Load("Texture/UI/Common/SYSAFEN_upmenu_gold_img02") as Texture;
                Labels["WorldMap_RewardPopup_Card2_item_name_Text"].text = string.Format("{0}", BF_Singleton<BF_Localization>.Instance.GetTextTblItem("Common_Title_FreeGold_M"));
                Labels["WorldMap_RewardPopup_Card2_item_counter_Text"].text = string.Format("X{0}", BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyAmountLists[rewardCount]);

                popupItemIndex.Add(0);
                popupItemCount.Add(BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyAmountLists[rewardCount]);
            }


            // Hides card 2's button and counts it, the same as card 1.
            RectTransforms["WorldMap_RewardPopup_Card2_Button"].gameObject.SetActive(false);
            openCount++;

            ActiveButton();
        }

        /// <summary>
        /// Same draw as card 1, writing to card 3's icon and labels.
        /// </summary>
        public void ButtonRewardCard3() {
            SetEnableBackbutton(true);


            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            float rewardBoxIndex = LORNEREX.BB_GlobalData.prevWorldMapIndex * 0.001f;
            int rewardIndex = (int)rewardBoxIndex;

            float[] RewardRateKind = new float[3];
            RewardRateKind = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).categoryRate;
            // The category draw uses the same table row as the other cards, so all three cards
            // share one probability table.
            int category = BF_Util.ProbabilityRandom(RewardRateKind);
            if (category == 0) {
                float[] RewardRateItem = new float[4];
                RewardRateItem = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).itemRate;

                int pick = BF_Util.ProbabilityRandom(RewardRateItem);
                ItemInfo _info = new ItemInfo();
                _info.isItemWear = false;
                _info.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).itemLists[pick];
                _info.itemCount = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).itemCounts[pick];
                itemlist.Add(_info);

                Texture _itemicon = null;
                if (_info.itemIndex >= 700) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _info.itemIndex)) as Texture;
                } else if (_info.itemIndex >= 600) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _info.itemIndex)) as Texture;
                } else if (_info.itemIndex >= 500) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", _info.itemIndex)) as Texture;
                } else if (_info.itemIndex >= 400) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_line_thum{0}", _info.itemIndex)) as Texture;
                }

                Textures["WorldMap_RewardPopup_Card3_item_icon"].texture = _itemicon;
                Labels["WorldMap_RewardPopup_Card3_item_name_Text"].text = string.Format("{0}", BF_Singleton<BF_Localization>.Instance.GetTextTblItem((string.Format("tbl_item_name_{0}", _info.itemIndex))));
                Labels["WorldMap_RewardPopup_Card3_item_counter_Text"].text = string.Format("X{0}", _info.itemCount);

                popupItemIndex.Add(_info.itemIndex);
                popupItemCount.Add(_info.itemCount);
            } else if (category == 1) {
                float[] RewardRateSponsor = new float[15];
                RewardRateSponsor = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).sponsorRate;

                // The sponsor row is fetched again from BF_Table by the picked index for name,
                // type and duration.
                int pick = BF_Util.ProbabilityRandom(RewardRateSponsor);
                ItemInfo _info = new ItemInfo();
                _info.isItemWear = false;
                _info.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).sponsorLists[pick];
                tbl_sponsor itemsponcer = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_info.itemIndex);
                _info.itemCount = itemsponcer.duraction;
                sponsorList.Add(_info);

                Texture _itemicon = null;
                if (itemsponcer.type == 15) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 14) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 13) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 12) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 11) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 10) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 9) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _info.itemIndex)) as Texture;
                } else if (itemsponcer.type == 8) {
                    _itemicon = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _info.itemIndex)) as Texture;
                }
                Textures["WorldMap_RewardPopup_Card3_item_icon"].texture = _itemicon;
                Labels["WorldMap_RewardPopup_Card3_item_name_Text"].text = string.Format("{0}", itemsponcer.name);
                if (_info.itemCount < 0) {
                    Labels["WorldMap_RewardPopup_Card3_item_counter_Text"].text = string.Format("{0}", "∞");
                } else {
                    Labels["WorldMap_RewardPopup_Card3_item_counter_Text"].text = string.Format("x{0}", _info.itemCount);
                }
                popupItemIndex.Add(_info.itemIndex);
                popupItemCount.Add(_info.itemCount);

            } else if (category == 2) {
                float[] RewardRateMoney = new float[5];
                RewardRateMoney = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyRate;

                // The gold pick adds to getGold alongside any gold from cards 1 and 2.
                int rewardCount = BF_Util.ProbabilityRandom(RewardRateMoney);
                getGold += BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyAmountLists[rewardCount];

                Textures["WorldMap_RewardPopup_Card3_item_icon"].texture = Resources.Load("Texture/UI/Common/SYSAFEN_upmenu_gold_img02") as Texture;
                Labels["WorldMap_RewardPopup_Card3_item_name_Text"].text = string.Format("{0}", BF_Singleton<BF_Localization>.Instance.GetTextTblItem("Common_Title_FreeGold_M"));
                Labels["WorldMap_RewardPopup_Card3_item_counter_Text"].text = string.Format("X{0}", BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyAmountLists[rewardCount]);

                popupItemIndex.Add(0);
                popupItemCount.Add(BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).moneyAmountLists[rewardCount]);
            }

            // Hides card 3's button and counts it; ActiveButton acts once all three are counted,
            // in any order.
            RectTransforms["WorldMap_RewardPopup_Card3_Button"].gameObject.SetActive(false);
            openCount++;

            ActiveButton();
        }

        /// <summary>
        /// Once all three cards are revealed, shows OK, and shows either Retry or the NoRetry
        /// notice depending on whether retries remain. Fewer than three revealed cards leave the
        /// buttons as they are.
        /// </summary>
        private void ActiveButton() {
            if (openCount >= 3) {
                BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(false);
                BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(false);
                BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(false);

                // Row is world index × 0.001 again, so the retry cap uses the same table entry as
                // the prices.
                float rewardBoxIndex = LORNEREX.BB_GlobalData.prevWorldMapIndex * 0.001f;
                int rewardIndex = (int)rewardBoxIndex;
                RectTransforms["Button_Ok"].gameObject.SetActive(true);

                // No retries remain once retryCount reaches the number of price slots; the notice
                // is then filled with a remaining count of 0.
                if (retryCount >= BF_Singleton<BF_Table>.Instance.GetTblRewardBox(rewardIndex).retryPrice.Length) {
                    RectTransforms["Button_Retry"].gameObject.SetActive(false);
                    RectTransforms["NoRetry"].gameObject.SetActive(true);
                    Labels["RewardBox_NoRetry_Text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_RewardBox_Reopen_Counts"), 0);
                } else {
                    RectTransforms["Button_Retry"].gameObject.SetActive(true);
                    RectTransforms["NoRetry"].gameObject.SetActive(false);
                }
            }
        }

        #endregion

        #region LICENCE POPUP

        /// <summary>
        /// Opens the license popup for the displayed world after the tap sound.
        /// </summary>
        public void ButtonLicence() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            OpenLicensePopup();
        }

        /// <summary>
        /// Closes the popup and removes its back handler; the same method is what is registered as
        /// the back handler.
        /// </summary>
        public void ButtonLicenceOk() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonLicenceOk);
            CloseLicensePopup();
        }

        /// <summary>
        /// Hands the lists filled by OpenLicensePopup to the reward popup, with
        /// LicenceRewardComplete as its callback, then closes the license popup and drops its back
        /// handler.
        /// </summary>
        public void ButtonLicenceReward() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info"), rewardItemIndex, rewardItemCount, LicenceRewardComplete, true);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonLicenceOk);
            CloseLicensePopup();
        }

        /// <summary>
        /// Callback after the license reward popup: sends an analytics event named after the world
        /// number (e.g. GAINw2License), updates the mission status, grants one badge and the quest
        /// gold, then saves and refreshes the shared info.
        /// </summary>
        public void LicenceRewardComplete()
        {
            var playerCtrl = SimpleIoc.Default.GetInstance<PlayerViewModel>();

            float temp = LORNEREX.BB_GlobalData.prevWorldMapIndex;
            temp *= 0.0001f;
            BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention(string.Format("GAINw{0}License", (int)temp));

            // Runs before the badge and gold grant; the world's quest table row is read right
            // after it.
            _questVm.SetLicenseMissionStatus(LORNEREX.BB_GlobalData.prevWorldMapIndex);

            tbl_quest tblQuest = BF_Singleton<BF_Table>.Instance.GetTblQuest(_questVm.GetLicenseMissionIndex(LORNEREX.BB_GlobalData.prevWorldMapIndex));
            playerCtrl.AddItemBadge(tblQuest.index, 1);
            BF_Singleton<BF_DataManager>.Instance.playerData.AddGold(tblQuest.rewardGold);

            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.RefreshBaseInfo(BF_Enum.eGameUi.WorldMap_Ui);
        }

        /// <summary>
        /// Fills the license popup: quest text, badge art, ability line, prerequisite tip, state
        /// slot and claim button. It registers ButtonLicenceOk as the back handler last, and
        /// OnDisable or the close buttons remove it.
        /// </summary>
        private void OpenLicensePopup() {
            // Emptied first so the claim button can only hand out rewards computed in this
            // opening.
            rewardItemIndex.Clear();
            rewardItemCount.Clear();

            RectTransforms["LicenseQuest_progress_slot"].gameObject.SetActive(false);
            RectTransforms["LicenseQuest_complete_slot"].gameObject.SetActive(false);
            RectTransforms["LicenseQuest_lock_slot"].gameObject.SetActive(false);

            RectTransforms["WorldMap_LicensePopup"].gameObject.SetActive(true);
            RectTransforms["SYSAFEN_complete_mark_icon"].gameObject.SetActive(false);

            tbl_quest tblQuest = BF_Singleton<BF_Table>.Instance.GetTblQuest(_questVm.GetLicenseMissionIndex(LORNEREX.BB_GlobalData.prevWorldMapIndex));
            Labels["LicenseQuest_Detail_text"].text = GetQuestLocalization(tblQuest);
            Textures["LicenseQuest_item_icon"].texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", tblQuest.index)) as Texture;

            Labels["License_title_name_text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblBadge(string.Format("tbl_badge_name_{0}", tblQuest.index));
            Labels["License_title_name_detail_text"].text = GetAbilityInfo(tblQuest.index);

            int tempIndex = 0;
            // The tip names the previous badge (quest index − 1) as a condition, e.g. quest 3
            // refers to badge 2. Quests with index 1 or lower get no tip.
            tempIndex = tblQuest.index - 1;

            if (tempIndex < 1)
            {
                RectTransforms["LicenseQuest_Tip_text"].gameObject.SetActive(false);
                Labels["LicenseQuest_Tip_text"].text = string.Empty;
            }
            else
            {
                RectTransforms["LicenseQuest_Tip_text"].gameObject.SetActive(true);
                Labels["LicenseQuest_Tip_text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_License_Condition"), BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", LORNEREX.BB_GlobalData.prevWorldMapIndex)), BF_Singleton<BF_Localization>.Instance.GetTextTblBadge(string.Format("tbl_badge_name_{0}", tempIndex)));
            }

            QuestInfo questInfo = _questVm.GetLicenseMissionInfo(LORNEREX.BB_GlobalData.prevWorldMapIndex);
            // The slots are exclusive: complete when the reward-complete flag is set, progress
            // when the quest has started, locked otherwise.
            if (questInfo.isQuestRewardComplete)
            {
                RectTransforms["LicenseQuest_complete_slot"].gameObject.SetActive(true);
            }
            else if (questInfo.isQuestStart)
            {
                RectTransforms["LicenseQuest_progress_slot"].gameObject.SetActive(true);

                RectTransforms["LicenseQuest_progress_title_Text"].gameObject.SetActive(false);
                RectTransforms["LicenseQuest_complete_title_Text"].gameObject.SetActive(false);

                // Inside the progress slot, the title reads complete once the first reward flag is
                // set; the count line shows caught/target, e.g. 7/10.
                if (questInfo.isQuestReward[0])
                {
                    RectTransforms["LicenseQuest_complete_title_Text"].gameObject.SetActive(true);
                }
                else
                {
                    RectTransforms["LicenseQuest_progress_title_Text"].gameObject.SetActive(true);
                }

                Labels["LicenseQuest_progress_Text"].text = string.Format("{0}/{1}", _questVm.GetLicenseMissionCount(LORNEREX.BB_GlobalData.prevWorldMapIndex), BF_Singleton<BF_Table>.Instance.GetTblQuest(_questVm.GetLicenseMissionIndex(LORNEREX.BB_GlobalData.prevWorldMapIndex)).fishCountsList[0]);
            }
            else
            {
                RectTransforms["LicenseQuest_lock_slot"].gameObject.SetActive(true);
            }

            // The claim button is enabled only when the mission count equals the first target
            // count exactly and GetLicenseMissionStatus is true. The reward is the badge (index,
            // count 1) plus the quest gold under index 0.
            if (_questVm.GetLicenseMissionCount(LORNEREX.BB_GlobalData.prevWorldMapIndex) == BF_Singleton<BF_Table>.Instance.GetTblQuest(_questVm.GetLicenseMissionIndex(LORNEREX.BB_GlobalData.prevWorldMapIndex)).fishCountsList[0]) {
                if (_questVm.GetLicenseMissionStatus(LORNEREX.BB_GlobalData.prevWorldMapIndex)) {
                    rewardItemIndex.Add(tblQuest.index);
                    rewardItemCount.Add(1);

                    rewardItemIndex.Add(0);
                    rewardItemCount.Add(tblQuest.rewardGold);

                    Buttons["ButtonReward"].enabled = true;
                    Labels["ButtonReward_Text"].color = Color.white;
                    Sprites["ButtonReward_Bg"].color = new Color(36.0f / 255.0f, 95.0f / 255.0f, 178.0f / 255.0f, 255.0f / 255.0f);
                } else {
                    // At the target but with GetLicenseMissionStatus false, the button is greyed
                    // out and the complete mark is shown.
                    Buttons["ButtonReward"].enabled = false;
                    Labels["ButtonReward_Text"].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
                    Sprites["ButtonReward_Bg"].color = Color.gray;
                    RectTransforms["SYSAFEN_complete_mark_icon"].gameObject.SetActive(true);
                }
            } else {
                Buttons["ButtonReward"].enabled = false;
                Labels["ButtonReward_Text"].color = new Color(0.3f, 0.3f, 0.3f, 1.0f);
                Sprites["ButtonReward_Bg"].color = Color.gray;
            }

            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonLicenceOk);
        }

        /// <summary>
        /// Builds one ability line from the badge row; the first positive stat wins, in the order
        /// attack, attack speed, gold gain, reel speed, line length. With none positive the result
        /// is empty.
        /// </summary>
        private string GetAbilityInfo(int _questIndex) {
            string abilityInfo = string.Empty;

            tbl_badge tblBadge = BF_Singleton<BF_Table>.Instance.GetTblBadge(_questIndex);
            if (tblBadge.attackIncrease > 0) {
                abilityInfo = string.Format("{0} + {1}", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L"), tblBadge.attackIncrease);
            } else if (tblBadge.speedUp > 0.0f) {
                // Ratio stats are shown as percentages, e.g. speedUp 0.15 reads "+ 15%";
                // lineLength is printed as stored with a % sign.
                abilityInfo = string.Format("{0} + {1}%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_L"), tblBadge.speedUp * 100);
            } else if (tblBadge.goldUp > 0.0f) {
                abilityInfo = string.Format("{0} + {1}%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_L"), tblBadge.goldUp * 100);
            } else if (tblBadge.chaDexIncrease > 0.0f) {
                abilityInfo = string.Format("{0} + {1}%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_L"), tblBadge.chaDexIncrease * 100);
            } else if (tblBadge.lineLength > 0.0f) {
                abilityInfo = string.Format("{0} + {1}%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_L"), tblBadge.lineLength);
            }

            return abilityInfo;
        }
        /// <summary>
        /// Fills the localised template for the quest's questForm with the arguments that form
        /// expects; forms outside 1 to 43 return an empty string.
        /// </summary>
        public string GetQuestLocalization(tbl_quest _questData) {
            string formTempString = string.Empty;
            // string.Format throws FormatException if a template uses more placeholders than the
            // arguments given for its form, and ignores extra arguments, so templates and this
            // switch must agree.
            string formString = GetQuestFormString(_questData.questForm);
            // Forms 1 to 3 take one, two or three fish name/count pairs; forms 4 to 6 take several
            // fish names followed by one shared count.
            if (_questData.questForm == 1) {
                formTempString = string.Format(formString, GetFishNameString(_questData.fishIdList[0]), _questData.fishCountsList[0]);
            } else if (_questData.questForm == 2) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    _questData.fishCountsList[0],
                    GetFishNameString(_questData.fishIdList[1]),
                    _questData.fishCountsList[1]);
            } else if (_questData.questForm == 3) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    _questData.fishCountsList[0],
                    GetFishNameString(_questData.fishIdList[1]),
                    _questData.fishCountsList[1],
                    GetFishNameString(_questData.fishIdList[2]),
                    _questData.fishCountsList[2]);
            } else if (_questData.questForm == 4) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    GetFishNameString(_questData.fishIdList[2]),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 5) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 6) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    GetFishNameString(_questData.fishIdList[2]),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 7) {
                // Forms 7 to 10 use the total weight with the current weight unit, preceded by one
                // to three fish names, or none for form 10.
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    _questData.fishSumWeight,
                    LORNEREX.BB_GlobalData.curUnitWeight.ToString());
            } else if (_questData.questForm == 8) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    _questData.fishSumWeight,
                    LORNEREX.BB_GlobalData.curUnitWeight.ToString());
            } else if (_questData.questForm == 9) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    GetFishNameString(_questData.fishIdList[2]),
                    _questData.fishSumWeight,
                    LORNEREX.BB_GlobalData.curUnitWeight.ToString());
            } else if (_questData.questForm == 10) {
                formTempString = string.Format(formString,
                    _questData.fishSumWeight,
                    LORNEREX.BB_GlobalData.curUnitWeight.ToString());
            } else if (_questData.questForm == 11) {
                // Forms 11 to 14 use the single-fish weight, the unit and a count, with one, two,
                // three or no fish names before them.
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    _questData.fishWeight,
                    LORNEREX.BB_GlobalData.curUnitWeight.ToString(),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 12) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    _questData.fishWeight,
                    LORNEREX.BB_GlobalData.curUnitWeight.ToString(),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 13) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    GetFishNameString(_questData.fishIdList[2]),
                    _questData.fishWeight,
                    LORNEREX.BB_GlobalData.curUnitWeight.ToString(),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 14) {
                formTempString = string.Format(formString,
                    _questData.fishWeight,
                    LORNEREX.BB_GlobalData.curUnitWeight.ToString(),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 15) {
                // Forms 15 to 22 mirror 7 to 14 but with total or single-fish length and the
                // current fish length unit.
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    _questData.fishSumLength,
                    LORNEREX.BB_GlobalData.curUnitLengthFish.ToString());
            } else if (_questData.questForm == 16) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    _questData.fishSumLength,
                    LORNEREX.BB_GlobalData.curUnitLengthFish.ToString());
            } else if (_questData.questForm == 17) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    GetFishNameString(_questData.fishIdList[2]),
                    _questData.fishSumLength,
                    LORNEREX.BB_GlobalData.curUnitLengthFish.ToString());
            } else if (_questData.questForm == 18) {
                formTempString = string.Format(formString,
                    _questData.fishSumLength,
                    LORNEREX.BB_GlobalData.curUnitLengthFish.ToString());
            } else if (_questData.questForm == 19) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    _questData.fishLength,
                    LORNEREX.BB_GlobalData.curUnitLengthFish.ToString(),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 20) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    _questData.fishLength,
                    LORNEREX.BB_GlobalData.curUnitLengthFish.ToString(),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 21) {
                formTempString = string.Format(formString,
                    GetFishNameString(_questData.fishIdList[0]),
                    GetFishNameString(_questData.fishIdList[1]),
                    GetFishNameString(_questData.fishIdList[2]),
                    _questData.fishLength,
                    LORNEREX.BB_GlobalData.curUnitLengthFish.ToString(),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 22) {
                formTempString = string.Format(formString,
                    _questData.fishLength,
                    LORNEREX.BB_GlobalData.curUnitLengthFish.ToString(),
                    _questData.fishCountsList[0]);
            } else if (_questData.questForm == 23) {
                // Form 23 takes only a count, form 24 only functionCounts, and forms 25 to 30 an
                // item name with its count.
                formTempString = string.Format(formString, _questData.fishCountsList[0]);
            } else if (_questData.questForm == 24) {
                formTempString = string.Format(formString, _questData.functionCounts);
            } else if (_questData.questForm >= 25 && _questData.questForm <= 30) {
                formTempString = string.Format(formString,
                    BF_Singleton<BF_Localization>.Instance.GetTextTblItem((string.Format("tbl_item_name_{0}", _questData.itemId))),
                    _questData.itemCount);
            } else if (_questData.questForm == 31) {
                // Form 31 turns functionType into the number passed as the first argument: 5→5,
                // 6→8, 7→9, 8→11, 9→12, 10→13. Any other type passes 0.
                int tempIndex = 0;
                if (_questData.functionType == 5) {
                    tempIndex = 5;
                } else if (_questData.functionType == 6) {
                    tempIndex = 8;
                } else if (_questData.functionType == 7) {
                    tempIndex = 9;
                } else if (_questData.functionType == 8) {
                    tempIndex = 11;
                } else if (_questData.functionType == 9) {
                    tempIndex = 12;
                } else if (_questData.functionType == 10) {
                    tempIndex = 13;
                }
                formTempString = string.Format(formString, tempIndex, _questData.functionCounts);
            } else if (_questData.questForm >= 32 && _questData.questForm <= 43) {
                // Forms 32 to 43 all take functionCounts as their only argument.
                formTempString = string.Format(formString, _questData.functionCounts);
            }
            return formTempString;
        }

        /// <summary>
        /// Template key is tbl_quest_form_ followed by the form number, e.g. tbl_quest_form_7.
        /// </summary>
        public string GetQuestFormString(int _formIndex) {
            return (BF_Singleton<BF_Localization>.Instance.GetTextTblQuest(string.Format("tbl_quest_form_{0}", _formIndex)));
        }

        /// <summary>
        /// Fish names are localised by key, e.g. fish 12 → tbl_fishInfo_name_12.
        /// </summary>
        public string GetFishNameString(int _fishIndex) {
            return BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _fishIndex));
        }

        /// <summary>
        /// Only hides the popup; callers that registered the back handler remove it themselves.
        /// </summary>
        private void CloseLicensePopup() {
            RectTransforms["WorldMap_LicensePopup"].gameObject.SetActive(false);
        }

        #endregion

        /// <summary>
        /// Shows the tournament mark for the displayed world on the open panel; StartTournamentTime
        /// calls it before showing that panel.
        /// </summary>
        private void SetTournamentOpenState() {
            Texture tournamentMark = ResourcesHelper.LoadTournamentMark(LORNEREX.BB_GlobalData.prevWorldMapIndex);
            Textures["Tournament_Open_TournamentMark_icon"].texture = tournamentMark;
        }
    }
}
