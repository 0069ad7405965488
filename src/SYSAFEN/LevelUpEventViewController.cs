/*
 * Shows the level-up event panel. On Show it rebinds each reward slot of each step to that step's
 * tables and the player's current level. A step's highlight object spins while any of its slots is
 * claimable. Tables and the player view model are fetched in OnSpawned, so Show has to come after
 * spawning. Each slot's onReceivedReward points back at RefreshInfo, so claiming one reward
 * rebuilds the whole panel.
 */
using BaseFrame;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class LevelUpEventViewController : ViewController
    {
        [SerializeField] private RewardSteps[] _levelupRewardSteps = default;
        [SerializeField] private Button _closeButton = default;

        private System.Collections.Generic.Dictionary<int, tbl_levelupEvent> _tblLevelEventDic = default;
        private System.Collections.Generic.Dictionary<int, tbl_reward> _tblRewardDic = default;

        private PlayerViewModel _playerVm = default;
        private bool[] _isCompleted = default;

        private void Start()
        {
            _closeButton.onClick.AddListener(Hide);
        }

        private void OnSpawned()
        {
            _tblLevelEventDic = BF_Singleton<BF_Table>.Instance.GetTblLevelUpEvent();
            _tblRewardDic = BF_Singleton<BF_Table>.Instance.GetTblReward();
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
        }

        private void OnDespawned()
        {
            BF_DataManager.Instance.SavePlayerLocalData();
        }

        public override void Show()
        {
            base.Show();

            RefreshInfo();
        }

        private void RefreshInfo()
        {
            // Step i reads table key i + 1, so step 0 uses key 1; a missing key throws.
            for (int i = 0; i < _levelupRewardSteps.Length; i++)
            {
                var rewards = _levelupRewardSteps[i].LevelupRewards;
                // Reallocated for each step, so it holds only the current step's flags.
                _isCompleted = new bool[rewards.Length];

                var level = _playerVm.Level.Value;
                var tblLevelupEvent = _tblLevelEventDic[i + 1];
                var tblReward = _tblRewardDic[i + 1];
                for (int j = 0; j < rewards.Length; j++)
                {
                    int rewardIndex = j;
                    rewards[j].SetLevelupEventRewardStep(level, tblLevelupEvent, tblReward, rewardIndex);
                    // Assigned with = rather than +=, so repeated refreshes do not pile up
                    // handlers.
                    rewards[j].onReceivedReward = RefreshInfo;
                    _isCompleted[j] = rewards[j].isCompleted;
                }

                var isActive = _isCompleted.Any(x => x == true);
                _levelupRewardSteps[i].TweenObj.SetActive(isActive);

                if (isActive)
                {
                    // The previous spin is killed first, so refreshes do not stack tweens.
                    _levelupRewardSteps[i].TweenObj.transform.DOKill();
                    // With WorldAxisAdd, each 0.5 s loop adds -720 degrees on z, two full turns.
                    // Linear ease and Restart keep it turning at a steady rate forever.
                    _levelupRewardSteps[i].TweenObj.transform.DOLocalRotate(new Vector3(0f, 0f, -720f), 0.5f, RotateMode.WorldAxisAdd)
                        .SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                }
                else
                {
                    // Passing true completes the tween before killing it, so the object ends at
                    // the tween's end rotation instead of stopping mid-turn.
                    _levelupRewardSteps[i].TweenObj.transform.DOKill(true);
                }
            }
        }

        [System.Serializable]
        public class RewardSteps
        {
            public LevelUpEventRewardViewController[] LevelupRewards = default;
            public GameObject TweenObj = default;
        }
    }
}
