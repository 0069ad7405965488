/*
 * Draws one aquarium entry in the move popup, where the fish selected on Aquarium_Ui can be moved
 * into this aquarium, or the aquarium and its extra slots can be bought. Init stores the owning
 * Aquarium_Ui and the view models, then SetInfo enables moving only into an open aquarium that is
 * not the currently selected one and still has an empty slot. Purchases follow the same confirm,
 * balance check, then deduct-save-redraw path, with a shop detour when currency is short. A move
 * calls ChangeAquarium with m_Ui.selectFish, saves, refreshes the owner, closes m_PopupUi and
 * shows a completion notice. Init must run first, and m_PopupUi must be assigned for a move to
 * close the list.
 */
namespace SYSAFEN
{
	using System;
	using UnityEngine;
	using UnityEngine.UI;
	using BaseFrame;
	using UniRx;
	using static BaseFrame.BF_Enum;
	
	public class AquariumMoveSlot : MonoBehaviour
	{
		/// <summary>
		/// Assigned only by Init; SuccessAddSlot and OnBtnMoveAquarium call back into it.
		/// </summary>
		private Aquarium_Ui m_Ui;

		public Popup_AquariumMove m_PopupUi;
		public RawImage iconAquarium;
		public GameObject fullObj;
		public GameObject maxObj;
		public Text textName;
		public GameObject slotCountInfoObj;
		public Text textFishCount;
		public GameObject iconAddSlot;
		public Button btnMoveAquarium;
		public GameObject slotMaxObj;
		public GameObject btnAddSlotObj;
		public GameObject btnBuyAquarium;
		public GameObject btnQuestAquaSlotReward;
		public GameObject commingSoonObj;


		private AquaInfo aquaInfo;
		private tbl_aquarium tblAquarium;
		/// <summary>
		/// Written by the check callbacks and read when the lack notice and the shop are opened; a
		/// cost type other than 1 or 2 leaves the old value.
		/// </summary>
		private eAquariumLackCostType lackCostType;
		private AquariumViewModel _aquariumVm;
		private PlayerViewModel _playerVm;

		/// <summary>
		/// The table must have a row for aquaInfo.index; _Ui is kept for the move and refresh
		/// calls.
		/// </summary>
		public void Init(Aquarium_Ui _Ui, AquaInfo _aquaInfo)
		{
			_aquariumVm = BF_App.Ioc.GetInstance<AquariumViewModel>();
			_playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();

			m_Ui = _Ui;
			aquaInfo = _aquaInfo;
			tblAquarium = BF_Table.Instance.GetTblAquarium(aquaInfo.index);

			// UI Messy 로 관련 페이지 48 의 아쿠아리움 ID에 미리보기 이미지 삽입 건 반영

			if (tblAquarium.costType == -1)
			{
			}
			else
			{
				// Runs only when costType is not -1; a missing asset makes Resources.Load return
				// null, so the texture becomes null.
				iconAquarium.texture =
					Resources.Load(string.Format("Texture/UI/Aqua/AquariumList/SYSAFEN_aqua_preview_{0}", _aquaInfo.index)) as
						Texture;
			}

			textName.text = BF_Localization.Instance.GetText("Aquarium_Name_" + aquaInfo.index, eTextCategory.Aquarium);

			SetInfo();
		}

		/// <summary>
		/// Unlike the list slot, this view shows a buy button instead of a lock and ties the
		/// add-slot icon to open state rather than to costType.
		/// </summary>
		void SetInfo()
		{
			SetSlotCount();

			var isFull = !(_aquariumVm.CheckExistEmptyAquariumSlot(aquaInfo));
			fullObj.SetActive(isFull);

			var isMax = _aquariumVm.IsExistMaxGrowthFishForAquarium(aquaInfo.index);
			maxObj.SetActive(isMax);

			var isMaxSlotCount = _aquariumVm.IsMaxAquariumSlotCount(aquaInfo);
			btnAddSlotObj.SetActive(!isMaxSlotCount);
			slotMaxObj.SetActive(isMaxSlotCount);

			btnMoveAquarium.gameObject.SetActive(aquaInfo.isOpen);
			// If aquarium 2 is selected, its own entry stays disabled even with free room, while
			// aquarium 5 with an empty slot is enabled; SelectedAquaInfo must be set before the
			// popup opens.
			btnMoveAquarium.interactable = (_aquariumVm.SelectedAquaInfo.index != aquaInfo.index && !isFull);
			btnBuyAquarium.SetActive(
				tblAquarium.costType != -1 && tblAquarium.costType != 3 && !aquaInfo.isOpen);
			btnQuestAquaSlotReward.SetActive(tblAquarium.costType == 3 && !aquaInfo.isOpen);
			iconAddSlot.SetActive(aquaInfo.isOpen);
			slotCountInfoObj.SetActive(tblAquarium.costType != -1);
			commingSoonObj.SetActive(tblAquarium.costType == -1);
		}

		/// <summary>
		/// For example, 3 fish with nowSlotCount 5 reads "3/5"; a closed aquarium always shows 0 as
		/// its slot total.
		/// </summary>
		void SetSlotCount()
		{
			int fishCnt = _aquariumVm.GetAquariumFishCount(aquaInfo.index);
			int slotCnt = aquaInfo.nowSlotCount;
			if (aquaInfo.isOpen == false)
			{
				slotCnt = 0;
			}

			textFishCount.text = string.Format("{0}/{1}", fishCnt, slotCnt);
		}

		//-------------------------------
		// Event BuyAquarium

		public void OnBtnBuyAquarium()
		{
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
			Debug.Log("OnBtn BuyAquarium");

			BF_PopupManager.Instance.OpenAquariumBuy(ePopupType.ApuaBuy,
				BF_Localization.Instance.GetTextCommon("Common_Title_Purchase_L"),
				BF_Localization.Instance.GetTextPopup("Popup_Item_Purchase_Info"), aquaInfo, CallBackCheckBuyAquarium,
				true);
		}

		public void OnBtnGoLevelupEvent()
		{
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
			var levelupEventVc = UiNavigation.PushContentPopup<LevelUpEventViewController>("Popup_LevelUP_event");
			levelupEventVc.Show();

			// The count is taken before the fade finishes; the handler removes itself so it fires
			// once, and redraws only when more aquariums are open than before.
			var previousOpenedAquarimCount = _aquariumVm.GetOpenedAquarimCount();

			levelupEventVc.OnFadeOutFinished = () =>
			{
				levelupEventVc.OnFadeOutFinished = null;

				if (_aquariumVm.GetOpenedAquarimCount() > previousOpenedAquarimCount)
					SetInfo();
			};
		}

		/// <summary>
		/// With costType 2, cost 100 and 40 diamonds, 40 &lt; 100 opens the lack notice; with an
		/// unknown costType the balance stays 0, so any positive cost is treated as lacking.
		/// </summary>
		void CallBackCheckBuyAquarium()
		{
			var costType = tblAquarium.costType;
			var cost = tblAquarium.cost;
			int totalHaveValue = 0;

			Debug.Log("costType: " + costType + " cost: " + cost);

			if (costType == 1)
			{
				lackCostType = eAquariumLackCostType.Gold;
				totalHaveValue = _playerVm.Gold.Value;
			}
			else if (costType == 2)
			{
				lackCostType = eAquariumLackCostType.Diamond;
				totalHaveValue = _playerVm.Diamond.Value;
			}

			if (totalHaveValue < cost)
			{
				PopupLackCost();
				return;
			}
			else
			{
				SuccessBuyAquarium();
			}
		}

		/// <summary>
		/// Deduction and OpenAquarium happen before SavePlayerLocalData, so the saved state
		/// includes both.
		/// </summary>
		void SuccessBuyAquarium()
		{
			var costType = tblAquarium.costType;
			var cost = tblAquarium.cost;

			Debug.Log("costType: " + costType + " cost: " + cost);

			if (costType == 1)
			{
				_playerVm.SubGold(cost);
			}
			else if (costType == 2)
			{
				_playerVm.SubDiamond(cost);
			}

			_aquariumVm.OpenAquarium(aquaInfo.index);

			BF_DataManager.Instance.SavePlayerLocalData();
			SetInfo();
		}

		//-------------------------------
		// Event AddSlot

		public void OnBtnAddSlot()
		{
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
			Debug.Log("OnBtn AddSlot");

			// slotBuyCount is the number of slots already bought and indexes the per-purchase
			// price arrays; once it passes the arrays' length this lookup throws.
			var costType = tblAquarium.slotCostType[aquaInfo.slotBuyCount];
			var cost = tblAquarium.slotCost[aquaInfo.slotBuyCount];

			Debug.Log("slotCostType: " + costType + " slotCost: " + cost);

			// Only costType 2 switches to diamonds; every other value is shown as a gold price.
			ePriceType pType = ePriceType.Gold;
			if (costType == 1)
			{
			}
			else if (costType == 2)
			{
				pType = ePriceType.Diamond;
			}

			BF_PopupManager.Instance.OpenNoticePrice(pType, cost,
				BF_Localization.Instance.GetText("Aquarium_Add_Slot", eTextCategory.Aquarium),
				BF_Localization.Instance.GetTextPopup("Popup_Aquarium_Add_Slot"),
				CallBackCheckAddSlot, true);
		}

		void CallBackCheckAddSlot()
		{
			// Re-reads the same element the popup showed, so the checked price equals the
			// displayed one.
			var costType = tblAquarium.slotCostType[aquaInfo.slotBuyCount];
			var cost = tblAquarium.slotCost[aquaInfo.slotBuyCount];
			int totalHaveValue = 0;

			Debug.Log("costType: " + costType + " cost: " + cost);

			if (costType == 1)
			{
				lackCostType = eAquariumLackCostType.Gold;
				totalHaveValue = _playerVm.Gold.Value;
			}
			else if (costType == 2)
			{
				lackCostType = eAquariumLackCostType.Diamond;
				totalHaveValue = _playerVm.Diamond.Value;
			}

			if (totalHaveValue < cost)
			{
				PopupLackCost();
				return;
			}
			else
			{
				SuccessAddSlot();
			}
		}

		void SuccessAddSlot()
		{
			var costType = tblAquarium.slotCostType[aquaInfo.slotBuyCount];
			var cost = tblAquarium.slotCost[aquaInfo.slotBuyCount];

			Debug.Log("slotCostType: " + costType + " slotCost: " + cost);

			if (costType == 1)
			{
				_playerVm.SubGold(cost);
			}
			else if (costType == 2)
			{
				_playerVm.SubDiamond(cost);
			}

			_aquariumVm.AddAquariumSlot(aquaInfo);
			// Incremented only after AddAquariumSlot, so the cost read at the start of this method
			// belongs to the slot just added.
			aquaInfo.slotBuyCount++;

			BF_DataManager.Instance.SavePlayerLocalData();
			SetInfo();

			// 아쿠라리움 리스트 팝업을 연 상태에서 클릭했을 경우, 아마 슬롯 정보가 갱신되지 않았던게 이유일 것.
			if (_aquariumVm.SelectedAquaInfo.index.Equals(aquaInfo.index))
			{
				// When the aquarium that was enlarged is the one open behind the popup, its slot
				// list is rebuilt so the new slot appears.
				m_Ui.RefreshListInfo();
			}

		}

		//-------------------------------
		// Event MoveAquarium

		public void OnBtnMoveAquarium()
		{
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
			Debug.Log("OnBtn MoveAquarium");

			// 어항 이동
			_aquariumVm.ChangeAquarium(m_Ui.selectFish, aquaInfo.index);

			// Saving after ChangeAquarium persists the move, and the owner is refreshed before the
			// popup closes.
			BF_DataManager.Instance.SavePlayerLocalData();
			m_Ui.RefreshAllInfo();

			// 리스트 팝업 닫기
			m_PopupUi.OnBtnClose();

			// 이동팝업 완료 노티
			BF_PopupManager.Instance.OpenNotice(ePopupType.Notice1,
				BF_Localization.Instance.GetTextCommon("Common_Notify_L"),
				BF_Localization.Instance.GetTextPopup("Popup_Aquarium_Move_Complete"), null);
		}


		/// <summary>
		/// desc stays empty when lackCostType is neither gold nor diamond; confirming leads to
		/// CallBackPurchaseShop.
		/// </summary>
		private void PopupLackCost()
		{
			string title = BF_Localization.Instance.GetTextCommon("Common_Notify_L");
			string desc = string.Empty;
			if (lackCostType == eAquariumLackCostType.Gold)
			{
				desc = BF_Localization.Instance.GetTextPopup("Popup_Gold_Insufficiency_Info");
			}
			else if (lackCostType == eAquariumLackCostType.Diamond)
			{
				desc = BF_Localization.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");
			}

			BF_PopupManager.Instance.OpenNotice(ePopupType.Notice2, title, desc,
				CallBackPurchaseShop);
		}

		/// <summary>
		/// Opens the shop tab for the lacking currency; any other value opens nothing.
		/// </summary>
		private void CallBackPurchaseShop()
		{
			if (lackCostType == eAquariumLackCostType.Gold)
			{
				var viewController =
					UiNavigation.PushGameUi<ShopViewController>(eGameUi.Shop_Ui, ShopViewController.GOODS.GOLD.ToString());
				viewController.Show();
			}
			else if (lackCostType == eAquariumLackCostType.Diamond)
			{
				var viewController =
					UiNavigation.PushGameUi<ShopViewController>(eGameUi.Shop_Ui, ShopViewController.GOODS.DIAMOND.ToString());
				viewController.Show();
			}
		}
	}
}
