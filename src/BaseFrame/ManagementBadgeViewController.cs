/*
 * Displays one management badge. SetInfo wires the click, stores the index, fetches the inventory
 * view model and loads the sprite from Resources. A click plays a sound and passes the index to
 * the info view. If the red mark is showing, the click also hides it, clears the matching
 * notification in the inventory model, and asks the info view to refresh the player red mark.
 */
using UnityEngine;
using UnityEngine.UI;
using SYSAFEN;

namespace BaseFrame
{
    public class ManagementBadgeViewController : MonoBehaviour
    {
        [SerializeField] private ManagementInfoViewController _infoVc;
        [SerializeField] private Image _image;
        [SerializeField] private GameObject _redMark;
        [SerializeField] private Button _btn;
        [System.NonSerialized]
        public int _badgeIndex;

        private InventoryViewModel inventoryVm;

        public void SetInfo(int index, string path)
        {
            _btn.onClick.AddListener(ButtonBadgeItemSelect);
            _badgeIndex = index;
            // SetInfo must run before a click, because the click handler uses inventoryVm whenever
            // the red mark is visible.
            inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _image.sprite = Resources.Load<Sprite>(path);
        }

        public void ButtonBadgeItemSelect()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
            _infoVc.BadgeItemClickEvent(_badgeIndex);
            if (_redMark.activeInHierarchy == true)
            {
                SetRedMarkNotificationIcon(false);
                inventoryVm.TryRemoveRedMarkNotificationIcon(RedMarkNotification.Management, _badgeIndex);
                _infoVc.SetPlayerInfoRedMark();               
            }
        }

        public void SetRedMarkNotificationIcon(bool active)
        {
            _redMark.SetActive(active);
        }
    }
}
