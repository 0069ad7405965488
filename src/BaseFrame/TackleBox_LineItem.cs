/*
 * Shows one fishing line slot. Set_info stores the index, loads the thumbnail and writes the owned
 * amount. Selecting the slot lights its highlight and shows the use button only when some line is
 * owned and the in-use marker is off. It then registers the index with TackleBox_Ui, together with
 * callbacks that deselect the slot and redraw its count. Set_info must run first, since it fills
 * the view model that the other methods read.
 */
using UnityEngine;
using UnityEngine.UI;
using SYSAFEN;
using DG.Tweening;

namespace BaseFrame
{
    public class TackleBox_LineItem : MonoBehaviour
    {
        public TackleBox_Ui m_TackleBox_ui;
        public GameObject m_selectObj;
        public GameObject m_useObj;
        public Text m_lineCnt;
        public GameObject m_useBtn;

        [SerializeField] private GameObject _redMark; 
        
        private int m_lineIndex;
        private InventoryViewModel _inventoryVm;

        public void Set_info(int _index)
        {
            m_lineIndex = _index;

            GetComponentInChildren<RawImage>().texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum{0}", m_lineIndex)) as Texture2D;
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            var count = _inventoryVm.GetLineAmount(m_lineIndex);
            // Amounts of zero or less leave the label blank. For example, 0 shows nothing and 4
            // shows "4".
            m_lineCnt.text = count > 0 ? count.ToString() : string.Empty;
        }

        public void On_UseObj()
        {
            m_useObj.gameObject.SetActive(true);
        }

        public void Off_UseObj()
        {
            m_useObj.gameObject.SetActive(false);
        }

        public void On_WearObj()
        {
            // Checks only the in-use marker, not the owned amount, so the button can show for a
            // line whose amount is 0.
            m_useBtn.SetActive(!m_useObj.activeInHierarchy);
        }

        public void ButtonLineItemSelect()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0F);
            m_selectObj.gameObject.SetActive(true);
            int lineCnt = _inventoryVm.GetLineAmount(m_lineIndex);
            // Both conditions are needed: nothing owned, or the line already in use, hides the
            // button.
            if(lineCnt > 0 && m_useObj.activeInHierarchy == false)
            {
                m_useBtn.SetActive(true);
            }
            else
            {
                m_useBtn.SetActive(false);
            }
            m_TackleBox_ui.LineItemClickEvent(m_lineIndex, CallBackPrevItemClose, CallBackRefresh);
            
            // Here the badge is hidden before the notification is removed. The list mark is then
            // refreshed and local data saved, all only when the badge was showing.
            if (_redMark.activeInHierarchy)
            {
                SetRedMarkNotificationIcon(false);
                _inventoryVm.TryRemoveRedMarkNotificationIcon(RedMarkNotification.Taklebox, m_lineIndex);
                m_TackleBox_ui.SetLineListRedMark();
                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            }
        }
        
        //FirstItem 은 클릭이벤트를 보내지 않음.
        public void FirstLineItemSelect()
        {
            // Same as ButtonLineItemSelect, minus the tap sound and the badge cleanup.
            m_selectObj.gameObject.SetActive(true);
            int lineCnt = _inventoryVm.GetLineAmount(m_lineIndex);
            if (lineCnt > 0 && m_useObj.activeInHierarchy == false)
            {
                m_useBtn.SetActive(true);
            }
            else
            {
                m_useBtn.SetActive(false);
            }
            m_TackleBox_ui.LineItemClickEvent(m_lineIndex, CallBackPrevItemClose, CallBackRefresh);
        }

        public void ButtonUseLine()
        {
            m_useBtn.SetActive(false);
            // The same panel method as the lure slot's use button. No index is passed, so the
            // panel works from the last LineItemClickEvent it received.
            m_TackleBox_ui.ButtonUsingLureLineItem();
        }

        public void CallBackPrevItemClose()
        {
            m_selectObj.SetActive(false);
            m_useBtn.SetActive(false);
        }

        private void CallBackRefresh()
        {
            var count = _inventoryVm.GetLineAmount(m_lineIndex);
            m_lineCnt.text = count > 0 ? count.ToString() : string.Empty;
        }

        public void SetRedMarkNotificationIcon(bool active)
        {
            _redMark.SetActive(active);
        }
    }
}
