/*
 * Shows a modal notice and reports the player's choice back through callbacks. Open fills the
 * texts, picks the one- or two-button layout and registers the back handler. It also hides the
 * detail, icon and count parts, so SetDetail, SetIcon and SetCount must come after Open. Every
 * exit (OK, Yes, No or back) goes through Close. Close runs its teardown only once and completes
 * Closed before any callback runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    /// <summary>
    /// The plain popup behind BF_PopupManager's Open* calls: a title, a message, an optional
    /// detail line (price, reward list, item), an optional count selector and one (OK) or two
    /// (Yes / No) buttons. Pressing a button closes it and then calls back; the back key counts
    /// as No (two buttons) or OK (one button).
    /// </summary>
    public class Popup_Notice : MonoBehaviour
    {
        /// <summary>
        /// Dimming cover behind the popup; Open shows it only when blind is true and stretches it
        /// to the full screen.
        /// </summary>
        [SerializeField] private GameObject _blind;
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _messageText;
        [SerializeField] private Text _detailText;
        [SerializeField] private RawImage _icon;
        [SerializeField] private Button _okButton;
        [SerializeField] private Button _yesButton;
        [SerializeField] private Button _noButton;
        [SerializeField] private GameObject _countGroup;
        [SerializeField] private Text _countText;
        [SerializeField] private Button _plusButton;
        [SerializeField] private Button _minusButton;

        private Action m_onYes;
        private Action m_onNo;
        private Action<int> m_onCount;
        private bool m_twoButtons;
        /// <summary>
        /// Guards against a second close, for example back and a button pressed in the same frame;
        /// the later call finds it set and fires no callbacks.
        /// </summary>
        private bool m_closed;
        /// <summary>
        /// Selected amount, kept in 1..m_maxCount by the plus and minus buttons.
        /// </summary>
        private int m_count = 1;
        private int m_maxCount = 1;
        private readonly WaitForTask m_closedTask = new WaitForTask();

        public BF_Enum.ePopupType PopupType { get; private set; }
        public string Title { get { return _titleText.text; } }
        public string Message { get { return _messageText.text; } }
        public string Detail { get { return _detailText.text; } }
        public int Count { get { return m_count; } }

        /// <summary>Completes when the popup has closed.</summary>
        public WaitForTask Closed { get { return m_closedTask; } }

        private void Awake()
        {
            // OK and Yes share one handler, so a one-button popup reports through m_onYes and, if
            // SetCount ran, m_onCount.
            _okButton.onClick.AddListener(ButtonYes);
            _yesButton.onClick.AddListener(ButtonYes);
            _noButton.onClick.AddListener(ButtonNo);
            _plusButton.onClick.AddListener(ButtonPlus);
            _minusButton.onClick.AddListener(ButtonMinus);
        }

        public void Open(BF_Enum.ePopupType type, string title, string message, bool twoButtons, Action onYes, Action onNo, bool blind)
        {
            PopupType = type;
            m_twoButtons = twoButtons;
            m_onYes = onYes;
            m_onNo = onNo;

            _titleText.text = title;
            _messageText.text = message;
            _detailText.text = string.Empty;
            _detailText.gameObject.SetActive(false);
            _icon.gameObject.SetActive(false);
            _countGroup.SetActive(false);
            _blind.SetActive(blind);
            // Sizes the cover to the whole screen, whether or not it is shown.
            BF_UiManager.Instance.ExtendScreenFullSize(_blind);

            _okButton.gameObject.SetActive(!twoButtons);
            _yesButton.gameObject.SetActive(twoButtons);
            _noButton.gameObject.SetActive(twoButtons);

            // UiNavigation runs the latest handler of the top screen on back, so this popup
            // answers back before handlers registered earlier.
            UiNavigation.Instance.RegisterBackEvent(ProcessBackKey);
        }

        public void SetDetail(string detail)
        {
            _detailText.text = detail;
            _detailText.gameObject.SetActive(!string.IsNullOrEmpty(detail));
        }

        public void SetIcon(Texture texture)
        {
            _icon.texture = texture;
            _icon.gameObject.SetActive(texture != null);
        }

        /// <summary>Shows the count selector (1..maxCount); Yes hands the count to onCount.</summary>
        public void SetCount(int maxCount, Action<int> onCount)
        {
            m_onCount = onCount;
            // A maxCount of 0 or below becomes 1, so plus can never raise the count. With maxCount
            // 3, plus goes 1, 2, 3, 3.
            m_maxCount = Mathf.Max(1, maxCount);
            m_count = 1;
            _countGroup.SetActive(true);
            _countText.text = m_count.ToString();
        }

        public void ButtonPlus()
        {
            m_count = Mathf.Min(m_count + 1, m_maxCount);
            _countText.text = m_count.ToString();
        }

        public void ButtonMinus()
        {
            m_count = Mathf.Max(m_count - 1, 1);
            _countText.text = m_count.ToString();
        }

        public void ButtonYes()
        {
            // Closing comes first, so the callbacks run after the popup is torn down and Closed is
            // complete.
            if (!Close())
                return;
            m_onYes.CallSafe();
            // The count goes out after onYes; after pressing plus twice with maxCount 5, onCount
            // receives 3.
            m_onCount.CallSafe(m_count);
        }

        public void ButtonNo()
        {
            if (!Close())
                return;
            m_onNo.CallSafe();
        }

        public void ProcessBackKey()
        {
            if (m_twoButtons)
                ButtonNo();
            else
                ButtonYes();
        }

        /// <summary>Closes once; false when already closed.</summary>
        public bool Close()
        {
            if (m_closed)
                return false;
            m_closed = true;
            UiNavigation.Instance.UnregisterBackEvent(ProcessBackKey);
            // The manager is told before the object goes away; Destroy only takes effect at the
            // end of the frame, so the lines below still run.
            BF_PopupManager.Instance.OnNoticeClosed(this);
            gameObject.SetActive(false);
            Destroy(gameObject);
            // Coroutines yielding on Closed stop waiting at their next check.
            m_closedTask.Complete();
            return true;
        }
    }
}
