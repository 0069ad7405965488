/*
 * Drives one reward slot of the level-up event. SetLevelupEventRewardStep reads the slot's type,
 * item and amount from the reward tables, asks the event view model for the slot's state and
 * styles the slot to match. A click then either opens item info or, for a claimable slot, grants
 * the reward at once or after a rewarded ad. Claiming shows the reward popup, invalidates the
 * one-time key, notifies the event view model and raises onReceivedReward, which the parent view
 * uses to refresh the slots. SetLevelupEventRewardStep must run before any click, because the
 * click handler reads the tables and view models it stores.
 */
using BaseFrame;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class LevelUpEventRewardViewController : MonoBehaviour
    {
        [SerializeField] private Image _BgImg = default;
        [SerializeField] private Image _thumbnailImg = default;
        [SerializeField] private Text _amountText = default;
        [SerializeField] private GameObject _completedObj = default;
        [SerializeField] private Button _completeButton = default;

        private PlayerViewModel _playerVm = default;
        private InventoryViewModel _invenVm = default;
        private AquariumViewModel _aquaVm = default;
        private LevelUpEventViewModel _levelUpEventVm = default;

        /// <summary>
        /// True only while the slot is claimable (CompletedAndNotRewarded); the parent view reads
        /// it to decide whether the step's highlight spins.
        /// </summary>
        [System.NonSerialized] public bool isCompleted = default;
        private tbl_levelupEvent _tblLevelEvent = default;
        private tbl_reward _tblReward = default;
        private int _rewardIndex = default;
        /// <summary>
        /// Passed by ref to the state query, which can fill it; it is invalidated on the player
        /// once the reward is paid out.
        /// </summary>
        private OneTimeKey _oneTimeKeyType = default;
        /// <summary>
        /// Cached state from the last setup; the click handler branches on it rather than querying
        /// again.
        /// </summary>
        private LevelUpEventViewModel.RewardStateType _rewardState = default;

        public System.Action onReceivedReward = default;

        /// <summary>
        /// These fields carry the reward from the click to RewardedVideo, which runs after the ad
        /// finishes and gets none of these values as parameters.
        /// </summary>
        private int _itemIndex = default;
        private int _itemAmount = default;
        private Texture _texture = default;
        private int _typeIndex = default;

        private void Start()
        {
            _completeButton.onClick.AddListener(OnClickReceiveReward);
        }

        /// <summary>
        /// Binds the slot to one column of the reward tables. rewardIndex must be a valid index
        /// into typeList, indexList and amountsList of tblReward and typeGainReward of
        /// tblLevelEvent, or the lookups throw. The parent view re-runs this on its slots whenever
        /// a reward is claimed, so each run has to fully restyle the slot.
        /// </summary>
        public void SetLevelupEventRewardStep(int level, tbl_levelupEvent tblLevelEvent, tbl_reward tblReward, int rewardIndex)
        {
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            _invenVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _aquaVm = BF_App.Ioc.GetInstance<AquariumViewModel>();
            _levelUpEventVm = BF_App.Ioc.GetInstance<LevelUpEventViewModel>();
            _tblLevelEvent = tblLevelEvent;
            _tblReward = tblReward;
            _rewardIndex = rewardIndex;

            int typeIndex = _tblReward.typeList[_rewardIndex];
            int itemIndex = _tblReward.indexList[_rewardIndex];

            _thumbnailImg.sprite = ResourcesHelper.LoadRewardThumbnailItem(typeIndex, itemIndex);
            _rewardState = _levelUpEventVm.GetLevelupEventRewardState(level, tblLevelEvent, rewardIndex, ref _oneTimeKeyType);

            // Any state not listed here leaves the slot's colours, text and marker as they were.
            switch (_rewardState)
            {
                case LevelUpEventViewModel.RewardStateType.CompletedAndNotRewarded:
                    CompletedAndNotRewarded();
                    break;
                case LevelUpEventViewModel.RewardStateType.CompletedAndRewarded:
                    CompletedAndRewarded();
                    break;
                case LevelUpEventViewModel.RewardStateType.NotCompletedAndNotRewared:
                    NotCompletedAndNotRewared();
                    break;
            }
        }

        private void OnClickReceiveReward()
        {
            _typeIndex = _tblReward.typeList[_rewardIndex];
            _itemIndex = _tblReward.indexList[_rewardIndex];
            _itemAmount = _tblReward.amountsList[_rewardIndex];
            // typeGainReward picks how the claim is paid: 0 grants the reward on the click, 1
            // needs a rewarded ad first.
            int eventType = _tblLevelEvent.typeGainReward[_rewardIndex];

            switch (_rewardState)
            {
                case LevelUpEventViewModel.RewardStateType.CompletedAndRewarded:
                    // Money rewards have no info panel, so a click on them does nothing.
                    if (InventoryViewModel.IsMoneyIndex(_typeIndex) == true)
                        return;
                    BF_PopupManager.Instance.OpenSlideRewardItemInfo(_itemIndex, (RewardItemType)_typeIndex);
                    break;
                case LevelUpEventViewModel.RewardStateType.CompletedAndNotRewarded:
                    // Only eventType 0 is granted on the click; for eventType 1 RewardedVideo grants
                    // it after the ad. The texture is loaded for every type, because the reward
                    // popup needs it whether or not anything is granted here.
                    if (eventType == 0)
                        GrantReward();
                    _texture = ResourcesHelper.LoadRewardThumbnailTexture(_typeIndex, _itemIndex);

                    if (eventType == 1)
                    {
                        // Without a network connection the click returns with nothing granted and
                        // the state unchanged, so the slot stays claimable.
                        if (!BF_Util.CheckConnectNetwork())
                            return;
                        AdSystem adSystem = BF_Singleton_MonoBehaviour<AdSystem>.Instance;
                        adSystem.ShowRewardVideo(RewardedVideo);
                    }
                    else
                    {
                        // CreateRewardPaymentsPopup raises onReceivedReward, which the parent view
                        // uses to rebind its slots. CompletedAndRewarded runs after that, so this
                        // slot ends in the claimed look either way.
                        CreateRewardPaymentsPopup(_itemIndex, _itemAmount, _texture, _typeIndex);
                        CompletedAndRewarded();
                    }
                    break;
                case LevelUpEventViewModel.RewardStateType.NotCompletedAndNotRewared:
                    if (InventoryViewModel.IsMoneyIndex(_typeIndex) == true)
                        return;
                    BF_PopupManager.Instance.OpenSlideRewardItemInfo(_itemIndex, (RewardItemType)_typeIndex);
                    break;
            }
        }

        /// <summary>
        /// Ad completion callback. placementId and state are not checked, so any call grants
        /// the cached reward according to its type.
        /// </summary>
        public void RewardedVideo(string placementId, int state)
        {
            GrantReward();
            CreateRewardPaymentsPopup(_itemIndex, _itemAmount, _texture, _typeIndex);
            CompletedAndRewarded();

            // The retention event is logged only on the ad path, not for rewards granted directly
            // on the click.
            PlatformService.Adbrix.AdbrixRetention("ADlevelup1");
        }

        /// <summary>Grants the cached reward by its type: gold, an item, a sponsor item or an aquarium.</summary>
        private void GrantReward()
        {
            // A type index not listed here grants nothing, but the popup and the state change that
            // follow still run.
            switch (_typeIndex)
            {
                case 0:
                    _playerVm.AddGold(_itemAmount);
                    break;
                case 3:
                case 5:
                    _invenVm.AddItem(_itemIndex, _itemAmount, ItemLearningLocation.QuestReward);
                    break;
                case 8:
                case 11:
                case 12:
                case 15:
                    _invenVm.AddSponsorItem(_itemIndex);
                    break;
                case 18:
                    _aquaVm.OpenAquarium(_itemIndex);
                    break;
            }
        }

        private void CompletedAndRewarded()
        {
            // 150/255 is about 0.59 per channel, a grey tint for a claimed slot; the amount text
            // is cleared and the completed marker is shown.
            _BgImg.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
            _thumbnailImg.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
            _amountText.text = string.Empty;
            isCompleted = false;
            _completedObj.SetActive(true);
        }

        private void CompletedAndNotRewarded()
        {
            // Full white leaves the sprites untinted. With an amount of 5 the label reads "X5".
            _BgImg.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            _thumbnailImg.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
            var amount = _tblReward.amountsList[_rewardIndex].ToString();
            _amountText.text = string.Format("X{0}", amount);
            isCompleted = true;
            _completedObj.SetActive(false);
        }

        private void NotCompletedAndNotRewared()
        {
            // Uses the same grey as a claimed slot, but the amount stays visible and the completed
            // marker stays hidden, which tells a locked slot apart from a claimed one.
            _BgImg.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
            _thumbnailImg.color = new Color(150f / 255f, 150f / 255f, 150f / 255f);
            var amount = _tblReward.amountsList[_rewardIndex].ToString();
            _amountText.text = string.Format("X{0}", amount);
            isCompleted = false;
            _completedObj.SetActive(false);
        }

        /// <summary>
        /// The steps run in order: the popup opens first, then the one-time key is invalidated and
        /// the view model is notified. onReceivedReward is raised last, so its listeners see the
        /// updated state.
        /// </summary>
        private void CreateRewardPaymentsPopup(int itemIndex, int itemAmount, Texture texture, int typeIndex)
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Tap");

            var itemList = new List<RewardItemDesc>
            {
                new RewardItemDesc{ Index = itemIndex, Amount = itemAmount, Texture = texture, Type = (RewardItemType)typeIndex}
            };

            string title = BF_Localization.Instance.GetTextCommon("Common_Title_Reward_M");
            string msg = BF_Localization.Instance.GetTextPopup("Popup_Reward_Info");

            BF_PopupManager.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1, title, msg, itemList,
                () =>
                {
                    BF_PopupManager.Instance.TryEquipmentGuide();
                    BF_DataManager.Instance.SavePlayerLocalData();
                    BF_Sound.Instance.PlayEffect("FX_UI_Coin");

                }, true);

            _playerVm.SetInvalidOneTimeKey(_oneTimeKeyType);
            _levelUpEventVm.ChangedState();
            BF_UnityExtension.CallSafe(onReceivedReward);
        }
    }
}
