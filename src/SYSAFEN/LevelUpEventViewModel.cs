/*
 * Tracks one-time level-up event rewards. A fixed table maps required levels (5, 10, 15, 20, 40,
 * 60) to lists of OneTimeKey values. A key counts as unclaimed while its enum name is absent from
 * the shared misc-group oneTimeKeyList. The constructor builds the table, then ties ChangedState
 * to the player's Level so that ReceivableReward is recomputed on each level change.
 * GetLevelupEventRewardState reports one reward slot's state, and SetInvalidOneTimeKey claims a
 * key by recording its name.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
  public class LevelUpEventViewModel
  {
    // 경험치 상승으로 인한 레벨획득 체크
    // Level업 때문에 RewardIndex가 밀리는 현상 고려한 구현.
    public readonly BoolReactiveProperty ReceivableReward = new BoolReactiveProperty();

    /// <summary>
    /// Keyed by required level; each list is indexed by the rewardIndex passed to
    /// GetLevelupEventRewardState.
    /// </summary>
    private readonly Dictionary<int, List<OneTimeKey>> _rewardKeysByLevelDict;
    private readonly MiscGroupBundle _miscGroup;
    private readonly PlayerViewModel _playerVm;

    public LevelUpEventViewModel(PlayerBundleV2 bundle)
    {
      _miscGroup = bundle.MiscGroup;
      _rewardKeysByLevelDict = new Dictionary<int, List<OneTimeKey>>
      {
        {
          0005, new List<OneTimeKey>
          {
            OneTimeKey.LevelUpEvent5_1,
            OneTimeKey.LevelUpEvent5_2,
            OneTimeKey.LevelUpEvent5_3,
          }
        },
        {
          0010, new List<OneTimeKey>
          {
            OneTimeKey.LevelUpEvent10,
            OneTimeKey.LevelUpEvent10_1,
          }
        },
        {
          0015, new List<OneTimeKey>
          {
            OneTimeKey.LevelUpEvent15_1,
            OneTimeKey.LevelUpEvent15_2,
            OneTimeKey.LevelUpEvent15_3,
          }
        },
        {
          0020, new List<OneTimeKey>
          {
            OneTimeKey.LevelUpEvent20_1,
            OneTimeKey.LevelUpEvent20_2,
            OneTimeKey.LevelUpEvent20_3,
          }
        },
        {
          0040, new List<OneTimeKey>
          {
            OneTimeKey.LevelUpEvent40,
            OneTimeKey.LevelUpEvent40_1,
          }
        },
        {
          0060, new List<OneTimeKey>
          {
            OneTimeKey.LevelUpEvent60,
            OneTimeKey.LevelUpEvent60_1,
          }
        }
      };

      // PlayerViewModel has to be registered in the container before this constructor runs,
      // because its Level drives ChangedState.
      _playerVm = BaseFrame.BF_App.Ioc.GetInstance<PlayerViewModel>();
      _playerVm.Level.Subscribe(_ => ChangedState());
      ChangedState();
    }

    public void ChangedState()
    {
      // Only levels at or below the current one take part. At level 12, for example, the lists for
      // 5 and 10 (five keys in all) are checked, and the flag is true if any of them is unclaimed.
      var levels = _rewardKeysByLevelDict
        .Where(x => x.Key <= _playerVm.Level.Value)
        .SelectMany(x => x.Value);

      ReceivableReward.Value = levels.Any(IsValidOneTimeKey);
    }

    public bool CheckAllCompleted()
    {
      // Returns true only when no key of any level has been recorded in oneTimeKeyList; a single
      // recorded key makes it false.
      bool result = _rewardKeysByLevelDict.All(x =>
      {
        const bool allIncluded = true;
        return x.Value.All(IsValidOneTimeKey) == allIncluded;
      });

      return result;
    }

    public RewardStateType GetLevelupEventRewardState(int level, tbl_levelupEvent tblLevelEvent, int rewardIndex,
      ref OneTimeKey oneTimeKey)
    {
      // The state stays NotCompletedAndNotRewared if the player level is below the row's
      // requiredLevel, if that level is not a table key, or if rewardIndex is past the end of that
      // level's list.
      if (level >= tblLevelEvent.requiredLevel && _rewardKeysByLevelDict.ContainsKey(tblLevelEvent.requiredLevel))
      {
        var keys = _rewardKeysByLevelDict[tblLevelEvent.requiredLevel];

        if (keys.Count > rewardIndex)
        {
          var key = keys[rewardIndex];

          if (IsValidOneTimeKey(key))
          {
            // The ref argument is written only in this branch; in the other cases the caller's
            // value is left as it was.
            oneTimeKey = key;
            return RewardStateType.CompletedAndNotRewarded;
          }

          return RewardStateType.CompletedAndRewarded;
        }
      }

      return RewardStateType.NotCompletedAndNotRewared;
    }

    private bool IsValidOneTimeKey(OneTimeKey key)
    {
      // Matching is done on the enum member's name string, so renaming a member stops it from
      // matching records already stored.
      return !_miscGroup.oneTimeKeyList.Contains(key.ToString());
    }

    public void SetInvalidOneTimeKey(OneTimeKey key)
    {
      // This does not recompute ReceivableReward; that happens on the next Level change or on an
      // explicit ChangedState call.
      _miscGroup.oneTimeKeyList.Add(key.ToString());
    }

    public enum RewardStateType
    {
      CompletedAndRewarded,
      CompletedAndNotRewarded,
      NotCompletedAndNotRewared,
    }
  }
}
