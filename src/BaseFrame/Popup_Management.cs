/*
 * Shows the management screen's detail popup in one of two modes chosen by Open's type. Myinfo
 * writes each source's owned sponsor pieces against that source's total, and any other type writes
 * the totals alone. Open stores the owner's callback and registers the back key. ButtonClose runs
 * from both the close button and the back key, unregisters, hides the popup and calls the stored
 * callback once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    /// <summary>
    /// Detail popup of the management screen: my info (owned sponsor pieces per source) or the
    /// sponsors (pieces per source out of all). Closing calls the owner back.
    /// </summary>
    public class Popup_Management : MonoBehaviour
    {
        [SerializeField] private Text _titleText;
        [SerializeField] private Text _world1Text;
        [SerializeField] private Text _world2Text;
        [SerializeField] private Text _world3Text;
        [SerializeField] private Text _world4Text;
        [SerializeField] private Text _rewardBoxText;
        [SerializeField] private Text _cashText;
        [SerializeField] private Text _rouletteText;
        [SerializeField] private Text _allText;
        [SerializeField] private Button _closeButton;

        private Action m_onClose;

        public ePopupManagementType Type { get; private set; }

        private void Awake()
        {
            // Added once here, so calling Open again and again never stacks extra listeners on the
            // button.
            _closeButton.onClick.AddListener(ButtonClose);
        }

        public void Open(ePopupManagementType type, SponsorInfoCount counts, Action onClose)
        {
            Type = type;
            m_onClose = onClose;
            gameObject.SetActive(true);
            // Registered on every Open and removed in ButtonClose, so the back key reaches
            // ButtonClose only while the popup is shown.
            UiNavigation.Instance.RegisterBackEvent(ButtonClose);

            if (type == ePopupManagementType.Myinfo)
            {
                _titleText.text = BF_Localization.Instance.GetTextCommon("Common_Title_MyInfo_L");
                // Owned pieces of each source out of the pieces that source has.
                _world1Text.text = Ratio(counts.haveWorld1LowerCnt, counts.World1SponLowerCnt);
                _world2Text.text = Ratio(counts.haveWorld2LowerCnt, counts.World2LowerSponCnt);
                _world3Text.text = Ratio(counts.haveWorld3LowerCnt, counts.World3LowerSponCnt);
                _world4Text.text = Ratio(counts.haveWorld4LowerCnt, counts.World4LowerSponCnt);
                _rewardBoxText.text = Ratio(counts.haveRewardLowerCnt, counts.RewardBoxLowerCnt);
                _cashText.text = Ratio(counts.haveCashLowerCnt, counts.CashLowerCnt);
                _rouletteText.text = Ratio(counts.haveRulletLowerCnt, counts.RulletteLowerCnt);
                // The total row divides by allCnt, so 12 owned of 40 reads "12/40".
                _allText.text = Ratio(counts.haveAllLowerCnt, counts.allCnt);
            }
            else
            {
                // Any type other than Myinfo lands here and shows only the totals, with no owned
                // counts.
                _titleText.text = BF_Localization.Instance.GetTextCommon("Common_Title_Sponsor_L");
                _world1Text.text = counts.World1SponLowerCnt.ToString();
                _world2Text.text = counts.World2LowerSponCnt.ToString();
                _world3Text.text = counts.World3LowerSponCnt.ToString();
                _world4Text.text = counts.World4LowerSponCnt.ToString();
                _rewardBoxText.text = counts.RewardBoxLowerCnt.ToString();
                _cashText.text = counts.CashLowerCnt.ToString();
                _rouletteText.text = counts.RulletteLowerCnt.ToString();
                _allText.text = counts.allCnt.ToString();
            }
        }

        /// <summary>
        /// Only formats the text and never divides, so a source with no pieces still reads "0/0"
        /// without error.
        /// </summary>
        private static string Ratio(int have, int all)
        {
            return string.Format("{0}/{1}", have, all);
        }

        public void ButtonClose()
        {
            // Unregistering before hiding keeps a later back key press from running ButtonClose on
            // a hidden popup.
            UiNavigation.Instance.UnregisterBackEvent(ButtonClose);
            gameObject.SetActive(false);
            // The callback is taken and cleared before it runs, so a second close never calls the
            // old owner again, and a callback that reopens the popup keeps its new callback.
            // CallSafe skips a null callback.
            var onClose = m_onClose;
            m_onClose = null;
            onClose.CallSafe();
        }
    }
}
