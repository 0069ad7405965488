/*
 * Shows the equipped lure, the line and three capsule slots in a panel that slides in and out
 * during play, and opens the tackle box UI when a slot is tapped. OnEnable subscribes
 * OnSubscribeItem to inventory changes and OnDisable removes it, so thumbnails and counts refresh
 * only while the panel is enabled. Show resets slot visibility and runs the same refresh once. The
 * slide runs through DOTween animations with the ids SlideIn and SlideOut. _isToggle holds the
 * requested state, and completion callbacks raise _isCompleteSlideAnimation so that
 * WaitForPlaySlideAnimation can yield until a slide ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BaseFrame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class InGame_ItemEquipSlotViewController : ViewController
    {
        /// <summary>
        /// Widgets for one slot, assigned in the inspector. For capsule slots, Icon is enabled only
        /// when nothing is worn, in which case ItemObject is hidden.
        /// </summary>
        [Serializable]
        private class ItemSlot
        {
            public GameObject ItemObject;
            public RawImage ThumbnailImage;
            public Text AmountText;
            public Button ItemButton;
            public Image Icon;
        }
        
        [SerializeField] private DOTweenAnimation _slideTween;
        [SerializeField] private Button _slideButton;
        
        [SerializeField] private ItemSlot _lureSlot;
        [SerializeField] private ItemSlot _lineSlot;
        [SerializeField] private ItemSlot _capsule1Slot;
        [SerializeField] private ItemSlot _capsule2Slot;
        [SerializeField] private ItemSlot _capsule3Slot;
        
        /// <summary>
        /// True means the panel was last asked to slide in.
        /// </summary>
        private bool _isToggle = false;
        /// <summary>
        /// Cleared before a waited slide and set again by any completion callback registered in
        /// Start.
        /// </summary>
        private bool _isCompleteSlideAnimation = false;
        
        /// <summary>
        /// Invoked after the slide button toggles the panel. It goes through CallSafe, so it may be
        /// left unset.
        /// </summary>
        public Action onClickSlidePost;
        
        private InventoryViewModel _inventoryVm;
        
        private void OnEnable()
        {
            // Resolved on every enable. OnDisable unsubscribes from this same instance.
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _inventoryVm.SubscribeChangeItem(OnSubscribeItem);
        }

        private void OnDisable()
        {
            _inventoryVm.UnsubscribeChangeItem(OnSubscribeItem);
        }

        void Start()
        {
            _slideButton.onClick.AddListener(ButtonSlide);

            _lureSlot.ItemButton.onClick.AddListener(ButtonLure);
            _lineSlot.ItemButton.onClick.AddListener(ButtonLine);
            _capsule1Slot.ItemButton.onClick.AddListener(ButtonCapsule1);
            _capsule2Slot.ItemButton.onClick.AddListener(ButtonCapsule2);
            _capsule3Slot.ItemButton.onClick.AddListener(ButtonCapsule3);
            
            // Completion is hooked on every DOTweenAnimation on that GameObject, so the flag is
            // set whether SlideIn or SlideOut finishes.
            var slides = _slideTween.GetComponents<DOTweenAnimation>();
            foreach(var item in slides)
                item.AddOnComplete(() =>
                {
                    _isCompleteSlideAnimation = true;
                });
        }

        public override void Show()
        {
            // All slots are reactivated first; OnSubscribeItem then hides capsule slots that
            // have nothing worn.
            _lureSlot.ItemObject.SetActive(true);
            _lureSlot.Icon.enabled = false;
            _lineSlot.ItemObject.SetActive(true);
            _lineSlot.Icon.enabled = false;
            _capsule1Slot.ItemObject.SetActive(true);
            _capsule2Slot.ItemObject.SetActive(true);
            _capsule3Slot.ItemObject.SetActive(true);

            // Runs after the reactivation above, so a capsule slot with nothing worn ends up
            // hidden with its icon shown.
            OnSubscribeItem();

            base.Show();
        }
        
        /// <summary>
        /// Returns early when the state already matches, so a repeated call does not restart the
        /// tween. Unlike WaitForPlaySlideAnimation, it leaves the completion flag untouched.
        /// </summary>
        public void Open(bool isToggle)
        {
            if (_isToggle == isToggle) return;

            _isToggle = isToggle;
            _slideTween.DORestartById(isToggle ? "SlideIn" : "SlideOut");
        }

        public Coroutine WaitForPlaySlideAnimation(bool isOpen)
        {
            // Returns null when no slide is needed. A caller yielding that null inside a coroutine
            // resumes after one frame.
            if (isOpen == _isToggle) return null;

            _isToggle = isOpen;
            // Cleared before the restart so that a flag left over from an earlier slide cannot end
            // the wait at once.
            _isCompleteSlideAnimation = false;
            _slideTween.DORestartById(isOpen ? "SlideIn" : "SlideOut");
            return StartCoroutine(WaitForSlideAnimationComplete());
        }

        IEnumerator WaitForSlideAnimationComplete()
        {
            // WaitUntil checks the flag once per frame until a completion callback sets it.
            yield return new WaitUntil(() =>
            {
                return _isCompleteSlideAnimation == true;
            });
        }

        void ButtonSlide()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Tap");
            Open(!_isToggle);
            onClickSlidePost.CallSafe();
        }
        
        void ButtonLure()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Tap");

            // Integer division takes the category from the worn lure id, and multiplying back
            // gives that category's base id. For example, 20345 gives 2, which is cast to the URI
            // enum, and 20000 is passed as the parameter.
            var lure = _inventoryVm.GetUseLure();
            var lureType = lure / 10000;
            var tackleBoxUri = (TackleBox_Ui.URI)lureType;
            lureType *= 10000;
            UiNavigation.PushGameUi(BF_Enum.eGameUi.TackleBox_Ui,
                tackleBoxUri.ToString(),
                new List<object> { lureType });
            // After pushing the tackle box, the base info menu is closed. Every slot button does
            // the same.
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.BaseInfoUiMenuClose();
        }

        void ButtonLine()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Tap");

            // The line slot opens the Line page with no extra parameter.
            UiNavigation.PushGameUi(BF_Enum.eGameUi.TackleBox_Ui, TackleBox_Ui.URI.Line.ToString());
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.BaseInfoUiMenuClose();
        }

        /// <summary>
        /// All three capsule buttons open the same Capsule page, and which slot was tapped is not
        /// passed on.
        /// </summary>
        void ButtonCapsule1()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Tap");

            UiNavigation.PushGameUi(BF_Enum.eGameUi.TackleBox_Ui, TackleBox_Ui.URI.Capsule.ToString());
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.BaseInfoUiMenuClose();
        }

        void ButtonCapsule2()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Tap");

            UiNavigation.PushGameUi(BF_Enum.eGameUi.TackleBox_Ui, TackleBox_Ui.URI.Capsule.ToString());
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.BaseInfoUiMenuClose();
        }

        void ButtonCapsule3()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Tap");

            UiNavigation.PushGameUi(BF_Enum.eGameUi.TackleBox_Ui, TackleBox_Ui.URI.Capsule.ToString());
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.BaseInfoUiMenuClose();
        }

        private void OnSubscribeItem()
        {
            // Each thumbnail path ends with the worn item id. If no resource matches,
            // Resources.Load returns null, so the texture becomes null.
            _lureSlot.ThumbnailImage.texture = Resources.Load($"Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{_inventoryVm.GetUseLure()}") as Texture;
            _lineSlot.ThumbnailImage.texture = Resources.Load($"Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_line_thum{_inventoryVm.GetUseLine()}") as Texture;

            // The counts come from the inventory with the argument -1 and are shown as "x"
            // followed by the number.
            _lineSlot.AmountText.text = string.Format("x{0}", _inventoryVm.GetLineAmount(-1));
            _lureSlot.AmountText.text = string.Format("x{0}", _inventoryVm.GetLureAmount(-1));
            
            // Slot 3 shows the experience capsule, slot 1 the attack capsule and slot 2 the speed
            // capsule. When the lookup for the worn id returns null, the slot is hidden and its
            // empty icon is enabled.
            if (_inventoryVm.GetItemExpCapsule(_inventoryVm.GetWearExpCapsule()) != null)
            {
                _capsule3Slot.ItemObject.SetActive(true);
                _capsule3Slot.Icon.enabled = false;
                _capsule3Slot.ThumbnailImage.texture = Resources.Load($"Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{_inventoryVm.GetWearExpCapsule()}") as Texture2D;
                // The worn id is looked up a second time here to read the stack count.
                _capsule3Slot.AmountText.text = string.Format("x{0}", _inventoryVm.GetItemExpCapsule(_inventoryVm.GetWearExpCapsule()).itemCount);
            }
            else
            {
                _capsule3Slot.ItemObject.SetActive(false);
                _capsule3Slot.Icon.enabled = true;
            }

            if (_inventoryVm.GetItemAttackCapsule(_inventoryVm.GetWearAttackCapsule()) != null)
            {
                _capsule1Slot.ItemObject.SetActive(true);
                _capsule1Slot.Icon.enabled = false;
                _capsule1Slot.ThumbnailImage.texture = Resources.Load($"Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{_inventoryVm.GetWearAttackCapsule()}") as Texture2D;
                _capsule1Slot.AmountText.text = string.Format("x{0}", _inventoryVm.GetItemAttackCapsule(_inventoryVm.GetWearAttackCapsule()).itemCount);
            }
            else
            {
                _capsule1Slot.ItemObject.SetActive(false);
                _capsule1Slot.Icon.enabled = true;
            }

            if (_inventoryVm.GetItemSpeedCapsule(_inventoryVm.GetWearSpeedCapsule()) != null)
            {
                _capsule2Slot.ItemObject.SetActive(true);
                _capsule2Slot.Icon.enabled = false;
                _capsule2Slot.ThumbnailImage.texture = Resources.Load($"Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{_inventoryVm.GetWearSpeedCapsule()}") as Texture2D;
                _capsule2Slot.AmountText.text = string.Format("x{0}", _inventoryVm.GetItemSpeedCapsule(_inventoryVm.GetWearSpeedCapsule()).itemCount);
            }
            else
            {
                _capsule2Slot.ItemObject.SetActive(false);
                _capsule2Slot.Icon.enabled = true;
            }
        }
    }
}
