/*
 * Shows a level-up popup. Init fills in the title and level, then picks the message and buttons by
 * scanning the stage table for a scenario stage whose recommended level equals the player's
 * current level. It also fills reward slots from the user-table row for that level, and it starts
 * intro tweens and a particle effect. Either OK button or the back key runs OnClickOk, which may
 * first open a guide notice at levels 3 and 4, then calls the stored callback, stops the effects
 * and closes through the base view controller. The stage button instead writes the found stage to
 * global data, respawns the scene and switches to the in-game UI.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using BaseFrame;
using System;

namespace SYSAFEN
{
    public class Popup_Levelup : BaseFrame.ViewController
    {
        [SerializeField] private Button _oneBtn;
        [SerializeField] private Button _twoBtn;
        [SerializeField] private Button _worldToGoBtn;

        [SerializeField] private Text _levelText;
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _congratulationText;

        [SerializeField] private Transform _uiRoot;
        [SerializeField] private Transform _detailRoot;
        [SerializeField] private Transform _detailText;
        [SerializeField] private Transform _decoImg;
        [SerializeField] private Transform _decoText;

        [SerializeField] private GameObject _blindBg;

        /// <summary>
        /// One reward slot: a root object that is switched on when used, an icon image, and a count
        /// text shown as "X" followed by the amount.
        /// </summary>
        [Serializable]
        public class RewardItem
        {
            public GameObject _obj;
            public Image _img;
            public Text _cnt;
        }

        /// <summary>
        /// Slots are filled in order from index 0 by SetRewardItemInfo, which can fill up to three,
        /// so this array needs at least that many entries for the rows it is given.
        /// </summary>
        [SerializeField] private RewardItem[] _rewardItems;
        [SerializeField] private GameObject _particleObj;

        /// <summary>
        /// Stage code and world base code found by SetDetailInfo and read by Button_StageMove; they
        /// are assigned only when a matching stage is found.
        /// </summary>
        private int _stageIndex;
        private int _worldIndex;
        private bool _isEquipmentGuide;
        private PlayerViewModel _playerVm;
        private InventoryViewModel _invenVm;
        /// <summary>
        /// Item id shown in each slot, parallel to _rewardItems; gold and diamond store 1, and
        /// Button_SlidePop uses these ids to decide whether a slot opens item info.
        /// </summary>
        private int[] _itemIndeces;

        /// <summary>
        /// Callback passed to Init, invoked by OnClickOk before the effects are stopped and the
        /// popup closes.
        /// </summary>
        private System.Action _callBackAction;

        void Awake()
        {
            // Sized from the slot array so that each slot has a matching id entry.
            _itemIndeces = new int[_rewardItems.Length];
            // Both OK buttons run the same coroutine; SetDetailInfo shows only one of them,
            // depending on whether a stage is offered.
            _oneBtn.onClick.AddListener(() => { StartCoroutine(OnClickOk()); });
            _twoBtn.onClick.AddListener(() => { StartCoroutine(OnClickOk()); });
            _worldToGoBtn.onClick.AddListener(Button_StageMove);

            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ExtendScreenFullSize(_blindBg);
        }

        /// <summary>
        /// Hides every reward slot so that only the slots SetRewardItemInfo switches on are
        /// visible; Init itself never hides slots.
        /// </summary>
        void OnSpawned()
        {
            foreach (var item in _rewardItems)
            {
                item._obj.SetActive(false);
            }
        }

        /// <summary>
        /// The back key takes the same path as the OK buttons, including the guide notices and the
        /// callback.
        /// </summary>
        public override void ProcessBackKey()
        {
            StartCoroutine(OnClickOk());
        }

        /// <summary>
        /// Order matters: _playerVm must be fetched before SetDetailInfo reads its Level, and all
        /// three buttons are hidden first so that SetDetailInfo can switch on just the ones it
        /// wants.
        /// </summary>
        public void Init(string title, int level, System.Action callback = null)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Applause");
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
            _titleText.text = title;
            _levelText.text = level.ToString();

            _oneBtn.gameObject.SetActive(false);
            _twoBtn.gameObject.SetActive(false);
            _worldToGoBtn.gameObject.SetActive(false);

            SetDetailInfo(level);
            DoTweenScalePopup();
            StartCoroutine(coDoTweenLevelupPopup());

            _callBackAction = callback;

            Show();
        }

        /// <summary>
        /// Level 60 gets the Popup_Level_Max text and the single OK button. Any other level scans
        /// the stages, using the player's current Level value rather than the level argument.
        /// </summary>
        private void SetDetailInfo(int level)
        {
            if (level == 60)
            {
                _congratulationText.text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Level_Max");
                _oneBtn.gameObject.SetActive(true);
            }
            else
            {
                // Stage codes are a world base (10000, 20000, …) plus 0, 1000, 2000 or 3000.
                // Iterations 0–3 visit 10000, 11000, 12000 and 13000, and iteration 4 wraps to
                // 20000. The loop runs once per entry in the stage table.
                var stageWorldId = 10000;
                var stageId = 0;
                var stageCode = 0;
                var enableStage = false;
                var currentLevel = _playerVm.Level.Value;

                for (int i = 0; i < BF_Singleton<BF_Table>.Instance.GetTblStage().Count; i++)
                {
                    stageCode = stageWorldId + stageId;
                    // Each generated code is looked up directly and its fields are read with no
                    // existence check.
                    var stageData = BF_Singleton<BF_Table>.Instance.GetTblStage(stageCode);

                    // The loop never breaks, so when several scenario stages share the recommended
                    // level, the last one scanned is kept.
                    if (stageData.stageType == StageType.ScenarioStage &&
                        stageData.recommendLevel == currentLevel)
                    {
                        enableStage = true;
                        _stageIndex = stageCode;
                        _worldIndex = stageWorldId;
                    }

                    if (stageId >= 3000)
                    {
                        stageId = 0;
                        stageWorldId += 10000;
                    }
                    else
                    {
                        stageId += 1000;
                    }
                }

                // When a stage is found, the notice text is formatted with the stage name from key
                // tbl_stage_name_{code}, for example tbl_stage_name_21000, and the world-go button
                // is shown beside the second OK button.
                if (enableStage)
                {
                    _worldToGoBtn.gameObject.SetActive(true);
                    _congratulationText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Level_Up_Stage_Notice_2"),
                    BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", _stageIndex)));
                    _twoBtn.gameObject.SetActive(true);
                }
                else
                {
                    _congratulationText.text = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Level_Up");
                    _oneBtn.gameObject.SetActive(true);
                }
            }

            // Rewards are filled for every level, including level 60.
            SetRewardItemInfo(level);
        }

        /// <summary>
        /// Only the first three entries of itemLists can produce a slot: entry 0 shows gold when it
        /// is 1, entry 1 shows diamond when it is 1, and entry 2 shows any nonzero id whose sprite
        /// folder is chosen by range. Shown slots are packed from index 0, so if gold is absent,
        /// the diamond lands in slot 0.
        /// </summary>
        private void SetRewardItemInfo(int level)
        {
            var userInfo = BF_Singleton<BF_Table>.Instance.GetTblUser(level);
            int itemCount = 0;
            for (int i = 0; i < userInfo.itemLists.Length; i++)
            {
                if (i == 0 && userInfo.itemLists[i] == 1)
                {
                    _itemIndeces[itemCount] = userInfo.itemLists[i];
                    _rewardItems[itemCount]._obj.SetActive(true);
                    _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_gold_img02");
                    _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();

                    itemCount++;
                }
                else if (i == 1 && userInfo.itemLists[i] == 1)
                {
                    _itemIndeces[itemCount] = userInfo.itemLists[i];
                    _rewardItems[itemCount]._obj.SetActive(true);
                    _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Common/SYSAFEN_upmenu_dia_img02");
                    _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();

                    itemCount++;
                }
                else if (i == 2 && userInfo.itemLists[i] != 0)
                {
                    if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 1500)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();

                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 1400)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();

                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 1300)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();
                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 1200)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();
                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 1100)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();
                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 1000)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();
                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 900)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();

                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 800)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();

                        itemCount++;
                    }
                    else if (userInfo.itemLists[i] >= 10000)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();

                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 700)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();
                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 600)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();
                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 500)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();
                        itemCount++;
                    }
                    else if (10000 > userInfo.itemLists[i] && userInfo.itemLists[i] >= 400)
                    {
                        _itemIndeces[itemCount] = userInfo.itemLists[i];
                        _rewardItems[itemCount]._obj.SetActive(true);
                        _rewardItems[itemCount]._img.sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum" + userInfo.itemLists[i]);
                        _rewardItems[itemCount]._cnt.text = "X" + userInfo.itemAmounts[i].ToString();
                        itemCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Resets _uiRoot to its local origin; From() makes it grow from a scale of 0.8 back to its
        /// current scale over 0.15s.
        /// </summary>
        void DoTweenScalePopup()
        {
            _uiRoot.transform.localPosition = Vector3.zero;
            _uiRoot.transform.DOScale(0.8f, 0.15f).From().SetEase(Ease.OutQuad);
        }

        /// <summary>
        /// For 0.2s the detail root slides to its local origin while the detail text shrinks from a
        /// scale of 150 to 1. After that wait, the deco pulses start with endless yoyo loops and
        /// the particles begin playing; they stop only in DoTweenAllKill.
        /// </summary>
        private IEnumerator coDoTweenLevelupPopup()
        {
            _detailRoot.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 0.2f).SetEase(Ease.OutSine);
            _detailText.transform.localScale = new Vector3(150f, 150f, 0f);
            _detailText.transform.DOScale(1, 0.2f).SetEase(Ease.OutQuart);
            yield return new WaitForSeconds(0.2f);
            _decoImg.transform.localScale = Vector3.one;
            _decoImg.transform.DOScale(1.3f, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutExpo);

            _decoText.transform.localScale = Vector3.one;
            _decoText.transform.DOScale(1.1f, 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);

            _particleObj.SetActive(true);
            _particleObj.gameObject.GetComponent<ParticleSystem>().Play();
        }

        /// <summary>
        /// DOKill(true) completes each tween, jumping it to its end values, before removing it; the
        /// particle object is then hidden and its system paused.
        /// </summary>
        void DoTweenAllKill()
        {
            _detailRoot.transform.DOKill(true);
            _detailText.transform.DOKill(true);
            _detailText.transform.DOKill(true);
            _decoImg.transform.DOKill(true);
            _decoText.transform.DOKill(true);

            _particleObj.SetActive(false);
            _particleObj.gameObject.GetComponent<ParticleSystem>().Pause();
        }

        /// <summary>
        /// Branches on the player's current level: at 3 it adds 1050 gold and opens the aquarium
        /// guide notice, and at 4 it opens the sponsor guide notice. It yields what OpenNotice
        /// returns before going on, and each notice's action switches the game UI.
        /// </summary>
        private IEnumerator OnClickOk()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            if (_playerVm.Level.Value == 3)
            {
                _playerVm.AddGold(1050);
                yield return BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2,
                         BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"),
                         BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Guide_Aquarium"),
                         () =>
                         {
                             BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(BF_Enum.eGameUi.AquariumList_Ui);
                         });
            }
            else if (_playerVm.Level.Value == 4)
            {
                yield return BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2,
                        BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"),
                        BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Guide_Sponsor"),
                        () =>
                        {
                            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(BF_Enum.eGameUi.Management_Ui);
                        });
            }
            // The callback runs before the effects are stopped and before the base close.
            _callBackAction.CallSafe();
            DoTweenAllKill();
            base.ProcessBackKey();
        }

        private void Button_StageMove()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            // The stage and world chosen in SetDetailInfo are written to global state, and the
            // scene respawned for them, before switching to the in-game UI.
            BB_GlobalData.curMapId = _stageIndex;
            BB_GlobalData.curWorldMapIndex = _worldIndex;
            InGameSceneController.Ioc.GetInstance<InGameSceneController>().Respawn();
            var playState = BF_App.Ioc.GetInstance<PlayStateViewModel>();
            // Also records the chosen stage as the last stage index in the play state.
            playState.SetLastStageIndex(_stageIndex);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(BF_Enum.eGameUi.InGame_Ui);
            // Closes with Hide instead of OnClickOk, so the callback and the guide notices do not
            // run and the looping tweens are not killed here.
            Hide();
        }

        /// <summary>
        /// The index comes from the UI slot. Item info opens only for stored ids other than 0 and
        /// 1, so unfilled slots (0) and gold or diamond slots (1) do nothing.
        /// </summary>
        public void Button_SlidePop(int index)
        {
            if (_itemIndeces[index] != 0 && _itemIndeces[index] != 1)
            {
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(_itemIndeces[index]);
                return;
            }
        }
    }
}
