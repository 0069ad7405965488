/*
 * Runs a shop screen with gold, diamond and package tabs, each selected by one of three toggles in
 * m_tapLst. Selecting a tab fills its labels from the shop table: gold rows use keys 1 to 6, and
 * diamond rows use keys 101 to 106. A gold purchase opens a confirm popup whose callback trades
 * diamonds for gold through the player view model. A diamond purchase goes through the platform
 * billing service and credits diamonds in OnPurchaseResult. m_currentIndex, tbShop and _playerVm
 * carry state from the button handlers to these later callbacks.
 */
using System;
using System.Collections.Generic;
using SYSAFEN;
using UnityEngine;
using UnityEngine.UI;
using static BaseFrame.BF_Enum;

namespace BaseFrame
{
    public class Shop_Ui : IBaseUi
    {
        /// <summary>
        /// Tab and goods kinds. OpenUri matches these names exactly, and IsCheckBuy_ShopGoods
        /// switches on them.
        /// </summary>
        public enum GOODS
        {
            GOLD,
            DIAMOND,
            PACKAGE,         
        }

        /// <summary>
        /// Tab toggles in the order gold, diamond, package. Every page setter and OnDisable index
        /// 0, 1 and 2 directly, so the array needs at least three entries, each with a Toggle.
        /// </summary>
        public GameObject[] m_tapLst;

        /// <summary>
        /// One-based slot of the item last pressed. For gold it is the shop table key itself; for
        /// diamonds it becomes key 100 + slot and billing product slot - 1.
        /// </summary>
        private int m_currentIndex;
        /// <summary>
        /// Diamond row cached by Button_PurchaseDiamond, so that the asynchronous OnPurchaseResult
        /// knows how much to credit.
        /// </summary>
        private tbl_shop tbShop;
        /// <summary>
        /// Resolved in OnSpawned. Purchase callbacks dereference it, so they depend on OnSpawned
        /// having run first.
        /// </summary>
        private PlayerViewModel _playerVm;


        private static Action up;

        private void Awake()
        {
            // Runs before OnSpawned, whose code and the page setters read the Labels and
            // RectTransforms lookups.
            InitInternalLabel();
            InitInternalRectTransforms();
        }

        private void OnSpawned()
        {
            // Fetched on every spawn, not cached across spawns.
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();

            //오픈 최초진입페이지
            SetOpenGoldPage();
            // The purchase caution text is shown only when BF_App.IsKorean() is true, and
            // OnDisable hides it again.
            if (BF_App.IsKorean())
                RectTransforms["Buy_caution_Text"].gameObject.SetActive(true);
            else
                RectTransforms["Buy_caution_Text"].gameObject.SetActive(false);
            // Fills the diamond price labels from the store, only when billing is connected;
            // otherwise the labels keep their current text.
            SetProductPrice();
        }

        private void OnDisable()
        {
            // Setting a toggle's isOn raises its value-changed event only when the value actually
            // changes. Clearing all three here makes the next SetOpenGoldPage a real change.
            m_tapLst[0].GetComponent<Toggle>().isOn = false;
            m_tapLst[1].GetComponent<Toggle>().isOn = false;
            m_tapLst[2].GetComponent<Toggle>().isOn = false;
            RectTransforms["Buy_caution_Text"].gameObject.SetActive(false);
        }


        /// <summary>
        /// Opens a tab by name. For example, "DIAMOND" selects the diamond tab. Enum.Parse is
        /// case-sensitive and throws on unknown names. It also accepts numeric strings, so "5"
        /// parses but falls to the default branch and throws.
        /// </summary>
        public override void OpenUri(string uri, List<object> parameters)
        {
            GOODS index = (GOODS)Enum.Parse(typeof(GOODS), uri);

            switch (index)
            {
                case GOODS.GOLD:
                    SetOpenGoldPage();
                    break;
                case GOODS.DIAMOND:
                    SetOpenDiaPage();
                    break;
                case GOODS.PACKAGE:
                    SetOpenPackagePage();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SetProductPrice()
        {
            // Reads the first six store products in order into Shop_Diamond_Buy_Text_1..6. The
            // product list must hold at least six entries, and product i maps to label i + 1.
            if (PlatformService.Game.IsConnectedBilling())
            {
                InAppProduct[] Products = PlatformService.Game.GetInAppProducts();
                for (int index = 0; index < 6; index++)
                {
                    String price = Products[index].LocalizedPrice;
                    var shopDiamondText = Labels["Shop_Diamond_Buy_Text_" + (index + 1)];
                    shopDiamondText.text = price;
                }
            }
        }

        #region Public Event Function

        //골드 버튼 클릭
        public void Button_Open_Goldpage(bool _isActive)
        {
            // A toggle reports both being switched on and being switched off. Only the switch-on
            // call plays the tap sound and refreshes the page.
            if (_isActive)
            {
                BF_Sound.Instance.PlayEffect("FX_UI_Tap", 0f);
                SetGoldPage();
            }
        }

        //다이아몬드 버튼 클릭
        public void Button_Open_Diamondpage(bool _isActive)
        {
            if (_isActive)
            {
                BF_Sound.Instance.PlayEffect("FX_UI_Tap", 0f);
                SetDiamondPage();
            }

        }

        //패키지 버튼 클릭
        public void Button_Open_Packagepage(bool _isActive)
        {
            if (_isActive)
            {
                BF_Sound.Instance.PlayEffect("FX_UI_Tap", 0f);
                SetPackagePage();
            }

        }

        //구입하기 클릭
        public void Button_PurchaseGold(int _index)
        {
            // Records the slot and asks for confirmation. The actual diamond-for-gold exchange
            // happens only in CallbackPurchaseGoldCompleted, and it reads m_currentIndex.
            BF_Sound.Instance.PlayEffect("FX_UI_Button", 0f);
            m_currentIndex = _index;

            string title = BF_Localization.Instance.GetTextCommon("Common_Title_Purchase_L");
            string info = BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Info");

            BF_PopupManager.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuy, title, info, m_currentIndex, CallbackPurchaseGoldCompleted);
        }

        //골드 구매
        public void CallbackPurchaseGoldCompleted()
        {
            // IsCheckBuy_ShopGoods both checks the balance and performs the exchange, so a true
            // result means the currencies have already changed. Saving follows only on success.
            // When diamonds run short, confirming the notice jumps to the diamond tab.
            if (IsCheckBuy_ShopGoods(GOODS.GOLD))
            {
                BF_Sound.Instance.PlayEffect("FX_UI_Coin", 0f);
                string title = BF_Localization.Instance.GetTextCommon("Common_Title_Purchase_L");
                string info = BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Complete");
                //구매 완료 팝업.
                BF_PopupManager.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuyComplete, title, info, m_currentIndex, () =>
                {
                    BF_PopupManager.Instance.TryEquipmentGuide();
                });

                BF_DataManager.Instance.SavePlayerLocalData();
                
                Debug.Log($"[Shop_Ui] CallbackPurchaseGoldCompleted m_currentIndex: {m_currentIndex}");
                // The event name is "BUYgold" followed by the slot, for example "BUYgold3".
                PlatformService.Adbrix.AdbrixRetention("BUYgold" + m_currentIndex);

            }
            else
            {
                string title = BF_Localization.Instance.GetTextCommon("Common_Notify_L");
                string info = BF_Localization.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");

                BF_PopupManager.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, title, info, CallBackPurchaseDiaShop);
            }
        }

        public void CallBackPurchaseDiaShop()
        {
            SetOpenDiaPage();
        }

        // 다이아 구매
        public void Button_PurchaseDiamond(int _index)
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button", 0f);
            // Worked example: for slot 2, tbShop is table row 102 and the billing product index is
            // 1.
            m_currentIndex = _index;
            Debug.Log($"[Shop_Ui] m_currentIndex: {m_currentIndex}");
            tbShop = BF_Table.Instance.GetTblShop(100 + _index);
            PurchaseDiamond(_index);
        }

        private void PurchaseDiamond(int index)
        {
            Log.VerboseFormat(LogCategory.Contents, "PurchaseDiamond Index: {0}", index);

            // If the network check fails, nothing further happens here and no purchase starts.
            if (BF_Util.CheckConnectNetwork(true))
            {
                // Store products are zero-based while slots start at 1, which matches label i + 1
                // in SetProductPrice.
                var productIndex = m_currentIndex - 1;

                if (PlatformService.Game.IsLoggedIn())
                {
                    PlatformService.Game.Purchase(productIndex, OnPurchaseResult);
                }
                else
                {
                    // When not logged in, the purchase is deferred into the login callback. If the
                    // login never calls back, no purchase is made.
                    var inGameSceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
                    inGameSceneController.TryLogin(() =>
                    {
                        PlatformService.Game.Purchase(productIndex, OnPurchaseResult);
                    });
                }
            }
        }

        private void OnPurchaseResult(bool isSuccess)
        {
            // The blocking popup is closed before either the success or the failure popup opens.
            BF_PopupManager.Instance.ClosePopupScreenDontTouch();
            if (isSuccess)
            {
                // Example: a row with 500 diamonds and a 50 bonus credits 550. The amount comes
                // from tbShop, so Button_PurchaseDiamond must have set it for the same slot.
                int total = tbShop.amountDiamond + tbShop.amountDiamondBonus;
                _playerVm.AddDiamond(total);
                BF_DataManager.Instance.SavePlayerLocalData();

                string title = BF_Localization.Instance.GetTextCommon("Common_Notify_L");
                string info = BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Complete_Diamond");
                // The popup receives the table key (100 + slot) rather than the slot, so it can
                // look up the diamond row.
                BF_PopupManager.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuyComplete, title, info, 100 + m_currentIndex);
                Debug.Log($"[Shop_Ui] DidPurchaseSuccess m_currentIndex: {m_currentIndex}");
                PlatformService.Adbrix.AdbrixRetention("BUYdia" + m_currentIndex);

                // Reported with the zero-based product index, the same value passed to Purchase.
                InGameSceneController.AnalyseFacebook(m_currentIndex - 1);
            }
            else
            {
                BF_PopupManager.Instance.OpenNotice(
                    BF_Enum.ePopupType.Notice1,
                    BF_Localization.Instance.GetTextCommon("Common_Notify_L"),
                    BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Fail_Diamond"));
            }
        }


        //패키지 아이템 구매
        public void Button_PurchasePackage(int _index)
        {                  
            // Ignores _index and only shows a no-contents popup.
            BF_PopupManager.Instance.Open(ePopupType.Temp, BF_Localization.Instance.GetTextPopup("Popup_NoContents"), string.Empty);
        }

        #endregion

        #region Private Event Function      
        //구매내역 조건문 체크
        private bool IsCheckBuy_ShopGoods(GOODS _type)
        {
            // Looks up the row by m_currentIndex directly, so for gold the slot must equal the
            // table key (1 to 6).
            tbl_shop _TBL = BF_Table.Instance.GetTblShop(m_currentIndex);
            switch (_type)
            {
                case GOODS.GOLD:
                    // Example: priceCash 50, amountGold 1000 and amountGoldBonus 100 with at least
                    // 50 diamonds. The player loses 50 diamonds and gains 1100 gold, and the
                    // method returns true.
                    if (_playerVm.IsEnoughDiamond(_TBL.priceCash))
                    {
                        _playerVm.SubDiamond(_TBL.priceCash);
                        _playerVm.AddGold(_TBL.amountGold + _TBL.amountGoldBonus);

                        return true;
                    }

                    return false;
                // Diamond and package kinds fall through to the final false and change no
                // currency.
                case GOODS.DIAMOND:
                    break;
                case GOODS.PACKAGE:
                    break;
                default:
                    break;
            }


            return false;
        }

        public void Button_OpendetailCaution()
        {
            String urlLink = "http://www.publisher.example/refundkr.html";
            // Opens the page in the device's external browser through Unity's Application.OpenURL.
            Application.OpenURL(urlLink);
        }
        #endregion

        /******************* 페이지 변경 관련 ********************************/
        public void SetOpenGoldPage()
        {
            // Only one toggle is turned on. Turning gold on raises its change event when it was
            // previously off.
            m_tapLst[0].GetComponent<Toggle>().isOn = true;
            m_tapLst[1].GetComponent<Toggle>().isOn = false;
            m_tapLst[2].GetComponent<Toggle>().isOn = false;
        }
        public void SetOpenDiaPage()
        {
            m_tapLst[0].GetComponent<Toggle>().isOn = false;
            m_tapLst[1].GetComponent<Toggle>().isOn = true;
            m_tapLst[2].GetComponent<Toggle>().isOn = false;
        }
        public void SetOpenPackagePage()
        {
            m_tapLst[0].GetComponent<Toggle>().isOn = false;
            m_tapLst[1].GetComponent<Toggle>().isOn = false;
            m_tapLst[2].GetComponent<Toggle>().isOn = true;
        }
        /*************************************************************************/

        private void SetGoldPage()
        {
            // Walks the whole shop table, but only keys 1 to 6 affect the gold labels. Other keys,
            // including the diamond rows, are skipped.
            Dictionary<int, tbl_shop> TBL = BF_Table.Instance.GetTblShop();
            Labels["tip_Text"].text = BF_Localization.Instance.GetTextTip("Tip_Shop_Gold_1");
            foreach (var data in TBL)
            {
                // Keys 1 and 2 show only the base amount with thousands separators. Keys 3 to 6
                // add a coloured bonus amount and a percentage.
                if (data.Key == 1)
                {
                    Labels["Shop_Gold_item_icon1_detail_Text"].text = BF_Util.GetThousandCommaText(data.Value.amountGold);
                }
                if (data.Key == 2)
                {
                    Labels["Shop_Gold_item_icon2_detail_Text"].text = BF_Util.GetThousandCommaText(data.Value.amountGold);
                }
                if (data.Key == 3)
                {
                    Labels["Shop_Gold_item_icon3_detail_Text"].text =
                        "<color=#48e3ff>" + BF_Util.GetThousandCommaText(data.Value.amountGold) + "</color>" + " +" +
                        "<color=#49e471>" + BF_Util.GetThousandCommaText(data.Value.amountGoldBonus) + "</color>";
                    // The percentage is bonus / base * 100 in float. Example: 200 / 1000 gives
                    // "BONUS +20%", while an uneven ratio such as 1 / 3 prints its full float
                    // digits.
                    Labels["Shop_Gold_item_icon3_Bouns_detail_Text"].text =
                        "BONUS +" + ((float)data.Value.amountGoldBonus / (float)data.Value.amountGold * 100).ToString() + "%";
                }
                if (data.Key == 4)
                {
                    Labels["Shop_Gold_item_icon4_detail_Text"].text =
                    "<color=#48e3ff>" + BF_Util.GetThousandCommaText(data.Value.amountGold) + "</color>" + " +" +
                    "<color=#49e471>" + BF_Util.GetThousandCommaText(data.Value.amountGoldBonus) + "</color>";
                    Labels["Shop_Gold_item_icon4_Bouns_detail_Text"].text =
                        "BONUS + " + ((float)data.Value.amountGoldBonus / (float)data.Value.amountGold * 100).ToString() + "%";
                }
                if (data.Key == 5)
                {
                    Labels["Shop_Gold_item_icon5_detail_Text"].text =
                    "<color=#48e3ff>" + BF_Util.GetThousandCommaText(data.Value.amountGold) + "</color>" + " +" +
                    "<color=#49e471>" + BF_Util.GetThousandCommaText(data.Value.amountGoldBonus) + "</color>";
                    Labels["Shop_Gold_item_icon5_Bouns_detail_Text"].text =
                        "BONUS + " + ((float)data.Value.amountGoldBonus / (float)data.Value.amountGold * 100).ToString() + "%";
                }
                if (data.Key == 6)
                {
                    Labels["Shop_Gold_item_icon6_detail_Text"].text =
                        "<color=#48e3ff>" + BF_Util.GetThousandCommaText(data.Value.amountGold) + "</color>" + " +" +
                        "<color=#49e471>" + BF_Util.GetThousandCommaText(data.Value.amountGoldBonus) + "</color>";
                    Labels["Shop_Gold_item_icon6_Bouns_detail_Text"].text =
                        "BONUS + " + ((float)data.Value.amountGoldBonus / (float)data.Value.amountGold * 100).ToString() + "%";
                }
            }

        }

        /// <summary>
        /// Mirrors SetGoldPage, using the diamond fields and the table keys 101 to 106.
        /// </summary>
        private void SetDiamondPage()
        {
            Dictionary<int, tbl_shop> TBL = BF_Table.Instance.GetTblShop();
            Labels["tip_Text"].text = BF_Localization.Instance.GetTextTip("Tip_Shop_Diamond_1");
            foreach (var data in TBL)
            {
                // Keys 101 and 102 show only the diamond amount. Keys 103 to 106 also show the
                // bonus and its percentage.
                if (data.Key == 101)
                {
                    Labels["Shop_Diamond_item_icon1_detail_Text"].text = BF_Util.GetThousandCommaText(data.Value.amountDiamond);
                }
                if (data.Key == 102)
                {
                    Labels["Shop_Diamond_item_icon2_detail_Text"].text = BF_Util.GetThousandCommaText(data.Value.amountDiamond);
                }
                if (data.Key == 103)
                {
                    Labels["Shop_Diamond_item_icon3_detail_Text"].text =
                        "<color=#48e3ff>" + BF_Util.GetThousandCommaText(data.Value.amountDiamond) + "</color>" + " +" +
                        "<color=#49e471>" + BF_Util.GetThousandCommaText(data.Value.amountDiamondBonus) + "</color>";
                    // Same ratio as the gold page. Example: 100 bonus on 500 diamonds gives "BONUS
                    // +20%".
                    Labels["Shop_Diamond_item_icon3_Bouns_detail_Text"].text =
                        "BONUS +" + ((float)data.Value.amountDiamondBonus / (float)data.Value.amountDiamond * 100).ToString() + "%";
                }
                if (data.Key == 104)
                {
                    Labels["Shop_Diamond_item_icon4_detail_Text"].text =
                    "<color=#48e3ff>" + BF_Util.GetThousandCommaText(data.Value.amountDiamond) + "</color>" + " +" +
                    "<color=#49e471>" + BF_Util.GetThousandCommaText(data.Value.amountDiamondBonus) + "</color>";
                    Labels["Shop_Diamond_item_icon4_Bouns_detail_Text"].text =
                        "BONUS + " + ((float)data.Value.amountDiamondBonus / (float)data.Value.amountDiamond * 100).ToString() + "%";
                }
                if (data.Key == 105)
                {
                    Labels["Shop_Diamond_item_icon5_detail_Text"].text =
                    "<color=#48e3ff>" + BF_Util.GetThousandCommaText(data.Value.amountDiamond) + "</color>" + " +" +
                    "<color=#49e471>" + BF_Util.GetThousandCommaText(data.Value.amountDiamondBonus) + "</color>";
                    Labels["Shop_Diamond_item_icon5_Bouns_detail_Text"].text =
                        "BONUS + " + ((float)data.Value.amountDiamondBonus / (float)data.Value.amountDiamond * 100).ToString() + "%";
                }
                if (data.Key == 106)
                {
                    Labels["Shop_Diamond_item_icon6_detail_Text"].text =
                        "<color=#48e3ff>" + BF_Util.GetThousandCommaText(data.Value.amountDiamond) + "</color>" + " +" +
                        "<color=#49e471>" + BF_Util.GetThousandCommaText(data.Value.amountDiamondBonus) + "</color>";
                    Labels["Shop_Diamond_item_icon6_Bouns_detail_Text"].text =
                        "BONUS + " + ((float)data.Value.amountDiamondBonus / (float)data.Value.amountDiamond * 100).ToString() + "%";
                }
            }
        }

        private void SetPackagePage()
        {
            // The package tab only changes the tip text and fills no item labels.
            Labels["tip_Text"].text = BF_Localization.Instance.GetTextTip("Tip_Shop_Package_1");
        }

    }

}
