/*
 * Stores a badge slot index through SetInfo and reports it to the assigned Management_Ui when
 * clicked; until SetInfo runs, a click reports index 0.
 */
using LORNEREX;
using GalaSoft.MvvmLight.Ioc;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EVVONEX
{
    public class Management_BadgeItem : MonoBehaviour
    {
        public void SetInfo(int _index)
        {
            this.m_BadgeIndex = _index;
        }

        public void ButtonBadgeItemSelect()
        {
            this.m_management_Ui.BadgeItemClickEvent(this.m_BadgeIndex);
        }

        public Management_Ui m_management_Ui;

        [NonSerialized]
        public int m_BadgeIndex;
    }
}
