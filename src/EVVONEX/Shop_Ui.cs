/*
 * Runs the in-game shop screen, which has three toggle tabs for gold, diamonds and packages. On
 * enable it selects the gold tab and checks whether billing is connected. If it is not, it
 * connects first and fills in the store's localized diamond prices once the connection callback
 * succeeds. Gold is bought with diamonds held by the player, through a confirmation popup whose
 * callback does the exchange. Diamonds are bought through the platform store; login is required
 * first, and the purchased amount is read from the shop table row saved in tbShop. m_currentIndex
 * carries the chosen button index from each purchase button to its callbacks, so only one purchase
 * flow should run at a time.
 */
using System;
using System.Collections.Generic;
using LORNEREX;
using EVVONEX;
using DG.DemiLib;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using GalaSoft.MvvmLight.Ioc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SA.Analytics.Google;
using SA.Security;
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;

namespace EVVONEX
{
    public class Shop_Ui : IBaseUi
    {
        /// <summary>
        /// OpenUri turns its uri into these names with Enum.Parse, so the text must match a member
        /// name exactly, such as "GOLD".
        /// </summary>
        public enum GOODS
        {
            GOLD,
            DIAMOND,
            PACKAGE
        }

        /// <summary>
        /// Tab toggles in a fixed order: 0 is gold, 1 is diamond and 2 is package. The SetOpen*
        /// methods and OnDisable index all three, so the array needs at least three entries, each
        /// with a Toggle.
        /// </summary>
        public GameObject[] m_tapLst;
        /// <summary>
        /// Button index of the latest purchase. For gold it is used directly as the shop table key.
        /// For diamonds the table key is 100 + index and the store product is InAppProducts[index -
        /// 1].
        /// </summary>
        private int m_currentIndex;
        
        /// <summary>
        /// True once the platform reports a billing connection; set in OnEnable and in
        /// DidConnected.
        /// </summary>
        private bool bInitBilling;
        /// <summary>
        /// Store products in the order the platform returns them; position i feeds label
        /// Shop_Diamond_Buy_Text_(i+1) and diamond button i+1.
        /// </summary>
        private List<UM_InAppProduct> InAppProducts;
        /// <summary>
        /// Table row of the diamond pack being bought, set in Button_PurchaseDiamond and read in
        /// DidPurchaseSuccess to know how many diamonds to grant.
        /// </summary>
        private tbl_shop tbShop;
        private void Awake()
        {
            // Unity runs Awake before the first OnEnable, so Labels and RectTransforms are filled
            // before OnEnable looks up Buy_caution_Text.
            InitInternalLabel();
            InitInternalRectTransforms();
        }

        #region UiRoot

        private void OnEnable()
        {
            // Turning the gold toggle on is a value change only because OnDisable turned it off.
            // Without that reset, reopening the shop might not raise the toggle's change event.
            SetOpenGoldPage();
            // The purchase caution text is shown only when BF_App.IsKorean() is true and is hidden
            // otherwise. OnDisable hides it again.
            if(BF_App.IsKorean())
            {
                RectTransforms["Buy_caution_Text"].gameObject.SetActive(true);
            }
            else
            {
                RectTransforms["Buy_caution_Text"].gameObject.SetActive(false);
            }

            Debug.Log("IsConnectedBilling Start");
            bInitBilling = BF_Platform.Instance.IsConnectedBilling();
            Debug.Log("bInitBilling: " + bInitBilling);
            // With no billing connection, prices are not read here; BtnInit asks the platform to
            // connect and DidConnected fills them in later.
            if (!bInitBilling)
            {
                BtnInit();
                return;
            }
            
            Debug.Log("OnEnable InAppProducts start");
            // Prices are read only on a connected platform; SetProductPrice then writes one label
            // for each product.
            InAppProducts = BF_Platform.Instance.GetInAppProducts();
            Debug.Log("OnEnable InAppProducts End");
            this.SetProductPrice();
        }

        public void BtnInit()
        {
            // Starts the billing connection; the result arrives in DidConnected, which may run
            // after OnEnable has already returned.
            BF_Platform.Instance.InitBilling(DidConnected);
        }

        private void DidConnected(bool _isConnected)
        {
            bInitBilling = _isConnected;

            // On failure only a log is written, so the price labels keep whatever text they had
            // before.
            if (bInitBilling)
            {
                InAppProducts = BF_Platform.Instance.GetInAppProducts();
                this.SetProductPrice();
            }
            else
            {
                Debug.Log("DidConnected InAppProducts bInitBilling Fail");
            }
        }

        private void OnDisable()
        {
            // Clears every tab so the next OnEnable starts from all-off. Its SetOpenGoldPage then
            // always turns gold from off to on.
            m_tapLst[0].GetComponent<Toggle>().isOn = false;
            m_tapLst[1].GetComponent<Toggle>().isOn = false;
            m_tapLst[2].GetComponent<Toggle>().isOn = false;
            RectTransforms["Buy_caution_Text"].gameObject.SetActive(false);
        }

        public override void OpenUri(string uri)
        {
            // Enum.Parse throws ArgumentException for a name that is not a member. A numeric
            // string such as "7" parses to an undefined value and reaches the default case
            // instead.
            GOODS goods = (GOODS)Enum.Parse(typeof(GOODS), uri);
            switch(goods)
            {
                case GOODS.GOLD:
                    this.SetOpenGoldPage();
                    break;
                case GOODS.DIAMOND:
                    this.SetOpenDiaPage();
                    break;
                case GOODS.PACKAGE:
                    this.SetOpenPackagePage();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
        #region Platform
        private void SetProductPrice()
        {
            string price = string.Empty;
            // Label names follow list position: product 0 fills Shop_Diamond_Buy_Text_1, product 1
            // fills _2, and so on. A list longer than the set of labels would look up a label name
            // that may not exist.
            for (int i = 0; i < InAppProducts.Count; i++)
            {
                price = InAppProducts[i].LocalizedPrice;
                Labels["Shop_Diamond_Buy_Text_" + (i + 1)].text = price;
                Debug.Log("[PlatformExample_Billing] SetPurchaseInfo InAppProducts[" + i + "] id: " + InAppProducts[i].id + " AndroidId: " + InAppProducts[i].AndroidId +
                    " ActualPrice: " + InAppProducts[i].ActualPrice + " ActualPriceValue: " + InAppProducts[i].ActualPriceValue + " LocalizedPrice: " + InAppProducts[i].LocalizedPrice +
                    " PriceAmountMicros: " + InAppProducts[i].PriceAmountMicros + " PriceTier: " + InAppProducts[i].PriceTier + " DisplayName: " + InAppProducts[i].DisplayName +
                    " CurrencyCode: " + InAppProducts[i].CurrencyCode + " Description: " + InAppProducts[i].Description);
            }
        }
        #endregion


        #region Open

        /// <summary>
        /// Called with the toggle's new state; only the true, selected state plays the sound and
        /// fills the page, so turning a tab off does nothing.
        /// </summary>
        public void Button_Open_Goldpage(bool _isActive)
        {
            if(_isActive == true)
            {
                BF_Sound.Instance.PlayEffect("FX_UI_Tap");
                this.SetGoldPage();
            }
        }

        public void Button_Open_Diamondpage(bool _isActive)
        {
            if(_isActive == true)
            {
                BF_Sound.Instance.PlayEffect("FX_UI_Tap");
                this.SetDiamondPage();
            }
        }

        public void Button_Open_Packagepage(bool _isActive)
        {
            if(_isActive == true)
            {
                BF_Sound.Instance.PlayEffect("FX_UI_Tap");
                this.SetPackagePage();
            }
        }

        #endregion
        #region GoldTap
        /// <summary>
        /// Stores the index so CallbackPurchaseGoldCompleted can look up the same shop row. The
        /// popup runs that callback when the buy is confirmed.
        /// </summary>
        public void Button_PurchaseGold(int _index)
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            m_currentIndex = _index;
            string title = BF_Localization.Instance.GetTextCommon("Common_Title_Purchase_L");
            string info = BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Info");
            BF_PopupManager.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuy, title, info, m_currentIndex, this.CallbackPurchaseGoldCompleted);
        }

        public void CallbackPurchaseGoldCompleted()
        {
            // IsCheckBuy_ShopGoods does the exchange itself; success means diamonds were already
            // taken and gold added before the popup and the save.
            if (this.IsCheckBuy_ShopGoods(GOODS.GOLD))
            {
                string title = BF_Localization.Instance.GetTextCommon("Common_Title_Purchase_L");
                string info = BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Complete");
                BF_PopupManager.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuyComplete, title, info, m_currentIndex);
                BF_DataManager.Instance.SavePlayerLocalData();
                this.BaseUiRefresh();
                Debug.Log("[Shop_Ui] CallbackPurchaseGoldCompleted m_currentIndex: " + m_currentIndex);
                // The event name carries the button index; for example index 3 sends "BUYgold3".
                BF_Analytics.Instance.AdbrixRetention("BUYgold" + m_currentIndex);
            }
            else
            {
                string title = BF_Localization.Instance.GetTextCommon("Common_Notify_L");
                string info = BF_Localization.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");
                // Not enough diamonds; the notice's callback switches to the diamond tab so the
                // player can buy more.
                BF_PopupManager.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, title, info, CallBackPurchaseDiaShop);
            }
        }
        public void CallBackPurchaseDiaShop()
        {
            this.SetOpenDiaPage();
        }
        #endregion
        #region DiamondTab
        public void Button_PurchaseDiamond(int _index)
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            m_currentIndex = _index;
            Debug.Log("[Shop_Ui] m_currentIndex: " + m_currentIndex);
            // Diamond rows sit at keys 100 and above, so button 2 reads row 102. The row is kept
            // for DidPurchaseSuccess.
            tbShop = BF_Singleton<BF_Table>.Instance.GetTblShop(100 + _index);
            Debug.Log("[Shop_Ui] Button_PurchaseDiamond _index: " + _index);
            // With no network nothing happens past this check, and tbShop stays set to the chosen
            // row.
            bool isNetOn = BF_Util.CheckConnectNetwork(true);
            if (isNetOn)
            {
                bool isLogin = BF_Platform.Instance.IsLogin();
                if (isLogin == true)
                {
                    // Button index 1 maps to the first store product, so the store list order must
                    // match the diamond rows 101, 102 and onward.
                    string productID = InAppProducts[m_currentIndex - 1].id;
                    BF_Platform.Instance.Purchase(productID, DidPurchaseSuccess);
                }
                else
                {
                    Debug.Log("[Shop_Ui] Button_PurchaseDiamond isLogin: false");
                    // Purchase is deferred: on success CallBackLoginSuccess starts it with the
                    // same m_currentIndex.
                    BF_Platform.Instance.Login(ePlatformLoginPos.InGame, CallBackLoginSuccess, CallBackLoginFail);
                }
            }
        }

        private void CallBackLoginSuccess()
        {
            Debug.Log("[Shop_Ui] CallBackLoginSuccess");
            // Guest save data is checked before the account ID comparison, which decides whether
            // the purchase can continue.
            BF_App.Instance.CheckSaveDataFromGuestData();
            
            // Only when the logged-in player ID matches the one stored by the app does the
            // purchase go on. Otherwise the account was linked to different data and the app asks
            // to restart.
            bool isSamePlatformId = BF_App.Instance.CheckEqualPlatformID(UM_GameServiceManager.Instance.Player.PlayerId);
            if (isSamePlatformId == true)
            {
                BF_UiManager.Instance.baseInfo.SetPlatformNickName();
                BF_UiManager.Instance.baseInfo.SetActivePlatformButton(false);
                string productID = string.Empty;

                // The product key depends on the billing system: id for UltimateMobile and
                // AndroidId for Velrovo. For any other type productID stays empty.
                switch (BF_Platform.Instance.billingSystemType)
                {
                    case eBillingSystemType.UltimateMobile:
                        productID = InAppProducts[m_currentIndex - 1].id;
                        break;
                    case eBillingSystemType.Velrovo:
                        productID = InAppProducts[m_currentIndex - 1].AndroidId;
                        break;
                }
                BF_Platform.Instance.Purchase(productID, DidPurchaseSuccess);
            }
            else
            {
                string msg = BF_Localization.Instance.GetTextPopup("Popup_Account_Link_Complete");
                BF_App.Instance.PopupRestartApp(msg);
            }
        }

        private void CallBackLoginFail()
        {
            Debug.Log("[Shop_Ui] CallBackLoginFail");
            BF_App.Instance.AddPlatformLoginTryCount();
        }

        private void DidPurchaseSuccess()
        {
            // The grant is the base amount plus the bonus from the saved row; for example a row
            // with 100 and 20 adds 120 diamonds.
            int diamond = tbShop.amountDiamond + tbShop.amountDiamondBonus;
            BF_DataManager.Instance.playerData.AddDiamond(diamond);
            BaseUiRefresh();
            
            // Saved after the diamonds are added and the UI is refreshed, so the stored data holds
            // the new balance.
            BF_DataManager.Instance.SavePlayerLocalData();
            
            var title = BF_Localization.Instance.GetTextCommon("Common_Notify_L");
            var info = BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Complete_Diamond");
            // The popup takes the table key, so the index is shifted by 100 as in
            // Button_PurchaseDiamond.
            BF_PopupManager.Instance.OpenItemBuy(BF_Enum.ePopupType.ItemBuyComplete, title, info, 100 + m_currentIndex); 
            
            Debug.Log("[Shop_Ui] DidPurchaseSuccess m_currentIndex: " + m_currentIndex);
            BF_Analytics.Instance.AdbrixRetention("BUYdia" + m_currentIndex);
        }

        public void BaseUiRefresh()
        {
            BF_UiManager.Instance.ShowBaseInfoUi(true);
        }

        private bool IsCheckBuy_ShopGoods(GOODS _type)
        {
            // Uses m_currentIndex directly as the table key, which fits the gold rows 1 to 6.
            tbl_shop tblShop = BF_Table.Instance.GetTblShop(m_currentIndex);
            switch (_type)
            {
                case GOODS.GOLD:
                    // Checks, deducts and grants in one step. For example, with a price of 50 and
                    // a balance of 80, 50 diamonds are taken and amountGold + amountGoldBonus gold
                    // is added.
                    if (BF_DataManager.Instance.playerData.GetDiamond() >= tblShop.priceCash)
                    {
                        BF_DataManager.Instance.playerData.SubDiamond(tblShop.priceCash);
                        BF_DataManager.Instance.playerData.AddGold(tblShop.amountGold + tblShop.amountGoldBonus);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                // Diamond and package types have no exchange here and fall through to return
                // false.
                case GOODS.DIAMOND:
                    break;
                case GOODS.PACKAGE:
                    break;
                default:
                    break;
            }
            return false;
        }
        #endregion
        #region PackageTap
        public void Button_PurchasePackage(int _index)
        {
            // Any package index only opens a no-contents notice.
            BF_PopupManager.Instance.Open(ePopupType.Temp, BF_Localization.Instance.GetTextPopup("Popup_NoContents"), string.Empty);
        }
        #endregion
        #region detail popup
        public void Button_OpendetailCaution()
        {
            string url = "http://www.games-publisher.example/refundkr.html";
            Application.OpenURL(url);
        }
        #endregion
        #region SetPage
        /// <summary>
        /// Selects exactly one tab by turning the others off. The Button_Open_* handlers then react
        /// to the toggle that turned on.
        /// </summary>
        public void SetOpenGoldPage()
        {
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

        /// <summary>
        /// Walks the whole shop table but acts only on keys 1 to 6, each filling its own labels.
        /// Keys 1 and 2 show the plain amount; keys 3 to 6 add a colored "amount +bonus" line and a
        /// bonus percent.
        /// </summary>
        private void SetGoldPage()
        {
            Dictionary<int, tbl_shop> tblShopDic = BF_Table.Instance.GetTblShop();
            Labels["tip_Text"].text = BF_Localization.Instance.GetTextTip("Tip_Shop_Gold_1");
            foreach (KeyValuePair<int, tbl_shop> item in tblShopDic)
            {
                if (item.Key == 1)
                {
                    Labels["Shop_Gold_item_icon1_detail_Text"].text = BF_Util.GetThousandCommaText(item.Value.amountGold);
                }
                if (item.Key == 2)
                {
                    Labels["Shop_Gold_item_icon2_detail_Text"].text = BF_Util.GetThousandCommaText(item.Value.amountGold);
                }
                if (item.Key == 3)
                {
                    Labels["Shop_Gold_item_icon3_detail_Text"].text = string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>",
                        "48e3ff", BF_Util.GetThousandCommaText(item.Value.amountGold), " +", "49e471", BF_Util.GetThousandCommaText(item.Value.amountGoldBonus));
                    // Percent is bonus / base * 100 as a float, for example 1000 / 10000 * 100
                    // gives "BONUS +10%". Unlike keys 4 to 6, there is no space after the plus
                    // sign.
                    Labels["Shop_Gold_item_icon3_Bouns_detail_Text"].text = "BONUS +" + ((float)item.Value.amountGoldBonus / (float)item.Value.amountGold * 100).ToString() + "%";
                }
                if (item.Key == 4)
                {
                    Labels["Shop_Gold_item_icon4_detail_Text"].text = string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>",
                        "48e3ff", BF_Util.GetThousandCommaText(item.Value.amountGold), " +", "49e471", BF_Util.GetThousandCommaText(item.Value.amountGoldBonus));
                    Labels["Shop_Gold_item_icon4_Bouns_detail_Text"].text = "BONUS + " + ((float)item.Value.amountGoldBonus / (float)item.Value.amountGold * 100).ToString() + "%";
                }
                if (item.Key == 5)
                {
                    Labels["Shop_Gold_item_icon5_detail_Text"].text = string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>",
                        "48e3ff", BF_Util.GetThousandCommaText(item.Value.amountGold), " +", "49e471", BF_Util.GetThousandCommaText(item.Value.amountGoldBonus));
                    Labels["Shop_Gold_item_icon5_Bouns_detail_Text"].text = "BONUS + " + ((float)item.Value.amountGoldBonus / (float)item.Value.amountGold * 100).ToString() + "%";
                }
                if (item.Key == 6)
                {
                    Labels["Shop_Gold_item_icon6_detail_Text"].text = string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>",
                        "48e3ff", BF_Util.GetThousandCommaText(item.Value.amountGold), " +", "49e471", BF_Util.GetThousandCommaText(item.Value.amountGoldBonus));
                    Labels["Shop_Gold_item_icon6_Bouns_detail_Text"].text = "BONUS + " + ((float)item.Value.amountGoldBonus / (float)item.Value.amountGold * 100).ToString() + "%";
                }
            }
        }

        /// <summary>
        /// Same layout as SetGoldPage, but for table keys 101 to 106 and their diamond amounts and
        /// bonuses.
        /// </summary>
        private void SetDiamondPage()
        {
            Dictionary<int, tbl_shop> tblShopDic = BF_Table.Instance.GetTblShop();
            Labels["tip_Text"].text = BF_Localization.Instance.GetTextTip("Tip_Shop_Diamond_1");
            foreach (KeyValuePair<int, tbl_shop> item in tblShopDic)
            {
                if (item.Key == 101)
                {
                    Labels["Shop_Diamond_item_icon1_detail_Text"].text = BF_Util.GetThousandCommaText(item.Value.amountDiamond);
                }
                if (item.Key == 102)
                {
                    Labels["Shop_Diamond_item_icon2_detail_Text"].text = BF_Util.GetThousandCommaText(item.Value.amountDiamond);
                }
                if (item.Key == 103)
                {
                    Labels["Shop_Diamond_item_icon3_detail_Text"].text = string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>",
                        "48e3ff", BF_Util.GetThousandCommaText(item.Value.amountDiamond), " +", "49e471", BF_Util.GetThousandCommaText(item.Value.amountDiamondBonus));
                    // For example a bonus of 30 on 300 diamonds shows "BONUS +10%". Uneven ratios
                    // print every float digit that ToString gives.
                    Labels["Shop_Diamond_item_icon3_Bouns_detail_Text"].text = "BONUS +" + ((float)item.Value.amountDiamondBonus / (float)item.Value.amountDiamond * 100).ToString() + "%";
                }
                if (item.Key == 104)
                {
                    Labels["Shop_Diamond_item_icon4_detail_Text"].text = string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>",
                        "48e3ff", BF_Util.GetThousandCommaText(item.Value.amountDiamond), " +", "49e471", BF_Util.GetThousandCommaText(item.Value.amountDiamondBonus));
                    Labels["Shop_Diamond_item_icon4_Bouns_detail_Text"].text = "BONUS + " + ((float)item.Value.amountDiamondBonus / (float)item.Value.amountDiamond * 100).ToString() + "%";
                }
                if (item.Key == 105)
                {
                    Labels["Shop_Diamond_item_icon5_detail_Text"].text = string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>",
                        "48e3ff", BF_Util.GetThousandCommaText(item.Value.amountDiamond), " +", "49e471", BF_Util.GetThousandCommaText(item.Value.amountDiamondBonus));
                    Labels["Shop_Diamond_item_icon5_Bouns_detail_Text"].text = "BONUS + " + ((float)item.Value.amountDiamondBonus / (float)item.Value.amountDiamond * 100).ToString() + "%";
                }
                if (item.Key == 106)
                {
                    Labels["Shop_Diamond_item_icon6_detail_Text"].text = string.Format("<color=#{0}>{1}</color>{2}<color=#{3}>{4}</color>",
                        "48e3ff", BF_Util.GetThousandCommaText(item.Value.amountDiamond), " +", "49e471", BF_Util.GetThousandCommaText(item.Value.amountDiamondBonus));
                    Labels["Shop_Diamond_item_icon6_Bouns_detail_Text"].text = "BONUS + " + ((float)item.Value.amountDiamondBonus / (float)item.Value.amountDiamond * 100).ToString() + "%";
                }
            }
        }

        /// <summary>
        /// Only the tip text is set; the package page has no table-driven labels.
        /// </summary>
        private void SetPackagePage()
        {
            Labels["tip_Text"].text = BF_Localization.Instance.GetTextTip("Tip_Shop_Package_1");
        }
        #endregion
    }
}
