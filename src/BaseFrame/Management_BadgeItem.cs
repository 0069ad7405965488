/*
 * Drives one badge slot on the management screen. SetInfo stores the slot index and fetches the
 * inventory view model. A click plays a sound and reports the index to the owning UI. If the red
 * mark is showing, the click also hides it, removes the notification from inventory and refreshes
 * the player-info mark.
 */
using System;
using UnityEngine;
using SYSAFEN;

namespace BaseFrame
{
	public class Management_BadgeItem : MonoBehaviour
	{
		public Management_Ui m_management_Ui;

		public GameObject m_redMark;

		[NonSerialized]
		public int m_BadgeIndex;

		private InventoryViewModel inventoryVm;

		/// <summary>
		/// Must run before a click that finds the red mark shown, because that click uses
		/// inventoryVm.
		/// </summary>
		public void SetInfo(int _index)
		{
			m_BadgeIndex = _index;
			inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
		}

		public void ButtonBadgeItemSelect()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
			m_management_Ui.BadgeItemClickEvent(m_BadgeIndex);

			if (m_redMark.activeInHierarchy == true)
			{
				SetRedMarkNotificationIcon(false);
				inventoryVm.TryRemoveRedMarkNotificationIcon(RedMarkNotification.Management, m_BadgeIndex);
				m_management_Ui.SetPlayerInfoRedMark();
			}
		}

		public void SetRedMarkNotificationIcon(bool active)
		{
			m_redMark.SetActive(active);
		}
	}
}
