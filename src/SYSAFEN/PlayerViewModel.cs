/*
 * Holds the player's level, exp, gold, diamond and nickname as reactive properties whose
 * subscriptions write each change back into the bundle's PlayerGroup. It also offers accessors for
 * stats, purchase flags and one-time keys stored in the bundle. Exp is gained through AddExp,
 * which records the level before the gain. RefreshUnlockStages and
 * ByLevelDifferenceRewardReceiveItem use that level to cover every level passed, so they depend on
 * AddExp having run first. Level is capped at 60, and gold changes are also reported through
 * OnChangedGold.
 */
using System;
using BaseFrame;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace SYSAFEN
{
  [UsedImplicitly]
  public class PlayerViewModel
  {
    #region Field

    private readonly PlayerBundleV2 _playerBundle;
    private readonly PlayerGroupBundle _playerGroup;
    private readonly MiscGroupBundle _miscGroup;

    /// <summary>
    /// Receives the signed gold change: positive from AddGold, negative from SubGold.
    /// </summary>
    public Action<int> OnChangedGold;

    public readonly IntReactiveProperty Exp;
    public readonly IntReactiveProperty Level;
    public readonly IntReactiveProperty Gold;
    public readonly IntReactiveProperty Diamond;
    public readonly StringReactiveProperty NickName;

    #endregion

    #region PublicMethod

    public PlayerViewModel(PlayerBundleV2 bundle)
    {
      _playerBundle = bundle;
      _playerGroup = bundle.PlayerGroup;
      _miscGroup = bundle.MiscGroup;

      // Property 초기화
      Level = new IntReactiveProperty(_playerGroup.level);
      // From here on, every assignment to Level.Value is copied into PlayerGroup; the same pattern
      // follows for the other properties.
      Level.Subscribe(x => _playerGroup.level = x);
      Exp = new IntReactiveProperty(_playerGroup.exp);
      Exp.Subscribe(x => _playerGroup.exp = x);
      Gold = new IntReactiveProperty(_playerGroup.gold);
      Gold.Subscribe(x => _playerGroup.gold = x);
      Diamond = new IntReactiveProperty(_playerGroup.diamond);
      Diamond.Subscribe(x => _playerGroup.diamond = x);
      NickName = new StringReactiveProperty(_playerGroup.nickName);
      NickName.Subscribe(x => _playerGroup.nickName = x);
    }

    #region Level & Exp

    /// <summary>
    /// Set only by AddExp; it stays 0 until AddExp has been called once.
    /// </summary>
    private int PreviousLevel { get; set; }

    private int DifferenceLevel { get; set; }

    /// <summary>
    /// The level range is inclusive on both ends, so a gain from 7 to 9 scans levels 7, 8 and 9.
    /// </summary>
    public void RefreshUnlockStages()
    {
      // 이전 레벨 ~ 현재 레벨까지 레벨업된 기간 사이의 스테이지 갱신
      for (int curLevel = Level.Value, prevLevel = PreviousLevel;
        prevLevel <= curLevel;
        prevLevel++)
      {
        // Candidate stage indexes run 10000, 11000, 12000, 13000, then 20000, 21000 and so on:
        // four stages per map, with one index generated per row of the stage table.
        int mapRatio = 10000;
        int stageRatio = 0;
        int stageIndex = 0;

        for (int i = 0; i < BF_Singleton<BF_Table>.Instance.GetTblStage().Count; ++i)
        {
          stageIndex = mapRatio + stageRatio;
          tbl_stage stage = BF_Singleton<BF_Table>.Instance.GetTblStage(stageIndex);
          // Only scenario stages whose unlockLevel equals the level being scanned are unlocked.
          if (stage.stageType == StageType.ScenarioStage && stage.unlockLevel == prevLevel)
          {
            StageViewModel vm = BF_App.Ioc.GetInstance<StageViewModel>();
            vm.SetStageUnlock(stageIndex);
          }

          if (stageRatio >= 3000)
          {
            stageRatio = 0;
            mapRatio += 10000;
          }
          else
          {
            stageRatio += 1000;
          }
        }
      }
    }

    private void AddLevel(int _add = 1)
    {
      // The cap is checked before adding, so 59 becomes 60, while a value at or above 60 is pinned
      // to 60.
      if (Level.Value < 60)
      {
        Level.Value += _add;
        // Sends an analytics event named from the new level, for example "LevelUp12".
        PlatformService.Adbrix.AdbirxNewUserSession(string.Format("LevelUp{0}", Level.Value));
      }
      else
      {
        Level.Value = 60;
      }
    }

    public bool AddExp(int exp)
    {
      // PreviousLevel is the level before the whole gain, so every level passed is rewarded and
      // refreshed.
      PreviousLevel = Level.Value;
      // Returns true when at least one level was gained during this call.
      bool levelUp = AddExpStep(exp);
      DifferenceLevel = Level.Value - PreviousLevel;
      return levelUp;
    }

    private bool AddExpStep(int exp)
    {
      if (Level.Value < 60)
      {
        // Exp is cumulative and compared against the current level's exp_total. For example, at
        // level 3 with exp 80, a gain of 50 and exp_total 100: total 130 > 100, so exp becomes
        // 100, level becomes 4, and the step recurses with 30, making total 130 against level 4's
        // exp_total. A total exactly equal to exp_total does not level up.
        int total = Exp.Value + exp;
        tbl_user user = BF_Singleton<BF_Table>.Instance.GetTblUser(Level.Value);

        if (total > user.exp_total)
        {
          int subExp = total - user.exp_total;
          Exp.Value = user.exp_total;
          AddLevel();
          Debug.Log("현재 레벨 : " + Level.Value + "  현재 경험치 : " + _playerGroup.exp);
          AddExpStep(subExp);
          // Returns true once any level was gained, whatever the recursive steps return.
          return true;
        }

        Exp.Value = total;
        Debug.Log("현재 레벨 : " + Level.Value + "  현재 경험치 : " + _playerGroup.exp);

        return false;
      }

      // At the cap, exp is pinned to the level-60 total.
      Level.Value = 60;
      Exp.Value = BF_Singleton<BF_Table>.Instance.GetTblUser(60).exp_total;

      // This is false when the player was already at 60 before the gain, because PreviousLevel
      // then equals 60.
      return (PreviousLevel < Level.Value);
    }

    #endregion

    #region Gold & Diamond

    public void AddGold(int gain)
    {
      // 골드 추가
      Gold.Value += gain;
      OnChangedGold.CallSafe(gain);
    }

    public void SubGold(int loss)
    {
      // 골드 감소
      Gold.Value -= loss;
      OnChangedGold.CallSafe(-loss);
    }

    public void AddDiamond(int gain)
    {
      Diamond.Value += gain;
    }

    public void SubDiamond(int loss)
    {
      Diamond.Value -= loss;
    }

    /// <summary>
    /// SubDiamond does not check the balance itself; this comparison is the check available for it.
    /// </summary>
    public bool IsEnoughDiamond(int value)
    {
      return Diamond.Value >= value;
    }

    #endregion

    #region Status

    private void SetAttack(int _value)
    {
      _playerGroup.attack = _value;
    }

    public int GetAttack()
    {
      return _playerGroup.attack;
    }

    private void SetRollingReelSpeed(float _value)
    {
      _playerGroup.rollingReelSpeed = _value;
    }

    public float GetRollingReelSpeed()
    {
      return _playerGroup.rollingReelSpeed;
    }

    private void SetLineLength(int _value)
    {
      _playerGroup.lineLength = _value;
    }

    public int GetLineLength()
    {
      return _playerGroup.lineLength;
    }

    private void SetAttackSpeed(float _value)
    {
      _playerGroup.attackSpeed = _value;
    }

    public float GetAttackSpeed()
    {
      return _playerGroup.attackSpeed;
    }

    public int GetTotalStatus()
    {
      tbl_item tblRod =
        BF_Singleton<BF_Table>.Instance.GetTblItem(_playerBundle.InventoryGroup.useRodItemIndex);
      tbl_item tblReel =
        BF_Singleton<BF_Table>.Instance.GetTblItem(_playerBundle.InventoryGroup.useReelItemIndex);
      // Holds one entry per sponsor slot. Each equipped slot contributes only its first positive
      // bonus field in the order checked, so an item with both luckyRateUp and attackIncrease
      // counts only luckyRateUp.
      float[] _skill = new float[_playerBundle.InventoryGroup.useSponsorItemIndexList.Length];

      for (int i = 0; i < _skill.Length; ++i)
      {
        if (_playerBundle.InventoryGroup.useSponsorItemIndexList[i] > 0)
        {
          tbl_sponsor sponfinished =
            BF_Singleton<BF_Table>.Instance.GetTblSponsor(_playerBundle.InventoryGroup.useSponsorItemIndexList[i]);
          if (sponfinished.luckyRateUp > 0)
          {
            _skill[i] += sponfinished.luckyRateUp;
          }
          else if (sponfinished.specialRateUp > 0)
          {
            _skill[i] += sponfinished.specialRateUp;
          }
          else if (sponfinished.attackIncrease > 0)
          {
            _skill[i] += sponfinished.attackIncrease;
          }
          else if (sponfinished.rangeIncrease > 0)
          {
            _skill[i] += sponfinished.rangeIncrease;
          }
          else if (sponfinished.expUp > 0)
          {
            _skill[i] += sponfinished.expUp;
          }
          else if (sponfinished.goldIncrease > 0)
          {
            _skill[i] += sponfinished.goldIncrease;
          }
          else if (sponfinished.escapeRateDown > 0)
          {
            _skill[i] += sponfinished.escapeRateDown;
          }
        }
        else
        {
          _skill[i] = 0;
        }
      }

      // The formula reads slots 0 to 7, so the slot list needs at least eight entries. Slot 7
      // joins the attack term, which is scaled by reel dexterity; slots 2–3 are weighted ×0.31,
      // slots 0–1 ×100 and slots 4–6 ×0.1. For example, rod attack 100 + player attack 20 with
      // dexterity 4 gives 120 × 0.0025 × 4 = 1.2. The int cast then truncates the total.
      float skill = (tblRod.attack + _playerGroup.attack + _skill[7]) * 0.0025f * tblReel.dexterity +
                    (_skill[3] + _skill[2]) * 0.31f +
                    (_skill[0] + _skill[1]) * 100 +
                    (_skill[4] + _skill[5] + _skill[6]) * 0.1f;

      return (int) skill;
    }

    #endregion

    #region ITEM

    public void ReceiveCurrentLevelupReward(int level)
    {
      tbl_user tblUser = BF_Singleton<BF_Table>.Instance.GetTblUser(level);
      InventoryViewModel inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
      // Entry 0 gives gold and entry 1 gives diamonds when their itemLists value is 1. Entry 2
      // holds an item index routed by its range. The amount for each entry comes from itemAmounts
      // at the same position.
      for (int i = 0; i < tblUser.itemLists.Length; ++i)
      {
        if (i == 0 && tblUser.itemLists[i] == 1)
        {
          AddGold(tblUser.itemAmounts[i]);
        }
        else if (i == 1 && tblUser.itemLists[i] == 1)
        {
          AddDiamond(tblUser.itemAmounts[i]);
        }
        else if (i == 2 && tblUser.itemLists[i] != 0)
        {
          // Indexes 801–9999 are added as sponsor items, and indexes above 10000 or in 400–799 go
          // to AddItem. Values of 800, exactly 10000 or below 400 are granted by neither branch.
          if (10000 > tblUser.itemLists[i] && tblUser.itemLists[i] > 800)
          {
            tbl_sponsor sponsor = BF_Singleton<BF_Table>.Instance.GetTblSponsor(tblUser.itemLists[i]);
            ItemInfo itemInfo = new ItemInfo();
            itemInfo.isItemWear = false;
            itemInfo.itemIndex = sponsor.index;
            itemInfo.itemCount = tblUser.itemAmounts[i];
            inventoryVm.AddSponsorItem(itemInfo);
          }

          if (10000 < tblUser.itemLists[i] || (tblUser.itemLists[i] >= 400 && tblUser.itemLists[i] < 800))
          {
            inventoryVm.AddItem(tblUser.itemLists[i], tblUser.itemAmounts[i], ItemLearningLocation.QuestReward);
          }
        }
      }
    }

    public void ByLevelDifferenceRewardReceiveItem()
    {
      int curLevel = Level.Value;

      // 여러 레벨 뛰어 넘었을시 중간에 있는 보상들 까지 지급
      if (DifferenceLevel > 0)
      {
        // For example, going from 4 to 7 grants the rewards for levels 5, 6 and 7. With no level
        // gained, only the current level's reward is given.
        for (int i = (PreviousLevel + 1); i <= curLevel; i++)
        {
          ReceiveCurrentLevelupReward(i);
        }
      }
      else
      {
        ReceiveCurrentLevelupReward(curLevel);
      }

      // Records ReceiveLevelupReward in the same misc-group list that LevelUpEventViewModel reads.
      SetInvalidOneTimeKey(OneTimeKey.ReceiveLevelupReward);
    }

    #endregion

    #region LeaderboardScore

    /// <summary>
    /// Stored in PlayStateGroup rather than PlayerGroup, and setting it does not save local data.
    /// </summary>
    public long LeaderboardScore
    {
      get { return _playerBundle.PlayStateGroup.leaderboardScore; }
      set { _playerBundle.PlayStateGroup.leaderboardScore = value; }
    }

    #endregion

    #region Equipment Auto Guide

    public void SetEquipmentGuide()
    {
      _playerBundle.PlayStateGroup.isEquipmentGuide = true;
      // Among this class's flag setters, only this one and none of the purchase setters saves
      // local data immediately.
      BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
    }

    public bool IsEquipmentGuide()
    {
      return _playerBundle.PlayStateGroup.isEquipmentGuide;
    }

    #endregion

    public bool IsPurchaseStarterPack()
    {
      return _playerBundle.PlayStateGroup.isPuchaseStarterPackage;
    }

    public void SetPurchaseStarterPack()
    {
      _playerBundle.PlayStateGroup.isPuchaseStarterPackage = true;
    }

    public bool IsPurchaseSponPack1()
    {
      return _playerBundle.PlayStateGroup.isPuchaseSponPackage1;
    }

    public void SetPurchaseSponPack1()
    {
      _playerBundle.PlayStateGroup.isPuchaseSponPackage1 = true;
    }

    public bool IsPurchaseSponPack2()
    {
      return _playerBundle.PlayStateGroup.isPuchaseSponPackage2;
    }

    public void SetPurchaseSponPack2()
    {
      _playerBundle.PlayStateGroup.isPuchaseSponPackage2 = true;
    }

    public bool IsPurchaseSponPack3()
    {
      return _playerBundle.PlayStateGroup.isPuchaseSponPackage3;
    }

    public void SetPurchaseSponPack3()
    {
      _playerBundle.PlayStateGroup.isPuchaseSponPackage3 = true;
    }

    #region WeekPack

    public bool IsPuchaseWeekPack()
    {
      return _playerBundle.PlayStateGroup.isPuchaseWeekPackage;
    }

    public void SetPurchaseWeekPack(bool ative)
    {
      _playerBundle.PlayStateGroup.isPuchaseWeekPackage = ative;
    }

    public int GetPuchaseWeekCount()
    {
      return _playerBundle.PlayStateGroup.purchaseWeekCnt;
    }

    public void SetPuchaseWeekCount(int cnt = 1)
    {
      // Adds to the count rather than setting it (by 1 by default); SetPuchaseWeekCountInit resets
      // it to 0.
      _playerBundle.PlayStateGroup.purchaseWeekCnt += cnt;
    }

    public void SetPuchaseWeekCountInit()
    {
      _playerBundle.PlayStateGroup.purchaseWeekCnt = 0;
    }

    public DateTime GetPuchaseWeekPackDate()
    {
      return _playerBundle.PlayStateGroup.weekPackStandardTime;
    }

    public void SetPuchaseWeekPackDate(DateTime date)
    {
      _playerBundle.PlayStateGroup.weekPackStandardTime = date;
    }

    #endregion
    
    public bool IsValidOneTimeKey(OneTimeKey key)
    {
      // Follows the same rule as LevelUpEventViewModel: a key is unclaimed while its name is
      // absent from oneTimeKeyList.
      return _miscGroup.oneTimeKeyList.Contains(key.ToString()) == false;
    }

    public void SetInvalidOneTimeKey(OneTimeKey key)
    {
      _miscGroup.oneTimeKeyList.Add(key.ToString());
    }

    #endregion PublicMethod
  }
}
