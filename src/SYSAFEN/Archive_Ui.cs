/*
 * Runs the fish archive screen. For the scenario stage picked in the world selector, it fills a
 * scroll list of fish slots, tells caught fish from uncaught ones, and shows a detail panel plus a
 * 3D fish model that a dedicated camera renders into a RawImage. Awake collects scenario stage
 * keys, OnSpawned builds the render texture and opens the starting stage through SetStagePage, and
 * OnDespawned releases the texture and returns pooled models. SetArchiveStageList fills the slots
 * through SetStageArchiveFish and then selects one slot. FishObjClickEvent swaps the detail panel,
 * the spawned fish and the stored selection callback, sharing m_currentIndex, m_prevIndex and the
 * stage indices with the popup and reward code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    /// <summary>
    /// Archive screen panel built on BaseFrame.IBaseUi, whose RectTransforms, Labels and Sprites
    /// lookups are indexed here by object name.
    /// </summary>
    public class Archive_Ui : BaseFrame.IBaseUi
    {
        /// <summary>
        /// Template that CreateChild clones for each fish slot not yet present under a stage's
        /// content object.
        /// </summary>
        public GameObject m_fishPrefeb;

        /// <summary>
        /// One page object per world. The navigation buttons treat positions 0 through 11 as a ring
        /// and pair page i with m_stageListIndex[i].
        /// </summary>
        public GameObject[] m_scrollList;

        /// <summary>
        /// Parent passed to the pool when the selected fish model is spawned.
        /// </summary>
        [SerializeField]
        private Transform fish3dModelAnchor;
        
        /// <summary>
        /// Parent for the highlight lure; SetSpawnLure resets the lure's local position, rotation
        /// and scale under it.
        /// </summary>
        [SerializeField]
        private Transform lure3dModelAnchor;
        
        /// <summary>
        /// Moved to a fixed offset while the highlight plays and put back to the local origin by
        /// SetDefaultFishAni.
        /// </summary>
        [SerializeField]
        private RectTransform camerarParentRect;
        
        /// <summary>
        /// Plays the highlight camera clip; that clip's length decides how long the highlight runs
        /// before the idle state returns.
        /// </summary>
        [SerializeField]
        private Animation _theaterAnimation;

        /// <summary>
        /// Shows the render texture that _theaterCamera draws into; both are bound in OnSpawned and
        /// unbound in OnDespawned.
        /// </summary>
        [SerializeField]
        private RawImage _theaterScreenImage;
        
        [SerializeField]
        private Camera _theaterCamera;

        /// <summary>
        /// The three question-mark buttons are wired once in Awake to open their help contents.
        /// </summary>
        [SerializeField]
        private Button _questionTitle;
        [SerializeField]
        private Button _questionStageInfo;
        [SerializeField]
        private Button _questionLureReaction;

        /// <summary>
        /// Grade mark, shown only for caught fish; LoadDontHaveFishPopupInfo hides it.
        /// </summary>
        [SerializeField]
        private GameObject _fishGradeMarkObj;

        [SerializeField]
        private Image _fishGradeMarkImg;
        
        /// <summary>
        /// Detail block hidden during the highlight and shown again by SetDefaultFishAni.
        /// </summary>
        [SerializeField]
        private GameObject _datail_ui;

        [SerializeField]
        private GameObject _reActionPopup;

        /// <summary>
        /// Slot i shows recommendLure[i] of the current fish, using the Sprites and Labels keys
        /// "Lure_icon{i}" and "Lure_icon{i}_name_text".
        /// </summary>
        [SerializeField]
        private GameObject[] _reActionSlots;
        
        /// <summary>
        /// Fish table index of the selected fish. The lure reaction popup reads it too, for both
        /// filling and hiding its slots.
        /// </summary>
        private int m_currentIndex = 0;

        /// <summary>
        /// Fish index last written into the detail panel. Zero here together with a zero
        /// m_prevStageIndex sends FishObjClickEvent down its first-selection branch.
        /// </summary>
        private int m_prevIndex = 0;
        private int m_currentStageIndex = 0;
        private int m_prevStageIndex = 0;
        /// <summary>
        /// Stage index rounded down to a multiple of 10000, used to build the world title key.
        /// </summary>
        private int m_worldmapIndex = 0;
        /// <summary>
        /// Number of fish ids listed for the displayed stage, common list plus general list.
        /// </summary>
        private int m_stageFishMaxCnt;
        
        /// <summary>
        /// Callback handed in with the current selection. It is invoked once before a new
        /// selection's callback replaces it, and once on despawn.
        /// </summary>
        private Action m_callBackPrevSelectObj;

        private bool m_isInitSetting = false;
        
        /// <summary>
        /// Pooled fish model currently displayed. It is despawned before another is spawned and
        /// again on despawn.
        /// </summary>
        private Transform m_fishTrans;
        /// <summary>
        /// Pooled lure shown only during the highlight; null otherwise.
        /// </summary>
        private Transform m_lureTrans;

        /// <summary>
        /// Keys of stage table entries whose type is ScenarioStage, in the table's enumeration
        /// order.
        /// </summary>
        private List<int> m_stageListIndex;
        /// <summary>
        /// Recommended lure ids in popup slot order, rebuilt each time the popup opens and read by
        /// ButtonPuchaseLure.
        /// </summary>
        private List<int> m_needLureListIndex;
        
        /// <summary>
        /// Handle of the running highlight timer, kept so ResetFishAni can stop it before it fires.
        /// </summary>
        private IEnumerator m_coFishAniplay;

        /// <summary>
        /// True while a highlight is playing; ButtonFishAniPlay ignores taps while it is set.
        /// </summary>
        private bool m_isAniPlayCheck;

        /// <summary>
        /// Lure id taken from the caught fish's record by LoadHaveFishPopupInfo; SetSpawnLure
        /// spawns this lure.
        /// </summary>
        private int m_useLureIndex;

        /// <summary>
        /// Texture owned by this panel: created in OnSpawned, then released and destroyed in
        /// OnDespawned.
        /// </summary>
        private RenderTexture _theaterRenderTexture; 

        private FishArchiveViewModel _fishArchiveVm;
        private PlayerViewModel _playerVm;
        private StageViewModel _stageVm;
        
        /// <summary>
        /// One-time setup: runs the base lookup initialisers, builds the scenario stage list and
        /// wires the help buttons.
        /// </summary>
        private void Awake()
        {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
            
            m_stageListIndex = new List<int>();
            m_needLureListIndex = new List<int>();


            // Only ScenarioStage entries are kept. The world buttons read this list at the same
            // positions as m_scrollList, so list order decides which stage each page opens.
            var stageTable = BF_Table.Instance.GetTblStage();

            foreach (var stage in stageTable)
            {
                if (stage.Value.stageType == StageType.ScenarioStage)
                {
                    m_stageListIndex.Add(stage.Key);
                }
            }

            _questionTitle.onClick.AddListener(ButtonQuestionMark_Title);
            _questionStageInfo.onClick.AddListener(ButtonQuestionMark_StageInfo);
            _questionLureReaction.onClick.AddListener(ButtonQuestionMark_LureReaction);
        }

        /// <summary>
        /// Resolves the view models, then creates a 1024x1024 ARGB32 texture with a 16-bit depth
        /// buffer and points both the camera and the RawImage at it. It hides every active world
        /// page and zeroes the selection state, so the next FishObjClickEvent takes its
        /// first-selection branch. It then opens the starting stage and defers the anchor change by
        /// one frame.
        /// </summary>
        void OnSpawned()
        {
            _fishArchiveVm = BF_App.Ioc.GetInstance<FishArchiveViewModel>();
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            _theaterRenderTexture = new RenderTexture(1024, 1024, 16, RenderTextureFormat.ARGB32);
            _theaterRenderTexture.Create();
            _theaterScreenImage.texture = _theaterRenderTexture;
            _theaterCamera.targetTexture = _theaterRenderTexture;
            _stageVm = BF_App.Ioc.GetInstance<StageViewModel>();
            
            // Pages are hidden here because SetArchiveStageList only activates the stage's own
            // scroll view and never deactivates the others.
            for (int i = 0; i < m_scrollList.Length; i++)
            {
                if (m_scrollList[i].activeInHierarchy)
                {
                    m_scrollList[i].SetActive(false);
                }
            }

            m_isInitSetting = false;
            m_currentIndex = 0;
            m_prevIndex = 0;
            m_stageFishMaxCnt = 0;
            m_currentStageIndex = 0;
            m_prevStageIndex = 0;
            
            SetStagePage();
            StartCoroutine(SetAnchorPos());

        }

        /// <summary>
        /// Waits until the end of the frame, then sets the panel's anchored z to 200.
        /// </summary>
        private IEnumerator SetAnchorPos()
        {
            yield return new WaitForEndOfFrame();
            GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, 0, 200);
        }
        
        /// <summary>
        /// Unbinds the texture from the RawImage and the camera before releasing and destroying it.
        /// ResetFishAni stops the highlight and returns the lure, then the fish model goes back to
        /// the pool. Any pending selection callback runs once and is cleared, and closing the popup
        /// also unregisters its back handler.
        /// </summary>
        void OnDespawned()
        {
            _theaterScreenImage.texture = null;
            _theaterCamera.targetTexture = null;
            _theaterRenderTexture.Release();
            GameObject.Destroy(_theaterRenderTexture);
            _theaterRenderTexture = null;
            
            ResetFishAni();
            BF_Singleton<BF_PoolManager>.Instance.DespawnFish(m_fishTrans);
            
            if (m_callBackPrevSelectObj != null)
            {
                m_callBackPrevSelectObj();
                m_callBackPrevSelectObj = null;
            }
            
            ButtonCloseLureReactionPopup();
        }

        /// <summary>
        /// Finds the first active page, hides it and shows the next one, then opens the paired
        /// stage. Example: page 4 active shows page 5 with m_stageListIndex[5]. Page 11 wraps to
        /// page 0. If no page is active, nothing changes.
        /// </summary>
        public void ButtonNextWorld()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
            for (int i = 0; i < m_scrollList.Length; i++)
            {
                if (m_scrollList[i].activeInHierarchy)
                {
                    m_scrollList[i].SetActive(false);
                    if (i == 11)
                    {
                        m_scrollList[0].SetActive(true);
                        SetArchiveStageList(m_stageListIndex[0]);
                        return;
                    }

                    // Pre-increment makes the page lookup and the stage list lookup on the next
                    // line both use i+1.
                    m_scrollList[++i].SetActive(true);
                    SetArchiveStageList(m_stageListIndex[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// Mirror of ButtonNextWorld: the page before the active one is shown, and page 0 wraps to
        /// page 11.
        /// </summary>
        public void ButtonPrevWorld()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
            for (int i = 0; i < m_scrollList.Length; i++)
            {
                if (m_scrollList[i].activeInHierarchy)
                {
                    m_scrollList[i].SetActive(false);
                    if (i == 0)
                    {
                        m_scrollList[11].SetActive(true);
                        SetArchiveStageList(m_stageListIndex[11]);
                        return;
                    }

                    // Pre-decrement, so both the page and the stage lookup use i-1.
                    m_scrollList[--i].SetActive(true);
                    SetArchiveStageList(m_stageListIndex[i]);
                    return;
                }
            }
        }


        /// <summary>
        /// Starts the highlight for the selected caught fish. It switches the music, returns any
        /// leftover lure, hides the detail UI, spawns the recorded lure and plays the fish's
        /// Archive animation. The camera parent moves to its highlight offset, the camera clip
        /// plays, and a timer of the clip's length restores the idle state.
        /// </summary>
        public void ButtonFishAniPlay()
        {
            if (!m_isAniPlayCheck)
            {
                BF_Singleton<BF_Sound>.Instance.PlayBgm("BGM_Underwater");

                if (m_lureTrans != null)
                {
                    BF_Singleton<BF_PoolManager>.Instance.DespawnLure(m_lureTrans);
                }
                
                _datail_ui.SetActive(false);
                RectTransforms["Archive_Defail_UI"].gameObject.SetActive(false);
                
                // The flag is set before the timer starts, so further taps are ignored until
                // coACheckAniLength or ResetFishAni clears it.
                m_isAniPlayCheck = true;
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);

                SetSpawnLure();
                
                FishController fish = m_fishTrans.GetComponent<FishController>();
                
                fish.PlayAnimation(FishAnim.Archive);

                camerarParentRect.anchoredPosition3D = new Vector3(1132, 0, 1770);

                _theaterAnimation.Play("SYSAFEN_Archive_Highlight_Camera");

                // The clip length in seconds becomes the wait of coACheckAniLength, so the restore
                // happens when the camera clip ends.
                float length = _theaterAnimation.GetClip("SYSAFEN_Archive_Highlight_Camera").length;
                
                m_coFishAniplay = coACheckAniLength(length);
                StartCoroutine(m_coFishAniplay);
            }
        }

        /// <summary>
        /// Waits the given seconds with WaitForSeconds, calls PlayBgm with no argument, then
        /// returns the scene to idle.
        /// </summary>
        private IEnumerator coACheckAniLength(float _length)
        {
            yield return new WaitForSeconds(_length);

        
            BF_Singleton<BF_Sound>.Instance.PlayBgm();
            
            SetDefaultFishAni();
            m_isAniPlayCheck = false;
        }

        /// <summary>
        /// Puts the view back to idle: clears the highlight flag and shows the details. The lure's
        /// clip is stopped and the lure is returned to the pool and nulled. The fish goes back to
        /// Swim. The camera clip is stopped, and both the animated transform and the camera parent
        /// are set back to the origin so the next highlight starts from the same pose. m_fishTrans
        /// must already hold a spawned fish.
        /// </summary>
        public void SetDefaultFishAni()
        {
            m_isAniPlayCheck = false;
            _datail_ui.SetActive(true);
            
            if (m_lureTrans != null)
            {
                m_lureTrans.GetComponent<Animation>().Stop("SYSAFEN_Archive_Highlight_Lure");
                BF_Singleton<BF_PoolManager>.Instance.DespawnLure(m_lureTrans);
                m_lureTrans = null;
            }

            FishController fish = m_fishTrans.GetComponent<FishController>();
            fish.PlayAnimation(FishAnim.Swim);
            
            _theaterAnimation.Stop("SYSAFEN_Archive_Highlight_Camera");
            
            _theaterAnimation.transform.localPosition = Vector3.zero;
            _theaterAnimation.transform.localRotation = Quaternion.identity;

            camerarParentRect.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Stops a pending highlight timer, if any, then forces the idle state. FishObjClickEvent
        /// runs this after every selection, and OnDespawned runs it as well.
        /// </summary>
        public void ResetFishAni()
        {
            if (m_coFishAniplay != null)
            {
                StopCoroutine(m_coFishAniplay);
            }

            SetDefaultFishAni();
        }

        /// <summary>
        /// Claims the stage completion reward for m_currentStageIndex. The gold amount comes from
        /// the stage's archiveRewardAmount. The claim is recorded on the stage view model right
        /// away, while the gold is added to the inventory in the callback passed to OpenItemReward.
        /// The panel then switches to the claimed look and local data is saved.
        /// </summary>
        public void ButtonAllCollectionCompleteReward()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
            
            var stageTbl = BF_Singleton<BF_Table>.Instance.GetTblStage(m_currentStageIndex);

            var reward = new List<RewardItemDesc>();
            reward.Add(new RewardItemDesc {Index = 0, Amount = stageTbl.archiveRewardAmount, Texture = ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Gold, 0, 0), Type = RewardItemType.Gold});

            var title = BF_Localization.Instance.GetTextCommon("Common_Title_Reward_M");
            var body = BF_Localization.Instance.GetTextPopup("Popup_Reward_Info");
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Coin", 0f);

            // Recording the claim here makes GetArchiveAllFishReward true for this stage, so later
            // SetStageArchiveFish calls show the complete mark instead of the reward frame.
            _stageVm.SetArchiveAllFishReward(m_currentStageIndex);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1, title, body, reward, () =>
            {
                InventoryViewModel inventoryViewModel = BF_App.Ioc.GetInstance<InventoryViewModel>();
                inventoryViewModel.AddRewardItems(reward, ItemLearningLocation.Archive);
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.TryEquipmentGuide();
            }, true);

            AdSystem.Reserve();
            
            _fishArchiveVm.TryRemoveRedMarkNotificationIcon();

            // Same visibility set that SetStageArchiveFish uses for a claimed stage, so the panel
            // matches without rebuilding the list.
            RectTransforms["Archive_StatgeReward_complete_img"].gameObject.SetActive(false);
            RectTransforms["Archive_World_fish_get_counter_Reward_frame"].gameObject.SetActive(false);
            RectTransforms["Archive_World_fish_get_counter_Text"].gameObject.SetActive(false);
            RectTransforms["Archive_StatgeReward_complete_mark"].gameObject.SetActive(true);
            
            BF_DataManager.Instance.SavePlayerLocalData();
        }

        /// <summary>
        /// Registers the close handler with UiNavigation's back event before showing the popup;
        /// ButtonCloseLureReactionPopup unregisters the same delegate.
        /// </summary>
        public void ButtonOpenLureReactionPopup()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonCloseLureReactionPopup);
            _reActionPopup.SetActive(true);
            SetLureReactionPopup();
        }

        /// <summary>
        /// Hides the popup and then the lure slots, one for each recommended lure of
        /// m_currentIndex. Slots past that count are not touched, and if the fish info has no value
        /// no slot is touched.
        /// </summary>
        public void ButtonCloseLureReactionPopup()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonCloseLureReactionPopup);
            _reActionPopup.SetActive(false);

            var fishInfo = BF_Table.Instance.GetTblFishInfo(m_currentIndex);
            if (fishInfo.hasValue)
            {
                for (int i = 0; i < fishInfo.recommendLure.Length; i++)
                {
                    _reActionSlots[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Clears the id list, then for each recommended lure i turns on slot i, loads its
        /// thumbnail by lure id, sets its localized item name and records its id. The title formats
        /// the localized recommend text with the current fish's name.
        /// </summary>
        private void SetLureReactionPopup()
        {   
            m_needLureListIndex.Clear();
            var tblFishinfo = BF_Table.Instance.GetTblFishInfo(m_currentIndex);

            for (int i = 0; i < tblFishinfo.recommendLure.Length; i++)
            {
                _reActionSlots[i].SetActive(true);
                Sprites["Lure_icon" + i.ToString()].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum" + tblFishinfo.recommendLure[i]);
                Labels["Lure_icon" + i.ToString() + "_name_text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem("tbl_item_name_" + tblFishinfo.recommendLure[i]);
                m_needLureListIndex.Add(tblFishinfo.recommendLure[i]);
            }

            Labels["Lure_reaction_title_text"].text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextArchive("Archive_Recommend_Lure"), BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo("tbl_fishInfo_name_" + m_currentIndex.ToString()));
        }

        /// <summary>
        /// _index is a popup slot position. Integer division by 10000 drops the lower four decimal
        /// digits: lure id 30512 gives urlIndex 3 and itemSet 30000. The name of urlIndex as a
        /// TackleBox_Ui.URI value becomes the page name, and itemSet is passed as the only
        /// parameter when the tackle box UI is pushed. The popup then closes.
        /// </summary>
        public void ButtonPuchaseLure(int _index)
        {
            var urlIndex = m_needLureListIndex[_index] / 10000;
            var hashIndex = (TackleBox_Ui.URI) urlIndex;
            var itemSet = urlIndex * 10000;
            
            List<object> param = new List<object>();
            param.Add(itemSet);
            int val = (int) BF_Enum.eGameUi.TackleBox_Ui;
            string name = hashIndex.ToString();
            UiNavigation.PushGameUi((BF_Enum.eGameUi) val, name, param);
            
            ButtonCloseLureReactionPopup();
        }

        /// <summary>
        /// Pushes the question-mark content popup, keyed by the enum value's name, and shows it.
        /// </summary>
        private void OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents mark)
        {
            var ui = UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", mark.ToString());
            ui.Show();
        }

        public void ButtonQuestionMark_Title()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Archive1);
        }
        
        public void ButtonQuestionMark_StageInfo()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Archive2);
        }
        
        public void ButtonQuestionMark_LureReaction()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Archive3);
        }
        
        #region 3D 모델패널
        /// <summary>
        /// Handles a slot selection. On the first selection since spawn, the detail panel and the
        /// callback are set and a fish is spawned, with no earlier fish or callback to replace.
        /// After that, the view is rebuilt only for a different fish or the same fish on another
        /// stage. In that case the Load methods run the old callback before storing the new one,
        /// and the old model is despawned before the new one spawns. Re-selecting the same fish on
        /// the same stage only resets the animation.
        /// </summary>
        public void FishObjClickEvent(int _index, Action _CallbackSelectObj, bool _isHave, int _stageIndex, FishInfo _info = null)
        {
            m_currentIndex = _index;
            
            m_currentStageIndex = _stageIndex;
            
            // m_prevIndex is set by the Load methods, so this branch is taken only while both
            // previous indices are still zero, as after OnSpawned.
            if (m_prevIndex == 0 && m_prevStageIndex == 0)
            {
                m_prevStageIndex = _stageIndex;
                
                // A record counts as caught only when both the flag and the info are present;
                // otherwise the placeholder panel is used.
                if (_isHave && _info != null)
                {
                    LoadHaveFishPopupInfo(_index, _info);
                }
                else
                {
                    LoadDontHaveFishPopupInfo(_index);
                }
                
                m_callBackPrevSelectObj = _CallbackSelectObj;
                
                SetSpawnFish(_index, _isHave);
            }
            else
            {
                // Example: fish 101 on stage 20301, then fish 101 on stage 20302, is rebuilt
                // because the stage differs, even though the fish index matches.
                if (m_currentIndex != m_prevIndex || (m_currentIndex == m_prevIndex && m_prevStageIndex != m_currentStageIndex))
                {
                    m_prevStageIndex = _stageIndex;
                    if (_isHave && _info != null)
                    {
                        LoadHaveFishPopupInfo(_index, _info, _CallbackSelectObj);
                    }
                    else
                    {
                        LoadDontHaveFishPopupInfo(_index, _CallbackSelectObj);
                    }

                    m_callBackPrevSelectObj = _CallbackSelectObj;

                    m_prevStageIndex = _stageIndex;

                    BF_Singleton<BF_PoolManager>.Instance.DespawnFish(m_fishTrans);
                    SetSpawnFish(_index, _isHave);                
                }
            }

            ResetFishAni();
        }

        #endregion

        #region 물고기 Info UI

        /// <summary>
        /// Fills the detail panel for a caught fish. _info must be non-null because its fields are
        /// read without a check. It also records the lure for the highlight and sets m_prevIndex.
        /// </summary>
        public void LoadHaveFishPopupInfo(int _index, FishInfo _info = null, Action _nextSelectObj = null)
        {
            RectTransforms["Archive_Use_lure_icon"].gameObject.SetActive(true);
            RectTransforms["Archive_Use_lure_title_Text"].gameObject.SetActive(true);
            RectTransforms["Archive_Button_fish_get_play"].gameObject.SetActive(true);

            _fishGradeMarkObj.SetActive(true);
            
            // The grade value is appended to the sprite path, so each grade needs a matching
            // sprite under Resources.
            _fishGradeMarkImg.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/FishGrade/SYSAFEN_fish_Grade_" + _info.fishGrade);
            
            m_useLureIndex = _info.lureIndex;
            
            Sprites["Archive_Use_lure_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum" + _info.lureIndex);
            
            Labels["Archive_Use_lure_name_Text"].text = BF_Localization.Instance.GetTextTblItem("tbl_item_name_" + _info.lureIndex);

            Labels["Archive_Fish_Name_Text_Popup"].text = BF_Localization.Instance.GetTextTblFishInfo("tbl_fishInfo_name_" + _index);

            Labels["Archive_Fish_date_Text"].text = _info.getTime.ToString();

            // A mark value of zero or below hides the icon; a positive value picks the sprite by
            // its number. The type mark below follows the same rule.
            if (_info.fishSizeMark > 0)
            {
                RectTransforms["Archive_Fish_size_mark_icon"].gameObject.SetActive(true);
                Sprites["Archive_Fish_size_mark_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index" + _info.fishSizeMark);
            }
            else
            {
                RectTransforms["Archive_Fish_size_mark_icon"].gameObject.SetActive(false);
            }

            if (_info.fishTypeMark > 0)
            {
                RectTransforms["Archive_Fish_type_mark_icon"].gameObject.SetActive(true);
                Sprites["Archive_Fish_type_mark_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index" + _info.fishTypeMark);
            }
            else
            {
                RectTransforms["Archive_Fish_type_mark_icon"].gameObject.SetActive(false);
            }

            // The stored weight is converted into the current global unit before RoundToSecond
            // formats it, and the unit label shows that enum value's name. Length is handled the
            // same way.
            Labels["Archive_Fish_weight_value_Text"].text = BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(_info.weight, BB_GlobalData.curUnitWeight));
            Labels["Archive_Fish_weight_unit_Text"].text = BB_GlobalData.curUnitWeight.ToString();

            Labels["Archive_Fish_Length_value_Text"].text = BF_Util.RoundToSecond(BF_Util.LenghFishUnitConverter(_info.length, BB_GlobalData.curUnitLengthFish));
            Labels["Archive_Fish_Length_unit_Text"].text = BB_GlobalData.curUnitLengthFish.ToString();
            
            m_prevIndex = _index;
            
            // When a new callback is supplied, the previous one must be set: it runs first, so the
            // slot selected before gets its callback, and only then is it replaced.
            if (_nextSelectObj != null)
            {
                m_callBackPrevSelectObj(); 
                m_callBackPrevSelectObj = null;
                m_callBackPrevSelectObj = _nextSelectObj;
            }
        }
        
        /// <summary>
        /// Fills the detail panel for an uncaught fish: hides the lure, play button, marks and
        /// grade, writes dash placeholders and keeps the unit labels current. It updates
        /// m_prevIndex and swaps the callback just like LoadHaveFishPopupInfo.
        /// </summary>
        public void LoadDontHaveFishPopupInfo(int _index, Action _nextSelectObj = null)
        {
            RectTransforms["Archive_Use_lure_icon"].gameObject.SetActive(false);
            RectTransforms["Archive_Use_lure_title_Text"].gameObject.SetActive(false);
            RectTransforms["Archive_Button_fish_get_play"].gameObject.SetActive(false);
            RectTransforms["Archive_Fish_size_mark_icon"].gameObject.SetActive(false);
            RectTransforms["Archive_Fish_type_mark_icon"].gameObject.SetActive(false);

            _fishGradeMarkObj.SetActive(false);
            
            Labels["Archive_Use_lure_name_Text"].text = "---- ----";
            Labels["Archive_Fish_Name_Text_Popup"].text = "----- -----";
            Labels["Archive_Fish_date_Text"].text = "---- ----";
            Labels["Archive_Fish_weight_value_Text"].text = "--.--";
            Labels["Archive_Fish_Length_value_Text"].text = "--.--";

            Labels["Archive_Fish_weight_unit_Text"].text = BB_GlobalData.curUnitWeight.ToString();
            Labels["Archive_Fish_Length_unit_Text"].text = BB_GlobalData.curUnitLengthFish.ToString();

            m_prevIndex = _index;

            if (_nextSelectObj != null)
            {
                m_callBackPrevSelectObj();
                m_callBackPrevSelectObj = null;
                m_callBackPrevSelectObj = _nextSelectObj;
            }
        }
        
        /// <summary>
        /// Claims a single fish's catch reward. The gold amount is rewardCatchGold at the record's
        /// rewardIndex. The claim is recorded on the archive view model, the slot's reward button
        /// is swapped for its counter, and local data is saved. The gold reaches the inventory in
        /// the callback passed to OpenItemReward.
        /// </summary>
        public void SetFishSpeciesReward(FishInfo _fishInfo, int _stageIndex, Archive_FishObj _fishScript)
        {
            var globalFishTbl = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishInfo.index);
            
            var reward = new List<RewardItemDesc>();
            reward.Add(new RewardItemDesc {Index = 0, Amount = globalFishTbl.rewardCatchGold[_fishInfo.rewardIndex], Texture = ResourcesHelper.LoadRewardThumbnailTexture(RewardItemType.Gold, 0, 0), Type = RewardItemType.Gold});

            var title = BF_Localization.Instance.GetTextCommon("Common_Title_Reward_M");
            var body = BF_Localization.Instance.GetTextPopup("Popup_Reward_Info");

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1, title, body, reward, () =>
            {
                InventoryViewModel inventoryViewModel = BF_App.Ioc.GetInstance<InventoryViewModel>();
                inventoryViewModel.AddRewardItems(reward, ItemLearningLocation.Archive);
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.TryEquipmentGuide();
            }, true);

            _fishArchiveVm.SetArchiveFishReward(_fishInfo.index, _stageIndex);
            _fishArchiveVm.TryRemoveRedMarkNotificationIcon();
            
            _fishScript.OffRewardButton();
            _fishScript.OnRewardCnt();
            
            BF_DataManager.Instance.SavePlayerLocalData();
        }


        #endregion

        #region 상단 월드선택 UI
        /// <summary>
        /// Picks the stage to open. While the red mark is visible, it opens the lowest stage
        /// reported with a reward, or the last scenario stage if that report is zero. Otherwise it
        /// opens the last scenario stage. List&lt;int&gt;.Find returns the value itself when it is
        /// in the list, and 0 when it is not.
        /// </summary>
        public void SetStagePage()
        {
            PlayStateViewModel playStateVm = BF_App.Ioc.GetInstance<PlayStateViewModel>();
            
            if (_fishArchiveVm.IsVisibleRedMarkNotificationIcon())
            {
                var stageIndex = _fishArchiveVm.GetRewardedMinimumStageIndex();
                if (stageIndex == 0)
                {
                    SetArchiveStageList(m_stageListIndex.Find(x => x == playStateVm.GetLastScenarioStageIndex()));
                }
                else
                {
                    SetArchiveStageList(m_stageListIndex.Find(x => x == stageIndex));
                }
            }
            else
            {
                SetArchiveStageList(m_stageListIndex.Find(x => x == playStateVm.GetLastScenarioStageIndex()));
            }
        }
        #endregion
    
        #region 물고기 3D 모델 생성관련

        /// <summary>
        /// Spawns the pooled model for the fish's poolIndex under the fish anchor and scales it
        /// uniformly by scaleBookUI. It disables the SchoolChild component and starts Swim. The
        /// material colour is white for caught fish and black for uncaught ones. The model is kept
        /// so later selections and despawn can return it.
        /// </summary>
        public void SetSpawnFish(int _index, bool _isHave)
        {
            var tblFishInfo = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_index);
            Transform fishData = BF_Singleton<BF_PoolManager>.Instance.SpawnFish(tblFishInfo.poolIndex, fish3dModelAnchor);
            fishData.localScale = new Vector3(tblFishInfo.scaleBookUI, tblFishInfo.scaleBookUI, tblFishInfo.scaleBookUI);

            SchoolChild childData = fishData.GetComponent<SchoolChild>();
            childData.enabled = false;
            
            FishController fish = fishData.GetComponent<FishController>();
            fish.PlayAnimation(FishAnim.Swim);
            
            Renderer ren = fishData.GetComponentInChildren<Renderer>();
            // Renderer.material gives this renderer its own material instance, so the tint does
            // not change the shared material asset.
            ren.material.SetColor("_Color", _isHave == true ? Color.white : Color.black);
            
            m_fishTrans = fishData;
        }
        
        /// <summary>
        /// Spawns the recorded lure, reparents it with a reset local transform and plays its
        /// highlight clip. The reference is kept so SetDefaultFishAni can stop and return it.
        /// </summary>
        public void SetSpawnLure()
        {
            Transform lureData = BF_Singleton<BF_PoolManager>.Instance.SpawnLure(m_useLureIndex);
            lureData.SetParent(lure3dModelAnchor);
            lureData.localPosition = Vector3.zero;
            lureData.localRotation = Quaternion.identity;
            lureData.localScale = Vector3.one;

            lureData.GetComponentInChildren<Animation>().Play("SYSAFEN_Archive_Highlight_Lure");

            m_lureTrans = lureData;
        }

        #endregion

        #region 스크롤 관련

        /// <summary>
        /// Clones a slot for a caught fish under the content object. It is named
        /// Archive_fish_slot{index} so SetStageArchiveFish can find and reuse it, and it is drawn
        /// at full opacity.
        /// </summary>
        public void CreateHaveArchiveFishObj(GameObject _obj, FishInfo _info, int _stageIndex)
        {
            var fishObj = CreateChild(_obj, m_fishPrefeb);

            fishObj.SetActive(true);

            fishObj.name = string.Format("Archive_fish_slot{0}", _info.index);

            fishObj.GetComponent<Archive_FishObj>().Set_info(_info.index, true, _stageIndex, _info);

            fishObj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _info.index));
            fishObj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
            fishObj.GetComponent<Image>().color  = new Color(32f/255f,79f/255f,124f/255f,1f);

            var tblFishInfo = BF_Table.Instance.GetTblFishInfo(_info.index);
            // The reward button shows only when the record belongs to this stage, its count equals
            // the threshold at rewardIndex, and the view model reports that reward as available.
            // Example: thresholds {1,5,10}, rewardIndex 1 and count 5 gives the button; count 6
            // shows the counter.
            if (_info.stageIndex == _stageIndex && _info.count == tblFishInfo.rewardCatchCounts[_info.rewardIndex] && _fishArchiveVm.GetArchiveFishReward(_info.index, _info.stageIndex))
            {
                fishObj.GetComponent<Archive_FishObj>().OffRewardCnt();
                fishObj.GetComponent<Archive_FishObj>().OnRewardButton();
            }
            else
            {
                fishObj.GetComponent<Archive_FishObj>().OffRewardButton();
                fishObj.GetComponent<Archive_FishObj>().OnRewardCnt();
            }
        }

        /// <summary>
        /// Clones a slot for an uncaught fish. The name text and background use alpha 100/255 to
        /// look dimmed, and only the counter is shown.
        /// </summary>
        public void CreateDontHaveArchiveFishObj(GameObject _obj, int _index, int _stageIndex)
        {
            var fishObj = CreateChild(_obj, m_fishPrefeb);

            fishObj.SetActive(true);

            fishObj.name = string.Format("Archive_fish_slot{0}", _index);

            fishObj.GetComponent<Archive_FishObj>().Set_info(_index, false, _stageIndex, null);
            
            fishObj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}",_index));
            fishObj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().color = new Color(1, 1, 1, 100f/255f);
            fishObj.GetComponent<Image>().color = new Color(32f/255f,79f/255f,124f/255f,100f/255f);
            
            fishObj.GetComponent<Archive_FishObj>().OffRewardButton();
            fishObj.GetComponent<Archive_FishObj>().OnRewardCnt();
        }
        
        /// <summary>
        /// Same result as CreateHaveArchiveFishObj, applied to a slot that already exists, so
        /// reopening a stage does not duplicate slots.
        /// </summary>
        public void SetHaveArchiveFishObj(GameObject _obj, FishInfo _info, int _stageIndex)
        {
            _obj.SetActive(true);
            
            _obj.GetComponent<Archive_FishObj>().Set_info(_info.index, true, _stageIndex, _info);
            _obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}",_info.index));
            _obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().color = new Color(1, 1, 1, 1);
            
            _obj.GetComponent<Image>().color = new Color(32f/255f,79f/255f,124f/255f,1f);

            var tblFishInfo = BF_Table.Instance.GetTblFishInfo(_info.index);
            if (_stageIndex == _info.stageIndex && _info.count == tblFishInfo.rewardCatchCounts[_info.rewardIndex] && _fishArchiveVm.GetArchiveFishReward(_info.index, _info.stageIndex))
            {
                _obj.GetComponent<Archive_FishObj>().OffRewardCnt();
                _obj.GetComponent<Archive_FishObj>().OnRewardButton();
            }
            else
            {
                _obj.GetComponent<Archive_FishObj>().OffRewardButton();
                _obj.GetComponent<Archive_FishObj>().OnRewardCnt();
            }
        }

        /// <summary>
        /// Same result as CreateDontHaveArchiveFishObj, applied to an existing slot.
        /// </summary>
        public void SetDontHaveArchiveFishObj(GameObject _obj, int _index, int _stageIndex)
        {
            _obj.SetActive(true);
            _obj.GetComponent<Archive_FishObj>().Set_info(_index, false, _stageIndex, null);
            _obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}",_index));
            _obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().color = new Color(1, 1, 1, 100f/255f);
            
            _obj.GetComponent<Image>().color = new Color(32f/255f,79f/255f,124f/255f,100f/255f);
            
            _obj.GetComponent<Archive_FishObj>().OffRewardButton();
            _obj.GetComponent<Archive_FishObj>().OnRewardCnt();
        }
        
        

        /// <summary>
        /// Builds the slot list and catch counter for one stage. Fish ids are the common list
        /// followed by the general list, and an id listed twice is counted twice. Each id reuses
        /// its named slot under Archive_Content_{stage} if one exists, or creates one. The counter
        /// reads caught/total, and the reward area is set from completion and claim state.
        /// </summary>
        public void SetStageArchiveFish(int _stageIndex)
        {
            var archiveFishList = _fishArchiveVm.GetArchiveFishList();

            // Integer division then multiplication rounds down: stage 20305 gives 20000 for the
            // world title key.
            m_worldmapIndex = (_stageIndex / 10000) * 10000;

            Labels["Archive_World_name_Title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap($"WorldMap_Map_{m_worldmapIndex}");
            Labels["Archive_Stage_name_Title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage($"tbl_stage_name_{_stageIndex}");
            
            var stageIndexTbl = BF_Singleton<BF_Table>.Instance.GetTblStage(_stageIndex);

            var resultFishList = stageIndexTbl.fishListCommon.Concat(stageIndexTbl.fishListGeneral);
            
            m_stageFishMaxCnt = resultFishList.Count();

            int realCount = 0;

            foreach (var fishId in resultFishList)
            {
                
                // A record must match both the fish and this stage, so a fish caught only on
                // another stage counts as uncaught here.
                var matchedInfo = archiveFishList.Find(x => x.index == fishId && x.stageIndex == _stageIndex);
                
                if (matchedInfo != null)
                {
                    realCount++;
                    
                    if (RectTransforms[$"Archive_Content_{_stageIndex}"].Find(string.Format("Archive_fish_slot{0}", matchedInfo.index)) != null)
                    {
                        SetHaveArchiveFishObj(RectTransforms[$"Archive_Content_{_stageIndex}"].Find(string.Format("Archive_fish_slot{0}", matchedInfo.index)).gameObject, matchedInfo, _stageIndex);
                    }
                    else
                    {
                        CreateHaveArchiveFishObj(RectTransforms[$"Archive_Content_{_stageIndex}"].gameObject, matchedInfo, _stageIndex);
                    }
                }
                else 
                {
                    if (RectTransforms[$"Archive_Content_{_stageIndex}"].Find(string.Format("Archive_fish_slot{0}", fishId)) != null)
                    {
                        SetDontHaveArchiveFishObj(RectTransforms[$"Archive_Content_{_stageIndex}"].Find(string.Format("Archive_fish_slot{0}", fishId)).gameObject, fishId, _stageIndex);
                    }
                    else
                    {
                        CreateDontHaveArchiveFishObj(RectTransforms[$"Archive_Content_{_stageIndex}"].gameObject, fishId, _stageIndex);
                    }
                }
            }
            
            Labels["Archive_World_fish_get_counter_Text"].text = $"{realCount}/{m_stageFishMaxCnt.ToString()}";
            
            // Three states: all caught and claimed shows only the complete mark; all caught and
            // unclaimed shows the reward frame, image and counter; anything less shows only the
            // counter.
            if (realCount == m_stageFishMaxCnt)
            {
                StageViewModel stageVm = BF_App.Ioc.GetInstance<StageViewModel>();
                if (stageVm.GetArchiveAllFishReward(_stageIndex))
                {
                    RectTransforms["Archive_StatgeReward_complete_img"].gameObject.SetActive(false);
                    RectTransforms["Archive_World_fish_get_counter_Reward_frame"].gameObject.SetActive(false);
                    RectTransforms["Archive_World_fish_get_counter_Text"].gameObject.SetActive(false);
                    RectTransforms["Archive_StatgeReward_complete_mark"].gameObject.SetActive(true);
                }
                else
                {
                    RectTransforms["Archive_World_fish_get_counter_Reward_frame"].gameObject.SetActive(true);
                    RectTransforms["Archive_StatgeReward_complete_img"].gameObject.SetActive(true);
                    RectTransforms["Archive_World_fish_get_counter_Text"].gameObject.SetActive(true);
                    RectTransforms["Archive_StatgeReward_complete_mark"].gameObject.SetActive(false);
                }
            }
            else
            {
                RectTransforms["Archive_StatgeReward_complete_img"].gameObject.SetActive(false);
                RectTransforms["Archive_World_fish_get_counter_Reward_frame"].gameObject.SetActive(false);
                RectTransforms["Archive_World_fish_get_counter_Text"].gameObject.SetActive(true);
                RectTransforms["Archive_StatgeReward_complete_mark"].gameObject.SetActive(false);
            }
        }
        
        /// <summary>
        /// Shows the stage's scroll view, scrolls its content back to the origin and fills its
        /// slots. It then stores the stage as current and selects the content's child at index 1,
        /// so the content must hold at least two children once it is filled.
        /// </summary>
        public void SetArchiveStageList(int _type)
        {
            RectTransforms[string.Format("Archive_Scroll View_{0}", _type)].gameObject.SetActive(true);

            RectTransforms[string.Format("Archive_Content_{0}", _type)].anchoredPosition = new Vector3(0,0,0);
            
            SetStageArchiveFish(_type);
            
            // Set after the fill, so SetStageArchiveFish runs while m_currentStageIndex still
            // holds the previous stage.
            m_currentStageIndex = _type;
            
            var ContentObjTrans = RectTransforms[string.Format("Archive_Content_{0}", _type)].transform;
            ContentObjTrans.GetChild(1).GetComponent<Archive_FishObj>().Button_SelectFishObj();
            
        }

        #endregion
    }
}
