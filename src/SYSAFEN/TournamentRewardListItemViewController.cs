/*
 * Fills one reward row: the rank as an image for the top three or as text beyond that, the item
 * thumbnail and count, a money icon and amount, and the XP amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class TournamentRewardListItemViewController : MonoBehaviour
    {
        [SerializeField]
        private Text _rankText;
        [SerializeField] 
        private Image[] _rankImages = new Image[3];
        
        //아이템 이미지
        [SerializeField] 
        private Image _itemIcon;
        [SerializeField] 
        private Text _itemAmount;
        
        //돈 이미지
        [SerializeField] 
        private Image _moneyIcon;
        [SerializeField] 
        private Text _moneyAmount;
        
        //경험치 보상
        [SerializeField]
        private Text _xpAmount;

        public void SetItem(int rank, string rankStr, TournamentRewardItemDesc reward)
        {
            // Every rank visual is switched off first, so a reused row keeps no image or text from
            // its previous rank.
            _rankText.gameObject.SetActive(false);
            foreach (var image in _rankImages)
            {
                image.gameObject.SetActive(false);
            }
            
            // For example, rank 5 shows rankStr as text, and rank 2 enables _rankImages[1]. Ranks
            // 1 to 3 map onto the three images, so rank must be at least 1.
            if (rank > 3)
            {
                _rankText.gameObject.SetActive(true);
                _rankText.text = rankStr;
            }
            else
            {
                _rankImages[rank - 1].gameObject.SetActive(true);
            }

            // 로드 아이템 아이콘
            _itemIcon.sprite = ResourcesHelper.LoadRewardThumbnailItem(reward.ItemType, reward.ItemIndex);
            // An amount of 5 displays as "x5".
            _itemAmount.text = $"x{reward.ItemAmount}";

            // MoneyIndex 0 loads the gold thumbnail and -1 the diamond one. Any other value leaves
            // the sprite unchanged.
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
