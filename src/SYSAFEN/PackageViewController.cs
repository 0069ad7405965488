/*
 * Runs a package shop panel with a starter page and a hot page, where the hot page holds weekly
 * and sponsor packages behind two toggle tabs. OpenUri chooses the page. The starter page fills
 * its slots, title and price from package table entry 1 and the billing product list.
 * Button_Open_WeekPackPage and Button_Open_SponsorPackPage rebuild their page only when passed
 * true. A purchase stores _currentIndex and asks the platform service for product _currentIndex -
 * 1. On success, OnPurchaseResult grants the table contents, saves, shows a notice and reports
 * analytics. OnSpawned must run before OpenUri, because every page reads the view models it
 * fetches.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace SYSAFEN
{
    public class PackageViewController : BaseFrame.ViewController
    {
        [Header("MainObj")]
        [SerializeField] private GameObject _startPackageObj; 
        [SerializeField] private GameObject _hotPackageObj; 
        /// <summary>
        /// Stretched to the full screen once, in Awake.
        /// </summary>
        [SerializeField] private GameObject _blindObj;
        

        [Header("start package")]
        [SerializeField] private ItemSlot _startPackItemSlot1;
        /// <summary>
        /// Six fixed slots. Slot 1 shows the diamond amount, slot 2 the sponsor item in
        /// itemList[0], and slots 3 to 6 the items in itemList[1] to itemList[4] of package 1.
        /// </summary>
        [SerializeField] private ItemSlot _startPackItemSlot2;
        [SerializeField] private ItemSlot _startPackItemSlot3;
        [SerializeField] private ItemSlot _startPackItemSlot4;
        [SerializeField] private ItemSlot _startPackItemSlot5;
        [SerializeField] private ItemSlot _startPackItemSlot6;
        [SerializeField] private Text _startPackTitleText;
        [SerializeField] private Text _startPackPriceText;
        [SerializeField] private Button _startPackPurchaseBtn;
        [SerializeField] private Button _startPackDispawnBtn;
        [SerializeField] private Button _startPackCautionBtn;
        [SerializeField] private Button _hotPackCautionBtn;
        [SerializeField] private GameObject _startPackCautionObj;   // 전자상거래법 때문에 추가
        [SerializeField] private GameObject _hotPackCautionObj;     // 전자상거래법 때문에 추가
        
        [Header("week package")]
        [SerializeField] private Button[] _weekPackItemSlots;
        /// <summary>
        /// Every weekly purchase button is enabled or disabled together, from the one shared weekly
        /// flag.
        /// </summary>
        [SerializeField] private Button[] _weekPackPuchaseBtn;
        [SerializeField] private Button _weekPackDispawnBtn;
        [SerializeField] private Text _weekPackMainCntText;
        [SerializeField] private Text _weekPackSubCntext;
        /// <summary>
        /// Indices 0 to 2 take the prices of billing products 10 to 12.
        /// </summary>
        [SerializeField] private Text[] _weekPackPriceText;
        
        [Header("sponsor package")]
        [SerializeField] private Button[] _sponPackPuchaseBtn;
        [SerializeField] private Text[] _sponPackPriceText;
        [SerializeField] private GameObject[] _sponPackSoldoutObj;
        
        [Header("Toggle Tap")]
        [SerializeField] private GameObject[] _hotPackTapList;
        
        [Header("QuestionMark")]
        [SerializeField] private Button _questionWeekPack;
        [SerializeField] private Button _questionSponPack;
        
        #region private_Param
        /// <summary>
        /// Written by Button_PurchasePackage and read later by OnPurchaseResult and
        /// SetAddPuchaseItemAndIsPuchaseAvailability. A second purchase started before the first
        /// result arrives replaces the value both of them use.
        /// </summary>
        private int _currentIndex;
        
        private PlayerViewModel _playerVm;
        private InventoryViewModel _invenVm;

        private bool _isStarterPack;
        #endregion
        
        #region private serialized class

        /// <summary>
        /// Serializable so the inspector can assign a slot's button and label as one field.
        /// </summary>
        [Serializable]
        private class ItemSlot
        {
            public Button itemBtn;
            public Text itemText;
        }
        #endregion
        

        /// <summary>
        /// OpenUri parses the incoming string by name. Enum.Parse also accepts a numeric string, so
        /// "7" yields an undefined value that reaches the default branch.
        /// </summary>
        public enum URI
        {
            START_PACKAGE = 0,
            HOT_PACKAGE = 1
        }

        public override void OpenUri(string uri, List<object> parameters = null)
        {
            // Enum.Parse throws ArgumentException for a name that is not a member, before any page
            // changes.
            URI _uri = (URI) Enum.Parse(typeof(URI), uri);

            // With no parameters the index defaults to 1, the weekly tab. Otherwise parameters[0]
            // is unboxed as int, so a boxed value of any other type throws InvalidCastException.
            int _index = parameters.IsNullOrEmpty() ? 1 : ((int) parameters[0]);
            
            switch (_uri)
            {
                
                case URI.START_PACKAGE:
                    // The starter page reads _playerVm in SetStartPackage, so this path needs
                    // OnSpawned to have run.
                    _startPackageObj.SetActive(true);
                    _hotPackageObj.SetActive(false);
                    SetStartPackage();
                    break;
                case URI.HOT_PACKAGE:
                    _hotPackageObj.SetActive(true);
                    _startPackageObj.SetActive(false);

                    // Only index 1 selects the weekly tab; any other value, such as 2 or 0,
                    // selects the sponsor tab.
                    if (_index == 1)
                    {
                        SetOpenWeekPackPage();
                    }
                    else
                    {
                        SetOpenSponsorPackPage();
                    }
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #region Function

        private void Awake()
        {
            // Awake runs once per instance, so each listener below is added once rather than on
            // every spawn.
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ExtendScreenFullSize(_blindObj);

            // 버튼
            _startPackDispawnBtn.onClick.AddListener(Hide);
            _weekPackDispawnBtn.onClick.AddListener(Hide);
            
            _startPackItemSlot1.itemBtn.onClick.AddListener(Button_OnSlidePopup_StartPackItem1);
            _startPackItemSlot2.itemBtn.onClick.AddListener(Button_OnSlidePopup_StartPackItem2);
            _startPackItemSlot3.itemBtn.onClick.AddListener(Button_OnSlidePopup_StartPackItem3);
            _startPackItemSlot4.itemBtn.onClick.AddListener(Button_OnSlidePopup_StartPackItem4);
            _startPackItemSlot5.itemBtn.onClick.AddListener(Button_OnSlidePopup_StartPackItem5);
            _startPackItemSlot6.itemBtn.onClick.AddListener(Button_OnSlidePopup_StartPackItem6);
            _weekPackItemSlots[0].onClick.AddListener(Button_OnSlidePopup_WeekPackItem1);
            _weekPackItemSlots[1].onClick.AddListener(Button_OnSlidePopup_WeekPackItem2);
            _weekPackItemSlots[2].onClick.AddListener(Button_OnSlidePopup_WeekPackItem3);
            _weekPackItemSlots[3].onClick.AddListener(Button_OnSlidePopup_WeekPackItem4);
            _weekPackItemSlots[4].onClick.AddListener(Button_OnSlidePopup_WeekPackItem5);
            _weekPackItemSlots[5].onClick.AddListener(Button_OnSlidePopup_WeekPackItem6);
            
            _startPackCautionBtn.onClick.AddListener(Button_OpendetailCaution);
            _hotPackCautionBtn.onClick.AddListener(Button_OpendetailCaution);
            _questionWeekPack.onClick.AddListener(ButtonQuestionMark_WeekPack);
            _questionSponPack.onClick.AddListener(ButtonQuestionMark_SponPack);
        }

        [UsedImplicitly]
        void OnSpawned()
        {
            // The view models are looked up on every spawn, and both pages and the purchase path
            // read these fields.
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            _invenVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _hotPackageObj.SetActive(false);
            _startPackageObj.SetActive(false);
            
            // Both tabs are cleared here, so the isOn = true set later by OpenUri is a real
            // change. Unity's Toggle raises onValueChanged only when the value changes.
            _hotPackTapList[0].GetComponent<Toggle>().isOn = false;
            _hotPackTapList[1].GetComponent<Toggle>().isOn = false;
            
        }
        

        public void Button_PurchasePackage(int _index)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
            
            // The index is 1-based. For package table entry n, the caller passes
            // Define.IAP_PACKAGE_BEGIN_INDEX + n, so Purchase receives
            // Define.IAP_PACKAGE_BEGIN_INDEX + n - 1.
            _currentIndex = _index;
            Debug.Log("[Package_Ui] m_currentIndex: " + _currentIndex);
            // 비행기 모드 확인
            if (BF_Util.CheckConnectNetwork())
            {
                // Captured by both lambdas below, so the purchase after a login uses the same
                // product as a direct purchase.
                var _productIndex = _currentIndex - 1;

                if (PlatformService.Game.IsLoggedIn())
                {
                    PlatformService.Game.Purchase(_productIndex, (result) => OnPurchaseResult(result));
                }
                else
                {
                    Debug.Log("Package_Ui] Button_PurchasePackage isLogin: false");

                    var controller = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
                    // The purchase starts only inside the login callback; if TryLogin never
                    // invokes it, nothing is bought.
                    controller.TryLogin(() =>
                    {
                        PlatformService.Game.Purchase(_productIndex, (result) => OnPurchaseResult(result));            
                    });
                }
            }
        }

        private void OnPurchaseResult(bool isSuccess)
        {
            // Called first in both branches, so the screen is closed whatever the result.
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ClosePopupScreenDontTouch();
            
            if (isSuccess)
            {
                // Items, flags and currency are changed before SavePlayerLocalData, so the save
                // includes the purchase.
                SetAddPuchaseItemAndIsPuchaseAvailability();

                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

                var noticeTitle = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
                var noticeDescription = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Complete_Diamond");

                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
                    noticeTitle, noticeDescription, null);
                
                Debug.Log("[Shop_Ui] DidPurchaseSuccess _currentIndex: " + _currentIndex);

                // Sends the table entry number, so table entry 5 produces the event name
                // "BUYpack5".
                PlatformService.Adbrix.AdbrixRetention("BUYpack" + (_currentIndex - Define.IAP_PACKAGE_BEGIN_INDEX));
                
                // Passes the same product index that Button_PurchasePackage handed to Purchase.
                InGameSceneController.AnalyseFacebook(_currentIndex - 1);
            }
            else
            {
                var noticeTitle = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
                var noticeDescription = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Fail_Diamond");

                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
                    noticeTitle, noticeDescription, null);
            }
        }

        public void SetAddPuchaseItemAndIsPuchaseAvailability()
        {
            // Converts the stored purchase index back to the package table entry. Entry 1 is the
            // starter pack, 2 to 4 are the sponsor packs, and 5 to 7 are the weekly packs.
            int _index = _currentIndex - Define.IAP_PACKAGE_BEGIN_INDEX;
            
            tbl_package tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(_index);

            // 스타터 패키지 = 1
            // 스폰서 패키지 = 2,3,4
            if (_index == 1)
            {
                _playerVm.SetPurchaseStarterPack();
                // The button state is read back from the view model after setting it, rather than
                // simply set to false.
                _startPackPurchaseBtn.interactable = !_playerVm.IsPurchaseStarterPack(); 
            }
            
             if(_index == 2)
            {
                _playerVm.SetPurchaseSponPack1();
                // Sponsor entries 2, 3 and 4 map to array slots 0, 1 and 2. The sold-out marker is
                // shown exactly when the purchase button is disabled.
                _sponPackPuchaseBtn[0].interactable = !_playerVm.IsPurchaseSponPack1(); 
                _sponPackSoldoutObj[0].SetActive(_playerVm.IsPurchaseSponPack1());
             }
            
             if (_index == 3)
             {
                _playerVm.SetPurchaseSponPack2();
                _sponPackPuchaseBtn[1].interactable = !_playerVm.IsPurchaseSponPack2(); 
                _sponPackSoldoutObj[1].SetActive(_playerVm.IsPurchaseSponPack2());
             }
             
             if (_index == 4)
             {
                _playerVm.SetPurchaseSponPack3();
                _sponPackPuchaseBtn[2].interactable = !_playerVm.IsPurchaseSponPack3(); 
                _sponPackSoldoutObj[2].SetActive(_playerVm.IsPurchaseSponPack3());
             }
             
            // 주간패키지 일때 = 5,6,7
            if (_index == 5 || _index == 6 || _index == 7)
            {
                // All three weekly packs share one counter and one purchased flag, but the limit
                // comes from the bought package's own maxBuyCounts.
                var puchaseCnt = _playerVm.GetPuchaseWeekCount();

                if (puchaseCnt < tblPackage.maxBuyCounts)
                {
                    // Passes 1 and then re-reads the count, so the limit check below uses whatever
                    // value the view model stores.
                    _playerVm.SetPuchaseWeekCount(1);
                    puchaseCnt = _playerVm.GetPuchaseWeekCount();

                    // The flag is set only when the re-read count equals the limit exactly; a
                    // count that skips past it leaves the buttons enabled.
                    if (puchaseCnt == tblPackage.maxBuyCounts)
                    {
                        _playerVm.SetPurchaseWeekPack(true);
                        
                        for (int i = 0; i < _weekPackPuchaseBtn.Length; i++)
                        {
                            _weekPackPuchaseBtn[i].interactable = !_playerVm.IsPuchaseWeekPack();        
                        }
                    }
                        
                }
                else
                {
                    // Reached when the count was already at or above the limit before this
                    // purchase. The return skips the item loop and the diamond and gold grants, so
                    // this purchase adds nothing from the table.
                    _playerVm.SetPurchaseWeekPack(true);
                    for (int i = 0; i < _weekPackPuchaseBtn.Length; i++)
                    {
                        _weekPackPuchaseBtn[i].interactable = !_playerVm.IsPuchaseWeekPack();        
                    }

                    return;
                }
                
                // Refreshes the remaining-count text after a weekly purchase that was counted.
                SetWeekPackTitleInfo();
                    
            }
            
            // itemList and itemCount are read with the same index, so itemCount must be at least
            // as long as itemList.
            for(int i = 0; i < tblPackage.itemList.Length; i++)
            {
                // 스폰서 아이템을 받았을 때 
                if ((tblPackage.itemList[i] < 10000) && (tblPackage.itemList[i] > 800))
                {
                    var sponsorItem = BF_Singleton<BF_Table>.Instance.GetTblSponsor(tblPackage.itemList[i]);

                    var itemData = new ItemInfo()
                    {
                        isItemWear = false,
                        itemIndex = sponsorItem.index,
                        itemCount = tblPackage.itemCount[i]
                    };

                    _invenVm.AddSponsorItem(itemData);
                }

                // 아이템 혹은 탈것을 받았을 때 (탈것은 400 ~ 800 이다)
                if (tblPackage.itemList[i] > 10000 ||
                    ((tblPackage.itemList[i] >= 400) &&
                     (tblPackage.itemList[i] < 800)))
                {
                    _invenVm.AddItem(tblPackage.itemList[i], tblPackage.itemCount[i], ItemLearningLocation.Package);
                }
            }

            // 패키지에 다이몬드가 들어 있을 경우
            if (tblPackage.amountDiamond > 0)
            {
                // Only positive amounts are added, so zero or negative table values grant nothing.
                _playerVm.AddDiamond(tblPackage.amountDiamond);
            }

            // 패키지에 골드가 들어 있을 경우
            if (tblPackage.amountGold > 0)
            {
                _playerVm.AddGold(tblPackage.amountGold);
            }
            
        }

        private void SetStartPackage()
        {
            // The disabled state comes straight from the view model, so reopening the page after a
            // purchase keeps the button disabled.
            _startPackPurchaseBtn.interactable = !_playerVm.IsPurchaseStarterPack();

            SetStartPackProductPrice();
            SetStartPackTitleInfo();
            SetStartPackageItemInfo();

            // The caution object is shown only when BF_App.IsKorean() is true; the sponsor and
            // weekly pages apply the same rule to _hotPackCautionObj.
            if (BF_App.IsKorean())
            {
                _startPackCautionObj.SetActive(true);
            }
            else
            {
                _startPackCautionObj.SetActive(false);
            }
        }

        private void SetStartPackageItemInfo()
        {
            // Assumes package entry 1 has at least five itemList and itemCount entries, with a
            // sponsor id first and item ids after it; a shorter list throws
            // IndexOutOfRangeException.
            tbl_package tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(1);
            
            tbl_sponsor tblSponsor = BF_Singleton<BF_Table>.Instance.GetTblSponsor(tblPackage.itemList[0]);

            _startPackItemSlot1.itemText.text = string.Format("{0} X{1}",
                BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Diamond_L"),
                tblPackage.amountDiamond);
            _startPackItemSlot2.itemText.text = string.Format("{0} X{1}", tblSponsor.name,
                tblPackage.itemCount[0]);
            // Item names come from a localization key built from the item id, so id 12345 looks up
            // "tbl_item_name_12345".
            _startPackItemSlot3.itemText.text = string.Format("{0} X{1}", BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", tblPackage.itemList[1])),
                tblPackage.itemCount[1]);
            _startPackItemSlot4.itemText.text = string.Format("{0} X{1}", BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", tblPackage.itemList[2])),
                tblPackage.itemCount[2]);
            _startPackItemSlot5.itemText.text = string.Format("{0} X{1}", BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", tblPackage.itemList[3])),
                tblPackage.itemCount[3]);
            _startPackItemSlot6.itemText.text = string.Format("{0} X{1}", BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", tblPackage.itemList[4])),
                tblPackage.itemCount[4]);
        }

        private void SetStartPackProductPrice()
        {
            // Without a billing connection the price text is left unchanged from its previous
            // contents.
            if (PlatformService.Game.IsConnectedBilling())
            {
                InAppProduct[] inAppProducts = PlatformService.Game.GetInAppProducts();
                
                
                // Product Define.IAP_PACKAGE_BEGIN_INDEX is the same product
                // Button_PurchasePackage buys for table entry 1.
                var priceString = inAppProducts[Define.IAP_PACKAGE_BEGIN_INDEX].LocalizedPrice;
                
                _startPackPriceText.text = priceString;
            }
        }

        private void SetStartPackTitleInfo()
        {
            tbl_package tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(1);
            
            // The localized text is a format string whose {0} receives the starter pack's
            // maxBuyCounts.
            _startPackTitleText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblPackage("Packgae_Reset_Starter"), tblPackage.maxBuyCounts);
        }

        
        public void Button_OnSlidePopup_StartPackItem1()
        {
        }

        /// <summary>
        /// Slots 2 to 6 open the item info for itemList[0] to itemList[4], matching the labels set
        /// in SetStartPackageItemInfo.
        /// </summary>
        public void Button_OnSlidePopup_StartPackItem2()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(1);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[0]);
        }

        public void Button_OnSlidePopup_StartPackItem3()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(1);


            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[1]);
        }

        public void Button_OnSlidePopup_StartPackItem4()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(1);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[2]);
        }

        public void Button_OnSlidePopup_StartPackItem5()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(1);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[3]);
        }

        public void Button_OnSlidePopup_StartPackItem6()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(1);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[4]);
        }

        public void Button_OpendetailCaution()
        {
            var url = "http://www.game-publisher.example/refundkr.html";
            // Both the starter and the hot caution buttons open this page in the external browser
            // via Application.OpenURL.
            Application.OpenURL(url);
        }

        /// <summary>
        /// A call with false does nothing, so only a true value plays the tap sound and rebuilds
        /// the page.
        /// </summary>
        public void Button_Open_WeekPackPage(bool _isActive)
        {
            if (_isActive)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

                SetWeekPackage();
            }
        }

        public void Button_Open_SponsorPackPage(bool _isActive)
        {
            if (_isActive)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

                SetSponsorPackage();
            }
        }

        private void SetOpenWeekPackPage()
        {
            // Only flips the tab states. Content is rebuilt only if some onValueChanged listener
            // calls Button_Open_WeekPackPage.
            _hotPackTapList[0].GetComponent<Toggle>().isOn = true;
            _hotPackTapList[1].GetComponent<Toggle>().isOn = false;
        }

        private void SetOpenSponsorPackPage()
        {
            _hotPackTapList[1].GetComponent<Toggle>().isOn = true;
            _hotPackTapList[0].GetComponent<Toggle>().isOn = false;
        }

        private void SetSponsorPackage()
        {
            // Every sponsor slot is recomputed from the view model, so a purchase made elsewhere
            // shows as sold out on the next open.
            _sponPackPuchaseBtn[0].interactable = !_playerVm.IsPurchaseSponPack1(); 
            _sponPackSoldoutObj[0].SetActive(_playerVm.IsPurchaseSponPack1());

            _sponPackPuchaseBtn[1].interactable = !_playerVm.IsPurchaseSponPack2(); 
            _sponPackSoldoutObj[1].SetActive(_playerVm.IsPurchaseSponPack2());

            _sponPackPuchaseBtn[2].interactable = !_playerVm.IsPurchaseSponPack3(); 
            _sponPackSoldoutObj[2].SetActive(_playerVm.IsPurchaseSponPack3());


            SetSponPackProductPrice();

            if (BF_App.IsKorean())
            {
                _hotPackCautionObj.SetActive(true);
            }
            else
            {
                _hotPackCautionObj.SetActive(false);
            }
        }

        private void SetSponPackProductPrice()
        {
            if (PlatformService.Game.IsConnectedBilling())
            {
                InAppProduct[] inAppProducts = PlatformService.Game.GetInAppProducts();
                
                var priceStrings = new string[3];
                
                // Billing products 7, 8 and 9 fill price texts 0, 1 and 2. The product array must
                // hold at least ten entries, or this throws.
                priceStrings[0] = inAppProducts[7].LocalizedPrice;
                priceStrings[1] = inAppProducts[8].LocalizedPrice;
                priceStrings[2] = inAppProducts[9].LocalizedPrice;

                _sponPackPriceText[0].text = priceStrings[0];
                _sponPackPriceText[1].text = priceStrings[1];
                _sponPackPriceText[2].text = priceStrings[2];
            }
        }
        
        /// <summary>
        /// Shows item itemListIndex of package entry 2; an index outside that package's itemList
        /// throws.
        /// </summary>
        public void Button_OnSlidePopup_SponsorPackItems1(int itemListIndex)
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(2);
            
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[itemListIndex]);
        }

        public void Button_OnSlidePopup_SponsorPackItems2(int itemListIndex)
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(3);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[itemListIndex]);
        }

        public void Button_OnSlidePopup_SponsorPackItems3(int itemListIndex)
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(4);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[itemListIndex]);
        }

        private void SetWeekPackage()
        {
            // Runs first so that a weekly reset clears the purchased flag before the buttons read
            // it.
            CheckPurchasWeekStandardDate();

            for (int i = 0; i < _weekPackPuchaseBtn.Length; i++)
            {
                _weekPackPuchaseBtn[i].interactable = !_playerVm.IsPuchaseWeekPack();        
            }

            SetWeekPackProductPrice();
            SetWeekPackTitleInfo();

            if (BF_App.IsKorean())
            {
                _hotPackCautionObj.SetActive(true);
            }
            else
            {
                _hotPackCautionObj.SetActive(false);
            }
        }
        
        /// <summary>
        /// 주간패키지 체크
        /// 만약 구매한날짜에서 구매가능 날짜(7일이 지났으면)
        /// DB에 다시 초기화
        /// 1. 구매 가능 여부(true/false)
        /// 2. 구매 카운트 횟수(7/0)
        /// 3. 구매 시작 날짜(현재 날짜)
        /// </summary>
        private void CheckPurchasWeekStandardDate()
        {
            // 기간 체크 (초기화 기간은 7일)
            DateTime purchasedDate = _playerVm.GetPuchaseWeekPackDate();
            // Uses local time, and TimeSpan.Days counts whole days only, truncated toward zero. A
            // stored date in the future gives a negative or zero value and changes nothing.
            DateTime currentDate = DateTime.Now;

            TimeSpan result = currentDate - purchasedDate;

            // 7일간 진행 잘 마친 경우 
            if (result.Days == 7)
            {
                _playerVm.SetPurchaseWeekPack(false);
                _playerVm.SetPuchaseWeekCountInit();

                var resultNextUpdateDate = currentDate.AddDays(7);
                
                _playerVm.SetPuchaseWeekPackDate(resultNextUpdateDate);
            }

            // 일주일 넘게 접속하지 않은 경우엔 구매 기간 날짜를 초과한 날짜만큼 구매기간 수정이 필요함
            if (result.Days > 7)
            {
                _playerVm.SetPurchaseWeekPack(false);
                _playerVm.SetPuchaseWeekCountInit();

                // Example: Days 10 gives remainDay 3, so the new stored date is now - 3 + 7, which
                // is now + 4 days. Days 14 gives remainDay 0, so it is now + 7.
                int remainDay = result.Days % 7;

                DateTime resultNextUpdateDate = currentDate - TimeSpan.FromDays(remainDay);

                _playerVm.SetPuchaseWeekPackDate(resultNextUpdateDate.AddDays(7));
            }
        }
        
        private void SetWeekPackProductPrice()
        {
            if (PlatformService.Game.IsConnectedBilling())
            {
                InAppProduct[] inAppProducts = PlatformService.Game.GetInAppProducts();
                
                var priceStrings = new string[3];
                
                // Billing products 10, 11 and 12 fill price texts 0, 1 and 2, so the product array
                // needs at least thirteen entries.
                priceStrings[0] = inAppProducts[10].LocalizedPrice;
                priceStrings[1] = inAppProducts[11].LocalizedPrice;
                priceStrings[2] = inAppProducts[12].LocalizedPrice;

                _weekPackPriceText[0].text = priceStrings[0];
                _weekPackPriceText[1].text = priceStrings[1];
                _weekPackPriceText[2].text = priceStrings[2];
            }
        }
        
        private void SetWeekPackTitleInfo()
        {
            // The title uses package entry 5's limit for all three weekly packs, although
            // purchases check each package's own maxBuyCounts.
            tbl_package tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(5);
            
            // Example: with a limit of 7 and a shared count of 2, the text shows 5 remaining. A
            // count above the limit would show a negative number.
            var remainCnt = tblPackage.maxBuyCounts - _playerVm.GetPuchaseWeekCount();

            _weekPackMainCntText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblPackage("Packgae_Reset_Week"), tblPackage.maxBuyCounts);
            _weekPackSubCntext.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextTblPackage("Packgae_Buy_Counts_Week"), remainCnt);
        }

        /// <summary>
        /// The six weekly slots map to package 5 item 0, package 6 items 0 and 1, and package 7
        /// items 0, 1 and 2.
        /// </summary>
        public void Button_OnSlidePopup_WeekPackItem1()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(5);
            
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[0]);
        }

        public void Button_OnSlidePopup_WeekPackItem2()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(6);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[0]);
        }

        public void Button_OnSlidePopup_WeekPackItem3()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(6);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[1]);
        }

        public void Button_OnSlidePopup_WeekPackItem4()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(7);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[0]);
        }

        public void Button_OnSlidePopup_WeekPackItem5()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(7);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[1]);
        }

        public void Button_OnSlidePopup_WeekPackItem6()
        {
            tbl_package tmp_tblPackage = BF_Singleton<BF_Table>.Instance.GetTblPackage(7);

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(tmp_tblPackage.itemList[2]);
        }

        
        private void OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents mark)
        {
            // The enum member's name is passed as the popup's content string, so Package1 is sent
            // as "Package1".
            QuestuonMark_Ui popup = UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", mark.ToString());
            popup.Show();
        }

        #region 주간 패키지 물음표 버튼

        public void ButtonQuestionMark_WeekPack()
        {
            // The weekly and sponsor question buttons differ only in the QuestionMark_Contents
            // member they pass.
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Package1);
        }

        #endregion

        #region 스폰서 패키지 물음표 버튼

        public void ButtonQuestionMark_SponPack()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.Package2);
        }
        
        #endregion
        
        #endregion
    }
}
