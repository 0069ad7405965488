/*
 * Shows one capsule slot in the tackle box panel. Set_info stores the index, loads the thumbnail
 * and writes the owned count, choosing the attack, speed or exp capsule getter by the index range
 * (500–599, 600–699 or 700–799). Selecting the slot lights its highlight and decides whether the
 * enable/disable button pair shows, from the owned count and the in-use marker. It then passes the
 * index and two callbacks to TackleBox_Ui, which can later clear this slot's selection or redraw
 * its count. Set_info must run before any other call, since it fills the view model reference and
 * the index that they read.
 */
using UnityEngine;
using UnityEngine.UI;
using SYSAFEN;
using DG.Tweening;

namespace BaseFrame
{
    public class TackleBox_CapsuleItem : MonoBehaviour
    {
        /// <summary>
        /// Owning panel, set in the scene; every selection and every button press calls into it
        /// without a null check.
        /// </summary>
        public TackleBox_Ui m_TackleBox_ui;
        /// <summary>
        /// Highlight shown on selection and hidden again by CallBackPrevItemClose.
        /// </summary>
        public GameObject m_selectObj;
        /// <summary>
        /// In-use marker. The button logic reads it through activeInHierarchy, so it also counts as
        /// off while any parent object is inactive.
        /// </summary>
        public GameObject m_useObj;
        public Text m_capsuleCnt;
        /// <summary>
        /// Container for the enable/disable pair; hiding it hides both buttons whatever their own
        /// state.
        /// </summary>
        public GameObject m_btnObj;
        public GameObject m_enableBtn;
        public GameObject m_disableBtn;

        /// <summary>
        /// Per-slot new-item badge. Whether it is visible decides if selecting the slot clears the
        /// notification and saves.
        /// </summary>
        [SerializeField] private GameObject _redMark; 
      
        /// <summary>
        /// Set only by Set_info. An index outside 500–799 matches none of the range checks, so the
        /// count text and the buttons are left as they were.
        /// </summary>
        private int m_capsuleIndex;
        private InventoryViewModel _inventoryVm;

        public void Set_info(int _index)
        {
            // Resolved from the container on each Set_info call. The other methods read this
            // field, so Set_info must come first.
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();

            m_capsuleIndex = _index;

            // The thumbnail path is built from the raw index, so index 512 loads
            // ".../Capsule/SYSAFEN_item_capsule_thum512". If no such resource exists, the texture is
            // set to null.
            GetComponentInChildren<RawImage>().texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", m_capsuleIndex)) as Texture2D;

            //1캡슐 인덱스
            if (m_capsuleIndex >= 500 && m_capsuleIndex < 600)
            {
                
                // A missing entry and a count of zero both leave the label blank. For example,
                // owning 3 shows "3" and owning 0 shows nothing.
                if (_inventoryVm.GetItemAttackCapsule(m_capsuleIndex) != null && _inventoryVm.GetItemAttackCapsule(m_capsuleIndex).itemCount != 0)
                {
                    m_capsuleCnt.text = _inventoryVm.GetItemAttackCapsule(m_capsuleIndex).itemCount.ToString();
                }
                else
                {
                    m_capsuleCnt.text = string.Empty;
                }
                   
            }

            //2캡슐 인덱스
            if (m_capsuleIndex >= 600 && m_capsuleIndex < 700)
            {
                if(_inventoryVm.GetItemSpeedCapsule(m_capsuleIndex) != null && _inventoryVm.GetItemSpeedCapsule(m_capsuleIndex).itemCount != 0)
                {
                    m_capsuleCnt.text = _inventoryVm.GetItemSpeedCapsule(m_capsuleIndex).itemCount.ToString();
                }
                else
                {
                    m_capsuleCnt.text = string.Empty;
                }
                 
            }

            //3캡슐 인덱스
            if (m_capsuleIndex >= 700 && m_capsuleIndex < 800)
            {
                if (_inventoryVm.GetItemExpCapsule(m_capsuleIndex) != null && _inventoryVm.GetItemExpCapsule(m_capsuleIndex).itemCount != 0)
                {
                    m_capsuleCnt.text = _inventoryVm.GetItemExpCapsule(m_capsuleIndex).itemCount.ToString();
                }
                else
                {
                    m_capsuleCnt.text = string.Empty;
                }
            }
         
        }

        /// <summary>
        /// Only toggles the marker. Button visibility is not recomputed until On_WearObj or a
        /// selection runs.
        /// </summary>
        public void On_UseObj()
        {
            m_useObj.gameObject.SetActive(true);
        }

        public void Off_UseObj()
        {
            m_useObj.gameObject.SetActive(false);
        }

        /// <summary>
        /// Derives the pair from the marker: in use shows disable and hides enable, otherwise the
        /// reverse. Unlike selection, it does not check the owned count.
        /// </summary>
        public void On_WearObj()
        {
            m_btnObj.SetActive(true);
            m_disableBtn.SetActive(m_useObj.activeInHierarchy);
            m_enableBtn.SetActive(!m_useObj.activeInHierarchy);
        }

        public void ButtonCapsuleItemSelect()
        {
            // The tap sound plays only here. FirstCapsuleItemSelect repeats the rest of the logic
            // silently.
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0.0F);
            m_selectObj.gameObject.SetActive(true);

            //1캡슐 인덱스
            if (m_capsuleIndex >= 500 && m_capsuleIndex < 600)
            {
                //null 예외 _index == 500
                if (_inventoryVm.GetItemAttackCapsule(m_capsuleIndex) != null && _inventoryVm.GetItemAttackCapsule(m_capsuleIndex).itemCount != 0)
                {
                    // The container appears only when the capsule is owned. Which button of the
                    // pair shows follows the in-use marker, as in On_WearObj.
                    if (m_useObj.activeInHierarchy)
                    {
                        m_btnObj.SetActive(true);
                        m_disableBtn.SetActive(true);
                        m_enableBtn.SetActive(false);
                    }
                    else
                    {
                        m_btnObj.SetActive(true);
                        m_enableBtn.SetActive(true);
                        m_disableBtn.SetActive(false);
                    }
                }
                else
                {
                    // For an unowned capsule the whole pair is hidden, so neither enable nor
                    // disable can be pressed.
                    m_btnObj.SetActive(false);
                }
            }

            //2캡슐 인덱스
            if (m_capsuleIndex >= 600 && m_capsuleIndex < 700)
            {
                //null 예외 _index == 600
                if (_inventoryVm.GetItemSpeedCapsule(m_capsuleIndex) != null && _inventoryVm.GetItemSpeedCapsule(m_capsuleIndex).itemCount != 0)
                {
                    if (m_useObj.activeInHierarchy)
                    {
                        m_btnObj.SetActive(true);
                        m_disableBtn.SetActive(true);
                        m_enableBtn.SetActive(false);
                    }
                    else
                    {
                        m_btnObj.SetActive(true);
                        m_enableBtn.SetActive(true);
                        m_disableBtn.SetActive(false);
                    }
                }
                else
                {
                    m_btnObj.SetActive(false);
                }
            }

            //3캡슐 인덱스
            if (m_capsuleIndex >= 700 && m_capsuleIndex < 800)
            {
                if (_inventoryVm.GetItemExpCapsule(m_capsuleIndex) != null && _inventoryVm.GetItemExpCapsule(m_capsuleIndex).itemCount != 0)
                {
                    if (m_useObj.activeInHierarchy)
                    {
                        m_btnObj.SetActive(true);
                        m_disableBtn.SetActive(true);
                        m_enableBtn.SetActive(false);
                    }
                    else
                    {
                        m_btnObj.SetActive(true);
                        m_enableBtn.SetActive(true);
                        m_disableBtn.SetActive(false);
                    }
                }
                else
                {
                    m_btnObj.SetActive(false);
                }
            }

            // Hands the panel this index and two callbacks: one clears this slot's highlight and
            // buttons, the other redraws its count.
            m_TackleBox_ui.CapsuleItemClickEvent(m_capsuleIndex, CallBackPrevItemClose, CallBackRefresh);
            
            // Cleanup runs only while the badge is visible, so later selections of the same slot
            // skip both the removal and the local save.
            if (_redMark.activeInHierarchy)
            {
                _inventoryVm.TryRemoveRedMarkNotificationIcon(RedMarkNotification.Taklebox, m_capsuleIndex);
                SetRedMarkNotificationIcon(false);
                m_TackleBox_ui.SetCapsuleListRedMark();
                // Saved last, after the view model entry, the badge and the list-level mark have
                // all been updated.
                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            }
        }

        //FirstItem 은 클릭 이벤트를 보내지 않음.
        public void FirstCapsuleItemSelect()
        {
            // Same button logic as ButtonCapsuleItemSelect, but without the tap sound and without
            // touching the badge or saving.
            m_selectObj.gameObject.SetActive(true);

            //1캡슐 인덱스
            if (m_capsuleIndex >= 500 && m_capsuleIndex < 600)
            {
                //null 예외 _index == 500
                if (_inventoryVm.GetItemAttackCapsule(m_capsuleIndex) != null && _inventoryVm.GetItemAttackCapsule(m_capsuleIndex).itemCount != 0)
                {
                    if (m_useObj.activeInHierarchy)
                    {
                        m_btnObj.SetActive(true);
                        m_disableBtn.SetActive(true);
                        m_enableBtn.SetActive(false);
                    }
                    else
                    {
                        m_btnObj.SetActive(true);
                        m_enableBtn.SetActive(true);
                        m_disableBtn.SetActive(false);
                    }
                }
                else
                {
                    m_btnObj.SetActive(false);
                }
            }

            //2캡슐 인덱스
            if (m_capsuleIndex >= 600 && m_capsuleIndex < 700)
            {
                //null 예외 _index == 600
                if (_inventoryVm.GetItemSpeedCapsule(m_capsuleIndex) != null && _inventoryVm.GetItemSpeedCapsule(m_capsuleIndex).itemCount != 0)
                {
                    if (m_useObj.activeInHierarchy)
                    {
                        m_btnObj.SetActive(true);
                        m_disableBtn.SetActive(true);
                        m_enableBtn.SetActive(false);
                    }
                    else
                    {
                        m_btnObj.SetActive(true);
                        m_enableBtn.SetActive(true);
                        m_disableBtn.SetActive(false);
                    }
                }
                else
                {
                    m_btnObj.SetActive(false);
                }
            }

            //3캡슐 인덱스
            if (m_capsuleIndex >= 700 && m_capsuleIndex < 800)
            {
                if (_inventoryVm.GetItemExpCapsule(m_capsuleIndex) != null && _inventoryVm.GetItemExpCapsule(m_capsuleIndex).itemCount != 0)
                {
                    if (m_useObj.activeInHierarchy)
                    {
                        m_btnObj.SetActive(true);
                        m_disableBtn.SetActive(true);
                        m_enableBtn.SetActive(false);
                    }
                    else
                    {
                        m_btnObj.SetActive(true);
                        m_enableBtn.SetActive(true);
                        m_disableBtn.SetActive(false);
                    }
                }
                else
                {
                    m_btnObj.SetActive(false);
                }
            }

            // Still registers with the panel, so the panel's callbacks can clear or refresh this
            // slot later.
            m_TackleBox_ui.CapsuleItemClickEvent(m_capsuleIndex, CallBackPrevItemClose, CallBackRefresh);
        }

        /// <summary>
        /// Invoked by the panel through the delegate passed at selection. It hides the highlight
        /// and the button container but leaves the in-use marker as it is.
        /// </summary>
        public void CallBackPrevItemClose()
        {
            m_selectObj.SetActive(false);
            m_btnObj.SetActive(false);
        }

        /// <summary>
        /// Flips the pair before the panel acts. No index is passed here; the only index this slot
        /// gives the panel is the one sent through CapsuleItemClickEvent.
        /// </summary>
        public void ButtonEnableCapsule()
        {
            m_enableBtn.SetActive(false);
            m_disableBtn.SetActive(true);
            m_TackleBox_ui.ButtonUsingCapsuleItem();
        }

        /// <summary>
        /// Mirror of ButtonEnableCapsule that switches the capsule off.
        /// </summary>
        public void ButtonDisableCapsue()
        {
            m_disableBtn.SetActive(false);
            m_enableBtn.SetActive(true);
            m_TackleBox_ui.ButtonUseDisableCapsuleItem();
        }

        /// <summary>
        /// Expects the view model to return an entry for the index. Unlike Set_info, a count of 0
        /// is written as "0" rather than left blank.
        /// </summary>
        private void CallBackRefresh()
        {
            //1캡슐 인덱스
            if (m_capsuleIndex >= 500 && m_capsuleIndex < 600)
            {
                m_capsuleCnt.text = _inventoryVm.GetItemAttackCapsule(m_capsuleIndex).itemCount.ToString();
            }

            //2캡슐 인덱스
            if (m_capsuleIndex >= 600 && m_capsuleIndex < 700)
            {
                m_capsuleCnt.text = _inventoryVm.GetItemSpeedCapsule(m_capsuleIndex).itemCount.ToString();
            }

            //3캡슐 인덱스
            if (m_capsuleIndex >= 700 && m_capsuleIndex < 800)
            {
                m_capsuleCnt.text = _inventoryVm.GetItemExpCapsule(m_capsuleIndex).itemCount.ToString();
            }
        }

        /// <summary>
        /// Public so outside code can set the badge; selection here only ever turns it off.
        /// </summary>
        public void SetRedMarkNotificationIcon(bool active)
        {
            _redMark.SetActive(active);
        }
    }
}
