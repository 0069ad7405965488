/*
 * Runs a sponsor shop screen that switches between a category list panel and an item panel. The
 * item panel is filled with pooled rows for whichever of eight sponsor categories is chosen, and
 * items are sold for gold or diamonds. A category button or a navigation URI reaches
 * Open_SponsorItem, which clears old rows, filters the shared sponsor table by the category's type
 * code and registers a back event that returns to the list. Purchases store their index, category
 * and currency in fields because the popup callbacks take no arguments. The confirm callback
 * charges the player, rebuilds the rows and saves.
 */
using SYSAFEN;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;

/// <summary>
/// 게임 재화인 다이아, 골드로만 구매가 가능한 스폰서쉽 씨스템을 우리식으로 변경.
/// 하나의 Panel과 ListView만으로 입는 스폰서 아이템과 리스트, 배지아이템과 리스트로 여러개를 만들 필요없이 
/// 하나의 Contents로 여러 장비상자를 관리할 수 있도록 개선함.
/// </summary>
namespace BaseFrame
{
    public class SponsorShipViewController : ViewController
    {
        [SerializeField] Text _detailTileText;
        [SerializeField] Text _tipText;

        [SerializeField] GameObject _sponsorPrefeb;
        /// <summary>
        /// Pool that supplies the row instances placed under _scrollContent and takes them back in
        /// DeSpawnPool.
        /// </summary>
        [SerializeField] SpawnPool _pool;
        [SerializeField] RectTransform _scrollContent;

        [SerializeField] GameObject _sponsorListObj;
        [SerializeField] GameObject _sponsorViewObj;

        [SerializeField] Button _questionSponsorList;
        [SerializeField] Button _questionSponsorType;

        [SerializeField] Button[] _sponsorBtns; // 1 : 모자, 2 : 눈가리개, 3 : 팔, 4 : 가슴앞, 5 : 등, 6 : 하의 앞, 7 : 하의 뒤, 8 : 보트.

        /// <summary>
        /// Set when a category opens and again when a purchase starts; the category question-mark
        /// button and the rebuild after a purchase both read it.
        /// </summary>
        BF_Enum.eSponsorType _currentSponType;
        /// <summary>
        /// Set by PurchaseSponsorItem and read by the parameterless popup callbacks; starting
        /// another purchase before the first popup closes overwrites it, together with
        /// _currentSponItemIndex.
        /// </summary>
        BF_Enum.ePriceType _currentPurchaseType;

        int _currentSponItemIndex;
        
        PlayerViewModel _playerVm;
        InventoryViewModel _inventoryVm; 

        /// <summary>
        /// The whole sponsor table keyed by item index, loaded once in Awake; each category view is
        /// a filter over it by the entry's type field.
        /// </summary>
        Dictionary<int, tbl_sponsor> _sponsorDic;

        /// <summary>
        /// Wires the eight category buttons to their handlers by array position, so _sponsorBtns
        /// needs at least eight entries in the inspector or Awake throws IndexOutOfRangeException.
        /// </summary>
        void Awake()
        {
            _sponsorDic = BF_Singleton<BF_Table>.Instance.GetTblSponsor();

            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();

            _questionSponsorList.onClick.AddListener(ButtonQuestionMark_SponsorList);
            _questionSponsorType.onClick.AddListener(ButtonQuestionMark_SponsorType);

            _sponsorBtns[0].onClick.AddListener(Button_SponCapList);
            _sponsorBtns[1].onClick.AddListener(Button_SponSunglassList);
            _sponsorBtns[2].onClick.AddListener(Button_SponShirt_ArmList);
            _sponsorBtns[3].onClick.AddListener(Button_SponShirt_FrontList);
            _sponsorBtns[4].onClick.AddListener(Button_SponShirt_BackList);
            _sponsorBtns[5].onClick.AddListener(Button_SponPants_FrontList);
            _sponsorBtns[6].onClick.AddListener(Button_SponPants_BackList);
            _sponsorBtns[7].onClick.AddListener(Button_SponBoatList);
        }

        /// <summary>
        /// Called when the pool spawns this view: rows left from the previous visit are returned
        /// before the category list is shown, so a reopened screen starts without a stale item
        /// list.
        /// </summary>
        void OnSpawned()
        {
            Show();
            DeSpawnPool();
            Open_SponsorList();
        }

        /// <summary>
        /// Restores a category from the URI stored by Open_SponsorItem; System.Enum.Parse matches
        /// the string to an eSponsorType name and throws ArgumentException when it matches none, so
        /// the URI must be exactly a value's ToString().
        /// </summary>
        public override void OpenUri(string uri, List<object> parameters)
        {
            BF_Enum.eSponsorType uriparam = (BF_Enum.eSponsorType)System.Enum.Parse(typeof(BF_Enum.eSponsorType), uri);
            Open_SponsorItem(uriparam);
            Close_SponsorList();
        }

        /// <summary>
        /// Every category handler follows the same steps: tap sound, drop the Close_SponsorList
        /// back event, switch to the item panel, then build that category; only the enum passed to
        /// Open_SponsorItem differs between them.
        /// </summary>
        public void Button_SponCapList()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0f);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            
            Close_SponsorList();
            Open_SponsorItem(BF_Enum.eSponsorType.Cap);

        }

        public void Button_SponSunglassList()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0f);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            
            Close_SponsorList();
            Open_SponsorItem(BF_Enum.eSponsorType.Sunglasses);
        }

        public void Button_SponShirt_FrontList()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0f);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            
            Close_SponsorList();
            Open_SponsorItem(BF_Enum.eSponsorType.TShirtFront);
        }

        public void Button_SponShirt_BackList()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0f);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            
            Close_SponsorList();
            Open_SponsorItem(BF_Enum.eSponsorType.TShirtBack);
        }

        public void Button_SponShirt_ArmList()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0f);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            
            Close_SponsorList();
            Open_SponsorItem(BF_Enum.eSponsorType.Arm);
        }

        public void Button_SponPants_FrontList()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0f);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            
            Close_SponsorList();
            Open_SponsorItem(BF_Enum.eSponsorType.PantsFront);
        }

        public void Button_SponPants_BackList()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0f);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            
            Close_SponsorList();
            Open_SponsorItem(BF_Enum.eSponsorType.PantsBack);
        }

        public void Button_SponBoatList()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0f);
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_SponsorList);
            
            Close_SponsorList();
            Open_SponsorItem(BF_Enum.eSponsorType.Boat);
        }


        // Sponsor Item.
        void Open_SponsorItem(BF_Enum.eSponsorType type)
        {
            // Rows from the previous category go back to the pool first, because SetSponsorInfo
            // only appends rows under _scrollContent and would otherwise add to the old ones; the
            // scroll position is then reset so the new list starts at the top.
            DeSpawnPool();
            Close_SponsorList();

            _currentSponType = type;
            _scrollContent.anchoredPosition = new Vector3(0.0f, 0.0f, 0.0f);

            Set_SponsorItem(type);
            // Recording the category name as the screen's URI lets navigation reopen this category
            // later through OpenUri; Close_Sponsor is registered so a back press returns to the
            // category list.
            UiNavigation.SetUriInCurrentGameUi(type.ToString());

            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Close_Sponsor);
        }

        /// <summary>
        /// Back-event handler: shows the list panel again and removes itself so later back presses
        /// are not routed here; the pooled rows stay under the hidden item panel until the next
        /// DeSpawnPool.
        /// </summary>
        public void Close_Sponsor()
        {
            Open_SponsorList();
            
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Close_Sponsor);
        }

        /// <summary>
        /// Open_SponsorList and Close_SponsorList toggle the two panels in opposite directions, so
        /// exactly one of the list and item views is active after either call.
        /// </summary>
        public void Open_SponsorList()
        {
            _sponsorListObj.SetActive(true);
            _sponsorViewObj.SetActive(false);
        }

        public void Close_SponsorList()
        {
            _sponsorListObj.SetActive(false);
            _sponsorViewObj.SetActive(true);
        }


        /// <summary>
        /// Maps a category to its title key, tip key and the integer code matched against
        /// tbl_sponsor.type, then hands them to SetSponsorInfo. A type missing from the switch
        /// builds nothing and leaves the title and tip texts unchanged. The local dictionary starts
        /// empty on every call, so filtered entries are never carried over between calls.
        /// </summary>
        void Set_SponsorItem(BF_Enum.eSponsorType type)
        {
            Dictionary<int, tbl_sponsor> spondic = new Dictionary<int, tbl_sponsor>();

            string detailText = null;
            string tipText = null;

            switch (type)
            {
                case BF_Enum.eSponsorType.Cap:

                    detailText = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Cap_L");
                    tipText = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_Sponsor_Cap_1");

                    // Each category passes a code from 8 to 15; with Cap, for example, only table
                    // entries whose type field equals 8 become rows.
                    int capValType = 8;
                    SetSponsorInfo(BF_Enum.eSponsorType.Cap, spondic, capValType, detailText, tipText);
                    break;

                case BF_Enum.eSponsorType.Sunglasses:

                    detailText = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Sunglasses_L");
                    tipText = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_Sponsor_Sunglasses_1");

                    int sunglassValType = 9;
                    SetSponsorInfo(BF_Enum.eSponsorType.Sunglasses, spondic, sunglassValType, detailText, tipText);
                    break;

                case BF_Enum.eSponsorType.Arm:

                    detailText = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Shirt_Arm_L");
                    tipText = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_Sponsor_Top_Side_1");

                    int armValtype = 12;
                    SetSponsorInfo(BF_Enum.eSponsorType.Arm, spondic, armValtype, detailText, tipText);
                    break;

                case BF_Enum.eSponsorType.TShirtFront:

                    detailText = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Shirt_Front_L");
                    tipText = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_Sponsor_Top_Front_1");

                    int TShirtFrontValType = 10;
                    SetSponsorInfo(BF_Enum.eSponsorType.TShirtFront, spondic, TShirtFrontValType, detailText, tipText);
                    break;

                case BF_Enum.eSponsorType.TShirtBack:

                    detailText = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Shirt_Back_L");
                    tipText = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_Sponsor_Top_Back_1");

                    int TShirtBackValType = 11;
                    SetSponsorInfo(BF_Enum.eSponsorType.TShirtBack, spondic, TShirtBackValType, detailText, tipText);
                    break;

                case BF_Enum.eSponsorType.PantsFront:

                    detailText = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Pants_Front_L");
                    tipText = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_Sponsor_Bottom_Front_1");

                    int pantsFrontValType = 13;
                    SetSponsorInfo(BF_Enum.eSponsorType.PantsFront, spondic, pantsFrontValType, detailText, tipText);
                    break;

                case BF_Enum.eSponsorType.PantsBack:

                    detailText = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Pants_Back_L");
                    tipText = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_Sponsor_Bottom_Back_1");

                    int pantsBackValType = 14;
                    SetSponsorInfo(BF_Enum.eSponsorType.PantsBack, spondic, pantsBackValType, detailText, tipText);
                    break;

                case BF_Enum.eSponsorType.Boat:

                    detailText = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Boat_L");
                    tipText = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_Sponsor_Boat_1");

                    int boatValType = 15;
                    SetSponsorInfo(BF_Enum.eSponsorType.Boat, spondic, boatValType, detailText, tipText);
                    break;
            }
        }



        void SetSponsorInfo(BF_Enum.eSponsorType sponType, Dictionary<int, tbl_sponsor> spondic, int sponValueType, string detailText, string tipText)
        {
            // The first pass copies each table entry whose type equals sponValueType into spondic
            // under the same item index; zero matches gives an empty list, but the texts below are
            // still set.
            foreach (var item in _sponsorDic)
            {
                if (item.Value.type == sponValueType)
                {
                    spondic.Add(item.Key, item.Value);
                }
            }

            // The second pass spawns one pooled row per match, activates it, parents it to the
            // scroll content and gives it the category and table entry; the prefab must carry a
            // SponsorShipItemController for GetComponent to return one.
            foreach (var item in spondic)
            {
                Transform spon = _pool.Spawn(_sponsorPrefeb);
                spon.gameObject.SetActive(true);
                spon.SetParent(_scrollContent);

                SponsorShipItemController controller = spon.GetComponent<SponsorShipItemController>();
                controller.SetInfo(sponType, item.Value);
            }

            _detailTileText.text = detailText;
            _tipText.text = tipText;
        }


        /// <summary>
        /// Children are copied into a list before despawning because Despawn reparents each row to
        /// the pool's transform, which shrinks _scrollContent.childCount and shifts child indices;
        /// despawning inside the index loop would skip rows.
        /// </summary>
        void DeSpawnPool()
        {
            List<Transform> childs = new List<Transform>(_scrollContent.childCount);
            for (int i = 0; i < _scrollContent.childCount; i++)
            {
                childs.Add(_scrollContent.GetChild(i));
            }

            foreach (var item in childs)
            {
                _pool.Despawn(item, _pool.transform);
            }
        }


// --------------------------------------------- Purchase. -----------------------------------------------
        // Purchase Sponsoritem.
        public void PurchaseSponsorItem(int index, BF_Enum.eSponsorType sponType, BF_Enum.ePriceType purchaseType)
        {
            // The popup's confirm callback takes no arguments, so the row's index, category and
            // currency are kept in fields for CallbackSponsorItemPurchaseCompleted and
            // CallBackPurchaseShop to read.
            _currentSponItemIndex = index;
            _currentSponType = sponType;
            _currentPurchaseType = purchaseType;

            // Gold and diamond open the same buy popup and differ only in the message key; any
            // other price type opens nothing.
            switch (_currentPurchaseType)
            {
                case BF_Enum.ePriceType.Gold:

                    string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");
                    string message = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Sponsor");

                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuy, title, message,
                       _currentSponItemIndex, CallbackSponsorItemPurchaseCompleted);
                    break;

                case BF_Enum.ePriceType.Diamond:

                    title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");
                    message = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Info");

                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuy, title, message,
                        _currentSponItemIndex, CallbackSponsorItemPurchaseCompleted);
                    break;
            }
        }

        public void CallbackSponsorItemPurchaseCompleted()
        {
            // IsCheckBuy_SponsorItem both checks the balance and, on success, spends it and adds
            // the item, so it runs once per confirmation.
            if (IsCheckBuy_SponsorItem(_currentSponItemIndex, _currentSponType, _currentPurchaseType))
            {
                string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");
                string message = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Complete");

                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance
                    .OpenItemBuy(BF_Enum.ePopupType.ItemBuyComplete, title, message, _currentSponItemIndex, null);

                // Sends one retention event per category after a successful buy; a category
                // outside these eight sends none.
                switch (_currentSponType)
                {
                    case BF_Enum.eSponsorType.Cap:
                        PlatformService.Adbrix.AdbrixRetention("BUYcap");
                        break;
                    case BF_Enum.eSponsorType.Sunglasses:
                        PlatformService.Adbrix.AdbrixRetention("BUYsun");
                        break;
                    case BF_Enum.eSponsorType.TShirtFront:
                        PlatformService.Adbrix.AdbrixRetention("BUYtFront");
                        break;
                    case BF_Enum.eSponsorType.TShirtBack:
                        PlatformService.Adbrix.AdbrixRetention("BUYtBack");
                        break;
                    case BF_Enum.eSponsorType.Arm:
                        PlatformService.Adbrix.AdbrixRetention("BUYtSide");
                        break;
                    case BF_Enum.eSponsorType.PantsFront:
                        PlatformService.Adbrix.AdbrixRetention("BUYbFront");
                        break;
                    case BF_Enum.eSponsorType.PantsBack:
                        PlatformService.Adbrix.AdbrixRetention("BUYbBack");
                        break;
                    case BF_Enum.eSponsorType.Boat:
                        PlatformService.Adbrix.AdbrixRetention("BUYboat");
                        break;
                }

                // Despawning before rebuilding the same category sets every row up again after the
                // inventory change; rebuilding without despawning would add a second copy of each
                // row.
                DeSpawnPool();
                Set_SponsorItem(_currentSponType);

                BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.RefreshBaseUiShopButton();
            }
            else
            {
                // A failed check means the balance was below the price; the notice offers the shop
                // through CallBackPurchaseShop for the currency that was needed.
                switch (_currentPurchaseType)
                {
                    case BF_Enum.ePriceType.Gold:
                        string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
                        string message = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Gold_Insufficiency_Info");
                        BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, title, message,
                            CallBackPurchaseShop);
                        break;

                    case BF_Enum.ePriceType.Diamond:
                        title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
                        message = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");
                        BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, title, message,
                            CallBackPurchaseShop);
                        break;
                }
            }
            // Local player data is saved after both outcomes, including the failed one in which
            // nothing changed.
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        public void CallBackPurchaseShop()
        {
            // Opens the shop screen on the gold or diamond tab, matching the currency of the last
            // attempted purchase.
            switch (_currentPurchaseType)
            {
                case BF_Enum.ePriceType.Gold:
                    UiNavigation.PushGameUi(BF_Enum.eGameUi.Shop_Ui, ShopViewController.GOODS.GOLD.ToString(), null);
                    break;

                case BF_Enum.ePriceType.Diamond:
                    UiNavigation.PushGameUi(BF_Enum.eGameUi.Shop_Ui, ShopViewController.GOODS.DIAMOND.ToString(), null);
                    break;
            }
        }


        bool IsCheckBuy_SponsorItem(int _index, BF_Enum.eSponsorType _type, BF_Enum.ePriceType _purchaseType)
        {
            // Reloads the sponsor table and reads the price by item index, so an index missing
            // from the table throws KeyNotFoundException. Gold is priced by extraBuyAmount and
            // diamonds by needDiamond. A balance equal to the price is enough: 500 gold against a
            // price of 500 succeeds and leaves 0. Any other price type returns false without
            // charging.
            Dictionary<int, tbl_sponsor> sponsorDic = BF_Singleton<BF_Table>.Instance.GetTblSponsor();
           
            switch (_purchaseType)
            {
                case BF_Enum.ePriceType.Gold:

                    if (_playerVm.Gold.Value >= sponsorDic[_index].extraBuyAmount)
                    {
                        _playerVm.SubGold(sponsorDic[_index].extraBuyAmount);
                        _inventoryVm.AddSponsorItem(_type, _index);
                        return true;
                    }
                    break;

                case BF_Enum.ePriceType.Diamond:

                    if (_playerVm.Diamond.Value >= sponsorDic[_index].needDiamond)
                    {
                        _playerVm.SubDiamond(sponsorDic[_index].needDiamond);
                        _inventoryVm.AddSponsorItem(_type, _index);
                        return true;
                    }
                    break;
            }

            return false;
        }

        void OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents mark)
        {
            // Pushes the help popup with the content enum's name as its URI and shows it.
            QuestuonMark_Ui viewController = UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", mark.ToString(), null);
            viewController.Show();
        }

        public void ButtonQuestionMark_SponsorList()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Sponsor1);
        }

        public void ButtonQuestionMark_SponsorType()
        {
            // Chooses the help page from the open category; PantsFront and PantsBack both open
            // Sponsor7.
            switch (_currentSponType)
            {
                case BF_Enum.eSponsorType.Cap:
                    OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Sponsor2);
                    break;

                case BF_Enum.eSponsorType.Sunglasses:
                    OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Sponsor3);
                    break;

                case BF_Enum.eSponsorType.Arm:
                    OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Sponsor6);
                    break;

                case BF_Enum.eSponsorType.TShirtFront:
                    OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Sponsor4);
                    break;

                case BF_Enum.eSponsorType.TShirtBack:
                    OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Sponsor5);
                    break;

                case BF_Enum.eSponsorType.PantsFront:
                    OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Sponsor7);
                    break;

                case BF_Enum.eSponsorType.PantsBack:
                    OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Sponsor7);
                    break;

                case BF_Enum.eSponsorType.Boat:
                    OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Sponsor8);
                    break;
            }
        }

    }
}
