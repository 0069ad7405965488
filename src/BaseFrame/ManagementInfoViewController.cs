/*
 * Builds the management info panel. On each enable it pulls the inventory, player and management
 * view models from BF_App.Ioc and fills three sections: the equipped badge and a list of owned
 * badges, the player's level, XP and derived stats, and sponsor-item collection counts grouped by
 * how each item is gained. Button handlers open and close a sliding user-detail view, pass the
 * computed SponsorInfoCount to BF_PopupManager for the my-info and sponsor popups, and equip the
 * badge picked in the list. The open and close handlers share _isUserDetailPopupOn, which only
 * UserDetailAni_Finish sets back to false. The four Action<bool> callbacks must be assigned by an
 * owner before those buttons are pressed. A badge pick goes through BadgeItemClickEvent, which
 * stores _currentBadgeIndex for ButtonBadgeUseClick.
 */
using System;
using System.Collections.Generic;
using SYSAFEN;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    /// <summary>
    /// Every serialized reference below is dereferenced with no null check somewhere in this class,
    /// so each one must be assigned in the scene or prefab, or the matching handler or init step
    /// throws.
    /// </summary>
    public class ManagementInfoViewController : MonoBehaviour
    {
        /// <summary>
        /// Holds the tweens that the detail handlers restart by id, "SlideIn" on open and
        /// "SlideOut" on close.
        /// </summary>
        [SerializeField] private DOTweenAnimation _userDetailViewAni;
        /// <summary>
        /// Its alpha goes to 0 while a management popup is open and back to 1 in
        /// CallbackOnDetailViewPopup and on every enable. Hiding by alpha keeps the GameObject
        /// active, so OnEnable and its full re-initialisation do not run again when a popup closes.
        /// </summary>
        [SerializeField] private CanvasGroup _canvas;
        /// <summary>
        /// Shown only while the detail view is open. OnEnable hides it again, so the panel always
        /// reappears collapsed.
        /// </summary>
        [SerializeField] private GameObject _userDetailScrolView;
        /// <summary>
        /// Open and close buttons are shown one at a time; each handler and
        /// CallbackOnDetailViewPopup flips which one is visible.
        /// </summary>
        [SerializeField] private Button _userDetailViewBtn;
        [SerializeField] private Button _userDetailClsoseBtn;
        /// <summary>
        /// Turned on with the detail view and off when it closes.
        /// </summary>
        [SerializeField] private Image _blindImg;

        [Header("Badge")] 
        [SerializeField] private RawImage _badgeTextuer;
        /// <summary>
        /// Its Image colour and Button.interactable are switched together: dimmed (alpha 130/255)
        /// and not clickable when the shown badge is already equipped, full alpha and clickable
        /// otherwise.
        /// </summary>
        [SerializeField] private GameObject _badgeBtnObj;
        [SerializeField] private Button _badgeUseBtn;
        [SerializeField] private Text _badgeTitleText;
        [SerializeField] private Text _badgeDetailText;
        [SerializeField] private Text _badgeUseText;
        /// <summary>
        /// Instantiated once under _badgeContent for each owned badge with index 1 to 99. It must
        /// carry a ManagementBadgeViewController, because SetBadgeItem, CheckUseBadgeItem and
        /// SetBadgeRedMark call GetComponent for it and use the result directly.
        /// </summary>
        [SerializeField] private GameObject _badgePrefeb;
        [SerializeField] private RectTransform _badgeContent;
        /// <summary>
        /// Overall badge notification marker, toggled by SetPlayerInfoRedMark.
        /// </summary>
        [SerializeField] private GameObject _badgeRedmark;
        
        [Header("Myinfo")]
        [SerializeField] private Text _lvText;
        [SerializeField] private Text _xpText;
        [SerializeField] private Text _atkText;
        [SerializeField] private Text _rrsText;
        [SerializeField] private Text _lineText;
        [SerializeField] private Text _spdText;
        [SerializeField] private Button _infoMoreViewBtn;

        [Header("SponsorCount")]
        [SerializeField] private Text _sponsorAllCnt;
        /// <summary>
        /// Spots 1 to 4 are the four gain-location bands, and their names come from WorldMap keys.
        /// Spot 5 is gain type 3 and spot 6 is gain type 4, and these two have count texts only.
        /// </summary>
        [SerializeField] private Text _spot1Name;
        [SerializeField] private Text _spot1Cnt;
        [SerializeField] private Text _spot2Name;
        [SerializeField] private Text _spot2Cnt;
        [SerializeField] private Text _spot3Name;
        [SerializeField] private Text _spot3Cnt;
        [SerializeField] private Text _spot4Name;
        [SerializeField] private Text _spot4Cnt;
        [SerializeField] private Text _spot5Cnt;
        [SerializeField] private Text _spot6Cnt;
        [SerializeField] private Button _sponsorViewBtn;

        /// <summary>
        /// Exposes the counts computed by the latest InitSponsorCount, which runs on each enable.
        /// </summary>
        public SponsorInfoCount SponsorInfoCnt => _sponsorInfoCnt;
        
        /// <summary>
        /// All four callbacks are invoked directly, without null checks, by ButtonDetailOnPopup
        /// (false) and ButtonDetailOffPopup (true). An unassigned callback throws
        /// NullReferenceException before the view state is updated.
        /// </summary>
        public Action<bool> mainCategoryObjCallback;
        public Action<bool> middleCategoryObjCallback;
        public Action<bool> totalStatsCallback;
        public Action<bool> playerTouchObjCallback;
        
        /// <summary>
        /// Rewritten field by field in InitSponsorCount and passed to both management popups.
        /// </summary>
        private SponsorInfoCount _sponsorInfoCnt;
        private InventoryViewModel _inventoryVm;
        private PlayerViewModel _playerVm;
        private ManagementViewModel _managementVm;
        
        /// <summary>
        /// Acts as a gate for both detail handlers: each runs only while this is false and sets it
        /// to true. UserDetailAni_Finish is the only place that sets it back to false, so taps in
        /// between are ignored.
        /// </summary>
        private bool _isUserDetailPopupOn;
        /// <summary>
        /// Badge index last picked in the list. InitBadgeInfo does not set it, so it keeps its old
        /// value until BadgeItemClickEvent runs again.
        /// </summary>
        private int _currentBadgeIndex;
        private Vector3 _backupUserDetailPopupPosition;

        /// <summary>
        /// Listeners are added here and not in OnEnable because Awake runs once per instance.
        /// Re-enabling the panel therefore does not stack duplicate handlers on the buttons.
        /// </summary>
        private void Awake()
        {
            _userDetailViewBtn.onClick.AddListener(ButtonDetailOnPopup);
            _userDetailClsoseBtn.onClick.AddListener(ButtonDetailOffPopup);
            _infoMoreViewBtn.onClick.AddListener(ButtonOnMyInfoPopup);
            _sponsorViewBtn.onClick.AddListener(ButtonOnSponsorInfoPopup);
            _badgeUseBtn.onClick.AddListener(ButtonBadgeUseClick);
        }

        /// <summary>
        /// Runs on every activation. It resets the panel to its collapsed layout and rebuilds all
        /// three sections from the current view model state.
        /// </summary>
        private void OnEnable()
        {
            // The view models are resolved before the Init calls below, because every one of them
            // reads through these fields.
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            _managementVm = BF_App.Ioc.GetInstance<ManagementViewModel>();

            // Resets the view state on enable: the detail view is hidden, the group is fully
            // visible, and the open button is shown instead of close. _isUserDetailPopupOn is not
            // reset here.
            _userDetailScrolView.SetActive(false);
            _canvas.alpha = 1f;
            // The panel's local position is forced to y = -1013 on each enable. This is the
            // resting place the slide tweens start from.
            gameObject.transform.localPosition = new Vector3(0, -1013, 0);
            
            _userDetailViewBtn.gameObject.SetActive(true);
            _userDetailClsoseBtn.gameObject.SetActive(false);
            
            // Badge info runs first. Its SetBadgeItem step also refreshes the red marks, and
            // InitSponsorCount then fills _sponsorInfoCnt before any popup button can pass it on.
            InitBadgeInfo();
            InitMyInfo();
            InitSponsorCount();
        }

        /// <summary>
        /// Opens the detail view. The sequence is: the flag is false, so the handler runs, sets the
        /// flag to true and restarts "SlideIn". A second tap on either button is ignored until
        /// UserDetailAni_Finish clears the flag.
        /// </summary>
        public void ButtonDetailOnPopup()
        {
            if (_isUserDetailPopupOn == false)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
                // Passes false to the owner so the main and middle category objects, the total
                // stats and player touch can be hidden or disabled while the detail view covers
                // them. What each callback does is up to its subscriber.
                mainCategoryObjCallback(false);
                middleCategoryObjCallback(false);

                // The flag is set before the visibility lines, which read it. With it now true,
                // the scroll view and close button appear and the open button hides.
                _isUserDetailPopupOn = true;
                
                _blindImg.gameObject.SetActive(true);
                _userDetailScrolView.SetActive(_isUserDetailPopupOn);
                _userDetailViewBtn.gameObject.SetActive(!_isUserDetailPopupOn);
                _userDetailClsoseBtn.gameObject.SetActive(_isUserDetailPopupOn);
                totalStatsCallback(false);
                
                _userDetailViewAni.DORestartById("SlideIn");
                
                // Hands ButtonDetailOffPopup to UiNavigation's RegisterBackEvent while the view is
                // open. The close handler passes the same method to UnregisterBackEvent.
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonDetailOffPopup);
                // Stats are recomputed so the detail view shows current values each time it opens.
                InitMyInfo();
                
                playerTouchObjCallback(false);
            }
        }
        
        /// <summary>
        /// Closes the detail view. Like the open handler, it runs only while the flag is false and
        /// then sets it to true, so it also waits for UserDetailAni_Finish before either button
        /// responds again.
        /// </summary>
        public void ButtonDetailOffPopup()
        {
            if (_isUserDetailPopupOn == false)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
                mainCategoryObjCallback(true);
                middleCategoryObjCallback(true);
                
                // The visibility lines use the negation of the now-true flag. The scroll view and
                // close button are hidden at once, and the open button is shown while "SlideOut"
                // plays.
                _isUserDetailPopupOn = true;
                
                _blindImg.gameObject.SetActive(false);
                _userDetailScrolView.SetActive(!_isUserDetailPopupOn);
                _userDetailViewBtn.gameObject.SetActive(_isUserDetailPopupOn);
                _userDetailClsoseBtn.gameObject.SetActive(!_isUserDetailPopupOn);
                totalStatsCallback(true);

                _userDetailViewAni.DORestartById("SlideOut");
                
                // Removes the back handler registered on open, so a later back action no longer
                // reaches this method.
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonDetailOffPopup);
                InitMyInfo();
                
                playerTouchObjCallback(true);
            }
        }

        /// <summary>
        /// Opens the my-info popup with the sponsor counts from the latest enable.
        /// CallbackOnDetailViewPopup is passed so BF_PopupManager can restore this panel when it
        /// invokes it.
        /// </summary>
        public void ButtonOnMyInfoPopup()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ManagementOpen(ePopupManagementType.Myinfo, _sponsorInfoCnt, CallbackOnDetailViewPopup);
            // Hides this panel by alpha only. It stays active and keeps its state, and becomes
            // visible again when CallbackOnDetailViewPopup runs.
            _canvas.alpha = 0;
        }
        
        /// <summary>
        /// Same flow as ButtonOnMyInfoPopup, but opens the sponsor popup type with the same
        /// SponsorInfoCount.
        /// </summary>
        public void ButtonOnSponsorInfoPopup()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ManagementOpen(ePopupManagementType.Sponsor, _sponsorInfoCnt, CallbackOnDetailViewPopup);
            _canvas.alpha = 0;
        }
        
        /// <summary>
        /// Equips _currentBadgeIndex. The button is only clickable after BadgeItemClickEvent has
        /// picked a badge that differs from the equipped one, because InitBadgeInfo and the
        /// equipped case both leave it disabled.
        /// </summary>
        public void ButtonBadgeUseClick()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Management", 0f);
            // The texture below is loaded from BadgeIndex after this call, so it shows whatever
            // index the view model holds once SetUseBadge returns.
            _inventoryVm.SetUseBadge(_currentBadgeIndex);

            _badgeTextuer.texture = 
                Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon",
                    _inventoryVm.BadgeIndex.Value));
            // The badge just equipped is now the shown badge, so the use button switches to its
            // dimmed, non-interactable state, the same look InitBadgeInfo uses.
            _badgeBtnObj.GetComponent<Image>().color = new Color(40f / 255f, 143f / 255f, 229f / 255f, 130f / 255f);
            _badgeBtnObj.GetComponent<Button>().interactable = false;
            _badgeUseText.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 130 / 255f);
            
            // Stats are recomputed from the inventory after the equip, so the info texts match the
            // new state.
            InitMyInfo();
        }

        /// <summary>
        /// Invoked through the popup calls above. It makes the group visible again and shows the
        /// close button rather than the open one, whatever _isUserDetailPopupOn holds.
        /// </summary>
        private void CallbackOnDetailViewPopup()
        {
            _canvas.alpha = 1;
            _userDetailViewBtn.gameObject.SetActive(false);
            _userDetailClsoseBtn.gameObject.SetActive(true);
        }
        
        /// <summary>
        /// Shows the equipped badge from BadgeIndex and then rebuilds the badge list. The use
        /// button always ends disabled here, because the shown badge is the one already in use.
        /// </summary>
        private void InitBadgeInfo()
        {
            int badgeIndex = _inventoryVm.BadgeIndex.Value;
            
            // Index 0 is treated as no badge equipped: the badge-0 icon path is loaded, both texts
            // are cleared, and no table lookup is made.
            if (badgeIndex == 0)
            {
                _badgeTextuer.texture = 
                    Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", 0));
                _badgeTitleText.text = string.Empty;
                _badgeDetailText.text = string.Empty;
                _badgeBtnObj.GetComponent<Image>().color = new Color(40f / 255f, 143f / 255f, 229f / 255f, 130f / 255f);
                _badgeBtnObj.GetComponent<Button>().interactable = false;
                _badgeUseText.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 130 / 255f);
            }
            else
            {
                // The icon path is built by inserting the index into the fixed format. For
                // example, index 3 gives ".../SYSAFEN_mag_badge3_icon".
                _badgeTextuer.texture = 
                    Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon",badgeIndex));
                // The table row supplies the stat fields tested below, and the title comes from
                // the localization key "tbl_badge_name_" plus the index.
                var tblBadge = BF_Singleton<BF_Table>.Instance.GetTblBadge(badgeIndex);
                _badgeTitleText.text = BF_Singleton<BF_Localization>.Instance.GetTextTblBadge($"tbl_badge_name_{badgeIndex}");
                
                // Disabled look for the use button: the equipped badge cannot be equipped again.
                _badgeBtnObj.GetComponent<Image>().color = new Color(40f / 255f, 143f / 255f, 229f / 255f, 130f / 255f);
                _badgeBtnObj.GetComponent<Button>().interactable = false;
                _badgeUseText.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 130 / 255f);
            
                // Each non-zero stat overwrites _badgeDetailText, so only the last non-zero one in
                // the order gold, attack, speed, reel speed, line length is shown. If every stat
                // is zero, the text keeps its previous content. Fractions are multiplied by 100
                // for the percentage; for example, goldUp 0.25 shows " + 25%".
                if (tblBadge.goldUp != 0)
                {
                    _badgeDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") +
                                                " + " + (tblBadge.goldUp * 100) + "%";
                }
                // Attack is appended as stored, with no unit or scaling.
                if (tblBadge.attackIncrease != 0)
                {
                    _badgeDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") +
                                                 " + " + tblBadge.attackIncrease;
                }
                if (tblBadge.speedUp != 0)
                {
                    _badgeDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M") +
                                                 " + " + (tblBadge.speedUp * 100) + "%";
                }
                if (tblBadge.chaDexIncrease != 0)
                {
                    // Here chaDexIncrease is printed as stored, with "%" appended and no scaling
                    // by 100. BadgeItemClickEvent multiplies the same field by 100.
                    _badgeDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M") +
                                                " + " + tblBadge.chaDexIncrease + "%";
                }
                if (tblBadge.lineLength != 0)
                {
                    // Here lineLength is printed as stored with "m" appended. BadgeItemClickEvent
                    // converts it to the current length unit instead.
                    _badgeDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") +
                                                " + " + tblBadge.lineLength + "m";
                }
            }
            // The list is rebuilt after the equipped badge is known, so CheckUseBadgeItem can mark
            // it in the new entries.
            SetBadgeItem();
        }

        /// <summary>
        /// Fills the level, XP and stat texts. The attack, reel speed, line length and speed values
        /// all come from ManagementViewModel using the inventory, and for some also the player view
        /// model.
        /// </summary>
        private void InitMyInfo()
        {
            _lvText.text = _playerVm.Level.Value.ToString();
            int curExp = _playerVm.Exp.Value;
            // The XP cap is exp_total from the user table row for the current level. For example,
            // level 5 with Exp 120 and exp_total 300 shows "120/300".
            int maxExp = BF_Singleton<BF_Table>.Instance.GetTblUser(_playerVm.Level.Value).exp_total;
            _xpText.text = string.Format("{0}/{1}", curExp.ToString(), maxExp.ToString());
            
            // GetAttackDamage already returns a string and is shown unchanged. Reel speed and
            // speed are wrapped as "+{value}%".
            _atkText.text = _managementVm.GetAttackDamage(_inventoryVm, _playerVm);
            _rrsText.text = string.Format("+{0}%", _managementVm.GetReelSpeed(_inventoryVm, _playerVm));
            // The line length is converted to BB_GlobalData.curUnitLength, passed through
            // BF_Util.RoundToSecond, and followed by that unit's enum name.
            _lineText.text = string.Format("{0}{1}", BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(_managementVm.GetLineLength(_inventoryVm),BB_GlobalData.curUnitLength)), BB_GlobalData.curUnitLength.ToString());
            _spdText.text = string.Format("+{0}%", _managementVm.GetSpeed(_inventoryVm));
        }

        /// <summary>
        /// Counts, for each gain group, how many sponsor table entries exist and how many of them
        /// the player owns. It stores the counts in _sponsorInfoCnt and writes the spot labels.
        /// Eight key ranges of width 100 map to eight owned-item lists, and every range applies the
        /// same seven group tests.
        /// </summary>
        private void InitSponsorCount()
        {
            // Enumerated as key/value pairs. The key is the sponsor item index, matched against
            // ItemInfo.itemIndex in the owned lists.
            var tblSponsor = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
            
            // One owned list per sponsor slot type. Each one is searched with Find only for keys
            // in its own range.
            List<ItemInfo> capList = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.Cap);
            List<ItemInfo> sunglassList = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.Sunglasses);
            List<ItemInfo> tShirtFrontList = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.TShirtFront);
            List<ItemInfo> tShirtBackList = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.TShirtBack);
            List<ItemInfo> armList = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.Arm);
            List<ItemInfo> pantsFrontList = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.PantsFront);
            List<ItemInfo> pantsBackList = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.PantsBack);
            List<ItemInfo> boatList = _inventoryVm.GetSponsorItemList(BF_Enum.eSponsorType.Boat);
            
            // The first seven are table totals per group, and the have* counters count the owned
            // subset. allCnt gets its value only after the loop.
            int World1LowerCnt = 0;
            int World2LowerCnt = 0;
            int World3LowerCnt = 0;
            int World4LowerCnt = 0;
            int RewardLowerCnt = 0;
            int CashLowerCnt = 0;
            int RulletteLowerCnt = 0;
            int allCnt;
            int haveWorld1LowerCnt = 0;
            int haveWorld2LowerCnt = 0;
            int haveWorld3LowerCnt = 0;
            int haveWorld4LowerCnt = 0;
            int haveRewardLowerCnt = 0;
            int haveCashLowerCnt = 0;
            int haveRulletLowerCnt = 0;
            int haveAllLowerCnt = 0;
            
            // Each entry lands in at most one group: the key ranges do not overlap, the location
            // bands do not overlap, and an entry has one gainwayType.
            foreach (var sponItem in tblSponsor)
            {
                // Bounds are exclusive on both ends, so keys 801 to 899 are caps. Keys that are
                // exact multiples of 100 from 800 to 1600 fall in no block and are never counted.
                if (sponItem.Key > 800 && sponItem.Key < 900)
                {
                    // Gain types 1, 2 and 5 are split by gainLocationIndex into four bands of
                    // width 10000, starting at 10000. An entry of these types outside 10000 to
                    // 49999 joins no group.
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        // Example: key 805 with gainwayType 2 and gainLocationIndex 12010 adds 1
                        // to World1LowerCnt. If capList contains itemIndex 805, it also adds 1 to
                        // haveWorld1LowerCnt and haveAllLowerCnt.
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            // Ownership means at least one item in the slot list has this
                            // itemIndex. Find returning null means the item is not owned.
                            if (capList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld1LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            // The total is incremented whether or not the item is owned, so have
                            // <= total holds for every group.
                            World1LowerCnt++;
                        }
                    }

                    // Second band, 20000 to 29999. The same gain-type test is repeated for each
                    // band.
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (capList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld2LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World2LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (capList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld3LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World3LowerCnt++;
                        }
                    }
                    
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (capList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld4LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World4LowerCnt++;
                        }
                    }

                    // Gain types 3, 4 and 6 are grouped without looking at gainLocationIndex.
                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (capList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRewardLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RewardLowerCnt++;
                    }

                    // Gain type 4 is shown on spot 6.
                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (capList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveCashLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        CashLowerCnt++;
                    }

                    // Gain type 6 goes only into the roulette counters, _sponsorInfoCnt and the
                    // overall totals. No spot label here displays it.
                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (capList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRulletLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RulletteLowerCnt++;
                    }
                }
                
                // Sunglasses: keys 901 to 999, checked against sunglassList. For example, key 905
                // with gainwayType 2 at location 23010 counts toward spot 2.
                if (sponItem.Key > 900 && sponItem.Key < 1000)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (sunglassList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld1LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World1LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (sunglassList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld2LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World2LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (sunglassList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld3LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World3LowerCnt++;
                        }
                    }
                    
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (sunglassList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld4LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World4LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (sunglassList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRewardLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RewardLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (sunglassList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveCashLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        CashLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (sunglassList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRulletLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RulletteLowerCnt++;
                    }
                }

                // Front T-shirt: keys 1001 to 1099, checked against tShirtFrontList.
                if (sponItem.Key > 1000 && sponItem.Key < 1100)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (tShirtFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld1LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World1LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (tShirtFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld2LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World2LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (tShirtFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld3LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World3LowerCnt++;
                        }
                    }
                    
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (tShirtFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld4LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World4LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (tShirtFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRewardLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RewardLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (tShirtFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveCashLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        CashLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (tShirtFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRulletLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RulletteLowerCnt++;
                    }
                }

                // Back T-shirt: keys 1101 to 1199, checked against tShirtBackList.
                if (sponItem.Key > 1100 && sponItem.Key < 1200)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (tShirtBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld1LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World1LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (tShirtBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld2LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World2LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (tShirtBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld3LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World3LowerCnt++;
                        }
                    }
                    
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (tShirtBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld4LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World4LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (tShirtBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRewardLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RewardLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (tShirtBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveCashLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        CashLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (tShirtBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRulletLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RulletteLowerCnt++;
                    }
                }

                // Arm: keys 1201 to 1299, checked against armList.
                if (sponItem.Key > 1200 && sponItem.Key < 1300)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (armList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld1LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World1LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (armList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld2LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World2LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (armList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld3LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World3LowerCnt++;
                        }
                    }
                    
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (armList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld4LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World4LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (armList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRewardLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RewardLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (armList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveCashLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        CashLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (armList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRulletLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RulletteLowerCnt++;
                    }
                }

                // Front pants: keys 1301 to 1399, checked against pantsFrontList.
                if (sponItem.Key > 1300 && sponItem.Key < 1400)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (pantsFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld1LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World1LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (pantsFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld2LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World2LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (pantsFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld3LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World3LowerCnt++;
                        }
                    }
                    
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (pantsFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld4LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World4LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (pantsFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRewardLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RewardLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (pantsFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveCashLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        CashLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (pantsFrontList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRulletLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RulletteLowerCnt++;
                    }
                }

                // Back pants: keys 1401 to 1499, checked against pantsBackList.
                if (sponItem.Key > 1400 && sponItem.Key < 1500)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (pantsBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld1LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World1LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (pantsBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld2LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World2LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (pantsBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld3LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World3LowerCnt++;
                        }
                    }
                    
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (pantsBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld4LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World4LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (pantsBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRewardLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RewardLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (pantsBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveCashLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        CashLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (pantsBackList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRulletLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RulletteLowerCnt++;
                    }
                }

                // Boat: keys 1501 to 1599, checked against boatList.
                if (sponItem.Key > 1500 && sponItem.Key < 1600)
                {
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 10000 && sponItem.Value.gainLocationIndex < 20000)
                        {
                            if (boatList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld1LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World1LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 20000 && sponItem.Value.gainLocationIndex < 30000)
                        {
                            if (boatList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld2LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World2LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 30000 && sponItem.Value.gainLocationIndex < 40000)
                        {
                            if (boatList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld3LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World3LowerCnt++;
                        }
                    }
                    
                    if (sponItem.Value.gainwayType == 1 || sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)
                    {
                        if (sponItem.Value.gainLocationIndex >= 40000 && sponItem.Value.gainLocationIndex < 50000)
                        {
                            if (boatList.Find(x => x.itemIndex == sponItem.Key) != null)
                            {
                                haveWorld4LowerCnt++;
                                haveAllLowerCnt++;
                            }
                        
                            World4LowerCnt++;
                        }
                    }

                    if (sponItem.Value.gainwayType == 3)
                    {
                        if (boatList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRewardLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RewardLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 4)
                    {
                        if (boatList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveCashLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        CashLowerCnt++;
                    }

                    if (sponItem.Value.gainwayType == 6)
                    {
                        if (boatList.Find(x => x.itemIndex == sponItem.Key) != null)
                        {
                            haveRulletLowerCnt++;
                            haveAllLowerCnt++;
                        }
                        
                        RulletteLowerCnt++;
                    }
                }
                
            }

            // The grand total is the sum of the seven group totals, roulette included. For
            // example, groups of 4, 3, 2, 0, 5, 1 and 2 give allCnt = 17.
            allCnt = World1LowerCnt + World2LowerCnt + World3LowerCnt + World4LowerCnt + 
                         RewardLowerCnt + CashLowerCnt + RulletteLowerCnt;
            // Recomputed as the sum of the seven owned counters. It equals the running tally from
            // the loop, because every increment there was paired with one of these.
            haveAllLowerCnt = haveWorld1LowerCnt + haveWorld2LowerCnt + haveWorld3LowerCnt + haveWorld4LowerCnt + 
                                     haveRewardLowerCnt + haveCashLowerCnt + haveRulletLowerCnt;

            // Every field is overwritten on each enable, so the popups opened later receive counts
            // from this pass.
            _sponsorInfoCnt.World1SponLowerCnt = World1LowerCnt;
            _sponsorInfoCnt.World2LowerSponCnt = World2LowerCnt;
            _sponsorInfoCnt.World3LowerSponCnt = World3LowerCnt;
            _sponsorInfoCnt.World4LowerSponCnt = World4LowerCnt;
            _sponsorInfoCnt.RewardBoxLowerCnt = RewardLowerCnt;
            _sponsorInfoCnt.CashLowerCnt = CashLowerCnt;
            _sponsorInfoCnt.RulletteLowerCnt = RulletteLowerCnt;
            _sponsorInfoCnt.allCnt = allCnt;

            _sponsorInfoCnt.haveWorld1LowerCnt = haveWorld1LowerCnt;
            _sponsorInfoCnt.haveWorld2LowerCnt = haveWorld2LowerCnt;
            _sponsorInfoCnt.haveWorld3LowerCnt = haveWorld3LowerCnt;
            _sponsorInfoCnt.haveWorld4LowerCnt = haveWorld4LowerCnt;
            _sponsorInfoCnt.haveRewardLowerCnt = haveRewardLowerCnt;
            _sponsorInfoCnt.haveCashLowerCnt = haveCashLowerCnt;
            _sponsorInfoCnt.haveRulletLowerCnt = haveRulletLowerCnt;
            _sponsorInfoCnt.haveAllLowerCnt = haveAllLowerCnt;

            // Overall label, for example "5/17". It counts the roulette group even though that
            // group has no row below.
            _sponsorAllCnt.text = $"{haveAllLowerCnt}/{allCnt}";
            
            // Spot names come from WorldMap keys for the four location bands: 10000, 20000, 30000
            // and 40000.
            _spot1Name.text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_10000");
            _spot1Cnt.text = $"{haveWorld1LowerCnt}/{World1LowerCnt}";
            // A completed group is tinted orange (255, 115, 53) and any other is white. Because
            // the test is equality, a group with no table entries shows "0/0" in the completed
            // colour.
            if (haveWorld1LowerCnt == World1LowerCnt)
            {
                _spot1Cnt.color = new Color(255f / 255f, 115f / 255f, 53f / 255f);
            }
            else
            {
                _spot1Cnt.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }
            
            _spot2Name.text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_20000");
            _spot2Cnt.text = $"{haveWorld2LowerCnt}/{World2LowerCnt}";
            if (haveWorld2LowerCnt == World2LowerCnt)
            {
                _spot2Cnt.color = new Color(255f / 255f, 115f / 255f, 53f / 255f);
            }
            else
            {
                _spot2Cnt.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }
            
            _spot3Name.text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_30000");
            _spot3Cnt.text = $"{haveWorld3LowerCnt}/{World3LowerCnt}";
            if (haveWorld3LowerCnt == World3LowerCnt)
            {
                _spot3Cnt.color = new Color(255f / 255f, 115f / 255f, 53f / 255f);
            }
            else
            {
                _spot3Cnt.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }
            
            _spot4Name.text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_40000");
            _spot4Cnt.text = $"{haveWorld4LowerCnt}/{World4LowerCnt}";
            if (haveWorld4LowerCnt == World4LowerCnt)
            {
                _spot4Cnt.color = new Color(255f / 255f, 115f / 255f, 53f / 255f);
            }
            else
            {
                _spot4Cnt.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }
            // Spot 5 shows gain type 3 counts, with the same completion tint rule.
            _spot5Cnt.text = $"{haveRewardLowerCnt}/{RewardLowerCnt}";
            if (haveRewardLowerCnt == RewardLowerCnt)
            {
                _spot5Cnt.color = new Color(255f / 255f, 115f / 255f, 53f / 255f);
            }
            else
            {
                _spot5Cnt.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }
            // Spot 6 shows gain type 4 counts, with the same completion tint rule.
            _spot6Cnt.text = $"{haveCashLowerCnt}/{CashLowerCnt}";
            if (haveCashLowerCnt == CashLowerCnt)
            {
                _spot6Cnt.color = new Color(255f / 255f, 115f / 255f, 53f / 255f);
            }
            else
            {
                _spot6Cnt.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            }
        }

        /// <summary>
        /// Rebuilds the badge list from scratch on each call, then for every entry marks the
        /// equipped badge and sets its red mark.
        /// </summary>
        private void SetBadgeItem()
        {
            // Unity's Destroy takes effect at the end of the frame, so childCount stays fixed
            // during this loop and indexing by i visits every old child. The old entries are still
            // children, with the new ones after them, until that frame ends.
            if (_badgeContent.childCount != 0)
            {
                for (int i = 0; i < _badgeContent.childCount; i++)
                {
                    Destroy(_badgeContent.GetChild(i).gameObject);
                }
            }
            
            // Only inventory badges with itemIndex from 1 to 99 get an entry. Any other index is
            // skipped, and an empty list leaves the content empty.
            List<ItemInfo> itemList = _inventoryVm.GetItemBadgeList();
            
            if (itemList.Count != 0)
            {
                foreach (var itemInfo in itemList)
                {
                    if(itemInfo.itemIndex >= 1 && itemInfo.itemIndex < 100)
                    {
                        // Each instance is activated explicitly, so the prefab can be stored
                        // inactive. SetInfo receives the index and the same icon path format used
                        // elsewhere in this class.
                        GameObject badgeObj = Instantiate(_badgePrefeb, _badgeContent.transform);
                        badgeObj.SetActive(true);
                        ManagementBadgeViewController scirpt =  badgeObj.GetComponent<ManagementBadgeViewController>();
                        scirpt.SetInfo(itemInfo.itemIndex, string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon",itemInfo.itemIndex));
                        
                        // Order per entry: CheckUseBadgeItem selects it if it is equipped, then
                        // SetBadgeRedMark sets its notification icon.
                        CheckUseBadgeItem(badgeObj, itemInfo.itemIndex);
                        SetBadgeRedMark(badgeObj, itemInfo.itemIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Calls ButtonBadgeItemSelect only on the entry whose index equals the equipped
        /// BadgeIndex, so at most one entry is selected during a rebuild.
        /// </summary>
        private void CheckUseBadgeItem(GameObject obj, int index)
        {
            if(_inventoryVm.BadgeIndex.Value == index)
            {
                obj.GetComponent<ManagementBadgeViewController>().ButtonBadgeItemSelect();
            }
        }

        /// <summary>
        /// Sets one entry's red-mark icon from the inventory's Management notification state for
        /// that index. It also refreshes the overall marker, which runs once per entry during a
        /// rebuild.
        /// </summary>
        public void SetBadgeRedMark(GameObject obj, int index)
        {
            bool isView = _inventoryVm.IsVisibleRedMarkNotificationIcon(RedMarkNotification.Management, index);
            obj.GetComponent<ManagementBadgeViewController>().SetRedMarkNotificationIcon(isView);
            
            SetPlayerInfoRedMark();
        }

        /// <summary>
        /// The overall badge marker follows IsManagementBadgeRedMarkNotificationIcon, independent
        /// of any single entry.
        /// </summary>
        public void SetPlayerInfoRedMark()
        {
            bool isTrue = _inventoryVm.IsManagementBadgeRedMarkNotificationIcon();
            _badgeRedmark.SetActive(isTrue);
        }

        /// <summary>
        /// Shows the picked badge and stores its index for ButtonBadgeUseClick. Unlike
        /// InitBadgeInfo, it makes no index-0 check and always looks up the table row for the given
        /// index.
        /// </summary>
        public void BadgeItemClickEvent(int index)
        {
            _currentBadgeIndex = index;
            _badgeTextuer.texture = 
                Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon",_currentBadgeIndex));
            var tblBadge = BF_Singleton<BF_Table>.Instance.GetTblBadge(_currentBadgeIndex);
            _badgeTitleText.text = BF_Singleton<BF_Localization>.Instance.GetTextTblBadge($"tbl_badge_name_{_currentBadgeIndex}");
            
            // As in InitBadgeInfo, each non-zero stat overwrites the detail text, so the last
            // non-zero one in this order is shown. If all are zero, the text from the previous
            // pick or from InitBadgeInfo remains.
            if (tblBadge.goldUp != 0)
            {
                _badgeDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") +
                                        " + " + (tblBadge.goldUp * 100) + "%";
            }
            if (tblBadge.attackIncrease != 0)
            {
                _badgeDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") +
                                        " + " + tblBadge.attackIncrease;
            }
            if (tblBadge.speedUp != 0)
            {
                _badgeDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M") +
                                        " + " + (tblBadge.speedUp * 100) + "%";
            }
            // Here the reel-speed value is multiplied by 100 before "%" is added, so 0.25 shows "
            // + 25%".
            if (tblBadge.chaDexIncrease != 0)
            {
                _badgeDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M") +
                                        " + " + (tblBadge.chaDexIncrease * 100) + "%";
            }
            if (tblBadge.lineLength != 0)
            {
                // The line length (in m in the table) is converted to the current unit as in
                // InitMyInfo.
                _badgeDetailText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") +
                                        " + " + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(tblBadge.lineLength, BB_GlobalData.curUnitLength)) + BB_GlobalData.curUnitLength.ToString();
            }
            
            // If the picked badge is already equipped, the use button is dimmed and disabled.
            // Otherwise it is shown at full alpha and made clickable, which is the only path that
            // enables ButtonBadgeUseClick.
            if (_inventoryVm.BadgeIndex.Value == _currentBadgeIndex)
            {
                _badgeBtnObj.GetComponent<Image>().color = new Color(40f / 255f, 143f / 255f, 229f / 255f, 130f / 255f);
                _badgeBtnObj.GetComponent<Button>().interactable = false;
                _badgeUseText.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 130 / 255f);
            }
            else
            {
                // Enabled state: the same blue at alpha 255/255, and the label at full white.
                _badgeBtnObj.GetComponent<Image>().color = new Color(40f / 255f, 143f / 255f, 229f / 255f, 255f / 255f);
                _badgeBtnObj.GetComponent<Button>().interactable = true;
                _badgeUseText.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255 / 255f);
            }
        }

        /// <summary>
        /// The only method that resets _isUserDetailPopupOn to false. Until it runs, both
        /// ButtonDetailOnPopup and ButtonDetailOffPopup do nothing.
        /// </summary>
        public void UserDetailAni_Finish()
        {
            _isUserDetailPopupOn = false;
        }
    }
}
