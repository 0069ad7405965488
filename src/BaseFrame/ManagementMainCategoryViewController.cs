/*
 * Drives the row of main category buttons in the management screen. SetMainCategoryObj(true)
 * activates the object, resets every button tint, sets each red mark from the inventory view model
 * and restarts each button's tween. A tap on a button highlights it and passes its index, cast to
 * MainCategoryType, to NotifyMiddleCategorySet. The view models come from BF_App.Ioc in Awake,
 * which Unity runs during the first SetActive(true), so they exist before the refresh calls.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    public class ManagementMainCategoryViewController : MonoBehaviour
    {
        /// <summary>
        /// One button's parts; position i in the array is the index a tap passes to
        /// ButtonMainCaterory and the MainCategoryType it maps to.
        /// </summary>
        [System.Serializable]
        public class MainCategoryComponets
        {
            public DG.Tweening.DOTweenAnimation animation;
            public Image image;
            public GameObject redMark;
        }

        [SerializeField] MainCategoryComponets[] _mainCateroryComponets = default;

        private SYSAFEN.PlayerViewModel _playerVm;
        private SYSAFEN.InventoryViewModel _inventoryVm;

        /// <summary>
        /// Index of the highlighted button; it starts at 0, so the first tap on another button
        /// repaints button 0 in the normal tint.
        /// </summary>
        private int _currentMainCategoryIndex = default;

        /// <summary>
        /// Both delegates are called directly in ButtonMainCaterory, so they must be assigned
        /// before the first tap.
        /// </summary>
        public System.Func<bool> IsActiveMiddleAni;
        public System.Action<MainCategoryType> NotifyMiddleCategorySet;

        public void SetMainCategoryObj(bool active)
        {
            this.gameObject.SetActive(active);
            if (active)
            {
                Init_MainCategoryImage_List();
                SetMainCategoryRedMark();
                PlayDoTweenAny();
            }
        }

        void Awake()
        {
            _playerVm = BF_App.Ioc.GetInstance<SYSAFEN.PlayerViewModel>();
            _inventoryVm = BF_App.Ioc.GetInstance<SYSAFEN.InventoryViewModel>();
        }

        void PlayDoTweenAny()
        {
            for (int i = 0; i < _mainCateroryComponets.Length; i++)
            {
                // Scale is reset to one so each restart begins from full size.
                _mainCateroryComponets[i].animation.gameObject.transform.localScale = Vector3.one;
                _mainCateroryComponets[i].animation.DORestart();
            }
        }

        void Init_MainCategoryImage_List()
        {
            for (int i = 0; i < _mainCateroryComponets.Length; i++)
            {
                _mainCateroryComponets[i].image.color = new Color(8 / 255.0f, 35 / 255.0f, 74 / 255.0f);
            }
        }

        public void ButtonMainCaterory(int index)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");

            // Taps are ignored while IsActiveMiddleAni reports true, so the highlight and the
            // middle panel are never changed mid-animation.
            if (IsActiveMiddleAni() == false)
            {
                // 이전 녀셕 원래대로 되돌려 놔야함 
                if (index != _currentMainCategoryIndex)
                {
                    _mainCateroryComponets[_currentMainCategoryIndex].image.color = new Color(8 / 255.0f, 35 / 255.0f, 74 / 255.0f);
                }

                _currentMainCategoryIndex = index;
                _mainCateroryComponets[_currentMainCategoryIndex].image.color = new Color(1.0f, 132 / 255.0f, 0.0f);
                NotifyMiddleCategorySet((MainCategoryType)_currentMainCategoryIndex);
            }
        }

        public void SetMainCategoryRedMark()
        {
            // The array is read by button position, so it needs at least as many entries as
            // _mainCateroryComponets.
            bool[] array = _inventoryVm.IsManagementSponsorRedMarkNotificationIcon();
            for (int i = 0; i < _mainCateroryComponets.Length; i++)
            {
                _mainCateroryComponets[i].redMark.SetActive(array[i]);
            }
        }
    }
}
