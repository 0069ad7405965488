using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    /// <summary>
    /// Help popup ("Questionmark_Ui"), opened by UiNavigation.PushContentPopup with the name of a
    /// QuestionMark_Contents member as uri: the child page of that name is shown and the other
    /// pages are hidden; the page's Text shows Popup_QuestionMark_&lt;member&gt;. The close button (or back)
    /// hides it, which returns it to the pool.
    /// </summary>
    public class QuestuonMark_Ui : ViewController
    {
        public enum QuestionMark_Contents
        {
            Worldmap,
            RewardBox1,
            RewardBox2,
            LicenseQuest,
            RepeatQuest,
            ScenarioQuest,
            Tournament,
            Lure1,
            Lure2,
            Recommend,
            LineLength,
            Capsule1,
            Capsule2,
            Rod,
            Reel,
            Archive1,
            Archive2,
            Archive3,
            Failed,
            Package1,
            Package2,
            Sponsor1,
            Sponsor2,
            Sponsor3,
            Sponsor4,
            Sponsor5,
            Sponsor6,
            Sponsor7,
            Sponsor8,
            Management1,
            Management2,
            Management3,
            Management4,
            Management8,
        }

        [SerializeField] private Button _closeButton;
        [SerializeField] private Transform _pageRoot;

        /// <summary>The content shown, when the uri named one.</summary>
        public QuestionMark_Contents? Contents { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            _closeButton.onClick.AddListener(OnClickClose);
        }

        public override void OpenUri(string uri, List<object> parameters)
        {
            base.OpenUri(uri, parameters);

            QuestionMark_Contents contents;
            Contents = Enum.TryParse(uri, out contents) ? contents : (QuestionMark_Contents?)null;

            Transform root = _pageRoot != null ? _pageRoot : transform;
            Transform page = null;
            foreach (Transform child in root)
            {
                bool isPage = Enum.IsDefined(typeof(QuestionMark_Contents), child.name);
                if (!isPage)
                    continue;
                bool match = child.name == uri;
                child.gameObject.SetActive(match);
                if (match)
                    page = child;
            }
            if (page == null)
                Debug.LogWarningFormat("[QuestuonMark_Ui] No page {0}", uri);
            else
                page.GetComponentInChildren<Text>(true).text = BF_Localization.Instance.GetTextPopup("Popup_QuestionMark_" + uri);
        }

        private void OnClickClose()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            Hide();
        }
    }
}
