/*
 * Runs the middle panel of the management screen, which lists the sponsor slots of one main
 * category and the sponsor items of the selected slot. SetMiddleCategory shows the slots for a
 * MainCategoryType, loads their thumbnails and red marks, then selects slot 0.
 * ButtonMiddleCategory maps the slot to a BF_Enum.eSponsorType, rebuilds the item list from
 * sponsorPrefeb and updates the ability text. Each item view reports taps back through
 * SponsorItemUseEvent, which keeps _prevUseSponsorDic pointing at the worn item per sponsor type,
 * applies the change through the management view model and raises totalStatsCallback. The two
 * animation flags are cleared only by MiddleAni_Finish and MiddleAblilityAni_Finish, so those must
 * be called when the tweens end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;  // NonSerialized 용

namespace BaseFrame
{
    public class ManagementMiddleCategoryViewController : MonoBehaviour
    {
        [System.Serializable]
        public class MiddleCategoryComponents
        {
            public GameObject slot;
            public GameObject onImg;
            public GameObject offImg;
            public Image itemImg;
            public GameObject redMark;  //스폰서쉽에서 사용할 아이템중 새롭게 얻은 아이템에 표시할 레드마크
        }

        [SerializeField]GameObject _middleCategoryListObj = default;
        [SerializeField]DG.Tweening.DOTweenAnimation _middleCategoryAni = default;   // middle list user item ani
        [SerializeField]DG.Tweening.DOTweenAnimation _middleAbilityAni = default;   // middle list Ability text
        [SerializeField]Text _middleAbilityText = default;   // middle text
        /// <summary>
        /// Number of slots used by each main category, indexed by (int)MainCategoryType.
        /// </summary>
        [SerializeField]int[] _middeCategotyUsingItemCount = default;
        /// <summary>
        /// Slot views; position i is middle category index i, both for ButtonMiddleCategory and for
        /// the sponsor-type arrays in MiddleCategortyRedmarkRefresh.
        /// </summary>
        [SerializeField]MiddleCategoryComponents [] _middleCategoryComponents = default;

        [SerializeField] GameObject sponsorPrefeb;
        [SerializeField] RectTransform sponsorContent;

        /// <summary>
        /// MainCategoryRedMarkCallback is handed to every item view in SetInfo; totalStatsCallback
        /// is raised after each wear change.
        /// </summary>
        public System.Action MainCategoryRedMarkCallback;
        public System.Action totalStatsCallback;
        
        SYSAFEN.InventoryViewModel _inventoryVm;
        BF_Player _playerVc;
        SYSAFEN.ManagementViewModel _managementVm;

        /// <summary>
        /// True from SetMiddleCategory until MiddleAni_Finish; read from outside through
        /// IsMiddleCategoryAniState.
        /// </summary>
        private bool _isMiddleCategoryAni = false;
        /// <summary>
        /// Guards the ability tween: while true, neither SetAbilityToState nor the Uniform branch
        /// starts a Show or Hide. It is set when a tween restarts and cleared by
        /// MiddleAblilityAni_Finish.
        /// </summary>
        private bool _isAbilityAni = false; // 어빌리티 Ing 하는중 컨트롤
        /// <summary>
        /// True after Show was last started and false after Hide, so Hide only runs when the
        /// ability panel was shown.
        /// </summary>
        private bool _isAbilityAniState = false;

        // 어빌리티 능력치 하는 중 처리 컨트롤 Enum
        private enum SponsorAbilityState
        {
            Disable,   // 비활성화 
            ActivationEnabled,  // 활성화 중이다 Show Ing
            Enable, // 활성화 됬다 Show Finish

        }

        private int _currentMiddleCategoryIndex = default;
        [System.NonSerialized] public MainCategoryType _currentMainCategoryType = default;
        /// <summary>
        /// Ability panel position saved in OnEnable and restored in OnDisable, so the show and hide
        /// tweens start from the same place on every opening.
        /// </summary>
        private Vector3 _backupMiddleAbilityPosition = default;
        /// <summary>
        /// Maps a sponsor type name to the item view currently marked as worn; it is cleared
        /// whenever the list is rebuilt, since its views are destroyed then.
        /// </summary>
        private Dictionary<string, ManagementSponsorItemViewController> _prevUseSponsorDic;

        public bool IsMiddleCategoryAniState()
        {
            return _isMiddleCategoryAni;
        }

        public void SetMiddleCategoryObj(bool active)
        {
            this.gameObject.SetActive(active);
        }

        void Awake ()
        {
            _prevUseSponsorDic = new Dictionary<string, ManagementSponsorItemViewController>();
        }

        /// <summary>
        /// The view models are fetched here rather than in Awake, so SetMiddleCategory and the item
        /// callbacks need the object to have been enabled first.
        /// </summary>
        void OnEnable()
        {
            _playerVc = BF_Singleton_MonoBehaviour<BF_Player>.Instance;
            _inventoryVm = BF_App.Ioc.GetInstance<SYSAFEN.InventoryViewModel>();
            _managementVm = BF_App.Ioc.GetInstance<SYSAFEN.ManagementViewModel>();
            _backupMiddleAbilityPosition = _middleAbilityAni.transform.localPosition;
        }

        void OnDisable()
        {
            // Hiding the list on disable means the next SetMiddleCategory shows it again together
            // with its reveal tween.
            _middleCategoryListObj.SetActive(false);
            _middleAbilityAni.transform.localPosition = _backupMiddleAbilityPosition;
        }

        public void SetMiddleCategory(MainCategoryType type)
        {
            _currentMainCategoryType = type;
            // The list is shown and its tween restarted; _isMiddleCategoryAni stays true until the
            // tween reports its end.
            _middleCategoryListObj.SetActive(true);
            _middleCategoryAni.DORestart();
            _isMiddleCategoryAni = true;

            int currnetMainType = (int)type;
            // Thumbnails load from Resources by main type and slot, for example type 1 slot 2
            // gives SYSAFEN_mag_1_2.
            for(int i=0; i<_middeCategotyUsingItemCount[currnetMainType]; i++)
            {
                _middleCategoryComponents[i].slot.SetActive(true);
                _middleCategoryComponents[i].itemImg.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_{0}_{1}",currnetMainType, i));
            }

            // Remaining slots are hidden from count up to the length of the count array, stopping
            // at the last slot. Example: with 5 counts, 3 slots and count 2, slot 2 is hidden and
            // the loop breaks at i = 3.
            int count = _middeCategotyUsingItemCount[currnetMainType];
            if (count < _middeCategotyUsingItemCount.Length)
            {
                for(int i=count; i<_middeCategotyUsingItemCount.Length; i++)
                {
                    if(i == _middleCategoryComponents.Length)
                    {
                        break;
                    }
                    _middleCategoryComponents[i].slot.SetActive(false);
                }
            }


            MiddleCategortyRedmarkRefresh(_currentMainCategoryType);

            // Selecting slot 0 rebuilds the item list and ability text for the new category,
            // discarding the previous slot choice.
            ButtonMiddleCategory(0);
        }

        /// <summary>
        /// Each array lists sponsor types in slot order, the same mapping ButtonMiddleCategory
        /// uses; for Tshirt slot 0 is TShirtFront, slot 1 TShirtBack and slot 2 Arm. Types not in
        /// the switch change no marks.
        /// </summary>
        public void MiddleCategortyRedmarkRefresh(MainCategoryType type)
        {
            switch(type)
            {
                case MainCategoryType.Face:
                    BF_Enum.eSponsorType[] faceArray = new BF_Enum.eSponsorType[] { BF_Enum.eSponsorType.Cap, BF_Enum.eSponsorType.Sunglasses };
                    SetMiddleCategoryRedMark(faceArray);
                    break;

                case MainCategoryType.Tshirt:
                    BF_Enum.eSponsorType[] tShrtArray = new BF_Enum.eSponsorType[] { BF_Enum.eSponsorType.TShirtFront, BF_Enum.eSponsorType.TShirtBack, BF_Enum.eSponsorType.Arm };
                    SetMiddleCategoryRedMark(tShrtArray);
                    break;

                case MainCategoryType.Pants:
                    BF_Enum.eSponsorType[] pantsArray = new BF_Enum.eSponsorType[] { BF_Enum.eSponsorType.PantsFront, BF_Enum.eSponsorType.PantsBack };
                    SetMiddleCategoryRedMark(pantsArray);
                    break;

                case MainCategoryType.Boat:
                    BF_Enum.eSponsorType[] boatArray = new BF_Enum.eSponsorType[] { BF_Enum.eSponsorType.Boat };
                    SetMiddleCategoryRedMark(boatArray);
                    break;

                case MainCategoryType.Uniform:
                    BF_Enum.eSponsorType[] uniformArray = new BF_Enum.eSponsorType[] { BF_Enum.eSponsorType.Uniform };
                    SetMiddleCategoryRedMark(uniformArray);
                    break;
            }
        }

        private void SetMiddleCategorySponsorItem(BF_Enum.eSponsorType type)
        {
            // Destroy takes effect at the end of the frame, so childCount stays fixed while the
            // loop walks the old items; the dictionary is cleared because its views are among
            // them.
            if (sponsorContent.childCount > 0)
            {
                for (int i = 0; i < sponsorContent.childCount; i++)
                {
                    Destroy(sponsorContent.GetChild(i).gameObject);
                }
                _prevUseSponsorDic.Clear();
            }

            List<SYSAFEN.ItemInfo> ItemInfos = _inventoryVm.GetSponsorItemList(type);
            foreach (var itemInfo in ItemInfos)
            {
                // Each item in the inventory list gets one prefab instance under sponsorContent,
                // in list order.
                GameObject go = Instantiate<GameObject>(sponsorPrefeb, sponsorContent.transform);
                go.SetActive(true);

                ManagementSponsorItemViewController script = go.GetComponent<ManagementSponsorItemViewController>();

                // An item is worn when its index equals the index the inventory reports as in use
                // for this type.
                bool isWear = _inventoryVm.GetUseSponsorItemIndex(type) == itemInfo.itemIndex ? true : false;
                // Only the first worn item found is stored for the type; later matches are
                // skipped.
                if (isWear && !_prevUseSponsorDic.ContainsKey(type.ToString()))
                {
                    _prevUseSponsorDic.Add(type.ToString(), script);
                }

                script.SetInfo(type, itemInfo.itemIndex, itemInfo.itemCount, MainCategoryRedMarkCallback, isWear);
            }
        }

        /// <summary>
        /// For each sponsor type i, the red mark of slot i is set from the inventory, given the
        /// indices of all its items; a type with no item list gets its mark hidden. The slot array
        /// therefore needs at least as many entries as types.
        /// </summary>
        private void SetMiddleCategoryRedMark(BF_Enum.eSponsorType[] type)
        {
            for(int i=0; i< type.Length; i++)
            {
                if(_inventoryVm.GetSponsorItemList(type[i]) != null)
                {
                    List<SYSAFEN.ItemInfo> itemInfo = _inventoryVm.GetSponsorItemList(type[i]);
                    int[] itemIndex = new int[itemInfo.Count];

                    for (int j = 0; j < itemInfo.Count; j++)
                    {
                        itemIndex[j] = itemInfo[j].itemIndex;
                    }
                    _middleCategoryComponents[i].redMark.SetActive(_inventoryVm.IsVisibleRedMarkNotificationIcons(SYSAFEN.RedMarkNotification.Management, itemIndex));
                }
                else
                {
                    _middleCategoryComponents[i].redMark.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Refreshes the ability text from the record of the sponsor item in use for the type. Each
        /// type except Uniform first runs SetAbilityToState, then writes a localized label plus the
        /// bonus. Rates are shown as percents, for example luckyRateUp 0.05 gives +5%, while attack
        /// and gold are written as stored.
        /// </summary>
        private void SetMiddleAbilityText(BF_Enum.eSponsorType type)
        {
            tbl_sponsor sponsorRecord = _inventoryVm.GetUseSponsorRecord(type);

            switch (type)
            {
                case BF_Enum.eSponsorType.Cap:
                    {
                        SetAbilityToState(sponsorRecord, type);
                        _middleAbilityText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LuckyFishChance_M") + " +" + (sponsorRecord.luckyRateUp * 100.0f) + "%";

                        break;
                    }

                case BF_Enum.eSponsorType.Sunglasses:
                    {
                        SetAbilityToState(sponsorRecord, type);
                        _middleAbilityText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SpecialFishChance_M") + " +" + (sponsorRecord.specialRateUp * 100.0f) + "%";

                        break;
                    }

                case BF_Enum.eSponsorType.Arm:
                    {
                        SetAbilityToState(sponsorRecord, type);
                        // Line range is converted to the current length unit, rounded by
                        // BF_Util.RoundToSecond and followed by the unit.
                        _middleAbilityText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " +" + (BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(sponsorRecord.rangeIncrease, SYSAFEN.BB_GlobalData.curUnitLength))) + (SYSAFEN.BB_GlobalData.curUnitLength);

                        break;
                    }

                case BF_Enum.eSponsorType.TShirtFront:
                    {
                        SetAbilityToState(sponsorRecord, type);
                        _middleAbilityText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Attack_M") + " +" + sponsorRecord.attackIncrease;

                        break;
                    }

                case BF_Enum.eSponsorType.TShirtBack:
                    {
                        SetAbilityToState(sponsorRecord, type);
                        _middleAbilityText.text = "XP +" + (sponsorRecord.expUp * 100.0f) + "%";

                        break;
                    }

                case BF_Enum.eSponsorType.PantsFront:
                    {
                        SetAbilityToState(sponsorRecord, type);
                        _middleAbilityText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " +" + sponsorRecord.goldIncrease;

                        break;
                    }

                case BF_Enum.eSponsorType.PantsBack:
                    {
                        SetAbilityToState(sponsorRecord, type);
                        _middleAbilityText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " +" + sponsorRecord.goldIncrease;

                        break;
                    }

                case BF_Enum.eSponsorType.Boat:
                    {
                        SetAbilityToState(sponsorRecord, type);
                        // escapeRateDown is scaled by 0.01, so a stored 500 reads +5%.
                        _middleAbilityText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_BlockFishEscape_M") + " +" + sponsorRecord.escapeRateDown * 0.01f + "%";
                        break;
                    }

                case BF_Enum.eSponsorType.Uniform:
                    {
                        // Uniform has no bonus text: the panel is only hidden and emptied, and
                        // only when it was shown and no tween is running.
                        if (_isAbilityAni == false && _isAbilityAniState == true)
                        {
                            _isAbilityAni = true;
                            _isAbilityAniState = false;
                            _middleAbilityAni.DORestartById("Hide");
                            _middleAbilityText.text = string.Empty;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// 어빌리티를 활성화 하려는 시나리오 적용 중인지 체크 컨트롤
        /// </summary>
        /// <param name="sponsorRecord"></param>
        /// <param name="type">현재 선택한 left 컨탠츠 타입</param>
        private void SetAbilityToState(tbl_sponsor sponsorRecord, BF_Enum.eSponsorType type)
        {
            // A non-zero record index starts Show; a zero index starts Hide when the panel is
            // shown.
            if (sponsorRecord.index != 0) // 스폰서 고유 인덱스
            {
                // Show is restarted whenever no tween is running, even if the panel is already
                // shown; while a tween runs the call changes nothing.
                if (_isAbilityAni == false)
                {
                    _isAbilityAni = true;
                    _isAbilityAniState = true;
                    _middleAbilityAni.DORestartById("Show");
                }
            }
            else
            {
                if (_isAbilityAni == false && _isAbilityAniState == true)
                {
                    _isAbilityAni = true;
                    _isAbilityAniState = false;
                    _middleAbilityAni.DORestartById("Hide");
                }
            }
        }

        // List item touch event => total Stats Call
        public void SponsorItemUseEvent(int index, BF_Enum.eSponsorType type, ManagementSponsorItemViewController sponsorVc)
        {
            // 이미 있으니까 껏다가 켜
            if (_prevUseSponsorDic.ContainsKey(type.ToString()))
            {
                // Tapping the worn item again takes it off and drops the entry; tapping another
                // item clears the old view's marker and stores the new one. The tapped view has
                // already toggled its own marker in SetSwapUseOnoff.
                if (_prevUseSponsorDic[type.ToString()]._sponsorIndex == index)
                {
                    _prevUseSponsorDic[type.ToString()].SetUseOff();
                    _prevUseSponsorDic.Remove(type.ToString());
                }
                else
                {
                    _prevUseSponsorDic[type.ToString()].SetUseOff();
                    _prevUseSponsorDic[type.ToString()] = sponsorVc;
                }
            }
            else // StartWear
            {
                // No item was worn for this type, so the tapped one becomes the worn one.
                _prevUseSponsorDic.Add(type.ToString(), sponsorVc);
            }

            // The wear change is applied through the management view model before the stats
            // callback and the ability text, so both read the new state.
            _managementVm.ChangeUsingSponsor_Item(type, index, _inventoryVm, _playerVc);
            totalStatsCallback.CallSafe();

            SetMiddleAbilityText(type);
        }

        /// <summary>
        /// Marks slot index as selected: its on image is shown and its thumbnail drawn at alpha
        /// 150/255, all others use the off image and alpha 50/255. The slot then picks the sponsor
        /// type whose list and ability text are rebuilt; Boat and Uniform ignore the index, and an
        /// index with no type for the category leaves list and text unchanged.
        /// </summary>
        public void ButtonMiddleCategory(int index)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            _currentMiddleCategoryIndex = index;
            for (int i=0; i<_middleCategoryComponents.Length; i++)
            {
                if(_currentMiddleCategoryIndex == i)
                {
                    _middleCategoryComponents[i].onImg.SetActive(true);
                    _middleCategoryComponents[i].offImg.SetActive(false);
                    _middleCategoryComponents[i].itemImg.color = new Color(1.0f, 1.0f, 1.0f, 150 / 255.0f);
                }
                else
                {
                    _middleCategoryComponents[i].onImg.SetActive(false);
                    _middleCategoryComponents[i].offImg.SetActive(true);
                    _middleCategoryComponents[i].itemImg.color = new Color(1.0f, 1.0f, 1.0f, 50 / 255.0f);

                }
            }

            switch(_currentMainCategoryType)
            {
                case MainCategoryType.Face:
                   if(_currentMiddleCategoryIndex == 0)
                    {
                        SetMiddleCategorySponsorItem(BF_Enum.eSponsorType.Cap);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.Cap);
                    }

                    if (_currentMiddleCategoryIndex == 1)
                    {
                        SetMiddleCategorySponsorItem(BF_Enum.eSponsorType.Sunglasses);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.Sunglasses);
                    }
                    break;

                case MainCategoryType.Tshirt:
                    if (_currentMiddleCategoryIndex == 0)
                    {
                        SetMiddleCategorySponsorItem(BF_Enum.eSponsorType.TShirtFront);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.TShirtFront);
                    }

                    if (_currentMiddleCategoryIndex == 1)
                    {
                        SetMiddleCategorySponsorItem(BF_Enum.eSponsorType.TShirtBack);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.TShirtBack);
                    }

                    if (_currentMiddleCategoryIndex == 2)
                    {
                        SetMiddleCategorySponsorItem(BF_Enum.eSponsorType.Arm);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.Arm);
                    }
                    break;

                case MainCategoryType.Pants:
                    if (_currentMiddleCategoryIndex == 0)
                    {
                        SetMiddleCategorySponsorItem(BF_Enum.eSponsorType.PantsFront);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.PantsFront);
                    }

                    if (_currentMiddleCategoryIndex == 1)
                    {
                        SetMiddleCategorySponsorItem(BF_Enum.eSponsorType.PantsBack);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.PantsBack);
                    }
                    break;
                case MainCategoryType.Boat:
                    SetMiddleCategorySponsorItem(BF_Enum.eSponsorType.Boat);
                    SetMiddleAbilityText(BF_Enum.eSponsorType.Boat);
                    break;


                case MainCategoryType.Uniform:
                    SetMiddleCategorySponsorItem(BF_Enum.eSponsorType.Uniform);
                    SetMiddleAbilityText(BF_Enum.eSponsorType.Uniform);
                    break;
            }
        }

        /// <summary>
        /// Opens the sponsorship screen for the selected slot by passing its sponsor type name to
        /// UiNavigation.PushGameUi. Uniform instead goes back through the base info panel and
        /// pushes the package popup on its HOT_PACKAGE page; its name stays empty, so no
        /// sponsorship screen is pushed then, and the same holds for a slot index with no type.
        /// </summary>
        public void ButtonGoSponsorShip()
        {
            string sponsorTypeuiName = string.Empty;
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            // #0. LeftMenu
            switch (_currentMainCategoryType)
            {
                // middle Cap
                case MainCategoryType.Face:
                    if (_currentMiddleCategoryIndex == 0)
                    {
                        sponsorTypeuiName = BF_Enum.eSponsorType.Cap.ToString();
                    }

                    if (_currentMiddleCategoryIndex == 1)
                    {
                        sponsorTypeuiName = BF_Enum.eSponsorType.Sunglasses.ToString();
                    }

                    break;

                // middle Tshit
                case MainCategoryType.Tshirt:
                    if (_currentMiddleCategoryIndex == 0)
                    {
                        sponsorTypeuiName = BF_Enum.eSponsorType.TShirtFront.ToString();
                    }

                    if (_currentMiddleCategoryIndex == 1)
                    {
                        sponsorTypeuiName = BF_Enum.eSponsorType.TShirtBack.ToString();
                    }

                    if (_currentMiddleCategoryIndex == 2)
                    {
                        sponsorTypeuiName = BF_Enum.eSponsorType.Arm.ToString();
                    }

                    break;

                case MainCategoryType.Pants:
                    if (_currentMiddleCategoryIndex == 0)
                    {
                        sponsorTypeuiName = BF_Enum.eSponsorType.PantsFront.ToString();
                    }

                    if (_currentMiddleCategoryIndex == 1)
                    {
                        sponsorTypeuiName = BF_Enum.eSponsorType.PantsBack.ToString();
                    }
                    break;

                case MainCategoryType.Boat:
                    sponsorTypeuiName = BF_Enum.eSponsorType.Boat.ToString();
                    break;


                case MainCategoryType.Uniform:
                    BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.ButtonBack();
                    SYSAFEN.PackageViewController packageVc = UiNavigation.PushContentPopup<SYSAFEN.PackageViewController>("Package_Ui", SYSAFEN.PackageViewController.URI.HOT_PACKAGE.ToString(), new List<object> { 2 });
                    packageVc.Show();
                    break;
            }

            if (sponsorTypeuiName != string.Empty)
            {
                UiNavigation.PushGameUi(BF_Enum.eGameUi.SponsorShip_Ui, sponsorTypeuiName);
            }
        }

        /// <summary>
        /// Clears the flag set in SetMiddleCategory; must be called when the list tween ends, or
        /// IsMiddleCategoryAniState keeps returning true.
        /// </summary>
        public void MiddleAni_Finish()
        {
            _isMiddleCategoryAni = false;
        }

        /// <summary>
        /// Clears _isAbilityAni; until this runs, no further Show or Hide starts.
        /// </summary>
        public void MiddleAblilityAni_Finish()
        {
            _isAbilityAni = false;
        }
    }
}
