/*
 * Drives the shop screen, where two toggle tabs switch between a gold page and a diamond page.
 * Their labels are filled from the shop table, with gold under keys 1 to 6 and diamonds under keys
 * 101 to 106. Gold is bought with diamonds inside the game: a button stores the slot in
 * _currentIndex, a confirm popup calls back CallbackPurchaseGoldCompleted, and
 * IsCheckBuy_ShopGoods does the exchange. Diamonds go through the platform store:
 * Button_PurchaseDiamond caches the table row in _tblShop, PurchaseDiamond logs in if needed and
 * buys product _currentIndex - 1, and OnPurchaseResult credits the row's amounts. Each successful
 * purchase saves the player's local data.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;
using static BaseFrame.BF_Enum;

namespace BaseFrame
{
    public class ShopViewController : ViewController
    {
        /// <summary>
        /// Tab roots: index 0 is the gold tab and index 1 the diamond tab. Each needs a Toggle
        /// component and a child named Purchase_Area.
        /// </summary>
        [SerializeField]
        private GameObject[] _tapLst;

        /// <summary>
        /// Shown only when BF_App.IsKorean() returns true. Its detail button opens a refund page in
        /// the browser.
        /// </summary>
        [SerializeField]
        private Text _caution;

        [SerializeField]
        private Text _tipText;

        /// <summary>
        /// Six gold amount labels, filled for shop keys 1 to 6 in order. _bonusGoldTexts holds the
        /// four bonus labels for keys 3 to 6.
        /// </summary>
        [SerializeField]
        private Text[] _goldTexts;

        [SerializeField]
        private Text[] _bonusGoldTexts;

        /// <summary>
        /// Price labels for the six diamond slots, written from the store's localized prices in
        /// product order.
        /// </summary>
        [SerializeField]
        private Text[] _diaBuyTexts;

        /// <summary>
        /// Diamond amount labels for keys 101 to 106. _bonusDiaTexts covers keys 103 to 106.
        /// </summary>
        [SerializeField]
        private Text[] _diaTexts;

        [SerializeField]
        private Text[] _bonusDiaTexts;

        public enum GOODS
        {
            GOLD,
            DIAMOND,
            PACKAGE,
        }

        /// <summary>
        /// One-based slot of the last purchase button pressed. Gold uses it directly as the table
        /// key; diamonds use 100 + slot for the table and slot - 1 for the store product. Callbacks
        /// read it later, so a second press before a result arrives changes what that result refers
        /// to.
        /// </summary>
        private int _currentIndex;

        /// <summary>
        /// Diamond row cached at button press, so the store callback knows how much to credit when
        /// it answers.
        /// </summary>
        private tbl_shop _tblShop;

        private SYSAFEN.PlayerViewModel _playerVm;

        /// <summary>
        /// Resolves the player model first because every purchase path uses it, then selects the
        /// gold tab, sets the caution visibility and fills the store prices.
        /// </summary>
        private void OnSpawned()
        {
            _playerVm = BF_App.Ioc.GetInstance<SYSAFEN.PlayerViewModel>();

            SetOpenGoldPage();

            if (BF_App.IsKorean())
            {
                _caution.gameObject.SetActive(true);
            }
            else
            {
                _caution.gameObject.SetActive(false);
            }

            SetProductPrice();
        }

        /// <summary>
        /// Clears both tabs and the caution before hiding, so the next spawn starts from the state
        /// OnSpawned sets.
        /// </summary>
        private void OnDespawned()
        {
            this._tapLst[0].GetComponent<Toggle>().isOn = false;
            this._tapLst[1].GetComponent<Toggle>().isOn = false;
            this._caution.gameObject.SetActive(false);
            Hide();
        }

        public override void OpenUri(string uri, List<object> parameters)
        {
            // The URI must be a GOODS name such as DIAMOND, and Enum.Parse throws on an unknown
            // name. A numeric string such as 7 parses to an undefined value that reaches the
            // default branch.
            var type = (GOODS)Enum.Parse(typeof(GOODS), uri);
            switch (type)
            {
                case GOODS.GOLD:
                    SetOpenGoldPage();
                    break;

                case GOODS.DIAMOND:
                    SetOpenDiaPage();
                    break;

                // PACKAGE leaves the current tab unchanged and only shows the view.
                case GOODS.PACKAGE:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            Show();
        }

        /// <summary>
        /// Runs only while billing is connected; otherwise the price labels keep their previous
        /// text. It reads exactly the first six products, so the product list and _diaBuyTexts must
        /// each hold at least six. Product i lines up with diamond slot i + 1.
        /// </summary>
        void SetProductPrice()
        {
            if (PlatformService.Game.IsConnectedBilling())
            {
                var inAppProducts = PlatformService.Game.GetInAppProducts();
                for (int i = 0; i < 6; i++)
                {
                    var localizedPrice = inAppProducts[i].LocalizedPrice;

                    var buyObj = this._diaBuyTexts[i];
                    buyObj.text = localizedPrice;
                }

            }
        }

        /// <summary>
        /// A false argument is ignored. Only true plays the tap sound and refills the gold labels
        /// from the table.
        /// </summary>
        public void Button_Open_Goldpage(bool _isActive)
        {
            if (_isActive)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0);
                SetGoldPage();
            }
        }

        public void Button_Open_Diamondpage(bool _isActive)
        {
            if (_isActive)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0);
                SetDiamondPage();
            }
        }

        /// <summary>
        /// Stores the slot and opens a confirm popup for that item id. Nothing is spent until the
        /// popup calls CallbackPurchaseGoldCompleted.
        /// </summary>
        public void Button_PurchaseGold(Int32 _index)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0);
            _currentIndex = _index;
            string strTitle = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");
            string strTxt = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Info");

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(
                BF_Enum.ePopupType.ItemBuy, strTitle, strTxt,
                _currentIndex,
                CallbackPurchaseGoldCompleted, true,
                null);
        }

        //구매 콜백
        public void CallbackPurchaseGoldCompleted()
        {
            // IsCheckBuy_ShopGoods both checks and performs the exchange, so on true the diamonds
            // are already spent and the gold already added.
            if (IsCheckBuy_ShopGoods(GOODS.GOLD))
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Coin", 0);

                string strTitle = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Purchase_L");
                string strTxt = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Complete");
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(
                    BF_Enum.ePopupType.ItemBuyComplete, strTitle, strTxt,
                    _currentIndex,
                    () =>
                    {
                        BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.TryEquipmentGuide();
                    },
                    true,
                    null);

                // Saves after the exchange so the changed balances persist.
                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

                Debug.Log("[Shop_Ui] CallbackPurchaseGoldCompleted m_currentIndex: " + _currentIndex);


                // The event name carries the slot, e.g. slot 3 sends BUYgold3.
                String strEventName = "BUYgold" + _currentIndex;
                PlatformService.Adbrix.AdbrixRetention(strEventName);
            }
            else
            {
                // Only a diamond shortfall reaches this branch. The notice's callback switches to
                // the diamond tab so the player can buy more.
                string strTitle = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
                string strTxt = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(
                    BF_Enum.ePopupType.Notice2,
                    strTitle,
                    strTxt,
                    CallBackPurchaseDiaShop, null);
            }
        }

        public void CallBackPurchaseDiaShop()
        {
            SetOpenDiaPage();
        }

        public void Button_PurchaseDiamond(Int32 _index)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0);
            _currentIndex = _index;
            Debug.Log("[Shop_Ui] m_currentIndex: " + _currentIndex);
            // Diamond rows are keyed 100 + slot, e.g. slot 2 reads row 102.
            _tblShop = BF_Singleton<BF_Table>.Instance.GetTblShop(100 + _index);
            PurchaseDiamond(_index);
        }

        private void PurchaseDiamond(int index)
        {
            Log.VerboseFormat(LogCategory.Contents, "PurchaseDiamond Index: {0}", index);
            // Without network nothing is bought; the network check tells the player.
            if (BF_Util.CheckConnectNetwork(true))
            {
                // Store products are zero-based while slots start at 1, e.g. slot 1 buys product
                // 0.
                int productIndex = _currentIndex - 1;

                if (PlatformService.Game.IsLoggedIn())
                {
                    PlatformService.Game.Purchase(productIndex, OnPurchaseResult);
                }
                else
                {
                    // Without a login the purchase moves into the login callback, so it starts
                    // only once TryLogin invokes that callback.
                    var viewController = SYSAFEN.InGameSceneController.Ioc.GetInstance<SYSAFEN.InGameSceneController>();

                    viewController.TryLogin(() =>
                    {
                        PlatformService.Game.Purchase(productIndex, OnPurchaseResult);
                    });
                }
            }
        }

        private void OnPurchaseResult(bool isSuccess)
        {
            // Closes the blocking popup first, whether or not the purchase succeeded.
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.ClosePopupScreenDontTouch();

            if (isSuccess)
            {
                // Credits base plus bonus from the row cached at button press, e.g. 100 + 20 gives
                // 120 diamonds.
                int buyCount = _tblShop.amountDiamond + _tblShop.amountDiamondBonus;
                _playerVm.AddDiamond(buyCount);

                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

                string strTitle = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
                string strTxt = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Complete_Diamond");
                // The completion popup takes the table id 100 + slot, not the store product index.
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemBuy(
                    BF_Enum.ePopupType.ItemBuyComplete, strTitle, strTxt,
                    100 + _currentIndex,
                    null, true,
                    null);

                Debug.Log("[Shop_Ui] DidPurchaseSuccess m_currentIndex: " + _currentIndex);
                String strEventName = "BUYdia" + _currentIndex;
                PlatformService.Adbrix.AdbrixRetention(strEventName);

                // The analytics call takes the zero-based product index, the same one the store
                // purchase used.
                SYSAFEN.InGameSceneController.AnalyseFacebook(_currentIndex - 1);
            }
            else
            {
                string strTitle = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
                string strTxt = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Item_Purchase_Fail_Diamond");
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(
                    BF_Enum.ePopupType.Notice1, strTitle, strTxt,
                    null, null);
            }
        }

        /// <summary>
        /// Looks up the row with _currentIndex as the key, so it expects a gold slot from 1 to 6.
        /// For gold, when the player holds priceCash diamonds, it subtracts them and adds
        /// amountGold + amountGoldBonus. E.g. price 50, gold 1000 and bonus 200 leave 50 fewer
        /// diamonds and 1200 more gold. DIAMOND, PACKAGE and a shortfall all return false.
        /// </summary>
        private bool IsCheckBuy_ShopGoods(GOODS _type)
        {
            var shopData = BF_Singleton<BF_Table>.Instance.GetTblShop(_currentIndex);

            switch (_type)
            {

                case GOODS.GOLD:
                    if (_playerVm.IsEnoughDiamond(shopData.priceCash))
                    {
                        _playerVm.SubDiamond(shopData.priceCash);
                        _playerVm.AddGold(shopData.amountGold + shopData.amountGoldBonus);
                        return true;
                    }
                    break;

                case GOODS.DIAMOND:
                    break;

                case GOODS.PACKAGE:
                    break;
            }

            return false;
        }

        /// <summary>
        /// The slot argument is ignored; packages only show a no-contents popup.
        /// </summary>
        public void Button_PurchasePackage(Int32 _index)
        {
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.Open(ePopupType.Temp, BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_NoContents"), string.Empty, null);
        }

        public void Button_OpendetailCaution()
        {
            string strCaution = "http://www.shop-refund.example/refundkr.html";
            Application.OpenURL(strCaution);
        }

        /// <summary>
        /// Only flips the two toggles; SetGoldPage is not called here.
        /// </summary>
        public void SetOpenGoldPage()
        {
            this._tapLst[0].GetComponent<Toggle>().isOn = true;
            this._tapLst[1].GetComponent<Toggle>().isOn = false;
        }

        public void SetOpenDiaPage()
        {
            this._tapLst[0].GetComponent<Toggle>().isOn = false;
            this._tapLst[1].GetComponent<Toggle>().isOn = true;
        }

        private void SetGoldPage()
        {
            // Walks the whole shop table once. Only keys 1 to 6 change labels and all other rows
            // are skipped.
            var tbl_shopData = BF_Singleton<BF_Table>.Instance.GetTblShop();

            _tipText.text = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_Shop_Gold_1");

            foreach (var dicData in tbl_shopData)
            {
                if (dicData.Key == 1)
                {
                    // Keys 1 and 2 show the amount alone, with thousands separators.
                    _goldTexts[0].text = BF_Util.GetThousandCommaText(dicData.Value.amountGold);
                }

                if (dicData.Key == 2)
                {
                    _goldTexts[1].text = BF_Util.GetThousandCommaText(dicData.Value.amountGold);
                }

                if (dicData.Key == 3)
                {
                    // Keys 3 to 6 show the amount and bonus in two colours, and write a bonus
                    // percentage into _bonusGoldTexts[key - 3]. E.g. a bonus of 200 on 1000 gold
                    // gives 200 / 1000 * 100 = 20, shown as BONUS +20%.
                    _goldTexts[2].text = String.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "48e3ff", BF_Util.GetThousandCommaText(dicData.Value.amountGold), " +", "49e471", BF_Util.GetThousandCommaText(dicData.Value.amountGoldBonus));
                    _bonusGoldTexts[0].text = "BONUS +" + ((float)dicData.Value.amountGoldBonus / (float)dicData.Value.amountGold * 100f).ToString() + "%";
                }

                if (dicData.Key == 4)
                {
                    _goldTexts[3].text = String.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "48e3ff", BF_Util.GetThousandCommaText(dicData.Value.amountGold), " +", "49e471", BF_Util.GetThousandCommaText(dicData.Value.amountGoldBonus));
                    _bonusGoldTexts[1].text = "BONUS + " + ((float)dicData.Value.amountGoldBonus / (float)dicData.Value.amountGold * 100f).ToString() + "%";
                }

                if (dicData.Key == 5)
                {
                    _goldTexts[4].text = String.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "48e3ff", BF_Util.GetThousandCommaText(dicData.Value.amountGold), " +", "49e471", BF_Util.GetThousandCommaText(dicData.Value.amountGoldBonus));
                    _bonusGoldTexts[2].text = "BONUS + " + ((float)dicData.Value.amountGoldBonus / (float)dicData.Value.amountGold * 100f).ToString() + "%";
                }

                if (dicData.Key == 6)
                {
                    _goldTexts[5].text = String.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "48e3ff", BF_Util.GetThousandCommaText(dicData.Value.amountGold), " +", "49e471", BF_Util.GetThousandCommaText(dicData.Value.amountGoldBonus));
                    _bonusGoldTexts[3].text = "BONUS + " + ((float)dicData.Value.amountGoldBonus / (float)dicData.Value.amountGold * 100f).ToString() + "%";
                }
            }
        }

        private void SetDiamondPage()
        {
            // Same layout as SetGoldPage, but for keys 101 to 106 and the diamond amounts. Keys
            // 103 to 106 fill _bonusDiaTexts[key - 103].
            var tbl_shopData = BF_Singleton<BF_Table>.Instance.GetTblShop();

            _tipText.text = BF_Singleton<BF_Localization>.Instance.GetTextTip("Tip_Shop_Diamond_1");

            foreach (var dicData in tbl_shopData)
            {
                if (dicData.Key == 101)
                {
                    _diaTexts[0].text = BF_Util.GetThousandCommaText(dicData.Value.amountDiamond);
                }

                if (dicData.Key == 102)
                {
                    _diaTexts[1].text = BF_Util.GetThousandCommaText(dicData.Value.amountDiamond);
                }

                if (dicData.Key == 103)
                {
                    _diaTexts[2].text = String.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "48e3ff", BF_Util.GetThousandCommaText(dicData.Value.amountDiamond), " +", "49e471", BF_Util.GetThousandCommaText(dicData.Value.amountDiamondBonus));
                    _bonusDiaTexts[0].text = "BONUS +" + ((float)dicData.Value.amountDiamondBonus / (float)dicData.Value.amountDiamond * 100f).ToString() + "%";
                }

                if (dicData.Key == 104)
                {
                    _diaTexts[3].text = String.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "48e3ff", BF_Util.GetThousandCommaText(dicData.Value.amountDiamond), " +", "49e471", BF_Util.GetThousandCommaText(dicData.Value.amountDiamondBonus));
                    _bonusDiaTexts[1].text = "BONUS + " + ((float)dicData.Value.amountDiamondBonus / (float)dicData.Value.amountDiamond * 100f).ToString() + "%";
                }

                if (dicData.Key == 105)
                {
                    _diaTexts[4].text = String.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "48e3ff", BF_Util.GetThousandCommaText(dicData.Value.amountDiamond), " +", "49e471", BF_Util.GetThousandCommaText(dicData.Value.amountDiamondBonus));
                    _bonusDiaTexts[2].text = "BONUS + " + ((float)dicData.Value.amountDiamondBonus / (float)dicData.Value.amountDiamond * 100f).ToString() + "%";
                }

                if (dicData.Key == 106)
                {
                    _diaTexts[5].text = String.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>", "48e3ff", BF_Util.GetThousandCommaText(dicData.Value.amountDiamond), " +", "49e471", BF_Util.GetThousandCommaText(dicData.Value.amountDiamondBonus));
                    _bonusDiaTexts[3].text = "BONUS + " + ((float)dicData.Value.amountDiamondBonus / (float)dicData.Value.amountDiamond * 100f).ToString() + "%";
                }
            }
        }

        /// <summary>
        /// Shows or hides the gold tab's Purchase_Area child. Find returns null when that child is
        /// missing, and the next call then throws.
        /// </summary>
        public void Button_OpenAreaGold(bool isOpen)
        {
            var AreaObj = this._tapLst[0].transform.Find("Purchase_Area");
            if (isOpen)
            {
                AreaObj.gameObject.SetActive(true);
            }
            else
            {
                AreaObj.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Same as Button_OpenAreaGold, but for the diamond tab at index 1.
        /// </summary>
        public void Button_OpenAreaDia(bool isOpen)
        {
            var AreaObj = this._tapLst[1].transform.Find("Purchase_Area");
            if (isOpen)
            {
                AreaObj.gameObject.SetActive(true);
            }
            else
            {
                AreaObj.gameObject.SetActive(false);
            }
        }

    }
}
