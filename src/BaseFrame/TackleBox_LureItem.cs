/*
 * Shows one lure slot with its thumbnail, owned amount, a size mark taken from the item table, and
 * a lock flag. Set_info fills all of these. Selection decides the use button from the owned amount
 * and the in-use marker, then sends the index, the lock flag and two callbacks to TackleBox_Ui.
 * The lock and in-use overlays are switched only by the On_/Off_ methods, and these never change
 * m_IsLock. Set_info must run first, since every later call reads the view model and index it
 * stores.
 */
using UnityEngine;
using UnityEngine.UI;
using SYSAFEN;
using DG.Tweening;

namespace BaseFrame
{
    public class TackleBox_LureItem : MonoBehaviour
    {
        public TackleBox_Ui m_tackleBox_ui;
        public GameObject m_selectObj;
        public GameObject m_useObj;
        public GameObject m_lockObj;
        public Text m_lureCnt;
        public GameObject m_useBtn;

        //루어 인덱스
        private int m_lureIndex;

        //잠금 여부.
        private bool m_IsLock;
        private InventoryViewModel _inventoryVm;
        public GameObject SmallMark;
        public GameObject MediumMark;
        public GameObject LargeMark;
        public GameObject BossMark;

        [SerializeField] private GameObject _RedMark; 

        /// <summary>
        /// 보유중인 루어 정보세팅. _isLock 잠금 여부.
        /// </summary>
        public void Set_info(int _index , bool _isLock)
        {
            m_IsLock = _isLock;
            m_lureIndex = _index;
            // The item may sit on another world's grid, hidden while this page is reopened.
            GetComponentInChildren<RawImage>(true).texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}", m_lureIndex)) as Texture2D;
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();

            // The argument equals m_lureIndex at this point. A count of zero or less leaves the
            // label blank.
            var count = _inventoryVm.GetLureAmount(_index);
            m_lureCnt.text = count > 0 ? count.ToString() : string.Empty;

            // Only turns a mark on: sizeType 1–4 picks small, medium, large or boss, any other
            // value changes nothing, and no mark is switched off here.
            switch (BF_Singleton<BF_Table>.Instance.GetTblItem(m_lureIndex).sizeType)
            {
                case 1:
                    SmallMark.SetActive(true);
                    break;
                case 2:
                    MediumMark.SetActive(true);
                    break;
                case 3:
                    LargeMark.SetActive(true);
                    break;
                case 4:
                    BossMark.SetActive(true);
                    break;
            }
        }

        public void On_UseObj()
        {
            m_useObj.SetActive(true);
        }

        public void Off_UseObj()
        {
            m_useObj.SetActive(false);
        }

        /// <summary>
        /// Shows the lock overlay only; the lock flag sent to the panel still comes from Set_info.
        /// </summary>
        public void On_LockObj()
        {
            m_lockObj.SetActive(true);
        }

        public void Off_LockObj()
        {
            m_lockObj.SetActive(false);
        }

        public void On_WearObj()
        {
            // As in the line slot, this checks only the in-use marker, not the owned amount.
            m_useBtn.SetActive(!m_useObj.activeInHierarchy);
        }

        public void ButtonLureItemSelect()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0F);
            m_selectObj.gameObject.SetActive(true);
            int lureCnt = _inventoryVm.GetLureAmount(m_lureIndex);
            if (lureCnt > 0 && m_useObj.activeInHierarchy == false)
            {
                m_useBtn.SetActive(true);
            }
            else
            {
                m_useBtn.SetActive(false);
            }
            // Sends the lock flag stored by Set_info along with the index and both callbacks.
            m_tackleBox_ui.LureItemClickEvent(m_lureIndex, m_IsLock, CallBackPrevItemClose, CallBackRefresh);
            
            // Cleanup order here: remove the entry from the view model, hide the badge, refresh
            // the list mark, then save local data.
            if (_RedMark.activeInHierarchy)
            {
                _inventoryVm.TryRemoveRedMarkNotificationIcon(RedMarkNotification.Taklebox, m_lureIndex);
                SetRedMarkNotificationIcon(false);
                m_tackleBox_ui.SetLureListRedMark();
                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            }
        }
        //FirstItem 은 클릭 이벤트를 보내지 않음.
        public void FirstLureItemSelect()
        {
            // Silent variant of ButtonLureItemSelect: no tap sound, and the badge is left as it
            // is.
            m_selectObj.gameObject.SetActive(true);
            int lureCnt = _inventoryVm.GetLureAmount(m_lureIndex);
            if (lureCnt > 0 && m_useObj.activeInHierarchy == false)
            {
                m_useBtn.SetActive(true);
            }
            else
            {
                m_useBtn.SetActive(false);
            }
            m_tackleBox_ui.LureItemClickEvent(m_lureIndex, m_IsLock, CallBackPrevItemClose, CallBackRefresh);
        }

        public void ButtonUseLure()
        {
            m_useBtn.SetActive(false);

            // Shared with the line slot's use button; neither a lure index nor the lock flag is
            // passed.
            m_tackleBox_ui.ButtonUsingLureLineItem();
        }

        public void CallBackPrevItemClose()
        {
            m_selectObj.SetActive(false);
            m_useBtn.SetActive(false);
        }

        private void CallBackRefresh()
        {
            var count = _inventoryVm.GetLureAmount(m_lureIndex);
            m_lureCnt.text = count > 0 ? count.ToString() : string.Empty;
        }

        public void SetRedMarkNotificationIcon(bool active)
        {
            _RedMark.SetActive(active);
        }
    }
}
