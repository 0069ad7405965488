/*
 * Fills one reward row. The rank appears as a medal image for ranks 1 to 3 and as the given text
 * otherwise. The row also shows the item thumbnail and amount, a gold or diamond icon with the
 * money amount, and the XP amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORNEREX
{
    public class TournamentRewardListItemViewController : MonoBehaviour
    {
        [SerializeField]
        private Text _rankText;

        [SerializeField]
        private Image _itemIcon;

        [SerializeField]
        private Text _itemAmount;

        [SerializeField]
        private Image _moneyIcon;

        [SerializeField]
        private Text _moneyAmount;

        [SerializeField]
        private Text _xpAmount;

        [SerializeField]
        private Image[] _rankImages = new Image[3];

        public void SetItem(int rank, string rankStr, TournamentRewardItemDesc reward)
        {
            // All rank visuals are hidden first so a reused pooled row does not keep the previous
            // rank's text or image.
            _rankText.gameObject.SetActive(false);
            foreach (var rankImage in _rankImages)
            {
                rankImage.gameObject.SetActive(false);
            }

            if (rank > 3)
            {
                _rankText.gameObject.SetActive(true);
                _rankText.text = rankStr;
            }
            else
            {
                // rank must be at least 1; e.g. rank 2 shows _rankImages[1].
                _rankImages[rank-1].gameObject.SetActive(true);
            }

            _itemIcon.sprite = ResourcesHelper.LoadThumbnailItem(reward.ItemType, reward.ItemIndex);
            // The amount gets an x prefix, e.g. 5 becomes "x5".
            _itemAmount.text = string.Format("x{0}", reward.ItemAmount);

            if (reward.MoneyIndex == 0)
            {
                _moneyIcon.sprite = ResourcesHelper.LoadThumbnailGold();
            }
            else if (reward.MoneyIndex == -1)
            {
                _moneyIcon.sprite = ResourcesHelper.LoadThumbnailDiamond();
            }
            _moneyAmount.text = reward.MoneyAmount.ToString();

            _xpAmount.text = reward.XpAmount.ToString();
        }
    }
}
