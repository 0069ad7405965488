/*
 * Holds one sponsor entry's index and type for the management popup. A tap plays a sound and opens
 * the slide item info for that index. Ownership is shown by dimming or restoring the image alpha.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
	public class Management_SponsorItem : MonoBehaviour
	{
		public Popup_Management m_popupManagement_Ui;

		[NonSerialized]
		public int m_sponsorIndex;

		[NonSerialized]
		public BF_Enum.eSponsorType m_type;

		public Image m_image;

		public void SetInfo(int _index, BF_Enum.eSponsorType _type)
		{
			m_sponsorIndex = _index;
			m_type = _type;
		}

		public void ButtonSponsorItemSelect()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(m_sponsorIndex);
		}

		public void DontHaveSponsorItem()
		{
			// An alpha of 0.52 dims the image to mark an unowned item. HaveSponsorItem restores it
			// to full opacity.
			m_image.color = new Color(1f, 1f, 1f, 0.52f);
		}

		public void HaveSponsorItem()
		{
			m_image.color = new Color(1f, 1f, 1f, 1f);
		}
	}
}
