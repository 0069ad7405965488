/*
 * Fills one sponsor-shop item card and handles its buttons. SetInfo must run first: it stores the
 * table index, sprite path, gain way and sponsor type that every later call reads, and writes the
 * how-to-get and stat-bonus texts. The Active_ methods switch the card between its held, buy,
 * go-to-area and gold-price views, reading duration, price and counts from the sponsor table. The
 * buy buttons pass the stored data and the displayed texts to m_sponsor_Ui. The go button changes
 * shared map indices in SYSAFEN.BB_GlobalData before pushing a game UI.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static BaseFrame.BF_Enum;

namespace BaseFrame
{
    /// <summary>
    /// 후원상점 아이템 정보
    /// </summary>
    public class SponsorShip_SetItemInfo : MonoBehaviour
    {
        /// <summary>
        /// Screen that performs the purchase; both buy buttons call into it.
        /// </summary>
        public SponsorShip_Ui m_sponsor_Ui;

        /// <summary>
        /// Default view while the item is not held: either the duration text or the infinity marker
        /// for unlimited items.
        /// </summary>
        public GameObject m_defaultObj;
        public GameObject m_defaultInfinityObj;
        public GameObject m_defaultTextObj;

        /// <summary>
        /// Held view: the infinity marker for unlimited items, otherwise the owned count.
        /// </summary>
        public GameObject m_holdObj;
        public GameObject m_infinity_Obj;
        public GameObject m_holdCntTextObj;

        public GameObject m_buyObj;
        public GameObject m_AreaObj;

        public GameObject m_GoldObj;

        public Image m_sponImage;

        public Text m_itemGetInfoText;
        public Text m_itemOptionText;

        /// <summary>
        /// Set only by SetInfo; the sponsor table key that all other methods read.
        /// </summary>
        Int32 m_itemIndex;
        SPONSOR_GETWAY m_wayType;
        private BF_Enum.eSponsorType _mESponsorType;
        string m_spritePath;

        /// <summary>
        /// 정보셋팅
        /// </summary>
        /// <param name="_index"></param>
        /// <param name="_path"></param>
        /// <param name="_type"></param>
        /// <param name="_way"></param>
        public void SetInfo(Int32 _index, string _path, BF_Enum.eSponsorType _type,SPONSOR_GETWAY _way)
        {
            m_itemIndex = _index;
            // The path is also stored so the buy buttons can pass it on.
            m_sponImage.sprite = Resources.Load<Sprite>(_path);
            m_spritePath = _path;
            m_wayType = _way;
            _mESponsorType = _type;

            switch (_way)
            {
                // Scenario and lucky ways name a stage, and tournament names a world map, all from
                // gainLocationIndex. Reward box, cash and roulette use fixed texts. Any other way
                // leaves the previous text in place.
                case SPONSOR_GETWAY.SCENARIO:
                    tbl_sponsor tableData = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index);
                    m_itemGetInfoText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_Scenario"), BF_Singleton<BF_Localization>.Instance.GetTextTblStage("tbl_stage_name_" + tableData.gainLocationIndex));
                    break;
                case SPONSOR_GETWAY.TOURNAMENT:
                    tbl_sponsor tableDataSponsor1 = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index);
                    m_itemGetInfoText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_Tournament"), BF_Singleton<BF_Localization>.Instance.GetTextWorldMap("WorldMap_Map_" + tableDataSponsor1.gainLocationIndex));
                    break;
                case SPONSOR_GETWAY.REWARDBOX:
                    m_itemGetInfoText.text = BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_RewardBox");
                    break;
                case SPONSOR_GETWAY.CASH:
                    m_itemGetInfoText.text = BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_Cash");
                    break;
                case SPONSOR_GETWAY.LUCKY:
                    tbl_sponsor tableDataSponsor3 = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index);
                    m_itemGetInfoText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_Lucky"), BF_Singleton<BF_Localization>.Instance.GetTextTblStage("tbl_stage_name_" + tableDataSponsor3.gainLocationIndex));
                    break;
                case SPONSOR_GETWAY.ROULLETE:
                    m_itemGetInfoText.text = BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_Roullette");
                    break;
            }

            switch (_type)
            {
                // Rates are fractions shown times 100, e.g. a luckyRateUp of 0.25 shows + 25%.
                // Attack and gold show the raw increase.
                case BF_Enum.eSponsorType.Cap:
                    //운↑
                    m_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LuckyFishChance_M") + " + " + BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index).luckyRateUp * 100 + "%";
                    break;
                case BF_Enum.eSponsorType.Sunglasses:
                    //매혹↑
                    m_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SpecialFishChance_M") + " + " + BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index).specialRateUp * 100 + "%";
                    break;
                case BF_Enum.eSponsorType.TShirtFront:
                    //공↑
                    m_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") + " + " + BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index).attackIncrease;
                    break;
                case BF_Enum.eSponsorType.TShirtBack:
                    //경↑
                    m_itemOptionText.text = "XP + " + BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index).expUp * 100 + "%";
                    break;
                // The range is converted into the current length unit, passed through
                // RoundToSecond, and followed by that unit's name.
                case BF_Enum.eSponsorType.Arm:
                    //사거리↑
                    m_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") + " + " + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index).rangeIncrease, SYSAFEN.BB_GlobalData.curUnitLength)) + SYSAFEN.BB_GlobalData.curUnitLength;
                    break;
                case BF_Enum.eSponsorType.PantsFront:
                    //금↑
                    m_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Gold_M") + " + " + BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index).goldIncrease;
                    break;
                case BF_Enum.eSponsorType.PantsBack:
                    //금↑
                    m_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Gold_M") + " + " + BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index).goldIncrease;
                    break;
                // Scaled by 0.01, e.g. a table value of 500 shows + 5%.
                case BF_Enum.eSponsorType.Boat:
                    //물고기 도망 확률 다운
                    m_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_BlockFishEscape_M") + " + " + BF_Singleton<BF_Table>.Instance.GetTblSponsor(_index).escapeRateDown * 0.01f + "%";
                    break;
            }
        }

        /// <summary>
        /// 구매하기 버튼
        /// </summary>
        public void Button_ClickBuy()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0);
            // Passes the texts shown on the card, so SetInfo must have filled them. Only the price
            // type differs from Button_ClickBuyGold.
            m_sponsor_Ui.PurchaseSponsorItem(m_itemIndex, _mESponsorType, m_spritePath, m_itemGetInfoText.text, m_itemOptionText.text,BF_Enum.ePriceType.Diamond);
        }
        public void Button_ClickBuyGold()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0);
            m_sponsor_Ui.PurchaseSponsorItem(m_itemIndex, _mESponsorType, m_spritePath, m_itemGetInfoText.text, m_itemOptionText.text, BF_Enum.ePriceType.Gold);
        }
        /// <summary>
        /// 이동하기 버튼
        /// </summary>
        public void Button_GoArea()
        {
            tbl_sponsor tbldata = BF_Singleton<BF_Table>.Instance.GetTblSponsor(m_itemIndex);
            // Every way except roulette plays the button sound and navigates somewhere.
            switch (m_wayType)
            {
                case SPONSOR_GETWAY.SCENARIO://시나리오 지역
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0);
                    SYSAFEN.BB_GlobalData.prevMapid = tbldata.gainLocationIndex;
                    // Integer division drops the last four digits and the format appends four
                    // zeros, e.g. 20305 gives 2 and then 20000. Below 10000 the format yields
                    // 0000, which parses to 0.
                    SYSAFEN.BB_GlobalData.prevWorldMapIndex = int.Parse(string.Format("{0:#.#}0000", (tbldata.gainLocationIndex / 10000)));
                    UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
                    break;
                case SPONSOR_GETWAY.TOURNAMENT://월드맵 지역
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0);
                    // The world map index is swapped in only for the PushGameUi call and restored
                    // right after, so the pushed UI must read it during that call.
                    var currentWorldMapIndex = SYSAFEN.BB_GlobalData.curWorldMapIndex;
                    SYSAFEN.BB_GlobalData.curWorldMapIndex = tbldata.gainLocationIndex;
                    UiNavigation.PushGameUi(BF_Enum.eGameUi.WorldMap_Ui);
                    SYSAFEN.BB_GlobalData.curWorldMapIndex= currentWorldMapIndex;
                    break;
                case SPONSOR_GETWAY.REWARDBOX://랭킹 보상
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0);
                    var curWorldMapIdx = SYSAFEN.BB_GlobalData.curWorldMapIndex;
                    SYSAFEN.BB_GlobalData.curWorldMapIndex = tbldata.gainLocationIndex;
                    UiNavigation.PushGameUi(BF_Enum.eGameUi.WorldMap_Ui);
                    SYSAFEN.BB_GlobalData.curWorldMapIndex = curWorldMapIdx;
                    break;
                case SPONSOR_GETWAY.CASH://캐쉬샵
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0);
                    SYSAFEN.BB_GlobalData.prevMapid = tbldata.gainLocationIndex;
                    SYSAFEN.BB_GlobalData.prevWorldMapIndex = int.Parse(string.Format("{0:#.#}0000", (tbldata.gainLocationIndex / 10000)));
                    UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
                    break;
                case SPONSOR_GETWAY.LUCKY:
                    BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0);
                    SYSAFEN.BB_GlobalData.prevMapid = tbldata.gainLocationIndex;
                    SYSAFEN.BB_GlobalData.prevWorldMapIndex = int.Parse(string.Format("{0:#.#}0000", (tbldata.gainLocationIndex / 10000)));
                    UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
                    break;
                case SPONSOR_GETWAY.ROULLETE://룰렛
                    // Roulette only shows a no-contents popup, without the button sound.
                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.Open(ePopupType.Temp,
                        BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_NoContents"), string.Empty, null);
                    break;
            }
        }

        /// <summary>
        /// 아이템 선택 누르면 큰 아이템 표시
        /// </summary>
        public void Button_SelectItem()
        {
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(m_itemIndex);
        }
        /// <summary>
        /// 보유중일때 온
        /// </summary>
        public void Active_OnHold()
        {
            // Switches to the held view. A duraction of -1 marks an unlimited item and shows the
            // infinity marker; otherwise the owned count comes from the inventory model for this
            // type and index. Neither marker is turned off here; Active_OffHold clears both.
            tbl_sponsor holdItemData = BF_Singleton<BF_Table>.Instance.GetTblSponsor(m_itemIndex);
            m_holdObj.SetActive(true);
            m_defaultObj.SetActive(false);
            m_defaultInfinityObj.SetActive(false);
            m_defaultTextObj.SetActive(false);

            if (holdItemData.duraction == -1)
            {
                m_infinity_Obj.SetActive(true);
            }
            else
            {
                m_holdCntTextObj.SetActive(true);
                var inventoryViewModel = BF_App.Ioc.GetInstance<SYSAFEN.InventoryViewModel>();
                var itemInfo = inventoryViewModel.GetSponsorItem(_mESponsorType, m_itemIndex);
                m_holdCntTextObj.GetComponent<UnityEngine.UI.Text>().text = itemInfo.itemCount.ToString();
            }

        }
        /// <summary>
        /// 구매하기 오픈
        /// </summary>
        public void Active_OnBuyObj()
        {
            // Writes the diamond price into the first Text under the buy object.
            m_buyObj.SetActive(true);
            Text txt = m_buyObj.GetComponentInChildren<Text>();
            tbl_sponsor tableData = BF_Singleton<BF_Table>.Instance.GetTblSponsor(m_itemIndex);
            txt.text = tableData.needDiamond.ToString();
        }
        /// <summary>
        /// 구매지역 오픈
        /// </summary>
        public void Active_OnGoAreaObj()
        {
            m_AreaObj.SetActive(true);
            m_AreaObj.GetComponentInChildren<Text>().text = "GO";
        }

        /// <summary>
        /// 보유중 꺼짐
        /// </summary>
        public void Active_OffHold()
        {
            // Clears every held marker, then shows the default view with the table duration, or
            // with the infinity marker when the duration is -1.
            m_holdObj.SetActive(false);
            m_infinity_Obj.SetActive(false);
            m_holdCntTextObj.SetActive(false);

            tbl_sponsor holdItemData = BF_Singleton<BF_Table>.Instance.GetTblSponsor(m_itemIndex);
            m_defaultObj.SetActive(true);
            if (holdItemData.duraction == -1)
            {
                m_defaultInfinityObj.SetActive(true);
            }
            else
            {
                m_defaultTextObj.SetActive(true);
                m_defaultTextObj.GetComponent<Text>().text = holdItemData.duraction.ToString();
            }

        }
        /// <summary>
        /// 구매하기 꺼짐
        /// </summary>
        public void Active_OffBuyObj()
        {
            m_buyObj.SetActive(false);
        }
        /// <summary>
        /// 구매지역 꺼짐
        /// </summary>
        public void Active_OffGoAreaObj()
        {
            m_AreaObj.SetActive(false);
        }

        /// <summary>
        /// Shows or hides the gold price. The text is refreshed only when showing, formatted with
        /// thousands separators.
        /// </summary>
        public void Active_GoldObj(bool active)
        {
            m_GoldObj.SetActive(active);
            if (active)
            {
                m_GoldObj.GetComponentInChildren<Text>().text = BF_Util.GetThousandCommaText(BF_Singleton<BF_Table>.Instance.GetTblSponsor(m_itemIndex).extraBuyAmount);
            }
        }
    }
}
