/*
 * Shows one cell of the aquarium slot list in one of three states, chosen by the sign of the given
 * FishInfo's gold: positive is an owned fish with name, size and growth bar, zero is an empty
 * slot, and negative is the add-slot button. Aquarium_Ui creates each cell and calls Init with its
 * index. While an owned fish is still growing, FixedUpdate re-checks growth about once per second
 * and pushes fresh data to the UI's detail panel if this slot is the selected one. Taps are routed
 * back to the UI's selection and add-slot methods.
 */
using UnityEngine;

namespace EVVONEX
{
	public class AquariumSlot : MonoBehaviour
	{
		public Aquarium_Ui m_Ui;
		public GameObject normalFishSlot;
		public GameObject emptyFishSlot;
		public GameObject addFishSlot;

		public UnityEngine.UI.Text textFishName;
		public UnityEngine.UI.Text textFishData;
		public GameObject iconMax;

		public GameObject selectMark;

		public UnityEngine.UI.Image growthBar;

		private FishInfo fishInfo;
		private tbl_fishInfo tblFishInfo;
		private float flowTime;
		private bool enableGrowth;
		private bool isMaxGrowth;
		/// <summary>
		/// Matches the "slot"+index name Aquarium_Ui gives the cell, and is compared with
		/// m_Ui.selectSlotIndex to tell whether this cell is selected.
		/// </summary>
		private int slotIndex;

		public void Init(FishInfo _fishInfo, int _slotIndex)
		{
			fishInfo = _fishInfo;
			slotIndex = _slotIndex;

			// Looked up for every slot, but only the owned-fish branch reads it.
			tblFishInfo = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(fishInfo.index);

			// All three panels are hidden first so that exactly one is shown after the branch
			// below.
			normalFishSlot.SetActive(false);
			emptyFishSlot.SetActive(false);
			addFishSlot.SetActive(false);

			// Only owned fish tick in FixedUpdate; empty and add slots never do.
			enableGrowth = 0 < fishInfo.gold;
			if(0 < fishInfo.gold) // not empty
			{
				normalFishSlot.SetActive(true);

				textFishName.text = tblFishInfo.GetName();
				// Length and weight are converted to the current units and rounded to two
				// decimals, giving "{length}{unit} {weight}{unit}".
				textFishData.text = string.Format("{0}{1} {2}{3}",
					BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(fishInfo.length, LORNEREX.BB_GlobalData.curUnitLengthFish)),
					LORNEREX.BB_GlobalData.curUnitLengthFish.ToString(),
					BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(fishInfo.weight, LORNEREX.BB_GlobalData.curUnitWeight)),
					LORNEREX.BB_GlobalData.curUnitWeight.ToString()
					);

				CheckGrowth();
			}
			else if(fishInfo.gold == 0) // empty
			{
				emptyFishSlot.SetActive(true);
			}
			else // add btn
			{
				addFishSlot.SetActive(true);
			}
				
			// Restores the mark when the list is rebuilt while a slot is selected, because
			// selectSlotIndex keeps its value across SetList.
			SetSelectMark(m_Ui.selectSlotIndex == slotIndex);
		}

		private void CheckGrowth()
		{
			// Caching isMaxGrowth here is what stops FixedUpdate from ticking once the fish has
			// fully grown.
			isMaxGrowth = BF_Singleton<BF_DataManager>.Instance.playerData.IsMaxGrowthFish(fishInfo);
			iconMax.SetActive(isMaxGrowth);

			growthBar.fillAmount = m_Ui.GetFishGrowthRate(fishInfo);
		}

		public void SetSelectMark(bool _isSelect)
		{
			selectMark.SetActive(_isSelect);
		}

		private void FixedUpdate()
		{
			if (enableGrowth && !isMaxGrowth)
			{
				flowTime += Time.fixedDeltaTime;
				// Fixed steps add up to one second, then reset to 0 with the excess dropped, so
				// the refresh runs roughly once per second.
				if (1f <= flowTime)
				{
					flowTime = 0f;

					CheckGrowth();
					// Only the selected slot writes to the shared detail panel.
					if (m_Ui.selectSlotIndex == slotIndex)
					{
						m_Ui.SetFishInfo(fishInfo);
					}
				}
			}
		}

		public void OnBtnSelect()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			Debug.Log("OnBtn Select m_Ui.selectSlotIndex: " + m_Ui.selectSlotIndex + " slotIndex: " + slotIndex);

			// Taps are ignored while the slot list is closed.
			if (m_Ui.aquariumSlotStatus == eAquariumSlotStatus.Close)
				return;

			// Tapping the already-selected slot toggles the selection off.
			if (m_Ui.selectSlotIndex == slotIndex) // 이미 선택된 슬롯 선택해제
			{
				m_Ui.UnselectFishSlot();
			}
			else // 선택
			{
				// Clears the old slot's mark and despawns its 3D model before this slot takes over
				// the selection.
				m_Ui.UnselectFishSlot();
				m_Ui.SelectFromSlot(fishInfo, slotIndex);
				SetSelectMark(true);
			}
		}

		public void OnBtnAddSlot()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

			Debug.Log("OnBtn AddSlot");

			// This only opens the price popup; payment and the list rebuild happen in the UI's
			// callbacks.
			m_Ui.AddSlot();
		}
	}
}
