/*
 * Runs a Unity management screen where the player equips sponsor items and badges and reviews
 * their stats. A main button (Face, Shirt, Pants or Boat) sets m_currentMainCategory. A middle
 * slot index then maps that category to a sponsor type, and ShowLowerCategory filters the lower
 * grid of item slots that OnEnable built from the player view model's owned items. Clicking a
 * lower item equips it through ChangeUsingSponsor_Item and counts the total stats label toward the
 * new value. OnEnable must run before any button handler, because it resolves _playerVm and
 * creates the per-type selection array and the sponsorship tally object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using LORNEREX;
using DG.Tweening;
using GalaSoft.MvvmLight.Ioc;

namespace EVVONEX
{
    /// <summary>
    /// Screen component whose public methods are reached by buttons and animation callbacks. It
    /// reaches most widgets through the RectTransforms, Labels, Sprites and Textures lookups, which
    /// are keyed by name strings, so a key renamed in one call must be renamed in every call that
    /// uses it.
    /// </summary>
    public class Management_Ui : IBaseUi
    {
        /// <summary>
        /// Main category button images, indexed like the _index passed to
        /// ButtonLeftMainCaterory_Icon: 0 is Face, 1 Shirt, 2 Pants and 3 Boat. Only their color
        /// changes: the selected button is orange and the rest are dark blue.
        /// </summary>
        public Image[] m_leftMainButtonImages;

        /// <summary>
        /// Only the array length is read. ButtonMiddleCategory loops that many times and expects an
        /// On image, an off image and an item icon named with each index, for example
        /// Management_Right_Middle_Slot2_On_img for index 2.
        /// </summary>
        public GameObject[] m_rightMiddleButtonObj;

        /// <summary>
        /// Prefab cloned once for each owned sponsor item into the lower grid. The clone is renamed
        /// Management_Right_Lower_image_slot followed by the item key, and it needs a
        /// Management_LowerItem component, because every lower grid lookup reads that component.
        /// </summary>
        public GameObject m_lowerPrefab;

        /// <summary>
        /// Prefab cloned for each owned badge into the badge grid. It needs a Management_BadgeItem
        /// component and a child named Management_Badge_icon that carries an Image.
        /// </summary>
        public GameObject m_badgePrefab;

        /// <summary>
        /// Slide animation of the middle category list, rebuilt and replayed on each accepted main
        /// button click. MiddleAni_Finish is the only code here that clears m_isMiddleCateAniOn, so
        /// the end of this animation has to reach that method, or later main clicks are ignored.
        /// </summary>
        public DOTweenAnimation m_middleButtonAni;

        /// <summary>
        /// Animation of the user detail popup, played through the tween ids SlideIn and SlideOut.
        /// Awake saves its transform position and OnDisable puts it back.
        /// </summary>
        public DOTweenAnimation m_userDetailPopupAni;

        /// <summary>
        /// Intro animations of the main category buttons. OnEnable and Button_DetailOFF_Popup kill,
        /// rebuild and restart each one, so the intro replays from the start.
        /// </summary>
        public DOTweenAnimation[] m_mainCateroryAni;

        /// <summary>
        /// Badge equip button, read through its Image, its Button and a child named
        /// Management_Badge_Use_Text. It is dimmed to alpha 0.5098039 and made non-interactive
        /// whenever the badge on display is the one already equipped.
        /// </summary>
        public GameObject m_badgeUseButton;

        /// <summary>
        /// Main category name: Face, Shirt, Pants or Boat, set by the InitRightMidlleCaterory
        /// methods. ButtonMiddleCategory and Button_GoSponsorShip compare it as a string, and while
        /// it is still null no sponsor type matches.
        /// </summary>
        private string m_currentMainCategory;

        /// <summary>
        /// Busy flag for the detail popup slide. Both detail buttons act only while it is false and
        /// then set it to true. UserDetailAni_Finish sets it back, so clicks that arrive while a
        /// slide is running are ignored.
        /// </summary>
        private bool m_isUserDetailPopupOn;

        /// <summary>
        /// Busy flag for the middle list slide. ButtonLeftMainCaterory_Icon sets it and
        /// MiddleAni_Finish clears it.
        /// </summary>
        private bool m_isMiddleCateAniOn;

        /// <summary>
        /// Badge last clicked in the badge list; ButtonBadgeUseClick equips this index. It starts
        /// at 0, but the use button stays non-interactive until a badge is clicked, because
        /// Init_Badge dims the button in both of its branches.
        /// </summary>
        private int m_currentBadgeIndex;

        private int m_prevBadgeIndex;

        /// <summary>
        /// Middle slot index last chosen. It is kept so Button_GoSponsorShip can resolve the same
        /// sponsor type that ButtonMiddleCategory resolved.
        /// </summary>
        private int m_currentMiddleIndex;

        private Action m_callbackPrev;

        /// <summary>
        /// Lower item last chosen for each sponsor type, with one entry each for Cap, Sunglasses,
        /// TShirtFront, TShirtBack, Arm, PantsFront, PantsBack and Boat, in that order. OnEnable
        /// replaces it with a fresh array of eight nulls, so the record starts empty every time the
        /// screen opens.
        /// </summary>
        private Management_LowerItem[] m_prevRightLowerIndex;

        /// <summary>
        /// Owned and total sponsor counts for each source. Init_SponsorshipInfo fills it, and
        /// LowerInfoCnt hands it to the popup manager.
        /// </summary>
        private Lower_Count m_lowerCnt;

        /// <summary>
        /// Total stats value shown on screen. Init_Total_Stats sets it from the data manager, and
        /// ShowTotalStats then moves it one unit at a time toward the new total.
        /// </summary>
        private int m_currentTotalStats;

        /// <summary>
        /// Local position of the detail popup, captured in Awake. OnDisable writes it back, so a
        /// popup that was left slid in reopens at its starting spot.
        /// </summary>
        private Vector3 _backupUserDetailPopupPosition;

        /// <summary>
        /// Player view model from the SimpleIoc container, fetched in OnEnable. Every method that
        /// reads it assumes OnEnable has already run.
        /// </summary>
        private PlayerViewModel _playerVm;

        /// <summary>
        /// Read-only access to the counts from the last Init_SponsorshipInfo run. OnEnable replaces
        /// the object each time the screen opens, so a caller holding an older reference sees stale
        /// counts.
        /// </summary>
        public Lower_Count LowerInfoCnt {
            get { return m_lowerCnt; }
        }

        /// <summary>
        /// Runs the InitInternal setup calls first, then records the popup's local position for
        /// OnDisable to restore.
        /// </summary>
        private void Awake()
        {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();

            // Awake runs once per component, so this is the position seen when the screen first
            // loaded, not the position from the last time it was shown.
            _backupUserDetailPopupPosition = m_userDetailPopupAni.transform.localPosition;
        }

        /// <summary>
        /// Rebuilds the whole screen each time it is enabled, and the order matters. The view model
        /// is resolved first, because Init_PlayerInfo, Init_Badge, Init_Myinfo,
        /// Init_SponsorshipInfo and the lower grid all read it. m_lowerCnt must also exist before
        /// Init_SponsorshipInfo writes into it.
        /// </summary>
        private void OnEnable()
        {
            _playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            // Switches the shared camera to its boat idle animation while this screen is shown.
            BF_Singleton_MonoBehaviour<BF_Camera>.Instance.ChangeAnimation(BF_Enum.eCameraAniType.Camera_Boat_idle);
            // The main list is shown on enable and OnDisable hides the middle list, so a reopened
            // screen starts with only the main buttons visible.
            RectTransforms["Management_Left_MainCaterory_item_list_Icon"].gameObject.SetActive(true);

            for (int i = 0; i < m_mainCateroryAni.Length; ++i)
            {
                // Kill(false) stops the running tween without jumping to its end, and CreateTween
                // builds a new tween from the component's settings. DORestart then plays the intro
                // from its first frame.
                m_mainCateroryAni[i].tween.Kill(false);
                m_mainCateroryAni[i].CreateTween();
                m_mainCateroryAni[i].DORestart();
            }

            // Eight entries, one for each sponsor type, matching the indexes 0 to 7 that
            // ButtonRightLowerUseEvent uses.
            m_prevRightLowerIndex = new Management_LowerItem[8];
            m_lowerCnt = new Lower_Count();
            // Clears any orange highlight left from the previous visit, since no main category is
            // chosen yet.
            Init_LeftMainCategoryImage_List();
            // Sets m_currentTotalStats, the starting point that ShowTotalStats later counts from.
            Init_Total_Stats();
            Init_PlayerInfo();
            Init_Badge();
            Init_Myinfo();
            Init_SponsorshipInfo();
            // Creates or refreshes a lower grid slot for every owned sponsor item of all eight
            // types; ShowLowerCategory later picks which of them are visible.
            SetRightLowerCaterory_Item_List();
        }

        /// <summary>
        /// Leaves the screen in its starting layout. The middle list is hidden, the popup goes back
        /// to its saved position, the detail buttons are reset and the back handler is
        /// unregistered.
        /// </summary>
        private void OnDisable()
        {
            RectTransforms["Management_Right_MiddleCategory_item_list_Icon"].gameObject.SetActive(false);
            m_userDetailPopupAni.transform.localPosition = _backupUserDetailPopupPosition;
            // Removes Button_DetailOFF_Popup from UiNavigation, so a back press no longer reaches
            // this disabled screen.
            CleanUpDetailPoppup();
        }

        // 메인 버튼 클릭
        public void ButtonLeftMainCaterory_Icon(int _index)
        {
            // Main button click. The middle list is shown at once, but the rest runs only when no
            // middle slide is in progress, so quick clicks made before MiddleAni_Finish change
            // nothing else.
            RectTransforms["Management_Right_MiddleCategory_item_list_Icon"].gameObject.SetActive(true);

            if (m_isMiddleCateAniOn == false) {
                m_isMiddleCateAniOn = true;

                // With isFrom set, the tween runs from the (300,0,0) value back to the list's own
                // placement, so the list slides in along x on every accepted click.
                m_middleButtonAni.endValueV3 = new Vector3(300f, 0f, 0f);
                m_middleButtonAni.isFrom = true;
                // The old tween is killed and rebuilt so the new end value and direction take
                // effect before DORestart.
                m_middleButtonAni.tween.Kill(false);
                m_middleButtonAni.CreateTween();
                m_middleButtonAni.DORestart();

                // Colors every main button: the clicked one orange and the others dark blue. Only
                // the clicked index plays the tap sound and fills the middle list; for example,
                // _index 2 builds the Pants list. An index outside 0 to 3 builds no list.
                for (int i = 0; i < m_leftMainButtonImages.Length; ++i)
                {
                    if (i == _index) {
                        m_leftMainButtonImages[i].color = new Color(1f, 0.5176471f, 0f);
                        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
                        switch (i) {
                            case 0:
                                InitRightMidlleCaterory_Face_List();
                                break;
                            case 1:
                                InitRightMidlleCaterory_Shirt_List();
                                break;
                            case 2:
                                InitRightMidlleCaterory_Pants_List();
                                break;
                            case 3:
                                InitRightMidlleCaterory_Boat_List();
                                break;
                        }
                    }
                    else {
                        // Same dark blue that Init_LeftMainCategoryImage_List uses as the
                        // unselected color.
                        m_leftMainButtonImages[i].color = new Color(0.03137255f, 0.13725491f, 0.2901961f);
                    }
                }
            }
        }

        // 중간 카테고리 버튼 클릭
        public void ButtonMiddleCategory(int _index)
        {
            // Middle slot click. The slot index and m_currentMainCategory together pick the
            // sponsor type. Slot 0 gives Cap, TShirtFront, PantsFront or Boat; slot 1 gives
            // Sunglasses, TShirtBack or PantsBack; slot 2 gives Arm, and only for Shirt. Any other
            // pair calls no ShowLowerCategory and leaves the lower grid as it was.
            m_currentMiddleIndex = _index;

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            switch (_index) {
                case 0:
                    // For example, Face with slot 0 filters the lower grid to the owned caps.
                    if (m_currentMainCategory == "Face") {
                        ShowLowerCategory(BF_Enum.eSponsorType.Cap);
                    }

                    if (m_currentMainCategory == "Shirt") {
                        ShowLowerCategory(BF_Enum.eSponsorType.TShirtFront);
                    }

                    if (m_currentMainCategory == "Pants") {
                        ShowLowerCategory(BF_Enum.eSponsorType.PantsFront);
                    }

                    if (m_currentMainCategory == "Boat") {
                        ShowLowerCategory(BF_Enum.eSponsorType.Boat);
                    }

                    break;
                case 1:
                    if (m_currentMainCategory == "Face") {
                        ShowLowerCategory(BF_Enum.eSponsorType.Sunglasses);
                    }

                    if (m_currentMainCategory == "Shirt") {
                        ShowLowerCategory(BF_Enum.eSponsorType.TShirtBack);
                    }

                    if (m_currentMainCategory == "Pants") {
                        ShowLowerCategory(BF_Enum.eSponsorType.PantsBack);
                    }
                    break;

                case 2:
                    if (m_currentMainCategory == "Shirt") {
                        ShowLowerCategory(BF_Enum.eSponsorType.Arm);
                    }
                    break;
            }

            // Highlights the chosen slot: its On image shows and its icon gets the higher alpha.
            // Every other slot shows its off image and the lower alpha. The loop covers all slots,
            // including buttons that the current main category has hidden.
            for (int i = 0; i < m_rightMiddleButtonObj.Length; ++i) {
                if (i == _index) {
                    RectTransforms[string.Format("Management_Right_Middle_Slot{0}_On_img", i)].gameObject.SetActive(true);
                    RectTransforms[string.Format("Management_Right_Middle_Slot{0}_off_img", i)].gameObject.SetActive(false);
                    Sprites[string.Format("Management_Right_Middle_Slot{0}_item_icon", i)].color = new Color(255f, 255f, 255f, 150f);
                }
                else {
                    RectTransforms[string.Format("Management_Right_Middle_Slot{0}_On_img", i)].gameObject.SetActive(false);
                    RectTransforms[string.Format("Management_Right_Middle_Slot{0}_off_img", i)].gameObject.SetActive(true);
                    Sprites[string.Format("Management_Right_Middle_Slot{0}_item_icon", i)].color = new Color(255f, 255f, 255f, 50f);
                }
            }
        }
        /// <summary>
        /// Opens the sponsorship screen for the sponsor type picked by the current main category
        /// and middle slot, using the same mapping as ButtonMiddleCategory. The type is sent as the
        /// enum member name; for example, Shirt with slot 2 sends Arm.
        /// </summary>
        public void Button_GoSponsorShip()
        {
            // Stays empty when nothing matches, for example Boat with slot 1, and the empty string
            // is what gets sent.
            string type = string.Empty;

            switch (m_currentMiddleIndex) {
                case 0:
                    if (m_currentMainCategory == "Face") {
                        type = BF_Enum.eSponsorType.Cap.ToString();
                    }

                    if (m_currentMainCategory == "Shirt") {
                        type = BF_Enum.eSponsorType.TShirtFront.ToString();
                    }

                    if (m_currentMainCategory == "Pants") {
                        type = BF_Enum.eSponsorType.PantsFront.ToString();
                    }

                    if (m_currentMainCategory == "Boat") {
                        type = BF_Enum.eSponsorType.Boat.ToString();
                    }

                    break;
                case 1:
                    if (m_currentMainCategory == "Face") {
                        type = BF_Enum.eSponsorType.Sunglasses.ToString();
                    }

                    if (m_currentMainCategory == "Shirt") {
                        type = BF_Enum.eSponsorType.TShirtBack.ToString();
                    }

                    if (m_currentMainCategory == "Pants") {
                        type = BF_Enum.eSponsorType.PantsBack.ToString();
                    }
                    break;

                case 2:
                    if (m_currentMainCategory == "Shirt") {
                        type = BF_Enum.eSponsorType.Arm.ToString();
                    }
                    break;
            }

            // The second argument is the enum member name as text, not the enum value.
            UiNavigation.PushGameUi(BF_Enum.eGameUi.SponsorShip_Ui, type);
        }
        public void Button_NicknameEdit()
        {
        }

        /// <summary>
        /// Opens the user detail popup, but only when no detail slide is running.
        /// </summary>
        public void Button_DetailOn_Popup()
        {
            if (m_isUserDetailPopupOn == false) {

                // Both category lists are hidden while the popup covers the screen;
                // Button_DetailOFF_Popup shows the main list again.
                RectTransforms["Management_Left_MainCaterory_item_list_Icon"].gameObject.SetActive(false);
                RectTransforms["Management_Right_MiddleCategory_item_list_Icon"].gameObject.SetActive(false);

                // action play
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
                // Marks the slide as busy. UserDetailAni_Finish clears the flag when the slide-in
                // ends, and until then both detail buttons do nothing.
                m_isUserDetailPopupOn = true;

                // Shows the blind image behind the popup.
                Sprites["Management_Blind_img"].gameObject.SetActive(true);
                // Moves the detail content back to its origin, so the scroll view opens at the
                // same spot each time rather than where it was last scrolled.
                RectTransforms["Management_User_Detail_Content"].anchoredPosition = new Vector3(0f, 0f, 0f);

                // The flag is now true, so these four lines hide the open button, show the close
                // button, show the scroll view and hide the total stats panel.
                RectTransforms["Management_Button_datail_on"].gameObject.SetActive(!m_isUserDetailPopupOn);
                RectTransforms["Management_Button_close"].gameObject.SetActive(m_isUserDetailPopupOn);
                RectTransforms["Management_User_Detail_ScrollView"].gameObject.SetActive(m_isUserDetailPopupOn);
                RectTransforms["Management_Total_Stats"].gameObject.SetActive(!m_isUserDetailPopupOn);

                m_userDetailPopupAni.DORestartById("SlideIn");

                // Lets the navigation's back action close the popup; CleanUpDetailPoppup removes
                // the registration again.
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Button_DetailOFF_Popup);

                // Refreshes the detail figures so they include any equip made since they were last
                // filled.
                Init_Myinfo();
            }
            // The nickname edit button is hidden on every call, even when a slide was running and
            // the rest of the method was skipped.
            RectTransforms["Management_Button_Nickname_edit"].gameObject.SetActive(false);
        }

        /// <summary>
        /// Closes the detail popup when no detail slide is running. It is also the back action
        /// registered while the popup is open, so a back press during the slide-in is ignored.
        /// </summary>
        public void Button_DetailOFF_Popup()
        {
            if (m_isUserDetailPopupOn == false) {

                // Resets every main button to unselected and its scale to one before the intro
                // animations play again.
                Init_LeftMainCategoryImage_List();
                RectTransforms["Management_Left_MainCaterory_item_list_Icon"].gameObject.SetActive(true);

                RectTransforms["Management_Left_MainCaterory_ButtonFace"].transform.localScale = Vector3.one;
                RectTransforms["Management_Left_MainCaterory_ButtonShirt"].transform.localScale = Vector3.one;
                RectTransforms["Management_Left_MainCaterory_ButtonPants"].transform.localScale = Vector3.one;
                RectTransforms["Management_Left_MainCaterory_ButtonBoat"].transform.localScale = Vector3.one;



                // Same kill, rebuild and restart as in OnEnable, so the main buttons replay their
                // intro as the popup leaves.
                for (int i = 0; i < m_mainCateroryAni.Length; ++i)
                {
                    m_mainCateroryAni[i].tween.Kill(false);
                    m_mainCateroryAni[i].CreateTween();
                    m_mainCateroryAni[i].DORestart();
                }

                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
                // The busy flag is set again for the slide-out; UserDetailAni_Finish clears it
                // when the animation ends.
                m_isUserDetailPopupOn = true;

                Sprites["Management_Blind_img"].gameObject.SetActive(false);

                // The flag is true, so this hides the scroll view and shows the total stats panel.
                RectTransforms["Management_User_Detail_ScrollView"].gameObject.SetActive(!m_isUserDetailPopupOn);
                RectTransforms["Management_Total_Stats"].gameObject.SetActive(m_isUserDetailPopupOn);

                // Writes the current counter value, which ShowTotalStats may still be stepping
                // toward its target.
                Labels["Management_Total_Stats_Detail_Text"].text = m_currentTotalStats.ToString();
                m_userDetailPopupAni.DORestartById("SlideOut");

                // Restores the open and close buttons and drops the back action registered when
                // the popup opened.
                CleanUpDetailPoppup();

            }
        }

        /// <summary>
        /// Shared by closing and by OnDisable. It shows the open button, hides the close button and
        /// unregisters Button_DetailOFF_Popup from UiNavigation.
        /// </summary>
        private void CleanUpDetailPoppup()
        {
            RectTransforms["Management_Button_datail_on"].gameObject.SetActive(true);
            RectTransforms["Management_Button_close"].gameObject.SetActive(false);

            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Button_DetailOFF_Popup);
        }


        /// <summary>
        /// Badge list click. It shows the clicked badge's icon, its localized name and one bonus
        /// line, and sets the use button according to whether that badge is already equipped.
        /// </summary>
        public void BadgeItemClickEvent(int _index)
        {
            // Kept for ButtonBadgeUseClick, which equips this index.
            m_currentBadgeIndex = _index;

            // The icon path is built from the index; for example, 3 loads SYSAFEN_mag_badge3_icon
            // from the badge thumbnail folder.
            Textures["Management_Badge_title_icon"].texture = Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", _index));

            // Badge row from the table for this index; its bonus fields decide the detail line
            // below.
            tbl_badge tb = BF_Singleton<BF_Table>.Instance.GetTblBadge(_index);
            Labels["Management_Badge_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblBadge(string.Format("tbl_badge_name_{0}", _index));

            // Each non-zero bonus overwrites the same label. They are checked in the order gold,
            // attack, attack speed, reel speed, line length, so the last non-zero one is what
            // shows. For example, goldUp 0.1 with attackIncrease 5 shows the attack line, + 5. If
            // every bonus is zero, the label keeps its previous text.
            if (tb.goldUp != 0f) {
                Labels["Management_Badge_detail_Text"].text
                    = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " + " + tb.goldUp * 100f + "%";
            }
            if (tb.attackIncrease != 0) {
                Labels["Management_Badge_detail_Text"].text
                    = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") + " + " + tb.attackIncrease;
            }
            // Fractions are scaled by 100 for display, so a speedUp of 0.25 reads + 25%.
            if (tb.speedUp != 0f) {
                Labels["Management_Badge_detail_Text"].text
                    = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M") + " + " + tb.speedUp * 100f + "%";
            }
            // Reel speed is shown as stored, with a percent sign and no scaling by 100; for
            // example, 5 reads + 5%.
            if (tb.chaDexIncrease != 0f) {
                Labels["Management_Badge_detail_Text"].text
                    = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M") + " + " + tb.chaDexIncrease + "%";
            }
            // Here the suffix is the name of the current length unit, while Init_Badge appends m.
            if (tb.lineLength != 0f) {
                Labels["Management_Badge_detail_Text"].text
                    = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " + " + tb.lineLength + BB_GlobalData.curUnitLength.ToString();
            }

            // An equipped badge gets the dimmed, non-interactive button; any other badge gets the
            // full-color button that can be pressed.
            if (_playerVm.GetUseBadge() == _index)
            {
                m_badgeUseButton.GetComponent<Image>().color = new Color(40 / 255f, 143 / 255f, 229 / 255f, 0.5098039f);
                m_badgeUseButton.GetComponent<Button>().interactable = false;
                m_badgeUseButton.transform.Find("Management_Badge_Use_Text").GetComponent<Text>().color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 0.5098039f);
            }
            else
            {
                m_badgeUseButton.GetComponent<Image>().color = new Color(40 / 255f, 143 / 255f, 229 / 255f, 1f);
                m_badgeUseButton.GetComponent<Button>().interactable = true;
                m_badgeUseButton.transform.Find("Management_Badge_Use_Text").GetComponent<Text>().color = new Color(1f, 1f , 1f, 1f);
            }
        }

        /// <summary>
        /// Animation callback for the detail popup. It is the only code here that clears
        /// m_isUserDetailPopupOn, so if it never runs, both detail buttons stay blocked.
        /// </summary>
        public void UserDetailAni_Finish()
        {
            m_isUserDetailPopupOn = false;
        }

        /// <summary>
        /// Animation callback for the middle list slide. Until it runs, ButtonLeftMainCaterory_Icon
        /// does nothing beyond showing the middle list.
        /// </summary>
        public void MiddleAni_Finish()
        {
            m_isMiddleCateAniOn = false;
        }

        /// <summary>
        /// Equips the badge last clicked, shows it beside the player info, and dims the use button,
        /// since the badge on display is now the equipped one.
        /// </summary>
        public void ButtonBadgeUseClick()
        {
            _playerVm.SetUseBadge(m_currentBadgeIndex);

            RectTransforms["Management_Player_Badge_Icon"].gameObject.SetActive(true);
            // The icon index is read back from the view model rather than taken from
            // m_currentBadgeIndex.
            Textures["Management_Player_Badge_Icon"].texture = Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", _playerVm.GetUseBadge()));

            m_badgeUseButton.GetComponent<Image>().color = new Color(40 / 255f, 143 / 255f, 229 / 255f, 0.5098039f);
            m_badgeUseButton.GetComponent<Button>().interactable = false;
            m_badgeUseButton.transform.Find("Management_Badge_Use_Text").GetComponent<Text>().color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 0.5098039f);

            // Badge bonuses feed GetAttackDamage and GetReelSpeed, so the detail figures are
            // rebuilt after equipping.
            Init_Myinfo();
        }

        /// <summary>
        /// Lower item click for a sponsor type. It swaps the remembered item for that type, then
        /// equips the new one and counts the total toward its new value. Nothing happens before
        /// OnEnable has created m_prevRightLowerIndex.
        /// </summary>
        public void ButtonRightLowerUseEvent(int _index, BF_Enum.eSponsorType _type)
        {
            if(m_prevRightLowerIndex != null)
            {
                // Each case uses its own entry in m_prevRightLowerIndex, from 0 for Cap to 7 for
                // Boat. When a different item was remembered, that item is switched off first. In
                // every case, the clicked item's slot component is then found by its name in the
                // grid and stored.
                switch(_type)
                {
                    case BF_Enum.eSponsorType.Cap:
                        // For example, with cap 801 remembered and 805 clicked, 801 gets SetUseOff
                        // and entry 0 now holds 805's component. Clicking 805 again only stores it
                        // again.
                        if (m_prevRightLowerIndex[0] != null && m_prevRightLowerIndex[0].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[0].SetUseOff();
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[0] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else
                        {
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[0] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;

                    // Entry 1, with the same steps as Cap.
                    case BF_Enum.eSponsorType.Sunglasses:
                        if (m_prevRightLowerIndex[1] != null && m_prevRightLowerIndex[1].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[1].SetUseOff();
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[1] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else
                        {
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[1] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;


                    // Entry 2, with the same steps for front shirt items.
                    case BF_Enum.eSponsorType.TShirtFront:
                        if (m_prevRightLowerIndex[2] != null && m_prevRightLowerIndex[2].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[2].SetUseOff();
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[2] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else
                        {
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[2] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;

                    // Entry 3, for back shirt items.
                    case BF_Enum.eSponsorType.TShirtBack:
                        if (m_prevRightLowerIndex[3] != null && m_prevRightLowerIndex[3].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[3].SetUseOff();
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[3] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else
                        {
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[3] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;


                    // Entry 4, for Arm items.
                    case BF_Enum.eSponsorType.Arm:
                        if (m_prevRightLowerIndex[4] != null && m_prevRightLowerIndex[4].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[4].SetUseOff();
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[4] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else
                        {
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[4] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;

                    // Entry 5, for front pants items.
                    case BF_Enum.eSponsorType.PantsFront:
                        if (m_prevRightLowerIndex[5] != null && m_prevRightLowerIndex[5].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[5].SetUseOff();
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[5] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else
                        {
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[5] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;

                    // Entry 6, for back pants items.
                    case BF_Enum.eSponsorType.PantsBack:
                        if (m_prevRightLowerIndex[6] != null && m_prevRightLowerIndex[6].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[6].SetUseOff();
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[6] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else
                        {
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[6] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;


                    // Entry 7, for boat items.
                    case BF_Enum.eSponsorType.Boat:
                        if (m_prevRightLowerIndex[7] != null && m_prevRightLowerIndex[7].m_lowerIndex != _index)
                        {
                            m_prevRightLowerIndex[7].SetUseOff();
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[7] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        else
                        {
                            Transform trans = RectTransforms[string.Format("Management_Right_Lower_Gird")].Find(string.Format("Management_Right_Lower_image_slot{0}", _index));
                            m_prevRightLowerIndex[7] = trans.gameObject.GetComponent<Management_LowerItem>();
                        }
                        break;
                }

                // Runs for every type, even when the same item was clicked again;
                // ChangeUsingSponsor_Item returns at once when the clicked item is already the
                // equipped one.
                ChangeUsingSponsor_Item(_type, _index);
                // Shows the total stats panel and starts counting toward the new total.
                SetTotalStats();
            }
        }

        /// <summary>
        /// Opens the my-info management popup with the current counts and hides the detail view.
        /// CallbackOpenDetailViewPopup is passed along so the popup manager can show the view
        /// again.
        /// </summary>
        public void ButtonOnMyInfo_Popup()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ManagementOpen(ePopupManagementType.Myinfo,LowerInfoCnt, CallbackOpenDetailViewPopup);
            RectTransforms["Management_User_Detail_view_popup"].gameObject.SetActive(false);
        }
        /// <summary>
        /// Same as ButtonOnMyInfo_Popup, but with the Sponsor popup type.
        /// </summary>
        public void ButtonOnSponsor_Popup()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ManagementOpen(ePopupManagementType.Sponsor,LowerInfoCnt, CallbackOpenDetailViewPopup);
            RectTransforms["Management_User_Detail_view_popup"].gameObject.SetActive(false);
        }
        /// <summary>
        /// Callback given to the popup manager; it only makes the detail view visible again.
        /// </summary>
        public void CallbackOpenDetailViewPopup()
        {
            RectTransforms["Management_User_Detail_view_popup"].gameObject.SetActive(true);
        }

        /// <summary>
        /// Marks every main button as unselected, using the dark blue from
        /// ButtonLeftMainCaterory_Icon.
        /// </summary>
        private void Init_LeftMainCategoryImage_List()
        {
            for (int i = 0; i < m_leftMainButtonImages.Length; ++i)
            {
                m_leftMainButtonImages[i].color = new Color(0.03137255f, 0.13725491f, 0.2901961f);
            }
        }

        /// <summary>
        /// Sets m_currentTotalStats from the data manager's total and shows it without animation,
        /// giving the baseline for later counts.
        /// </summary>
        private void Init_Total_Stats()
        {
            m_currentTotalStats = BF_Singleton<BF_DataManager>.Instance.playerData.GetTotalStatus();
            RectTransforms["Management_Total_Stats"].gameObject.SetActive(true);
            Labels["Management_Total_Stats_Detail_Text"].text = m_currentTotalStats.ToString();
        }
        /// <summary>
        /// Fills the level, the nickname, the experience bar and its text, the country flag and the
        /// equipped badge icon.
        /// </summary>
        private void Init_PlayerInfo()
        {
            Labels["Management_PlayerInfo_Level_Text"].text = BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel().ToString();
            Labels["Management_PlayerInfo_Level_Title_Text"].text = "Lv.";
            Labels["Management_PlayerInfo_NickName_Text"].text = BF_Singleton<BF_DataManager>.Instance.playerData.GetNickName();

            // Progress within the current level as a fraction of 0 to 1, used for the bar fill.
            float xp = 0f;
            // Level 1 divides the experience by that level's requirement. Higher levels first
            // subtract the previous level's running total. For example, level 5 with 1200
            // experience, a level 4 total of 1000 and a level 5 requirement of 400 gives (1200 -
            // 1000) / 400 = 0.5.
            if (BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() > 1)
            {
                // Level 60 fills the bar completely, and the text below shows MAX.
                if (BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() == 60)
                {
                    xp = 1f;
                }
                else
                {
                    int userExp = BF_Singleton<BF_DataManager>.Instance.playerData.GetExp();
                    //이전 렙에서의 총 경험치량
                    int prevLevelUserExp = BF_Singleton<BF_Table>.Instance.GetTblUser(BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() - 1).exp_total;
                    //현재 레벨업하기 위한 경험치량
                    float currentExp = BF_Singleton<BF_Table>.Instance.GetTblUser(BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel()).exp;
                    xp = (userExp - prevLevelUserExp) / (float)currentExp;
                }
            }
            else
            {
                xp = (float)BF_Singleton<BF_DataManager>.Instance.playerData.GetExp() / (float)BF_Singleton<BF_Table>.Instance.GetTblUser(BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel()).exp;
            }

            Sprites["Management_PlayerInfo_Exp_Value"].fillAmount = xp;

            // A zero or negative fraction is printed as it is, for example 0%.
            if (xp <= 0)
            {
                Labels["Management_PlayerInfo_Exp_Text"].text = string.Format("{0:0.##}%", (xp * 100));
            }
            else if (BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel() == 60)
            {
                Labels["Management_PlayerInfo_Exp_Text"].text = "MAX";
            }
            else
            {
                // Subtracting 0.005 before the two-decimal format makes the result round down
                // rather than to the nearest value: 99.997 becomes 99.992 and shows 99.99, not
                // 100.
                Labels["Management_PlayerInfo_Exp_Text"].text = string.Format("{0:0.##}%", (xp * 100 - 0.005f));
            }
            // Fixed denominator, since the percentage above is already relative to the current
            // level.
            Labels["Management_PlayerInfo_Exp_total_Text"].text = "/ 100%";

            // Flag image chosen by the device locale's country.
            Textures["Management_Player_Flag_Icon"].texture = Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Flag/{0}", BF_DeviceLocale.GetCountry()));

            // Badge index 0 means no badge is equipped, so the icon is hidden.
            if (_playerVm.GetUseBadge() != 0) {
                RectTransforms["Management_Player_Badge_Icon"].gameObject.SetActive(true);
                Textures["Management_Player_Badge_Icon"].texture = Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", _playerVm.GetUseBadge()));
            }
            else {
                RectTransforms["Management_Player_Badge_Icon"].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Public so that code which changes the nickname can update this label without rebuilding
        /// the screen.
        /// </summary>
        public void RefreshNickName()
        {
            Labels["Management_PlayerInfo_NickName_Text"].text = BF_Singleton<BF_DataManager>.Instance.playerData.GetNickName();
        }

        /// <summary>
        /// Face list with two middle slots, cap and sunglasses. m_currentMainCategory is set first
        /// because ButtonMiddleCategory(0) reads it to pick Cap and filter the lower grid.
        /// </summary>
        private void InitRightMidlleCaterory_Face_List()
        {
            m_currentMainCategory = "Face";
            Labels["Management_Right_Middle_Item_slot_name_Text"].text = "Face";

            RectTransforms["Management_Right_Middle_Item_Button0"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button1"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button2"].gameObject.SetActive(false);
            Sprites["Management_Right_Middle_Slot0_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_cap_thum899");
            Sprites["Management_Right_Middle_Slot1_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_sunglasses_thum999");
            // Selects slot 0, so the lower grid shows caps straight away.
            ButtonMiddleCategory(0);
        }

        /// <summary>
        /// Shirt list with three middle slots, front, back and side, which ButtonMiddleCategory
        /// maps to TShirtFront, TShirtBack and Arm.
        /// </summary>
        private void InitRightMidlleCaterory_Shirt_List()
        {
            m_currentMainCategory = "Shirt";
            Labels["Management_Right_Middle_Item_slot_name_Text"].text = "Shirt";

            RectTransforms["Management_Right_Middle_Item_Button0"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button1"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button2"].gameObject.SetActive(true);
            Sprites["Management_Right_Middle_Slot0_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_top_front_thum1099");
            Sprites["Management_Right_Middle_Slot1_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_top_back_thum1199");
            Sprites["Management_Right_Middle_Slot2_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_top_side_thum1299");
            ButtonMiddleCategory(0);
        }

        /// <summary>
        /// Pants list with two slots, front and back, mapped to PantsFront and PantsBack.
        /// </summary>
        private void InitRightMidlleCaterory_Pants_List()
        {
            m_currentMainCategory = "Pants";
            Labels["Management_Right_Middle_Item_slot_name_Text"].text = "Pants";

            RectTransforms["Management_Right_Middle_Item_Button0"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button1"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button2"].gameObject.SetActive(false);
            Sprites["Management_Right_Middle_Slot0_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_bottom_front_thum1399");
            Sprites["Management_Right_Middle_Slot1_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_bottom_back_thum1499");
            ButtonMiddleCategory(0);
        }

        /// <summary>
        /// Boat list with a single slot, which ButtonMiddleCategory maps to Boat.
        /// </summary>
        private void InitRightMidlleCaterory_Boat_List()
        {
            m_currentMainCategory = "Boat";
            Labels["Management_Right_Middle_Item_slot_name_Text"].text = "Boat";
            RectTransforms["Management_Right_Middle_Item_Button0"].gameObject.SetActive(true);
            RectTransforms["Management_Right_Middle_Item_Button1"].gameObject.SetActive(false);
            RectTransforms["Management_Right_Middle_Item_Button2"].gameObject.SetActive(false);
            Sprites["Management_Right_Middle_Slot0_item_icon"].sprite = Resources.Load<Sprite>("Texture/UI/Item/Thumbnail/Etc/SYSAFEN_mag_boat_thum1599");
            ButtonMiddleCategory(0);
        }

        /// <summary>
        /// Fills the badge panel with the equipped badge, then builds the badge list. The use
        /// button starts dimmed in both branches, since either no badge is shown or the shown badge
        /// is already equipped; BadgeItemClickEvent enables it for a different badge.
        /// </summary>
        private void Init_Badge()
        {
            int useBadgeIndex = _playerVm.GetUseBadge();

            // Index 0 means none is equipped: the badge0 icon shows, with an empty title and
            // detail.
            if (_playerVm.GetUseBadge() == 0)
            {
                Textures["Management_Badge_title_icon"].texture = Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", 0));
                Labels["Management_Badge_title_Text"].text = string.Empty;
                Labels["Management_Badge_detail_Text"].text = string.Empty;

                m_badgeUseButton.GetComponent<Image>().color = new Color(40 / 255f, 143 / 255f, 229 / 255f, 0.5098039f);
                m_badgeUseButton.GetComponent<Button>().interactable = false;
                m_badgeUseButton.transform.Find("Management_Badge_Use_Text").GetComponent<Text>().color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 0.5098039f);
            }
            else
            {
                Textures["Management_Badge_title_icon"].texture = Resources.Load<Texture2D>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", useBadgeIndex));

                tbl_badge tb = BF_Singleton<BF_Table>.Instance.GetTblBadge(useBadgeIndex);
                Labels["Management_Badge_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblBadge(string.Format("tbl_badge_name_{0}", useBadgeIndex));

                m_badgeUseButton.GetComponent<Image>().color = new Color(40 / 255f, 143 / 255f, 229 / 255f, 0.5098039f);
                m_badgeUseButton.GetComponent<Button>().interactable = false;
                m_badgeUseButton.transform.Find("Management_Badge_Use_Text").GetComponent<Text>().color = new Color(255 / 255f, 255 / 255f, 255 / 255f, 0.5098039f);

                // Same rule as BadgeItemClickEvent, where the last non-zero bonus wins, except
                // that the line length bonus always ends in m.
                if (tb.goldUp != 0f) {
                    Labels["Management_Badge_detail_Text"].text
                        = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_GoldGain_M") + " + " + tb.goldUp * 100f + "%";
                }
                if (tb.attackIncrease != 0) {
                    Labels["Management_Badge_detail_Text"].text
                        = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") + " + " + tb.attackIncrease;
                }
                if (tb.speedUp != 0f) {
                    Labels["Management_Badge_detail_Text"].text
                        = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_AttackSpeed_M") + " + " + tb.speedUp * 100f + "%";
                }
                if (tb.chaDexIncrease != 0f) {
                    Labels["Management_Badge_detail_Text"].text
                        = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_RollingReelSpeed_M") + " + " + tb.chaDexIncrease + "%";
                }
                if (tb.lineLength != 0f) {
                    Labels["Management_Badge_detail_Text"].text
                        = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " + " + tb.lineLength + "m";
                }
            }

            // Creates or refreshes a slot for each owned badge and selects the equipped one.
            SetBadge_List();
        }

        /// <summary>
        /// Fills the detail popup's figures from the player data and the Get helpers below. It runs
        /// on enable, when the popup opens and after a badge is equipped.
        /// </summary>
        public void Init_Myinfo()
        {
            Labels["Management_My_info_Lv_Detai_Text"].text = BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel().ToString();

            // Shows the experience against the current level's running total, for example
            // 1200/1400, rather than the in-level progress used by Init_PlayerInfo.
            int userExp = BF_Singleton<BF_DataManager>.Instance.playerData.GetExp();
            int currentExp = BF_Singleton<BF_Table>.Instance.GetTblUser(BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel()).exp_total;
            Labels["Management_My_info_XP_Detai_Text"].text
                = string.Format("{0}/{1}", userExp.ToString(), currentExp.ToString());

            Labels["Management_My_info_T_ATK_Detail_Text"].text
                = GetAttackDamage();

            // GetReelSpeed already has two decimals, so this reads like +12.50%.
            Labels["Management_My_info_T_RRS_Detail_Text"].text
               = string.Format("+{0}%", GetReelSpeed());

            // GetLineLength returns a raw value. Here it is converted to the current length unit,
            // rounded to two decimals and followed by the unit's name.
            Labels["Management_My_info_T_Line_Title_Detail_Text"].text
               =string.Format("{0}{1}", BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghCommonUnitConverter(GetLineLength(), BB_GlobalData.curUnitLength)), BB_GlobalData.curUnitLength.ToString());

            Labels["Management_My_info_T_SPD_Detail_Text"].text
                = string.Format("+{0}%", GetSpeed());
        }

        /// <summary>
        /// Total attack as text: the equipped rod's attack plus the player's attack, plus the
        /// TShirtFront sponsor bonus and the badge bonus when they apply. For example, rod 10,
        /// player 5, shirt 3 and badge 2 gives 20.
        /// </summary>
        public string GetAttackDamage()
        {
            int totalAttackDamage = _playerVm.GetUseRodRecord().attack + BF_Singleton<BF_DataManager>.Instance.playerData.GetAttack();

            // The shirt bonus counts only when a TShirtFront item is equipped, meaning its index
            // is not 0, and the player's stored item for that index has a count above zero.
            if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtFront) != 0
                && _playerVm.GetSponsorItem(BF_Enum.eSponsorType.TShirtFront, _playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtFront)).itemCount > 0) {
                totalAttackDamage += _playerVm.GetUseSponsorRecord(BF_Enum.eSponsorType.TShirtFront).attackIncrease;
            }

            // Badge 0 means none is equipped, so no badge row is read.
            if (_playerVm.GetUseBadge() != 0) {
                tbl_badge tb = _playerVm.GetUseBadgeRecord();
                if (tb.attackIncrease != 0) {
                    totalAttackDamage += tb.attackIncrease;
                }
            }

            return totalAttackDamage.ToString();
        }

        /// <summary>
        /// Total reel speed as text: the reel's dexterity plus the player's rolling reel speed,
        /// plus the badge's chaDexIncrease. The N2 format gives two decimals with the current
        /// culture's separators; for example, 12.5 becomes 12.50.
        /// </summary>
        public string GetReelSpeed()
        {
            float totalReelSpeed = _playerVm.GetUseReelRecord().dexterity + BF_Singleton<BF_DataManager>.Instance.playerData.GetRollingReelSpeed();

            if (_playerVm.GetUseBadge() != 0) {
                tbl_badge tb = _playerVm.GetUseBadgeRecord();
                if (tb.chaDexIncrease != 0) {
                    totalReelSpeed += tb.chaDexIncrease;
                }
            }

            return totalReelSpeed.ToString("N2");
        }

        /// <summary>
        /// Raw line length from the equipped line, plus the Arm sponsor's range bonus when an Arm
        /// item is equipped and its count is above zero. Init_Myinfo does the unit conversion.
        /// </summary>
        public float GetLineLength()
        {
            float totalLineLength = _playerVm.GetUseLineRecord().range;

            if (_playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Arm) != 0
                && _playerVm.GetSponsorItem(BF_Enum.eSponsorType.Arm, _playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Arm)).itemCount > 0) {
                totalLineLength += _playerVm.GetUseSponsorRecord(BF_Enum.eSponsorType.Arm).rangeIncrease;
            }

            return totalLineLength;
        }

        /// <summary>
        /// Speed shown in the detail popup: the equipped rod's dexterity alone, formatted with two
        /// decimals.
        /// </summary>
        public string GetSpeed()
        {
            float totalSpeed = _playerVm.GetUseRodRecord().dexterity;

            return totalSpeed.ToString("N2");
        }
        // 스폰서 현황판 
        public void Init_SponsorshipInfo()
        {
            // Sponsorship collection tally. Each sponsor table entry is placed by key range into a
            // sponsor type, then by gain way and location into one source bucket. The bucket's
            // total rises for every entry, and its owned count rises when the player's list for
            // that type holds an item with the same index. The results go into m_lowerCnt and the
            // counter labels.
            Dictionary<int, tbl_sponsor> tblSponsor = BF_Singleton<BF_Table>.Instance.GetTblSponsor();

            // Owned items for each sponsor type, searched by itemIndex for every table entry of
            // that type.
            List<ItemInfo> capItemList = _playerVm.GetSponsorItemList(BF_Enum.eSponsorType.Cap);
            List<ItemInfo> sunglassesItemList = _playerVm.GetSponsorItemList(BF_Enum.eSponsorType.Sunglasses);

            List<ItemInfo> TShirtFrontItemList = _playerVm.GetSponsorItemList(BF_Enum.eSponsorType.TShirtFront);
            List<ItemInfo> TShirtBackItemList = _playerVm.GetSponsorItemList(BF_Enum.eSponsorType.TShirtBack);
            List<ItemInfo> ArmItemList = _playerVm.GetSponsorItemList(BF_Enum.eSponsorType.Arm);
            List<ItemInfo> PantsFrontItemList = _playerVm.GetSponsorItemList(BF_Enum.eSponsorType.PantsFront);
            List<ItemInfo> PantsBackItemList = _playerVm.GetSponsorItemList(BF_Enum.eSponsorType.PantsBack);
            List<ItemInfo> BoatItemList = _playerVm.GetSponsorItemList(BF_Enum.eSponsorType.Boat);

            // Totals per source: World1 to World4 by gain location, then Reward for gain way 3,
            // Cash for 4 and Rulette for 6.
            int maxHaveCnt_World1 = 0;
            int maxHaveCnt_World2 = 0;
            int maxHaveCnt_World3 = 0;
            int maxHaveCnt_World4 = 0;
            int maxHaveCnt_Reward = 0;
            int maxHaveCnt_Cash = 0;
            int maxHaveCnt_Rulette = 0;

            int allCnt;

            // Owned counts per source, matching the totals above.
            int haveCnt_World1 = 0;
            int haveCnt_World2 = 0;
            int haveCnt_World3 = 0;
            int haveCnt_World4 = 0;
            int haveCnt_Reward = 0;
            int haveCnt_Cash = 0;
            int haveCnt_Rulette = 0;
            int allHaveCnt = 0;

            // Only keys strictly between 800 and 1600, and not the hundreds themselves, fall into
            // a type block. Any other key, and any entry whose gain way and location fit no rule,
            // counts in no bucket.
            foreach (KeyValuePair<int,tbl_sponsor> sponItem in tblSponsor)
            {
                // Cap
                if (sponItem.Key > 800 && sponItem.Key < 900) {
                    // Keys 801 to 899 are caps. Gain ways 1, 2 and 5 are bucketed by gain
                    // location: 10000 to 19999 is World1, 20000 to 29999 World2, 30000 to 39999
                    // World3 and 40000 to 49999 World4. For example, key 812 with gain way 2 and
                    // location 23005 adds one to World2's total, and one to its owned count if the
                    // cap list holds 812.
                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 10000) {
                            if (sponItem.Value.gainLocationIndex < 20000) {
                                if (capItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World1 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World1 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 20000) {
                            if (sponItem.Value.gainLocationIndex < 30000) {
                                if (capItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World2 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World2 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 30000) {
                            if (sponItem.Value.gainLocationIndex < 40000) {
                                if (capItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World3 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World3 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 40000) {
                            if (sponItem.Value.gainLocationIndex < 50000) {
                                if (capItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World4 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World4 += 1;
                            }
                        }
                    }


                    // Gain way 3 counts as Reward whatever the location; 4 below counts as Cash
                    // and 6 as Rulette.
                    if (sponItem.Value.gainwayType == 3) {
                        if (capItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Reward += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Reward += 1;
                    }

                    if (sponItem.Value.gainwayType == 4) {
                        if (capItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Cash += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Cash += 1;
                    }
                    if (sponItem.Value.gainwayType == 6) {
                        if (capItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Rulette += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Rulette += 1;
                    }
                }

                // Keys 901 to 999, checked against the sunglasses list with the same bucket rules.
                if (sponItem.Key > 900 && sponItem.Key < 1000) {
                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 10000) {
                            if (sponItem.Value.gainLocationIndex < 20000) {
                                if (sunglassesItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World1 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World1 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 20000) {
                            if (sponItem.Value.gainLocationIndex < 30000) {
                                if (sunglassesItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World2 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World2 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 30000) {
                            if (sponItem.Value.gainLocationIndex < 40000) {
                                if (sunglassesItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World3 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World3 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 40000) {
                            if (sponItem.Value.gainLocationIndex < 50000) {
                                if (sunglassesItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World4 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World4 += 1;
                            }
                        }
                    }


                    if (sponItem.Value.gainwayType == 3) {
                        if (sunglassesItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Reward += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Reward += 1;
                    }

                    if (sponItem.Value.gainwayType == 4) {
                        if (sunglassesItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Cash += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Cash += 1;
                    }
                    if (sponItem.Value.gainwayType == 6) {
                        if (sunglassesItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Rulette += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Rulette += 1;
                    }
                }

                // Keys 1001 to 1099, checked against the TShirtFront list.
                if (sponItem.Key > 1000 && sponItem.Key < 1100) {
                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 10000) {
                            if (sponItem.Value.gainLocationIndex < 20000) {
                                if (TShirtFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World1 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World1 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 20000) {
                            if (sponItem.Value.gainLocationIndex < 30000) {
                                if (TShirtFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World2 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World2 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 30000) {
                            if (sponItem.Value.gainLocationIndex < 40000) {
                                if (TShirtFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World3 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World3 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 40000) {
                            if (sponItem.Value.gainLocationIndex < 50000) {
                                if (TShirtFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World4 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World4 += 1;
                            }
                        }
                    }


                    if (sponItem.Value.gainwayType == 3) {
                        if (TShirtFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Reward += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Reward += 1;
                    }

                    if (sponItem.Value.gainwayType == 4) {
                        if (TShirtFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Cash += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Cash += 1;
                    }
                    if (sponItem.Value.gainwayType == 6) {
                        if (TShirtFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Rulette += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Rulette += 1;
                    }
                }

                // Keys 1101 to 1199, checked against the TShirtBack list.
                if (sponItem.Key > 1100 && sponItem.Key < 1200) {
                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 10000) {
                            if (sponItem.Value.gainLocationIndex < 20000) {
                                if (TShirtBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World1 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World1 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 20000) {
                            if (sponItem.Value.gainLocationIndex < 30000) {
                                if (TShirtBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World2 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World2 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 30000) {
                            if (sponItem.Value.gainLocationIndex < 40000) {
                                if (TShirtBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World3 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World3 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 40000) {
                            if (sponItem.Value.gainLocationIndex < 50000) {
                                if (TShirtBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World4 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World4 += 1;
                            }
                        }
                    }


                    if (sponItem.Value.gainwayType == 3) {
                        if (TShirtBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Reward += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Reward += 1;
                    }

                    if (sponItem.Value.gainwayType == 4) {
                        if (TShirtBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Cash += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Cash += 1;
                    }
                    if (sponItem.Value.gainwayType == 6) {
                        if (TShirtBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Rulette += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Rulette += 1;
                    }
                }

                // Keys 1201 to 1299, checked against the Arm list.
                if (sponItem.Key > 1200 && sponItem.Key < 1300) {
                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 10000) {
                            if (sponItem.Value.gainLocationIndex < 20000) {
                                if (ArmItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World1 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World1 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 20000) {
                            if (sponItem.Value.gainLocationIndex < 30000) {
                                if (ArmItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World2 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World2 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 30000) {
                            if (sponItem.Value.gainLocationIndex < 40000) {
                                if (ArmItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World3 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World3 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 40000) {
                            if (sponItem.Value.gainLocationIndex < 50000) {
                                if (ArmItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World4 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World4 += 1;
                            }
                        }
                    }


                    if (sponItem.Value.gainwayType == 3) {
                        if (ArmItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Reward += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Reward += 1;
                    }

                    if (sponItem.Value.gainwayType == 4) {
                        if (ArmItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Cash += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Cash += 1;
                    }
                    if (sponItem.Value.gainwayType == 6) {
                        if (ArmItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Rulette += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Rulette += 1;
                    }
                }

                // Keys 1301 to 1399, checked against the PantsFront list.
                if (sponItem.Key > 1300 && sponItem.Key < 1400) {
                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 10000) {
                            if (sponItem.Value.gainLocationIndex < 20000) {
                                if (PantsFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World1 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World1 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 20000) {
                            if (sponItem.Value.gainLocationIndex < 30000) {
                                if (PantsFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World2 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World2 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 30000) {
                            if (sponItem.Value.gainLocationIndex < 40000) {
                                if (PantsFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World3 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World3 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 40000) {
                            if (sponItem.Value.gainLocationIndex < 50000) {
                                if (PantsFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World4 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World4 += 1;
                            }
                        }
                    }


                    if (sponItem.Value.gainwayType == 3) {
                        if (PantsFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Reward += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Reward += 1;
                    }

                    if (sponItem.Value.gainwayType == 4) {
                        if (PantsFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Cash += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Cash += 1;
                    }
                    if (sponItem.Value.gainwayType == 6) {
                        if (PantsFrontItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Rulette += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Rulette += 1;
                    }
                }

                // Keys 1401 to 1499, checked against the PantsBack list.
                if (sponItem.Key > 1400 && sponItem.Key < 1500) {
                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 10000) {
                            if (sponItem.Value.gainLocationIndex < 20000) {
                                if (PantsBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World1 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World1 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 20000) {
                            if (sponItem.Value.gainLocationIndex < 30000) {
                                if (PantsBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World2 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World2 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 30000) {
                            if (sponItem.Value.gainLocationIndex < 40000) {
                                if (PantsBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World3 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World3 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 40000) {
                            if (sponItem.Value.gainLocationIndex < 50000) {
                                if (PantsBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World4 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World4 += 1;
                            }
                        }
                    }


                    if (sponItem.Value.gainwayType == 3) {
                        if (PantsBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Reward += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Reward += 1;
                    }

                    if (sponItem.Value.gainwayType == 4) {
                        if (PantsBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Cash += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Cash += 1;
                    }
                    if (sponItem.Value.gainwayType == 6) {
                        if (PantsBackItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Rulette += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Rulette += 1;
                    }
                }

                // Keys 1501 to 1599, checked against the Boat list.
                if (sponItem.Key > 1500 && sponItem.Key < 1600) {
                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 10000) {
                            if (sponItem.Value.gainLocationIndex < 20000) {
                                if (BoatItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World1 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World1 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 20000) {
                            if (sponItem.Value.gainLocationIndex < 30000) {
                                if (BoatItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World2 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World2 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 30000) {
                            if (sponItem.Value.gainLocationIndex < 40000) {
                                if (BoatItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World3 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World3 += 1;
                            }
                        }
                    }

                    if (sponItem.Value.gainwayType == 1 || (sponItem.Value.gainwayType == 2 || sponItem.Value.gainwayType == 5)) {
                        if (sponItem.Value.gainLocationIndex >= 40000) {
                            if (sponItem.Value.gainLocationIndex < 50000) {
                                if (BoatItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                                    haveCnt_World4 += 1;
                                    allHaveCnt += 1;
                                }
                                maxHaveCnt_World4 += 1;
                            }
                        }
                    }


                    if (sponItem.Value.gainwayType == 3) {
                        if (BoatItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Reward += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Reward += 1;
                    }

                    if (sponItem.Value.gainwayType == 4) {
                        if (BoatItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Cash += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Cash += 1;
                    }
                    if (sponItem.Value.gainwayType == 6) {
                        if (BoatItemList.Find(x => x.itemIndex == sponItem.Key) != null) {
                            haveCnt_Rulette += 1;
                            allHaveCnt += 1;
                        }
                        maxHaveCnt_Rulette += 1;
                    }
                }
            }

            // Sum of the bucket totals. It can be lower than the table size, because entries
            // outside every bucket are left out.
            allCnt = maxHaveCnt_World1 +
                        maxHaveCnt_World2 +
                        maxHaveCnt_World3 +
                        maxHaveCnt_World4 +
                        maxHaveCnt_Reward +
                        maxHaveCnt_Cash +
                        maxHaveCnt_Rulette;

            // Recomputed from the buckets, which gives the same value the loop already
            // accumulated.
            allHaveCnt =    haveCnt_World1 +
                            haveCnt_World2 +
                            haveCnt_World3 +
                            haveCnt_World4 +
                            haveCnt_Reward +
                            haveCnt_Cash +
                            haveCnt_Rulette;


            // Stored for the management popups opened through LowerInfoCnt. The Rulette counts
            // appear only here, not in the labels below.
            m_lowerCnt.World1SponLowerCnt = maxHaveCnt_World1;
            m_lowerCnt.World2LowerSponCnt = maxHaveCnt_World2;
            m_lowerCnt.World3LowerSponCnt = maxHaveCnt_World3;
            m_lowerCnt.World4LowerSponCnt = maxHaveCnt_World4;
            m_lowerCnt.RewardBoxLowerCnt = maxHaveCnt_Reward;
            m_lowerCnt.CashLowerCnt = maxHaveCnt_Cash;
            m_lowerCnt.RulletteLowerCnt = maxHaveCnt_Rulette;
            m_lowerCnt.allCnt = allCnt;
            m_lowerCnt.haveWorld1LowerCnt = haveCnt_World1;
            m_lowerCnt.haveWorld2LowerCnt = haveCnt_World2;
            m_lowerCnt.haveWorld3LowerCnt = haveCnt_World3;
            m_lowerCnt.haveWorld4LowerCnt = haveCnt_World4;
            m_lowerCnt.haveRewardLowerCnt = haveCnt_Reward;
            m_lowerCnt.haveCashLowerCnt = haveCnt_Cash;
            m_lowerCnt.haveRulletLowerCnt = haveCnt_Rulette;
            m_lowerCnt.haveAllLowerCnt = allHaveCnt;


            // The overall counter divides the owned count by the full table size rather than by
            // allCnt, so entries outside every bucket still count toward the denominator.
            Labels["Management_Sponsorship_counter_Text "].text = string.Format("{0}/{1}", allHaveCnt, tblSponsor.Count.ToString());
            // Spot labels 1 to 4 take the localized world map names for 10000, 20000, 30000 and
            // 40000, matching the gain location buckets.
            Labels["Management_Sponsorship_get_spot1_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_10000");
            Labels["Management_Sponsorship_get_spot1_counter_Text"].text = string.Format("{0}/{1}", haveCnt_World1, maxHaveCnt_World1);

            // A complete bucket turns orange and an incomplete one white; an empty bucket, 0/0,
            // also counts as complete.
            if (haveCnt_World1 == maxHaveCnt_World1)
            {
                Labels["Management_Sponsorship_get_spot1_counter_Text"].color = new Color(255 / 255f, 115 / 255f, 53 / 255f);
            }
            else
            {
                Labels["Management_Sponsorship_get_spot1_counter_Text"].color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
            }

            Labels["Management_Sponsorship_get_spot2_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_20000");
            Labels["Management_Sponsorship_get_spot2_counter_Text"].text = string.Format("{0}/{1}", haveCnt_World2, maxHaveCnt_World2);
            if (haveCnt_World2 == maxHaveCnt_World2)
            {
                Labels["Management_Sponsorship_get_spot2_counter_Text"].color = new Color(255 / 255f, 115 / 255f, 53 / 255f);
            }
            else
            {
                Labels["Management_Sponsorship_get_spot2_counter_Text"].color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
            }

            Labels["Management_Sponsorship_get_spot3_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_30000");
            Labels["Management_Sponsorship_get_spot3_counter_Text"].text = string.Format("{0}/{1}", haveCnt_World3, maxHaveCnt_World3);
            if (haveCnt_World3 == maxHaveCnt_World3)
            {
                Labels["Management_Sponsorship_get_spot3_counter_Text"].color = new Color(255 / 255f, 115 / 255f, 53 / 255f);
            }
            else
            {
                Labels["Management_Sponsorship_get_spot3_counter_Text"].color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
            }


            Labels["Management_Sponsorship_get_spot4_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_40000");
            Labels["Management_Sponsorship_get_spot4_counter_Text"].text = string.Format("{0}/{1}", haveCnt_World4, maxHaveCnt_World4);
            if (haveCnt_World4 == maxHaveCnt_World4)
            {
                Labels["Management_Sponsorship_get_spot4_counter_Text"].color = new Color(255 / 255f, 115 / 255f, 53 / 255f);
            }
            else
            {
                Labels["Management_Sponsorship_get_spot4_counter_Text"].color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
            }

            // Spots 5 and 6 show the Reward and Cash buckets; only their counters are set here.
            Labels["Management_Sponsorship_get_spot5_counter_Text"].text = string.Format("{0}/{1}", haveCnt_Reward, maxHaveCnt_Reward);
            if (haveCnt_Reward == maxHaveCnt_Reward)
            {
                Labels["Management_Sponsorship_get_spot5_counter_Text"].color = new Color(255 / 255f, 115 / 255f, 53 / 255f);
            }
            else
            {
                Labels["Management_Sponsorship_get_spot5_counter_Text"].color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
            }

            Labels["Management_Sponsorship_get_spot6_counter_Text"].text = string.Format("{0}/{1}", haveCnt_Cash, maxHaveCnt_Cash);
            if (haveCnt_Cash == maxHaveCnt_Cash)
            {
                Labels["Management_Sponsorship_get_spot6_counter_Text"].color = new Color(255 / 255f, 115 / 255f, 53 / 255f);
            }
            else
            {
                Labels["Management_Sponsorship_get_spot6_counter_Text"].color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
            }
        }

        /// <summary>
        /// Walks the sponsor types from Cap up to enum value 7, one integer at a time. Each owned
        /// item gets a lower grid slot, which ShowLowerCategory later filters.
        /// </summary>
        private void SetRightLowerCaterory_Item_List()
        {
            for(BF_Enum.eSponsorType eType = BF_Enum.eSponsorType.Cap; (int)eType < 8; ++eType)
            {
                List<ItemInfo> itemInfo = _playerVm.GetSponsorItemList(eType);

                foreach (ItemInfo item in itemInfo)
                {
                    SetLowerItem(item.itemIndex, eType);
                }
            }
        }

        /// <summary>
        /// Reuses the slot named after the item key when the grid already has one, so repeated
        /// enables do not duplicate slots; otherwise it clones a new one.
        /// </summary>
        private void SetLowerItem(int _index, BF_Enum.eSponsorType _type)
        {
            if (RectTransforms["Management_Right_Lower_Gird"].Find(string.Format("Management_Right_Lower_image_slot{0}", _index)) != null)
            {
                SetLowerItemObj(RectTransforms["Management_Right_Lower_Gird"].Find(string.Format("Management_Right_Lower_image_slot{0}", _index)).gameObject, _index, _type);
            }
            else
            {
                SetCreateLowerItemObj(RectTransforms["Management_Right_Lower_Gird"].gameObject, _index, _type);
            }
        }

        /// <summary>
        /// Clones the lower prefab under the grid and names it after the key, so
        /// ButtonRightLowerUseEvent, SetLowerItem and DestroyLowerItem can find it. It then sets
        /// the slot's type and thumbnail.
        /// </summary>
        private void SetCreateLowerItemObj(GameObject _parent, int _key, BF_Enum.eSponsorType _type)
        {
            GameObject lowerObj = CreateChild(_parent, m_lowerPrefab);
            lowerObj.SetActive(true);
            lowerObj.name = string.Format("Management_Right_Lower_image_slot{0}", _key);
            lowerObj.GetComponent<Management_LowerItem>().SetUseType(_type);

            // Thumbnail path for each type, with the key appended to the file name; Arm items use
            // the top side folder.
            switch (_type)
            {
                case BF_Enum.eSponsorType.Cap:
                    lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _key));
                    break;

                case BF_Enum.eSponsorType.Sunglasses:
                    lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _key));
                    break;

                case BF_Enum.eSponsorType.TShirtFront:
                    lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _key));
                    break;

                case BF_Enum.eSponsorType.TShirtBack:
                    lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _key));
                    break;

                case BF_Enum.eSponsorType.Arm:
                    lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _key));
                    break;

                case BF_Enum.eSponsorType.PantsFront:
                    lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _key));
                    break;

                case BF_Enum.eSponsorType.PantsBack:
                    lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _key));
                    break;

                case BF_Enum.eSponsorType.Boat:
                    lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _key));
                    break;
            }
        }

        /// <summary>
        /// Same setup as SetCreateLowerItemObj, applied to an existing slot; it also reactivates
        /// the slot in case ShowLowerCategory hid it.
        /// </summary>
        private void SetLowerItemObj(GameObject _lowerObj, int _key, BF_Enum.eSponsorType _type)
        {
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
                    _lowerObj.GetComponent<Management_LowerItem>().SetInfo(_key, string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}", _key));
                    break;
            }
        }

        /// <summary>
        /// Shows only the owned lower items of one sponsor type and marks the equipped one. Each
        /// grid child is checked against the type's key range. In range and still owned, it is
        /// shown and set on or off. In range but no longer owned, it is destroyed. Out of range, it
        /// is hidden.
        /// </summary>
        private void ShowLowerCategory(BF_Enum.eSponsorType _type)
        {
            GameObject leftGrid = RectTransforms["Management_Right_Lower_Gird"].gameObject;

            switch (_type)
            {
                case BF_Enum.eSponsorType.Cap:
                    // Cap range, 801 to 899.
                    foreach (Transform trans in leftGrid.transform) {
                        if (trans.GetComponent<Management_LowerItem>().m_lowerIndex >= 801
                            && trans.GetComponent<Management_LowerItem>().m_lowerIndex < 900) {
                            // A null from GetSponsorItem means the player no longer owns the item,
                            // so its slot is destroyed and skipped. Unity delays the actual
                            // destruction until after the current update, so the child is still
                            // there while this loop runs.
                            if (_playerVm.GetSponsorItem(_type, trans.GetComponent<Management_LowerItem>().m_lowerIndex) == null
                                && DestroyLowerItem(trans.GetComponent<Management_LowerItem>().m_lowerIndex)) {
                                continue;
                            }

                            trans.gameObject.SetActive(true);
                            // Only the equipped index has its type set again and gets SetUseOn;
                            // every other in-range item gets SetUseOff.
                            if (_playerVm.GetUseSponsorItemIndex(_type) == trans.GetComponent<Management_LowerItem>().m_lowerIndex) {
                                trans.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Cap);
                                trans.GetComponent<Management_LowerItem>().SetUseOn();
                            }
                            else {
                                trans.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                        }
                        else {
                            // Items of other types stay in the grid but are hidden.
                            trans.gameObject.SetActive(false);
                        }
                    }
                    break;

                // Same pass for sunglasses, 901 to 999.
                case BF_Enum.eSponsorType.Sunglasses:
                    foreach (Transform trans in leftGrid.transform) {
                        if (trans.GetComponent<Management_LowerItem>().m_lowerIndex >= 901
                            && trans.GetComponent<Management_LowerItem>().m_lowerIndex < 1000) {
                            if (_playerVm.GetSponsorItem(_type, trans.GetComponent<Management_LowerItem>().m_lowerIndex) == null
                                && DestroyLowerItem(trans.GetComponent<Management_LowerItem>().m_lowerIndex)) {
                                continue;
                            }

                            trans.gameObject.SetActive(true);
                            if (_playerVm.GetUseSponsorItemIndex(_type) == trans.GetComponent<Management_LowerItem>().m_lowerIndex) {
                                trans.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Sunglasses);
                                trans.GetComponent<Management_LowerItem>().SetUseOn();
                            }
                            else {
                                trans.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                        }
                        else {
                            trans.gameObject.SetActive(false);
                        }
                    }
                    break;

                // Same pass for front shirts, 1001 to 1099.
                case BF_Enum.eSponsorType.TShirtFront:
                    foreach (Transform trans in leftGrid.transform) {
                        if (trans.GetComponent<Management_LowerItem>().m_lowerIndex >= 1001
                            && trans.GetComponent<Management_LowerItem>().m_lowerIndex < 1100) {
                            if (_playerVm.GetSponsorItem(_type, trans.GetComponent<Management_LowerItem>().m_lowerIndex) == null
                                && DestroyLowerItem(trans.GetComponent<Management_LowerItem>().m_lowerIndex)) {
                                continue;
                            }

                            trans.gameObject.SetActive(true);
                            if (_playerVm.GetUseSponsorItemIndex(_type) == trans.GetComponent<Management_LowerItem>().m_lowerIndex) {
                                trans.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.TShirtFront);
                                trans.GetComponent<Management_LowerItem>().SetUseOn();
                            }
                            else {
                                trans.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                        }
                        else {
                            trans.gameObject.SetActive(false);
                        }
                    }
                    break;

                // Same pass for back shirts, 1101 to 1199.
                case BF_Enum.eSponsorType.TShirtBack:
                    foreach (Transform trans in leftGrid.transform) {
                        if (trans.GetComponent<Management_LowerItem>().m_lowerIndex >= 1101
                            && trans.GetComponent<Management_LowerItem>().m_lowerIndex < 1200) {
                            if (_playerVm.GetSponsorItem(_type, trans.GetComponent<Management_LowerItem>().m_lowerIndex) == null
                                && DestroyLowerItem(trans.GetComponent<Management_LowerItem>().m_lowerIndex)) {
                                continue;
                            }

                            trans.gameObject.SetActive(true);
                            if (_playerVm.GetUseSponsorItemIndex(_type) == trans.GetComponent<Management_LowerItem>().m_lowerIndex) {
                                trans.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.TShirtBack);
                                trans.GetComponent<Management_LowerItem>().SetUseOn();
                            }
                            else {
                                trans.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                        }
                        else {
                            trans.gameObject.SetActive(false);
                        }
                    }
                    break;

                // Same pass for Arm items, 1201 to 1299.
                case BF_Enum.eSponsorType.Arm:
                    foreach (Transform trans in leftGrid.transform) {
                        if (trans.GetComponent<Management_LowerItem>().m_lowerIndex >= 1201
                            && trans.GetComponent<Management_LowerItem>().m_lowerIndex < 1300) {
                            if (_playerVm.GetSponsorItem(_type, trans.GetComponent<Management_LowerItem>().m_lowerIndex) == null
                                && DestroyLowerItem(trans.GetComponent<Management_LowerItem>().m_lowerIndex)) {
                                continue;
                            }

                            trans.gameObject.SetActive(true);
                            if (_playerVm.GetUseSponsorItemIndex(_type) == trans.GetComponent<Management_LowerItem>().m_lowerIndex) {
                                trans.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Arm);
                                trans.GetComponent<Management_LowerItem>().SetUseOn();
                            }
                            else {
                                trans.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                        }
                        else {
                            trans.gameObject.SetActive(false);
                        }
                    }
                    break;

                // Same pass for front pants, 1301 to 1399.
                case BF_Enum.eSponsorType.PantsFront:
                    foreach (Transform trans in leftGrid.transform) {
                        if (trans.GetComponent<Management_LowerItem>().m_lowerIndex >= 1301
                            && trans.GetComponent<Management_LowerItem>().m_lowerIndex < 1400) {
                            if (_playerVm.GetSponsorItem(_type, trans.GetComponent<Management_LowerItem>().m_lowerIndex) == null
                                && DestroyLowerItem(trans.GetComponent<Management_LowerItem>().m_lowerIndex)) {
                                continue;
                            }

                            trans.gameObject.SetActive(true);
                            if (_playerVm.GetUseSponsorItemIndex(_type) == trans.GetComponent<Management_LowerItem>().m_lowerIndex) {
                                trans.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.PantsFront);
                                trans.GetComponent<Management_LowerItem>().SetUseOn();
                            }
                            else {
                                trans.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                        }
                        else {
                            trans.gameObject.SetActive(false);
                        }
                    }
                    break;

                // Same pass for back pants, 1401 to 1499.
                case BF_Enum.eSponsorType.PantsBack:
                    foreach (Transform trans in leftGrid.transform) {
                        if (trans.GetComponent<Management_LowerItem>().m_lowerIndex >= 1401
                            && trans.GetComponent<Management_LowerItem>().m_lowerIndex < 1500) {
                            if (_playerVm.GetSponsorItem(_type, trans.GetComponent<Management_LowerItem>().m_lowerIndex) == null
                                && DestroyLowerItem(trans.GetComponent<Management_LowerItem>().m_lowerIndex)) {
                                continue;
                            }

                            trans.gameObject.SetActive(true);
                            if (_playerVm.GetUseSponsorItemIndex(_type) == trans.GetComponent<Management_LowerItem>().m_lowerIndex) {
                                trans.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.PantsBack);
                                trans.GetComponent<Management_LowerItem>().SetUseOn();
                            }
                            else {
                                trans.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                        }
                        else {
                            trans.gameObject.SetActive(false);
                        }
                    }
                    break;

                // Same pass for boats, 1501 to 1599.
                case BF_Enum.eSponsorType.Boat:
                    foreach (Transform trans in leftGrid.transform) {
                        if (trans.GetComponent<Management_LowerItem>().m_lowerIndex >= 1501
                            && trans.GetComponent<Management_LowerItem>().m_lowerIndex < 1600) {
                            if (_playerVm.GetSponsorItem(_type, trans.GetComponent<Management_LowerItem>().m_lowerIndex) == null
                                && DestroyLowerItem(trans.GetComponent<Management_LowerItem>().m_lowerIndex)) {
                                continue;
                            }

                            trans.gameObject.SetActive(true);
                            if (_playerVm.GetUseSponsorItemIndex(_type) == trans.GetComponent<Management_LowerItem>().m_lowerIndex) {
                                trans.GetComponent<Management_LowerItem>().SetUseType(BF_Enum.eSponsorType.Boat);
                                trans.GetComponent<Management_LowerItem>().SetUseOn();
                            }
                            else {
                                trans.GetComponent<Management_LowerItem>().SetUseOff();
                            }
                        }
                        else {
                            trans.gameObject.SetActive(false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Destroys the lower slot named after the index and returns true, or returns false when no
        /// such slot exists. The Find result is tested through Unity's object-to-bool conversion,
        /// which is false for a missing child.
        /// </summary>
        private bool DestroyLowerItem(int _index)
        {
            if (RectTransforms["Management_Right_Lower_Gird"].Find(
                        string.Format("Management_Right_Lower_image_slot{0}", _index))) {
                Destroy(RectTransforms["Management_Right_Lower_Gird"].Find(
                    string.Format("Management_Right_Lower_image_slot{0}", _index)).gameObject);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the badge grid from the owned badge list, taking only indices 1 to 99. Each badge
        /// creates or reuses a slot named after its index, sets its icon and info, and is selected
        /// if equipped. Slots whose badges are not in the list are left as they are.
        /// </summary>
        private void SetBadge_List()
        {
            List<ItemInfo> itemBadgeInfo = _playerVm.GetItemBadgeList();

            // An empty list leaves the grid unchanged.
            if (itemBadgeInfo.Count != 0) {
                foreach (ItemInfo item in itemBadgeInfo) {
                    if (item.itemIndex >= 1 && item.itemIndex < 100) {
                        if (RectTransforms["Management_Badge_Content_Grid"].Find(string.Format("Management_Have_badge_slot{0}", item.itemIndex)) == null) {
                            GameObject badgeObj = CreateChild(RectTransforms["Management_Badge_Content_Grid"].gameObject, m_badgePrefab);
                            badgeObj.SetActive(true);
                            badgeObj.name = string.Format("Management_Have_badge_slot{0}", item.itemIndex);
                            badgeObj.transform.Find("Management_Badge_icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", item.itemIndex));
                            badgeObj.GetComponent<Management_BadgeItem>().SetInfo(item.itemIndex);

                            CheckUseBadgeItem(badgeObj, item.itemIndex);
                        }
                        else {
                            GameObject badgeObj = RectTransforms["Management_Badge_Content_Grid"].Find(string.Format("Management_Have_badge_slot{0}", item.itemIndex)).gameObject;
                            badgeObj.transform.Find("Management_Badge_icon").GetComponent<Image>().sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Badge/SYSAFEN_mag_badge{0}_icon", item.itemIndex));
                            badgeObj.GetComponent<Management_BadgeItem>().SetInfo(item.itemIndex);

                            CheckUseBadgeItem(badgeObj, item.itemIndex);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Calls the badge item's own select handler when this index is the equipped badge.
        /// </summary>
        private void CheckUseBadgeItem(GameObject _obj, int _index)
        {
            if (_playerVm.GetUseBadge() == _index)
            {
                _obj.GetComponent<Management_BadgeItem>().ButtonBadgeItemSelect();
            }
        }

        #region ChangeSponsor
        /// <summary>
        /// Equips a sponsor item. It returns early when the item is already equipped; otherwise it
        /// stores the choice, saves the local player data and applies the look.
        /// </summary>
        private void ChangeUsingSponsor_Item(BF_Enum.eSponsorType sponsorType, int _index)
        {
            int prevUsingIndex = _playerVm.GetUseSponsorItemIndex(sponsorType);
            if (prevUsingIndex == _index) {
                return;
            }
            _playerVm.SetUseSponsorItem(sponsorType, _index);
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            // Boat items change the Boat instance taken from SimpleIoc; every other type goes to
            // the player singleton.
            if (sponsorType == BF_Enum.eSponsorType.Boat) {
                Boat boat = SimpleIoc.Default.GetInstance<Boat>();
                boat.ChangeSponsor(_index);
            }
            else {
                BF_Singleton_MonoBehaviour<BF_Player>.Instance.ChangeSponsor(sponsorType, _index);
            }
        }
        #endregion ChangeSponsor
        /// <summary>
        /// Shows the total stats panel and starts counting toward the new total.
        /// </summary>
        private void SetTotalStats()
        {
            RectTransforms["Management_Total_Stats"].gameObject.SetActive(true);
            StartCoroutine(ShowTotalStats());
        }

        /// <summary>
        /// Reads the new total once, then moves m_currentTotalStats one step toward it per wait,
        /// updating the label each time, and stops when the two match. For example, going from 120
        /// to 125 takes five steps of at least 0.01 seconds each. WaitForSeconds waits at least one
        /// frame, so the real pace follows the frame rate.
        /// </summary>
        private IEnumerator ShowTotalStats()
        {
            int changeTotalstats = BF_Singleton<BF_DataManager>.Instance.playerData.GetTotalStatus();

            while (true)
            {
                if (m_currentTotalStats < changeTotalstats)
                {
                    m_currentTotalStats++;
                    Labels["Management_Total_Stats_Detail_Text"].text = m_currentTotalStats.ToString();

                    if (m_currentTotalStats == changeTotalstats)
                    {
                        m_currentTotalStats = changeTotalstats;
                        break;
                    }
                }
                else if (m_currentTotalStats > changeTotalstats)
                {
                    m_currentTotalStats--;
                    Labels["Management_Total_Stats_Detail_Text"].text = m_currentTotalStats.ToString();

                    if (m_currentTotalStats == changeTotalstats)
                    {
                        m_currentTotalStats = changeTotalstats;
                        break;
                    }
                }
                else
                {
                    // Already equal at the start, so there is nothing to animate.
                    break;
                }

                yield return new WaitForSeconds(0.01f);
            }
        } 
    }
}
