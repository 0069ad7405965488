/*
 * Computes the stat values shown for the equipped gear. Each one adds the equipped rod, reel or
 * line table record, the player's base stat where it applies, and bonuses from an equipped sponsor
 * item or badge; most are returned as formatted strings. It also switches the sponsor item
 * equipped in a slot and pushes that change to the boat or the in-game player before saving local
 * data. It holds no state, and every method is handed the view models it reads.
 */
using UnityEngine;
using UniRx;

namespace SYSAFEN
{
  public class ManagementViewModel
  {
    public ManagementViewModel()
    {
    }

    public string GetAttackDamage(InventoryViewModel inventoryVm, PlayerViewModel playerVm)
    {
      int value = inventoryVm.GetUseRodRecord().attack + playerVm.GetAttack();

      // The T-shirt-front bonus counts only when that slot has an item equipped (index not 0) and
      // its itemCount is above 0. For example, rod attack 30 + player attack 5 + bonus 4 gives
      // "39".
      if (inventoryVm.GetUseSponsorItemIndex(BaseFrame.BF_Enum.eSponsorType.TShirtFront) != 0 &&
          inventoryVm.GetSponsorItem(BaseFrame.BF_Enum.eSponsorType.TShirtFront,
            inventoryVm.GetUseSponsorItemIndex(BaseFrame.BF_Enum.eSponsorType.TShirtFront)).itemCount > 0)
      {
        value += inventoryVm.GetUseSponsorRecord(BaseFrame.BF_Enum.eSponsorType.TShirtFront).attackIncrease;
      }

      // Badge index 0 means no badge; otherwise the badge's attack bonus is added on top of the
      // sponsor bonus.
      if (inventoryVm.BadgeIndex.Value != 0)
      {
        var badgeInfo = inventoryVm.GetUseBadgeRecord();
        if (badgeInfo.attackIncrease != 0)
        {
          value += badgeInfo.attackIncrease;
        }
      }

      return value.ToString();
    }

    public string GetReelSpeed(InventoryViewModel inventoryVm, PlayerViewModel playerVm)
    {
      float value = inventoryVm.GetUseReelRecord().dexterity + playerVm.GetRollingReelSpeed();

      if (inventoryVm.BadgeIndex.Value != 0)
      {
        var badgeInfo = inventoryVm.GetUseBadgeRecord();
        if (badgeInfo.chaDexIncrease != 0)
        {
          value += badgeInfo.chaDexIncrease;
        }
      }

      // "N2" formats with two decimals and culture group separators, so 1.5 becomes "1.50".
      return value.ToString("N2");
    }

    /// <summary>
    /// Returns a raw float, unlike the string-returning siblings, so the caller does the
    /// formatting.
    /// </summary>
    public float GetLineLength(InventoryViewModel inventoryVm)
    {
      float value = inventoryVm.GetUseLineRecord().range;

      // The Arm slot bonus follows the same rule as the T-shirt: a non-zero equipped index and a
      // positive itemCount.
      if (inventoryVm.GetUseSponsorItemIndex(BaseFrame.BF_Enum.eSponsorType.Arm) != 0 &&
          inventoryVm.GetSponsorItem(BaseFrame.BF_Enum.eSponsorType.Arm, inventoryVm.GetUseSponsorItemIndex(BaseFrame.BF_Enum.eSponsorType.Arm))
            .itemCount > 0)
      {
        value += inventoryVm.GetUseSponsorRecord(BaseFrame.BF_Enum.eSponsorType.Arm).rangeIncrease;
      }

      return value;
    }

    public string GetSpeed(InventoryViewModel inventoryVm)
    {
      float value = inventoryVm.GetUseRodRecord().dexterity;
      return value.ToString("N2");
    }

    public void ChangeUsingSponsor_Item(BaseFrame.BF_Enum.eSponsorType sponsorType, int _index,
      InventoryViewModel inventoryVm, BaseFrame.BF_Player playerVc)
    {
      int curUseIndex = inventoryVm.GetUseSponsorItemIndex(sponsorType);

      // Choosing the item already in use toggles it off by setting the slot to index 0; any other
      // index equips that item.
      if (curUseIndex == _index)
      {
        inventoryVm.SetUseSponsorItem(sponsorType, 0);

        if (sponsorType == BaseFrame.BF_Enum.eSponsorType.Boat)
        {
          Boat boat = InGameSceneController.Ioc.GetInstance<Boat>();
          boat.ChangeSponsor(1500);
        }
        else if (sponsorType == BaseFrame.BF_Enum.eSponsorType.Uniform)
        {
          playerVc.ChangeUniform(0); // Boat 다음으로 옷 스폰서 적용순서 높임. Uniform 정보 송신하면 Boat => Player 순으로 이벤트를 받기 때문
        }
        else
        {
          playerVc.ChangeSponsor(sponsorType, 0); // 캐릭터 인게임 중 데이터 변경
        }
      }
      else
      {
        inventoryVm.SetUseSponsorItem(sponsorType, _index);

        if (sponsorType == BaseFrame.BF_Enum.eSponsorType.Boat)
        {
          Boat boat = InGameSceneController.Ioc.GetInstance<Boat>();
          boat.ChangeSponsor(_index);
        }
        else if (sponsorType == BaseFrame.BF_Enum.eSponsorType.Uniform)
        {
          playerVc.ChangeUniform(_index);
        }
        else
        {
          playerVc.ChangeSponsor(sponsorType, _index); // 캐릭터 인게임 중 데이터 변경
        }
      }

      // The save runs after both branches, so the slot index persists whether the item was
      // equipped or cleared.
      BaseFrame.BF_DataManager.Instance.SavePlayerLocalData();
    }
  }
}
