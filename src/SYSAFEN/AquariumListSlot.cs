/*
 * Draws one aquarium entry in the aquarium list and handles its buy, add-slot, enter and
 * level-up-event buttons. Init fetches the view models, looks up the table row for the aquarium
 * index, loads the preview texture and name, then SetInfo sets every indicator from costType, open
 * state and slot counts. Each purchase runs in two steps: a confirm popup calls back a check
 * method that compares the player's gold or diamonds with the table cost. If the balance is short,
 * a notice opens that leads to the shop; otherwise the cost is deducted, the aquarium is changed,
 * local data is saved and SetInfo redraws. Init must run before any other member, because it fills
 * the view model and table fields.
 */
namespace SYSAFEN
{
	using UnityEngine;
	using UnityEngine.UI;
	using BaseFrame;
	using UniRx;
	using static BaseFrame.BF_Enum;
	
	public class AquariumListSlot : MonoBehaviour
	{
		public AquariumList_Ui m_Ui;
		public RawImage iconAquarium;
		public GameObject fullObj;
		public GameObject maxObj;
		public Text textName;
		public GameObject slotCountInfoObj;
		public Text textFishCount;
		public GameObject iconAddSlot;
		public GameObject slotMaxObj;
		public GameObject btnAddSlotObj;
		public GameObject btnMove;
		public GameObject notOpenObj;
		public GameObject commingSoonObj;
		public GameObject notOpenQuestObj;

		private AquaInfo aquaInfo;
		private tbl_aquarium tblAquarium;
		/// <summary>
		/// Set by the two check callbacks and read later, when the notice is confirmed, by
		/// PopupLackCost and CallBackPurchaseShop; a costType other than 1 or 2 leaves it at its
		/// previous value.
		/// </summary>
		private eAquariumLackCostType lackCostType;

		private AquariumViewModel _aquariumVm;
		private PlayerViewModel _playerVm;

		/// <summary>
		/// The table must hold a row for aquaInfo.index, because every later member reads
		/// tblAquarium without a null check.
		/// </summary>
		public void Init(AquaInfo _aquaInfo)
		{
			_aquariumVm = BF_App.Ioc.GetInstance<AquariumViewModel>();
			_playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();

			aquaInfo = _aquaInfo;
			tblAquarium = BF_Table.Instance.GetTblAquarium(aquaInfo.index);

			// UI Messy 로 관련 페이지 48 의 아쿠아리움 ID에 미리보기 이미지 삽입 건 반영

			if (tblAquarium.costType == -1)
			{
			}
			else
			{
				// Runs only when costType is not -1; Resources.Load returns null for a missing
				// asset, so the texture ends up null in that case.
				iconAquarium.texture =
					Resources.Load(string.Format("Texture/UI/Aqua/AquariumList/SYSAFEN_aqua_preview_{0}", _aquaInfo.index)) as
						Texture;
			}

			// The name key is built from the index, so index 3 reads "Aquarium_Name_3".
			textName.text = BF_Localization.Instance.GetText("Aquarium_Name_" + aquaInfo.index, eTextCategory.Aquarium);

			SetInfo();
		}

		/// <summary>
		/// costType -1 shows only the coming-soon object; costType 3 while closed shows the quest
		/// lock; any other value while closed shows notOpenObj; once the aquarium is open, the move
		/// button shows.
		/// </summary>
		void SetInfo()
		{
			SetSlotCount();

			var isFull = !_aquariumVm.CheckExistEmptyAquariumSlot(aquaInfo);
			fullObj.SetActive(isFull);

			var isMax = _aquariumVm.IsExistMaxGrowthFishForAquarium(aquaInfo.index);
			maxObj.SetActive(isMax);

			var isMaxSlotCount = _aquariumVm.IsMaxAquariumSlotCount(aquaInfo);
			btnAddSlotObj.SetActive(!isMaxSlotCount);
			slotMaxObj.SetActive(isMaxSlotCount);

			btnMove.SetActive(tblAquarium.costType != -1 && aquaInfo.isOpen);
			notOpenObj.SetActive(tblAquarium.costType != -1 && tblAquarium.costType != 3 && !aquaInfo.isOpen);
			notOpenQuestObj.SetActive(tblAquarium.costType == 3 && !aquaInfo.isOpen);
			iconAddSlot.SetActive(tblAquarium.costType != -1);
			slotCountInfoObj.SetActive(tblAquarium.costType != -1);
			commingSoonObj.SetActive(tblAquarium.costType == -1);

			// Runs on every redraw, including the redraw after each purchase.
			_aquariumVm.TryRemoveRedMarkNotificationIcon();
		}

		/// <summary>
		/// For example, 2 fish with nowSlotCount 4 reads "2/4" while open; a closed aquarium reads
		/// "2/0" whatever nowSlotCount holds.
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
		// Event
		//-------------------------------

		public void OnBtnEnter()
		{
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
			Debug.Log("OnBtn Enter");

			// The selection is stored before the push, so the aquarium screen can read it when it
			// opens.
			_aquariumVm.SelectedAquaInfo = aquaInfo;
			UiNavigation.PushGameUi(eGameUi.Aquarium_Ui);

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

		/// <summary>
		/// The open-aquarium count is read now and compared when the popup fades out; the handler
		/// clears itself first so it runs once, and redraws only if the count grew.
		/// </summary>
		public void OnBtnGoLevelupEvent()
		{
			BF_Sound.Instance.PlayEffect("FX_UI_Button");
			var levelupEventVc = UiNavigation.PushContentPopup<LevelUpEventViewController>("Popup_LevelUP_event");
			levelupEventVc.Show();

			var previousOpenedAquarimCount = _aquariumVm.GetOpenedAquarimCount();

			levelupEventVc.OnFadeOutFinished = () =>
			{
				levelupEventVc.OnFadeOutFinished = null;

				if (_aquariumVm.GetOpenedAquarimCount() > previousOpenedAquarimCount)
					SetInfo();
			};
		}

		/// <summary>
		/// With costType 1, cost 500 and 300 gold, 300 &lt; 500 leads to the lack notice, while 800
		/// gold leads to purchase; for any other costType the balance stays 0, so a positive cost
		/// always counts as lacking.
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
		/// Uses the same costType mapping as the check; deduction and opening happen before the
		/// save, so the saved data holds both.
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

			// slotBuyCount picks the price of the next extra slot: the first purchase reads
			// element 0, the second element 1; an index past the end of the table arrays throws.
			var costType = tblAquarium.slotCostType[aquaInfo.slotBuyCount];
			var cost = tblAquarium.slotCost[aquaInfo.slotBuyCount];

			Debug.Log("slotCostType: " + costType + " slotCost: " + cost);

			// Defaults to gold, so any slot costType other than 2 is shown with a gold price.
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
			// Reads the same slotBuyCount element as the popup did, so the checked price matches
			// the shown one.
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

			// AddAquariumSlot runs before the increment, so this method's cost lookup and the slot
			// purchase refer to the same element, and the next press reads the following one.
			_aquariumVm.AddAquariumSlot(aquaInfo);
			aquaInfo.slotBuyCount++;

			BF_DataManager.Instance.SavePlayerLocalData();
			SetInfo();

		}

		/// <summary>
		/// desc stays empty if lackCostType is neither gold nor diamond; confirming the notice runs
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
		/// Opens the shop on the tab for the currency that was short; any other lackCostType does
		/// nothing.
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
