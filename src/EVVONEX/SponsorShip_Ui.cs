/*
 * Runs a sponsor-item screen made of a main category menu and eight category lists, and shows one
 * at a time through RectTransforms looked up by name. A button handler or OpenUri hides the menu
 * and opens a list. Opening scans the whole sponsor table for that category's key range and
 * creates or refreshes one slot per matching entry, marking its gain way and whether the player
 * owns it. Each open stores the category name as the URI and registers a close method, which
 * unregisters itself and shows the menu again. Purchases pass the chosen key and category through
 * two fields to a popup callback that charges diamonds and refreshes the list.
 */
namespace EVVONEX {
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;
    using LORNEREX;
    using GalaSoft.MvvmLight.Ioc;
    /// <summary>
    /// Screen component built on IBaseUi. Every panel it touches comes from the inherited
    /// RectTransforms lookup, indexed by object name, so each key string in this class must match a
    /// scene object's name exactly. The constants below are assembled into those keys at run time.
    /// </summary>
    public class SponsorShip_Ui : IBaseUi {
        /// <summary>
        /// Category of the item a purchase was started for. PurchaseSponsorItem sets it and
        /// CallbackSponsorItemPurchaseCompleted reads it, because the popup callback takes no
        /// arguments. If a second purchase starts before the first callback runs, the second
        /// purchase's category replaces the first.
        /// </summary>
        private BF_Enum.eSponsorType m_currentPurchaseType;
        /// <summary>
        /// Sponsor table key of the item being bought, paired with m_currentPurchaseType. The buy
        /// popups show it, and the purchase check uses it to look up the diamond cost and to grant
        /// the item.
        /// </summary>
        private int m_currentSponItemIndex;
        /// <summary>
        /// Template cloned once for each sponsor entry that has no slot yet under its category's
        /// content object. It must carry a SponsorShip_SetItemInfo component, because
        /// CreateSponsorObj fetches that component with GetComponent and calls it straight away.
        /// </summary>
        public GameObject m_sponItemPrefeb;
        public GameObject m_slidePopupObj;

        #region Sponsor Names
        /// <summary>
        /// Category tokens placed into "SponsorShip_{0}_Content" to find each list's scroll
        /// content. For example, CAP gives "SponsorShip_cap_Content". They also match the middle
        /// part of the list names handled in OnEnable, such as "SponsorShip_cap_List". Changing a
        /// token means renaming both scene objects.
        /// </summary>
        private const string CAP          = "cap";
        private const string SUNGLASS     = "sunglass";
        private const string TSHIRT_FRONT = "shirt_front";
        private const string TSHIRT_BACK  = "shirt_back";
        /// <summary>
        /// "shirt_arm" is paired with eSponsorType.Arm rather than a shirt-named enum member. It
        /// fills "SponsorShip_shirt_arm_Content".
        /// </summary>
        private const string TSHIRT_ARM   = "shirt_arm";
        private const string PANTS_FRONT  = "pants_front";
        private const string PANTS_BACK   = "pants_back";
        /// <summary>
        /// The boat token is used the same way as the clothing tokens, even though the boat list
        /// holds keys from a separate range (1501 to 1599).
        /// </summary>
        private const string BOAT         = "boat";
        #endregion

        #region Sponsor Thumbnail Paths
        /// <summary>
        /// Resource path templates with one {0} placeholder that receives the sponsor table key.
        /// Each fill method passes its own template down to slot setup, so a key is always
        /// formatted with the template of the key range it was found in.
        /// </summary>
        private const string SPONSOR_CAP_PATH         = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}";
        private const string SPONSOR_SUNGLASSES_PATH  = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}";
        private const string SPONSOR_SHIRT_FRONT_PATH = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}";
        private const string SPONSOR_SHIRT_BACK_PATH  = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}";
        /// <summary>
        /// Arm items take their thumbnails from the top_side folder. The template passed in decides
        /// which image a slot gets, not the constant's name.
        /// </summary>
        private const string SPONSOR_ARM_PATH         = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}";
        private const string SPONSOR_PANTS_FRONT_PATH = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}";
        private const string SPONSOR_PANTS_BACK_PATH  = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}";
        /// <summary>
        /// The boat template is used only by Set_Sponsor_BoatItem, for keys 1501 to 1599.
        /// </summary>
        private const string SPONSOR_BOAT_PATH        = "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_boat/SYSAFEN_sponsor_boat_thum{0}";
        #endregion

        #region UI_LOGIC
        /// <summary>
        /// Builds the inherited lookup tables before anything reads them. Unity calls Awake before
        /// OnEnable on the same object, so the RectTransforms lookups in OnEnable find filled
        /// tables on the first activation.
        /// </summary>
        private void Awake() {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
        }

        /// <summary>
        /// Each time the screen becomes active, it returns to the main menu with all eight category
        /// lists hidden. A list that was open when the screen was last disabled therefore does not
        /// reappear on its own.
        /// </summary>
        private void OnEnable() {
            // The menu and each list get an explicit active state rather than a toggle, so running
            // this twice gives the same result.
            RectTransforms["SponsorShip_Sponsor_List"].gameObject.SetActive(true);

            // These eight names are the "SponsorShip_{token}_List" forms of the category
            // constants. A new category needs its list added here, or it could stay visible on
            // re-entry.
            RectTransforms["SponsorShip_cap_List"].gameObject.SetActive(false);
            RectTransforms["SponsorShip_sunglass_List"].gameObject.SetActive(false);
            RectTransforms["SponsorShip_shirt_front_List"].gameObject.SetActive(false);
            RectTransforms["SponsorShip_shirt_back_List"].gameObject.SetActive(false);
            RectTransforms["SponsorShip_shirt_arm_List"].gameObject.SetActive(false);
            RectTransforms["SponsorShip_pants_front_List"].gameObject.SetActive(false);
            RectTransforms["SponsorShip_pants_back_List"].gameObject.SetActive(false);
            RectTransforms["SponsorShip_boat_List"].gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the main category menu. Every category close method ends by calling it, so leaving
        /// a list returns to the menu.
        /// </summary>
        private void Open_SponsorList() {
            RectTransforms["SponsorShip_Sponsor_List"].gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the main menu. The button handlers pass this same method to UnregisterBackEvent
        /// just before opening a category list.
        /// </summary>
        private void Close_SponsorList() {
            RectTransforms["SponsorShip_Sponsor_List"].gameObject.SetActive(false);
        }

        /// <summary>
        /// Restores a category list from a navigation URI. The URI is the enum member name that the
        /// Open methods store through SetUriInCurrentGameUi. For example, "Boat" parses to
        /// eSponsorType.Boat and runs Open_SponBoatList, which also refills the list.
        /// </summary>
        public override void OpenUri(string uri) {
            // Enum.Parse with this overload is case sensitive and throws ArgumentException for a
            // name that is not a member, so the URI must match a member name exactly. A numeric
            // string is also accepted and becomes the enum value with that number.
            BF_Enum.eSponsorType type = (BF_Enum.eSponsorType)Enum.Parse(typeof(BF_Enum.eSponsorType), uri);
            // Each case opens one list. Opening also fills the list, stores the URI again and
            // registers the list's back event. A parsed value with no case here opens nothing, and
            // the main menu is still hidden below.
            switch (type) {
                case BF_Enum.eSponsorType.Cap:
                    Open_SponCapList();
                    break;
                case BF_Enum.eSponsorType.PantsFront:
                    Open_SponPants_FrontList();
                    break;
                case BF_Enum.eSponsorType.PantsBack:
                    Open_SponPants_BackList();
                    break;

                case BF_Enum.eSponsorType.Boat:
                    Open_SponBoatList();
                    break;

                case BF_Enum.eSponsorType.Sunglasses:
                    Open_SponSunglassList();
                    break;

                case BF_Enum.eSponsorType.TShirtFront:
                    Open_SponShirt_FrontList();
                    break;

                case BF_Enum.eSponsorType.TShirtBack:
                    Open_SponShirt_BackList();
                    break;

                case BF_Enum.eSponsorType.Arm:
                    Open_SponShirt_ArmList();
                    break;
            }

            // Runs after the switch, so the main menu is hidden whichever list was opened. Without
            // it, both the menu and the list would be visible, because the Open methods never hide
            // the menu themselves.
            Close_SponsorList();
        }
        #endregion  UI_LOGIC

        #region BUTTON_CLICK
        /// <summary>
        /// Handler for the cap entry of the main menu. It plays the tap sound, removes
        /// Close_SponsorList from the back events, hides the menu, then opens the cap list for keys
        /// 801 to 899. Opening registers Close_SponCapList as the back action while the list is up.
        /// </summary>
        public void Button_SponCapList() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            // Close_SponsorList is removed before the list's own close method is registered, so it
            // is not among the back events while a category list is showing.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            Close_SponsorList();
            // The menu is hidden first and the list opened second. The Open method only shows its
            // list and leaves the menu's state unchanged.
            Open_SponCapList();
        }

        /// <summary>
        /// Sunglasses counterpart of Button_SponCapList. It opens the list for keys 901 to 999 and
        /// leaves Close_SponSunglassList as the back action.
        /// </summary>
        public void Button_SponSunglassList() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            Close_SponsorList();
            Open_SponSunglassList();
        }

        /// <summary>
        /// Shirt-front entry of the main menu. Same sequence as the cap handler, for keys 1001 to
        /// 1099.
        /// </summary>
        public void Button_SponShirt_FrontList() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            Close_SponsorList();
            Open_SponShirt_FrontList();
        }

        /// <summary>
        /// Shirt-back entry of the main menu. Same sequence, for keys 1101 to 1199.
        /// </summary>
        public void Button_SponShirt_BackList() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            Close_SponsorList();
            Open_SponShirt_BackList();
        }

        /// <summary>
        /// Arm entry of the main menu. It opens the list for keys 1201 to 1299, which uses the
        /// shirt_arm content and the top_side thumbnails.
        /// </summary>
        public void Button_SponShirt_ArmList() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            Close_SponsorList();
            Open_SponShirt_ArmList();
        }

        /// <summary>
        /// Pants-front entry of the main menu. Same sequence, for keys 1301 to 1399.
        /// </summary>
        public void Button_SponPants_FrontList() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            Close_SponsorList();
            Open_SponPants_FrontList();
        }

        /// <summary>
        /// Pants-back entry of the main menu. Same sequence, for keys 1401 to 1499.
        /// </summary>
        public void Button_SponPants_BackList() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            Close_SponsorList();
            Open_SponPants_BackList();
        }

        /// <summary>
        /// Boat entry of the main menu. Same sequence, for keys 1501 to 1599.
        /// </summary>
        public void Button_SponBoatList() {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            Close_SponsorList();
            Open_SponBoatList();
        }
        #endregion BUTTON_CLICK

        #region SPONSOR_UI_LOGIC
        /// <summary>
        /// Shows the cap list and brings it up to date. The list is refilled on every open, so
        /// items bought or gained since the last visit appear with their current held state.
        /// Callers hide the main menu themselves.
        /// </summary>
        private void Open_SponCapList() {
            RectTransforms["SponsorShip_cap_List"].gameObject.SetActive(true);
            // Moves the scroll content back to anchored position zero, so each open starts from
            // the same offset. The Vector3 is converted implicitly to the Vector2
            // anchoredPosition, and its z value is dropped.
            RectTransforms["SponsorShip_cap_Content"].anchoredPosition = new Vector3(0, 0, 0);

            //캡 아이템 항목	
            Set_Sponsor_CapItem(CAP, BF_Enum.eSponsorType.Cap);
            // Records "Cap" as this screen's URI. OpenUri parses the same name back, so the enum
            // ToString here and the Enum.Parse there must stay in step.
            UiNavigation.SetUriInCurrentGameUi(BF_Enum.eSponsorType.Cap.ToString());
            // While the cap list is up, the back action is Close_SponCapList, which removes this
            // registration again.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponCapList);
        }

        /// <summary>
        /// Undoes Open_SponCapList: it hides the list, drops its back event and shows the main
        /// menu. Slots created under the cap content stay in place and are reused by name on the
        /// next open.
        /// </summary>
        public void Close_SponCapList() {
            RectTransforms["SponsorShip_cap_List"].gameObject.SetActive(false);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponCapList);
            Open_SponsorList();
        }

        /// <summary>
        /// Sunglasses version of the open sequence: show the list, reset the scroll offset, fill it
        /// from keys 901 to 999, store "Sunglasses" as the URI, then register the close method.
        /// </summary>
        private void Open_SponSunglassList() {
            RectTransforms["SponsorShip_sunglass_List"].gameObject.SetActive(true);
            RectTransforms["SponsorShip_sunglass_Content"].anchoredPosition = new Vector3(0, 0, 0);

            // The SUNGLASS token points the fill at "SponsorShip_sunglass_Content", the same
            // object the reset line just moved.
            Set_Sponsor_SunglassItem(SUNGLASS, BF_Enum.eSponsorType.Sunglasses);
            UiNavigation.SetUriInCurrentGameUi(BF_Enum.eSponsorType.Sunglasses.ToString());
            // Registered last, after the list is filled, so the back action exists only once the
            // list is fully set up.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponSunglassList);
        }

        /// <summary>
        /// Closes the sunglasses list and returns to the main menu. The unregister call passes the
        /// same method that Open_SponSunglassList registered.
        /// </summary>
        public void Close_SponSunglassList() {
            RectTransforms["SponsorShip_sunglass_List"].gameObject.SetActive(false);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponSunglassList);
            Open_SponsorList();
        }

        /// <summary>
        /// Opens the shirt-front list for keys 1001 to 1099, using the "shirt_front" content object
        /// and the top_front thumbnail template.
        /// </summary>
        private void Open_SponShirt_FrontList() {
            RectTransforms["SponsorShip_shirt_front_List"].gameObject.SetActive(true);
            RectTransforms["SponsorShip_shirt_front_Content"].anchoredPosition = new Vector3(0, 0, 0);

            Set_Sponsor_Shirt_FrontItem(TSHIRT_FRONT, BF_Enum.eSponsorType.TShirtFront);
            // Stores "TShirtFront", the name OpenUri expects in order to reach
            // Open_SponShirt_FrontList.
            UiNavigation.SetUriInCurrentGameUi(BF_Enum.eSponsorType.TShirtFront.ToString());
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponShirt_FrontList);
        }

        /// <summary>
        /// Hides the shirt-front list, removes its back event and shows the main menu. Its slots
        /// are kept for the next open.
        /// </summary>
        public void Close_SponShirt_FrontList() {
            RectTransforms["SponsorShip_shirt_front_List"].gameObject.SetActive(false);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponShirt_FrontList);
            Open_SponsorList();
        }

        /// <summary>
        /// Opens the shirt-back list for keys 1101 to 1199, using the "shirt_back" content and the
        /// top_back thumbnails.
        /// </summary>
        private void Open_SponShirt_BackList() {
            RectTransforms["SponsorShip_shirt_back_List"].gameObject.SetActive(true);
            RectTransforms["SponsorShip_shirt_back_Content"].anchoredPosition = new Vector3(0, 0, 0);

            Set_Sponsor_Shirt_BackItem(TSHIRT_BACK, BF_Enum.eSponsorType.TShirtBack);
            // Stores "TShirtBack" so OpenUri can reopen this list.
            UiNavigation.SetUriInCurrentGameUi(BF_Enum.eSponsorType.TShirtBack.ToString());
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponShirt_BackList);
        }

        /// <summary>
        /// Hides the shirt-back list, removes its back event and shows the main menu.
        /// </summary>
        public void Close_SponShirt_BackList() {
            RectTransforms["SponsorShip_shirt_back_List"].gameObject.SetActive(false);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponShirt_BackList);
            Open_SponsorList();
        }

        /// <summary>
        /// Opens the arm list for keys 1201 to 1299. The URI and type are Arm, while the content
        /// object and token are named shirt_arm.
        /// </summary>
        private void Open_SponShirt_ArmList() {
            RectTransforms["SponsorShip_shirt_arm_List"].gameObject.SetActive(true);
            RectTransforms["SponsorShip_shirt_arm_Content"].anchoredPosition = new Vector3(0, 0, 0);

            Set_Sponsor_Shirt_ArmItem(TSHIRT_ARM, BF_Enum.eSponsorType.Arm);
            // Stores "Arm". OpenUri's Arm case routes this back to Open_SponShirt_ArmList.
            UiNavigation.SetUriInCurrentGameUi(BF_Enum.eSponsorType.Arm.ToString());
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponShirt_ArmList);
        }

        /// <summary>
        /// Hides the arm list, removes its back event and shows the main menu.
        /// </summary>
        public void Close_SponShirt_ArmList() {
            RectTransforms["SponsorShip_shirt_arm_List"].gameObject.SetActive(false);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponShirt_ArmList);
            Open_SponsorList();
        }

        /// <summary>
        /// Opens the pants-front list for keys 1301 to 1399, using the "pants_front" content and
        /// the bottom_front thumbnails.
        /// </summary>
        private void Open_SponPants_FrontList() {
            RectTransforms["SponsorShip_pants_front_List"].gameObject.SetActive(true);
            RectTransforms["SponsorShip_pants_front_Content"].anchoredPosition = new Vector3(0, 0, 0);
            
            Set_Sponsor_Pants_FrontItem(PANTS_FRONT, BF_Enum.eSponsorType.PantsFront);
            // Stores "PantsFront" so OpenUri can reopen this list.
            UiNavigation.SetUriInCurrentGameUi(BF_Enum.eSponsorType.PantsFront.ToString());
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponPants_FrontList);
        }

        /// <summary>
        /// Hides the pants-front list, removes its back event and shows the main menu.
        /// </summary>
        public void Close_SponPants_FrontList() {
            RectTransforms["SponsorShip_pants_front_List"].gameObject.SetActive(false);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponPants_FrontList);
            Open_SponsorList();
        }

        /// <summary>
        /// Opens the pants-back list for keys 1401 to 1499, using the "pants_back" content and the
        /// bottom_back thumbnails.
        /// </summary>
        private void Open_SponPants_BackList() {
            RectTransforms["SponsorShip_pants_back_List"].gameObject.SetActive(true);
            RectTransforms["SponsorShip_pants_back_Content"].anchoredPosition = new Vector3(0, 0, 0);

            Set_Sponsor_Pants_BackItem(PANTS_BACK, BF_Enum.eSponsorType.PantsBack);
            // Stores "PantsBack" so OpenUri can reopen this list.
            UiNavigation.SetUriInCurrentGameUi(BF_Enum.eSponsorType.PantsBack.ToString());
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponPants_BackList);
        }

        /// <summary>
        /// Hides the pants-back list, removes its back event and shows the main menu.
        /// </summary>
        public void Close_SponPants_BackList() {
            RectTransforms["SponsorShip_pants_back_List"].gameObject.SetActive(false);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponPants_BackList);
            Open_SponsorList();
        }

        /// <summary>
        /// Opens the boat list for keys 1501 to 1599, using the "boat" content and the boat
        /// thumbnail template.
        /// </summary>
        private void Open_SponBoatList() {
            RectTransforms["SponsorShip_boat_List"].gameObject.SetActive(true);
            RectTransforms["SponsorShip_boat_Content"].anchoredPosition = new Vector3(0, 0, 0);

            Set_Sponsor_BoatItem(BOAT, BF_Enum.eSponsorType.Boat);
            // Stores "Boat". OpenUri's Boat case routes this back here.
            UiNavigation.SetUriInCurrentGameUi(BF_Enum.eSponsorType.Boat.ToString());
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_SponBoatList);
        }

        /// <summary>
        /// Hides the boat list, removes its back event and shows the main menu.
        /// </summary>
        public void Close_SponBoatList() {
            RectTransforms["SponsorShip_boat_List"].gameObject.SetActive(false);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponBoatList);
            Open_SponsorList();
        }

        /// <summary>
        /// Refreshes a slot that already exists for a key. It reactivates the slot and passes the
        /// key, formatted thumbnail path, category and gain way to its SponsorShip_SetItemInfo,
        /// then sets the buy or go-area control and the held marker. CreateSponsorObj performs the
        /// same configuration on a new clone, so a change to how slots look has to be made in both.
        /// </summary>
        private void SetSponObj(GameObject _obj, int _index, string _path, BF_Enum.eSponsorType _type, SPONSOR_GETWAY _way) {
            // Reactivates the slot in case it was switched off. Calling .gameObject on a
            // GameObject returns the same object.
            _obj.gameObject.SetActive(true);
            SponsorShip_SetItemInfo comp = _obj.GetComponent<SponsorShip_SetItemInfo>();
            // The table key fills {0}. For example, SPONSOR_CAP_PATH with index 805 gives
            // ".../Sponsor_cap/SYSAFEN_sponsor_cap_thum805".
            string resource_path = string.Format(_path, _index);
            comp.SetInfo(_index, resource_path, _type, _way);
            // Cash items show the buy control and hide the go-area control. Every other gain way
            // does the reverse, so after this block one of the two controls is on and the other
            // off.
            if (_way == SPONSOR_GETWAY.CASH) {
                comp.Active_OffGoAreaObj();
                comp.Active_OnBuyObj();
            }
            else {
                comp.Active_OffBuyObj();
                comp.Active_OnGoAreaObj();
            }

            // Ownership is asked of PlayerViewModel on every refresh, so an item granted by a
            // purchase shows as held the next time its list is filled.
            if (IsCheckHaveItem(_index, _type))
                comp.Active_OnHold();
            else
                comp.Active_OffHold();
        }

        /// <summary>
        /// Creates the slot for a key that has none yet. It clones m_sponItemPrefeb under
        /// "SponsorShip_{_name}_Content", names the clone after the key, and configures it in the
        /// same way as SetSponObj.
        /// </summary>
        private void CreateSponsorObj(int _index, string _name, string _path, BF_Enum.eSponsorType _type, SPONSOR_GETWAY _way) {
            // The parent is looked up from the token. For example, _name "boat" gives the object
            // registered as "SponsorShip_boat_Content", the same object the fill methods search
            // for existing slots.
            var item = IBaseUi.CreateChild(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].gameObject, m_sponItemPrefeb);
            // Activated explicitly, so a prefab saved inactive still produces a visible slot.
            item.SetActive(true);
            // The name must be exactly "SponsorShip_item_slot" followed by the key, for example
            // "SponsorShip_item_slot1203". The fill methods find slots by this name, so any other
            // name would make every open add another copy instead of reusing the first.
            item.name = string.Format("SponsorShip_item_slot{0}", _index);
            SponsorShip_SetItemInfo comp = item.GetComponent<SponsorShip_SetItemInfo>();
            // Same formatting as in SetSponObj. For example, sunglasses key 905 with
            // SPONSOR_SUNGLASSES_PATH gives a resource name ending in "thum905".
            string resource_path = string.Format(_path, _index);
            comp.SetInfo(_index, resource_path, _type, _way);

            // Same rule as in SetSponObj: cash shows buy and hides go-area, and any other gain way
            // shows go-area and hides buy.
            if (_way == SPONSOR_GETWAY.CASH) {
                comp.Active_OffGoAreaObj();
                comp.Active_OnBuyObj();
            }
            else {
                comp.Active_OffBuyObj();
                comp.Active_OnGoAreaObj();
            }

            // A freshly created slot still checks ownership, because the item may already be owned
            // the first time the list is built.
            if (IsCheckHaveItem(_index, _type))
                comp.Active_OnHold();
            else
                comp.Active_OffHold();
        }

        /// <summary>
        /// Fills the cap list from the full sponsor table, keeping keys 801 to 899; both bounds are
        /// strict, so 800 and 900 are left out. Scenario, tournament and lucky entries are shown
        /// only when gainLocationIndex lies from 10000 to 49999, while reward box, cash and
        /// roulette entries are shown at any location. An entry that fits none of these gets no
        /// slot, and any existing slot for it is not changed.
        /// </summary>
        private void Set_Sponsor_CapItem(string _name, BF_Enum.eSponsorType _type) {
            // GetTblSponsor returns the table keyed by item index. Every category fill reads the
            // same table and filters by key range, so each fill scans all entries.
            Dictionary<int, tbl_sponsor> capspon = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
            // New slots are created in the order the table is enumerated.
            foreach (KeyValuePair<int, tbl_sponsor> item in capspon) {
                // For example, key 812 passes this check. Key 900 fails it and falls in no
                // category, because the sunglasses range starts above 900.
                if (item.Key > 800 && item.Key < 900) {
                    // First location band, 10000 to 19999. The four bands do not overlap, so a
                    // scenario, tournament or lucky entry enters at most one of them.
                    if (item.Value.gainLocationIndex >= 10000 && item.Value.gainLocationIndex < 20000) {
                        // A scenario entry looks for its slot by name under the cap content. If
                        // one is found it is refreshed in place; otherwise a slot is created.
                        // Transform.Find with a plain name searches only direct children, so slots
                        // must stay direct children of the content object.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        // Tournament entries take the same find-or-create path. SetSponObj and
                        // CreateSponsorObj treat them like every other non-cash way: the go-area
                        // control is shown and the buy control hidden.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        // Lucky entries in the first band. Apart from the gain way passed down,
                        // this is the same find-or-create step.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Second band, 20000 to 29999. For example, a lucky entry at gainLocationIndex
                    // 25000 reaches only the lucky branch below.
                    if (item.Value.gainLocationIndex >= 20000 && item.Value.gainLocationIndex < 30000) {
                        // Scenario in the second band. The gain way passed to the slot is the
                        // constant written here, which equals the entry's own gainwayType because
                        // of the check above.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Third band, 30000 to 39999, with the same three gain-way checks.
                    if (item.Value.gainLocationIndex >= 30000 && item.Value.gainLocationIndex < 40000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type,SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type,SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Last band, 40000 to 49999. A scenario, tournament or lucky entry below
                    // 10000, or at 50000 or above, matches none of the bands and gets no slot.
                    if (item.Value.gainLocationIndex >= 40000 && item.Value.gainLocationIndex < 50000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Checked outside the location bands, so a reward-box entry is shown whatever
                    // its gainLocationIndex, for example 0 or 90000.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.REWARDBOX) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                    }

                    // Cash entries are also shown at any location. They are the only entries whose
                    // slot gets the buy control instead of the go-area control.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.CASH) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.CASH);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.CASH);
                    }

                    // Roulette entries are shown at any location, like reward box and cash, and
                    // get the go-area control.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.ROULLETE) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_CAP_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the sunglasses list with keys 901 to 999 and the sunglasses thumbnail template.
        /// The filter is the same as in the cap fill: banded scenario, tournament and lucky
        /// entries, plus reward box, cash and roulette at any location.
        /// </summary>
        private void Set_Sponsor_SunglassItem(string _name, BF_Enum.eSponsorType _type) {
            // Same shared table as every category; only the key range below limits this fill to
            // sunglasses.
            Dictionary<int, tbl_sponsor> sunglasses = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
            foreach (KeyValuePair<int, tbl_sponsor> item in sunglasses) {
                // Strict bounds: key 901 passes and key 1000 does not. Key 1000 is also excluded
                // by the shirt-front range, which starts above 1000.
                if (item.Key > 900 && item.Key < 1000) {
                    // Band 10000 to 19999 for the sunglasses entries.
                    if (item.Value.gainLocationIndex >= 10000 && item.Value.gainLocationIndex < 20000) {
                        // For example, key 905 with gainwayType SCENARIO at 12000 looks for
                        // "SponsorShip_item_slot905" under the sunglass content. It creates the
                        // slot on the first open and refreshes it on later ones.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        // Tournament entries in the first band, using the same find-or-create
                        // step.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        // Lucky entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Band 20000 to 29999.
                    if (item.Value.gainLocationIndex >= 20000 && item.Value.gainLocationIndex < 30000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Band 30000 to 39999.
                    if (item.Value.gainLocationIndex >= 30000 && item.Value.gainLocationIndex < 40000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Band 40000 to 49999; a banded gain way outside all four bands gets no slot.
                    if (item.Value.gainLocationIndex >= 40000 && item.Value.gainLocationIndex < 50000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Reward-box sunglasses are shown regardless of location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.REWARDBOX) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                    }

                    // Cash sunglasses are shown regardless of location, and their slots get the
                    // buy control.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.CASH) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.CASH);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.CASH);
                    }

                    // Roulette sunglasses are shown regardless of location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.ROULLETE) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_SUNGLASSES_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the shirt-front list with keys 1001 to 1099, formatting thumbnails with the
        /// top_front template. It uses the same gain-way and location filter as the other fills.
        /// </summary>
        private void Set_Sponsor_Shirt_FrontItem(string _name, BF_Enum.eSponsorType _type) {
            // Reads the shared sponsor table again; nothing from the previous category fill is
            // kept.
            Dictionary<int, tbl_sponsor> shirtfrontspon = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
            foreach (KeyValuePair<int, tbl_sponsor> item in shirtfrontspon) {
                // Example: key 1050 passes. Key 1100 fails and is also excluded from the
                // shirt-back range, which starts above 1100.
                if (item.Key > 1000 && item.Key < 1100) {
                    // First band, 10000 to 19999.
                    if (item.Value.gainLocationIndex >= 10000 && item.Value.gainLocationIndex < 20000) {
                        // Scenario shirt-front entries: refresh the slot named after the key if it
                        // exists, otherwise create it under "SponsorShip_shirt_front_Content".
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        // Tournament entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        // Lucky entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Second band, 20000 to 29999.
                    if (item.Value.gainLocationIndex >= 20000 && item.Value.gainLocationIndex < 30000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Third band, 30000 to 39999.
                    if (item.Value.gainLocationIndex >= 30000 && item.Value.gainLocationIndex < 40000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Fourth band, 40000 to 49999.
                    if (item.Value.gainLocationIndex >= 40000 && item.Value.gainLocationIndex < 50000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Reward-box shirt fronts are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.REWARDBOX) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                    }

                    // Cash shirt fronts are shown at any location and get the buy control.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.CASH) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.CASH);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.CASH);
                    }

                    // Roulette shirt fronts are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.ROULLETE) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_FRONT_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the shirt-back list with keys 1101 to 1199 and the top_back thumbnails. It applies
        /// the same banded and unbanded gain-way filter as the other categories.
        /// </summary>
        private void Set_Sponsor_Shirt_BackItem(string _name, BF_Enum.eSponsorType _type) {
            // Shared table; the key range below selects the shirt-back entries.
            Dictionary<int, tbl_sponsor> shirtbackspon = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
            foreach (KeyValuePair<int, tbl_sponsor> item in shirtbackspon) {
                // Key 1101 is the first accepted value and key 1199 the last.
                if (item.Key > 1100 && item.Key < 1200) {
                    // First band, 10000 to 19999.
                    if (item.Value.gainLocationIndex >= 10000 && item.Value.gainLocationIndex < 20000) {
                        // For example, key 1120 with gainwayType SCENARIO at 10500 creates or
                        // refreshes "SponsorShip_item_slot1120" with a path ending in "thum1120".
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        // Tournament entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        // Lucky entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Second band, 20000 to 29999.
                    if (item.Value.gainLocationIndex >= 20000 && item.Value.gainLocationIndex < 30000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Third band, 30000 to 39999.
                    if (item.Value.gainLocationIndex >= 30000 && item.Value.gainLocationIndex < 40000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Fourth band, 40000 to 49999.
                    if (item.Value.gainLocationIndex >= 40000 && item.Value.gainLocationIndex < 50000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Reward-box shirt backs are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.REWARDBOX) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                    }

                    // Cash shirt backs are shown at any location and get the buy control.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.CASH) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.CASH);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.CASH);
                    }

                    // Roulette shirt backs are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.ROULLETE) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_SHIRT_BACK_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the arm list with keys 1201 to 1299, formatted with the top_side template and
        /// placed under the shirt_arm content. The filter is the same as in the other fills.
        /// </summary>
        private void Set_Sponsor_Shirt_ArmItem(string _name, BF_Enum.eSponsorType _type) {
            // Shared table; the key range below selects the arm entries.
            Dictionary<int, tbl_sponsor> shirtarmspon = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
            foreach (KeyValuePair<int, tbl_sponsor> item in shirtarmspon) {
                // Keys 1200 and 1300 both fail this check.
                if (item.Key > 1200 && item.Key < 1300) {
                    // First band, 10000 to 19999.
                    if (item.Value.gainLocationIndex >= 10000 && item.Value.gainLocationIndex < 20000) {
                        // Scenario arm entries look for their slot under
                        // "SponsorShip_shirt_arm_Content", the object that Open_SponShirt_ArmList
                        // reset just before this call.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        // Tournament entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        // Lucky entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Second band, 20000 to 29999.
                    if (item.Value.gainLocationIndex >= 20000 && item.Value.gainLocationIndex < 30000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Third band, 30000 to 39999.
                    if (item.Value.gainLocationIndex >= 30000 && item.Value.gainLocationIndex < 40000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Fourth band, 40000 to 49999.
                    if (item.Value.gainLocationIndex >= 40000 && item.Value.gainLocationIndex < 50000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Reward-box arm items are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.REWARDBOX) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                    }

                    // Cash arm items are shown at any location. Buying one later logs "BUYtSide"
                    // and reruns this fill.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.CASH) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.CASH);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.CASH);
                    }

                    // Roulette arm items are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.ROULLETE) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_ARM_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the pants-front list with keys 1301 to 1399 and the bottom_front thumbnails, using
        /// the same filter as the other fills.
        /// </summary>
        private void Set_Sponsor_Pants_FrontItem(string _name, BF_Enum.eSponsorType _type) {
            // Shared table; the key range below selects the pants-front entries.
            Dictionary<int, tbl_sponsor> pantsfrontspon = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
            foreach (KeyValuePair<int, tbl_sponsor> item in pantsfrontspon) {
                // For example, key 1350 passes, while keys 1300 and 1400 fail.
                if (item.Key > 1300 && item.Key < 1400) {
                    // First band, 10000 to 19999.
                    if (item.Value.gainLocationIndex >= 10000 && item.Value.gainLocationIndex < 20000) {
                        // Scenario pants-front entries go through the same find-or-create step
                        // under "SponsorShip_pants_front_Content".
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        // Tournament entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type,SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        // Lucky entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Second band, 20000 to 29999.
                    if (item.Value.gainLocationIndex >= 20000 && item.Value.gainLocationIndex < 30000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Third band, 30000 to 39999.
                    if (item.Value.gainLocationIndex >= 30000 && item.Value.gainLocationIndex < 40000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Fourth band, 40000 to 49999.
                    if (item.Value.gainLocationIndex >= 40000 && item.Value.gainLocationIndex < 50000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Reward-box pants fronts are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.REWARDBOX) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                    }

                    // Cash pants fronts are shown at any location and get the buy control.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.CASH) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.CASH);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.CASH);
                    }

                    // Roulette pants fronts are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.ROULLETE) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_FRONT_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the pants-back list with keys 1401 to 1499 and the bottom_back thumbnails, using
        /// the same filter as the other fills.
        /// </summary>
        private void Set_Sponsor_Pants_BackItem(string _name, BF_Enum.eSponsorType _type) {
            // Shared table; the key range below selects the pants-back entries.
            Dictionary<int, tbl_sponsor> pantsbackspon = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
            foreach (KeyValuePair<int, tbl_sponsor> item in pantsbackspon) {
                // Keys 1400 and 1500 both fail this check, so neither pants list includes them.
                if (item.Key > 1400 && item.Key < 1500) {
                    // First band, 10000 to 19999.
                    if (item.Value.gainLocationIndex >= 10000 && item.Value.gainLocationIndex < 20000) {
                        // For example, key 1402 with gainwayType SCENARIO at 19999 is still in
                        // this band, because its upper bound is exclusive only at 20000.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        // Tournament entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        // Lucky entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Second band, 20000 to 29999. An entry at exactly 20000 belongs here, not to
                    // the first band.
                    if (item.Value.gainLocationIndex >= 20000 && item.Value.gainLocationIndex < 30000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Third band, 30000 to 39999.
                    if (item.Value.gainLocationIndex >= 30000 && item.Value.gainLocationIndex < 40000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Fourth band, 40000 to 49999.
                    if (item.Value.gainLocationIndex >= 40000 && item.Value.gainLocationIndex < 50000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Reward-box pants backs are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.REWARDBOX) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                    }

                    // Cash pants backs are shown at any location and get the buy control.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.CASH) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.CASH);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.CASH);
                    }

                    // Roulette pants backs are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.ROULLETE) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_PANTS_BACK_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the boat list with keys 1501 to 1599 and the boat thumbnail template, using the
        /// same filter as the clothing categories.
        /// </summary>
        private void Set_Sponsor_BoatItem(string _name, BF_Enum.eSponsorType _type) {
            // Shared table; the key range below selects the boat entries.
            Dictionary<int, tbl_sponsor> boatspon = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
            foreach (KeyValuePair<int, tbl_sponsor> item in boatspon) {
                // The highest range among the eight categories. Keys of 1600 and above fall in no
                // category.
                if (item.Key > 1500 && item.Key < 1600) {
                    // First band, 10000 to 19999.
                    if (item.Value.gainLocationIndex >= 10000 && item.Value.gainLocationIndex < 20000) {
                        // For example, key 1510 with gainwayType SCENARIO at 30000 skips this band
                        // and is handled by the scenario branch of the third band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        // Tournament entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        // Lucky entries in the first band.
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Second band, 20000 to 29999.
                    if (item.Value.gainLocationIndex >= 20000 && item.Value.gainLocationIndex < 30000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Third band, 30000 to 39999.
                    if (item.Value.gainLocationIndex >= 30000 && item.Value.gainLocationIndex < 40000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Fourth band, 40000 to 49999.
                    if (item.Value.gainLocationIndex >= 40000 && item.Value.gainLocationIndex < 50000) {
                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.SCENARIO) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.SCENARIO);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.TOURNAMENT) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.TOURNAMENT);
                        }

                        if (item.Value.gainwayType == (int)SPONSOR_GETWAY.LUCKY) {
                            if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                                SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                            else
                                CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.LUCKY);
                        }
                    }

                    // Reward-box boats are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.REWARDBOX) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.REWARDBOX);
                    }

                    // Cash boats are shown at any location and get the buy control.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.CASH) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.CASH);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.CASH);
                    }

                    // Roulette boats are shown at any location.
                    if (item.Value.gainwayType == (int)SPONSOR_GETWAY.ROULLETE) {
                        if (RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)) != null)
                            SetSponObj(RectTransforms[string.Format("SponsorShip_{0}_Content", _name)].Find(string.Format("SponsorShip_item_slot{0}", item.Key)).gameObject, item.Key, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                        else
                            CreateSponsorObj(item.Key, _name, SPONSOR_BOAT_PATH, _type, SPONSOR_GETWAY.ROULLETE);
                    }
                }
            }
        }

        #endregion SPONSOR_UI_LOGIC

        #region CommonGame
        /// <summary>
        /// Starts a purchase. It saves the key and category for the callback, then opens the
        /// item-buy popup with localized texts and CallbackSponsorItemPurchaseCompleted as its
        /// completion action. Nothing is charged here; diamonds are taken only in that callback.
        /// </summary>
        public void PurchaseSponsorItem(int _index, BF_Enum.eSponsorType _type, string _path, string _name, string _option) {
            // Saved before the popup opens, because the callback receives no arguments and reads
            // these two fields.
            m_currentSponItemIndex = _index;
            m_currentPurchaseType = _type;
            // Title and body come from the localization tables by key, so the wording changes
            // there, not here.
            string title_string = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");
            string message_string = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Info");

            // The popup gets the saved key, so it shows the item about to be bought. The
            // completion callback is wired only on this first popup.
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuy,
                                                                             title_string,
                                                                             message_string,
                                                                             m_currentSponItemIndex,
                                                                             CallbackSponsorItemPurchaseCompleted,
                                                                             true,
                                                                             null);
        }

        /// <summary>
        /// Runs when the buy popup completes. On a successful purchase it shows the completion
        /// popup, refills the bought item's category list, sends a category-named analytics event
        /// and asks the UI manager to show the base info UI. Otherwise it shows a notice whose
        /// action leads to the diamond shop.
        /// </summary>
        public void CallbackSponsorItemPurchaseCompleted() {
            // IsCheckBuy_SponsorItem both checks the price and performs the purchase, so this
            // condition has side effects and runs once per callback.
            if (IsCheckBuy_SponsorItem(m_currentSponItemIndex, m_currentPurchaseType)) {
                string title_string = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");
                string message_string = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Complete");
                // The completion popup gets a null callback, so nothing further is chained after
                // it.
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuyComplete,
                                                                                 title_string,
                                                                                 message_string,
                                                                                 m_currentSponItemIndex,
                                                                                 null,
                                                                                 true,
                                                                                 null);

                // The refill uses the same fill methods as opening a list, so existing slots are
                // refreshed through SetSponObj and the bought slot's held marker turns on. For
                // example, buying cap 812 reruns Set_Sponsor_CapItem and logs "BUYcap".
                switch (m_currentPurchaseType) {
                    case BF_Enum.eSponsorType.Cap:
                        Set_Sponsor_CapItem(CAP, BF_Enum.eSponsorType.Cap);
                        // Retention event named after the category bought. Each category case
                        // sends its own fixed name.
                        BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("BUYcap");
                        break;
                    case BF_Enum.eSponsorType.Sunglasses:
                        Set_Sponsor_SunglassItem(SUNGLASS, BF_Enum.eSponsorType.Sunglasses);
                        BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("BUYsun");
                        break;
                    case BF_Enum.eSponsorType.TShirtFront:
                        Set_Sponsor_Shirt_FrontItem(TSHIRT_FRONT, BF_Enum.eSponsorType.TShirtFront);
                        BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("BUYtFront");
                        break;
                    case BF_Enum.eSponsorType.TShirtBack:
                        Set_Sponsor_Shirt_BackItem(TSHIRT_BACK, BF_Enum.eSponsorType.TShirtBack);
                        BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("BUYtBack");
                        break;
                    case BF_Enum.eSponsorType.Arm:
                        Set_Sponsor_Shirt_ArmItem(TSHIRT_ARM, BF_Enum.eSponsorType.Arm);
                        // The arm category logs "BUYtSide", matching the top_side thumbnail folder
                        // rather than the Arm name.
                        BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("BUYtSide");
                        break;
                    case BF_Enum.eSponsorType.PantsFront:
                        Set_Sponsor_Pants_FrontItem(PANTS_FRONT, BF_Enum.eSponsorType.PantsFront);
                        BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("BUYbFront");
                        break;
                    case BF_Enum.eSponsorType.PantsBack:
                        Set_Sponsor_Pants_BackItem(PANTS_BACK, BF_Enum.eSponsorType.PantsBack);
                        BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("BUYbBack");
                        break;
                    case BF_Enum.eSponsorType.Boat:
                        Set_Sponsor_BoatItem(BOAT, BF_Enum.eSponsorType.Boat);
                        BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("BUYboat");
                        break;
                }
                // Reached only on success, after the diamonds were subtracted and the list
                // refilled.
                BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ShowBaseInfoUi(true);
            }
            else {
                // Failure path. Localized notice title and a message about too few diamonds.
                string title_string = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
                string message_string = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");
                // The notice's action is CallBackPurchaseShop, which leads to the shop.
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2,
                                                                                title_string,
                                                                                message_string,
                                                                                CallBackPurchaseShop,
                                                                                true);
            }
        }

        /// <summary>
        /// Pushes the shop screen and passes the name of Shop_Ui.GOODS.DIAMOND as its URI argument.
        /// </summary>
        public void CallBackPurchaseShop() {
            UiNavigation.PushGameUi(BF_Enum.eGameUi.Shop_Ui, Shop_Ui.GOODS.DIAMOND.ToString());
        }

        /// <summary>
        /// Charges and grants in one step. If the player's diamonds cover needDiamond for this key,
        /// it subtracts the cost, adds the item to PlayerViewModel under the category and returns
        /// true; otherwise it changes nothing and returns false. For example, 100 diamonds and a
        /// cost of 30 leave 70 with the item owned; exactly 30 also succeeds and leaves 0; 29
        /// fails.
        /// </summary>
        private bool IsCheckBuy_SponsorItem(int _index, BF_Enum.eSponsorType _type) {
            // The key must exist in the table. Dictionary indexing throws KeyNotFoundException for
            // a missing key, which would propagate out of the popup callback.
            Dictionary<int, tbl_sponsor> t_capspon = BF_Singleton<BF_Table>.Instance.GetTblSponsor();

            // Greater-or-equal comparison, so an exact balance is enough to buy.
            if (BF_Singleton<BF_DataManager>.Instance.playerData.GetDiamond() >= t_capspon[_index].needDiamond) {
                PlayerViewModel t_Model = SimpleIoc.Default.GetInstance<PlayerViewModel>();
                // Diamonds are subtracted before the item is added, and both steps happen only
                // inside this branch.
                BF_Singleton<BF_DataManager>.Instance.playerData.SubDiamond(t_capspon[_index].needDiamond);
                t_Model.AddSponsorItem(_type, _index);
                return true;
            }

            return false;
        }

        /// <summary>
        /// An item counts as owned when PlayerViewModel returns a non-null record for this category
        /// and key. Both slot setup methods call this to set the held marker.
        /// </summary>
        private bool IsCheckHaveItem(int _index, BF_Enum.eSponsorType _type) {
            PlayerViewModel t_Model = SimpleIoc.Default.GetInstance<PlayerViewModel>();

            // Looks up by category and key together, so the same key asked under another category
            // gets a separate answer.
            return t_Model.GetSponsorItem(_type, _index) != null;
        }
        #endregion  CommonGame
    }
}
