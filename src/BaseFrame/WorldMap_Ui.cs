/*
 * Drives a world map screen that shows one map at a time, chosen by
 * BB_GlobalData.prevWorldMapIndex in steps of 10000, with three stage entries at offsets 1000,
 * 2000 and 3000 and a tournament entry at offset 0. OnSpawned resolves the view models and calls
 * InitData, which rewinds every tween and then refreshes the stage panels, the fish-count reward
 * gauge, the paging controls, the licence panel, the tournament countdown and the last-played
 * marker. The paging buttons change the global index and run InitData again. A reward-box popup
 * reveals three randomly drawn cards, lets the player pay to redraw, and grants only the final
 * draw through a reward popup callback. A licence popup shows badge quest progress and grants its
 * reward the same way, with back-button handlers registered on UiNavigation while popups are open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SYSAFEN;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    /// <summary>
    /// Every UI element is fetched by GameObject name from the RectTransforms, Buttons, Labels,
    /// Sprites and Textures lookups that the base class fills in Awake. The string keys used
    /// throughout must match the object names in the prefab.
    /// </summary>
    public class WorldMap_Ui : IBaseUi
    {
        /// <summary>
        /// Page-indicator tints applied in SetMoveMapInfo: the dot for the shown map gets
        /// worldSelectColor and the other three get worldNonSelctColor.
        /// </summary>
        private Color worldSelectColor = Color.white;
        private Color worldNonSelctColor = Color.gray;
        
        /// <summary>
        /// Names accepted by OpenUri. The incoming string is parsed with Enum.Parse, so it must
        /// match a member name exactly, including case.
        /// </summary>
        public enum URI
        {
            Tournament,
        }

        #region Serialize Field

        /// <summary>
        /// Content of the map scroll view. ResizeScrollContent scales it uniformly to cover the
        /// canvas, and WroldMapGridAniPlay slides it sideways after each refresh.
        /// </summary>
        [SerializeField] private RectTransform _scrollContent;
        /// <summary>
        /// Slide tween on the scroll content. Its end value is rewritten and the tween rebuilt
        /// before every slide, so the inspector end value is not what plays.
        /// </summary>
        [SerializeField] private DOTweenAnimation _scrollTween;
        /// <summary>
        /// Red mark on the next-map button, switched on or off from the stage model's notification
        /// check at the end of SetWorldMapInfo.
        /// </summary>
        [SerializeField] private GameObject _nextBtnRedMark;
        
        #endregion

        #region Local Field

        /// <summary>
        /// Tint for the location sprites of an unlocked stage. CloseColor keeps white but lowers
        /// alpha to 100/255, about 0.39, so locked stages look faded.
        /// </summary>
        private Color OpneColor = Color.white;
        private Color CloseColor = new Color(1, 1, 1, 100f / 255);

        /// <summary>
        /// Pulsing markers for the last played location. As wired in Init, ani1 is the tournament
        /// point and ani2 to ani4 belong to stages 1 to 3, so the numbering is shifted by one
        /// against the stage names.
        /// </summary>
        private DOTweenAnimation stagePointAni1;
        private DOTweenAnimation stagePointAni2;
        private DOTweenAnimation stagePointAni3;
        private DOTweenAnimation stagePointAni4;

        #endregion

        #region Reward Box

        /// <summary>
        /// Root of the reward-box popup. The popup tween plays on open, and each of the three cards
        /// has a scale tween and a move tween; all seven are rewound before every open and every
        /// redraw so a card never starts half-turned.
        /// </summary>
        private GameObject RewardBoxPopup;
        private DOTweenAnimation RewardBoxPopupAni;
        private DOTweenAnimation RewardBoxCardScaleAni1;
        private DOTweenAnimation RewardBoxCardScaleAni2;
        private DOTweenAnimation RewardBoxCardScaleAni3;
        private DOTweenAnimation RewardBoxCardMoveAni1;
        private DOTweenAnimation RewardBoxCardMoveAni2;
        private DOTweenAnimation RewardBoxCardMoveAni3;

        #endregion

        #region License

        /// <summary>
        /// Cached in Init from WorldMap_LicensePopup; the licence methods switch that same object
        /// on and off through RectTransforms.
        /// </summary>
        private GameObject LicencePopup;

        #endregion

        /// <summary>
        /// Help buttons wired in Awake, each opening the question-mark popup with its own content
        /// key.
        /// </summary>
        [SerializeField] private Button _questionWorldmap;
        [SerializeField] private Button _questionReward1;
        [SerializeField] private Button _questionReward2;
        [SerializeField] private Button _questionLicense;
        /// <summary>
        /// View models resolved from the IoC container in OnSpawned. Anything that reads them must
        /// run after OnSpawned.
        /// </summary>
        private TournamentViewModel _tournamentVm;
        private QuestViewModel _questVm;
        private InventoryViewModel _inventoryVm;
        private StageViewModel _stageVm;
        private PlayerViewModel _playerVm;
        private PlayStateViewModel _playStateVm;
        /// <summary>
        /// Reward list handed to the reward popups. The reward box appends one entry per revealed
        /// card, while OpenLicensePopup replaces the list with the licence quest's rewards plus the
        /// badge, so both flows share this field.
        /// </summary>
        private List<RewardItemDesc> _rewardItemDescs = new List<RewardItemDesc>();

        /// <summary>
        /// Pending grants for the current reward-box draw: ordinary items, sponsor items and,
        /// below, summed gold. They are applied only in OnCompleteRewardSave and cleared on every
        /// open and every redraw, so a discarded draw is never granted.
        /// </summary>
        private List<ItemInfo> itemlist = new List<ItemInfo>();
        private List<ItemInfo> sponsorList = new List<ItemInfo>();
        /// <summary>
        /// Handle of the running tournament countdown. StartTournamentTime stops it before starting
        /// another, so only one coroutine writes the countdown labels.
        /// </summary>
        private Coroutine _tournamentTimer;
        /// <summary>
        /// One entry per revealed card in reveal order, with index 0 standing for gold. The two
        /// lists stay the same length because each reveal adds to both.
        /// </summary>
        private List<int> popupItemIndex = new List<int>();
        private List<int> popupItemCount = new List<int>();
        /// <summary>
        /// Whether EmptyBackbutton is currently registered on UiNavigation. SetEnableBackbutton
        /// compares against it so repeated calls do not register or unregister twice.
        /// </summary>
        private bool _isEnableBackbutton;

        /// <summary>
        /// getGold is the gold summed over revealed cards; openCount counts revealed cards, 0 to 3;
        /// retryCount counts paid redraws in the current box session; retryPrice is the cost of the
        /// next redraw.
        /// </summary>
        private int getGold;
        private int openCount;
        private int retryCount;
        private int retryPrice;

        #region Init

        /// <summary>
        /// Fills the name lookups first, because the button wiring and Init both index them. Work
        /// that depends on game data waits until OnSpawned, when the view models are available.
        /// </summary>
        private void Awake()
        {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();

            _questionWorldmap.onClick.AddListener(ButtonQuestionMark_WorldmapRewardBox);
            _questionReward1.onClick.AddListener(ButtonQuestionMark_RewardBox1);
            _questionReward2.onClick.AddListener(ButtonQuestionMark_RewardBox2);
            _questionLicense.onClick.AddListener(ButtonQuestionMark_License);

            // Caches tweens and popups by name; this needs only the lookups, not the view models.
            Init();
        }

        /// <summary>
        /// UsedImplicitly tells the IDE that the method is reached implicitly; nothing in this
        /// class calls it.
        /// </summary>
        [UsedImplicitly]
        private void OnSpawned()
        {
            // Resolves the view models on every spawn, before any refresh reads them.
            _tournamentVm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _stageVm = BF_App.Ioc.GetInstance<StageViewModel>();
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            _playStateVm = BF_App.Ioc.GetInstance<PlayStateViewModel>();
            
            // Stretches the screen to full size and recentres it, so the scroll scaling below
            // measures the final canvas.
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ExtendScreenFullSize(gameObject);
            transform.transform.localPosition = Vector3.zero;
            
            // Copies the current map into the prev* globals, which act as the working copy this
            // screen reads and pages through; paging then changes only prevWorldMapIndex and
            // leaves curMapId and curWorldMapIndex alone.
            BB_GlobalData.prevMapid = BB_GlobalData.curMapId;
            BB_GlobalData.prevWorldMapIndex = BB_GlobalData.curWorldMapIndex;

            // Scales the scroll content, then fills every panel from the view models.
            ResizeScrollContent();
            InitData();
        }

        /// <summary>
        /// If the screen is disabled while the licence popup is still open, ButtonLicenceOk is
        /// taken off UiNavigation's back events here, because only ButtonLicenceOk and
        /// ButtonLicenceReward remove it otherwise.
        /// </summary>
        private void OnDisable()
        {
            if (RectTransforms["WorldMap_LicensePopup"].gameObject.activeSelf == true)
            {
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonLicenceOk);
            }
        }

        /// <summary>
        /// Start runs once after Awake and reads _playStateVm, which OnSpawned supplies; InitData
        /// plays the same marker again on every refresh.
        /// </summary>
        private void Start()
        {
            LastStagePointAniPlay();
        }

        private void Init()
        {
            // Marker tweens are found by GameObject name. GetComponent returns null when the
            // object has no DOTweenAnimation, and the later Rewind and Restart calls would then
            // fail.
            stagePointAni1 = RectTransforms["Tournament_Location_01"].GetComponent<DOTweenAnimation>();
            stagePointAni2 = RectTransforms["Stage1_Location_01"].GetComponent<DOTweenAnimation>();
            stagePointAni3 = RectTransforms["Stage2_Location_01"].GetComponent<DOTweenAnimation>();
            stagePointAni4 = RectTransforms["Stage3_Location_01"].GetComponent<DOTweenAnimation>();

            RewardBoxPopupAni = RectTransforms["RewardBox_root"].GetComponent<DOTweenAnimation>();
            RewardBoxCardScaleAni1 = RectTransforms["WorldMap_RewardPopup_Card1"].GetComponent<DOTweenAnimation>();
            RewardBoxCardScaleAni2 = RectTransforms["WorldMap_RewardPopup_Card2"].GetComponent<DOTweenAnimation>();
            RewardBoxCardScaleAni3 = RectTransforms["WorldMap_RewardPopup_Card3"].GetComponent<DOTweenAnimation>();
            RewardBoxCardMoveAni1 = RectTransforms["WorldMap_RewardPopup_Card1_Move"].GetComponent<DOTweenAnimation>();
            RewardBoxCardMoveAni2 = RectTransforms["WorldMap_RewardPopup_Card2_Move"].GetComponent<DOTweenAnimation>();
            RewardBoxCardMoveAni3 = RectTransforms["WorldMap_RewardPopup_Card3_Move"].GetComponent<DOTweenAnimation>();

            // The reward button stays hidden until SetRewardGage finds an unclaimed tier the
            // player has reached.
            RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(false);

            RewardBoxPopup = RectTransforms["WorldMap_RewardPopup"].gameObject;
            LicencePopup = RectTransforms["WorldMap_LicensePopup"].gameObject;  // licence
        }

        private void InitData()
        {
            // A map index above 10000 means a previous map exists (maps are 10000, 20000, 30000,
            // 40000). If the previous map's licence reward is fully collected, this map's licence
            // quest has not started, and its first stage (index + 1000) is unlocked, the previous
            // map's completion is applied again. Example: on map 20000, with licence 10000
            // collected and stage 21000 unlocked, SetCompleteRewardLicense(10000) is called.
            if (BB_GlobalData.prevWorldMapIndex > 10000) //licence
            {
                int preMapIndex = BB_GlobalData.prevWorldMapIndex - 10000;
                
                QuestGroupBundle.QuestState questStatePre = _questVm.GetQuestStateLicense(preMapIndex);
                
                if (questStatePre.isReceivableReward == false && questStatePre.isCompletedReceiveReward == true)
                {
                    QuestGroupBundle.QuestState questState = _questVm.GetQuestStateLicense(BB_GlobalData.prevWorldMapIndex);
                    
                    if (questState.isStarted == false && _stageVm.GetStageUnlock(BB_GlobalData.prevWorldMapIndex + 1000) == true)
                    {
                        _questVm.SetCompleteRewardLicense(preMapIndex);
                    }
                }
            }

            // Rewinds every tween to its start, so a refresh after paging does not begin with a
            // marker, the slide or a card part-way through.
            stagePointAni1.DORewind();
            stagePointAni2.DORewind();
            stagePointAni3.DORewind();
            stagePointAni4.DORewind();
            _scrollTween.DORewind();

            RewardBoxPopupAni.DORewind();
            RewardBoxCardScaleAni1.DORewind();
            RewardBoxCardScaleAni2.DORewind();
            RewardBoxCardScaleAni3.DORewind();
            RewardBoxCardMoveAni1.DORewind();
            RewardBoxCardMoveAni2.DORewind();
            RewardBoxCardMoveAni3.DORewind();

            // Any open reward box is hidden on refresh; it is rebuilt from scratch by
            // ButtonReward.
            RewardBoxPopup.SetActive(false);

            // Refresh order: stage panels and positions, slide, fish gauge, paging controls,
            // licence panel, licence popup closed, tournament countdown, and then the last-played
            // marker. The marker step comes last because it first hides all four markers.
            SetWorldMapInfo();
            WroldMapGridAniPlay(false);
            SetRewardGage();
            SetMoveMapInfo();
            SetLicenceInfo();
            CloseLicensePopup();
            StartTournamentTime();
            LastStagePointAniPlay();
        }

        /// <summary>
        /// 스크롤 컨텐츠 비율 변경
        /// </summary>
        private void ResizeScrollContent()
        {
            // Picks one uniform scale so the content covers the canvas along its longer axis. In
            // landscape it matches widths, in portrait heights. Example: a 1920x1080 canvas and
            // 1600x1200 content give 1920/1600 = 1.2 on both axes; the other axis follows the same
            // factor.
            Vector2 canvasSize = _scrollContent.GetCanvasSize();
            Vector2 origin = _scrollContent.sizeDelta;
            float size = canvasSize.x > canvasSize.y ? canvasSize.x / origin.x : canvasSize.y / origin.y;
            _scrollContent.transform.localScale = new Vector2(size, size);
        }

        /// <summary>
        /// Enum.Parse throws for a string that names no URI member, so callers must pass a valid
        /// name; Tournament opens the tournament screen just as its button does.
        /// </summary>
        public override void OpenUri(string uri, List<object> parameters)
        {
            switch ((URI)Enum.Parse(typeof(URI), uri))
            {
                case URI.Tournament:
                    ButtonTournament();
                    break;
            }
        }

        #endregion

        #region Reward gate

        /// <summary>
        /// Positions the fish-count marker and the gauge fill from the map's reward count, and
        /// shows the claim button over the first unclaimed tier the count has reached. The count is
        /// read from the quest model on each comparison rather than stored once.
        /// </summary>
        public void SetRewardGage()
        {
            RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(false);
            // With no fish, the gauge is empty and the marker sits at the left end.
            if (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) <= 0)
            {
                Labels["FishCount_Text"].text = _questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex).ToString();
                Sprites["WorldMap_Reward_gauge"].fillAmount = 0;

                // The gauge is treated as 670 units wide in five 134-unit segments. Here cout is
                // 0, so the marker x is 670 * 0 - 336 = -336.
                float width = 134f;
                
                float cout = width * 0 / 670f;

                Vector3 to = RectTransforms["WorldMap_Reward_FishCount"].localPosition;
                to.x = 670f * cout - 336f; //670f
                RectTransforms["WorldMap_Reward_FishCount"].localPosition = to;
            }
            else
            {
                float width = 134f;
                
                // total is the number of fully passed segments; index is the fraction of the
                // current one. The segments cover 0-10, 10-30, 30-50, 50-70 and 70-100 fish.
                int total = 0;
                float index = 0;
                float rewardLocation = 0;

                // Chooses the segment from the highest threshold reached. Example: 40 fish skips
                // 70 and 50, matches 30, so total = 2 and index = (40 - 30) / 20 = 0.5. At 100
                // fish, total = 4 and index = 1.
                if (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) >= 70)
                {
                    total = 4;
                    index = (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) - 70f) / 30f;
                }
                else if (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) >= 50)
                {
                    total = 3;
                    index = (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) - 50f) / 20f;
                }
                else if (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) >= 30)
                {
                    total = 2;
                    index = (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) - 30f) / 20f;
                }
                else if (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) >= 10)
                {
                    total = 1;
                    index = (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) - 10) / 20f;
                }
                else if (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) >= 0)
                {
                    total = 0;
                    index = (_questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex) / 10f);
                }

                RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(false);
                
                int fish = _questVm.GetWorldMapRewardCount(BB_GlobalData.prevWorldMapIndex);
                
                // The else-if chain takes the first tier that is both unclaimed and reached.
                // Because thresholds rise with the tier, the button can only point at the first
                // unclaimed tier; for example, with tier 0 claimed, tier 1 open and 25 fish, no
                // later tier can qualify. OnCompleteRewardSave marks tiers in the same order, so
                // it marks the tier shown here. If no tier qualifies, rewardLocation stays 0 and
                // the button stays hidden.
                if(fish >= 10)
                {
                    if (_questVm.GetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 0) == false &&
                        fish >= 10)
                    {
                        rewardLocation = RectTransforms["WorldMap_Reward_TargetCount1"].localPosition.x;
                        RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(true);

                        Debug.Log("Check1");

                    }
                    else if (_questVm.GetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 1) == false &&
                             fish >= 30)
                    {
                        rewardLocation = RectTransforms["WorldMap_Reward_TargetCount2"].localPosition.x;
                        RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(true);

                        Debug.Log("Check2");

                    }
                    else if (_questVm.GetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 2) == false &&
                             fish >= 50)
                    {
                        rewardLocation = RectTransforms["WorldMap_Reward_TargetCount3"].localPosition.x;
                        RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(true);
                        
                        Debug.Log("Check3");

                    }
                    else if (_questVm.GetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 3) == false &&
                             fish >= 70)
                    {
                        rewardLocation = RectTransforms["WorldMap_Reward_TargetCount4"].localPosition.x;
                        RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(true);

                        Debug.Log("Check4");

                    }
                    else if (_questVm.GetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 4) == false &&
                             fish >= 100)
                    {
                        rewardLocation = RectTransforms["WorldMap_Reward_TargetCount5"].localPosition.x;
                        RectTransforms["Button_WorldMap_Reward"].gameObject.SetActive(true);

                        Debug.Log("Check5");

                    }

                    // Moves the claim button horizontally onto the target marker of the chosen
                    // tier, keeping its y and z.
                    Vector3 to = RectTransforms["Button_WorldMap_Reward"].localPosition;
                    to.x = rewardLocation;
                    RectTransforms["Button_WorldMap_Reward"].localPosition = to;
                }

                // cout reduces to (total + index) / 5. Example: 40 fish gives (268 + 67) / 670 =
                // 0.5, so the marker x is 670 * 0.5 - 336 = -1 and the gauge is half full. 100
                // fish gives 1.0 and x = 334.
                float cout = (width * total + width * index) / 670f;

                Vector3 to1 = RectTransforms["WorldMap_Reward_FishCount"].localPosition;
                to1.x = 670f*cout- 336f; //670f
                RectTransforms["WorldMap_Reward_FishCount"].localPosition = to1;
                // Unity's Image clamps fillAmount to 0-1, so counts above 100 show a full gauge
                // while the marker x keeps the unclamped value.
                Sprites["WorldMap_Reward_gauge"].fillAmount = cout;
                Labels["FishCount_Text"].text = fish.ToString();
            }
        }

        #endregion

        /// <summary>
        /// WorlMapBoard Scroll Effect
        /// </summary>
        private void WroldMapGridAniPlay(bool _prev)
        {
            // Slides the map content after a refresh. It does nothing when the canvas is at least
            // as wide as the content's unscaled sizeDelta width. Otherwise it snaps the content to
            // x = -100 and tweens it to -50 when paging back or -150 otherwise, a 50-unit move
            // each way.
            if (_scrollContent.GetCanvasSize().x >= _scrollContent.sizeDelta.x)
                return;

            _scrollContent.transform.localPosition = new Vector3(-100, 0, 0);
            // isFrom false makes the tween run from the position just set toward endValueV3.
            _scrollTween.isFrom = false;

            if (_prev == true)
            {
                _scrollTween.endValueV3 = new Vector3(-50, 0, 0);
            }
            else
            {
                _scrollTween.endValueV3 = new Vector3(-150, 0, 0);
            }

            // Kills the old tween and builds a new one, so the changed endValueV3 takes effect;
            // restarting the old tween would replay its previous end value.
            _scrollTween.DOKill();
            _scrollTween.CreateTween();
            _scrollTween.DORestart(false);
        }
        
        /// <summary>
        /// Shows and pulses only the marker of the last played location, and only when that
        /// location is on the shown map. All four markers are first shrunk to zero and paused, so a
        /// stale marker from another map never stays visible.
        /// </summary>
        public void LastStagePointAniPlay()
        {
            RectTransforms["Stage1_Location_01"].localScale = Vector3.zero;
            RectTransforms["Stage2_Location_01"].localScale = Vector3.zero;
            RectTransforms["Stage3_Location_01"].localScale = Vector3.zero;
            RectTransforms["Tournament_Location_01"].localScale = Vector3.zero;

            stagePointAni1.DOPause();
            stagePointAni2.DOPause();
            stagePointAni3.DOPause();
            stagePointAni4.DOPause();

            // Both indices are scaled by 0.0001 and truncated to compare map numbers. Example:
            // last stage 22000 and map 20000 both give 2, so the offset is 2000 and the stage 2
            // marker plays. Offsets other than 0, 1000, 2000 and 3000 show no marker.
            float lastMapIndex = _playStateVm.GetLastStageIndex() * 0.0001f;
            float currentMapIndex = BB_GlobalData.prevWorldMapIndex * 0.0001f;

            if ((int) lastMapIndex == (int) currentMapIndex)
            {
                int lastindex = _playStateVm.GetLastStageIndex() - BB_GlobalData.prevWorldMapIndex;

                if (lastindex == 0)
                {
                    RectTransforms["Tournament_Location_01"].localScale = Vector3.one;
                    stagePointAni1.DORestart(false);
                }
                else if (lastindex == 1000)
                {
                    RectTransforms["Stage1_Location_01"].localScale = Vector3.one;
                    stagePointAni2.DORestart(false);
                }
                else if (lastindex == 2000)
                {
                    RectTransforms["Stage2_Location_01"].localScale = Vector3.one;
                    stagePointAni3.DORestart(false);
                }
                else if (lastindex == 3000)
                {
                    RectTransforms["Stage3_Location_01"].localScale = Vector3.one;
                    stagePointAni4.DORestart(false);
                }
            }
        }

        /// <summary>
        /// Fills the three stage panels and places every entry for the shown map using stage table
        /// rows at index + 1000, + 2000 and + 3000, and the map index itself for the tournament and
        /// licence positions. The texture path and table lookups take the raw map index.
        /// </summary>
        public void SetWorldMapInfo()
        {
            // World Map的图
            Textures["WorldMap_Zone_Bg"].texture =
                Resources.Load(string.Format("Texture/UI/WorldMap/MainImage/SYSAFEN_zone_bg_img{0}",
                    BB_GlobalData.prevWorldMapIndex)) as Texture2D;
            
            // Writes both the open and closed variants of each stage label with the recommended
            // level and the localized name. The loop below then rewrites the level label of
            // whichever variant is visible, so the hidden variant keeps these values.
            Labels["Stage1_Open_lv_Text"].text = string.Format("Lv.{0}",
                BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 1000).recommendLevel);
            Labels["Stage1_Open_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format(
                "tbl_stage_name_{0}",
                BB_GlobalData.prevWorldMapIndex + 1000));
            Labels["Stage1_Close_lv_Text"].text = string.Format("Lv.{0}",
                BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 1000).recommendLevel);
            Labels["Stage1_Close_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format(
                "tbl_stage_name_{0}",
                BB_GlobalData.prevWorldMapIndex + 1000));

            Labels["Stage2_Open_lv_Text"].text = string.Format("Lv.{0}",
                BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 2000).recommendLevel);
            Labels["Stage2_Open_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format(
                "tbl_stage_name_{0}",
                BB_GlobalData.prevWorldMapIndex + 2000));
            Labels["Stage2_Close_lv_Text"].text = string.Format("Lv.{0}",
                BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 2000).recommendLevel);
            Labels["Stage2_Close_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format(
                "tbl_stage_name_{0}",
                BB_GlobalData.prevWorldMapIndex + 2000));

            Labels["Stage3_Open_lv_Text"].text = string.Format("Lv.{0}",
                BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 3000).recommendLevel);
            Labels["Stage3_Open_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format(
                "tbl_stage_name_{0}",
                BB_GlobalData.prevWorldMapIndex + 3000));
            Labels["Stage3_Close_lv_Text"].text = string.Format("Lv.{0}",
                BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 3000).recommendLevel);
            Labels["Stage3_Close_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format(
                "tbl_stage_name_{0}",
                BB_GlobalData.prevWorldMapIndex + 3000));

            // i runs 1 to 3, one pass per stage. The stage index is the map index plus i * 1000;
            // for example, map 30000 gives stages 31000, 32000 and 33000.
            for (int i = 1; i < 4; i++)
            {
                float index = BB_GlobalData.prevWorldMapIndex + i * 1000;

                if(_stageVm.GetStageUnlock((int)index) == true)
                {
                    RectTransforms[string.Format("Stage{0}_Open", i)].gameObject.SetActive(true);
                    RectTransforms[string.Format("Stage{0}_Close", i)].gameObject.SetActive(false);
                    
                    // Unlocked stages show the recommended level with a localized prefix,
                    // replacing the plain "Lv." text written above.
                    Labels[string.Format("Stage{0}_Open_lv_Text", i)].text
                        = string.Format(
                            BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Recommended_L") + "Lv.{0}", 
                            BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + i * 1000).recommendLevel);
                    
                    Sprites[string.Format("Stage{0}_Location_02", i)].color = OpneColor;
                    Sprites[string.Format("Stage{0}_Location_03", i)].color = OpneColor;
                    Sprites[string.Format("Stage{0}_Location_04", i)].color = OpneColor;

                    // The new-open mark follows the stage model's flag for this stage.
                    if (_stageVm.GetStageNewOpen(BB_GlobalData.prevWorldMapIndex + i * 1000) == true)
                    {
                        RectTransforms[string.Format("Stage{0}_Open_mark", i)].gameObject.SetActive(true);
                    }
                    else
                    {
                        RectTransforms[string.Format("Stage{0}_Open_mark", i)].gameObject.SetActive(false);
                    }

                    // Each buff value comes from BF_Time.DoElapsedTime given the stage's stored
                    // buff time and 300. A result within Mathf.Epsilon of zero counts as expired:
                    // the icon and its background are hidden and the stage model is told to clear
                    // that buff. Buff02 is the exp buff, buff03 the coin buff and buff01 the lucky
                    // buff.
                    float expCoolTime = (float) BF_Time.DoElapsedTime(_stageVm.GetStageBuffExpTime(BB_GlobalData.prevWorldMapIndex + i * 1000), 300.0f);
                    float coinCoolTime = (float) BF_Time.DoElapsedTime(_stageVm.GetStageBuffCoinTime(BB_GlobalData.prevWorldMapIndex + i * 1000), 300.0f);
                    float luckyCoolTime = (float) BF_Time.DoElapsedTime(_stageVm.GetStageBuffLuckyTime(BB_GlobalData.prevWorldMapIndex + i * 1000), 300.0f);

                    if (Math.Abs(expCoolTime) < Mathf.Epsilon)
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff02_icon", i)].gameObject.SetActive(false);
                        Sprites[string.Format("Stage{0}_Specil_buff02_cool_bg", i)].gameObject.SetActive(false);
                        _stageVm.SetStageBuffExpOut(BB_GlobalData.prevWorldMapIndex + i * 1000);
                    }
                    else
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff02_icon", i)].gameObject.SetActive(true);
                        Sprites[string.Format("Stage{0}_Specil_buff02_cool_bg", i)].gameObject.SetActive(true);
                    
                        expCoolTime /= 300;}
                    

                    if (Math.Abs(coinCoolTime) < Mathf.Epsilon)
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff03_icon", i)].gameObject.SetActive(false);
                        Sprites[string.Format("Stage{0}_Specil_buff03_cool_bg", i)].gameObject.SetActive(false);
                        _stageVm.SetStageBuffCoinOut(BB_GlobalData.prevWorldMapIndex + i * 1000);
                    }
                    else
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff03_icon", i)].gameObject.SetActive(true);
                        Sprites[string.Format("Stage{0}_Specil_buff03_cool_bg", i)].gameObject.SetActive(true);
                    
                        coinCoolTime /= 300;}

                    if (Math.Abs(luckyCoolTime) < Mathf.Epsilon)
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff01_icon", i)].gameObject.SetActive(false);
                        Sprites[string.Format("Stage{0}_Specil_buff01_cool_bg", i)].gameObject.SetActive(false);
                        _stageVm.SetStageBuffLuckyOut(BB_GlobalData.prevWorldMapIndex + i * 1000);
                    }
                    else
                    {
                        Sprites[string.Format("Stage{0}_Specil_buff01_icon", i)].gameObject.SetActive(true);
                        Sprites[string.Format("Stage{0}_Specil_buff01_cool_bg", i)].gameObject.SetActive(true);
                    
                        luckyCoolTime /= 300;}

                }
                else
                {
                    // Locked stages show the closed panel with the unlock level in place of the
                    // recommended level, and their location sprites take the faded CloseColor.
                    RectTransforms[string.Format("Stage{0}_Open", i)].gameObject.SetActive(false);
                    RectTransforms[string.Format("Stage{0}_Close", i)].gameObject.SetActive(true);
                    
                    Labels[string.Format("Stage{0}_Close_lv_Text", i)].text
                        = string.Format("Lv.{0}", BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + i * 1000).unlockLevel);
                    Sprites[string.Format("Stage{0}_Location_02", i)].color = CloseColor;
                    Sprites[string.Format("Stage{0}_Location_03", i)].color = CloseColor;
                    Sprites[string.Format("Stage{0}_Location_04", i)].color = CloseColor;
                    
                }                
            }

            // Button positions come from each stage row's stagePosition, x at [0] and y at [1], so
            // each row must hold at least two values.
            RectTransforms["Button_Stage1"].localPosition
                = new Vector3(
                    BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 1000)
                        .stagePosition[0],
                    BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 1000)
                        .stagePosition[1], 0);
            RectTransforms["Button_Stage2"].localPosition
                = new Vector3(
                    BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 2000)
                        .stagePosition[0],
                    BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 2000)
                        .stagePosition[1], 0);
            RectTransforms["Button_Stage3"].localPosition
                = new Vector3(
                    BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 3000)
                        .stagePosition[0],
                    BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex + 3000)
                        .stagePosition[1], 0);
            // The tournament button uses the map's own row, and the licence button uses that row's
            // licencePosition.
            RectTransforms["Button_Tournament"].localPosition
                = new Vector3(
                    BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex).stagePosition[0],
                    BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex).stagePosition[1],
                    0);
            RectTransforms["Button_Licence"].localPosition
                = new Vector3(
                    BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex).licencePosition[0],
                    BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevWorldMapIndex).licencePosition[1],
                    0);
            
            bool redmarkNotification = _stageVm.IsNextWorldmapRedmarkNotificationIcon(BB_GlobalData.prevWorldMapIndex);
            _nextBtnRedMark.SetActive(redmarkNotification);
        }

        //////////////////////////////////
        /////      Tournament        /////
        //////////////////////////////////

        #region Tournament

        private void StartTournamentTime()
        {
            // Rebuilds the tournament panel from the tournament model: it refreshes all states,
            // selects this map's tournament, hides the three panels, stops any running countdown,
            // and then shows the panel for the current state. Locked shows the lock panel without
            // a timer; Preparing and InProgress also start a countdown coroutine. Any other state
            // leaves all three panels hidden.
            _tournamentVm.CheckAllState();
            _tournamentVm.SelectTournament(BB_GlobalData.prevWorldMapIndex);
            
            RectTransforms["Tournament_Open"].gameObject.SetActive(false);
            RectTransforms["Tournament_Close"].gameObject.SetActive(false);
            RectTransforms["Tournament_Lock"].gameObject.SetActive(false);

            // Stopping the old coroutine first keeps two countdowns from writing labels and
            // restarting this method twice.
            if (_tournamentTimer != null)
            {
                StopCoroutine(_tournamentTimer);
                _tournamentTimer = null;
            }

            var tournamentState = _tournamentVm.GetState();

            switch (tournamentState)
            {
                case BF_Enum.eTournameState.Locked:
                    RectTransforms["Tournament_Lock"].gameObject.SetActive(true);
                    break;
                case BF_Enum.eTournameState.Preparing:
                    RectTransforms["Tournament_Close"].gameObject.SetActive(true);
                    _tournamentTimer = StartCoroutine(StartTournamentPreparingTimer());
                    break;
                case BF_Enum.eTournameState.InProgress:
                    // The tournament mark texture is loaded before the open panel is shown.
                    SetTournamentOpenState();
                    RectTransforms["Tournament_Open"].gameObject.SetActive(true);
                    _tournamentTimer = StartCoroutine(StartTournamentProgressTimer());
                    break;
            }
        }

        /// <summary>
        /// Refreshes the preparing countdown label about ten times a second. The do-while writes
        /// the label once before the first check. When CheckState reports true, StartTournamentTime
        /// rebuilds the panel, which stops this coroutine and may start the in-progress one.
        /// </summary>
        private IEnumerator StartTournamentPreparingTimer()
        {
            var label = Labels["Tournament_Close_Time_Text"];

            do
            {
                label.text = _tournamentVm.GetRemainingTimePreparing();
                yield return new WaitForSeconds(0.1f);
                
            } while (_tournamentVm.CheckState() == false);
            
            StartTournamentTime();
        }

        /// <summary>
        /// Same loop as the preparing timer, but for the in-progress label; when CheckState reports
        /// true the panel is rebuilt for the next state.
        /// </summary>
        private IEnumerator StartTournamentProgressTimer()
        {
            var label = Labels["Tournament_Open_Time_Text"];

            do
            {
                label.text = _tournamentVm.GetRemainingTimeInProgress();
                yield return new WaitForSeconds(0.1f);
                
            } while (_tournamentVm.CheckState() == false);

            StartTournamentTime();
        }
        #endregion

        #region Licence

        /// <summary>
        /// Shows exactly one of three licence panels for the shown map: complete when the reward is
        /// receivable or already collected, in progress when the quest has started, and locked
        /// otherwise.
        /// </summary>
        public void SetLicenceInfo()
        {
            RectTransforms["Licence_Complete"].gameObject.SetActive(false);
            RectTransforms["Licence_Ing"].gameObject.SetActive(false);
            RectTransforms["Licence_Lock"].gameObject.SetActive(false);

            QuestGroupBundle.QuestState questState = _questVm.GetQuestStateLicense(BB_GlobalData.prevWorldMapIndex);

            if (questState.isReceivableReward == true ||  questState.isCompletedReceiveReward == true) 
            {
                RectTransforms["Licence_Complete"].gameObject.SetActive(true);
                DOTweenAnimation tween = RectTransforms["Licence_Complete"].GetComponent<DOTweenAnimation>();

                // While the reward still waits to be collected, the extra frame is shown and the
                // panel's tween plays. After collection, the frame is hidden and the tween paused.
                if(questState.isCompletedReceiveReward == false)
                {
                    RectTransforms["Licence_Complete_frame03_root"].gameObject.SetActive(true);
                    tween.DORestart(false);
                }
                else
                {
                    RectTransforms["Licence_Complete_frame03_root"].gameObject.SetActive(false);
                    tween.DOPause();
                }

                Labels["Licence_Complete_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", BB_GlobalData.prevWorldMapIndex));
            }
            else if (questState.isStarted == true)
            {
                RectTransforms["Licence_Ing"].gameObject.SetActive(true);

                tbl_quest licenceQuest = _questVm.GetQuestRecordLicense(BB_GlobalData.prevWorldMapIndex);
                int progress = _questVm.GetProgressLicense(BB_GlobalData.prevWorldMapIndex);

                // Fill fraction is progress over the quest's fish goal. Example: 12 of 30 fish
                // gives 0.4.
                float progressRate = (float)progress / licenceQuest.fishCount;

                // The badge icon path uses the quest record's index, the same number used for the
                // badge name and grant.
                Textures["Licence_Ing_img01"].texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", licenceQuest.index)) as Texture;
                Sprites["Licence_Ing_gauge"].fillAmount = progressRate;
            }
            else
            {
                RectTransforms["Licence_Lock"].gameObject.SetActive(true);
            }

            // The in-progress title is written in every state, including when that panel is
            // hidden.
            Labels["Licence_Ing_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", BB_GlobalData.prevWorldMapIndex));
        }
        #endregion

        #region Move

        /// <summary>
        /// Sets the paging controls. The previous button is hidden on the first map, because 10000
        /// - 10000 = 0. The next button is disabled once the next index would pass 40000, so four
        /// maps can be paged.
        /// </summary>
        public void SetMoveMapInfo()
        {
            int preMapIndex = BB_GlobalData.prevWorldMapIndex - 10000;
            int nextMapIndex = BB_GlobalData.prevWorldMapIndex + 10000;

            if(preMapIndex <= 0)
            {
                RectTransforms["Button_Prev"].gameObject.SetActive(false);
            }
            else
            {
                Labels["Button_Prev_zone_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", preMapIndex));
                RectTransforms["Button_Prev"].gameObject.SetActive(true);
            }
            
            // Disabling the Button component stops clicks while keeping the button drawn; the
            // next-map label below is still written for the index beyond the last map.
            if(nextMapIndex > 40000)
            {
                Buttons["Button_Next"].enabled = false;
            }
            else
            {
                Buttons["Button_Next"].enabled = true;
            }

            Labels["Button_Next_zone_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", nextMapIndex));


            // Scaling by 0.0001 and truncating gives the page number. Example: map 30000 gives 3,
            // so Page03_view takes the selected tint and Page01, Page02 and Page04 the unselected
            // one.
            float currentMapIndex = BB_GlobalData.prevWorldMapIndex * 0.0001f;

            for (int i = 1; i < 5; i++)
            {
                if ((int) currentMapIndex == i)
                {
                    Sprites[string.Format("Page0{0}_view", i)].color = worldSelectColor;
                }
                else
                {
                    Sprites[string.Format("Page0{0}_view", i)].color = worldNonSelctColor;
                }
            }
        }

        /// <summary>
        /// Pages back one map. There is no bounds check here; the limit comes from SetMoveMapInfo
        /// hiding this button on the first map. InitData plays the forward slide, and the call that
        /// follows replaces it with the backward one.
        /// </summary>
        public void ButtonWorldMapPrev()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            // Only the working copy changes; curWorldMapIndex is left alone.
            BB_GlobalData.prevWorldMapIndex -= 10000;

            _tournamentVm.SelectTournament(BB_GlobalData.prevWorldMapIndex);
            
            InitData();
            WroldMapGridAniPlay(true);
        }

        /// <summary>
        /// Pages forward one map. The limit relies on SetMoveMapInfo disabling the button past
        /// 40000.
        /// </summary>
        public void ButtonWorldMapNext()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BB_GlobalData.prevWorldMapIndex += 10000;

            _tournamentVm.SelectTournament(BB_GlobalData.prevWorldMapIndex);
            
            InitData();
            WroldMapGridAniPlay(false);
        }
        #endregion

        #region Move Stage

        public void ButtonStage1()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            // Stores the chosen stage index (map + 1000 for stage 1) in prevMapid before pushing
            // the stage screen.
            BB_GlobalData.prevMapid = BB_GlobalData.prevWorldMapIndex + 1000;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
        }

        public void ButtonStage2()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BB_GlobalData.prevMapid = BB_GlobalData.prevWorldMapIndex + 2000;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
        }

        public void ButtonStage3()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BB_GlobalData.prevMapid = BB_GlobalData.prevWorldMapIndex + 3000;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
        }

        /// <summary>
        /// Stores the map index itself as prevMapid before pushing the tournament screen. Unlike
        /// the stage buttons it plays no tap sound, and OpenUri reaches it as well.
        /// </summary>
        public void ButtonTournament()
        {
            BB_GlobalData.prevMapid = BB_GlobalData.prevWorldMapIndex;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Tournament_Ui);
        }
        #endregion

        #region World Map Reward

        /// <summary>
        /// Back handler that does nothing. It is registered while reward cards are revealed so a
        /// back press is taken by this empty handler.
        /// </summary>
        public void EmptyBackbutton()
        {
        
        }

        /// <summary>
        /// Registers or unregisters EmptyBackbutton only when the requested state differs from the
        /// stored flag, so repeated calls from each card tap register it once.
        /// </summary>
        public void SetEnableBackbutton(bool _is)
        {
            if (_isEnableBackbutton == _is)
                return;
            
            _isEnableBackbutton = _is;

            if (_isEnableBackbutton)
            {
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(EmptyBackbutton);
            }
            else
            {
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(EmptyBackbutton);
            }
        }

        /// <summary>
        /// Closes the reward-box popup without granting anything. It unregisters itself as the back
        /// handler and brings back the bottom bar, menu and shop button that ButtonReward hid.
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
        /// Opens a fresh reward box. It registers CloseRewardBox for back presses, hides the Retry,
        /// Ok and NoRetry controls, hides the base UI, clears every pending grant, resets the
        /// counters including retryCount, rewinds the card tweens, shows all three face-down cards
        /// and stops the background music. The flag is reset directly here, without unregistering
        /// EmptyBackbutton.
        /// </summary>
        public void ButtonReward()
        {
            _rewardItemDescs.Clear();
            _isEnableBackbutton = false;

            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(CloseRewardBox);
            RectTransforms["Button_Retry"].gameObject.SetActive(false);
            RectTransforms["Button_Ok"].gameObject.SetActive(false);
            RectTransforms["NoRetry"].gameObject.SetActive(false);

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Box_Open");
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(false);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(false);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(false);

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
            RewardBoxPopupAni.DORestart(false);

            BF_Singleton<BF_Sound>.Instance.StopNowBgm();

            // The reward-box table id is the map index scaled by 0.001 and truncated. Example: map
            // 20000 gives box 20.
            float rewardBoxIndex = BB_GlobalData.prevWorldMapIndex * 0.001f;
            int id = (int) rewardBoxIndex;

            // The first redraw costs retryPrice[0], so the row's retryPrice must have at least one
            // entry.
            retryPrice = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).retryPrice[retryCount];

            // The caution text shows the redraws left, the array length minus retryCount. Example:
            // two prices give 2 on opening.
            Labels["RewardBox_Retrycaution_Text"].text =
                string.Format(
                    BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_RewardBox_Reopen_Counts"),
                    BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).retryPrice.Length - retryCount);
            Labels["Price_Text"].text = retryPrice.ToString();

            // A retrtType value of 1 means the redraw is paid in gold and shows the gold icon; any
            // other value uses diamonds.
            if (BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).retrtType[retryCount] == 1)
            {
                Sprites["Price_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_gold_img02");
            }
            else
            {
                Sprites["Price_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_dia_img02");
            }
        }

        /// <summary>
        /// Accepts the current draw. It removes the empty back handler, queues an ad, logs a
        /// retention event and opens the reward popup with the revealed cards; OnCompleteRewardSave
        /// runs when that popup completes.
        /// </summary>
        public void ButtonRewardBoxOk()
        {
            SetEnableBackbutton(false);
            
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            AdSystem.Reserve();
            PlatformService.Adbrix.AdbrixRetention("GAINreward");

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Coin");
            
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward3,
                BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"),
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info"),
                _rewardItemDescs,
                OnCompleteRewardSave,
                true);
        }

        /// <summary>
        /// Applies the accepted draw: items with QuestReward as the source, sponsor items, and the
        /// summed gold. It then marks the first unclaimed tier, which is the tier whose button
        /// SetRewardGage showed, closes the box, refreshes the gauge so the button moves to the
        /// next tier or hides, clears notifications, resumes the music and saves local data.
        /// </summary>
        private void OnCompleteRewardSave()
        {
            for (int i = 0; i < itemlist.Count; i++)
            {
                _inventoryVm.AddItem((itemlist[i].itemIndex), (itemlist[i].itemCount),
                    ItemLearningLocation.QuestReward);
            }
            
            for (int i = 0; i < sponsorList.Count; i++)
            {
                _inventoryVm.AddSponsorItem(sponsorList[i]);
            }

            _playerVm.AddGold(getGold);
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.TryEquipmentGuide();
            
            // Tiers are checked from 0 to 4, and the first unclaimed one is marked; the analytics
            // call receives the tier number counted from 1.
            if (_questVm.GetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 0) == false)
            {
                InGameSceneController.AnalyseRewardBox(BB_GlobalData.prevWorldMapIndex, 1);

                _questVm.SetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 0);
                Debug.Log("reward1");
            }
            else if (_questVm.GetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 1) == false)
            {
                InGameSceneController.AnalyseRewardBox(BB_GlobalData.prevWorldMapIndex, 2);

                _questVm.SetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 1);
                Debug.Log("reward2");
            }
            else if (_questVm.GetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 2) == false)
            {
                InGameSceneController.AnalyseRewardBox(BB_GlobalData.prevWorldMapIndex, 3);

                _questVm.SetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 2);
                Debug.Log("reward3");
            }
            else if (_questVm.GetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 3) == false)
            {
                InGameSceneController.AnalyseRewardBox(BB_GlobalData.prevWorldMapIndex, 4);

                _questVm.SetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 3);
                Debug.Log("reward4");
            }
            else if (_questVm.GetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 4) == false)
            {
                InGameSceneController.AnalyseRewardBox(BB_GlobalData.prevWorldMapIndex, 5);
                
                _questVm.SetWorldMapRewardComplete(BB_GlobalData.prevWorldMapIndex, 4);
            }
                
            CloseRewardBox();

            // Must run after the tier is marked, so the gauge sees the new claim state.
            SetRewardGage();

            // The reward-box notification is removed only when the quest model reports no further
            // red mark for this map.
            if (_questVm.IsRewardBoxRedMarkCheck(BB_GlobalData.prevWorldMapIndex) == false)
            {
                _questVm.TryRemoveLicenseORRewardBoxNotificationIcon(RedMarkNotification.RewardBox, BB_GlobalData.prevWorldMapIndex);
            }
            
            _questVm.TryRemoveWorldMapRewardNotificationIcon(BB_GlobalData.prevWorldMapIndex);
            
            BF_Singleton<BF_Sound>.Instance.PlayBgm();
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(true);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(true);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(true);
        }

        /// <summary>
        /// Pays for a redraw and rerolls the box. The currency comes from retrtType at the current
        /// retryCount. The Retry button is only shown while retryCount is below the retryPrice
        /// length, so this index stays in range when both arrays have the same length. If the
        /// player lacks funds, a notice opens and the current draw is kept.
        /// </summary>
        public void ButtonRewardBoxRetry()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Box_Open");

            float rewardBoxIndex = BB_GlobalData.prevWorldMapIndex * 0.001f;
            int id = (int) rewardBoxIndex;
            if (BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).retrtType[retryCount] == 1)
            {
                // Payment comes before SetRewardRetry, which throws away the revealed cards
                // without granting them.
                if (_playerVm.Gold.Value < retryPrice)
                {
                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
                        BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"),
                        BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Gold_Insufficiency_Warn"));
                }
                else
                {
                    _playerVm.SubGold(retryPrice);
                    SetRewardRetry(id);
                }
            }
            else
            {
                if(_playerVm.IsEnoughDiamond(retryPrice) == false)
                {
                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
                    BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"),
                    BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Warn"));
                }
                else
                {
                    _playerVm.SubDiamond(retryPrice);
                    SetRewardRetry(id);
                }
            }
            
            // The base UI is hidden whether or not the payment succeeded.
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(false);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(false);
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(false);
        }

        /// <summary>
        /// Pushes the shared question-mark popup, passing the content enum's name as its parameter,
        /// and shows it.
        /// </summary>
        private void OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents mark)
        {
            var Questionmark = UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", mark.ToString());
            Questionmark.Show();
        }

        public void ButtonQuestionMark_WorldmapRewardBox()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Worldmap);
        }

        public void ButtonQuestionMark_RewardBox1()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.RewardBox1);
        }

        public void ButtonQuestionMark_RewardBox2()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.RewardBox2);
        }

        public void ButtonQuestionMark_License()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.LicenseQuest);
        }

        /// <summary>
        /// Resets the box for a new draw after payment. It clears the pending grants, gold and
        /// reveal count but keeps retryCount, hides Ok and Retry, shows the three card backs,
        /// replays the open tween, and then moves to the next price.
        /// </summary>
        public void SetRewardRetry(int _index)
        {
            _rewardItemDescs.Clear();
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

            RewardBoxPopupAni.DORestart(false);

            // Incremented after the reset and before the price lookup, so the price and counts
            // shown are for the following redraw.
            retryCount++;

            // Once retryCount reaches the number of prices, the last price is repeated. Example:
            // prices [100, 200] show 100 on opening, 200 after one redraw, and still 200 after
            // two, when ActiveButton hides Retry.
            if (BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retryPrice.Length <= retryCount)
            {
                retryPrice =
                    BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retryPrice[
                        BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retryPrice.Length - 1];
            }
            else
            {
                retryPrice = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retryPrice[retryCount];
            }

            // The icon reads the same entry as the price, held at the last one the same way.
            var retryTypes = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retrtType;
            if (retryTypes[Mathf.Min(retryCount, retryTypes.Length - 1)] == 1)
            {
                Sprites["Price_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_gold_img02");
            }
            else
            {
                Sprites["Price_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_dia_img02");
            }

            // Redraws left equal the price count minus retryCount. With two prices this reads 2,
            // then 1, then 0.
            Labels["RewardBox_Retrycaution_Text"].text =
                string.Format(
                    BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_RewardBox_Reopen_Counts"),
                    BF_Singleton<BF_Table>.Instance.GetTblRewardBox(_index).retryPrice.Length - retryCount);
            Labels["Price_Text"].text = retryPrice.ToString();
        }

        /// <summary>
        /// Reveals card 1 with a weighted random draw from reward box table row id. The category
        /// draw picks 0 for an item, 1 for a sponsor item or 2 for gold, and a second weighted draw
        /// picks the entry within that category. The result is shown on the card, queued for
        /// granting, and listed for the reward popup; the card button is then hidden so it cannot
        /// be drawn again.
        /// </summary>
        public void ButtonRewardCard1()
        {
            SetEnableBackbutton(true);

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            float rewardBoxIndex = BB_GlobalData.prevWorldMapIndex * 0.001f;
            int id = (int) rewardBoxIndex;

            // The table's array replaces the freshly allocated one, so the table row decides how
            // many categories there are; ProbabilityRandom returns an index into it.
            float[] categoryRate = new float[3];
            categoryRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).categoryRate;

            int rate = BF_Util.ProbabilityRandom(categoryRate);

            if (rate == 0)
            {
                float[] itemRate = new float[4];
                itemRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).itemRate;

                // The item index chosen here indexes itemLists and itemCounts together, so both
                // must line up with itemRate.
                int index = BF_Util.ProbabilityRandom(itemRate);

                ItemInfo item = new ItemInfo {
                    itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).itemLists[index],
                    itemCount = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).itemCounts[index]
                };
                itemlist.Add(item);

                Texture texture = null;
                // Indexes 500 and above use the capsule thumbnail (the 700, 600 and 500 branches
                // load the same path), 400 to 499 use the line thumbnail, and lower indexes leave
                // the texture null.
                if (item.itemIndex >= 700)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", item.itemIndex)) as Texture;
                }
                else if (item.itemIndex >= 600)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", item.itemIndex)) as Texture;
                }
                else if (item.itemIndex >= 500)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", item.itemIndex)) as Texture;
                }
                else if (item.itemIndex >= 400)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_line_thum{0}", item.itemIndex)) as Texture;
                }
                Textures["WorldMap_RewardPopup_Card1_item_icon"].texture = texture;

                Labels["WorldMap_RewardPopup_Card1_item_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.itemIndex));
                Labels["WorldMap_RewardPopup_Card1_item_counter_Text"].text = string.Format("X{0}", item.itemCount);

                popupItemIndex.Add(item.itemIndex);
                popupItemCount.Add(item.itemCount);

                // The reward popup type comes from the item table's type field for this index.
                _rewardItemDescs.Add(new RewardItemDesc
                {
                    Index = item.itemIndex,
                    Texture = texture,
                    Amount = item.itemCount,
                    Type = (RewardItemType) BF_Singleton<BF_Table>.Instance.GetTblItem(item.itemIndex).type,
                });
            }
            else if (rate == 1)
            {
                float[] sponsorRate = new float[15];
                sponsorRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).sponsorRate;

                int index = BF_Util.ProbabilityRandom(sponsorRate);

                // The sponsor entry chosen by the weighted draw is read again just below for the
                // ItemInfo.
                int sponsorIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).sponsorLists[index];

                ItemInfo sponsor = new ItemInfo();
                sponsor.isItemWear = false;
                sponsor.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).sponsorLists[index];
                tbl_sponsor sponsorinfo = BF_Singleton<BF_Table>.Instance.GetTblSponsor(sponsor.itemIndex);
                // The sponsor's count is its table duraction value; a negative value is shown as
                // an infinity sign.
                sponsor.itemCount = sponsorinfo.duraction;
                sponsorList.Add(sponsor);

                Texture texture = null;

                // Sponsor types 8 to 15 each map to their own thumbnail folder; any other type
                // leaves the texture null.
                if (sponsorinfo.type == 15)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 14)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 13)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 12)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 11)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 10)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 9)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 8)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", sponsor.itemIndex)) as Texture;
                }
                Textures["WorldMap_RewardPopup_Card1_item_icon"].texture = texture;

                Labels["WorldMap_RewardPopup_Card1_item_name_Text"].text
                    = sponsorinfo.name;

                if (sponsor.itemCount < 0)
                {
                    Labels["WorldMap_RewardPopup_Card1_item_counter_Text"].text = "∞";
                }
                else
                {
                    Labels["WorldMap_RewardPopup_Card1_item_counter_Text"].text =
                        string.Format("x{0}", sponsor.itemCount);
                }

                popupItemIndex.Add(sponsor.itemIndex);
                popupItemCount.Add(sponsor.itemCount);


                _rewardItemDescs.Add(new RewardItemDesc
                {
                    Index = sponsor.itemIndex,
                    Texture = texture,
                    Amount = sponsor.itemCount,
                    Type = (RewardItemType) sponsorinfo.type,
                });
            }
            else if (rate == 2)
            {
                float[] moneyRate = new float[5];
                moneyRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyRate;
                int index = BF_Util.ProbabilityRandom(moneyRate);

                // Gold adds up across cards, so two gold cards of 500 and 300 grant 800 in
                // OnCompleteRewardSave.
                getGold += BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyAmountLists[index];
                Textures["WorldMap_RewardPopup_Card1_item_icon"].texture =
                    Resources.Load("Texture/UI/Common/SYSAFEN_upmenu_gold_img02") as Texture;
                Labels["WorldMap_RewardPopup_Card1_item_name_Text"].text
                    = BF_Singleton<BF_Localization>.Instance.GetTextTblItem("Common_Title_FreeGold_M");
                Labels["WorldMap_RewardPopup_Card1_item_counter_Text"].text
                    = string.Format("X{0}", BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyAmountLists[index]);

                // Gold is recorded with index 0 in the popup lists and as RewardItemType.Gold in
                // the popup entry.
                popupItemIndex.Add(0);
                popupItemCount.Add(BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id)
                    .moneyAmountLists[index]);

                _rewardItemDescs.Add(new RewardItemDesc
                {
                    Texture = ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Gold, 0,0),
                    Index = 0,
                    Amount = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyAmountLists[index],
                    Type = RewardItemType.Gold,
                });
            }

            // Hides this card's button so it cannot be drawn twice, counts the reveal, and lets
            // ActiveButton decide whether all three are open.
            RectTransforms["WorldMap_RewardPopup_Card1_Button"].gameObject.SetActive(false);
            openCount++;

            ActiveButton();
        }

        /// <summary>
        /// Same draw and display as card 1, writing to the card 2 objects.
        /// </summary>
        public void ButtonRewardCard2()
        {
            SetEnableBackbutton(true);

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            float rewardBoxIndex = BB_GlobalData.prevWorldMapIndex * 0.001f;
            int id = (int) rewardBoxIndex;

            float[] categoryRate = new float[3];
            categoryRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).categoryRate;

            int rate = BF_Util.ProbabilityRandom(categoryRate);

            if (rate == 0)
            {
                float[] itemRate = new float[4];
                itemRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).itemRate;
                int index = BF_Util.ProbabilityRandom(itemRate);

                // Each draw appends to the shared lists, so the order of the popup entries follows
                // the order the cards were tapped.
                ItemInfo item = new ItemInfo();
                item.isItemWear = false;
                item.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).itemLists[index];
                item.itemCount = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).itemCounts[index];
                itemlist.Add(item);

                Texture texture = null;
                if (item.itemIndex >= 700)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", item.itemIndex)) as Texture;
                }
                else if (item.itemIndex >= 600)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", item.itemIndex)) as Texture;
                }
                else if (item.itemIndex >= 500)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", item.itemIndex)) as Texture;
                }
                else if (item.itemIndex >= 400)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_line_thum{0}", item.itemIndex)) as Texture;
                }
                Textures["WorldMap_RewardPopup_Card2_item_icon"].texture = texture;


                Labels["WorldMap_RewardPopup_Card2_item_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.itemIndex));
                Labels["WorldMap_RewardPopup_Card2_item_counter_Text"].text = string.Format("X{0}", item.itemCount);

                popupItemIndex.Add(item.itemIndex);
                popupItemCount.Add(item.itemCount);

                _rewardItemDescs.Add(new RewardItemDesc
                {
                    Index = item.itemIndex,
                    Texture = texture,
                    Amount = item.itemCount,
                    Type = (RewardItemType) BF_Singleton<BF_Table>.Instance.GetTblItem(item.itemIndex).type,
                });
            }
            else if (rate == 1)
            {
                float[] sponsorRate = new float[15];
                sponsorRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).sponsorRate;
                int index = BF_Util.ProbabilityRandom(sponsorRate);

                int sponsorIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).sponsorLists[index];

                ItemInfo sponsor = new ItemInfo();
                sponsor.isItemWear = false;
                sponsor.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).sponsorLists[index];
                tbl_sponsor sponsorinfo = BF_Singleton<BF_Table>.Instance.GetTblSponsor(sponsor.itemIndex);
                sponsor.itemCount = sponsorinfo.duraction;
                sponsorList.Add(sponsor);

                Texture texture = null;

                if (sponsorinfo.type == 15)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 14)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 13)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 12)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 11)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 10)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 9)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 8)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", sponsor.itemIndex)) as Texture;
                }

                Textures["WorldMap_RewardPopup_Card2_item_icon"].texture = texture;
                Labels["WorldMap_RewardPopup_Card2_item_name_Text"].text
                    = sponsorinfo.name;

                if (sponsor.itemCount < 0)
                {
                    Labels["WorldMap_RewardPopup_Card2_item_counter_Text"].text = "∞";
                }
                else
                {
                    Labels["WorldMap_RewardPopup_Card2_item_counter_Text"].text =
                        string.Format("x{0}", sponsor.itemCount);
                }

                popupItemIndex.Add(sponsor.itemIndex);
                popupItemCount.Add(sponsor.itemCount);


                _rewardItemDescs.Add(new RewardItemDesc
                {
                    Index = sponsor.itemIndex,
                    Texture = texture,
                    Amount = sponsor.itemCount,
                    Type = (RewardItemType) sponsorinfo.type,
                });
            }
            else if (rate == 2)
            {
                float[] moneyRate = new float[5];
                moneyRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyRate;
                int index = BF_Util.ProbabilityRandom(moneyRate);

                // Adds this card's gold to any gold from the other cards.
                getGold += BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyAmountLists[index];
                Textures["WorldMap_RewardPopup_Card2_item_icon"].texture =
                    Resources.Load("Texture/UI/Common/SYSAFEN_upmenu_gold_img02") as Texture;
                Labels["WorldMap_RewardPopup_Card2_item_name_Text"].text
                    = BF_Singleton<BF_Localization>.Instance.GetTextTblItem("Common_Title_FreeGold_M");
                Labels["WorldMap_RewardPopup_Card2_item_counter_Text"].text
                    = string.Format("X{0}", BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyAmountLists[index]);

                popupItemIndex.Add(0);
                popupItemCount.Add(BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id)
                    .moneyAmountLists[index]);

                _rewardItemDescs.Add(new RewardItemDesc
                {
                    Texture = ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Gold, 0,0),
                    Index = 0,
                    Amount = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyAmountLists[index],
                    Type = RewardItemType.Gold,
                });
            }

            // Hides card 2's button and counts the reveal before the completion check.
            RectTransforms["WorldMap_RewardPopup_Card2_Button"].gameObject.SetActive(false);
            openCount++;

            ActiveButton();
        }

        /// <summary>
        /// Same draw and display as card 1, writing to the card 3 objects.
        /// </summary>
        public void ButtonRewardCard3()
        {
            SetEnableBackbutton(true);

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            float rewardBoxIndex = BB_GlobalData.prevWorldMapIndex * 0.001f;
            int id = (int) rewardBoxIndex;

            float[] categoryRate = new float[3];
            categoryRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).categoryRate;

            int rate = BF_Util.ProbabilityRandom(categoryRate);

            if (rate == 0)
            {
                float[] itemRate = new float[4];
                itemRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).itemRate;
                int index = BF_Util.ProbabilityRandom(itemRate);

                ItemInfo item = new ItemInfo();
                item.isItemWear = false;
                item.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).itemLists[index];
                item.itemCount = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).itemCounts[index];
                itemlist.Add(item);

                Texture texture = null;
                if (item.itemIndex >= 700)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", item.itemIndex)) as Texture;
                }
                else if (item.itemIndex >= 600)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", item.itemIndex)) as Texture;
                }
                else if (item.itemIndex >= 500)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", item.itemIndex)) as Texture;
                }
                else if (item.itemIndex >= 400)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_line_thum{0}", item.itemIndex)) as Texture;
                }

                Textures["WorldMap_RewardPopup_Card3_item_icon"].texture = texture;
                Labels["WorldMap_RewardPopup_Card3_item_name_Text"].text
                    = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", item.itemIndex));
                Labels["WorldMap_RewardPopup_Card3_item_counter_Text"].text =
                    string.Format("X{0}", item.itemCount);

                popupItemIndex.Add(item.itemIndex);
                popupItemCount.Add(item.itemCount);


                _rewardItemDescs.Add(new RewardItemDesc
                {
                    Index = item.itemIndex,
                    Texture = texture,
                    Amount = item.itemCount,
                    Type = (RewardItemType) BF_Singleton<BF_Table>.Instance.GetTblItem(item.itemIndex).type,
                });
            }
            else if (rate == 1)
            {
                float[] sponsorRate = new float[15];
                sponsorRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).sponsorRate;
                int index = BF_Util.ProbabilityRandom(sponsorRate);

                int sponsorIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).sponsorLists[index];

                ItemInfo sponsor = new ItemInfo();
                sponsor.isItemWear = false;
                sponsor.itemIndex = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).sponsorLists[index];
                tbl_sponsor sponsorinfo = BF_Singleton<BF_Table>.Instance.GetTblSponsor(sponsor.itemIndex);
                sponsor.itemCount = sponsorinfo.duraction;
                sponsorList.Add(sponsor);

                Texture texture = null;

                if (sponsorinfo.type == 15)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 14)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 13)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 12)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 11)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 10)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 9)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", sponsor.itemIndex)) as Texture;
                }
                else if (sponsorinfo.type == 8)
                {
                    texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", sponsor.itemIndex)) as Texture;
                }

                Textures["WorldMap_RewardPopup_Card3_item_icon"].texture = texture;


                Labels["WorldMap_RewardPopup_Card3_item_name_Text"].text
                    = sponsorinfo.name;

                if (sponsor.itemCount < 0)
                {
                    Labels["WorldMap_RewardPopup_Card3_item_counter_Text"].text = "∞";
                }
                else
                {
                    Labels["WorldMap_RewardPopup_Card3_item_counter_Text"].text =
                        string.Format("x{0}", sponsor.itemCount);
                }

                popupItemIndex.Add(sponsor.itemIndex);
                popupItemCount.Add(sponsor.itemCount);

                _rewardItemDescs.Add(new RewardItemDesc
                {
                    Index = sponsor.itemIndex,
                    Texture = texture,
                    Amount = sponsor.itemCount,
                    Type = (RewardItemType) sponsorinfo.type,
                });
            }
            else if (rate == 2)
            {
                float[] moneyRate = new float[5];
                moneyRate = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyRate;
                int index = BF_Util.ProbabilityRandom(moneyRate);

                // Adds this card's gold to the total granted on Ok.
                getGold += BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyAmountLists[index];
                Textures["WorldMap_RewardPopup_Card3_item_icon"].texture =
                    Resources.Load("Texture/UI/Common/SYSAFEN_upmenu_gold_img02") as Texture;
                Labels["WorldMap_RewardPopup_Card3_item_name_Text"].text
                    = BF_Singleton<BF_Localization>.Instance.GetTextTblItem("Common_Title_FreeGold_M");
                Labels["WorldMap_RewardPopup_Card3_item_counter_Text"].text
                    = string.Format("X{0}", BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyAmountLists[index]);

                popupItemIndex.Add(0);
                popupItemCount.Add(BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id)
                    .moneyAmountLists[index]);

                _rewardItemDescs.Add(new RewardItemDesc
                {
                    Texture = ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Gold, 0,0),
                    Index = 0,
                    Amount = BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).moneyAmountLists[index],
                    Type = RewardItemType.Gold,
                });
            }

            // Hides card 3's button and counts the reveal before the completion check.
            RectTransforms["WorldMap_RewardPopup_Card3_Button"].gameObject.SetActive(false);
            openCount++;

            ActiveButton();
        }

        /// <summary>
        /// Runs after each reveal and acts only once all three cards are open. It then shows Ok,
        /// and shows Retry while redraws remain or NoRetry with a count of 0 once retryCount
        /// reaches the number of prices.
        /// </summary>
        private void ActiveButton()
        {
            if (openCount >= 3)
            {
                BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(false);
                BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(false);
                BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetActiveShopButton(false);

                float rewardBoxIndex = BB_GlobalData.prevWorldMapIndex * 0.001f;
                int id = (int) rewardBoxIndex;

                RectTransforms["Button_Ok"].gameObject.SetActive(true);

                if (retryCount >= BF_Singleton<BF_Table>.Instance.GetTblRewardBox(id).retryPrice.Length)
                {
                    RectTransforms["Button_Retry"].gameObject.SetActive(false);
                    RectTransforms["NoRetry"].gameObject.SetActive(true);
                    
                    Labels["RewardBox_NoRetry_Text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_RewardBox_Reopen_Counts"), 0);
                }
                else
                {
                    RectTransforms["Button_Retry"].gameObject.SetActive(true);
                    RectTransforms["NoRetry"].gameObject.SetActive(false);
                }
            }
        }
        #endregion

        #region License Quest

        /// <summary>
        /// Opens the licence popup for the shown map.
        /// </summary>
        public void ButtonLicence()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            OpenLicensePopup();
        }

        /// <summary>
        /// Closes the licence popup and removes itself from UiNavigation's back events, where
        /// OpenLicensePopup registered it.
        /// </summary>
        public void ButtonLicenceOk()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonLicenceOk);
            CloseLicensePopup();
        }

        /// <summary>
        /// Opens the reward popup with the list built by OpenLicensePopup and closes the licence
        /// popup at once. The grant happens later in OnCompleteLicenceReward.
        /// </summary>
        public void ButtonLicenceReward()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Coin");

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1,
                BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"),
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info"),
                _rewardItemDescs,
                OnCompleteLicenceReward,
                true);

            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonLicenceOk);
            CloseLicensePopup();
        }

        /// <summary>
        /// Grants the licence for the shown map: it logs it, marks the reward collected, adds one
        /// badge whose index is the quest record's index, adds the record's rewardGold, saves,
        /// clears both licence notifications and refreshes the panel, which then shows the
        /// collected state.
        /// </summary>
        public void OnCompleteLicenceReward()
        {
            InGameSceneController.AnalyseLicense(BB_GlobalData.prevWorldMapIndex);
            _questVm.SetCompleteRewardLicense(BB_GlobalData.prevWorldMapIndex);

            tbl_quest licenceQuest = _questVm.GetQuestRecordLicense(BB_GlobalData.prevWorldMapIndex);

            _inventoryVm.AddItemBadge(licenceQuest.index, 1);

            _playerVm.AddGold(licenceQuest.rewardGold);
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.TryEquipmentGuide();
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

            _questVm.TryRemoveLicenseORRewardBoxNotificationIcon(RedMarkNotification.License, BB_GlobalData.prevWorldMapIndex);
            _questVm.TryRemoveLicenseQuestNotificationIcon(BB_GlobalData.prevWorldMapIndex);
            
            SetLicenceInfo();
        }

        /// <summary>
        /// Fills and shows the licence popup: quest text, badge icon, badge name and ability line,
        /// the prerequisite tip, one of three progress slots, and the reward button state. It
        /// finally registers ButtonLicenceOk for back presses. The reward list is cleared first and
        /// rebuilt only when the reward can be claimed.
        /// </summary>
        private void OpenLicensePopup()
        {
            _rewardItemDescs.Clear();

            RectTransforms["LicenseQuest_progress_slot"].gameObject.SetActive(false);
            RectTransforms["LicenseQuest_complete_slot"].gameObject.SetActive(false);
            RectTransforms["LicenseQuest_lock_slot"].gameObject.SetActive(false);

            RectTransforms["WorldMap_LicensePopup"].gameObject.SetActive(true);
            RectTransforms["SYSAFEN_complete_mark_icon"].gameObject.SetActive(false);
            QuestGroupBundle.QuestState questState = _questVm.GetQuestStateLicense(BB_GlobalData.prevWorldMapIndex);
            tbl_quest licenceQuest = _questVm.GetQuestRecordLicense(BB_GlobalData.prevWorldMapIndex);
            int progress = _questVm.GetProgressLicense(BB_GlobalData.prevWorldMapIndex);
            int goal = licenceQuest.fishCount;

            Labels["LicenseQuest_Detail_text"].text = QuestViewModel.GetQuestLocalization(licenceQuest);
            Textures["LicenseQuest_item_icon"].texture =
                Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon",
                    licenceQuest.index)) as Texture;

            Labels["License_title_name_text"].text = BF_Singleton<BF_Localization>.Instance
                .GetTextTblBadge(string.Format("tbl_badge_name_{0}",
                    licenceQuest.index));

            Labels["License_title_name_detail_text"].text = GetAbilityInfo(licenceQuest.index);

            // The prerequisite is the badge one below this quest's. Badge 1 has none, so the tip
            // is hidden. For badge 3 the tip names the shown map and badge 2.
            int preMap = licenceQuest.index - 1;
            
            if (preMap < 1)
            {
                RectTransforms["LicenseQuest_Tip_text"].gameObject.SetActive(false);
                Labels["LicenseQuest_Tip_text"].text = string.Empty;
            }
            else
            {
                RectTransforms["LicenseQuest_Tip_text"].gameObject.SetActive(true);
                Labels["LicenseQuest_Tip_text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_License_Condition"), 
                    BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", BB_GlobalData.prevWorldMapIndex)),
                    BF_Singleton<BF_Localization>.Instance.GetTextTblBadge(string.Format("tbl_badge_name_{0}", preMap)));
            }

            // Collected quests show the complete slot. Started quests show the progress slot,
            // titled complete or in progress by whether the reward is receivable, with
            // "progress/goal", for example 30/30. Otherwise the quest shows the locked slot.
            if (questState.isCompletedReceiveReward == true)
            {
                RectTransforms["LicenseQuest_complete_slot"].gameObject.SetActive(true);
            }
            else if (questState.isStarted == true)
            {
                RectTransforms["LicenseQuest_progress_slot"].gameObject.SetActive(true);
                RectTransforms["LicenseQuest_progress_title_Text"].gameObject.SetActive(false);
                RectTransforms["LicenseQuest_complete_title_Text"].gameObject.SetActive(false);

                if (questState.isReceivableReward == true)
                {
                    RectTransforms["LicenseQuest_complete_title_Text"].gameObject.SetActive(true);
                }
                else
                {
                    RectTransforms["LicenseQuest_progress_title_Text"].gameObject.SetActive(true);
                }

                Labels["LicenseQuest_progress_Text"].text = string.Format("{0}/{1}", progress, goal);
            }
            else
            {
                RectTransforms["LicenseQuest_lock_slot"].gameObject.SetActive(true);
            }

            // The button is enabled only when progress equals the goal exactly and the quest model
            // says the reward can be claimed. Progress below or above the goal falls to the
            // disabled branch.
            if (progress == goal)
            {
                if (_questVm.IsRewardableLicense(BB_GlobalData.prevWorldMapIndex) == true)
                {
                    int badgeIndex = licenceQuest.index;

                    // Replaces the shared list with the quest's reward items and appends one badge
                    // entry, the list that ButtonLicenceReward passes to the popup.
                    _rewardItemDescs = QuestViewModel.GetQuestRewardItems(licenceQuest);

                    _rewardItemDescs.Add(new RewardItemDesc
                    {
                        Index = badgeIndex,
                        Amount = 1,
                        Texture =  ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Badge , badgeIndex ,0),
                        Type =  RewardItemType.Badge,
                    });

                    Buttons["ButtonReward"].enabled = true;
                    Labels["ButtonReward_Text"].color = Color.white;
                    // Enabled state: white text on a blue background of (36, 95, 178) / 255.
                    Sprites["ButtonReward_Bg"].color = new Color(36f / 255, 95f / 255, 178f / 255);
                }
                else
                {
                    // Goal reached but not claimable: the button is greyed and the complete mark
                    // shown.
                    Buttons["ButtonReward"].enabled = false;
                    Labels["ButtonReward_Text"].color = new Color(0.3f, 0.3f, 0.3f);
                    Sprites["ButtonReward_Bg"].color = Color.gray;
                    RectTransforms["SYSAFEN_complete_mark_icon"].gameObject.SetActive(true);
                }
            }
            else
            {
                Buttons["ButtonReward"].enabled = false;
                Labels["ButtonReward_Text"].color = new Color(0.3f, 0.3f, 0.3f);
                Sprites["ButtonReward_Bg"].color = Color.gray;
            }


            // Registered on every open; ButtonLicenceOk, ButtonLicenceReward and OnDisable remove
            // it.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonLicenceOk);
        }


        /// <summary>
        /// Returns one ability line for a badge, taken from the first positive stat in the order
        /// attack, attack speed, gold gain, reel speed and line length. It returns an empty string
        /// when none is positive. The parameter is used as a badge table index.
        /// </summary>
        private string GetAbilityInfo(int _questIndex)
        {
            string value = string.Empty;
            tbl_badge badge = BF_Singleton<BF_Table>.Instance.GetTblBadge(_questIndex);

            if (badge.attackIncrease > 0)
            {
                value = string.Format("{0} + {1}", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L"), badge.attackIncrease);
            }
            else if (badge.speedUp > 0)
            {
                // Ratio stats are scaled by 100 for display. Example: a speedUp of 0.1 gives "+
                // 10%".
                value = string.Format("{0} + {1}%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_L"), badge.speedUp * 100);
            }
            else if (badge.goldUp > 0)
            {
                value = string.Format("{0} + {1}%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_L"), badge.goldUp * 100);
            }
            else if (badge.chaDexIncrease > 0)
            {
                value = string.Format("{0} + {1}%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_L"), badge.chaDexIncrease * 100);
            }
            else if (badge.lineLength > 0)
            {
                // Line length gets a percent sign without scaling, so a value of 5 reads "+ 5%".
                value = string.Format("{0} + {1}%", BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_L"), badge.lineLength);
            }

            return value;
        }

        /// <summary>
        /// Looks up localized quest form text by the key tbl_quest_form_ followed by the index.
        /// </summary>
        public string GetQuestFormString(int _formIndex)
        {
            return BF_Singleton<BF_Localization>.Instance.GetTextTblQuest(string.Format("tbl_quest_form_{0}", _formIndex));
        }

        /// <summary>
        /// Looks up a localized fish name by the key tbl_fishInfo_name_ followed by the index.
        /// </summary>
        public string GetFishNameString(int _fishIndex)
        {
            return BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _fishIndex));
        }

        /// <summary>
        /// Hides the licence popup only; callers that opened it through OpenLicensePopup also
        /// unregister its back handler.
        /// </summary>
        private void CloseLicensePopup()
        {
            RectTransforms["WorldMap_LicensePopup"].gameObject.SetActive(false);
        }
        #endregion

        /// <summary>
        /// Loads the tournament mark for the shown map and puts it on the open panel;
        /// StartTournamentTime calls it before showing that panel.
        /// </summary>
        private void SetTournamentOpenState()
        {
            var tournamentMark = ResourcesHelper.LoadTournamentMark(BB_GlobalData.prevWorldMapIndex);
            Textures["Tournament_Open_TournamentMark_icon"].texture = tournamentMark;
        }
    }
}
