/*
 * Drives the management screen where the player equips sponsor items and badges and sees level,
 * stats and collection progress. OnSpawned fetches the player and inventory view models, resets
 * the player and boat, and builds the badge grid, the sponsor item grid and the collection
 * counters; OnDespawned restores positions and releases the back-button handler and the
 * subscriptions. A left category tap stores a category string and opens its middle slots. A middle
 * slot maps category and slot to a sponsor type and filters the shared item grid to that type's
 * index range, and an item tap toggles the item in the inventory, saves, and counts the total
 * stats toward the new value. Three lock flags, cleared only by the *_Finish callbacks, stop taps
 * from starting a new tween while one plays, and m_prevRightLowerIndex remembers the item shown in
 * use for each of the nine sponsor types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using SYSAFEN;

namespace BaseFrame
{
    /// <summary>
    /// Almost every widget is reached through the name-keyed lookups RectTransforms, Labels,
    /// Sprites and Textures from IBaseUi, so each string key below must match the name of a child
    /// object in the prefab, and renaming a child breaks the lookup at runtime.
    /// </summary>
    public class Management_Ui : IBaseUi
    {
        /// <summary>
        /// Position i matches the _index passed to ButtonLeftMainCaterory_Icon: 0 Face, 1 Shirt, 2
        /// Pants, 3 Boat, 4 Uniform. The selected entry is tinted orange (255, 132, 0) and the
        /// others dark blue (8, 35, 74).
        /// </summary>
        public Image[] m_leftMainButtonImages;

        /// <summary>
        /// Only the Length of this array is read. It bounds the loop in ButtonMiddleCategory that
        /// switches the Slot{i} On and off images, which are themselves found by name, so it should
        /// hold one entry per middle slot, at most three.
        /// </summary>
        public GameObject[] m_rightMiddleButtonObj;

        /// <summary>
        /// Template cloned by SetCreateLowerItemObj under Management_Right_Lower_Gird, one clone
        /// per owned sponsor item. It must carry a Management_LowerItem component, because that
        /// component is fetched from every clone and from every child of the grid.
        /// </summary>
        public GameObject m_lowerPrefab;

        /// <summary>
        /// Template cloned by SetBadge_List under Management_Badge_Content_Grid. It needs a
        /// Management_BadgeItem component and a child named Management_Badge_icon that has an
        /// Image.
        /// </summary>
        public GameObject m_badgePrefab;

        /// <summary>
        /// Restarted each time the left category changes. m_isMiddleCateAniOn stays true from that
        /// point until MiddleAni_Finish clears it, and left taps are ignored meanwhile.
        /// </summary>
        public DOTweenAnimation m_middleButtonAni;

        /// <summary>
        /// Holds tweens with the ids Show and Hide, played by SetMiddleAbilityText and by both
        /// detail popup handlers. Its starting local position is saved in Awake and put back in
        /// OnDespawned.
        /// </summary>
        public DOTweenAnimation m_middleAbilityAni;

        /// <summary>
        /// Holds tweens with the ids SlideIn and SlideOut for the detail popup. Like the ability
        /// tween, its local position is saved in Awake and restored on despawn.
        /// </summary>
        public DOTweenAnimation m_userDetailPopupAni;

        /// <summary>
        /// Entrance tweens of the left category buttons. They are restarted on spawn, and killed,
        /// rebuilt and restarted when the detail popup closes.
        /// </summary>
        public DOTweenAnimation[] m_mainCateroryAni;

        /// <summary>
        /// Notification dots of the left categories. Dot i is switched by element i of the array
        /// returned by IsManagementSponsorRedMarkNotificationIcon, so that array must be at least
        /// as long as this one.
        /// </summary>
        [SerializeField]
        private GameObject[] _mainCatergoryRedMarks = default(GameObject[]);

        /// <summary>
        /// Notification dots of the middle slots. Dot i follows the i-th sponsor type passed to
        /// SetMiddleCategoryRedMark, which callers pass in slot order.
        /// </summary>
        [SerializeField]
        private GameObject[] _middleCatergoryRedMarks = default(GameObject[]);

        /// <summary>
        /// Use button of the badge detail panel. Its Image colour, Button.interactable and the
        /// colour of the child Management_Badge_Use_Text are always set together: alpha 130 and not
        /// interactable when the shown badge is already equipped, alpha 255 and interactable
        /// otherwise.
        /// </summary>
        public GameObject m_badgeUseButton;

        [SerializeField]
        private RectTransform _rightMiddleCategoryPanel = default(RectTransform);

        /// <summary>
        /// Dot next to the player info, switched by SetPlayerInfoRedMark each time a badge's dot is
        /// refreshed.
        /// </summary>
        [SerializeField]
        private GameObject _badgeRedMark = default(GameObject);

        /// <summary>
        /// Name of the open left category: Face, Shirt, Pants, Boat or Uniform, or null after
        /// OnSpawned. ButtonMiddleCategory and Button_GoSponsorShip compare against these exact
        /// strings, and ButtonLeftMainCaterory_Icon uses it to avoid rebuilding the list that is
        /// already open. NonSerialized keeps Unity from saving it with the object.
        /// </summary>
        [NonSerialized]
        public string m_currentMainCategory;

        /// <summary>
        /// Help buttons. Each is wired once in Awake to a ButtonQuestionMark_* handler that opens
        /// the help popup with its own content id.
        /// </summary>
        [SerializeField]
        private Button _questionMain = default(Button);
        [SerializeField]
        private Button _questionMiddle = default(Button);
        [SerializeField]
        private Button _questionTotalStatus = default(Button);
        [SerializeField]
        private Button _questionBadge = default(Button);
        [SerializeField]
        private Button _questionSponItem = default(Button);

        /// <summary>
        /// Text of the middle ability panel. It is emptied whenever that panel is hidden, so it
        /// only holds text while the panel is meant to be visible.
        /// </summary>
        [SerializeField]
        private Text _abilityStatsText = default(Text);
        /// <summary>
        /// Busy flag of the detail popup slide. Button_DetailOn_Popup and Button_DetailOFF_Popup
        /// both act only while it is false and both set it to true, and only UserDetailAni_Finish
        /// sets it back to false. It therefore marks a slide in progress, not whether the popup is
        /// open.
        /// </summary>
        private bool m_isUserDetailPopupOn = false;
        /// <summary>
        /// Lock of the left-to-middle transition: set by ButtonLeftMainCaterory_Icon when a new
        /// category opens and cleared by MiddleAni_Finish.
        /// </summary>
        private bool m_isMiddleCateAniOn = false;
        /// <summary>
        /// True while a Show or Hide tween of the ability panel plays. While it is true
        /// SetMiddleAbilityText changes neither the panel nor its text. Only
        /// MiddleAblilityAni_Finish clears it.
        /// </summary>
        private bool m_isMiddleAbilityAniOn = false;
        /// <summary>
        /// True once Show has been started and false after Hide, so Hide is played only when the
        /// panel was shown.
        /// </summary>
        private bool m_isMiddleAbilityAniState = false;

        /// <summary>
        /// Counts built by Init_SponsorshipInfo. The getter returns null until the first OnSpawned
        /// creates m_lowerCnt.
        /// </summary>
        public Lower_Count LowerInfoCnt { get { return m_lowerCnt; } }

        /// <summary>
        /// Badge last tapped through BadgeItemClickEvent, which ButtonBadgeUseClick equips. It
        /// starts at 0 and keeps its value across spawns.
        /// </summary>
        private int m_currentBadgeIndex;
        private int m_prevBadgeIndex;
        /// <summary>
        /// Middle slot last picked, 0 to 2. Button_GoSponsorShip combines it with
        /// m_currentMainCategory to find the sponsor type to open.
        /// </summary>
        private int m_currentMiddleIndex;

        private System.Action m_callbackPrev;
        /// <summary>
        /// Nine entries, one per sponsor type in the order Cap, Sunglasses, TShirtFront,
        /// TShirtBack, Arm, PantsFront, PantsBack, Boat, Uniform. Each holds the list item shown as
        /// in use for that type, or null, so ButtonRightLowerUseEvent can switch the old item off.
        /// ShowLowerCategory fills a slot when it displays that type, and OnSpawned replaces the
        /// whole array with an empty one.
        /// </summary>
        private Management_LowerItem[] m_prevRightLowerIndex;

        private Lower_Count m_lowerCnt;
        /// <summary>
        /// Number currently shown in Management_Total_Stats_Detail_Text. ShowTotalStats moves it
        /// one step at a time toward the player's new total, so between steps it lags behind the
        /// real value.
        /// </summary>
        private int m_currentTotalStats;

        /// <summary>
        /// Positions captured in Awake, before any tween has moved the panels, so that OnDespawned
        /// can put the panels back where the prefab had them.
        /// </summary>
        private Vector3 _backupUserDetailPopupPosition;
        private Vector3 _backupMiddleAbilityPosition;

        /// <summary>
        /// Both view models are fetched in OnSpawned and stay null before the first spawn; every
        /// Init_* method and button handler reads them.
        /// </summary>
        private InventoryViewModel _inventoryVm;
        private PlayerViewModel _playerVm;

        /// <summary>
        /// isCorutineActive is true while ShowTotalStats runs, and coTotalstats holds that
        /// enumerator so SetTotalStats can stop it before starting a new one.
        /// </summary>
        private bool isCorutineActive;
        private IEnumerator coTotalstats;


        /// <summary>
        /// Boat transform taken from the scene controller in Awake. Its rotation is reset on spawn,
        /// and on despawn its rotation is reset and its position set to (0, 0, -1).
        /// </summary>
        private Transform boatTrans;
        private InGameSceneController _sceneController;
        private BF_Player _playerVc;

        void Awake()
        {
            // The InitInternal* calls come from IBaseUi and run before anything here reads
            // RectTransforms, Labels, Sprites or Textures.
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();

            _backupUserDetailPopupPosition = m_userDetailPopupAni.transform.localPosition;
            _backupMiddleAbilityPosition = m_middleAbilityAni.transform.localPosition;

            // The boat transform is cached only here and is used by OnSpawned and OnDespawned, so
            // the scene controller must already be registered with its container when Awake runs.
            _sceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
            boatTrans = _sceneController.BoatTran;

            // The player view is a singleton cached once; spawn and despawn reset its rotation and
            // position, and ChangeUsingSponsor_Item changes its sponsor and uniform models.
            _playerVc = BF_Singleton_MonoBehaviour<BF_Player>.Instance;

            // Listeners are added here rather than in OnSpawned, so repeated spawns do not stack
            // duplicate handlers; nothing in this class removes them.
            _questionMain.onClick.AddListener(ButtonQuestionMark_Main);
            _questionMiddle.onClick.AddListener(ButtonQuestionMark_Middle);
            _questionTotalStatus.onClick.AddListener(ButtonQuestionMark_TotalStatus);
            _questionBadge.onClick.AddListener(ButtonQuestionMark_Badge);
            _questionSponItem.onClick.AddListener(ButtonQuestionMark_SponItem);
        }

        /// <summary>
        /// Prepares the screen each time it is shown. Clearing m_currentMainCategory makes the next
        /// left tap always build its middle list, even if it is the category that was open last
        /// time.
        /// </summary>
        void OnSpawned()
        {
            m_currentMainCategory = null;
            // The view models must be fetched before any Init_* call below, because each of those
            // reads _playerVm or _inventoryVm.
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();

            // Player and boat are turned back to identity rotation while the camera switches to
            // its management animation.
            _playerVc.transform.localRotation = Quaternion.identity;
            boatTrans.localRotation = Quaternion.identity;

            BF_Camera.Instance.ChangeAnimation(CameraAnimationState.Management);
            // Category list and player touch area are shown here; Button_DetailOn_Popup hides both
            // and Button_DetailOFF_Popup shows them again.
            RectTransforms["Management_Left_MainCaterory_item_list_Icon"].gameObject.SetActive(true);
            RectTransforms["Player_TouchImage"].gameObject.SetActive(true);
            foreach (var item in m_mainCateroryAni)
            {
                item.DORestart();   
            }
            // A fresh nine-slot array drops the items recorded on the previous visit;
            // ShowLowerCategory refills the slot of a type when that type is displayed.
            m_prevRightLowerIndex = new Management_LowerItem[9];
            // Must be created before Init_SponsorshipInfo, which writes every counter into it.
            m_lowerCnt = new Lower_Count();
            Init_LeftMainCategoryImage_List();
            // Init_Total_Stats caches the starting total that later count-ups begin from, so it
            // has to run before any item tap can call SetTotalStats.
            Init_Total_Stats();
            Init_PlayerInfo();
            Init_Badge();
            Init_Myinfo();
            Init_SponsorshipInfo();
            // Creates or refreshes one grid slot per owned sponsor item. Every slot is active
            // after this, all types at once, until ShowLowerCategory filters the grid for one
            // type.
            SetRightLowerCaterory_Item_List();

            // Keeps the nickname label in step with the view model. The subscription is registered
            // under this object with DisposableManager and released by
            // DisposableManager.Disposable(this) in OnDespawned, so each spawn holds one live
            // subscription.
            DisposableManager.Add(this, _playerVm.NickName.Subscribe(x => 
            {
                Labels["Management_PlayerInfo_NickName_Text"].text = x;
            }));
        }

        void OnDespawned()
        {
            // Player and boat are returned to fixed resting transforms so the next spawn and other
            // screens start from the same layout.
            _playerVc.transform.localRotation = Quaternion.identity;
            _playerVc.transform.localPosition = Vector3.zero;

            boatTrans.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
            boatTrans.localRotation = Quaternion.identity;

            // Middle panel is hidden; ButtonLeftMainCaterory_Icon shows it again on the next left
            // tap.
            RectTransforms["Management_Right_MiddleCategory_item_list_Icon"].gameObject.SetActive(false);
            
            // Undoes any movement left by the SlideIn or Show tweens, using the positions saved in
            // Awake.
            m_userDetailPopupAni.transform.localPosition = _backupUserDetailPopupPosition;
            m_middleAbilityAni.transform.localPosition = _backupMiddleAbilityPosition;

            // Unregisters Button_DetailOFF_Popup from the back-button handling in case the screen
            // is left while the detail popup is open.
            CleanUpDetailPoppup();

            DisposableManager.Disposable(this);
        }

        //좌측
        public void ButtonLeftMainCaterory_Icon(int _index)
        {
            // The middle panel is activated before the lock check, so even a tap that is ignored
            // makes the panel visible.
            RectTransforms["Management_Right_MiddleCategory_item_list_Icon"].gameObject.SetActive(true);
            
            // While the middle slide plays, further left taps do nothing; MiddleAni_Finish
            // releases the lock.
            if (m_isMiddleCateAniOn == true)
                return;

            // Tapping the category that is already open returns from inside this loop: buttons
            // after it keep their colour, the lock stays off and the slide is not replayed.
            // Example: Shirt open, tap index 1, so button 0 is painted dark, button 1 orange, and
            // the method returns with nothing rebuilt.
            for (int i = 0; i < m_leftMainButtonImages.Length; ++i)
            {
                if (i == _index)
                {
                    m_leftMainButtonImages[i].color = new Color(255.0f / 255.0f, 132.0f / 255.0f, 0.0f);
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
                    switch (_index)
                    {
                        case 0:
                            if (m_currentMainCategory == "Face")
                                return;
                            InitRightMidlleCategory_Face_List();
                            break;
                        case 1:
                            if (m_currentMainCategory == "Shirt")
                                return;
                            InitRightMidlleCategory_Shirt_List();
                            break;
                        case 2:
                            if (m_currentMainCategory == "Pants")
                                return;
                            InitRightMidlleCategory_Pants_List();
                            break;
                        case 3:
                            if (m_currentMainCategory == "Boat")
                                return;
                            InitRightMidlleCategory_Boat_List();
                            break;
                        case 4:
                            if (m_currentMainCategory == "Uniform")
                                return;
                            InitRightMidlleCategory_Uniform_List();
                            break;
                    }
                    // Reached for any new category, and also for an index with no case, which
                    // starts the slide without changing the list.
                    m_isMiddleCateAniOn = true;
                    m_middleButtonAni.DORestart();
                }
                else
                {
                    m_leftMainButtonImages[i].color = new Color(8.0f / 255.0f, 35.0f / 255.0f, 74.0f / 255.0f);
                }
            }
        }
        //중앙
        public void ButtonMiddleCategory(int _index)
        {
            // Stored for Button_GoSponsorShip. Mapping of category and slot to sponsor type: Face
            // 0 Cap, 1 Sunglasses; Shirt 0 TShirtFront, 1 TShirtBack, 2 Arm; Pants 0 PantsFront, 1
            // PantsBack; Boat 0 Boat; Uniform 0 Uniform. Any other pair, including a null
            // category, shows nothing but still moves the slot highlight below.
            m_currentMiddleIndex = _index;

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            // Each match first filters the lower grid to that type, then refreshes the ability
            // panel from the item of that type that is equipped.
            switch (_index)
            {
                case 0:
                    if (m_currentMainCategory == "Face")
                    {
                        ShowLowerCategory(BF_Enum.eSponsorType.Cap);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.Cap);
                    }
                    if (m_currentMainCategory == "Shirt")
                    {
                        ShowLowerCategory(BF_Enum.eSponsorType.TShirtFront);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.TShirtFront);
                    }
                    if (m_currentMainCategory == "Pants")
                    {
                        ShowLowerCategory(BF_Enum.eSponsorType.PantsFront);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.PantsFront);
                    }
                    if (m_currentMainCategory == "Boat")
                    {
                        ShowLowerCategory(BF_Enum.eSponsorType.Boat);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.Boat);
                    }
                    if (m_currentMainCategory == "Uniform")
                    {
                        ShowLowerCategory(BF_Enum.eSponsorType.Uniform);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.Uniform);
                    }
                    break;
                case 1:
                    if (m_currentMainCategory == "Face")
                    {
                        ShowLowerCategory(BF_Enum.eSponsorType.Sunglasses);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.Sunglasses);
                    }
                    if (m_currentMainCategory == "Shirt")
                    {
                        ShowLowerCategory(BF_Enum.eSponsorType.TShirtBack);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.TShirtBack);
                    }
                    if (m_currentMainCategory == "Pants")
                    {
                        ShowLowerCategory(BF_Enum.eSponsorType.PantsBack);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.PantsBack);
                    }
                    break;
                case 2:
                    if (m_currentMainCategory == "Shirt")
                    {
                        ShowLowerCategory(BF_Enum.eSponsorType.Arm);
                        SetMiddleAbilityText(BF_Enum.eSponsorType.Arm);
                    }
                    break;
            }

            // Slot _index gets its On image shown, its off image hidden and its icon alpha raised;
            // every other slot gets the reverse.
            for (int i = 0; i < m_rightMiddleButtonObj.Length; ++i)
            {
                if (i == _index)
                {
                    RectTransforms[string.Format("Management_Right_Middle_Slot{0}_On_img", i)].gameObject.SetActive(true);
                    RectTransforms[string.Format("Management_Right_Middle_Slot{0}_off_img", i)].gameObject.SetActive(false);
                    Sprites[string.Format("Management_Right_Middle_Slot{0}_item_icon", i)].color = new Color(255.0f, 255.0f, 255.0f, 150.0f);
                }
                else
                {
                    RectTransforms[string.Format("Management_Right_Middle_Slot{0}_On_img", i)].gameObject.SetActive(false);
                    RectTransforms[string.Format("Management_Right_Middle_Slot{0}_off_img", i)].gameObject.SetActive(true);
                    Sprites[string.Format("Management_Right_Middle_Slot{0}_item_icon", i)].color = new Color(255.0f, 255.0f, 255.0f, 50.0f);
                }
            }
        }

        //GoSponsor Button
        public void Button_GoSponsorShip()
        {
            // Stays empty unless the category and slot map to a sponsor type; the type's enum name
            // is then passed to SponsorShip_Ui as the location. Uniform slot 0 goes back from this
            // screen and opens the package popup on HOT_PACKAGE with argument 2 instead, returning
            // before the push.
            string _itemLocationName = string.Empty;

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            switch (m_currentMiddleIndex)
            {
                case 0:
                    if (m_currentMainCategory == "Face")
                        _itemLocationName = BF_Enum.eSponsorType.Cap.ToString();
                    if (m_currentMainCategory == "Shirt")
                        _itemLocationName = BF_Enum.eSponsorType.TShirtFront.ToString();
                    if (m_currentMainCategory == "Pants")
                        _itemLocationName = BF_Enum.eSponsorType.PantsFront.ToString();
                    if (m_currentMainCategory == "Boat")
                        _itemLocationName = BF_Enum.eSponsorType.Boat.ToString();
                    if (m_currentMainCategory == "Uniform")
                    {//상점으로
                        BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.ButtonBack();
                        var _base = UiNavigation.PushContentPopup<PackageViewController>("Package_Ui", PackageViewController.URI.HOT_PACKAGE.ToString(), new List<object> { 2 });
                        _base.Show();
                        return;
                    }
                    break;
                case 1:
                    if (m_currentMainCategory == "Face")
                        _itemLocationName = BF_Enum.eSponsorType.Sunglasses.ToString();
                    if (m_currentMainCategory == "Shirt")
                        _itemLocationName = BF_Enum.eSponsorType.TShirtBack.ToString();
                    if (m_currentMainCategory == "Pants")
                        _itemLocationName = BF_Enum.eSponsorType.PantsBack.ToString();
                    break;
                case 2:
                    if (m_currentMainCategory == "Shirt")
                        _itemLocationName = BF_Enum.eSponsorType.Arm.ToString();
                    break;
            }

            // Unmapped pairs push nothing, for example Boat with slot 1.
            if (_itemLocationName != string.Empty)
                UiNavigation.PushGameUi(BF_Enum.eGameUi.SponsorShip_Ui, _itemLocationName);
        }

        //닉네임 수정 Button
        public void Button_NicknameEdit()
        {

        }

        //디테일 보기
        public void Button_DetailOn_Popup()
        {
            // Acts only while the slide lock is free. The lock is then set and stays set until
            // UserDetailAni_Finish, so a second tap during the slide, or a call to
            // Button_DetailOFF_Popup, is ignored.
            if (m_isUserDetailPopupOn == false)
            {
                // Category lists and, further down, the player touch area are hidden while the
                // popup is up; Button_DetailOFF_Popup shows them again.
                RectTransforms["Management_Left_MainCaterory_item_list_Icon"].gameObject.SetActive(false);
                RectTransforms["Management_Right_MiddleCategory_item_list_Icon"].gameObject.SetActive(false);

                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
                m_isUserDetailPopupOn = true;
                Sprites["Management_Blind_img"].gameObject.SetActive(true);
                // Content is moved back to anchored position zero so every opening starts at the
                // same scroll position.
                RectTransforms["Management_User_Detail_Content"].anchoredPosition = new Vector3(0.0f, 0.0f, 0.0f);
                // These four toggles read the flag just set to true: detail button hidden, close
                // button and scroll view shown, total stats hidden.
                RectTransforms["Management_Button_datail_on"].gameObject.SetActive(!m_isUserDetailPopupOn);
                RectTransforms["Management_Button_close"].gameObject.SetActive(m_isUserDetailPopupOn);
                RectTransforms["Management_User_Detail_ScrollView"].gameObject.SetActive(m_isUserDetailPopupOn);
                RectTransforms["Management_Total_Stats"].gameObject.SetActive(!m_isUserDetailPopupOn);

                m_userDetailPopupAni.DORestartById("SlideIn");

                // Back-button handler that closes the popup; CleanUpDetailPoppup removes it again.
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Button_DetailOFF_Popup);

                // The popup numbers are recomputed from the current equipment each time it opens.
                Init_Myinfo();

                RectTransforms["Player_TouchImage"].gameObject.SetActive(false);

                //중간 능력치 설정
                if (m_isMiddleAbilityAniState == true)
                {
                    // If the ability panel was showing it is hidden. m_isMiddleAbilityAniOn is
                    // neither checked nor set here, so this Hide can start while another ability
                    // tween plays.
                    m_isMiddleAbilityAniState = false;
                    m_middleAbilityAni.DORestartById("Hide");
                    _abilityStatsText.text = string.Empty;
                }
            }
            // Runs on every call, including calls ignored by the lock.
            RectTransforms["Management_Button_Nickname_edit"].gameObject.SetActive(false);
        }
        //디테일 숨기기
        public void Button_DetailOFF_Popup()
        {
            // Same lock as opening. The flag is set to true below as well, and
            // UserDetailAni_Finish frees it after SlideOut.
            if (m_isUserDetailPopupOn == false)
            {
                // Left buttons go back to dark blue with refreshed red dots; m_currentMainCategory
                // keeps its value, so no button is highlighted until the next left tap.
                Init_LeftMainCategoryImage_List();
                RectTransforms["Management_Left_MainCaterory_item_list_Icon"].gameObject.SetActive(true);
                // Scales of the Face, Shirt, Pants and Boat buttons are set back to one before the
                // entrance tweens replay.
                RectTransforms["Management_Left_MainCaterory_ButtonFace"].transform.localScale = Vector3.one;
                RectTransforms["Management_Left_MainCaterory_ButtonShirt"].transform.localScale = Vector3.one;
                RectTransforms["Management_Left_MainCaterory_ButtonPants"].transform.localScale = Vector3.one;
                RectTransforms["Management_Left_MainCaterory_ButtonBoat"].transform.localScale = Vector3.one;
                for (int i = 0; i < m_mainCateroryAni.Length; ++i)
                {
                    // Each tween is killed, rebuilt with CreateTween and then restarted, since
                    // DOTween cannot restart a tween that has been killed; this replays the
                    // entrance from its start values.
                    m_mainCateroryAni[i].tween.Kill();
                    m_mainCateroryAni[i].CreateTween();
                    m_mainCateroryAni[i].DORestart();
                }


                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
                m_isUserDetailPopupOn = true;
                Sprites["Management_Blind_img"].gameObject.SetActive(false);
                RectTransforms["Management_User_Detail_ScrollView"].gameObject.SetActive(!m_isUserDetailPopupOn);
                RectTransforms["Management_Total_Stats"].gameObject.SetActive(true);
                // Total label is rewritten from the cached m_currentTotalStats as the stats panel
                // returns.
                Labels["Management_Total_Stats_Detail_Text"].text = m_currentTotalStats.ToString();

                m_userDetailPopupAni.DORestartById("SlideOut");
                RectTransforms["Player_TouchImage"].gameObject.SetActive(true);
                //중간 능력치 설정
                if (m_isMiddleAbilityAniState == true)
                {
                    m_isMiddleAbilityAniState = false;
                    m_middleAbilityAni.DORestartById("Hide");
                    _abilityStatsText.text = string.Empty;
                }

                // Restores the detail and close buttons and drops the back handler registered on
                // opening.
                CleanUpDetailPoppup();
            }
        }

        /// <summary>
        /// Opens Questionmark_Ui as a content popup with the content enum's name as its argument;
        /// shared by the five help buttons.
        /// </summary>
        private void OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents mark)
        {
            var _base = UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", mark.ToString());
            _base.Show();
        }

        public void ButtonQuestionMark_Main()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Management1);
        }
        public void ButtonQuestionMark_Middle()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Management2);
        }
        public void ButtonQuestionMark_TotalStatus()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Management3);
        }
        public void ButtonQuestionMark_Badge()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Management4);
        }
        public void ButtonQuestionMark_SponItem()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Management8);
        }

        private void CleanUpDetailPoppup()
        {
            RectTransforms["Management_Button_datail_on"].gameObject.SetActive(true);
            RectTransforms["Management_Button_close"].gameObject.SetActive(false);

            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Button_DetailOFF_Popup);
        }

        //하단 배지 리스트 눌렀을때
        public void BadgeItemClickEvent(int _index)
        {
            // Stored for ButtonBadgeUseClick, then the detail panel is filled. Icon paths put the
            // badge index into the file name, for example 7 gives
            // Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge7_icon, loaded through
            // Resources.Load, which returns null when no such asset exists.
            m_currentBadgeIndex = _index;
            Textures["Management_Badge_title_icon"].texture = (Texture)Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", _index));
            tbl_badge _tblBadge = BF_Singleton<BF_Table>.Instance.GetTblBadge(_index);
            Labels["Management_Badge_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblBadge(string.Format("tbl_badge_name_{0}", _index));
        
            // All five checks write the same label, so when a badge has several non-zero stats
            // only the last one in the order gold, attack, attack speed, reel speed, line length
            // is shown. If all are zero the label keeps its previous text. Example: goldUp 0.5
            // gives the gold text followed by " + 50%".
            if(_tblBadge.goldUp != 0)
            {
                //{0}증가
                Labels["Management_Badge_detail_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " + " + _tblBadge.goldUp * 100.0f + "%";
            }
            if(_tblBadge.attackIncrease != 0)
            {
                //{0}증가
                Labels["Management_Badge_detail_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") + " + " + _tblBadge.attackIncrease;
            }
            if(_tblBadge.speedUp != 0.0f)
            {
                //{0}증가
                Labels["Management_Badge_detail_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M") + " + " + _tblBadge.speedUp * 100.0f + "%";
            }
            if(_tblBadge.chaDexIncrease != 0.0f)
            {
                //{0}증가
                Labels["Management_Badge_detail_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M") + " + " + _tblBadge.chaDexIncrease * 100.0f + "%";
            }
            if(_tblBadge.lineLength != 0.0f)
            {
                //{0}증가
                Labels["Management_Badge_detail_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " + " + _tblBadge.lineLength + BB_GlobalData.curUnitLength.ToString();
            }

            // The use button is dimmed and disabled when this badge is already the equipped one,
            // and enabled for any other badge.
            if (_inventoryVm.BadgeIndex.Value == _index)
            {
                m_badgeUseButton.GetComponent<Image>().color = new Color32(40, 143, 229, 130);
                m_badgeUseButton.GetComponent<Button>().interactable = false;
                m_badgeUseButton.transform.Find("Management_Badge_Use_Text").GetComponent<Text>().color = new Color32(255, 255, 255, 130);
            }
            else
            {
                m_badgeUseButton.GetComponent<Image>().color = new Color32(40, 143, 229, 255);
                m_badgeUseButton.GetComponent<Button>().interactable = true;
                m_badgeUseButton.transform.Find("Management_Badge_Use_Text").GetComponent<Text>().color = new Color32(255, 255, 255, 255);
            }
        }

        /// <summary>
        /// Clears the slide lock of the detail popup. Nothing in this class calls it; until a
        /// caller does, both popup buttons stay inert.
        /// </summary>
        public void UserDetailAni_Finish()
        {
            m_isUserDetailPopupOn = false;
        }
        /// <summary>
        /// Clears the left-category lock; nothing in this class calls it, so left taps stay ignored
        /// until a caller does.
        /// </summary>
        public void MiddleAni_Finish()
        {
            m_isMiddleCateAniOn = false;
        }
        /// <summary>
        /// Clears the ability panel lock; until a caller does, SetMiddleAbilityText leaves the
        /// panel and its text unchanged.
        /// </summary>
        public void MiddleAblilityAni_Finish()
        {
            m_isMiddleAbilityAniOn = false;
        }
        /// <summary>
        /// Equips m_currentBadgeIndex, which is 0 until a badge has been tapped. The player icon is
        /// loaded from BadgeIndex after SetUseBadge, so it shows what the inventory stored. The
        /// button is then disabled as for an equipped badge and the popup numbers are refreshed,
        /// since a badge changes attack and reel speed.
        /// </summary>
        public void ButtonBadgeUseClick()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Management");
            _inventoryVm.SetUseBadge(m_currentBadgeIndex);
            RectTransforms["Management_Player_Badge_Icon"].gameObject.SetActive(true);
            Textures["Management_Player_Badge_Icon"].texture = (Texture)Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", _inventoryVm.BadgeIndex.Value));
            m_badgeUseButton.GetComponent<Image>().color = new Color32(40, 143, 229, 130);
            m_badgeUseButton.GetComponent<Button>().interactable = false;
            m_badgeUseButton.transform.Find("Management_Badge_Use_Text").GetComponent<Text>().color = new Color32(255, 255, 255, 130);
            Init_Myinfo();
        }

        //하위 장비 눌렀을때
        public void ButtonRightLowerUseEvent(int _index, BF_Enum.eSponsorType _type)
        {
            // Called with the tapped item's index and type; the array is null only before the
            // first OnSpawned. For the type's slot in m_prevRightLowerIndex there are three cases:
            // another item was recorded, so it is switched off and the tapped one recorded; the
            // same item, so it is switched off and the slot cleared; nothing recorded, so the
            // tapped one is recorded. The tapped item is not switched on here.
            if(m_prevRightLowerIndex != null)
            {
                Transform _newLowerItem;
                switch (_type)
                {
                    // Cap uses slot 0. Example: 805 recorded and 812 tapped, so 805 is switched
                    // off and slot 0 holds 812; tapping 812 again switches it off, clears slot 0,
                    // and ChangeUsingSponsor_Item sets the cap to 0.
                    case BF_Enum.eSponsorType.Cap:
                        if(m_prevRightLowerIndex[0] != null && m_prevRightLowerIndex[0].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[0].SetUseOff();
                            // The item is found by the name
                            // Management_Right_Lower_image_slot{index} given to it in
                            // SetCreateLowerItemObj.
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[0] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else if(m_prevRightLowerIndex[0] != null && m_prevRightLowerIndex[0].m_lowerIndex == _index)
                        {
                            m_prevRightLowerIndex[0].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[0] = null;
                        }
                        else
                        {
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[0] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;
                    // Sunglasses use slot 1, with the same three cases as Cap.
                    case BF_Enum.eSponsorType.Sunglasses:
                        if(m_prevRightLowerIndex[1] != null && m_prevRightLowerIndex[1].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[1].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[1] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else if(m_prevRightLowerIndex[1] != null && m_prevRightLowerIndex[1].m_lowerIndex == _index)
                        {
                            m_prevRightLowerIndex[1].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[1] = null;
                        }
                        else
                        {
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[1] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;
                    // TShirtFront uses slot 2; its attackIncrease is the sponsor bonus
                    // GetAttackDamage adds.
                    case BF_Enum.eSponsorType.TShirtFront:
                        if(m_prevRightLowerIndex[2] != null && m_prevRightLowerIndex[2].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[2].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[2] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else if(m_prevRightLowerIndex[2] != null && m_prevRightLowerIndex[2].m_lowerIndex == _index)
                        {
                            m_prevRightLowerIndex[2].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[2] = null;
                        }
                        else
                        {
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[2] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;
                    // TShirtBack uses slot 3; its expUp is what SetMiddleAbilityText shows as XP.
                    case BF_Enum.eSponsorType.TShirtBack:
                        if(m_prevRightLowerIndex[3] != null && m_prevRightLowerIndex[3].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[3].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[3] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else if(m_prevRightLowerIndex[3] != null && m_prevRightLowerIndex[3].m_lowerIndex == _index)
                        {
                            m_prevRightLowerIndex[3].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[3] = null;
                        }
                        else
                        {
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[3] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;
                    // Arm uses slot 4; its rangeIncrease feeds GetLineLength, so this changes the
                    // line length shown in the popup.
                    case BF_Enum.eSponsorType.Arm:
                        if (m_prevRightLowerIndex[4] != null && m_prevRightLowerIndex[4].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[4].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[4] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else if (m_prevRightLowerIndex[4] != null && m_prevRightLowerIndex[4].m_lowerIndex == _index)
                        {
                            m_prevRightLowerIndex[4].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[4] = null;
                        }
                        else
                        {
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[4] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;
                    // PantsFront uses slot 5.
                    case BF_Enum.eSponsorType.PantsFront:
                        if(m_prevRightLowerIndex[5] != null && m_prevRightLowerIndex[5].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[5].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[5] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else if(m_prevRightLowerIndex[5] != null && m_prevRightLowerIndex[5].m_lowerIndex == _index)
                        {
                            m_prevRightLowerIndex[5].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[5] = null;
                        }
                        else
                        {
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[5] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;
                    // PantsBack uses slot 6.
                    case BF_Enum.eSponsorType.PantsBack:
                        if(m_prevRightLowerIndex[6] != null && m_prevRightLowerIndex[6].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[6].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[6] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else if(m_prevRightLowerIndex[6] != null && m_prevRightLowerIndex[6].m_lowerIndex == _index)
                        {
                            m_prevRightLowerIndex[6].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[6] = null;
                        }
                        else
                        {
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[6] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;
                    // Boat uses slot 7; unequipping here leads ChangeUsingSponsor_Item to call
                    // Boat.ChangeSponsor(1500).
                    case BF_Enum.eSponsorType.Boat:
                        if(m_prevRightLowerIndex[7] != null && m_prevRightLowerIndex[7].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[7].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[7] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else if(m_prevRightLowerIndex[7] != null && m_prevRightLowerIndex[7].m_lowerIndex == _index)
                        {
                            m_prevRightLowerIndex[7].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[7] = null;
                        }
                        else
                        {
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[7] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;
                    // Uniform uses slot 8; ChangeUsingSponsor_Item sends it to ChangeUniform
                    // instead of ChangeSponsor.
                    case BF_Enum.eSponsorType.Uniform:
                        if(m_prevRightLowerIndex[8] != null && m_prevRightLowerIndex[8].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[8].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[8] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else if(m_prevRightLowerIndex[8] != null && m_prevRightLowerIndex[8].m_lowerIndex == _index)
                        {
                            m_prevRightLowerIndex[8].SetUseOff();
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[8] = null;
                        }
                        else
                        {
                            _newLowerItem = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[8] = _newLowerItem.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;
                }
                // The inventory and the models change first; the total count-up and the ability
                // panel run after, so both read the values after the change.
                ChangeUsingSponsor_Item(_type, _index);
                SetTotalStats();
                SetMiddleAbilityText(_type);
            }
        }

        //버튼 바디 팝업 온(왼쪽 상단)
        public void ButtonOnMyInfo_Popup()
        {
            // This handler and ButtonOnSponsor_Popup both only hide
            // Management_User_Detail_view_popup; CallbackOpenDetailViewPopup is what shows it.
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            RectTransforms["Management_User_Detail_view_popup"].gameObject.SetActive(false);
        }

        //버튼 바디 팝업 온(우측상단)
        public void ButtonOnSponsor_Popup()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            RectTransforms["Management_User_Detail_view_popup"].gameObject.SetActive(false);
        }

        public void CallbackOpenDetailViewPopup()
        {
            RectTransforms["Management_User_Detail_view_popup"].gameObject.SetActive(true);
        }

        //좌측 메인 버튼 색상 초기화
        void Init_LeftMainCategoryImage_List()
        {
            
            // Every left button goes back to the unselected dark blue before the red dots are
            // refreshed; used on spawn and when the detail popup closes.
            for (int i = 0; i < m_leftMainButtonImages.Length; ++i)
            {
                m_leftMainButtonImages[i].color = new Color(8.0f / 255.0f, 35.0f / 255.0f, 74.0f / 255.0f);
            }
            SetMainCategoryRedMark();
        }
        //토탈 스탯 초기화
        void Init_Total_Stats()
        {
            // Sets the starting point for ShowTotalStats, which counts from this value toward each
            // new total.
            m_currentTotalStats = _playerVm.GetTotalStatus();
            RectTransforms["Management_Total_Stats"].gameObject.SetActive(true);
            Labels["Management_Total_Stats_Detail_Text"].text = m_currentTotalStats.ToString();
        }
        //플레이어 정보 초기화
        void Init_PlayerInfo()
        {
            // Level label is written as a bare number and the Lv. prefix goes into its own label.
            Labels["Management_PlayerInfo_Level_Text"].text = _playerVm.Level.Value.ToString();
            Labels["Management_PlayerInfo_Level_Title_Text"].text = "Lv.";   
            Labels["Management_PlayerInfo_NickName_Text"].text = _playerVm.NickName.Value;
            // Progress inside the current level as 0 to 1, used for both the fill bar and the
            // percent. Level 1 uses Exp divided by the exp of level 1; level 60 is fixed at 1;
            // other levels use Exp minus the exp_total of the previous level, divided by the exp
            // of this level. Example: Exp 1250, previous exp_total 1000, exp 500, giving 0.5 and
            // 50%.
            float _prvExp = 0.0f;
            if (_playerVm.Level.Value > 1)
            {
                if (_playerVm.Level.Value == 60)
                {
                    _prvExp = 1;
                }
                else
                {
                    //현재 총 경험치
                    int _exp = _playerVm.Exp.Value;
                    //전 레벨 총 경험치
                    int _prvLvExp = BF_Singleton<BF_Table>.Instance.GetTblUser(_playerVm.Level.Value - 1).exp_total;
                    //필요경험치
                    float _lvExpNeed = BF_Singleton<BF_Table>.Instance.GetTblUser(_playerVm.Level.Value).exp;
                    // The int difference is divided by the float need, so this is float division
                    // and keeps the fraction.
                    _prvExp = (_exp - _prvLvExp) / _lvExpNeed;
                }
            }
            else 
            {
                // Cast to float for the same reason; int division would give 0 below one full
                // level.
                _prvExp = (float)_playerVm.Exp.Value / BF_Singleton<BF_Table>.Instance.GetTblUser(_playerVm.Level.Value).exp;
            }
            Sprites["Management_PlayerInfo_Exp_Value"].fillAmount = _prvExp;
            // Zero or below is printed as is, level 60 prints MAX, and otherwise 0.005 is taken
            // off before formatting with up to two decimals so rounding cannot push the text up.
            // Example: 0.99996 gives 99.996, which would print 100, while 99.991 prints 99.99.
            if (_prvExp <= 0.0f)
            {
                Labels["Management_PlayerInfo_Exp_Text"].text = string.Format("{0:0.##}%", _prvExp * 100.0f);
            }
            else if(_playerVm.Level.Value == 60)
            {
                Labels["Management_PlayerInfo_Exp_Text"].text = "MAX";
            }
            else
            {
                Labels["Management_PlayerInfo_Exp_Text"].text = string.Format("{0:0.##}%", _prvExp * 100.0f - 0.005f);
            } 
            Labels["Management_PlayerInfo_Exp_total_Text"].text = "/ 100%";

            // Country comes from the device locale; null or empty hides the flag instead of
            // loading a texture.
            var country = BF_DeviceLocale.GetCountry();
            var flag = Textures["Management_Player_Flag_Icon"];
            if (string.IsNullOrEmpty(country))
            {
                flag.enabled = false;
            }
            else
            {
                flag.enabled = true;
                flag.texture = ResourcesHelper.LoadFlagTexture(country);
            }


            // Badge index 0 means no badge equipped, and the player badge icon is hidden.
            if(_inventoryVm.BadgeIndex.Value != 0)
            {
                RectTransforms["Management_Player_Badge_Icon"].gameObject.SetActive(true);
                Textures["Management_Player_Badge_Icon"].texture = (Texture)Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", _inventoryVm.BadgeIndex.Value));
            }
            else
            {
                RectTransforms["Management_Player_Badge_Icon"].gameObject.SetActive(false);
            }
        }

        //우측 중간 Face를 눌렀을때 리스트 초기화
        void InitRightMidlleCategory_Face_List()
        {
            // The category string is set first because the ButtonMiddleCategory(0) at the end
            // reads it to pick Cap. Face shows two slots, Cap and Sunglasses, and hides the third
            // button.
            m_currentMainCategory = "Face";
            Labels["Management_Right_Middle_Item_slot_name_Text"].text = "Face";
            RectTransforms["Management_Right_Middle_Item_Button0"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button1"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button2"].gameObject.SetActive(false);

            Sprites["Management_Right_Middle_Slot0_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_cap_thum899");
            Sprites["Management_Right_Middle_Slot1_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_sunglasses_thum999");
            // Passed in slot order so that _middleCatergoryRedMarks[i] matches slot i.
            var currType = new BF_Enum.eSponsorType[2] { BF_Enum.eSponsorType.Cap, BF_Enum.eSponsorType.Sunglasses };
            SetMiddleCategoryRedMark(currType);
            ButtonMiddleCategory(0);
        }
        //우측 중간 Shirt
        void InitRightMidlleCategory_Shirt_List()
        {
            // Shirt uses all three slots: TShirtFront, TShirtBack and Arm. The closing
            // ButtonMiddleCategory(0) opens TShirtFront.
            m_currentMainCategory = "Shirt";
            Labels["Management_Right_Middle_Item_slot_name_Text"].text = "Shirt";
            RectTransforms["Management_Right_Middle_Item_Button0"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button1"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button2"].gameObject.SetActive(true);

            Sprites["Management_Right_Middle_Slot0_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_top_front_thum1099");
            Sprites["Management_Right_Middle_Slot1_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_top_back_thum1199");
            Sprites["Management_Right_Middle_Slot2_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_top_side_thum1299");
            var currType = new BF_Enum.eSponsorType[3] { BF_Enum.eSponsorType.TShirtFront, BF_Enum.eSponsorType.TShirtBack, BF_Enum.eSponsorType.Arm };
            SetMiddleCategoryRedMark(currType);
            ButtonMiddleCategory(0);
        }
        //우측 중간 Pants
        void InitRightMidlleCategory_Pants_List()
        {
            // Pants shows two slots, PantsFront and PantsBack, and hides the third button.
            m_currentMainCategory = "Pants";
            Labels["Management_Right_Middle_Item_slot_name_Text"].text = "Pants";
            RectTransforms["Management_Right_Middle_Item_Button0"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button1"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button2"].gameObject.SetActive(false);

            Sprites["Management_Right_Middle_Slot0_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_bottom_front_thum1399");
            Sprites["Management_Right_Middle_Slot1_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_bottom_back_thum1499");
            var currType = new BF_Enum.eSponsorType[2] { BF_Enum.eSponsorType.PantsFront, BF_Enum.eSponsorType.PantsBack };
            SetMiddleCategoryRedMark(currType);
            ButtonMiddleCategory(0);
        }
        //우측 중간 Boat
        void InitRightMidlleCategory_Boat_List()
        {
            // Boat has one slot, so buttons 1 and 2 are hidden.
            m_currentMainCategory = "Boat";
            Labels["Management_Right_Middle_Item_slot_name_Text"].text = "Boat";
            RectTransforms["Management_Right_Middle_Item_Button0"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button1"].gameObject.SetActive(false);
            RectTransforms["Management_Right_Middle_Item_Button2"].gameObject.SetActive(false);

            Sprites["Management_Right_Middle_Slot0_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_boat_thum1599");
            var currType = new BF_Enum.eSponsorType[1] { BF_Enum.eSponsorType.Boat };
            SetMiddleCategoryRedMark(currType);
            ButtonMiddleCategory(0);
        }
        //우측 중간 Uniform
        void InitRightMidlleCategory_Uniform_List()
        {
            // Uniform has one slot; in Button_GoSponsorShip that slot leads to the package popup
            // instead of the sponsorship screen.
            m_currentMainCategory = "Uniform";
            Labels["Management_Right_Middle_Item_slot_name_Text"].text = "Uniform";
            RectTransforms["Management_Right_Middle_Item_Button0"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button1"].gameObject.SetActive(false);
            RectTransforms["Management_Right_Middle_Item_Button2"].gameObject.SetActive(false);

            Sprites["Management_Right_Middle_Slot0_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_uiform_thum1699");
            var currType = new BF_Enum.eSponsorType[1] { BF_Enum.eSponsorType.Uniform };
            SetMiddleCategoryRedMark(currType);
            ButtonMiddleCategory(0);
        }

        //배지 초기화
        void Init_Badge()
        {
            //장착중 배지
            int _badgeIndex = _inventoryVm.BadgeIndex.Value;

            // Shows the equipped badge in the detail panel. With none equipped (0) the panel shows
            // badge 0's icon and empty texts. In both branches the use button starts disabled,
            // since the panel opens on the equipped badge or on none.
            if (_inventoryVm.BadgeIndex.Value == 0)
            {
                //우측 상세설명
                Textures["Management_Badge_title_icon"].texture = (Texture)Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", 0));
                Labels["Management_Badge_title_Text"].text = string.Empty;
                Labels["Management_Badge_detail_Text"].text = string.Empty;
                m_badgeUseButton.GetComponent<Image>().color = new Color32(40, 143, 229, 130);
                m_badgeUseButton.GetComponent<Button>().interactable = false;
                m_badgeUseButton.transform.Find("Management_Badge_Use_Text").GetComponent<Text>().color = new Color32(255, 255, 255, 130);
            }
            else
            {
                //우측 상세설명
                Textures["Management_Badge_title_icon"].texture = (Texture)Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", _badgeIndex));
                tbl_badge _tblBadge = BF_Singleton<BF_Table>.Instance.GetTblBadge(_badgeIndex);
                Labels["Management_Badge_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblBadge(string.Format("tbl_badge_name_{0}", _badgeIndex));
                m_badgeUseButton.GetComponent<Image>().color = new Color32(40, 143, 229, 130);
                m_badgeUseButton.GetComponent<Button>().interactable = false;
                m_badgeUseButton.transform.Find("Management_Badge_Use_Text").GetComponent<Text>().color = new Color32(255, 255, 255, 130);

                // Same order as in BadgeItemClickEvent: each non-zero stat overwrites the label,
                // so the last non-zero one in the order is shown.
                if (_tblBadge.goldUp != 0)
                {
                    //{0}증가
                    Labels["Management_Badge_detail_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " + " + _tblBadge.goldUp * 100.0f + "%";
                }
                if (_tblBadge.attackIncrease != 0)
                {
                    //{0}증가
                    Labels["Management_Badge_detail_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") + " + " + _tblBadge.attackIncrease;
                }
                if (_tblBadge.speedUp != 0.0f)
                {
                    //{0}증가
                    Labels["Management_Badge_detail_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M") + " + " + _tblBadge.speedUp * 100.0f + "%";
                }
                if (_tblBadge.chaDexIncrease != 0.0f)
                {
                    //{0}증가
                    Labels["Management_Badge_detail_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M") + " + " + _tblBadge.chaDexIncrease + "%";
                }
                if (_tblBadge.lineLength != 0.0f)
                {
                    //{0}증가
                    Labels["Management_Badge_detail_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " + " + _tblBadge.lineLength + "m";
                }
            }

            // Badge grid is built or refreshed after the detail panel; CheckUseBadgeItem selects
            // the equipped badge's slot.
            SetBadge_List();
        }
        //내정보 초기화
        public void Init_Myinfo()
        {
            // Fills the detail popup; called on spawn, on opening the popup and after a badge is
            // equipped.
            Labels["Management_My_info_Lv_Detai_Text"].text = _playerVm.Level.Value.ToString();
            int _exp = _playerVm.Exp.Value;
            // Shows the cumulative Exp against exp_total of the current level, for example
            // 1250/1500, while the percent bar shows progress inside the level.
            int _needExp = BF_Singleton<BF_Table>.Instance.GetTblUser(_playerVm.Level.Value).exp_total;
            Labels["Management_My_info_XP_Detai_Text"].text = string.Format("{0}/{1}", _exp.ToString(), _needExp.ToString());
            Labels["Management_My_info_T_ATK_Detail_Text"].text = GetAttackDamage();
            Labels["Management_My_info_T_RRS_Detail_Text"].text = string.Format("+{0}%", GetReelSpeed());
            // GetLineLength gives a value in the base unit; it is converted to
            // BB_GlobalData.curUnitLength, rounded by RoundToSecond, and the unit name is
            // appended.
            Labels["Management_My_info_T_Line_Title_Detail_Text"].text = string.Format("{0}{1}", BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(GetLineLength(), BB_GlobalData.curUnitLength)), BB_GlobalData.curUnitLength.ToString());
            Labels["Management_My_info_T_SPD_Detail_Text"].text = string.Format("+{0}%", GetSpeed());
        }

        /// <summary>
        /// Sum of rod attack, player attack, the equipped TShirtFront item's attackIncrease when
        /// that item's count is above 0, and the equipped badge's attackIncrease. Example: rod 20,
        /// player 5, shirt 3, badge 2 gives "30". A use index of 0 means nothing equipped and skips
        /// the shirt lookup.
        /// </summary>
        public string GetAttackDamage()
        {
            //문자열 처리
            int _damage;
            _damage = _inventoryVm.GetUseRodRecord().attack + _playerVm.GetAttack();

            if (_inventoryVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtFront) != 0)
            {
                // The bonus is counted only while the equipped item's itemCount is above 0, so an
                // equipped item with no count left adds nothing.
                if (_inventoryVm.GetSponsorItem(BF_Enum.eSponsorType.TShirtFront, _inventoryVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtFront)).itemCount > 0)
                {
                    _damage += _inventoryVm.GetUseSponsorRecord(BF_Enum.eSponsorType.TShirtFront).attackIncrease;
                }
            }

            if(_inventoryVm.BadgeIndex.Value != 0)
            {
                // Entered only when a badge is equipped; BadgeIndex 0 skips the badge record.
                var _tblBadge = _inventoryVm.GetUseBadgeRecord();
                if(_tblBadge.attackIncrease != 0)
                {
                    _damage += _tblBadge.attackIncrease;
                }
            }
            return _damage.ToString();
        }

        /// <summary>
        /// Reel dexterity plus the player's rolling reel speed plus the badge's chaDexIncrease,
        /// formatted N2: 12.5 gives "12.50", with the decimal separator of the current culture.
        /// Init_Myinfo wraps it as +12.50%.
        /// </summary>
        public string GetReelSpeed()
        {
            float _rrs;

            _rrs = _inventoryVm.GetUseReelRecord().dexterity + _playerVm.GetRollingReelSpeed();
            if(_inventoryVm.BadgeIndex.Value != 0)
            {
                var _tblBadge = _inventoryVm.GetUseBadgeRecord();
                if(_tblBadge.chaDexIncrease != 0.0f)
                {
                    _rrs += _tblBadge.chaDexIncrease;
                }
            }
            return _rrs.ToString("N2");
        }

        /// <summary>
        /// Returns a number rather than text so the caller can convert units. The result is the
        /// line's range plus the equipped Arm item's rangeIncrease when that item's count is above
        /// 0.
        /// </summary>
        public float GetLineLength()
        {
            float _lineLength;
            //문자열 처리
            _lineLength = _inventoryVm.GetUseLineRecord().range;
            if (_inventoryVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Arm) != 0)
            {
                if (_inventoryVm.GetSponsorItem(BF_Enum.eSponsorType.Arm, _inventoryVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Arm)).itemCount > 0)
                {
                    _lineLength += _inventoryVm.GetUseSponsorRecord(BF_Enum.eSponsorType.Arm).rangeIncrease;
                }
            }
            return _lineLength;
        }

        /// <summary>
        /// Only the rod's dexterity, formatted N2; no badge or sponsor value is added here.
        /// </summary>
        public string GetSpeed()
        {
            //문자열 처리
            var _speed = _inventoryVm.GetUseRodRecord().dexterity;

            return _speed.ToString("N2");
        }

        /// <summary>
        /// Counts, over the whole sponsor table, how many entries fall in each acquisition group
        /// and how many the player owns, stores them in m_lowerCnt and writes the counter labels.
        /// Keys pick the owned list by exclusive range: 801 to 899 Cap, 901 to 999 Sunglasses, 1001
        /// to 1099 TShirtFront, 1101 to 1199 TShirtBack, 1201 to 1299 Arm, 1301 to 1399 PantsFront,
        /// 1401 to 1499 PantsBack, 1501 to 1599 Boat. Other keys, uniform keys among them, are in
        /// no group.
        /// </summary>
        public void Init_SponsorshipInfo()
        {
            var _m_cashGrid = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
            // Owned lists are fetched once, before the loop, and searched for each table entry.
            var _capItems = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.Cap);
            var _sunglassesItems = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.Sunglasses);
            var _shirtFrontItems = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.TShirtFront);
            var _shirtBackItems = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.TShirtBack);
            var _shirtArmItems = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.Arm);
            var _pantsFrontItems = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.PantsFront);
            var _pantsBackItems = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.PantsBack);
            var _boatItems = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.Boat);

            //world1
            int _totalWorld1 = 0;
            //world2
            int _totalWorld2 = 0;
            //world3
            int _totalWorld3 = 0;
            //world4
            int _totalWorld4 = 0;
            //보상함
            int _totalReward = 0;
            //캐시
            int _totalCash = 0;
            //룰렛
            int _totalRullet = 0;
            //전체영향
            int _totalLower = 0;
            //world1
            int _totalHaveWorld1 = 0;
            //world2
            int _totalHaveWorld2 = 0;
            //world3
            int _totalHaveWorld3 = 0;
            //world4
            int _totalHaveWorld4 = 0;
            //보상함
            int _totalHaveReward = 0;
            //캐시
            int _totalHaveCash = 0;
            //룰렛
            int _totalHaveRullet = 0;
            //전체영향
            int _totalHaveLower = 0;


            
            // Grouping per entry: gainwayType 1, 2 or 5 goes to world 1 to 4 by gainLocationIndex
            // in [10000, 20000), [20000, 30000), [30000, 40000) or [40000, 50000); types 3, 4 and
            // 6 go to the reward, cash and roulette counters whatever the location. Any other
            // combination is counted nowhere. Example: key 1205, type 2, location 23010 falls in
            // the Arm list, adds one to the world 2 total, and one to world 2 owned if the Arm
            // list holds 1205.
            foreach (var sponItem in _m_cashGrid)
            {
                // Cap keys; an entry counts as owned when _capItems has an item whose itemIndex
                // equals the key. The seven key blocks below run the same tests against their own
                // list.
                if(sponItem.Key > 800 && sponItem.Key < 900)
                {
                    if(sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if(sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {   
                            if(_capItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld1++;
                                _totalHaveLower++;
                            }
                            _totalWorld1++;
                        }
                    }
                    if(sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if(sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if(_capItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld2++;
                                _totalHaveLower++;
                            }
                            _totalWorld2++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (_capItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld3++;
                                _totalHaveLower++;
                            }
                            _totalWorld3++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (_capItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld4++;
                                _totalHaveLower++;
                            }
                            _totalWorld4++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (_capItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveReward++;
                            _totalHaveLower++;
                        }
                        _totalReward++;
                    }
                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (_capItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveCash++;
                            _totalHaveLower++;
                        }
                        _totalCash++;
                    }
                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (_capItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveRullet++;
                            _totalHaveLower++;
                        }
                        _totalRullet++;
                    }
                }
                // Sunglasses keys, tested against _sunglassesItems.
                if (sponItem.Key > 900 && sponItem.Key < 1000)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (_sunglassesItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld1++;
                                _totalHaveLower++;
                            }
                            _totalWorld1++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (_sunglassesItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld2++;
                                _totalHaveLower++;
                            }
                            _totalWorld2++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (_sunglassesItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld3++;
                                _totalHaveLower++;
                            }
                            _totalWorld3++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (_sunglassesItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld4++;
                                _totalHaveLower++;
                            }
                            _totalWorld4++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (_sunglassesItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveReward++;
                            _totalHaveLower++;
                        }
                        _totalReward++;
                    }
                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (_sunglassesItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveCash++;
                            _totalHaveLower++;
                        }
                        _totalCash++;
                    }
                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (_sunglassesItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveRullet++;
                            _totalHaveLower++;
                        }
                        _totalRullet++;
                    }
                }
                // TShirtFront keys, tested against _shirtFrontItems.
                if (sponItem.Key > 1000 && sponItem.Key < 1100)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (_shirtFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld1++;
                                _totalHaveLower++;
                            }
                            _totalWorld1++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (_shirtFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld2++;
                                _totalHaveLower++;
                            }
                            _totalWorld2++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (_shirtFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld3++;
                                _totalHaveLower++;
                            }
                            _totalWorld3++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (_shirtFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld4++;
                                _totalHaveLower++;
                            }
                            _totalWorld4++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (_shirtFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveReward++;
                            _totalHaveLower++;
                        }
                        _totalReward++;
                    }
                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (_shirtFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveCash++;
                            _totalHaveLower++;
                        }
                        _totalCash++;
                    }
                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (_shirtFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveRullet++;
                            _totalHaveLower++;
                        }
                        _totalRullet++;
                    }
                }
                // TShirtBack keys, tested against _shirtBackItems.
                if (sponItem.Key > 1100 && sponItem.Key < 1200)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (_shirtBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld1++;
                                _totalHaveLower++;
                            }
                            _totalWorld1++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (_shirtBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld2++;
                                _totalHaveLower++;
                            }
                            _totalWorld2++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (_shirtBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld3++;
                                _totalHaveLower++;
                            }
                            _totalWorld3++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (_shirtBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld4++;
                                _totalHaveLower++;
                            }
                            _totalWorld4++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (_shirtBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveReward++;
                            _totalHaveLower++;
                        }
                        _totalReward++;
                    }
                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (_shirtBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveCash++;
                            _totalHaveLower++;
                        }
                        _totalCash++;
                    }
                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (_shirtBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveRullet++;
                            _totalHaveLower++;
                        }
                        _totalRullet++;
                    }
                }
                // Arm keys, tested against _shirtArmItems.
                if (sponItem.Key > 1200 && sponItem.Key < 1300)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (_shirtArmItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld1++;
                                _totalHaveLower++;
                            }
                            _totalWorld1++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (_shirtArmItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld2++;
                                _totalHaveLower++;
                            }
                            _totalWorld2++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (_shirtArmItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld3++;
                                _totalHaveLower++;
                            }
                            _totalWorld3++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (_shirtArmItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld4++;
                                _totalHaveLower++;
                            }
                            _totalWorld4++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (_shirtArmItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveReward++;
                            _totalHaveLower++;
                        }
                        _totalReward++;
                    }
                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (_shirtArmItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveCash++;
                            _totalHaveLower++;
                        }
                        _totalCash++;
                    }
                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (_shirtArmItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveRullet++;
                            _totalHaveLower++;
                        }
                        _totalRullet++;
                    }
                }
                // PantsFront keys, tested against _pantsFrontItems.
                if (sponItem.Key > 1300 && sponItem.Key < 1400)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (_pantsFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld1++;
                                _totalHaveLower++;
                            }
                            _totalWorld1++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (_pantsFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld2++;
                                _totalHaveLower++;
                            }
                            _totalWorld2++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (_pantsFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld3++;
                                _totalHaveLower++;
                            }
                            _totalWorld3++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (_pantsFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld4++;
                                _totalHaveLower++;
                            }
                            _totalWorld4++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (_pantsFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveReward++;
                            _totalHaveLower++;
                        }
                        _totalReward++;
                    }
                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (_pantsFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveCash++;
                            _totalHaveLower++;
                        }
                        _totalCash++;
                    }
                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (_pantsFrontItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveRullet++;
                            _totalHaveLower++;
                        }
                        _totalRullet++;
                    }
                }
                // PantsBack keys, tested against _pantsBackItems.
                if (sponItem.Key > 1400 && sponItem.Key < 1500)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (_pantsBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld1++;
                                _totalHaveLower++;
                            }
                            _totalWorld1++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (_pantsBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld2++;
                                _totalHaveLower++;
                            }
                            _totalWorld2++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (_pantsBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld3++;
                                _totalHaveLower++;
                            }
                            _totalWorld3++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (_pantsBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld4++;
                                _totalHaveLower++;
                            }
                            _totalWorld4++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (_pantsBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveReward++;
                            _totalHaveLower++;
                        }
                        _totalReward++;
                    }
                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (_pantsBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveCash++;
                            _totalHaveLower++;
                        }
                        _totalCash++;
                    }
                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (_pantsBackItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveRullet++;
                            _totalHaveLower++;
                        }
                        _totalRullet++;
                    }
                }
                // Boat keys, tested against _boatItems.
                if (sponItem.Key > 1500 && sponItem.Key < 1600)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (_boatItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld1++;
                                _totalHaveLower++;
                            }
                            _totalWorld1++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (_boatItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld2++;
                                _totalHaveLower++;
                            }
                            _totalWorld2++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (_boatItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld3++;
                                _totalHaveLower++;
                            }
                            _totalWorld3++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (_boatItems.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                _totalHaveWorld4++;
                                _totalHaveLower++;
                            }
                            _totalWorld4++;
                        }
                    }
                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (_boatItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveReward++;
                            _totalHaveLower++;
                        }
                        _totalReward++;
                    }
                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (_boatItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveCash++;
                            _totalHaveLower++;
                        }
                        _totalCash++;
                    }
                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (_boatItems.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            _totalHaveRullet++;
                            _totalHaveLower++;
                        }
                        _totalRullet++;
                    }
                }
            }

            // _totalLower is the sum of the seven groups, while the overall label below divides by
            // the full table count, so entries that fall in no group still count in that label's
            // denominator.
            _totalLower = _totalWorld1 + _totalWorld2 + _totalWorld3 + _totalWorld4 + _totalReward + _totalCash + _totalRullet;
            _totalHaveLower = _totalHaveWorld1 + _totalHaveWorld2 + _totalHaveWorld3 + _totalHaveWorld4 + _totalHaveReward + _totalHaveCash + _totalHaveRullet;
            m_lowerCnt.World1SponLowerCnt = _totalWorld1;
            m_lowerCnt.World2LowerSponCnt = _totalWorld2;
            m_lowerCnt.World3LowerSponCnt = _totalWorld3;
            m_lowerCnt.World4LowerSponCnt = _totalWorld4;
            m_lowerCnt.RewardBoxLowerCnt = _totalReward;
            m_lowerCnt.CashLowerCnt = _totalCash;
            m_lowerCnt.RulletteLowerCnt = _totalRullet;
            m_lowerCnt.allCnt = _totalLower;

            m_lowerCnt.haveWorld1LowerCnt = _totalHaveWorld1;
            m_lowerCnt.haveWorld2LowerCnt = _totalHaveWorld2;
            m_lowerCnt.haveWorld3LowerCnt = _totalHaveWorld3;
            m_lowerCnt.haveWorld4LowerCnt = _totalHaveWorld4;
            m_lowerCnt.haveRewardLowerCnt = _totalHaveReward;
            m_lowerCnt.haveCashLowerCnt = _totalHaveCash;
            m_lowerCnt.haveRulletLowerCnt = _totalHaveRullet;
            m_lowerCnt.haveAllLowerCnt = _totalHaveLower;

            // Overall label shows owned over table size, for example 40/120.
            Labels["Management_Sponsorship_counter_Text "].text = string.Format("{0}/{1}", _totalHaveLower, _m_cashGrid.Count.ToString());
            Labels["Management_Sponsorship_get_spot1_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_10000");
            Labels["Management_Sponsorship_get_spot1_counter_Text"].text = string.Format("{0}/{1}", _totalHaveWorld1, _totalWorld1);
            // A group whose owned count equals its total turns orange (255, 115, 53), which
            // includes a group with 0/0; any other group is white.
            if(_totalHaveWorld1 == _totalWorld1)
            {
                Labels["Management_Sponsorship_get_spot1_counter_Text"].color = new Color(1.0f, (115.0f / 255.0f), (53.0f / 255.0f));
            }
            else
            {
                Labels["Management_Sponsorship_get_spot1_counter_Text"].color = new Color(1.0f, 1.0f, 1.0f);
            }
            Labels["Management_Sponsorship_get_spot2_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_20000");
            Labels["Management_Sponsorship_get_spot2_counter_Text"].text = string.Format("{0}/{1}", _totalHaveWorld2, _totalWorld2);
            if (_totalHaveWorld2 == _totalWorld2)
            {
                Labels["Management_Sponsorship_get_spot2_counter_Text"].color = new Color(1.0f, (115.0f / 255.0f), (53.0f / 255.0f));
            }
            else
            {
                Labels["Management_Sponsorship_get_spot2_counter_Text"].color = new Color(1.0f, 1.0f, 1.0f);
            }
            Labels["Management_Sponsorship_get_spot3_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_30000");
            Labels["Management_Sponsorship_get_spot3_counter_Text"].text = string.Format("{0}/{1}", _totalHaveWorld3, _totalWorld3);
            if (_totalHaveWorld3 == _totalWorld3)
            {
                Labels["Management_Sponsorship_get_spot3_counter_Text"].color = new Color(1.0f, (115.0f / 255.0f), (53.0f / 255.0f));
            }
            else
            {
                Labels["Management_Sponsorship_get_spot3_counter_Text"].color = new Color(1.0f, 1.0f, 1.0f);
            }
            Labels["Management_Sponsorship_get_spot4_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_40000");
            Labels["Management_Sponsorship_get_spot4_counter_Text"].text = string.Format("{0}/{1}", _totalHaveWorld4, _totalWorld4);
            if (_totalHaveWorld4 == _totalWorld4)
            {
                Labels["Management_Sponsorship_get_spot4_counter_Text"].color = new Color(1.0f, (115.0f / 255.0f), (53.0f / 255.0f));
            }
            else
            {
                Labels["Management_Sponsorship_get_spot4_counter_Text"].color = new Color(1.0f, 1.0f, 1.0f);
            }
            // Spots 5 and 6 show the reward and cash counters and get no title here; the roulette
            // counts go only into m_lowerCnt and have no label.
            Labels["Management_Sponsorship_get_spot5_counter_Text"].text = string.Format("{0}/{1}", _totalHaveReward, _totalReward);
            if (_totalHaveReward == _totalReward)
            {
                Labels["Management_Sponsorship_get_spot5_counter_Text"].color = new Color(1.0f, (115.0f / 255.0f), (53.0f / 255.0f));
            }
            else
            {
                Labels["Management_Sponsorship_get_spot5_counter_Text"].color = new Color(1.0f, 1.0f, 1.0f);
            }
            Labels["Management_Sponsorship_get_spot6_counter_Text"].text = string.Format("{0}/{1}",_totalHaveCash, _totalCash);
            if (_totalHaveCash == _totalCash)
            {
                Labels["Management_Sponsorship_get_spot6_counter_Text"].color = new Color(1.0f, (115.0f / 255.0f), (53.0f / 255.0f));
            }
            else
            {
                Labels["Management_Sponsorship_get_spot6_counter_Text"].color = new Color(1.0f, 1.0f, 1.0f);
            }
        }

        //하위 장비 리스트 만들기
        void SetRightLowerCaterory_Item_List()
        {
            // Walks the enum from Cap while its integer value is below 9, asking the inventory for
            // each type's owned list and creating or refreshing one slot per item.
            for (var i = BF_Enum.eSponsorType.Cap; (int)i < 9; ++i)
            {
                var _items = _inventoryVm.GetSponsorItemList(i);
                foreach (var item in _items)
                {
                    SetLowerItem(item.itemIndex, i);
                }
            }
        }

        /// <summary>
        /// Slots are identified by the name Management_Right_Lower_image_slot{index}, for example
        /// slot805; an existing slot is refreshed, otherwise a new one is created, so calling this
        /// again for the same index never adds a second slot.
        /// </summary>
        void SetLowerItem(int _index, BF_Enum.eSponsorType _type)
        {
            if (RectTransforms["Management_Right_Lower_Gird"].Find(string.Format("Management_Right_Lower_image_slot{0}", _index)) != null)
            {
                SetLowerItemObj(RectTransforms["Management_Right_Lower_Gird"].Find(string.Format("Management_Right_Lower_image_slot{0}", _index)).gameObject, _index, _type);
            }
            else
            {
                //하위 오브젝트 생성
                SetCreateLowerItemObj(RectTransforms["Management_Right_Lower_Gird"].gameObject, _index, _type);
            }
        }

        //하위 아이템 생성
        private void SetCreateLowerItemObj(GameObject _parent, int _key, BF_Enum.eSponsorType _type)
        {
            // CreateChild comes from IBaseUi; the clone is activated and renamed at once because
            // every later lookup finds it by that name.
            GameObject _lowerPrefab = CreateChild(_parent, m_lowerPrefab);
            _lowerPrefab.SetActive(true);
            _lowerPrefab.name = string.Format("Management_Right_Lower_image_slot{0}", _key);
            // The type is set before SetInfo, and the thumbnail path is picked per type with the
            // index appended, for example Cap 805 gives
            // .../Sponsor_cap/SYSAFEN_sponsor_cap_thum805.
            _lowerPrefab.GetComponent<Management_LowerItem>().SetUseType(_type);
            switch (_type)
            {
                case BF_Enum.eSponsorType.Cap:
                    _lowerPrefab.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.Sunglasses:
                    _lowerPrefab.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.TShirtFront:
                    _lowerPrefab.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.TShirtBack:
                    _lowerPrefab.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.Arm:
                    _lowerPrefab.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.PantsFront:
                    _lowerPrefab.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.PantsBack:
                    _lowerPrefab.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.Boat:
                    _lowerPrefab.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.Uniform:
                    _lowerPrefab.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_uniform/SYSAFEN_sponsor_uniform_thum{0}", _key));
                    break;
            }

        }

        void SetLowerItemObj(GameObject _lowerObj, int _key, BF_Enum.eSponsorType _type)
        {//하위 오브젝트
            // Same work as SetCreateLowerItemObj for a slot that already exists: it is reactivated
            // and given its type and thumbnail again.
            _lowerObj.SetActive(true);
            _lowerObj.GetComponent<Management_LowerItem>().SetUseType(_type);

            switch (_type)
            {
                case BF_Enum.eSponsorType.Cap:
                    _lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.Sunglasses:
                    _lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.TShirtFront:
                    _lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.TShirtBack:
                    _lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.Arm:
                    _lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.PantsFront:
                    _lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.PantsBack:
                    _lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.Boat:
                    _lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", _key));
                    break;
                case BF_Enum.eSponsorType.Uniform:
                    _lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_uniform/SYSAFEN_sponsor_uniform_thum{0}", _key));
                    break;
            }
        }

        /// <summary>
        /// Filters the shared grid to one sponsor type. A child whose m_lowerIndex lies in the
        /// type's range is destroyed and skipped if the inventory no longer has the item; otherwise
        /// it is shown, marked in use if it is the equipped index (and recorded in
        /// m_prevRightLowerIndex) or marked not in use, and given its red dot. Children outside the
        /// range are hidden.
        /// </summary>
        void ShowLowerCategory(BF_Enum.eSponsorType _type)
        {
            var grid = RectTransforms["Management_Right_Lower_Gird"].gameObject;
            switch (_type)
            {
                case BF_Enum.eSponsorType.Cap:
                    foreach (Transform item in grid.transform)
                    {
                        // Cap range is 801 to 899 inclusive, the same keys Init_SponsorshipInfo
                        // counts as caps.
                        if (item.GetComponent<Management_LowerItem>().m_lowerIndex >= 801 &&
                            item.GetComponent<Management_LowerItem>().m_lowerIndex < 900)
                        {
                            // Unity's Destroy takes effect after the current update, so removing a
                            // child here does not disturb the running foreach over grid.transform.
                            if (_inventoryVm.GetSponsorItem(_type, item.GetComponent<Management_LowerItem>().m_lowerIndex) == null)
                            {
                                if (DestroyLowerItem(item.GetComponent<Management_LowerItem>().m_lowerIndex) == true)
                                    continue;
                            }

                            item.gameObject.SetActive(true);

                            // With nothing equipped the use index is 0, which is outside every
                            // range, so every item in range is marked not in use and the slot
                            // keeps its previous entry.
                            if (_inventoryVm.GetUseSponsorItemIndex(_type) == item.GetComponent<Management_LowerItem>().m_lowerIndex)
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Cap);
                                item.GetComponent<Management_LowerItem>().SetUseOn();
                                // The recorded item is what ButtonRightLowerUseEvent switches off
                                // when another cap is tapped.
                                m_prevRightLowerIndex[0] = item.GetComponent<Management_LowerItem>();
                            }
                            else
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Cap);
                                item.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                            // Each shown item's red dot is refreshed from the inventory's
                            // Management notifications.
                            var _redMarkCheck = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, item.GetComponent<Management_LowerItem>().m_lowerIndex);
                            item.GetComponent<Management_LowerItem>().SetRedMarkNotificationIcon(_redMarkCheck);
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.Sunglasses:
                    foreach (Transform item in grid.transform)
                    {
                        // Sunglasses range 901 to 999; the equipped item is recorded in slot 1.
                        if (item.GetComponent<Management_LowerItem>().m_lowerIndex >= 901 &&
                            item.GetComponent<Management_LowerItem>().m_lowerIndex < 1000)
                        {
                            if (_inventoryVm.GetSponsorItem(_type, item.GetComponent<Management_LowerItem>().m_lowerIndex) == null)
                            {
                                if (DestroyLowerItem(item.GetComponent<Management_LowerItem>().m_lowerIndex) == true)
                                    continue;
                            }

                            item.gameObject.SetActive(true);
                            if (_inventoryVm.GetUseSponsorItemIndex(_type) == item.GetComponent<Management_LowerItem>().m_lowerIndex)
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Sunglasses);
                                item.GetComponent<Management_LowerItem>().SetUseOn();
                                m_prevRightLowerIndex[1] = item.GetComponent<Management_LowerItem>();
                            }
                            else
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Sunglasses);
                                item.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                            var _redMarkCheck = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, item.GetComponent<Management_LowerItem>().m_lowerIndex);
                            item.GetComponent<Management_LowerItem>().SetRedMarkNotificationIcon(_redMarkCheck);
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.TShirtFront:
                    foreach (Transform item in grid.transform)
                    {
                        // TShirtFront range 1001 to 1099; the equipped item is recorded in slot 2.
                        if (item.GetComponent<Management_LowerItem>().m_lowerIndex >= 1001 &&
                            item.GetComponent<Management_LowerItem>().m_lowerIndex < 1100)
                        {
                            if (_inventoryVm.GetSponsorItem(_type, item.GetComponent<Management_LowerItem>().m_lowerIndex) == null)
                            {
                                if (DestroyLowerItem(item.GetComponent<Management_LowerItem>().m_lowerIndex) == true)
                                    continue;
                            }

                            item.gameObject.SetActive(true);
                            if (_inventoryVm.GetUseSponsorItemIndex(_type) == item.GetComponent<Management_LowerItem>().m_lowerIndex)
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.TShirtFront);
                                item.GetComponent<Management_LowerItem>().SetUseOn();
                                m_prevRightLowerIndex[2] = item.GetComponent<Management_LowerItem>();
                            }
                            else
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.TShirtFront);
                                item.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                            var _redMarkCheck = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, item.GetComponent<Management_LowerItem>().m_lowerIndex);
                            item.GetComponent<Management_LowerItem>().SetRedMarkNotificationIcon(_redMarkCheck);
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.TShirtBack:
                    foreach (Transform item in grid.transform)
                    {
                        // TShirtBack range 1101 to 1199; the equipped item is recorded in slot 3.
                        if (item.GetComponent<Management_LowerItem>().m_lowerIndex >= 1101 &&
                            item.GetComponent<Management_LowerItem>().m_lowerIndex < 1200)
                        {
                            if (_inventoryVm.GetSponsorItem(_type, item.GetComponent<Management_LowerItem>().m_lowerIndex) == null)
                            {
                                if (DestroyLowerItem(item.GetComponent<Management_LowerItem>().m_lowerIndex) == true)
                                    continue;
                            }

                            item.gameObject.SetActive(true);
                            if (_inventoryVm.GetUseSponsorItemIndex(_type) == item.GetComponent<Management_LowerItem>().m_lowerIndex)
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.TShirtBack);
                                item.GetComponent<Management_LowerItem>().SetUseOn();
                                m_prevRightLowerIndex[3] = item.GetComponent<Management_LowerItem>();
                            }
                            else
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.TShirtBack);
                                item.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                            var _redMarkCheck = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, item.GetComponent<Management_LowerItem>().m_lowerIndex);
                            item.GetComponent<Management_LowerItem>().SetRedMarkNotificationIcon(_redMarkCheck);
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.Arm:
                    foreach (Transform item in grid.transform)
                    {
                        // Arm range 1201 to 1299; the equipped item is recorded in slot 4.
                        if (item.GetComponent<Management_LowerItem>().m_lowerIndex >= 1201 &&
                            item.GetComponent<Management_LowerItem>().m_lowerIndex < 1300)
                        {
                            if (_inventoryVm.GetSponsorItem(_type, item.GetComponent<Management_LowerItem>().m_lowerIndex) == null)
                            {
                                if (DestroyLowerItem(item.GetComponent<Management_LowerItem>().m_lowerIndex) == true)
                                    continue;
                            }

                            item.gameObject.SetActive(true);
                            if (_inventoryVm.GetUseSponsorItemIndex(_type) == item.GetComponent<Management_LowerItem>().m_lowerIndex)
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Arm);
                                item.GetComponent<Management_LowerItem>().SetUseOn();
                                m_prevRightLowerIndex[4] = item.GetComponent<Management_LowerItem>();
                            }
                            else
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Arm);
                                item.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                            var _redMarkCheck = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, item.GetComponent<Management_LowerItem>().m_lowerIndex);
                            item.GetComponent<Management_LowerItem>().SetRedMarkNotificationIcon(_redMarkCheck);
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.PantsFront:
                    foreach (Transform item in grid.transform)
                    {
                        // PantsFront range 1301 to 1399; the equipped item is recorded in slot 5.
                        if (item.GetComponent<Management_LowerItem>().m_lowerIndex >= 1301 &&
                            item.GetComponent<Management_LowerItem>().m_lowerIndex < 1400)
                        {
                            if (_inventoryVm.GetSponsorItem(_type, item.GetComponent<Management_LowerItem>().m_lowerIndex) == null)
                            {
                                if (DestroyLowerItem(item.GetComponent<Management_LowerItem>().m_lowerIndex) == true)
                                    continue;
                            }

                            item.gameObject.SetActive(true);
                            if (_inventoryVm.GetUseSponsorItemIndex(_type) == item.GetComponent<Management_LowerItem>().m_lowerIndex)
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.PantsFront);
                                item.GetComponent<Management_LowerItem>().SetUseOn();
                                m_prevRightLowerIndex[5] = item.GetComponent<Management_LowerItem>();
                            }
                            else
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.PantsFront);
                                item.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                            var _redMarkCheck = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, item.GetComponent<Management_LowerItem>().m_lowerIndex);
                            item.GetComponent<Management_LowerItem>().SetRedMarkNotificationIcon(_redMarkCheck);
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.PantsBack:
                    foreach (Transform item in grid.transform)
                    {
                        // PantsBack range 1401 to 1499; the equipped item is recorded in slot 6.
                        if (item.GetComponent<Management_LowerItem>().m_lowerIndex >= 1401 &&
                            item.GetComponent<Management_LowerItem>().m_lowerIndex < 1500)
                        {
                            if (_inventoryVm.GetSponsorItem(_type, item.GetComponent<Management_LowerItem>().m_lowerIndex) == null)
                            {
                                if (DestroyLowerItem(item.GetComponent<Management_LowerItem>().m_lowerIndex) == true)
                                    continue;
                            }

                            item.gameObject.SetActive(true);
                            if (_inventoryVm.GetUseSponsorItemIndex(_type) == item.GetComponent<Management_LowerItem>().m_lowerIndex)
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.PantsBack);
                                item.GetComponent<Management_LowerItem>().SetUseOn();
                                m_prevRightLowerIndex[6] = item.GetComponent<Management_LowerItem>();
                            }
                            else
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.PantsBack);
                                item.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                            var _redMarkCheck = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, item.GetComponent<Management_LowerItem>().m_lowerIndex);
                            item.GetComponent<Management_LowerItem>().SetRedMarkNotificationIcon(_redMarkCheck);
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.Boat:
                    foreach (Transform item in grid.transform)
                    {
                        // Boat range 1501 to 1599; the equipped item is recorded in slot 7.
                        if (item.GetComponent<Management_LowerItem>().m_lowerIndex >= 1501 &&
                            item.GetComponent<Management_LowerItem>().m_lowerIndex < 1600)
                        {
                            if (_inventoryVm.GetSponsorItem(_type, item.GetComponent<Management_LowerItem>().m_lowerIndex) == null)
                            {
                                if (DestroyLowerItem(item.GetComponent<Management_LowerItem>().m_lowerIndex) == true)
                                    continue;
                            }

                            item.gameObject.SetActive(true);
                            if (_inventoryVm.GetUseSponsorItemIndex(_type) == item.GetComponent<Management_LowerItem>().m_lowerIndex)
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Boat);
                                item.GetComponent<Management_LowerItem>().SetUseOn();
                                m_prevRightLowerIndex[7] = item.GetComponent<Management_LowerItem>();
                            }
                            else
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Boat);
                                item.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                            var _redMarkCheck = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, item.GetComponent<Management_LowerItem>().m_lowerIndex);
                            item.GetComponent<Management_LowerItem>().SetRedMarkNotificationIcon(_redMarkCheck);
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                    }

                    break;
                case BF_Enum.eSponsorType.Uniform:
                    foreach (Transform item in grid.transform)
                    {
                        // Uniform range 1601 to 1699, a range Init_SponsorshipInfo does not count;
                        // the equipped item is recorded in slot 8.
                        if (item.GetComponent<Management_LowerItem>().m_lowerIndex >= 1601 &&
                            item.GetComponent<Management_LowerItem>().m_lowerIndex < 1700)
                        {
                            if (_inventoryVm.GetSponsorItem(_type, item.GetComponent<Management_LowerItem>().m_lowerIndex) == null)
                            {
                                if (DestroyLowerItem(item.GetComponent<Management_LowerItem>().m_lowerIndex) == true)
                                    continue;
                            }

                            item.gameObject.SetActive(true);
                            if (_inventoryVm.GetUseSponsorItemIndex(_type) == item.GetComponent<Management_LowerItem>().m_lowerIndex)
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Uniform);
                                item.GetComponent<Management_LowerItem>().SetUseOn();
                                m_prevRightLowerIndex[8] = item.GetComponent<Management_LowerItem>();
                            }
                            else
                            {
                                item.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Uniform);
                                item.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                            var _redMarkCheck = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, item.GetComponent<Management_LowerItem>().m_lowerIndex);
                            item.GetComponent<Management_LowerItem>().SetRedMarkNotificationIcon(_redMarkCheck);
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }
        
        public void SetMainCategoryRedMark()
        {
            // Element i of the returned array switches _mainCatergoryRedMarks[i], so the array
            // must have at least as many elements as there are dots.
            bool[] _redMarks = _inventoryVm.IsManagementSponsorRedMarkNotificationIcon();
            for (int i = 0; i < _mainCatergoryRedMarks.Length; ++i)
            {
                _mainCatergoryRedMarks[i].SetActive(_redMarks[i]);
            }
        }

        public void SetMiddleCategoryRedMark(BF_Enum.eSponsorType[] type)
        {
            // For each type i, collects the item indexes of its owned list and shows
            // _middleCatergoryRedMarks[i] if the inventory reports a visible dot among them. Dots
            // beyond type.Length are not touched, so after Face the third dot keeps its earlier
            // state while its button is hidden.
            for (int i = 0; i < type.Length; ++i)
            {
                var _items = _inventoryVm.GetSponsorItemList(type[i]);
                if (_items != null)
                {
                    var itemIndexs = _inventoryVm.GetSponsorItemList(type[i]);
                    var indexs = new int[itemIndexs.Count];
                    for (var n = 0; n < itemIndexs.Count; ++n)
                    {
                        indexs[n] = itemIndexs[n].itemIndex;
                    }
                    _middleCatergoryRedMarks[i].SetActive(_inventoryVm.IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, indexs));
                }
                else
                {
                    _mainCatergoryRedMarks[i].SetActive(false);
                }
            }
        }

        void SetMiddleAbilityText(BF_Enum.eSponsorType type)
        {
            // A record whose index is 0 is treated as nothing equipped for that type.
            tbl_sponsor tblSponsor = _inventoryVm.GetUseSponsorRecord(type);
            // Shows the equipped item's bonus in the middle panel, or hides the panel when nothing
            // is equipped. Nothing happens while m_isMiddleAbilityAniOn is set, text included.
            // Show replays even if the panel is already up, refreshing its text; Hide plays only
            // if the panel is up. Uniform never shows a bonus and only hides.
            switch (type)
            {
                case BF_Enum.eSponsorType.Cap:
                    if(tblSponsor.index != 0)
                    {
                        if (m_isMiddleAbilityAniOn == false)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = true;
                            m_middleAbilityAni.DORestartById("Show");
                            // luckyRateUp is a fraction shown as a percent: 0.25 gives +25%.
                            _abilityStatsText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LuckyFishChance_M") + " +" + tblSponsor.luckyRateUp * 100.0f + "%";
                        }
                    }
                    else
                    {
                        if (m_isMiddleAbilityAniOn == false && m_isMiddleAbilityAniState == true)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = false;
                            m_middleAbilityAni.DORestartById("Hide");
                            _abilityStatsText.text = string.Empty;
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.Sunglasses:
                    if (tblSponsor.index != 0)
                    {
                        if (m_isMiddleAbilityAniOn == false)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = true;
                            m_middleAbilityAni.DORestartById("Show");
                            // specialRateUp is a fraction in the same way: 0.25 gives +25%.
                            _abilityStatsText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SpecialFishChance_M") + " +" + tblSponsor.specialRateUp * 100.0f + "%";
                        }
                    }
                    else
                    {
                        if (m_isMiddleAbilityAniOn == false && m_isMiddleAbilityAniState == true)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = false;
                            m_middleAbilityAni.DORestartById("Hide");
                            _abilityStatsText.text = string.Empty;
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.Arm:
                    if (tblSponsor.index != 0)
                    {
                        if (m_isMiddleAbilityAniOn == false)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = true;
                            m_middleAbilityAni.DORestartById("Show");
                            // rangeIncrease is converted to the current length unit, rounded by
                            // RoundToSecond, and the unit name appended.
                            _abilityStatsText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " +" + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(tblSponsor.rangeIncrease, BB_GlobalData.curUnitLength)) + BB_GlobalData.curUnitLength.ToString();
                        }
                    }
                    else
                    {
                        if (m_isMiddleAbilityAniOn == false && m_isMiddleAbilityAniState == true)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = false;
                            m_middleAbilityAni.DORestartById("Hide");
                            _abilityStatsText.text = string.Empty;
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.TShirtFront:
                    if (tblSponsor.index != 0)
                    {
                        if (m_isMiddleAbilityAniOn == false)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = true;
                            m_middleAbilityAni.DORestartById("Show");
                            // attackIncrease is a flat number: 3 gives +3.
                            _abilityStatsText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Attack_M") + " +" + tblSponsor.attackIncrease;
                        }
                    }
                    else
                    {
                        if (m_isMiddleAbilityAniOn == false && m_isMiddleAbilityAniState == true)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = false;
                            m_middleAbilityAni.DORestartById("Hide");
                            _abilityStatsText.text = string.Empty;
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.TShirtBack:
                    if (tblSponsor.index != 0)
                    {
                        if (m_isMiddleAbilityAniOn == false)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = true;
                            m_middleAbilityAni.DORestartById("Show");
                            // expUp is a fraction: 0.25 gives XP +25%.
                            _abilityStatsText.text = "XP +" + tblSponsor.expUp * 100.0f + "%";
                        }
                    }
                    else
                    {
                        if (m_isMiddleAbilityAniOn == false && m_isMiddleAbilityAniState == true)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = false;
                            m_middleAbilityAni.DORestartById("Hide");
                            _abilityStatsText.text = string.Empty;
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.PantsFront:
                    if (tblSponsor.index != 0)
                    {
                        if (m_isMiddleAbilityAniOn == false)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = true;
                            m_middleAbilityAni.DORestartById("Show");
                            // goldIncrease is shown as a flat number without a percent sign;
                            // PantsBack uses the same label below.
                            _abilityStatsText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " +" + tblSponsor.goldIncrease;
                        }
                    }
                    else
                    {
                        if (m_isMiddleAbilityAniOn == false && m_isMiddleAbilityAniState == true)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = false;
                            m_middleAbilityAni.DORestartById("Hide");
                            _abilityStatsText.text = string.Empty;
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.PantsBack:
                    if (tblSponsor.index != 0)
                    {
                        if (m_isMiddleAbilityAniOn == false)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = true;
                            m_middleAbilityAni.DORestartById("Show");
                            _abilityStatsText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " +" + tblSponsor.goldIncrease;
                        }
                    }
                    else
                    {
                        if (m_isMiddleAbilityAniOn == false && m_isMiddleAbilityAniState == true)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = false;
                            m_middleAbilityAni.DORestartById("Hide");
                            _abilityStatsText.text = string.Empty;
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.Boat:
                    if (tblSponsor.index != 0)
                    {
                        if (m_isMiddleAbilityAniOn == false)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = true;
                            m_middleAbilityAni.DORestartById("Show");
                            // escapeRateDown is scaled by 0.01: 500 gives +5%.
                            _abilityStatsText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_BlockFishEscape_M") + " +" + tblSponsor.escapeRateDown * 0.01f + "%";
                        }
                    }
                    else
                    {
                        if (m_isMiddleAbilityAniOn == false && m_isMiddleAbilityAniState == true)
                        {
                            m_isMiddleAbilityAniOn = true;
                            m_isMiddleAbilityAniState = false;
                            m_middleAbilityAni.DORestartById("Hide");
                            _abilityStatsText.text = string.Empty;
                        }
                    }
                    break;
                case BF_Enum.eSponsorType.Uniform:
                    // Uniform has no bonus text, so selecting it only hides a panel that is
                    // showing.
                    if (m_isMiddleAbilityAniOn == false && m_isMiddleAbilityAniState == true)
                    {
                        m_isMiddleAbilityAniOn = true;
                        m_isMiddleAbilityAniState = false;
                        m_middleAbilityAni.DORestartById("Hide");
                        _abilityStatsText.text = string.Empty;
                    }
                    break;
            }
        }

        //삭제 할 하위 장비 있는지 체크
        bool DestroyLowerItem(int _index)
        {
            // Returns true only when a slot with that index name was found and queued for
            // destruction; false lets ShowLowerCategory go on and show the child.
            if (RectTransforms["Management_Right_Lower_Gird"].Find(string.Format("Management_Right_Lower_image_slot{0}", _index)) != null)
            {
                Destroy(RectTransforms["Management_Right_Lower_Gird"].Find(string.Format("Management_Right_Lower_image_slot{0}", _index)).gameObject);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds or refreshes one badge slot per owned badge whose index is 1 to 99, named
        /// Management_Have_badge_slot{index}; other indexes are skipped. Each slot gets its icon,
        /// its index, the equipped-selection check and its red dot.
        /// </summary>
        void SetBadge_List()
        {
            var _itemBadgeList = _inventoryVm.GetItemBadgeList();

            // An empty badge list leaves the grid as it is.
            if(_itemBadgeList.Count != 0)
            {
                foreach (var item in _itemBadgeList)
                {
                    if(item.itemIndex >= 1 && item.itemIndex < 100)
                    {
                        // A slot with this name is created only once; later calls reuse it, so the
                        // grid does not grow on repeated spawns.
                        if (RectTransforms["Management_Badge_Content_Grid"].Find(string.Format("Management_Have_badge_slot{0}", item.itemIndex)) == null)
                        {
                            //하위 오브젝트 생성
                            GameObject _badgePrefab = CreateChild(RectTransforms["Management_Badge_Content_Grid"].gameObject, m_badgePrefab);
                            _badgePrefab.SetActive(true);
                            _badgePrefab.name = string.Format("Management_Have_badge_slot{0}", item.itemIndex);
                            _badgePrefab.transform.Find("Management_Badge_icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", item.itemIndex));

                            _badgePrefab.GetComponent<Management_BadgeItem>().SetInfo(item.itemIndex);
                            CheckUseBadgeItem(_badgePrefab, item.itemIndex);
                            SetBadgeRedMark(_badgePrefab, item.itemIndex);
                        }
                        else
                        {
                            var _tempBadge = RectTransforms["Management_Badge_Content_Grid"].Find(string.Format("Management_Have_badge_slot{0}", item.itemIndex)).gameObject;
                            _tempBadge.transform.Find("Management_Badge_icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", item.itemIndex));

                            _tempBadge.GetComponent<Management_BadgeItem>().SetInfo(item.itemIndex);
                            CheckUseBadgeItem(_tempBadge, item.itemIndex);
                            SetBadgeRedMark(_tempBadge, item.itemIndex);
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// The player-info badge dot is refreshed too, so building the badge list refreshes it once
        /// per badge.
        /// </summary>
        public void SetBadgeRedMark(GameObject obj, int index)
        {
            var _redMarkCheck = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, index);
            obj.GetComponent<Management_BadgeItem>().SetRedMarkNotificationIcon(_redMarkCheck);

            SetPlayerInfoRedMark();
        }

        public void SetPlayerInfoRedMark()
        {
            var _redMarkCheck = _inventoryVm.IsManagementBadgeRedMarkNotificationIcon();
            _badgeRedMark.SetActive(_redMarkCheck);
        }

        //장착중인 배지 체크
        void CheckUseBadgeItem(GameObject _obj, int _index)
        {
            // Only the equipped badge's slot gets ButtonBadgeItemSelect; the other slots are left
            // as they are.
            if (_inventoryVm.BadgeIndex.Value == _index)
            {
                _obj.GetComponent<Management_BadgeItem>().ButtonBadgeItemSelect();
            }
            else
            {

            }
        }

        /// <summary>
        /// Works as a toggle. Tapping the equipped index stores 0 (nothing) and reverts the model;
        /// any other index is stored and applied. Boat goes to Boat.ChangeSponsor and reverts with
        /// 1500, Uniform goes to ChangeUniform and reverts with 0, and the rest go to the player's
        /// ChangeSponsor with the type. Example: cap 805 equipped and 805 tapped, so the cap
        /// becomes 0 and the player's cap model is reset.
        /// </summary>
        void ChangeUsingSponsor_Item(BF_Enum.eSponsorType sponsorType, int _index)
        {
            var _useIndex = _inventoryVm.GetUseSponsorItemIndex(sponsorType);

            if (_useIndex == _index)
            {
                _inventoryVm.SetUseSponsorItem(sponsorType, 0);
                if (sponsorType == BF_Enum.eSponsorType.Boat)
                {
                    var _boat = InGameSceneController.Ioc.GetInstance<Boat>();
                    _boat.ChangeSponsor(1500);
                }
                else if(sponsorType == BF_Enum.eSponsorType.Uniform)
                {
                    _playerVc.ChangeUniform(0);
                }
                else
                {
                    _playerVc.ChangeSponsor(sponsorType, 0);
                }
                                    
            }
            else
            {
                _inventoryVm.SetUseSponsorItem(sponsorType, _index);
                if (sponsorType == BF_Enum.eSponsorType.Boat)
                {
                    var _boat = InGameSceneController.Ioc.GetInstance<Boat>();
                    _boat.ChangeSponsor(_index);
                }
                else if(sponsorType == BF_Enum.eSponsorType.Uniform)
                {
                    _playerVc.ChangeUniform(_index);
                }
                else
                {
                    _playerVc.ChangeSponsor(sponsorType, _index);
                }
            }
            
            // Local player data is saved after every change, equip or unequip.
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        /// <summary>
        /// Keeps one count-up running: a running one is stopped and a new one started, and the new
        /// one continues from the current m_currentTotalStats toward the latest total.
        /// </summary>
        void SetTotalStats()
        {
            RectTransforms["Management_Total_Stats"].gameObject.SetActive(true);
            //현재 총 스텟에서 플러스랑 마이너스 한만큼 증가되는 에니매이션 적용
            if (isCorutineActive)
            {
                StopCoroutine(coTotalstats);
                coTotalstats = ShowTotalStats();
                StartCoroutine(coTotalstats);
            }
            else
            {
                coTotalstats = ShowTotalStats();
                StartCoroutine(coTotalstats);
            }
        }

        /// <summary>
        /// Reads the target once at start, then moves m_currentTotalStats one step toward it every
        /// 0.01 seconds, at most one step per frame, updating the label each step and ending when
        /// it is reached. Example: from 120 to 125 takes five steps.
        /// </summary>
        IEnumerator ShowTotalStats()
        {
            isCorutineActive = true;
            int changeTotalstats = _playerVm.GetTotalStatus();
            while(true)
            {
                if (m_currentTotalStats < changeTotalstats)
                {
                    ++m_currentTotalStats;
                    Labels["Management_Total_Stats_Detail_Text"].text = m_currentTotalStats.ToString();
                    if(m_currentTotalStats == changeTotalstats)
                    {
                        m_currentTotalStats = changeTotalstats;
                        isCorutineActive = false;
                        yield break;
                    }
                }
                else if(m_currentTotalStats > changeTotalstats)
                {
                    --m_currentTotalStats;
                    Labels["Management_Total_Stats_Detail_Text"].text = m_currentTotalStats.ToString();
                    if (m_currentTotalStats == changeTotalstats)
                    {
                        m_currentTotalStats = changeTotalstats;
                        isCorutineActive = false;
                        yield break;
                    }
                }
            yield return new WaitForSeconds(0.01f);
            }
        }
    }
}
