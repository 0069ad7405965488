/*
 * Shows the previous tournament's result panel: title, explanation, mark icon, the player's own
 * rank line, and the last ranking list, which it supplies to the rank panel. Construct must run
 * before Show, since it stores the view model and links the rank panel. When the last result is
 * rewardable, the reward slots are filled by index. The claim button stays enabled only until the
 * reward is taken. Claiming opens an item reward popup whose confirm callback grants the reward
 * and locks the button. Hide is also wired to the close button and the back event; it clears the
 * slots and unregisters the back handler.
 */
using System;
using BaseFrame;
using GalaSoft.MvvmLight.Ioc;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace SYSAFEN
{
    public class TournamentLastResultViewController : ViewController, ITournamentRankViewDataSource
    {
        /// <summary>
        /// Serializable so each slot's root object, icon and amount text can be assigned in the
        /// Inspector.
        /// </summary>
        [Serializable]
        class RewardItemGroup
        {
            public GameObject Root;
            public RawImage Thumbnail;
            public Text Amount;
        }

        [SerializeField] private TournamentRankViewController _rankView;
        [SerializeField] private Text _title;
        [SerializeField] private Text _explain;
        [SerializeField] private Button _rewardButton;
        [SerializeField] private Button _closeButton;
        /// <summary>
        /// The five-element default is replaced by the serialized Inspector array; Show fills slot
        /// i with reward i, so the reward count must not exceed this array's length.
        /// </summary>
        [SerializeField] private RewardItemGroup[] _rewardItemGroupItems = new RewardItemGroup[5];
        [SerializeField] private GameObject _rewardCompleted;
        [SerializeField] private GameObject _rewardPanel;
        [SerializeField] private RawImage _markIcon;
        [SerializeField] private Text _rewardExplain;

        private TournamentViewModel _tournamentVm;

        void Start()
        {
            _rewardButton.onClick.AddListener(OnClickReward);
            // Closing calls Hide directly, so the button sound comes from Hide itself.
            _closeButton.onClick.AddListener(Hide);
        }

        /// <summary>
        /// Called by the owning view before Show, with the same view model that view uses.
        /// </summary>
        public void Construct(TournamentViewModel tournamentVm)
        {
            _tournamentVm = tournamentVm;
            _rankView.SetDataSource(this);
        }

        public override void Show()
        {
            base.Show();

            _title.text = _tournamentVm.GetLastTitle();
            _explain.text = _tournamentVm.GetLastExplain();
            _markIcon.texture = _tournamentVm.GetLastMarkIcon();
            // GetMyItem() can return null when the nickname is not in the list, and the rank text
            // is then left empty.
            var myItem = GetMyItem();
            _rewardExplain.text = myItem != null
                ? string.Format(BF_Singleton<BF_Localization>.Instance.GetTextStage("Stage_Tournament_Result_Rank_General"), myItem.Rank)
                : string.Empty;
            _rankView.Show();

            if (_tournamentVm.IsRewardable())
            {
                _rewardPanel.SetActive(true);
                // Already rewarded: the completed mark is shown and the button is disabled; not
                // yet: the mark is hidden and the button is clickable.
                _rewardCompleted.SetActive(_tournamentVm.IsRewarded());
                _rewardButton.interactable = !_tournamentVm.IsRewarded();

                var rewards = _tournamentVm.GetLastRewardItems();
                // Reward tuple fields: Item1 is the thumbnail texture and Item3 the amount; Item2,
                // the item ID, is used only when claiming.
                for (int i = 0; i < rewards.Length; i++)
                {
                    var reward = rewards[i];
                    SetRewardItem(i, reward.Item1, reward.Item3);
                }
            }
            else
            {
                _rewardPanel.SetActive(false);
            }

            // The back handler is Hide itself, and Hide unregisters that same delegate.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(Hide);
        }

        public override void Hide()
        {
            // The sound plays on every Hide, whether it comes from the close button, the back
            // event or another caller.
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            base.Hide();

            _rankView.Hide();
            // Every slot is switched off because Show activates only the slots it fills; otherwise
            // extra slots from an earlier result would stay visible.
            foreach (var rewardItemGroup in _rewardItemGroupItems)
            {
                rewardItemGroup.Root.SetActive(false);
            }

            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(Hide);
        }

        /// <summary>
        /// Activates slot index and writes its icon and amount text; for example, amount 150 shows
        /// as "150".
        /// </summary>
        private void SetRewardItem(int index, Texture thumbnail, int amount)
        {
            RewardItemGroup group= _rewardItemGroupItems[index];
            group.Root.SetActive(true);
            group.Thumbnail.texture = thumbnail;
            group.Amount.text = amount.ToString();
        }

        #region ITournamentRankViewDataSource

        public TournamentRankRecordItem GetItem(int index)
        {
            return _tournamentVm.GetLastRankRecordItems()[index];
        }

        public TournamentRankRecordItem GetMyItem()
        {
            var list = _tournamentVm.GetLastRankRecordItems();
            // With a null list the null-conditional returns null, the same as a nickname with no
            // match.
            return list?.Find(x => x.Name == _tournamentVm.GetNickName());
        }

        public int GetMyBadgeIndex()
        {
            PlayerViewModel playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            return SimpleIoc.Default.GetInstance<InventoryViewModel>().BadgeIndex.Value;
        }

        public int GetCount()
        {
            var list = _tournamentVm.GetLastRankRecordItems();
            // A null list counts as 0 rows.
            return list == null ? 0 : list.Count;
        }

        #endregion

        #region OnClick

        private void OnClickReward()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            // IDs (Item2) and amounts (Item3) are taken from the same array order, so the popup
            // pairs them index by index.
            var itemIds = _tournamentVm.GetLastRewardItems().Select(x => x.Item2).ToList();
            var amounts = _tournamentVm.GetLastRewardItems().Select(x => x.Item3).ToList();
            // Resolved now and captured by the callback, so the confirm step uses this instance.
            PlayerViewModel playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1,
                BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"),
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info"),
                itemIds, amounts,
                () =>
                {
                    // The reward is granted only on popup confirm; then the Tournament_Ui base
                    // info is refreshed and the panel is marked as claimed.
                    _tournamentVm.GetRewarded(playerVm);
                    BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.RefreshBaseInfo(BF_Enum.eGameUi.Tournament_Ui);
                    _rewardCompleted.SetActive(true);
                    _rewardButton.interactable = false;
                }, true);
        }
        #endregion
    }
}
