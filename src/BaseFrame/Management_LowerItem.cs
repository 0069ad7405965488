/*
 * Drives one lower sponsor slot. It shows the slot's sprite and owned count, and toggles its
 * in-use marker on click. A click also reports the toggle to the owning UI. On the first click
 * that finds the red mark showing, it clears the notification and refreshes the main-category
 * mark. It then refreshes the middle-category marks for the current main category.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SYSAFEN;

namespace BaseFrame
{
	public class Management_LowerItem : MonoBehaviour
	{
		public Management_Ui m_management_Ui;

		public GameObject m_useObj;

		public Image m_image;

		public Text m_cntText;

		public GameObject m_infinityIcon;

		[NonSerialized]
		public int m_lowerIndex;

		[NonSerialized]
		public BF_Enum.eSponsorType m_type;

		public GameObject m_redMark;

		private InventoryViewModel inventoryVm;

		/// <summary>
		/// Looks up the sponsor item by m_type, so SetUseType must be called first for the right
		/// lookup.
		/// </summary>
		public void SetInfo(int _index, string path)
		{
			inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
			m_lowerIndex = _index;
			m_image.sprite = Resources.Load<Sprite>(path);
			var sponsorItem = inventoryVm.GetSponsorItem(m_type, _index);
			// When no sponsor item is found, the infinity icon and count text keep whatever they
			// showed before.
			if (sponsorItem != null)
			{
				// A count of -1 shows the infinity icon and a blank count. For example, a count of
				// 3 hides the icon and shows "3".
				if (sponsorItem.itemCount == -1)
				{
					m_infinityIcon.SetActive(true);
					m_cntText.text = string.Empty;
				}
				else
				{
					m_infinityIcon.SetActive(false);
					m_cntText.text = sponsorItem.itemCount.ToString();
				}
			}
		}

		public void SetUseType(BF_Enum.eSponsorType _type)
		{
			m_type = _type;
		}

		public void SetUseOn()
		{
			m_useObj.SetActive(true);
		}

		public void SetUseOff()
		{
			m_useObj.SetActive(false);
		}

		public void SetSwapUseOnoff()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Management", 0f);
			// Flips based on activeInHierarchy, so a marker under an inactive parent reads as off
			// and is switched on.
			m_useObj.SetActive(!m_useObj.activeInHierarchy);
			m_management_Ui.ButtonRightLowerUseEvent(m_lowerIndex, m_type);
			if (m_redMark.activeInHierarchy == true)
			{
				SetRedMarkNotificationIcon(false);
				inventoryVm.TryRemoveRedMarkNotificationIcon(RedMarkNotification.Management, m_lowerIndex);
				m_management_Ui.SetMainCategoryRedMark();
				// The current main-category string picks which middle-category types get their
				// marks refreshed. A name matching none of these five refreshes no middle
				// category.
				if (m_management_Ui.m_currentMainCategory == "Face")
				{
					var types = new[] { BF_Enum.eSponsorType.Cap, BF_Enum.eSponsorType.Sunglasses };
					m_management_Ui.SetMiddleCategoryRedMark(types);
				}
				if (m_management_Ui.m_currentMainCategory == "Shirt")
				{
					var types = new[] { BF_Enum.eSponsorType.TShirtFront, BF_Enum.eSponsorType.TShirtBack, BF_Enum.eSponsorType.Arm };
					m_management_Ui.SetMiddleCategoryRedMark(types);
				}
				if (m_management_Ui.m_currentMainCategory == "Pants")
				{
					var types = new[] { BF_Enum.eSponsorType.PantsFront, BF_Enum.eSponsorType.PantsBack };
					m_management_Ui.SetMiddleCategoryRedMark(types);
				}
				if (m_management_Ui.m_currentMainCategory == "Boat")
				{
					var types = new[] { BF_Enum.eSponsorType.Boat };
					m_management_Ui.SetMiddleCategoryRedMark(types);
				}
				if (m_management_Ui.m_currentMainCategory == "Uniform")
				{
					var types = new[] { BF_Enum.eSponsorType.Uniform };
					m_management_Ui.SetMiddleCategoryRedMark(types);
				}
			}
		}

		public void SetRedMarkNotificationIcon(bool active)
		{
			m_redMark.SetActive(active);
		}
	}
}
