/*
 * Wraps the player's inventory data with lookups, equip state, stat bonuses and reward handling
 * for a fishing game's gear. Items are told apart by integer index ranges: rewards pass through
 * AddRewardItem, which sends them to currency, sponsor-outfit lists or the lure, line and capsule
 * lists, and each add caps stack counts against the item table. Each category keeps an owned list
 * plus a stored index of the equipped entry; the boolean flags on list entries mirror that choice.
 * Fights and bait use spend counts through the Sub and Consume methods. Many mutations raise the
 * change callback, and red-mark notification keys are added or removed through a shared
 * notification view model.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UniRx;
using UnityEngine;
using BF_Enum = BaseFrame.BF_Enum;

namespace SYSAFEN
{
	public class InventoryViewModel
	{
		/// <summary>
		/// Multicast callback built up by SubscribeChangeItem and UnsubscribeChangeItem and raised
		/// after lure, line, capsule wear/sub, rod and reel changes. SetUseLine, the SetUse capsule
		/// methods, badge methods and every sponsor method change state without raising it, so
		/// listeners that show those values must refresh another way.
		/// </summary>
		private Action _onChangeItem;
		/// <summary>
		/// Every list, index, timestamp and dictionary this class reads or writes is reached
		/// through this object, taken from the bundle passed to the constructor.
		/// </summary>
		private InventoryGroupBundle _inventoryGroupBundle;

		/// <summary>
		/// Selected badge index; the subscription in the constructor copies each new value into
		/// useBadgeItemIndex, so assigning Value is how a badge choice is stored. A value of 0 is
		/// treated as no badge by GetExtraDamage.
		/// </summary>
		public readonly IntReactiveProperty BadgeIndex;

		/// <summary>
		/// UniRx ReactiveProperty sends its current value when subscribed, so the write-back lambda
		/// runs once here with the value just read, then again on every later change.
		/// </summary>
		public InventoryViewModel(PlayerBundleV2 bundle)
		{
			_inventoryGroupBundle = bundle.InventoryGroup;
			BadgeIndex = new IntReactiveProperty(_inventoryGroupBundle.useBadgeItemIndex);
			BadgeIndex.Subscribe(x => _inventoryGroupBundle.useBadgeItemIndex = x);

			// ----------------------------------------------------------------
			// 광고 보상 데이터 초기화 목적
			// ----------------------------------------------------------------
			if (_inventoryGroupBundle.adRewardTimeDic.Count == 0)
			{
				// Runs only when the dictionary is empty, seeding keys 0 to 5 with default
				// DateTime values. A dictionary that already has some keys is not topped up, and
				// the getters and setters below ignore keys that are absent.
				for (int i = 0; i < 6; ++i)
				{
					_inventoryGroupBundle.adRewardTimeDic.Add(i, new DateTime());
				}
			}

			if (_inventoryGroupBundle.adRewardCntDic.Count == 0)
			{
				for (int i = 0; i < 6; ++i)
				{
					// Key i reads ad-shop row i + 1, so key 0 starts at row 1's adViewMaxCnt and
					// key 5 at row 6's.
					_inventoryGroupBundle.adRewardCntDic.Add(i,
						BF_Table.Instance.GetTblAdShop(i + 1).adViewMaxCnt);
				}
			}
		}

		/// <summary>
		/// Adding the same callback twice means it is raised twice per change, because delegates
		/// combine by appending.
		/// </summary>
		public void SubscribeChangeItem(Action callback)
		{
			_onChangeItem += callback;
		}

		public void UnsubscribeChangeItem(Action callback)
		{
			_onChangeItem -= callback;
		}

		/// <summary>
		/// Reads whatever badge row matches the current index, including 0; GetExtraDamage checks
		/// the index is above 0 before calling this.
		/// </summary>
		public tbl_badge GetUseBadgeRecord()
		{
			return BF_Table.Instance.GetTblBadge(BadgeIndex.Value);
		}

		/// <summary>
		/// Each of these record getters turns a stored selection index into its table row, so the
		/// result follows the last Set call for that category.
		/// </summary>
		public tbl_item GetWearExpCapsuleRecord()
		{
			return BF_Table.Instance.GetTblItem(GetWearExpCapsule());
		}

		public tbl_item GetWearSpeedCapsuleRecord()
		{
			return BF_Table.Instance.GetTblItem(GetWearSpeedCapsule());
		}

		public tbl_item GetWearAttackCapsuleRecord()
		{
			return BF_Table.Instance.GetTblItem(GetWearAttackCapsule());
		}

		/// <summary>
		/// The sponsor slot is read from useSponsorItemIndexList by the enum's integer value.
		/// </summary>
		public tbl_sponsor GetUseSponsorRecord(BF_Enum.eSponsorType sponsorType)
		{
			return BF_Table.Instance.GetTblSponsor(GetUseSponsorItemIndex(sponsorType));
		}

		public tbl_item GetUseReelRecord()
		{
			return BF_Table.Instance.GetTblItem(GetUseReel());
		}

		public tbl_item GetUseLineRecord()
		{
			return BF_Table.Instance.GetTblItem(GetUseLine());
		}

		public tbl_item GetUseRodRecord()
		{
			return BF_Table.Instance.GetTblItem(GetUseRod());
		}

		public tbl_item GetUseLureRecord()
		{
			return BF_Table.Instance.GetTblItem(GetUseLure());
		}

		/// <summary>
		/// -1 stands for the equipped item. For example, GetLureAmount() with lure 10003 equipped
		/// and 5 owned returns 5, and an index not in the list returns 0.
		/// </summary>
		public int GetLureAmount(int index = -1)
		{
			var itemInfo = GetItemLure(index == -1 ? GetUseLure() : index);
			return itemInfo != null ? itemInfo.itemCount : 0;
		}

		/// <summary>
		/// Same -1 convention as GetLureAmount, applied to the line list and the equipped line
		/// index.
		/// </summary>
		public int GetLineAmount(int index = -1)
		{
			var itemInfo = GetItemLine(index == -1 ? GetUseLine() : index);
			return itemInfo != null ? itemInfo.itemCount : 0;
		}

		/// <summary>
		/// Adds the front T-shirt sponsor's attackIncrease and the badge's attackIncrease, each
		/// only when its index is above 0. For example, 0.1 from the shirt plus 0.05 from the badge
		/// returns 0.15. Unlike the gold and exp sponsor bonuses, the shirt's remaining item count
		/// is not checked here.
		/// </summary>
		public float GetExtraDamage()
		{
			var value = 0f;
			if (GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtFront) > 0)
			{
				value = GetUseSponsorRecord(BF_Enum.eSponsorType.TShirtFront).attackIncrease;
			}

			var add = 0f;
			if (BadgeIndex.Value > 0)
			{
				add = GetUseBadgeRecord().attackIncrease;
			}

			return value + add;
		}

		/// <summary>
		/// A bonus applies only when the worn capsule entry also has isItemUse set; wearing it
		/// without the use flag returns 0.
		/// </summary>
		public float GetAttackByCapsule()
		{
			return ((GetUseAttackCapsule()) ? GetWearAttackCapsuleRecord().attackUp : 0);
		}

		public float GetExpByCapsule()
		{
			return ((GetUseExpCapsule()) ? GetWearExpCapsuleRecord().expUp : 0);
		}

		/// <summary>
		/// The back T-shirt's expUp counts only while its owned entry has a count above 0; counts
		/// of 0 or less give no bonus.
		/// </summary>
		public float GetExpBySponsor()
		{
			var value = 0f;

			var itemIndex = GetUseSponsorItemIndex(BF_Enum.eSponsorType.TShirtBack);
			if (itemIndex > 0)
			{
				var itemInfo = GetSponsorItem(BF_Enum.eSponsorType.TShirtBack, itemIndex);
				var tableRecord = BF_Table.Instance.GetTblSponsor(itemIndex);
				if (itemInfo.itemCount != -1 && itemInfo.itemCount > 0)
				{
					value = tableRecord.expUp;
				}
			}
			
			return value;
		}

		/// <summary>
		/// Adds the goldIncrease of the front and back pants sponsors, each gated on its own owned
		/// count being above 0. For example, 0.1 from the front and 0.2 from the back gives 0.3,
		/// and a spent back item leaves 0.1.
		/// </summary>
		public float GetGoldBySponsor()
		{
			var value = 0f;

			var itemIndex0 = GetUseSponsorItemIndex(BF_Enum.eSponsorType.PantsFront);
			if (itemIndex0 > 0)
			{
				var itemInfo = GetSponsorItem(BF_Enum.eSponsorType.PantsFront, itemIndex0);
				var tableRecord = BF_Table.Instance.GetTblSponsor(itemIndex0);

				if (itemInfo.itemCount != -1 && itemInfo.itemCount > 0)
				{
					value = tableRecord.goldIncrease;
				}
			}

			var value2 = 0f;
			var itemIndex1 = GetUseSponsorItemIndex(BF_Enum.eSponsorType.PantsBack);
			if (itemIndex1 > 0)
			{
				var itemInfo = GetSponsorItem(BF_Enum.eSponsorType.PantsBack, itemIndex1);
				var tableRecord = BF_Table.Instance.GetTblSponsor(itemIndex1);

				if (itemInfo.itemCount != -1 && itemInfo.itemCount > 0)
				{
					value2 = tableRecord.goldIncrease;
				}
			}

			return value + value2;
		}

		/// <summary>
		/// Returns the boat sponsor's escapeRateDown when a boat is equipped, otherwise 0; item
		/// count is not checked.
		/// </summary>
		public float GetEscapeFishExtraRate()
		{
			return ((GetUseSponsorItemIndex(BF_Enum.eSponsorType.Boat) > 0)
				? GetUseSponsorRecord(BF_Enum.eSponsorType.Boat).escapeRateDown
				: 0);
		}

		/// <summary>
		/// Inclusive range 800 to 1600, so 1600 is the only uniform index that counts as a sponsor
		/// reward.
		/// </summary>
		public static bool IsSponsorIndex(int index)
		{
			return index >= 800 &&
			       index <= 1600;
		}

		/// <summary>
		/// Inclusive range -2 to 0, matching the three currency codes handled in AddRewardItem.
		/// </summary>
		public static bool IsMoneyIndex(int index)
		{
			return index >= -2 &&
			       index <= 0;
		}

		/// <summary>
		/// Accepts 1 to 99; AddRewardItem does not call this, so badge indexes reaching it go to
		/// AddItem instead.
		/// </summary>
		public static bool IsBadgeIndex(int index)
		{
			return index >= 1 &&
			       index < 100;
		}

		/// <summary>
		/// Returns the bundle's own list object, so callers that change it change the stored
		/// inventory. Enum values not listed, such as Max, throw.
		/// </summary>
		public List<ItemInfo> GetSponsorItemList(BF_Enum.eSponsorType sponsorItem)
		{
			switch (sponsorItem)
			{
				case BF_Enum.eSponsorType.Cap:
					return _inventoryGroupBundle.itemSponsorCapList;
				case BF_Enum.eSponsorType.Sunglasses:
					return _inventoryGroupBundle.itemSponsorSunglassesList;
				case BF_Enum.eSponsorType.TShirtFront:
					return _inventoryGroupBundle.itemSponsorTShirtFrontList;
				case BF_Enum.eSponsorType.TShirtBack:
					return _inventoryGroupBundle.itemSponsorTShirtBackList;
				case BF_Enum.eSponsorType.Arm:
					return _inventoryGroupBundle.itemSponsorArmList;
				case BF_Enum.eSponsorType.PantsFront:
					return _inventoryGroupBundle.itemSponsorPantsFrontList;
				case BF_Enum.eSponsorType.PantsBack:
					return _inventoryGroupBundle.itemSponsorPantsBackList;
				case BF_Enum.eSponsorType.Boat:
					return _inventoryGroupBundle.itemSponsorBoatList;
				case BF_Enum.eSponsorType.Uniform:
					return _inventoryGroupBundle.itemSponsorUniformList;
				default:
					throw new ArgumentOutOfRangeException("sponsorItem", sponsorItem, null);
			}
		}

		/// <summary>
		/// A repeat grant extends the owned count by the row's duraction unless gainwayType is 1, 6
		/// or 7, in which case the count stays the same. A first grant creates an unworn entry with
		/// count duraction. Both paths set a Management red mark keyed by the index.
		/// </summary>
		public void AddSponsorItem(BF_Enum.eSponsorType sponsorType, int index)
		{
			tbl_sponsor record = BF_Table.Instance.GetTblSponsor(index);
			List<ItemInfo> itemSponsorList = GetSponsorItemList(sponsorType);

			// 해당 의상 소유 인벤토리에서 찾음.
			ItemInfo item = itemSponsorList.Find(x => x.itemIndex == index);

			if (item != null)
			{
				if (record.gainwayType != 1 && record.gainwayType != 6 && record.gainwayType != 7)
				{
					item.itemCount += record.duraction;
				}
			}
			else
			{
				// 해당 의상 소유 리스트에 추가
				ItemInfo itemInfo = new ItemInfo
				{
					itemIndex = index,
					isItemUse = false,
					isItemWear = false,
					itemCount = record.duraction,
				};

				itemSponsorList.Add(itemInfo);
			}

			AddRedMarkNotificationIcon(RedMarkNotification.Management, index);
		}

		/// <summary>
		/// Returns null when the item is not owned; an unknown type throws inside
		/// GetSponsorItemList before the null-conditional is reached.
		/// </summary>
		public ItemInfo GetSponsorItem(BF_Enum.eSponsorType sponsorType, int index)
		{
			var itemSponsorList = GetSponsorItemList(sponsorType);
			return itemSponsorList?.Find(x => x.itemIndex == index);
		}

		/// <summary>
		/// The list is indexed by the enum's integer value, so it must have a slot for every type
		/// used; 0 means nothing is equipped in that slot.
		/// </summary>
		public int GetUseSponsorItemIndex(BF_Enum.eSponsorType sponsorItem)
		{
			return _inventoryGroupBundle.useSponsorItemIndexList[(int) sponsorItem];
		}

		/// <summary>
		/// Removes the entry matching the index and does nothing when it is absent; equip slot,
		/// flags and red marks are left as they are.
		/// </summary>
		private void RemoveSponsorItem(BF_Enum.eSponsorType sponsorType, int index)
		{
			List<ItemInfo> itemSponsorList = GetSponsorItemList(sponsorType);

			ItemInfo item = itemSponsorList.Find(x => x.itemIndex == index);
			if (item != null)
			{
				itemSponsorList.Remove(item);
			}
		}

		/// <summary>
		/// Spends one use of the equipped sponsor item for this slot. For example, count 1 becomes
		/// 0, which clears the slot to 0, deletes the owned entry and drops its red mark. Counts
		/// already at 0 or below, such as -1, are not decremented, and an empty slot returns at
		/// once.
		/// </summary>
		public void SubSponsorItemCount(BF_Enum.eSponsorType sponsorType)
		{
			int useIndex = _inventoryGroupBundle.useSponsorItemIndexList[(int) sponsorType];

			if (useIndex == 0)
			{
				return;
			}

			List<ItemInfo> itemSponsorList = GetSponsorItemList(sponsorType);

			ItemInfo item = itemSponsorList.Find(x => x.itemIndex == useIndex);
			if (item != null)
			{
				if (item.itemCount > 0)
				{
					item.itemCount--;
					if (item.itemCount <= 0)
					{
						item.itemCount = 0;
						// The slot is cleared before the entry is removed so the equip index never
						// points at an item that is gone.
						_inventoryGroupBundle.useSponsorItemIndexList[(int) sponsorType] = 0; //의상 정보도 바꿔줌.
						itemSponsorList.Remove(item);
						TryRemoveRedMarkNotificationIcon(RedMarkNotification.Management, useIndex);
					}
				}
			}
		}

		/// <summary>
		/// The slot index is written even when the item is not owned; the isItemWear flags are only
		/// updated for an owned item, which becomes the single worn entry in that list.
		/// </summary>
		public void SetUseSponsorItem(BF_Enum.eSponsorType sponsorType, int index)
		{
			List<ItemInfo> itemSponsorList = GetSponsorItemList(sponsorType);

			ItemInfo item = itemSponsorList.Find(x => x.itemIndex == index);
			if (item != null)
			{
				foreach (var srcItem in itemSponsorList)
				{
					srcItem.isItemWear = (srcItem.itemIndex == index);
				}
			}

			_inventoryGroupBundle.useSponsorItemIndexList[(int) sponsorType] = index;
		}

		/// <summary>
		/// Applies the rewards one at a time in list order, each through AddRewardItem with the
		/// same location.
		/// </summary>
		public void AddRewardItems(List<RewardItemDesc> rewardItemDescs, ItemLearningLocation location)
		{
			rewardItemDescs.ForEach(x => AddRewardItem(x, location));
		}

		/// <summary>
		/// Sorts a reward by index range: 800 to 1600 go to the sponsor lists, -2 to 0 to currency,
		/// and everything else to AddItem. For example, 1203 becomes an Arm sponsor item, -1 adds
		/// Amount diamonds, and 10005 adds Amount lures. Amount is not used on the sponsor path,
		/// where the count comes from the table's duraction.
		/// </summary>
		public void AddRewardItem(RewardItemDesc rewardItemDesc, ItemLearningLocation location)
		{
			if (IsSponsorIndex(rewardItemDesc.Index))
			{
				AddSponsorItem(rewardItemDesc.Index);
			}
			else if (IsMoneyIndex(rewardItemDesc.Index))
			{
				// Currency lives on PlayerViewModel, resolved from the app container, not in the
				// inventory bundle.
				var viewModel = BF_App.Ioc.GetInstance<PlayerViewModel>();
				if (rewardItemDesc.Index == 0)
				{
					viewModel.AddGold(rewardItemDesc.Amount);
				}
				else if (rewardItemDesc.Index == -1)
				{
					viewModel.AddDiamond(rewardItemDesc.Amount);
				}
				else if (rewardItemDesc.Index == -2)
				{
					viewModel.AddExp(rewardItemDesc.Amount);
				}
			}
			else
			{
				AddItem(rewardItemDesc.Index, rewardItemDesc.Amount, location);
			}
		}

		/// <summary>
		/// Thresholds are tested from the top down, so each range is the gap below the previous
		/// one. For example, 650 fails 10000 and 700 and becomes a speed capsule. Indexes below 400
		/// match no branch and are dropped without notice.
		/// </summary>
		public void AddItem(int index, int amount, ItemLearningLocation location)
		{
			if (index >= 10000) AddItemLure(index, amount, location);
			else if (index >= 700) AddItemExpCapsule(index, amount, location);
			else if (index >= 600) AddItemSpeedCapsule(index, amount, location);
			else if (index >= 500) AddItemAttackCapsule(index, amount, location);
			else if (index >= 400) AddItemLine(index, amount, location);
		}

		/// <summary>
		/// Sends an existing ItemInfo to the index-based overload; only its itemIndex is used.
		/// </summary>
		public void AddSponsorItem(ItemInfo itemInfo)
		{
			AddSponsorItem(itemInfo.itemIndex);
		}

		/// <summary>
		/// Sorts by hundreds from 800 upward, with 1600 and above going to Uniform. For example,
		/// 1350 lands in PantsFront and 950 in Sunglasses; below 800 nothing happens.
		/// </summary>
		public void AddSponsorItem(int itemIndex)
		{
			if (itemIndex >= 1600)
			{
				AddSponsorItem(BF_Enum.eSponsorType.Uniform, itemIndex);
			}
			else if (itemIndex >= 1500)
			{
				AddSponsorItem(BF_Enum.eSponsorType.Boat, itemIndex);
			}
			else if (itemIndex >= 1400)
			{
				AddSponsorItem(BF_Enum.eSponsorType.PantsBack, itemIndex);
			}
			else if (itemIndex >= 1300)
			{
				AddSponsorItem(BF_Enum.eSponsorType.PantsFront, itemIndex);
			}
			else if (itemIndex >= 1200)
			{
				AddSponsorItem(BF_Enum.eSponsorType.Arm, itemIndex);
			}
			else if (itemIndex >= 1100)
			{
				AddSponsorItem(BF_Enum.eSponsorType.TShirtBack, itemIndex);
			}
			else if (itemIndex >= 1000)
			{
				AddSponsorItem(BF_Enum.eSponsorType.TShirtFront, itemIndex);
			}
			else if (itemIndex >= 900)
			{
				AddSponsorItem(BF_Enum.eSponsorType.Sunglasses, itemIndex);
			}
			else if (itemIndex >= 800)
			{
				AddSponsorItem(BF_Enum.eSponsorType.Cap, itemIndex);
			}
		}

		/// <summary>
		/// An existing stack grows only while below the table's stackAmount and is capped there by
		/// Mathf.Min. For example, with a cap of 99 and 95 owned, adding 10 gives 99. A first grant
		/// stores count as given, with no cap.
		/// </summary>
		public void AddItemLure(int index, int count, ItemLearningLocation location)
		{
			ItemInfo item = _inventoryGroupBundle.itemLureList.Find(x => x.itemIndex == index);
			if (item != null)
			{
				tbl_item record = BF_Table.Instance.GetTblItem(index);

				if (item.itemCount < record.stackAmount)
				{
					item.itemCount = Mathf.Min(item.itemCount + count, record.stackAmount);
				}
			}
			else
			{
				ItemInfo itemInfo = new ItemInfo
				{
					itemIndex = index,
					itemCount = count,
				};
				_inventoryGroupBundle.itemLureList.Add(itemInfo);
			}

			// Lucky-fish, quest and package grants set a Tacklebox red mark for this index; shop
			// purchases and locations not listed set none.
			switch (location)
			{
				case ItemLearningLocation.LuckyFishReward:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
				case ItemLearningLocation.QuestReward:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
				case ItemLearningLocation.PuchaseShop:
					// 구매한 상품은 보러가지 않음.
					break;
				case ItemLearningLocation.Package:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
			}

			// Listeners are raised after the list and the red mark are updated, so they see the
			// final count.
			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// Returns null when the lure index is not owned.
		/// </summary>
		public ItemInfo GetItemLure(int _index)
		{
			return _inventoryGroupBundle.itemLureList.Find(x => x.itemIndex == _index);
		}

		/// <summary>
		/// Returns the stored list itself, not a copy.
		/// </summary>
		public List<ItemInfo> GetItemLureList()
		{
			return _inventoryGroupBundle.itemLureList;
		}

		/// <summary>
		/// Listeners are raised even when no entry matched and nothing was removed.
		/// </summary>
		private void RemoveItemLure(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemLureList.Find(x => x.itemIndex == _index);
			if (item != null)
			{
				_inventoryGroupBundle.itemLureList.Remove(
					_inventoryGroupBundle.itemLureList.Find(x => x.itemIndex == _index));
			}

			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// Spends one of the equipped lure, keeping its entry in the list. The count is not
		/// clamped, so only the step that lands exactly on 0 clears the red mark. With no lure
		/// equipped, listeners are still raised.
		/// </summary>
		public void SubItemLureCount()
		{
			if (_inventoryGroupBundle.useLureItemIndex == 0)
			{
				_onChangeItem.CallSafe();
				return;
			}

			var itemInfo = _inventoryGroupBundle.itemLureList.Find(x => x.itemIndex == _inventoryGroupBundle.useLureItemIndex);
			if (itemInfo != null)
			{
				itemInfo.itemCount--;

				if (itemInfo.itemCount == 0)
				{
					TryRemoveRedMarkNotificationIcon(RedMarkNotification.Taklebox, _inventoryGroupBundle.useLureItemIndex);
				}
			}

			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// For an owned index, it becomes the single worn entry and the equipped index. An unknown
		/// index leaves both unchanged but still raises listeners.
		/// </summary>
		public void SetUseLure(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemLureList.Find(x => x.itemIndex == _index);
			if (item != null)
			{
				for (int i = 0; i < _inventoryGroupBundle.itemLureList.Count; ++i)
				{
					if (_inventoryGroupBundle.itemLureList[i].itemIndex == _index)
					{
						_inventoryGroupBundle.itemLureList[i].isItemWear = true;
					}
					else
					{
						_inventoryGroupBundle.itemLureList[i].isItemWear = false;
					}
				}

				_inventoryGroupBundle.useLureItemIndex = _index;
			}

			_onChangeItem.CallSafe();
		}

		public int GetUseLure()
		{
			return _inventoryGroupBundle.useLureItemIndex;
		}

		/// <summary>
		/// Same capping as AddItemLure done in two steps: add, then clamp at stackAmount. For
		/// example, with a cap of 50 and 48 owned, adding 5 gives 53, which is set back to 50. A
		/// stack already at the cap is left unchanged, and a new entry starts at count with no cap.
		/// </summary>
		public void AddItemLine(int index, int count, ItemLearningLocation location)
		{
			ItemInfo item = _inventoryGroupBundle.itemLineList.Find(x => x.itemIndex == index);
			if (item != null)
			{
				if (_inventoryGroupBundle.itemLineList.Find(x => x.itemIndex == index).itemCount <
				    BF_Table.Instance.GetTblItem(index).stackAmount)
				{
					_inventoryGroupBundle.itemLineList.Find(x => x.itemIndex == index).itemCount += count;
					// Item의 최대 보유 개수가 TBL_Item_Stack 컬럼값을 넘으려고 할 때
					if (_inventoryGroupBundle.itemLineList.Find(x => x.itemIndex == index).itemCount >=
					    BF_Table.Instance.GetTblItem(index).stackAmount)
					{
						// TBL_Item_Stack 컬럼값까지만 보유하도록 함.
						_inventoryGroupBundle.itemLineList.Find(x => x.itemIndex == index).itemCount =
							BF_Table.Instance.GetTblItem(index).stackAmount;
					}
				}
			}
			else
			{
				ItemInfo itemInfo = new ItemInfo
				{
					itemIndex = index,
					isItemWear = false,
					isItemUse = false,
					itemCount = count,
				};
				_inventoryGroupBundle.itemLineList.Add(itemInfo);
			}

			switch (location)
			{
				case ItemLearningLocation.LuckyFishReward:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
				case ItemLearningLocation.QuestReward:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
				case ItemLearningLocation.PuchaseShop:
					// 구매한 상품은 보러가지 않음.
					break;
				case ItemLearningLocation.Package:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
			}

			_onChangeItem.CallSafe();
		}

		public ItemInfo GetItemLine(int _index)
		{
			return _inventoryGroupBundle.itemLineList.Find(x => x.itemIndex == _index);
		}

		public List<ItemInfo> GetItemLineList()
		{
			return _inventoryGroupBundle.itemLineList;
		}

		private void RemoveItemLine(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemLineList.Find(x => x.itemIndex == _index);
			if (item != null)
			{
				_inventoryGroupBundle.itemLineList.Remove(
					_inventoryGroupBundle.itemLineList.Find(x => x.itemIndex == _index));
			}

			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// Same decrement and zero rule as SubItemLureCount, applied to the equipped line.
		/// </summary>
		public void SubItemLineCount()
		{
			if (_inventoryGroupBundle.useLineItemIndex == 0)
			{
				_onChangeItem.CallSafe();
				return;
			}

			var itemInfo = _inventoryGroupBundle.itemLineList.Find(x => x.itemIndex == _inventoryGroupBundle.useLineItemIndex);
			if (itemInfo != null)
			{
				itemInfo.itemCount--;
				if (itemInfo.itemCount == 0)
				{
					TryRemoveRedMarkNotificationIcon(RedMarkNotification.Taklebox, _inventoryGroupBundle.useLineItemIndex);
				}
			}

			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// For an owned line, it becomes the single worn entry and the equipped index; unlike
		/// SetUseLure, listeners are not raised.
		/// </summary>
		public void SetUseLine(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemLineList.Find(x => x.itemIndex == _index);
			if (item != null)
			{
				for (int i = 0; i < _inventoryGroupBundle.itemLineList.Count; ++i)
				{
					if (_inventoryGroupBundle.itemLineList[i].itemIndex == _index)
					{
						_inventoryGroupBundle.itemLineList[i].isItemWear = true;
					}
					else
					{
						_inventoryGroupBundle.itemLineList[i].isItemWear = false;
					}
				}

				_inventoryGroupBundle.useLineItemIndex = _index;
			}
		}

		public int GetUseLine()
		{
			return _inventoryGroupBundle.useLineItemIndex;
		}

		/// <summary>
		/// Only the first grant of a badge does anything: it adds an entry with the given count and
		/// sets a Management red mark. Repeat grants leave the count unchanged.
		/// </summary>
		public void AddItemBadge(int _index, int _count)
		{
			ItemInfo item = _inventoryGroupBundle.itemBadgeList.Find(x => x.itemIndex == _index);
			if (item == null)
			{
				ItemInfo itemInfo = new ItemInfo();
				itemInfo.itemIndex = _index;
				itemInfo.isItemUse = false;
				itemInfo.isItemWear = false;
				itemInfo.itemCount = _count;
				_inventoryGroupBundle.itemBadgeList.Add(itemInfo);

				AddRedMarkNotificationIcon(RedMarkNotification.Management, _index);
			}
		}

		public ItemInfo GetItemBadge(int _index)
		{
			return _inventoryGroupBundle.itemBadgeList.Find(x => x.itemIndex == _index);
		}

		public List<ItemInfo> GetItemBadgeList()
		{
			return _inventoryGroupBundle.itemBadgeList;
		}

		/// <summary>
		/// Setting BadgeIndex.Value also stores the choice in the bundle through the constructor's
		/// subscription; an unowned index changes nothing.
		/// </summary>
		public void SetUseBadge(int index)
		{
			ItemInfo item = _inventoryGroupBundle.itemBadgeList.Find(x => x.itemIndex == index);
			if (item != null)
			{
				for (int i = 0; i < _inventoryGroupBundle.itemBadgeList.Count; ++i)
				{
					if (_inventoryGroupBundle.itemBadgeList[i].itemIndex == index)
					{
						_inventoryGroupBundle.itemBadgeList[i].isItemWear = true;
					}
					else
					{
						_inventoryGroupBundle.itemBadgeList[i].isItemWear = false;
					}
				}

				BadgeIndex.Value = index;
			}
		}

		/// <summary>
		/// Capsules keep two separate states per entry: isItemWear follows the wear index set by
		/// SetWear, and isItemUse is set by SetUse. Bonus getters need both to point at the same
		/// entry. Stack capping here matches AddItemLine.
		/// </summary>
		public void AddItemAttackCapsule(int index, int count, ItemLearningLocation location)
		{
			ItemInfo item = _inventoryGroupBundle.itemAttackCapsuleList.Find(x => x.itemIndex == index);
			if (item != null)
			{
				if (_inventoryGroupBundle.itemAttackCapsuleList.Find(x => x.itemIndex == index).itemCount <
				    BF_Table.Instance.GetTblItem(index).stackAmount)
				{
					_inventoryGroupBundle.itemAttackCapsuleList.Find(x => x.itemIndex == index).itemCount += count;
					if (_inventoryGroupBundle.itemAttackCapsuleList.Find(x => x.itemIndex == index).itemCount >=
					    BF_Table.Instance.GetTblItem(index).stackAmount)
					{
						// 무조건 TBL_Item_Stack 컬럼값까지만 보유하도록 함
						_inventoryGroupBundle.itemAttackCapsuleList.Find(x => x.itemIndex == index).itemCount =
							BF_Table.Instance.GetTblItem(index).stackAmount;
					}
				}
			}
			else
			{
				ItemInfo itemInfo = new ItemInfo();
				itemInfo.itemIndex = index;
				itemInfo.isItemWear = false;
				itemInfo.isItemUse = false;
				itemInfo.itemCount = count;
				_inventoryGroupBundle.itemAttackCapsuleList.Add(itemInfo);
			}

			switch (location)
			{
				case ItemLearningLocation.LuckyFishReward:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
				case ItemLearningLocation.QuestReward:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
				case ItemLearningLocation.PuchaseShop:
					// 구매한 상품은 보러가지 않음.
					break;
				case ItemLearningLocation.Package:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
			}

			_onChangeItem.CallSafe();
		}

		public ItemInfo GetItemAttackCapsule(int _index)
		{
			return _inventoryGroupBundle.itemAttackCapsuleList.Find(x => x.itemIndex == _index);
		}

		public List<ItemInfo> GetItemAttackCapsuleList()
		{
			return _inventoryGroupBundle.itemAttackCapsuleList;
		}

		/// <summary>
		/// Moves the use flag to the matching entry only; the wear index is not touched and
		/// listeners are not raised.
		/// </summary>
		public void SetUseAttackCapsule(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemAttackCapsuleList.Find(x => x.itemIndex == _index);
			if (item != null)
			{
				for (int i = 0; i < _inventoryGroupBundle.itemAttackCapsuleList.Count; ++i)
				{
					if (_inventoryGroupBundle.itemAttackCapsuleList[i].itemIndex == _index)
					{
						_inventoryGroupBundle.itemAttackCapsuleList[i].isItemUse = true;
					}
					else
					{
						_inventoryGroupBundle.itemAttackCapsuleList[i].isItemUse = false;
					}
				}
			}
		}

		/// <summary>
		/// 0 means no attack capsule is worn.
		/// </summary>
		public int GetWearAttackCapsule()
		{
			return _inventoryGroupBundle.wearAttackCapsuleItemIndex;
		}

		/// <summary>
		/// An owned index becomes the single worn entry and is stored as the wear index; an unknown
		/// index clears the wear index to 0.
		/// </summary>
		public void SetWearAttackCapsule(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemAttackCapsuleList.Find(x => x.itemIndex == _index);
			if (item != null)
			{
				for (int i = 0; i < _inventoryGroupBundle.itemAttackCapsuleList.Count; ++i)
				{
					if (_inventoryGroupBundle.itemAttackCapsuleList[i].itemIndex == _index)
					{
						_inventoryGroupBundle.itemAttackCapsuleList[i].isItemWear = true;
					}
					else
					{
						_inventoryGroupBundle.itemAttackCapsuleList[i].isItemWear = false;
					}

					_inventoryGroupBundle.wearAttackCapsuleItemIndex = _index;
				}
			}
			else
			{
				_inventoryGroupBundle.wearAttackCapsuleItemIndex = 0;
			}

			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// Returns false when the wear index matches no owned entry, including when it is 0.
		/// </summary>
		public Boolean GetUseAttackCapsule()
		{
			Boolean isWearUse = false;
			if (_inventoryGroupBundle.itemAttackCapsuleList.Find(x =>
				x.itemIndex == _inventoryGroupBundle.wearAttackCapsuleItemIndex) != null)
			{
				isWearUse = _inventoryGroupBundle.itemAttackCapsuleList
					.Find(x => x.itemIndex == _inventoryGroupBundle.wearAttackCapsuleItemIndex).isItemUse;
			}

			return isWearUse;
		}

		/// <summary>
		/// Spends one use only when the entry is flagged in use; at 0 it clears both flags and the
		/// wear index but keeps the entry with count 0.
		/// </summary>
		public void SetSubAttackCapsule(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemAttackCapsuleList.Find(x => x.itemIndex == _index);

			if (item != null && item.isItemUse)
			{
				item.itemCount--;

				if (item.itemCount <= 0)
				{
					item.isItemUse = false;
					item.isItemWear = false;
					item.itemCount = 0;

					_inventoryGroupBundle.wearAttackCapsuleItemIndex = 0;
				}
			}

			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// Same two-step add-then-clamp as AddItemAttackCapsule, applied to speed capsules.
		/// </summary>
		public void AddItemSpeedCapsule(int index, int count, ItemLearningLocation location)
		{
			ItemInfo item = _inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == index);
			if (item != null)
			{
				if (_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == index).itemCount <
				    BF_Table.Instance.GetTblItem(index).stackAmount)
				{
					_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == index).itemCount += count;

					if (_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == index).itemCount >=
					    BF_Table.Instance.GetTblItem(index).stackAmount)
					{
						// 무조건 TBL_Item_Stack 컬럼값까지만 보유하도록 함
						_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == index).itemCount =
							BF_Table.Instance.GetTblItem(index).stackAmount;
					}
				}
			}
			else
			{
				ItemInfo itemInfo = new ItemInfo();
				itemInfo.itemIndex = index;
				itemInfo.isItemUse = false;
				itemInfo.isItemWear = false;
				itemInfo.itemCount = count;
				_inventoryGroupBundle.itemSpeedCapsuleList.Add(itemInfo);
			}

			switch (location)
			{
				case ItemLearningLocation.LuckyFishReward:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
				case ItemLearningLocation.QuestReward:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
				case ItemLearningLocation.PuchaseShop:
					// 구매한 상품은 보러가지 않음.
					break;
				case ItemLearningLocation.Package:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
			}

			_onChangeItem.CallSafe();
		}

		public ItemInfo GetItemSpeedCapsule(int _index)
		{
			return _inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == _index);
		}

		public List<ItemInfo> GetItemSpeedCapsuleList()
		{
			return _inventoryGroupBundle.itemSpeedCapsuleList;
		}

		/// <summary>
		/// Moves the use flag to the matching speed capsule; the wear index is left as is and
		/// listeners are not raised.
		/// </summary>
		public void SetUseSpeedCapsule(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == _index);
			if (item != null)
			{
				for (int i = 0; i < _inventoryGroupBundle.itemSpeedCapsuleList.Count; ++i)
				{
					if (_inventoryGroupBundle.itemSpeedCapsuleList[i].itemIndex == _index)
					{
						_inventoryGroupBundle.itemSpeedCapsuleList[i].isItemUse = true;
					}
					else
					{
						_inventoryGroupBundle.itemSpeedCapsuleList[i].isItemUse = false;
					}
				}
			}
		}

		public int GetWearSpeedCapsule()
		{
			return _inventoryGroupBundle.wearSpeedCapsuleItemIndex;
		}

		/// <summary>
		/// At 0 the use flag and wear index are cleared, but isItemWear stays set on the entry.
		/// </summary>
		public void SetSubSpeedCapsule(int _index)
		{
			if (_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == _index) != null)
			{
				if (_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).isItemUse)
				{
					_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).itemCount--;

					if (_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).itemCount <= 0)
					{
						//비우지 않고 갯수만 0으로 함
						_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).isItemUse = false;
						_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).itemCount = 0;

						_inventoryGroupBundle.wearSpeedCapsuleItemIndex = 0;
					}
				}
			}

			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// An owned index becomes the single worn speed capsule and the wear index; an unknown one
		/// resets the wear index to 0.
		/// </summary>
		public void SetWearSpeedCapsule(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == _index);

			if (item != null)
			{
				for (int i = 0; i < _inventoryGroupBundle.itemSpeedCapsuleList.Count; ++i)
				{
					if (_inventoryGroupBundle.itemSpeedCapsuleList[i].itemIndex == _index)
					{
						_inventoryGroupBundle.itemSpeedCapsuleList[i].isItemWear = true;
					}
					else
					{
						_inventoryGroupBundle.itemSpeedCapsuleList[i].isItemWear = false;
					}
				}

				_inventoryGroupBundle.wearSpeedCapsuleItemIndex = _index;
			}
			else
			{
				_inventoryGroupBundle.wearSpeedCapsuleItemIndex = 0;
			}

			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// True only when the worn speed capsule exists in the list and has its use flag set.
		/// </summary>
		public Boolean GetUseSpeedCapsule()
		{
			Boolean isWearUse = false;
			if (_inventoryGroupBundle.itemSpeedCapsuleList.Find(x =>
				x.itemIndex == _inventoryGroupBundle.wearSpeedCapsuleItemIndex) != null)
			{
				isWearUse = _inventoryGroupBundle.itemSpeedCapsuleList
					.Find(x => x.itemIndex == _inventoryGroupBundle.wearSpeedCapsuleItemIndex).isItemUse;
			}

			return isWearUse;
		}

		/// <summary>
		/// Same add-then-clamp at stackAmount as the other capsule lists.
		/// </summary>
		public void AddItemExpCapsule(int index, int count, ItemLearningLocation location)
		{
			ItemInfo item = _inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == index);

			if (item != null)
			{
				if (_inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == index).itemCount <
				    BF_Table.Instance.GetTblItem(index).stackAmount)
				{
					_inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == index).itemCount += count;

					if (_inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == index).itemCount >=
					    BF_Table.Instance.GetTblItem(index).stackAmount)
					{
						// 무조건 TBL_Item_Stack 컬럼값까지만 보유하도록 함
						_inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == index).itemCount =
							BF_Table.Instance.GetTblItem(index).stackAmount;
					}
				}
			}
			else
			{
				ItemInfo itemInfo = new ItemInfo();
				itemInfo.itemIndex = index;
				itemInfo.isItemWear = false;
				itemInfo.isItemUse = false;
				itemInfo.itemCount = count;
				_inventoryGroupBundle.itemExpCapsuleList.Add(itemInfo);
			}

			switch (location)
			{
				case ItemLearningLocation.LuckyFishReward:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
				case ItemLearningLocation.QuestReward:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
				case ItemLearningLocation.PuchaseShop:
					// 구매한 상품은 보러가지 않음.
					break;
				case ItemLearningLocation.Package:
					AddRedMarkNotificationIcon(RedMarkNotification.Taklebox, index);
					break;
			}

			_onChangeItem.CallSafe();
		}

		public ItemInfo GetItemExpCapsule(int _index)
		{
			return _inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == _index);
		}

		public List<ItemInfo> GetItemExpCapsuleList()
		{
			return _inventoryGroupBundle.itemExpCapsuleList;
		}

		/// <summary>
		/// Moves the use flag only; wear state and listeners are untouched.
		/// </summary>
		public void SetUseExpCapsule(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == _index);
			if (item != null)
			{
				for (int i = 0; i < _inventoryGroupBundle.itemExpCapsuleList.Count; ++i)
				{
					if (_inventoryGroupBundle.itemExpCapsuleList[i].itemIndex == _index)
					{
						_inventoryGroupBundle.itemExpCapsuleList[i].isItemUse = true;
					}
					else
					{
						_inventoryGroupBundle.itemExpCapsuleList[i].isItemUse = false;
					}
				}
			}
		}

		public int GetWearExpCapsule()
		{
			return _inventoryGroupBundle.wearExpCapsuleItemIndex;
		}

		/// <summary>
		/// An owned index becomes the single worn exp capsule; an unknown index clears the wear
		/// index to 0.
		/// </summary>
		public void SetWearExpCapsule(int _index)
		{
			ItemInfo item = _inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == _index);
			if (item != null)
			{
				for (int i = 0; i < _inventoryGroupBundle.itemExpCapsuleList.Count; ++i)
				{
					if (_inventoryGroupBundle.itemExpCapsuleList[i].itemIndex == _index)
					{
						_inventoryGroupBundle.itemExpCapsuleList[i].isItemWear = true;
					}
					else
					{
						_inventoryGroupBundle.itemExpCapsuleList[i].isItemWear = false;
					}
				}

				_inventoryGroupBundle.wearExpCapsuleItemIndex = _index;
			}
			else
			{
				_inventoryGroupBundle.wearExpCapsuleItemIndex = 0;
			}

			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// True only when the worn exp capsule exists and is flagged in use, which is what
		/// GetExpByCapsule checks.
		/// </summary>
		public Boolean GetUseExpCapsule()
		{
			Boolean isWearUse = false;
			if (_inventoryGroupBundle.itemExpCapsuleList.Find(x =>
				x.itemIndex == _inventoryGroupBundle.wearExpCapsuleItemIndex) != null)
			{
				isWearUse = _inventoryGroupBundle.itemExpCapsuleList
					.Find(x => x.itemIndex == _inventoryGroupBundle.wearExpCapsuleItemIndex).isItemUse;
			}

			return isWearUse;
		}

		/// <summary>
		/// Like SetSubSpeedCapsule, it clears the use flag and wear index at 0 but keeps the entry
		/// and its wear flag.
		/// </summary>
		public void SetSubExpCapsule(int _index)
		{
			if (_inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == _index) != null)
			{
				if (_inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == _index).isItemUse)
				{
					_inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == _index).itemCount--;

					if (_inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == _index).itemCount <= 0)
					{
						//비우지 않고 갯수만 0으로 함
						_inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == _index).isItemUse = false;
						_inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == _index).itemCount = 0;

						_inventoryGroupBundle.wearExpCapsuleItemIndex = 0;
					}
				}
			}

			_onChangeItem.CallSafe();
		}

		/// <summary>
		/// Spends one use of every worn capsule whose isItemWear is set, then one use of every
		/// equipped sponsor item. For example, an attack capsule with count 1 reaches 0, which
		/// clears its wear flag, resets the wear index and drops its Tacklebox red mark. Entries
		/// stay in their lists, and the change callback is not raised here.
		/// </summary>
		public void ConsumeItemsInFighting()
		{
			ItemInfo attackCapsule =
				_inventoryGroupBundle.itemAttackCapsuleList.Find(x => x.itemIndex == GetWearAttackCapsule());
			ItemInfo speedCapsule =
				_inventoryGroupBundle.itemSpeedCapsuleList.Find(x => x.itemIndex == GetWearSpeedCapsule());
			ItemInfo expCapsule = _inventoryGroupBundle.itemExpCapsuleList.Find(x => x.itemIndex == GetWearExpCapsule());

			if (attackCapsule != null && attackCapsule.isItemWear)
			{
				if ((attackCapsule.itemCount -= 1) <= 0)
				{
					attackCapsule.isItemWear = false;
					_inventoryGroupBundle.wearAttackCapsuleItemIndex = 0;
					TryRemoveRedMarkNotificationIcon(RedMarkNotification.Taklebox, attackCapsule.itemIndex);
				}
			}

			if (speedCapsule != null && speedCapsule.isItemWear)
			{
				if ((speedCapsule.itemCount -= 1) <= 0)
				{
					speedCapsule.isItemWear = false;
					_inventoryGroupBundle.wearSpeedCapsuleItemIndex = 0;
					TryRemoveRedMarkNotificationIcon(RedMarkNotification.Taklebox, speedCapsule.itemIndex);
				}
			}

			// On reaching 0 this branch clears isItemUse, where the attack and speed branches
			// clear isItemWear.
			if (expCapsule != null && expCapsule.isItemWear)
			{
				if ((expCapsule.itemCount -= 1) <= 0)
				{
					expCapsule.isItemUse = false;
					_inventoryGroupBundle.wearExpCapsuleItemIndex = 0;
					TryRemoveRedMarkNotificationIcon(RedMarkNotification.Taklebox, expCapsule.itemIndex);
				}
			}

			// Walks every enum value from Cap up to but not including Max, so every slot type must
			// fall in that range. Slots at 0 or below are skipped before SubSponsorItemCount is
			// called.
			for (BF_Enum.eSponsorType i = BF_Enum.eSponsorType.Cap; i < BF_Enum.eSponsorType.Max; ++i)
			{
				if (GetUseSponsorItemIndex(i) <= 0)
					continue;
				
				SubSponsorItemCount(i);
			}
		}

		/// <summary>
		/// Stores the rod index without checking ownership, then raises listeners.
		/// </summary>
		public void SetUseRod(int _index)
		{
			_inventoryGroupBundle.useRodItemIndex = _index;
			_onChangeItem.CallSafe();
		}

		public int GetUseRod()
		{
			return _inventoryGroupBundle.useRodItemIndex;
		}

		/// <summary>
		/// Stores the reel index without checking ownership, then raises listeners.
		/// </summary>
		public void SetUseReel(int _index)
		{
			_inventoryGroupBundle.useReelItemIndex = _index;
			_onChangeItem.CallSafe();
		}

		public int GetUseReel()
		{
			return _inventoryGroupBundle.useReelItemIndex;
		}

		/// <summary>
		/// Stored timestamps are returned and replaced as given; no time logic is applied here.
		/// </summary>
		public DateTime GetLureRePurchaseTime()
		{
			return _inventoryGroupBundle.lureRePurcahseTime;
		}

		public DateTime GetLineRePurchaseTime()
		{
			return _inventoryGroupBundle.lineRePurcahseTime;
		}

		public void SetLureRePurchaseTime(DateTime _time)
		{
			_inventoryGroupBundle.lureRePurcahseTime = _time;
		}

		public void SetLineRePurchaseTime(DateTime _time)
		{
			_inventoryGroupBundle.lineRePurcahseTime = _time;
		}

		/// <summary>
		/// A missing key returns a default DateTime. Only keys seeded by the constructor, 0 to 5
		/// when it filled an empty dictionary, can be set later.
		/// </summary>
		public DateTime GetAdRewardTime(int index)
		{
			if (_inventoryGroupBundle.adRewardTimeDic.ContainsKey(index))
			{
				return _inventoryGroupBundle.adRewardTimeDic[index];
			}

			return new DateTime();
		}

		/// <summary>
		/// Setting a key that was never seeded is ignored, not added.
		/// </summary>
		public void SetAdRewardTime(int index, DateTime time)
		{
			if (_inventoryGroupBundle.adRewardTimeDic.ContainsKey(index))
			{
				_inventoryGroupBundle.adRewardTimeDic[index] = time;
			}
		}

		/// <summary>
		/// A missing key returns 0.
		/// </summary>
		public int GetAdRewardCnt(int index)
		{
			if (_inventoryGroupBundle.adRewardCntDic.ContainsKey(index))
			{
				return _inventoryGroupBundle.adRewardCntDic[index];
			}

			return 0;
		}

		/// <summary>
		/// Like SetAdRewardTime, only existing keys are updated.
		/// </summary>
		public void SetAdRewardCnt(int index, int cnt)
		{
			if (_inventoryGroupBundle.adRewardCntDic.ContainsKey(index))
			{
				_inventoryGroupBundle.adRewardCntDic[index] = cnt;
			}
		}

		/// <summary>
		/// Builds the key from the enum name and the index padded to at least two digits. For
		/// example, Taklebox with 5 gives "Taklebox-05", and 10003 stays "Taklebox-10003".
		/// </summary>
		private static string GetRedMarkNotificationKey(RedMarkNotification notification, int itemIndex = 0)
		{
			return $"{notification}-{itemIndex:00}";
		}

		/// <summary>
		/// After the key is stored, the matching tackle-box or management red-mark display is
		/// refreshed; other notification values are stored without a refresh.
		/// </summary>
		public void AddRedMarkNotificationIcon(RedMarkNotification notification, int itemIndex = 0)
		{
			var viewModel = BF_App.Ioc.GetInstance<NotificationIconViewModel>();
			viewModel.Add(GetRedMarkNotificationKey(notification, itemIndex));

			switch (notification)
			{
				case RedMarkNotification.Taklebox:
					BF_UiManager.Instance.RedMarkNotificationRefresh_TackleBox();
					break;
				case RedMarkNotification.Management:
					BF_UiManager.Instance.RedMarkNotificationRefresh_Management();
					break;
			}
		}

		public bool IsVisibleRedMarkNotificationIcon(RedMarkNotification notification, int itemIndex = 0)
		{
			var viewModel = BF_App.Ioc.GetInstance<NotificationIconViewModel>();
			return viewModel.ContainsKey(GetRedMarkNotificationKey(notification, itemIndex));
		}

		/// <summary>
		/// Builds one key per index and returns the view model's ContainsKeysOr result for the
		/// whole set.
		/// </summary>
		public bool IsVisibleRedMarkNotificationIcons(RedMarkNotification notification, int[] itemIndex)
		{
			var viewModel = BF_App.Ioc.GetInstance<NotificationIconViewModel>();
			string[] strArray = new string[itemIndex.Length];

			for (int i = 0; i < strArray.Length; i++)
			{
				strArray[i] = GetRedMarkNotificationKey(notification, itemIndex[i]);
			}

			return viewModel.ContainsKeysOr(strArray);
		}

		/// <summary>
		/// Removes the key and refreshes the matching red-mark display in the same way
		/// AddRedMarkNotificationIcon does after adding.
		/// </summary>
		public void TryRemoveRedMarkNotificationIcon(RedMarkNotification notification, int itemIndex = 0)
		{
			var viewModel = BF_App.Ioc.GetInstance<NotificationIconViewModel>();
			viewModel.Remove(GetRedMarkNotificationKey(notification, itemIndex));

			switch (notification)
			{
				case RedMarkNotification.Taklebox:
					BF_UiManager.Instance.RedMarkNotificationRefresh_TackleBox();
					break;
				case RedMarkNotification.Management:
					BF_UiManager.Instance.RedMarkNotificationRefresh_Management();
					break;
			}
		}

		/// <summary>
		/// Collects every owned lure index and checks all their Tacklebox keys together; an empty
		/// list yields an empty key array.
		/// </summary>
		public bool IsLureRedMarkNotificationIcon()
		{
			if (GetItemLureList() != null)
			{
				var itemInfo = GetItemLureList();
				int[] itemIndexInfo = new int[itemInfo.Count];
				for (var i = 0; i < itemIndexInfo.Length; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				return IsVisibleRedMarkNotificationIcons(RedMarkNotification.Taklebox, itemIndexInfo);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Same check as IsLureRedMarkNotificationIcon, run over the owned lines.
		/// </summary>
		public bool IsLineRedMarkNotificationIcon()
		{
			if (GetItemLineList() != null)
			{
				var itemInfo = GetItemLineList();
				int[] itemIndexInfo = new int[itemInfo.Count];
				for (var i = 0; i < itemIndexInfo.Length; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				return IsVisibleRedMarkNotificationIcons(RedMarkNotification.Taklebox, itemIndexInfo);
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Checks the attack, speed and exp capsule lists separately and returns true if any of
		/// them has a Tacklebox mark.
		/// </summary>
		public bool IsCapsuleRedMarkNotificationIcon()
		{
			bool b1, b2, b3;

			if (GetItemAttackCapsuleList() != null)
			{
				var itemInfo = GetItemAttackCapsuleList();
				int[] itemIndexInfo = new int[itemInfo.Count];
				for (var i = 0; i < itemIndexInfo.Length; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b1 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Taklebox, itemIndexInfo);
			}
			else
			{
				b1 = false;
			}

			if (GetItemSpeedCapsuleList() != null)
			{
				var itemInfo = GetItemSpeedCapsuleList();
				int[] itemIndexInfo = new int[itemInfo.Count];

				for (var i = 0; i < itemIndexInfo.Length; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b2 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Taklebox, itemIndexInfo);
			}
			else
			{
				b2 = false;
			}

			if (GetItemExpCapsuleList() != null)
			{
				var itemInfo = GetItemExpCapsuleList();
				int[] itemIndexInfo = new int[itemInfo.Count];

				for (var i = 0; i < itemIndexInfo.Length; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b3 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Taklebox, itemIndexInfo);
			}
			else
			{
				b3 = false;
			}

			return ((b1 || b2 || b3) ? true : false);
		}

		/// <summary>
		/// Returns five flags in fixed order: cap or sunglasses, front or back T-shirt or arm,
		/// front or back pants, boat, and uniform. Callers rely on that position order, and each
		/// flag checks Management keys for every owned index in its lists.
		/// </summary>
		public bool[] IsManagementSponsorRedMarkNotificationIcon()
		{
			bool b1, b2, b3, b4, b5, b6, b7, b8, b9;

			if (GetSponsorItemList(BF_Enum.eSponsorType.Cap) != null)
			{
				var itemInfo = GetSponsorItemList(BF_Enum.eSponsorType.Cap);
				int[] itemIndexInfo = new int[itemInfo.Count];

				for (var i = 0; i < itemInfo.Count; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b1 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, itemIndexInfo);
			}
			else
			{
				b1 = false;
			}

			if (GetSponsorItemList(BF_Enum.eSponsorType.Sunglasses) != null)
			{
				var itemInfo = GetSponsorItemList(BF_Enum.eSponsorType.Sunglasses);
				int[] itemIndexInfo = new int[itemInfo.Count];
				for (var i = 0; i < itemInfo.Count; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b2 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, itemIndexInfo);
			}
			else
			{
				b2 = false;
			}

			b3 = ((b1 || b2) ? true : false);

			if (GetSponsorItemList(BF_Enum.eSponsorType.TShirtFront) != null)
			{
				var itemInfo = GetSponsorItemList(BF_Enum.eSponsorType.TShirtFront);

				int[] itemIndexInfo = new int[itemInfo.Count];
				for (var i = 0; i < itemInfo.Count; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b4 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, itemIndexInfo);
			}
			else
			{
				b4 = false;
			}

			if (GetSponsorItemList(BF_Enum.eSponsorType.TShirtBack) != null)
			{
				var itemInfo = GetSponsorItemList(BF_Enum.eSponsorType.TShirtBack);

				int[] itemIndexInfo = new int[itemInfo.Count];
				for (var i = 0; i < itemInfo.Count; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b5 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, itemIndexInfo);
			}
			else
			{
				b5 = false;
			}

			if (GetSponsorItemList(BF_Enum.eSponsorType.Arm) != null)
			{
				var itemInfo = GetSponsorItemList(BF_Enum.eSponsorType.Arm);

				int[] itemIndexInfo = new int[itemInfo.Count];
				for (var i = 0; i < itemInfo.Count; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}
				
				b6 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, itemIndexInfo);
			}
			else
			{
				b6 = false;
			}

			b7 = ((b6 || b5 || b4) ? true : false);

			if (GetSponsorItemList(BF_Enum.eSponsorType.PantsFront) != null)
			{
				var itemInfo = GetSponsorItemList(BF_Enum.eSponsorType.PantsFront);
				int[] itemIndexInfo = new int[itemInfo.Count];
                for (var i = 0; i < itemInfo.Count; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b8 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, itemIndexInfo);
			}
			else
			{
				b8 = false;
			}

			if (GetSponsorItemList(BF_Enum.eSponsorType.PantsBack) != null)
			{
				var itemInfo = GetSponsorItemList(BF_Enum.eSponsorType.PantsBack);
				int[] itemIndexInfo = new int[itemInfo.Count];

                for (var i = 0; i < itemInfo.Count; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b9 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, itemIndexInfo);
			}
			else
			{
				b9 = false;
			}

			var b10 = ((b9 || b8) ? true : false);

			bool b11;

			if (GetSponsorItemList(BF_Enum.eSponsorType.Boat) != null)
			{
				var itemInfo = GetSponsorItemList(BF_Enum.eSponsorType.Boat);
				int[] itemIndexInfo = new int[itemInfo.Count];
				for (var i = 0; i < itemInfo.Count; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b11 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, itemIndexInfo);
			}
			else
			{
				b11 = false;
			}

			bool b12;
			if (GetSponsorItemList(BF_Enum.eSponsorType.Uniform) != null)
			{
				var itemInfo = GetSponsorItemList(BF_Enum.eSponsorType.Uniform);
				int[] itemIndexInfo = new int[itemInfo.Count];

				for (var i = 0; i < itemInfo.Count; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				b12 = IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, itemIndexInfo);
			}
			else
			{
				b12 = false;
			}

			return new bool[] {b3, b7, b10, b11, b12};
		}

		/// <summary>
		/// Checks the Management keys of every owned badge together.
		/// </summary>
		public bool IsManagementBadgeRedMarkNotificationIcon()
		{
			if (GetItemBadgeList() != null)
			{
				var itemInfo = GetItemBadgeList();
				int[] itemIndexInfo = new int[itemInfo.Count];

				for (var i = 0; i < itemInfo.Count; i++)
				{
					itemIndexInfo[i] = itemInfo[i].itemIndex;
				}

				return IsVisibleRedMarkNotificationIcons(RedMarkNotification.Management, itemIndexInfo);
			}
			else
			{
				return false;
			}
		}
	}
}
