/*
 * Drives one row in the sponsor item list. SetInfo must run first: it stores the table index,
 * sprite path, sponsor type and gain way, and it fills the row's two info texts from the sponsor
 * table and localization. The buy button forwards those stored values and the displayed texts to
 * the owning SponsorShip_Ui. The go button sends the player to where the item is gained, chosen by
 * the same gain way. The Active_On/Off methods show or hide the owned, buy and go overlays; the
 * owned count comes from the PlayerViewModel held in SimpleIoc.
 */
using UnityEngine;
using DG.DemiLib;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using EVVONEX;
using LORNEREX;
using GalaSoft.MvvmLight.Ioc;
using UnityEngine.UI;

namespace EVVONEX
{
    public class SponsorShip_SetItemInfo : MonoBehaviour
    {
        /// <summary>
        /// Parent list UI that receives buy requests from Button_ClickBuy.
        /// </summary>
        public SponsorShip_Ui m_sponsor_Ui;
        public GameObject m_holdObj;
        public GameObject m_infinity_Obj;
        /// <summary>
        /// Holds a Text component whose value Active_OnHold sets to the owned item count.
        /// </summary>
        public GameObject m_holdCntTextObj;
        /// <summary>
        /// Its first child Text shows the diamond price set by Active_OnBuyObj.
        /// </summary>
        public GameObject m_buyObj;
        public GameObject m_AreaObj;
        public Image m_sponImage;
        public Text m_itemGetInfoText;
        public Text m_itemOptionText;

        /// <summary>
        /// Sponsor table index set by SetInfo and used by every button and overlay method.
        /// </summary>
        private int m_itemIndex;
        private SPONSOR_GETWAY m_wayType;
        private BF_Enum.eSponsorType _mESponsorType;
        private string m_spritePath;

        /// <summary>
        /// _index is the sponsor table key. It loads the sprite from Resources by _path and keeps
        /// the path for Button_ClickBuy.
        /// </summary>
        public void SetInfo(int _index, string _path, BF_Enum.eSponsorType _type, SPONSOR_GETWAY _way)
        {
            m_itemIndex = _index;
            m_sponImage.sprite = Resources.Load<Sprite>(_path);
            m_spritePath = _path;

            m_wayType = _way;

            _mESponsorType = _type;


            // Scenario, tournament and lucky ways format the localized text with the gain
            // location's stage or world map name. Reward box, cash and roulette ways use fixed
            // text; any other way leaves the text as it was.
            switch (_way)
            {
                case SPONSOR_GETWAY.SCENARIO:
                    {
                        tbl_sponsor tbl_sponsor = BF_Table.Instance.GetTblSponsor(_index);
                        m_itemGetInfoText.text = string.Format(BF_Localization.Instance.GetTextSponsor("Sponsor_Gainway_Scenario"), 
                            BF_Localization.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", tbl_sponsor.gainLocationIndex)));
                        break;
                    }
                case SPONSOR_GETWAY.TOURNAMENT:
                    {
                        tbl_sponsor tbl_sponsor = BF_Table.Instance.GetTblSponsor(_index);
                        m_itemGetInfoText.text = string.Format(BF_Localization.Instance.GetTextSponsor("Sponsor_Gainway_Tournament"), 
                            BF_Localization.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", tbl_sponsor.gainLocationIndex)));
                        break;
                    }
                case SPONSOR_GETWAY.REWARDBOX:
                    m_itemGetInfoText.text = BF_Localization.Instance.GetTextSponsor("Sponsor_Gainway_RewardBox");
                    break;
                case SPONSOR_GETWAY.CASH:
                    m_itemGetInfoText.text = BF_Localization.Instance.GetTextSponsor("Sponsor_Gainway_Cash");
                    break;
                case SPONSOR_GETWAY.LUCKY:
                    {
                        tbl_sponsor tbl_sponsor = BF_Table.Instance.GetTblSponsor(_index);
                        m_itemGetInfoText.text = string.Format(BF_Localization.Instance.GetTextSponsor("Sponsor_Gainway_Lucky"), 
                            BF_Localization.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", tbl_sponsor.gainLocationIndex)));
                        break;
                    }
                case SPONSOR_GETWAY.ROULLETE:
                    m_itemGetInfoText.text = BF_Localization.Instance.GetTextSponsor("Sponsor_Gainway_Roullette");
                    break;
                default:
                    break;
            }
            // The option text depends on the sponsor type. Rate fields are scaled by 100 for
            // display; for example a luckyRateUp of 0.5 shows "+ 50%". Attack and gold amounts are
            // shown as stored.
            switch (_type)
            {
                case BF_Enum.eSponsorType.Cap:
                    {
                        //rate
                        m_itemOptionText.text =
                             BF_Localization.Instance.GetTextCommon("Common_Title_LuckyFishChance_M") + " + "
                            + BF_Table.Instance.GetTblSponsor(_index).luckyRateUp * 100 + "%";
                        break;
                    }
                case BF_Enum.eSponsorType.Sunglasses:
                    {
                        //rate
                        m_itemOptionText.text =
                             BF_Localization.Instance.GetTextCommon("Common_Title_SpecialFishChance_M") + " + "
                            + BF_Table.Instance.GetTblSponsor(_index).specialRateUp * 100 + "%";
                        break;
                    }
                case BF_Enum.eSponsorType.TShirtFront:
                    {
                        // atk
                        m_itemOptionText.text =
                             BF_Localization.Instance.GetTextCommon("Common_Title_ATK_L") + " + "
                            + BF_Table.Instance.GetTblSponsor(_index).attackIncrease;
                        break;
                    }
                case BF_Enum.eSponsorType.TShirtBack:
                    {
                        //exp
                        m_itemOptionText.text =
                             "XP + " + BF_Table.Instance.GetTblSponsor(_index).expUp * 100 + "%";
                        break;
                    }
                // The stored range is converted to the current length unit and rounded by BF_Util,
                // then the unit's name is appended.
                case BF_Enum.eSponsorType.Arm:
                    {
                        //range
                        m_itemOptionText.text =
                             BF_Localization.Instance.GetTextCommon("Common_Title_Line_Length_M") + " + " +
                             BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghCommonUnitConverter(BF_Table.Instance.GetTblSponsor(_index).rangeIncrease, LORNEREX.BB_GlobalData.curUnitLength)) +
                             LORNEREX.BB_GlobalData.curUnitLength.ToString();
                        break;
                    }
                case BF_Enum.eSponsorType.PantsFront:
                    {
                        //gold
                        m_itemOptionText.text =
                             BF_Localization.Instance.GetTextCommon("Common_Title_Gold_M") + " + " + BF_Table.Instance.GetTblSponsor(_index).goldIncrease;
                        break;
                    }
                case BF_Enum.eSponsorType.PantsBack:
                    {
                        //gold
                        m_itemOptionText.text =
                             BF_Localization.Instance.GetTextCommon("Common_Title_Gold_M") + " + " + BF_Table.Instance.GetTblSponsor(_index).goldIncrease;
                        break;
                    }
                // Here the stored value is multiplied by 0.01 rather than 100; for example 500
                // shows "+ 5%".
                case BF_Enum.eSponsorType.Boat:
                    {
                        //anti escape
                        m_itemOptionText.text =
                           BF_Localization.Instance.GetTextCommon("Common_Title_BlockFishEscape_M") + " + " + BF_Table.Instance.GetTblSponsor(_index).escapeRateDown * 0.01f + "%";
                        break;
                    }
                default:
                    break;
            }

        }

        /// <summary>
        /// Passes the texts currently on screen, so SetInfo must have run for them to match this
        /// item.
        /// </summary>
        public void Button_ClickBuy()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            m_sponsor_Ui.PurchaseSponsorItem(m_itemIndex, _mESponsorType, m_spritePath, m_itemGetInfoText.text, m_itemOptionText.text);
        }

        public void Button_GoArea()
        {
            // The row is read once and its gainLocationIndex chooses the destination for the way
            // set in SetInfo.
            tbl_sponsor tbl_sponsor = BF_Table.Instance.GetTblSponsor(m_itemIndex);

            switch (m_wayType)
            {
                case SPONSOR_GETWAY.SCENARIO:
                    {
                        BF_Sound.Instance.PlayEffect("FX_UI_Button");
                        LORNEREX.BB_GlobalData.prevMapid = tbl_sponsor.gainLocationIndex;

                        // Integer division keeps the leading part of the location. For example
                        // 30205 / 10000 is 3, formatted as "3" and followed by "0000", which
                        // parses to 30000. A value under 10000 formats to "0000" and parses to 0.
                        LORNEREX.BB_GlobalData.prevWorldMapIndex = int.Parse(string.Format("{0:#.#}0000", (tbl_sponsor.gainLocationIndex / 10000)));

                        UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);

                        break;
                    }
                case SPONSOR_GETWAY.TOURNAMENT:
                    {
                        BF_Sound.Instance.PlayEffect("FX_UI_Button");

                        int worldMapIndex = LORNEREX.BB_GlobalData.curWorldMapIndex;

                        // The target index is in place only during PushGameUi; the player's
                        // previous world map index is restored right after the push returns.
                        LORNEREX.BB_GlobalData.curWorldMapIndex = tbl_sponsor.gainLocationIndex;
                        UiNavigation.PushGameUi(BF_Enum.eGameUi.WorldMap_Ui);
                        LORNEREX.BB_GlobalData.curWorldMapIndex = worldMapIndex;
                        break;
                    }
                case SPONSOR_GETWAY.REWARDBOX:
                    {
                        BF_Sound.Instance.PlayEffect("FX_UI_Button");

                        int worldMapIndex = LORNEREX.BB_GlobalData.curWorldMapIndex;
                        LORNEREX.BB_GlobalData.curWorldMapIndex = tbl_sponsor.gainLocationIndex;
                        UiNavigation.PushGameUi(BF_Enum.eGameUi.WorldMap_Ui);
                        LORNEREX.BB_GlobalData.curWorldMapIndex = worldMapIndex;
                        break;
                    }
                case SPONSOR_GETWAY.CASH:
                    {
                        BF_Sound.Instance.PlayEffect("FX_UI_Button");
                        LORNEREX.BB_GlobalData.prevMapid = tbl_sponsor.gainLocationIndex;
                        LORNEREX.BB_GlobalData.prevWorldMapIndex = int.Parse(string.Format("{0:#.#}0000", (tbl_sponsor.gainLocationIndex / 10000)));

                        UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
                        break;
                    }
                case SPONSOR_GETWAY.LUCKY:
                    {
                        BF_Sound.Instance.PlayEffect("FX_UI_Button");
                        LORNEREX.BB_GlobalData.prevMapid = tbl_sponsor.gainLocationIndex;
                        LORNEREX.BB_GlobalData.prevWorldMapIndex = int.Parse(string.Format("{0:#.#}0000", (tbl_sponsor.gainLocationIndex / 10000)));

                        UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
                        break;
                    }
                // Roulette has no destination and only opens a no-contents notice.
                case SPONSOR_GETWAY.ROULLETE:
                    BF_PopupManager.Instance.Open(ePopupType.Temp, BF_Localization.Instance.GetTextPopup("Popup_NoContents"), string.Empty);
                    break;
                default:
                    break;
            }


        }

        public void Button_SelectItem()
        {
            // Opens the item detail popup for this row's table index.
            BF_PopupManager.Instance.OpenSlideItemInfo(m_itemIndex);
        }


        public void Active_OnHold()
        {
            tbl_sponsor tbl_sponsor = BF_Singleton<BF_Table>.Instance.GetTblSponsor(m_itemIndex);

            m_holdObj.SetActive(true);

            // A duration of -1 shows the infinity marker instead of a count. Any other value shows
            // the owned count from the player data.
            if (tbl_sponsor.duraction == -1)
            {
                m_infinity_Obj.SetActive(true);
            }
            else
            {
                m_holdCntTextObj.SetActive(true);

                PlayerViewModel m_playerVM = SimpleIoc.Default.GetInstance<PlayerViewModel>();
                // The count comes from PlayerViewModel, looked up by this row's sponsor type and
                // index.
                ItemInfo itemInfo = m_playerVM.GetSponsorItem(_mESponsorType, m_itemIndex);

                m_holdCntTextObj.GetComponent<Text>().text = itemInfo.itemCount.ToString();
            }


        }

        public void Active_OnBuyObj()
        {
            m_buyObj.SetActive(true);
            // Uses the first Text found under the buy object for the price. Its text is set to the
            // row's needDiamond value.
            Text needDia = m_buyObj.GetComponentInChildren<Text>();

            tbl_sponsor tbl_sponsor = BF_Singleton<BF_Table>.Instance.GetTblSponsor(m_itemIndex);

            needDia.text = tbl_sponsor.needDiamond.ToString();
        }

        public void Active_OnGoAreaObj()
        {
            m_AreaObj.SetActive(true);
            // The label is always set to the fixed text "GO", not a localized one.
            m_AreaObj.GetComponentInChildren<Text>().text = "GO";
        }

        public void Active_OffHold()
        {
            // Hides both the infinity marker and the count, so the next Active_OnHold shows only
            // the one it picks.
            m_holdObj.SetActive(false);
            m_infinity_Obj.SetActive(false);
            m_holdCntTextObj.SetActive(false);
        }

        public void Active_OffBuyObj()
        {
            m_buyObj.SetActive(false);
        }

        public void Active_OffGoAreaObj()
        {
            m_AreaObj.SetActive(false);
        }


    }
}
