/*
 * Drives the aquarium screen. On spawn it hides the normal fish shoal and the main camera, spawns
 * an aquarium shoal and builds a slot list from the selected aquarium's fish, padded with empty
 * slots and an optional add-slot button. Selecting a slot fills a detail panel with where and when
 * the fish was caught, its lure, growth time and current price, and shows a 3D model of it; growth
 * and price come from the time elapsed between getTime and maxGlowTime. Buying slots and selling
 * fish go through confirm popups whose callbacks re-read data, change player currency, save, then
 * rebuild the list. selectSlotIndex, which is -1 when nothing is selected, is read by every
 * AquariumSlot.
 */
using LORNEREX;
using JetBrains.Annotations;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using GalaSoft.MvvmLight.Ioc;

namespace EVVONEX
{
	public class Aquarium_Ui : IBaseUi
	{
		/// <summary>
		/// SpwanFish3D spawns the selected fish's model under this parent and resets its rotation
		/// each time.
		/// </summary>
		public Transform selectFishParent;
		private Transform selectFishTrans;

		public UnityEngine.UI.ScrollRect scrollRect;
		/// <summary>
		/// An inactive template child of content; ClearListChild skips it, so it survives rebuilds.
		/// </summary>
		public GameObject m_slotPrefeb;
		public GameObject content;

		public DOTweenAnimation slotAni;
		public GameObject slotInfo;
		public GameObject slotOpenInfo;
		public GameObject slotSelectInfo;

		/// <summary>
		/// Holds the aquarium's fish plus the placeholders SetList appends: gold 0 for an empty
		/// slot and -1 for the add button.
		/// </summary>
		private List<FishInfo> listItem;
		[HideInInspector] public int selectSlotIndex;

		/// <summary>
		/// Seconds the list must stay closed before the menus auto-hide.
		/// </summary>
		private int SLOT_CLOSED_TIME = 5;

		private AquaInfo aquaInfo;
		public FishInfo selectFish;
		[HideInInspector] public eAquariumSlotStatus aquariumSlotStatus;
		private eAquariumSellType aquariumSellType;
		private eAquariumLackCostType lackCostType;
		private MeshRenderer meshAquariumBg;

		private float flowTime;
		private bool isShowMenu;

		private LORNEREX.FishShoalAquariumController _fishShoalController;

		private void Awake()
		{
			InitInternalRectTransforms();
			InitInternalButton();
			InitInternalLabel();
			InitInternalSprite();
			InitInternalTexture();
		}

		[UsedImplicitly]
		private void OnSpawned()
		{

			// The regular shoal is hidden while the aquarium is shown, and OnDespawned turns it
			// back on.
			var fishShoalController = SimpleIoc.Default.GetInstance<FishShoalController>();
			fishShoalController.gameObject.SetActive(false);

			// The main camera is off for the aquarium's lifetime and is re-enabled in OnDespawned.
			BF_Singleton_MonoBehaviour<BF_Camera>.Instance.mainCam.enabled = false;
			_fishShoalController = BF_Singleton<BF_PoolManager>.Instance.Spawn<FishShoalAquariumController>(BF_PoolManager.ePoolMgrCategory.FishShoal, "FishShoalAquarium");

			if (m_slotPrefeb.activeInHierarchy)
			{
				m_slotPrefeb.SetActive(false);
			}

			flowTime = 0;
			isShowMenu = true;
			// Resets the auto-hide state on each spawn: the menu counts as shown, both toggle
			// buttons are hidden, and the list is scrolled to its start.
			Buttons["Button_Window_Transparency"].gameObject.SetActive(false);
			Buttons["Button_ShowMenu"].gameObject.SetActive(false);
			Sprites["SelectFishBackBlind"].gameObject.SetActive(false);
			content.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;

			// This must be -1 before Close is applied, because Close calls UnselectFishSlot, which
			// would otherwise act on an index left from the last visit.
			selectSlotIndex = -1;
			SetAquariumSlotListStatus(eAquariumSlotStatus.Close);

			aquaInfo = BF_Singleton<BF_DataManager>.Instance.selectAquaInfo;
			slotInfo.SetActive(aquaInfo.isOpen);

			// For a locked aquarium the slot panel stays hidden and no list or shoal school is
			// built.
			if (!aquaInfo.isOpen) // 잠금 개방
			{
				return;
			}
				
			SetSlotTitleInfo();

			SetList();
		}

		private void ClearListChild()
		{
			// Destroy takes effect at the end of the frame, so removing children while iterating
			// the transform does not disturb the loop.
			foreach(Transform child in content.transform)
			{
				if(m_slotPrefeb != child.gameObject)
				{
					Destroy(child.gameObject);
				}
			}
		}

		[UsedImplicitly]
		private void OnDespawned()
		{
			LORNEREX.FishShoalController fishShoalController = SimpleIoc.Default.GetInstance<LORNEREX.FishShoalController>();
			fishShoalController.gameObject.SetActive(true);

			// The selected model is despawned before the aquarium shoal is returned to the pool.
			DespawnSelectFish();
			BF_Singleton<BF_PoolManager>.Instance.DeSpawn(BF_PoolManager.ePoolMgrCategory.FishShoal,_fishShoalController.transform);
			BF_Singleton_MonoBehaviour<BF_Camera>.Instance.mainCam.enabled = true;
		}

		private void SetAquariumSlotListStatus(eAquariumSlotStatus _aquariumSlotStatus)
		{
			aquariumSlotStatus = _aquariumSlotStatus;

			// Both state images are hidden, then only the one for the new state is shown.
			Sprites["slot_opened_img"].gameObject.SetActive(false);
			Sprites["slot_closed_img"].gameObject.SetActive(false);

			switch (aquariumSlotStatus)
			{
				case eAquariumSlotStatus.Close:
					slotAni.DORestartById("SlideOut");
					Sprites["slot_closed_img"].gameObject.SetActive(true);

					// Must run before slotOpenInfo is hidden, because UnselectFishSlot turns
					// slotOpenInfo back on.
					UnselectFishSlot();
					slotOpenInfo.SetActive(false);
					break;
				case eAquariumSlotStatus.Open:
					slotAni.DORestartById("SlideIn");
					Sprites["slot_opened_img"].gameObject.SetActive(true);
					slotOpenInfo.SetActive(true);
					break;
			}
		}

		private void SetSlotTitleInfo()
		{
			// The key is built from the aquarium index; for example, index 3 gives
			// "Aquarium_Name_3".
			Labels["Aqua_title_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetText("Aquarium_Name_" + aquaInfo.index, eTextCategory.Aquarium);
			SetSlotCount();
		}

		private void SetSlotCount()
		{
			int curFishCount = BF_Singleton<BF_DataManager>.Instance.playerData.GetAquariumFishCount(aquaInfo.index);
			int maxFishCount = aquaInfo.nowSlotCount;
			// For example, 4 fish in an aquarium with 6 slots shows "4/6".
			Labels["Aqua_fish_count_Text"].text = string.Format("{0}/{1}", curFishCount, maxFishCount);
		}

		/// <summary>
		/// Cells are indexed in order: owned fish first, then empty slots up to nowSlotCount, then
		/// the add button. For example, 2 fish, 5 slots and no max gives fish at 0–1, empty slots
		/// at 2–4 and the add button at 5.
		/// </summary>
		private void SetList()
		{
			ClearListChild();

			listItem = BF_Singleton<BF_DataManager>.Instance.playerData.GetAquariumFishList(aquaInfo.index);

			// SetFishSchool is called before the placeholders are added.
			_fishShoalController.SetFishSchool(listItem);
			int listIndex = 0;
			for(int haveFishCount = listItem.Count, i = 0; i < haveFishCount; i++)
			{
				SetListObj(listItem[i], listIndex);
				listIndex++;
			}

			// 빈 슬롯 추가
			for (int i = listItem.Count, n = aquaInfo.nowSlotCount - i; i < aquaInfo.nowSlotCount; i++)
			{
				FishInfo addEmptyInfo = new FishInfo();
				addEmptyInfo.gold = 0; // 빈 슬롯
				listItem.Add(addEmptyInfo);

				SetListObj(addEmptyInfo, listIndex);
				listIndex++;
			}

			// 슬롯 추가버튼
			if (!BF_Singleton<BF_DataManager>.Instance.playerData.IsMaxAquariumSlotCount(aquaInfo)) // 보유슬롯과 아쿠아리움 전체 슬롯 갯수 비교
			{
				FishInfo addSlot = new FishInfo();
				// Negative gold tells AquariumSlot.Init to show the add button.
				addSlot.gold = -1; // 슬롯 추가버튼
				listItem.Add(addSlot);

				SetListObj(addSlot, listIndex);
			}
		}

		private void SetListObj(FishInfo _fishInfo, int _slotIndex)
		{
			GameObject childModel = IBaseUi.CreateChild(content, m_slotPrefeb);
			childModel.SetActive(true);
			// UnselectFishSlot finds the cell again by this name.
			childModel.name = "slot" + _slotIndex;

			AquariumSlot listCell = childModel.GetComponent<AquariumSlot>();
			listCell.Init(_fishInfo, _slotIndex);
		}

		public void BaseUiRefresh()
		{
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ShowBaseInfoUi();
		}

		/// <summary>
		/// The countdown runs only while the list is closed, the menu is shown and the show-menu
		/// button is hidden; any other closed state resets it to 0. In the Open state flowTime
		/// keeps its value.
		/// </summary>
		private void FixedUpdate()
		{
			if(aquariumSlotStatus == eAquariumSlotStatus.Close)
			{
				if(isShowMenu && !Buttons["Button_ShowMenu"].gameObject.activeSelf)
				{
					flowTime += Time.fixedDeltaTime;
					if(SLOT_CLOSED_TIME <= flowTime)
					{
						// After hiding, isShowMenu is false, so the next step resets flowTime.
						SetViewBaseMenu(false);
						Buttons["Button_Window_Transparency"].gameObject.SetActive(true);
					}
				}
				else
				{
					flowTime = 0f;
				}
			}
		}

		public void UnselectFishSlot()
		{
			if (-1 < selectSlotIndex)
			{
				// set select slot Off
				foreach (Transform child in content.transform)
				{
					// Finds the selected cell by name and stops at the first match.
					if(child.gameObject.name.Equals("slot" + selectSlotIndex))
					{
						child.gameObject.GetComponent<AquariumSlot>().SetSelectMark(false);
						break;
					}
				}

				// Runs before the index is reset, because DespawnSelectFish checks
				// selectSlotIndex.
				DespawnSelectFish();
			}

			selectSlotIndex = -1;
			slotSelectInfo.SetActive(false);
			slotOpenInfo.SetActive(true);
		}

		public void SelectFromSlot(FishInfo _fishInfo, int _slotIndex)
		{
			// AquariumSlot unselects first, but this also covers callers that do not.
			if (-1 < selectSlotIndex)
			{
				UnselectFishSlot();
			}

			selectSlotIndex = _slotIndex;
			slotSelectInfo.SetActive(true);
			slotOpenInfo.SetActive(false);

			selectFish = _fishInfo;

			tbl_stage tblStage = BF_Singleton<BF_Table>.Instance.GetTblStage(_fishInfo.stageIndex);
			Labels["FishGet_spot_detail_Text"].text = tblStage.GetName();
			Labels["FishGet_date_detail_Text"].text = _fishInfo.getTime.ToString("yyyy/MM/dd");

			tbl_item tblItem = BF_Singleton<BF_Table>.Instance.GetTblItem(_fishInfo.lureIndex);

			// The lure thumbnail path is built from lureIndex; Resources.Load returns null when no
			// sprite exists at that path.
			Sprites["FishGet_lure_icon"].sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}", _fishInfo.lureIndex));
			Labels["FishGet_lure_detail_Text"].text = tblItem.GetName();

			// This is the price at full growth, gold plus gold × containValue truncated; for
			// example, gold 1000 and containValue 0.5 give 1500, the same as GetNowFishGold at
			// rate 1.
			int maxPrice = selectFish.gold + (int)(selectFish.gold * BF_Singleton<BF_Table>.Instance.GetTblFishInfo(selectFish.index).containValue);
			Labels["Fish_Growth_Max_price_Text"].text = BF_Util.GetThousandCommaText(maxPrice);

			SetFishInfo(selectFish);
			SpwanFish3D(selectFish.index);
		}

		private void SpwanFish3D(int _index)
		{
			Sprites["SelectFishBackBlind"].gameObject.SetActive(true);
			tbl_fishInfo tblFishInfo = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_index);

			Transform fishTrans = BF_Singleton<BF_PoolManager>.Instance.SpawnFish(tblFishInfo.poolIndex, selectFishParent);
			// Resets the parent's rotation so that a turn left by the drag component does not
			// carry over to the next fish.
			selectFishParent.localRotation = Quaternion.Euler(0f, -90f, 0f);
			fishTrans.localScale = Vector3.one * tblFishInfo.scaleAquaUI;

			Renderer render = fishTrans.GetComponentInChildren<Renderer>();

			SchoolChild schoolChild = fishTrans.GetComponent<SchoolChild>();
			// The school behaviour is switched off on this display copy.
			schoolChild.enabled = false;

			LORNEREX.FishController fishController = fishTrans.GetComponent<LORNEREX.FishController>();
			fishController.PlayAnimation(BF_Enum.eFishAniType.f_swim00);

			// Kept so that DespawnSelectFish can return it to the pool.
			selectFishTrans = fishTrans;
		}

		private void DespawnSelectFish()
		{
			if(-1 < selectSlotIndex && selectFishTrans)
			{
				BF_Singleton<BF_PoolManager>.Instance.DeSpawnFish(selectFishTrans);
				Sprites["SelectFishBackBlind"].gameObject.SetActive(false);
			}
		}

		public void SetFishInfo(FishInfo _fishInfo)
		{

			// 성장 시간
			if (BF_Singleton<BF_DataManager>.Instance.playerData.IsMaxGrowthFish(_fishInfo))
			{
				Labels["Fish_Growth_time_Text"].text = "MAX";
			}
			else
			{
				// Shows the time left until maxGlowTime as "{hours}h {minutes}m".
				System.TimeSpan time = _fishInfo.maxGlowTime - BF_Time.GetNowDateTime(false);
				Labels["Fish_Growth_time_Text"].text = string.Format("{0}h {1}m", time.Hours, time.Minutes);
			}

			// 물고기 가격 (성장 적용)
			int nowFishGold = GetNowFishGold(_fishInfo);

			Labels["Fish_price_Text"].text = BF_Util.GetThousandCommaText(nowFishGold);

			// 성장 게이지
			Sprites["Fish_Growth_gauge"].fillAmount = GetFishGrowthRate(_fishInfo);
		}

		/// <summary>
		/// Adds growth value to the base gold: gold + trunc(gold × containValue × rate). For
		/// example, 1000 gold, containValue 0.5 and rate 0.4 give 1000 + 200 = 1200.
		/// </summary>
		private int GetNowFishGold(FishInfo _fishInfo)
		{
			float nowGrowthRate = GetFishGrowthRate(_fishInfo);
			int nowFishGold = _fishInfo.gold + (int)(_fishInfo.gold * (BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishInfo.index).containValue * nowGrowthRate));
			return nowFishGold;
		}

		/// <summary>
		/// The rate is seconds elapsed since getTime divided by seconds from getTime to
		/// maxGlowTime, capped at 1. For example, 9000 s elapsed of 36000 s gives 0.25.
		/// </summary>
		public float GetFishGrowthRate(FishInfo _fishInfo)
		{
			System.TimeSpan time = _fishInfo.maxGlowTime - _fishInfo.getTime;
			int totalGrowSec = (int)(time.TotalSeconds);

			time = BF_Time.GetNowDateTime(false) - _fishInfo.getTime;
			int nowGrowSec = (int)(time.TotalSeconds);

			float growthRate = (float)nowGrowSec / (float)totalGrowSec;
			if(1 < growthRate)
			{
				growthRate = 1;
			}

			return growthRate;
		}

		public void AddSlot()
		{
			tbl_aquarium tblAquarium = BF_Singleton<BF_Table>.Instance.GetTblAquarium(aquaInfo.index);

			// slotBuyCount picks the next purchase's entry in the table arrays.
			int slotCostType = tblAquarium.slotCostType[aquaInfo.slotBuyCount];
			int cost = tblAquarium.slotCost[aquaInfo.slotBuyCount];

			Debug.Log("slotCostType: " + slotCostType + " slotCost: " + cost);

			BF_Enum.ePriceType priceType = BF_Enum.ePriceType.Gold;
			// Type 1 is gold and type 2 is diamond; any other value keeps the gold default.
			switch (slotCostType)
			{
				case 1:
					priceType = BF_Enum.ePriceType.Gold;
					break;
				case 2:
					priceType = BF_Enum.ePriceType.Diamond;
					break;
			}

			// The popup only confirms; CallBackCheckAddSlot checks funds after the player accepts.
			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNoticePrice(priceType, cost,
				BF_Singleton<BF_Localization>.Instance.GetText("Aquarium_Add_Slot", eTextCategory.Aquarium),
				BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Aquarium_Add_Slot"),
				CallBackCheckAddSlot);
		}

		private void CallBackCheckAddSlot()
		{
			// The callback takes no arguments, so it re-reads the same entry; slotBuyCount has not
			// changed yet.
			tbl_aquarium tblAquarium = BF_Singleton<BF_Table>.Instance.GetTblAquarium(aquaInfo.index);

			int slotCostType = tblAquarium.slotCostType[aquaInfo.slotBuyCount];
			int cost = tblAquarium.slotCost[aquaInfo.slotBuyCount];
			// Stays 0 for an unknown cost type, so any positive cost leads to the lack popup.
			int lastResultPrice = 0;

			Debug.Log("costType: " + slotCostType + " cost: " + cost);

			switch (slotCostType)
			{
				case 1: // 골드
					lackCostType = eAquariumLackCostType.Gold;
					lastResultPrice = BF_Singleton<BF_DataManager>.Instance.playerData.GetGold();
					break;
				case 2: // 다이아
					lackCostType = eAquariumLackCostType.Diamond;
					lastResultPrice = BF_Singleton<BF_DataManager>.Instance.playerData.GetDiamond();
					break;
			}

			if (lastResultPrice < cost)
			{
				// 골드 부족 안내
				PopupLackCost();
			}
			else
			{
				// 슬롯 ui 추가
				SuccessAddSlot();
			}
		}

		private void SuccessAddSlot()
		{
			tbl_aquarium tblAquarium = BF_Singleton<BF_Table>.Instance.GetTblAquarium(aquaInfo.index);

			// The cost is read before slotBuyCount is incremented below, so the player pays for
			// the entry just confirmed.
			int slotCostType = tblAquarium.slotCostType[aquaInfo.slotBuyCount];
			int cost = tblAquarium.slotCost[aquaInfo.slotBuyCount];

			Debug.Log("slotCostType: " + slotCostType + " slotCost: " + cost);

			switch (slotCostType)
			{
				case 1: // 골드
					BF_Singleton<BF_DataManager>.Instance.playerData.SubGold(cost);
					break;
				case 2: // 다이아
					BF_Singleton<BF_DataManager>.Instance.playerData.SubDiamond(cost);
					break;
			}

			BaseUiRefresh();

			BF_Singleton<BF_DataManager>.Instance.playerData.AddAquariumSlot(aquaInfo);
			// Moves the next AddSlot to the following table entry.
			aquaInfo.slotBuyCount++;
			// Saved only after the currency, slot and counter have all changed.
			BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

			SetSlotTitleInfo();
			SetList();
		}

		private void PopupLackCost()
		{
			string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L");
			string desc = string.Empty;

			if(lackCostType == eAquariumLackCostType.Gold)
			{
				desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Gold_Insufficiency_Info");
			}
			else if(lackCostType == eAquariumLackCostType.Diamond)
			{
				desc = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Info");
			}

			// Confirming this notice opens the shop on the matching currency tab.
			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice2, title, desc, CallBackPurchaseShop);
		}

		private void CallBackPurchaseShop()
		{
			if(lackCostType == eAquariumLackCostType.Gold)
			{
				UiNavigation.PushGameUi(BF_Enum.eGameUi.Shop_Ui, Shop_Ui.GOODS.GOLD.ToString());
			}
			else if(lackCostType == eAquariumLackCostType.Diamond)
			{
				UiNavigation.PushGameUi(BF_Enum.eGameUi.Shop_Ui, Shop_Ui.GOODS.DIAMOND.ToString());
			}
		}

		/// <summary>
		/// The price is computed when the popup opens; CallBackSellFish recomputes it on confirm,
		/// so a growing fish can pay slightly more than shown.
		/// </summary>
		private void PopupSellFish(eAquariumSellType _aquariumSellFishType)
		{
			aquariumSellType = _aquariumSellFishType;
			int sellPrice = 0;
			int fishCount = 0;

			switch (_aquariumSellFishType)
			{
				case eAquariumSellType.SelectFish:
					fishCount = 1;
					sellPrice = GetNowFishGold(selectFish);
					break;
				case eAquariumSellType.AllMaxFish:
					List<FishInfo> maxGrowthFishList = BF_Singleton<BF_DataManager>.Instance.playerData.GetAquariumMaxGrowthFishList(aquaInfo.index);
					fishCount = maxGrowthFishList.Count;

					foreach (FishInfo item in maxGrowthFishList)
					{
						sellPrice += GetNowFishGold(item);
					}
					break;
				case eAquariumSellType.AllFish:
					List<FishInfo> allFishList = BF_Singleton<BF_DataManager>.Instance.playerData.GetAquariumFishList(aquaInfo.index);
					fishCount = allFishList.Count;

					foreach (FishInfo item in allFishList)
					{
						sellPrice += GetNowFishGold(item);
					}
					break;
			}

			// With no fish, only an info notice opens and nothing is sold.
			if(fishCount == 0)
			{
				Debug.Log("OnBtn _aquariumSellFishType: " + _aquariumSellFishType + " price: " + sellPrice + " fishCount: " + fishCount + " 물고기 없음");
				BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Aquarium_Sell_NoFish"));
			}
			else
			{
				Debug.Log("OnBtn _aquariumSellFishType: " + _aquariumSellFishType + " price: " + sellPrice + " fishCount: " + fishCount);
				string popupDesc = string.Empty;

				if(_aquariumSellFishType == eAquariumSellType.SelectFish)
				{
					popupDesc = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Aquarium_Sell_Select");
				}
				else
				{
					// The count of fish to sell is formatted into the description.
					popupDesc = string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Aquarium_Sell_All"), fishCount);
				}

				BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNoticePrice(BF_Enum.ePriceType.Gold, sellPrice,
					BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Sell_L"), popupDesc, CallBackSellFish);
			}
		}

		private void CallBackSellFish()
		{
			int sellPrice = 0;
			// aquariumSellType, stored by PopupSellFish, selects the branch, since the callback
			// has no parameters.
			switch (aquariumSellType)
			{
				case eAquariumSellType.SelectFish:
					sellPrice = GetNowFishGold(selectFish);
					BF_Singleton<BF_DataManager>.Instance.playerData.RemoveHaveFish(selectFish);
					break;
				case eAquariumSellType.AllMaxFish:
					List<FishInfo> maxGrowthFishList = BF_Singleton<BF_DataManager>.Instance.playerData.GetAquariumMaxGrowthFishList(aquaInfo.index);
					foreach (FishInfo item in maxGrowthFishList)
					{
						sellPrice += GetNowFishGold(item);
						BF_Singleton<BF_DataManager>.Instance.playerData.RemoveHaveFish(item);
					}
					break;
				case eAquariumSellType.AllFish:
					List<FishInfo> allFishList = BF_Singleton<BF_DataManager>.Instance.playerData.GetAquariumFishList(aquaInfo.index);
					foreach (FishInfo item in allFishList)
					{
						sellPrice += GetNowFishGold(item);
						BF_Singleton<BF_DataManager>.Instance.playerData.RemoveHaveFish(item);
					}
					break;
			}

			// The total gold is added once, after all fish are removed.
			BF_Singleton<BF_DataManager>.Instance.playerData.AddGold(sellPrice);

			BaseUiRefresh();

			BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

			// Unselects, which despawns the model, then rebuilds the list from the updated data.
			RefreshAllInfo();

			BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.SetReservationAdMob(true);

			BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("SELLaquarium");
		}

		public void RefreshAllInfo()
		{
			// Unselecting first lets the mark search and despawn act on the old cells before they
			// are destroyed.
			UnselectFishSlot();
			RefreshListInfo();
		}

		public void RefreshListInfo()
		{
			SetSlotTitleInfo();
			SetList();
		}

		#region button func
		public void OnBtnSlotOpenClose()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			switch (aquariumSlotStatus)
			{
				case eAquariumSlotStatus.Close:
					SetAquariumSlotListStatus(eAquariumSlotStatus.Open);
					break;
				case eAquariumSlotStatus.Open:
					SetAquariumSlotListStatus(eAquariumSlotStatus.Close);
					break;
			}
		}

		public void OnBtnSellFish()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			Debug.Log("OnBtn SellFish");

			PopupSellFish(eAquariumSellType.SelectFish);
		}

		public void OnBtnMoveFish()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			Debug.Log("OnBtn MoveFish");

			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenAquariumMove(this);
		}

		public void OnBtnSellAllMaxFish()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			Debug.Log("OnBtn SellAllMaxFish");

			PopupSellFish(eAquariumSellType.AllMaxFish);
		}

		public void OnBtnSellAllFish()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			Debug.Log("OnBtn SellAllFish");

			PopupSellFish(eAquariumSellType.AllFish);
		}

		/// <summary>
		/// Swaps itself for the show-menu button while the menus stay hidden; FixedUpdate sees that
		/// button active and keeps the timer at 0.
		/// </summary>
		public void OnBtnWindowTransparency()
		{
			Buttons["Button_ShowMenu"].gameObject.SetActive(true);
			Buttons["Button_Window_Transparency"].gameObject.SetActive(false);
		}

		public void OnBtnShowMenu()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			// Setting isShowMenu back to true restarts the auto-hide countdown from 0.
			SetViewBaseMenu(true);
			Buttons["Button_ShowMenu"].gameObject.SetActive(false);
		}
		#endregion

		private void SetViewBaseMenu(bool _isView)
		{
			isShowMenu = _isView;

			// slotInfo is toggled only for an open aquarium, so a locked one stays hidden.
			if(aquaInfo.isOpen)
			{
				slotInfo.SetActive(_isView);
			}

			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ShowBaseInfoUi(_isView);

			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetBottomGroupActive(_isView);
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetMenuGroupActive(_isView);
		}
	}
}
