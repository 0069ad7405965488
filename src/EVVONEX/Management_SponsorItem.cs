/*
 * Holds a sponsor item's index and type. When pressed, it plays a tap sound and opens the slide
 * item info popup for that index. The caller can dim or restore the item's image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EVVONEX
{
    public class Management_SponsorItem : MonoBehaviour
    {
        public Popup_Management m_popupManagement_Ui;

        public void SetInfo(int _index, BF_Enum.eSponsorType _type)
        {
            this.m_sponsorIndex = _index;
            this.m_type = _type;
        }

        public void ButtonSponsorItemSelect()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(this.m_sponsorIndex);
        }

        public void DontHaveSponsorItem()
        {
            // The white tint leaves the sprite's colours as they are, and alpha 0.52 only fades
            // the image.
            this.m_image.color = new Color(1f, 1f, 1f, 0.52f);
        }

        public void HaveSponsorItem()
        {
            this.m_image.color = new Color(1f, 1f, 1f, 1f);
        }

        [NonSerialized]
        public int m_sponsorIndex;

        [NonSerialized]
        public BF_Enum.eSponsorType m_type;

        public Image m_image;
    }
}
