/*
 * Shows one sponsor item slot. SetInfo loads the slot's sprite and count from the PlayerViewModel
 * item that matches the stored type, so SetUseType has to run before SetInfo. SetUseOn shows the
 * use marker and passes the slot's index and type to Management_Ui.
 */
using LORNEREX;
using EVVONEX;
using GalaSoft.MvvmLight.Ioc;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EVVONEX
{
    public class Management_LowerItem : MonoBehaviour
    {
        public void SetInfo(int _index, string path)
        {
            PlayerViewModel instance = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            this.m_lowerIndex = _index;
            this.m_image.sprite = Resources.Load<Sprite>(path);

            var item = instance.GetSponsorItem(m_type, _index);
            // When no item matches, the icon and the count text keep whatever an earlier call set.
            if(item != null)
            {
                // A count of -1 means unlimited, so the infinity icon replaces the number text.
                if(item.itemCount == -1)
                {
                    this.m_infinityIcon.SetActive(true);
                    this.m_cntText.text = string.Empty;
                }
                else
                {
                    this.m_infinityIcon.SetActive(false);
                    this.m_cntText.text = item.itemCount.ToString();
                }
            }
        }

        public void SetUseType(BF_Enum.eSponsorType _type)
        {
            this.m_type = _type;
        }

        public void SetUseOn()
        {
            this.m_useObj.SetActive(true);
            this.m_management_Ui.ButtonRightLowerUseEvent(this.m_lowerIndex, this.m_type);
        }

        public void SetUseOff()
        {
            // This only hides the marker and does not call back to Management_Ui.
            this.m_useObj.SetActive(false);
        }

        public Management_Ui m_management_Ui;

        public GameObject m_useObj;

        public Image m_image;

        public Text m_cntText;

        public GameObject m_infinityIcon;

        [NonSerialized]
        public int m_lowerIndex;

        public BF_Enum.eSponsorType m_type;
    }
}
