/*
 * Drives one row of a sponsor item list in a Unity UI. SetInfo takes a sponsor category and a
 * tbl_sponsor row, stores the row's index and the category, fills in the gain-way caption,
 * thumbnail and bonus text, and then picks which action button and which ownership panel to show.
 * Table values and text come from the BF_Table and BF_Localization singletons, and ownership comes
 * from the InventoryViewModel resolved through BF_App.Ioc. Awake wires the button listeners once.
 * The buy buttons forward the stored index and category to the SponsorShipViewController, and the
 * go button navigates to where the item is gained, so SetInfo must run before any click does
 * anything meaningful.
 */
using UnityEngine;
using UnityEngine.UI;
using SYSAFEN;
using static BaseFrame.BF_Enum;

namespace BaseFrame
{

	public class SponsorShipItemController : MonoBehaviour
	{
		/// <summary>
		/// Receives the purchase requests from both buy buttons, together with this row's item
		/// index and sponsor category.
		/// </summary>
		[SerializeField]
		SponsorShipViewController _sponsorShipVc;
		//아이템이 있는지를 확인
		[SerializeField]
		GameObject _defaultObj;
		[SerializeField]
		GameObject _defaultInfinityObj;
		[SerializeField]
		GameObject _defaultTextObj;
		[SerializeField]
		GameObject _holdObj;
		[SerializeField]
		GameObject _holdInfinityObj;
		[SerializeField]
		GameObject _holdCntTextObj;
		[SerializeField]
		GameObject _buyDiaObj;
		[SerializeField]
		GameObject _areabj;
		[SerializeField]
		GameObject _buyGoldObj;
		[SerializeField]
		Image _sponImage;
		[SerializeField]
		Text _itemGetInfoText;
		[SerializeField]
		Text _itemOptionText;
		[SerializeField]
		Button _diaBtn;
		[SerializeField]
		Button _goldBtn;
		[SerializeField]
		Button _areaBtn;
		[SerializeField]
		Button _slidePopBtn;

		/// <summary>
		/// SetInfo sets these three fields and every other method reads them. The item index serves
		/// as the tbl_sponsor lookup key and as the numeric suffix of the thumbnail file name.
		/// </summary>
		int _itemIndex;
		SPONSOR_GETWAY _wayType;
		BF_Enum.eSponsorType _sponsorType;

		/// <summary>
		/// Listeners are added only here, so showing another item in the same row only needs
		/// another SetInfo call, not another subscription.
		/// </summary>
		void Awake()
		{
			_diaBtn.onClick.AddListener(Button_ClickBuyDia);
			_goldBtn.onClick.AddListener(Button_ClickBuyGold);
			_areaBtn.onClick.AddListener(Button_GoArea);
			_slidePopBtn.onClick.AddListener(Button_SelectItem);
		}

		/// <summary>
		/// The index and category are stored first because the helpers read the fields rather than
		/// parameters. SetSopnsorProperty must run before SetActivityObj, because SetActivityObj
		/// branches on the _wayType it assigns.
		/// </summary>
		public void SetInfo(BF_Enum.eSponsorType sponType, tbl_sponsor tblSponsor)
		{
			_itemIndex = tblSponsor.index;
            _sponsorType = sponType;

			//요건 아이템 획득방법을 나타냄 지정된 스프라이트를 넣어준다.
			SetSopnsorProperty(tblSponsor);
			//버튼의 활성화 설정
			SetActivityObj();
		}

		void SetSopnsorProperty(tbl_sponsor tblSponsor)
		{
			// Maps the table's integer gainwayType onto SPONSOR_GETWAY. The scenario, tournament
			// and lucky captions insert a localized name whose key is built from
			// gainLocationIndex; for example, 30205 gives tbl_stage_name_30205 or
			// WorldMap_Map_30205. A value matching no case leaves _wayType and the caption as they
			// were before.
			switch (tblSponsor.gainwayType)
			{
				case (int)SPONSOR_GETWAY.SCENARIO:
					_wayType = SPONSOR_GETWAY.SCENARIO;
					tbl_sponsor _tableinfo = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex);
					_itemGetInfoText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_Scenario"),
							 BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", _tableinfo.gainLocationIndex)));
					break;
					
				case (int)SPONSOR_GETWAY.TOURNAMENT:
					_wayType = SPONSOR_GETWAY.TOURNAMENT;
					tbl_sponsor _tableinfo2 = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex);
					_itemGetInfoText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_Tournament"),
						   BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", _tableinfo2.gainLocationIndex)));

					break;
				case (int)SPONSOR_GETWAY.REWARDBOX:
					_wayType = SPONSOR_GETWAY.REWARDBOX;
					_itemGetInfoText.text = BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_RewardBox");
					break;
				case (int)SPONSOR_GETWAY.CASH:
					_wayType = SPONSOR_GETWAY.CASH;
					_itemGetInfoText.text = BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_Cash");
					break;
				case (int)SPONSOR_GETWAY.LUCKY:
					_wayType = SPONSOR_GETWAY.LUCKY;
					tbl_sponsor _tableinfo3 = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex);
					_itemGetInfoText.text = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_Lucky"),
						   BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", _tableinfo3.gainLocationIndex)));
					break;
				case (int)SPONSOR_GETWAY.ROULLETE:
					_wayType = SPONSOR_GETWAY.ROULLETE;
					_itemGetInfoText.text = BF_Singleton<BF_Localization>.Instance.GetTextSponsor("Sponsor_Gainway_Roullette");
					break;
			}
			// Each category loads its thumbnail from Resources using a category folder plus
			// _itemIndex, then writes one bonus line. Ratio fields are multiplied by 100, so a
			// luckyRateUp of 0.25 reads as "+ 25%".
			switch (_sponsorType)
			{
				case BF_Enum.eSponsorType.Cap:
					_sponImage.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _itemIndex));
					_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_LuckyFishChance_M") +
		                   " + " + (BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex).luckyRateUp * 100f) + "%";
					break;
				case BF_Enum.eSponsorType.Sunglasses:
					_sponImage.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _itemIndex));
					_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_SpecialFishChance_M") +
		                    " + " + (BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex).specialRateUp * 100f) + "%";
					break;
				// The line length bonus is converted into the unit named by
				// BB_GlobalData.curUnitLength, passed through BF_Util.RoundToSecond, and followed
				// by that unit's text.
				case BF_Enum.eSponsorType.Arm:
					_sponImage.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", _itemIndex));
					_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Line_Length_M") +
		              " + " + BF_Util.RoundToSecond(BF_Util.LenghCommonUnitConverter(BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex).rangeIncrease, BB_GlobalData.curUnitLength)) + BB_GlobalData.curUnitLength;
					break;
				case BF_Enum.eSponsorType.TShirtFront:
					_sponImage.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", _itemIndex));
					_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_ATK_L") +
		              " + " + BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex).attackIncrease;
					break;
				case BF_Enum.eSponsorType.TShirtBack:
					_sponImage.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _itemIndex));
					_itemOptionText.text = "XP + " +  (BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex).expUp * 100f) + "%";
					break;
				case BF_Enum.eSponsorType.PantsFront:
					_sponImage.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _itemIndex));
					_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Gold_M") +
		              " + " + BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex).goldIncrease;
					break;
				case BF_Enum.eSponsorType.PantsBack:
					_sponImage.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _itemIndex));
					_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Gold_M") +
		              " + " + BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex).goldIncrease;
					break;
				// The boat bonus scales escapeRateDown by 0.01 instead, so a stored 500 shows as
				// "+ 5%".
				case BF_Enum.eSponsorType.Boat:
					_sponImage.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", _itemIndex));
					_itemOptionText.text = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_BlockFishEscape_M") +
		              " + " + ((BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex ).escapeRateDown) * 0.01f) + "%";
					break;
			}

		}

		/// <summary>
		/// Exactly one of the three action objects ends up active: the diamond buy for cash items,
		/// the gold buy when extraBuyType is 2, and otherwise the go button. The cash check comes
		/// first, so a cash item never shows the gold buy, whatever its extraBuyType.
		/// </summary>
		void SetActivityObj()
		{
			if (_wayType == SPONSOR_GETWAY.CASH)
			{
				Active_BuyDiaObj(true);
				Active_GoAreaObj(false);
				Active_BuyGoldObj(false);
			}
			else if(BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex).extraBuyType == 2)
			{
				Active_BuyGoldObj(true);
				Active_BuyDiaObj(false);
				Active_GoAreaObj(false);
			}
			else
			{
				Active_GoAreaObj(true);
				Active_BuyDiaObj(false);
				Active_BuyGoldObj(false);
			}

            // The ownership panel is chosen independently of the action button.
            if (IsCheckHaveItem(_itemIndex, _sponsorType))
				Active_OnHold();
			else
				Active_OffHold();
		}

		/// <summary>
		/// Plays the button sound, then passes the purchase to the view controller with the diamond
		/// price type.
		/// </summary>
		public void Button_ClickBuyDia()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
			_sponsorShipVc.PurchaseSponsorItem(_itemIndex, _sponsorType, BF_Enum.ePriceType.Diamond);
		}

		public void Button_ClickBuyGold()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
			_sponsorShipVc.PurchaseSponsorItem(_itemIndex, _sponsorType, BF_Enum.ePriceType.Gold);
		}

		public void Button_GoArea()
		{
			// The row is read once, and each navigation branch uses its gainLocationIndex.
			tbl_sponsor _tableinfo = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex);
            switch (_wayType)
			{
				case SPONSOR_GETWAY.SCENARIO:
					BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
					BB_GlobalData.prevMapid = _tableinfo.gainLocationIndex;
                    // Integer division keeps only the leading digits, and "{0:#.#}" prints them
                    // with four zeros appended. For example, 30205 / 10000 is 3, which gives
                    // "30000" and parses to 30000. An index under 10000 divides to 0, which "#.#"
                    // prints as nothing, so the string is "0000" and parses to 0.
                    BB_GlobalData.prevWorldMapIndex = int.Parse(string.Format("{0:#.#}0000", _tableinfo.gainLocationIndex/10000));
                    UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
					break;
					
				case SPONSOR_GETWAY.TOURNAMENT:
					BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
					// curWorldMapIndex is swapped to the gain location only for the duration of
					// the PushGameUi call, then restored, so the player's current world map index
					// is unchanged afterwards.
					int _tempWorldmapIndex = BB_GlobalData.curWorldMapIndex;
					BB_GlobalData.curWorldMapIndex = _tableinfo.gainLocationIndex;
					UiNavigation.PushGameUi(BF_Enum.eGameUi.WorldMap_Ui);					
					BB_GlobalData.curWorldMapIndex = _tempWorldmapIndex;					
					break;
				case SPONSOR_GETWAY.REWARDBOX:
					BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
					int _tempWorldmapIndex1 = BB_GlobalData.curWorldMapIndex;
					BB_GlobalData.curWorldMapIndex = _tableinfo.gainLocationIndex;
					UiNavigation.PushGameUi(BF_Enum.eGameUi.WorldMap_Ui);
					BB_GlobalData.curWorldMapIndex = _tempWorldmapIndex1;				
					break;

					//여기는 GainlocationIndex에서 값으로 무조건 맨앞의 숫자에서 4자리를 자를경우에
				case SPONSOR_GETWAY.CASH:
				// Cash and lucky items take the same stage navigation as scenario items, with
				// prevWorldMapIndex derived the same way.
				case SPONSOR_GETWAY.LUCKY:
					BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
					BB_GlobalData.prevMapid = _tableinfo.gainLocationIndex;
                    BB_GlobalData.prevWorldMapIndex = int.Parse(string.Format("{0:#.#}0000", _tableinfo.gainLocationIndex/10000));
                    UiNavigation.PushGameUi(BF_Enum.eGameUi.Stage_Ui);
					break;
				case SPONSOR_GETWAY.ROULLETE:
					// Roulette items open a temporary popup with the Popup_NoContents text, and no
					// sound is played on this branch.
					BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.Open(ePopupType.Temp, BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_NoContents"),string.Empty);
					break;
			}
		}

		public void Button_SelectItem()
		{
			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(_itemIndex);
		}

		/// <summary>
		/// Shows the owned panel. A duraction of -1 shows the infinity marker; any other value
		/// shows the owned count read from the inventory's sponsor entry for this category and
		/// index.
		/// </summary>
		public void Active_OnHold()
		{
			tbl_sponsor _table = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex);
			_holdObj.SetActive(true);
			_defaultObj.SetActive(false);
			_defaultInfinityObj.SetActive(false);
			_defaultTextObj.SetActive(false);

			// This branch hides neither hold child object, so whichever one was active beforehand
			// stays visible alongside the one chosen here.
			if (_table.duraction == -1)
			{
				_holdInfinityObj.SetActive(true);
			}
			else
			{
				_holdCntTextObj.SetActive(true);
				InventoryViewModel _InvenVM = BF_App.Ioc.GetInstance<InventoryViewModel>();
				ItemInfo _itemInfo = _InvenVM.GetSponsorItem(_sponsorType, _itemIndex);
				_holdCntTextObj.GetComponent<Text>().text = _itemInfo.itemCount.ToString();
			}
		}

		/// <summary>
		/// Shows the not-owned panel and hides both hold children. It displays either the infinity
		/// marker (duraction -1) or the duraction value as text.
		/// </summary>
		public void Active_OffHold()
		{
			tbl_sponsor _table = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex);
			_holdObj.SetActive(false);
			_holdCntTextObj.SetActive(false);
			_holdInfinityObj.SetActive(false);
			_defaultObj.SetActive(true);
			if (_table.duraction == -1)
			{
				_defaultInfinityObj.SetActive(true);
			}
			else
			{
				_defaultTextObj.SetActive(true);
				_defaultTextObj.GetComponent<Text>().text = _table.duraction.ToString();
			}
		}
		/// <summary>
		/// When shown, the first Text under the diamond object gets the row's needDiamond value.
		/// </summary>
		public void Active_BuyDiaObj(bool active)
		{
			_buyDiaObj.SetActive(active);
			if(active)
			{
				Text _text = _buyDiaObj.GetComponentInChildren<Text>();
				tbl_sponsor _table = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex);
				_text.text = _table.needDiamond.ToString();
			}
		}
		/// <summary>
		/// The go label is set only when the object is activated. Hiding it leaves the text
		/// untouched.
		/// </summary>
		public void Active_GoAreaObj(bool active)
		{
            _areabj.SetActive(active);
            if(active)
			_areabj.GetComponentInChildren<Text>().text = "GO";
		}

		/// <summary>
		/// The gold price is the row's extraBuyAmount, formatted by BF_Util.GetThousandCommaText.
		/// </summary>
		public void Active_BuyGoldObj(bool active)
		{
            _buyGoldObj.SetActive(active);
			if (active)
			{
				_buyGoldObj.GetComponentInChildren<Text>().text = BF_Util.GetThousandCommaText(BF_Singleton<BF_Table>.Instance.GetTblSponsor(_itemIndex).extraBuyAmount);
			}
		}

		/// <summary>
		/// Ownership means only that the inventory returns a non-null sponsor entry for this
		/// category and index; the item count is not checked here.
		/// </summary>
		bool IsCheckHaveItem(int _index, BF_Enum.eSponsorType _type)
		{
			InventoryViewModel _InvenVM = BF_App.Ioc.GetInstance<InventoryViewModel>();
			//여기아이템 수가 0이상이면 있었다고 판단, 거의 ItemInfo Null체크인 셈.
			return _InvenVM.GetSponsorItem(_type, _index) == null ? false : true;
		}
	}
}
