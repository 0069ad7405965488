/*
 * Shows one sponsor item in the management list and toggles whether it is worn. The middle
 * controller instantiates it and calls SetInfo, which loads the thumbnail for the type and index,
 * shows the count or an infinity icon, and sets the worn marker and red mark from the inventory
 * view model. A tap on SetSwapUseOnoff flips the marker, reports the change to middleVc and, the
 * first time after a red mark is shown, clears that mark and has the main and middle red marks
 * refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;   // NonSerialized

namespace BaseFrame
{
    public class ManagementSponsorItemViewController : MonoBehaviour
    {
        [SerializeField] GameObject _useObj = default;
        [SerializeField] Image _image = default;
        [SerializeField] Text _cntText = default;
        [SerializeField] GameObject _infinityIcon = default;
        [SerializeField] GameObject _redMark = default;
        /// <summary>
        /// Middle controller that receives use events and red mark refreshes; set in the prefab,
        /// not by SetInfo.
        /// </summary>
        [SerializeField] ManagementMiddleCategoryViewController middleVc;

        /// <summary>
        /// Read by the middle controller to tell a second tap on the worn item from a tap on
        /// another.
        /// </summary>
        [NonSerialized] public int _sponsorIndex = default;  // 스폰서 고유 인덱스 
        [NonSerialized] public BF_Enum.eSponsorType _sponsorType = default;

        SYSAFEN.InventoryViewModel _inventoryVm;

        System.Action _mainCategoryRedMarkCallback = default;

        private void Awake()
        {
            _inventoryVm = BF_App.Ioc.GetInstance<SYSAFEN.InventoryViewModel>();
        }

        /// <summary>
        /// The callback is kept for the red mark clearing in SetSwapUseOnoff.
        /// </summary>
        public void SetInfo(BF_Enum.eSponsorType type, int index, int cnt, System.Action callback, bool isWear)
        {
            _mainCategoryRedMarkCallback = callback;
            _sponsorType = type;
            _sponsorIndex = index;

            switch (type)
            {
                case BF_Enum.eSponsorType.Cap:
                    // Thumbnail paths end in the sponsor index, for example Cap index 3 loads
                    // SYSAFEN_sponsor_cap_thum3 from the Sponsor_cap folder; a type outside the
                    // switch keeps the previous sprite.
                    _image.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", _sponsorIndex) );
                    break;

                case BF_Enum.eSponsorType.Sunglasses:
                    _image.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", _sponsorIndex) );
                    break;

                case BF_Enum.eSponsorType.TShirtFront:
                    _image.sprite = Resources.Load<Sprite>(string.Format( "Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}",_sponsorIndex));
                    break;

                case BF_Enum.eSponsorType.TShirtBack:
                    _image.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", _sponsorIndex));
                    break;

                case BF_Enum.eSponsorType.Arm:
                    _image.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}",_sponsorIndex));
                    break;

                case BF_Enum.eSponsorType.PantsFront:
                    _image.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", _sponsorIndex));
                    break;

                case BF_Enum.eSponsorType.PantsBack:
                    _image.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", _sponsorIndex));
                    break;

                case BF_Enum.eSponsorType.Boat:
                    _image.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", _sponsorIndex));
                    break;

                case BF_Enum.eSponsorType.Uniform:
                    _image.sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_uniform/SYSAFEN_sponsor_uniform_thum{0}", _sponsorIndex));
                    break;
            }

            // A count of -1 shows the infinity icon instead of a number.
            if (cnt == -1)
            {
                _infinityIcon.SetActive(true);
                _cntText.text = string.Empty;
            }
            else
            {
                _infinityIcon.SetActive(false);
                _cntText.text = cnt.ToString();
            }

            // The worn marker is taken from the inventory here, not from the isWear argument.
            if (_inventoryVm.GetUseSponsorItemIndex(type) == _sponsorIndex)
            {
                SetUseOn();
            }
            else
            {
                SetUseOff();
            }

            bool isRedmark = _inventoryVm.IsVisibleRedMarkNotificationIcon(SYSAFEN.RedMarkNotification.Management, _sponsorIndex);
            _redMark.SetActive(isRedmark);
        }

        public void SetUseOn()
        {
            _useObj.SetActive(true);
        }

        public void SetUseOff()
        {
            _useObj.SetActive(false);
        }

        public void SetSwapUseOnoff()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_Management");

            // The marker flips before the middle controller is told, so it shows the new state
            // even when the controller clears another item's marker.
            _useObj.SetActive(!_useObj.activeInHierarchy);
            middleVc.SponsorItemUseEvent(_sponsorIndex, _sponsorType, GetComponent<ManagementSponsorItemViewController>());

            // The notification is removed before the main callback and the middle refresh run, so
            // both recount without this item.
            if(_redMark.activeInHierarchy)
            {
                _redMark.SetActive(false);
                _inventoryVm.TryRemoveRedMarkNotificationIcon(SYSAFEN.RedMarkNotification.Management, _sponsorIndex);
                _mainCategoryRedMarkCallback.CallSafe();
                middleVc.MiddleCategortyRedmarkRefresh(middleVc._currentMainCategoryType);
                //리프레쉬 메인카테고리 레드마크
            }
        }
    }
}
