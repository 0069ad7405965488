/*
 * Keeps the player's fishing inventory and equipment choices by reading and writing the shared
 * playerData held by BF_DataManager.Instance, and turns stored item indices into table rows
 * through BF_Table.Instance. Each item kind (lures, lines, badges, three capsule kinds and eight
 * sponsor slots) has a list of ItemInfo entries keyed by itemIndex, plus a stored index for the
 * equipped entry. The Set methods flip per-entry wear or use flags so that only the chosen entry
 * in a list is marked. Add methods either merge into an existing entry, capped by the table's
 * stackAmount, or append a new entry, and Sub methods decrement counts and clear selections at
 * zero. Stat getters combine the equipped rows into damage, exp and gold bonuses, and many
 * mutators notify callbacks registered through SubscribeChangeItem.
 */
using EVVONEX;
using JetBrains.Annotations;
namespace LORNEREX
{
    /// <summary>
    /// The only state an instance owns is the change callback. All item data lives in
    /// BF_DataManager.Instance.playerData, so separate instances see and edit the same inventory
    /// but keep separate subscriber lists.
    /// </summary>
    [UsedImplicitly]
    public class PlayerViewModel
    {
        /// <summary>
        /// Multicast delegate built by SubscribeChangeItem. It is passed to CallSafe after lure,
        /// line, capsule, rod and reel changes, and it stays null until the first subscriber is
        /// added.
        /// </summary>
        private System.Action _onChangeItem;
        /// <summary>
        /// Nothing is set up here. Every method fetches playerData from the singleton on each call,
        /// so the view model never holds a stale copy.
        /// </summary>
        public PlayerViewModel()
        {

        }

        /// <summary>
        /// Delegate combination keeps duplicates, so subscribing the same callback twice makes it
        /// run twice for each change.
        /// </summary>
        public void SubscribeChangeItem(System.Action callback)
        {
            _onChangeItem += callback;
        }

        /// <summary>
        /// Removes the most recently added occurrence of the callback. Removing one that was never
        /// added leaves the delegate unchanged.
        /// </summary>
        public void UnsubscribeChangeItem(System.Action callback)
        {
            _onChangeItem -= callback;
        }

        /// <summary>
        /// Looks up the badge row for whatever index GetUseBadge holds, with no check.
        /// GetDamageCorrection checks that the index is above 0 before calling this.
        /// </summary>
        public EVVONEX.tbl_badge GetUseBadgeRecord()
        {
            return EVVONEX.BF_Table.Instance.GetTblBadge(GetUseBadge());
        }

        /// <summary>
        /// Resolves the index stored by SetWearExpCapsule, which the Sub methods reset to 0 when
        /// the capsule runs out. GetExpByCapsule reads expUp from this row only after
        /// GetUseExpCapsule returns true.
        /// </summary>
        public EVVONEX.tbl_item GetWearExpCapsuleRecord()
        {
            return EVVONEX.BF_Table.Instance.GetTblItem(GetWearExpCapsule());
        }
        /// <summary>
        /// Row for wearSpeedCapsuleItemIndex. It is set by SetWearSpeedCapsule and reset to 0 by
        /// SetSubSpeedCapsule and SubitemsDuringFighting.
        /// </summary>
        public EVVONEX.tbl_item GetWearSpeedCapsuleRecord()
        {
            return EVVONEX.BF_Table.Instance.GetTblItem(GetWearSpeedCapsule());
        }

        /// <summary>
        /// Row for wearAttackCapsuleItemIndex. It is set by SetWearAttackCapsule and reset to 0
        /// when the worn capsule's count reaches zero.
        /// </summary>
        public EVVONEX.tbl_item GetWearAttackCapsuleRecord()
        {
            return EVVONEX.BF_Table.Instance.GetTblItem(GetWearAttackCapsule());
        }

        /// <summary>
        /// Takes the equipped index for the slot from useSponsorItemIndexList, where 0 marks an
        /// empty slot, and passes it straight to GetTblSponsor.
        /// </summary>
        public EVVONEX.tbl_sponsor GetUseSponsorRecord(EVVONEX.BF_Enum.eSponsorType sponsorType)
        {
            return EVVONEX.BF_Table.Instance.GetTblSponsor(GetUseSponsorItemIndex(sponsorType));
        }

        /// <summary>
        /// The reel index is stored by SetUseReel without any inventory check, so any value given
        /// there reaches GetTblItem here.
        /// </summary>
        public EVVONEX.tbl_item GetUseReelRecord()
        {
            return EVVONEX.BF_Table.Instance.GetTblItem(GetUseReel());
        }

        /// <summary>
        /// Uses the equipped line index, which SetUseLine only changes to an index present in
        /// itemLineList.
        /// </summary>
        public EVVONEX.tbl_item GetUseLineRecord()
        {
            return EVVONEX.BF_Table.Instance.GetTblItem(GetUseLine());
        }

        /// <summary>
        /// As with the reel, SetUseRod stores any index unchecked, and this passes it to
        /// GetTblItem.
        /// </summary>
        public EVVONEX.tbl_item GetUseRodRecord()
        {
            return EVVONEX.BF_Table.Instance.GetTblItem(GetUseRod());
        }

        /// <summary>
        /// Uses the equipped lure index, which SetUseLure only changes to an index present in
        /// itemLureList.
        /// </summary>
        public EVVONEX.tbl_item GetUseLureRecord()
        {
            return EVVONEX.BF_Table.Instance.GetTblItem(GetUseLure());
        }

        /// <summary>
        /// An index of -1 means "the equipped lure", and any other value looks up that lure
        /// directly. A missing entry yields 0. For example, after InitPlayerData, GetLureAmount()
        /// finds lure 10000 and returns 31.
        /// </summary>
        public int GetLureAmount(int index = -1)
        {
            var item = GetItemLure(index == -1 ? GetUseLure() : index);
            return item != null ? item.itemCount : 0;
        }

        public int GetLineAmount(int index = -1)
        {
            var item = GetItemLine(index == -1 ? GetUseLine() : index);
            return item != null ? item.itemCount : 0;
        }

        /// <summary>
        /// Adds the TShirtFront sponsor's attackIncrease to the equipped badge's attackIncrease.
        /// Each part stays 0 when its stored index is 0 or below. For example, a sponsor value of
        /// 0.1 and a badge value of 0.05 give 0.15. Unlike the exp and gold sponsor getters, this
        /// does not look at the sponsor item's remaining count.
        /// </summary>
        public float GetDamageCorrection()
        {
            var sponsor = 0f;
            if (GetUseSponsorItemIndex(EVVONEX.BF_Enum.eSponsorType.TShirtFront) > 0)
            {
                sponsor = GetUseSponsorRecord(EVVONEX.BF_Enum.eSponsorType.TShirtFront).attackIncrease;
            }
            var badge = 0f;
            if (GetUseBadge() > 0)
            {
                badge = GetUseBadgeRecord().attackIncrease;
            }
            return sponsor + badge;
        }

        /// <summary>
        /// The capsule must be both worn (SetWearExpCapsule) and switched on (SetUseExpCapsule) for
        /// GetUseExpCapsule to be true. Otherwise the result is 0 and the table is not read.
        /// </summary>
        public float GetExpByCapsule()
        {
            return GetUseExpCapsule() ? GetWearExpCapsuleRecord().expUp : 0;
        }

        /// <summary>
        /// Only the TShirtBack slot affects exp. Its record's expUp counts only while the owned
        /// entry's count is positive. A slot index of 0 skips the lookup, and a count of 0 leaves
        /// exp at 0.
        /// </summary>
        public float GetExpBySponsor()
        {
            var exp = 0f;
            int itemIndex = GetUseSponsorItemIndex(EVVONEX.BF_Enum.eSponsorType.TShirtBack);
            if (itemIndex > 0)
            {
                var item = GetSponsorItem(EVVONEX.BF_Enum.eSponsorType.TShirtBack, itemIndex);
                var record = EVVONEX.BF_Table.Instance.GetTblSponsor(itemIndex);
                // The count comes from GetSponsorItem, and SubSponsorItemCount lowers it once per
                // call, so the bonus lasts as many calls as the duraction added by AddSponsorItem.
                if (item.itemCount != -1 && item.itemCount > 0)
                {
                    exp = record.expUp;
                }
            }
            return exp;
        }

        /// <summary>
        /// Sums goldIncrease from the PantsFront and PantsBack slots. Each side uses the same rule
        /// as GetExpBySponsor: the slot must be non-zero and the entry's count positive. For
        /// example, 0.2 in front and 0.3 in back give 0.5, and with the back slot empty the result
        /// is 0.2.
        /// </summary>
        public float GetGoldBySponsor()
        {
            var goldFront = 0f;
            var fItemIndex = GetUseSponsorItemIndex(EVVONEX.BF_Enum.eSponsorType.PantsFront);
            if (fItemIndex > 0)
            {
                var fItem = GetSponsorItem(EVVONEX.BF_Enum.eSponsorType.PantsFront, fItemIndex);
                var fRecord = EVVONEX.BF_Table.Instance.GetTblSponsor(fItemIndex);
                if (fItem.itemCount != -1 && fItem.itemCount > 0)
                {
                    goldFront = fRecord.goldIncrease;
                }
            }
            
            var goldBack = 0f;
            var bItemIndex = GetUseSponsorItemIndex(EVVONEX.BF_Enum.eSponsorType.PantsBack);
            if (bItemIndex > 0)
            {
                var bItem = GetSponsorItem(EVVONEX.BF_Enum.eSponsorType.PantsBack, bItemIndex);
                var bRecord = EVVONEX.BF_Table.Instance.GetTblSponsor(bItemIndex);
                if (bItem.itemCount != -1 && bItem.itemCount > 0)
                {
                    goldBack = bRecord.goldIncrease;
                }
            }

            return goldFront + goldBack;
        }

        public void InitPlayerData()
        {
            AddItemLure(10000, 31);
            AddItemLine(400, 31);

            SetUseLine(400);
            SetUseLure(10000);

            SetUseRod(100);
            SetUseReel(200);
        }

        /// <summary>
        /// Maps a slot to the live list inside playerData, so edits made through the returned list
        /// change saved player data directly. Any enum value outside the eight listed slots throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public System.Collections.Generic.List<ItemInfo> GetSponsorItemList(EVVONEX.BF_Enum.eSponsorType sponsorItem)
        {
            var pd = EVVONEX.BF_DataManager.Instance.playerData;
            switch (sponsorItem)
            {
                case EVVONEX.BF_Enum.eSponsorType.Cap:		return pd.itemSponsorCapList;
                case EVVONEX.BF_Enum.eSponsorType.Sunglasses:		return pd.itemSponsorSunglassesList;
                case EVVONEX.BF_Enum.eSponsorType.TShirtFront:		return pd.itemSponsorTShirtFrontList;
                case EVVONEX.BF_Enum.eSponsorType.TShirtBack:		return pd.itemSponsorTShirtBackList;
                case EVVONEX.BF_Enum.eSponsorType.Arm:		return pd.itemSponsorArmList;
                case EVVONEX.BF_Enum.eSponsorType.PantsFront:		return pd.itemSponsorPantsFrontList;
                case EVVONEX.BF_Enum.eSponsorType.PantsBack:		return pd.itemSponsorPantsBackList;
                case EVVONEX.BF_Enum.eSponsorType.Boat:		return pd.itemSponsorBoatList;
                default:
                    throw new System.ArgumentOutOfRangeException("sponsorItem", sponsorItem, null);
            }
        }

        /// <summary>
        /// If the index is already owned, its count grows by the record's duraction. For example,
        /// an owned count of 3 with duraction 5 becomes 8. If not owned, a new unworn entry starts
        /// at duraction. Every ItemInfo field the method writes comes from the table row; no change
        /// callback fires here.
        /// </summary>
        public void AddSponsorItem(EVVONEX.BF_Enum.eSponsorType sponsorType, int index)
        {
            var record = EVVONEX.BF_Table.Instance.GetTblSponsor(index);
            var list = GetSponsorItemList(sponsorType);
            var item = list.Find(x => x.itemIndex == index);
            if (item != null)
            {
                // Owned records whose gainwayType is 1 or 6 do not stack. Adding them again leaves
                // the existing entry and its count untouched.
                if (record.gainwayType == 1 ||
                    record.gainwayType == 6)
                {
                    return;
                }
                item.itemCount += record.duraction;
            }
            else
            {
                var newItem = new ItemInfo
                {
                    itemIndex = index,
                    isItemUse = false,
                    isItemWear = false,
                    itemCount = record.duraction,
                };
                list.Add(newItem);
            }
        }

        /// <summary>
        /// Returns the first entry in the slot's list with that index, or null when the slot list
        /// has none. The exp and gold getters read itemCount from this result.
        /// </summary>
        public ItemInfo GetSponsorItem(EVVONEX.BF_Enum.eSponsorType sponsorType, int index)
        {
            var list = GetSponsorItemList(sponsorType);
            return list?.Find(x => x.itemIndex == index);
        }

        /// <summary>
        /// Casts the slot enum to an int and uses it as a position in useSponsorItemIndexList, so
        /// that list's order follows the enum values. A value of 0 is read as an empty slot by
        /// SubSponsorItemCount and the bonus getters.
        /// </summary>
        public int GetUseSponsorItemIndex(EVVONEX.BF_Enum.eSponsorType sponsorItem)
        {
            var pd = EVVONEX.BF_DataManager.Instance.playerData;
            return pd.useSponsorItemIndexList[(int)sponsorItem];
        }

        /// <summary>
        /// Drops the first entry with that index from the slot list. An index that is not present
        /// leaves the list unchanged, and no slot selection or callback is touched.
        /// </summary>
        void RemoveSponsorItem(EVVONEX.BF_Enum.eSponsorType sponsorType, int index)
        {
            var list = GetSponsorItemList(sponsorType);
            var item = list.Find(x=>x.itemIndex == index);

            if (item != null)
            {
                list.Remove(item);
            }
        }
        
        /// <summary>
        /// Uses up one charge of the equipped sponsor in the slot. An empty slot (index 0), a
        /// selection with no matching entry, or an entry whose count is already 0 or below is left
        /// alone.
        /// </summary>
        public void SubSponsorItemCount(EVVONEX.BF_Enum.eSponsorType sponsorType)
        {
            var pd = EVVONEX.BF_DataManager.Instance.playerData;
            
            var useSponsorItemIndex = pd.useSponsorItemIndexList[(int)sponsorType];

            if (useSponsorItemIndex == 0)
                return;

            var list = GetSponsorItemList(sponsorType);
            var item = list.Find(x => x.itemIndex == useSponsorItemIndex);

            if(item != null)
            {
                if(item.itemCount > 0)
                {
                    item.itemCount--;
                    // At zero the entry is fully retired: the slot's stored index goes back to 0
                    // and the entry leaves the list. For example, a count of 1 becomes 0, the slot
                    // empties, and AddSponsorItem must add the item again before it can be worn.
                    if (item.itemCount <= 0)
                    {
                        item.itemCount = 0;
                        pd.useSponsorItemIndexList[(int)sponsorType] = 0;
                        list.Remove(item);
                    }
                }
            }
        }

        /// <summary>
        /// Equips only an owned index. The loop marks isItemWear on the match and clears it on
        /// every other entry in that slot, then records the index. An unowned index changes neither
        /// the flags nor the stored slot.
        /// </summary>
        public void SetUseSponsorItem(EVVONEX.BF_Enum.eSponsorType sponsorType, int index)
        {
            var pd = EVVONEX.BF_DataManager.Instance.playerData;
            var list = GetSponsorItemList(sponsorType);
            var item = list.Find(x => x.itemIndex == index);
            if (item != null)
            {
                foreach (var sponsorItem in list)
                    sponsorItem.isItemWear = sponsorItem.itemIndex == index;

                pd.useSponsorItemIndexList[(int)sponsorType] = index;
            }
        }

        /// <summary>
        /// Routes by index range, checked from the top down, so the order of tests matters. 10000
        /// and above go to lures, 700 to 9999 to exp capsules, 600s to speed capsules, 500s to
        /// attack capsules and 400s to lines. For example, 650 goes to AddItemSpeedCapsule, and
        /// anything below 400 is ignored.
        /// </summary>
        public void AddItem(int index, int amount)
        {
            if (index >= 10000)
            {
                AddItemLure(index, amount);
            }
            else if (index >= 700)
            {
                AddItemExpCapsule(index, amount);
            }
            else if (index >= 600)
            {
                AddItemSpeedCapsule(index, amount);
            }
            else if (index >= 500)
            {
                AddItemAttackCapsule(index, amount);
            }
            else if (index >= 400)
            {
                AddItemLine(index, amount);
            }
        }

        /// <summary>
        /// Routes a sponsor item by hundreds: 800s to Cap, 900s to Sunglasses, 1000s to
        /// TShirtFront, 1100s to TShirtBack, 1200s to Arm, 1300s to PantsFront, 1400s to PantsBack,
        /// and 1500 or more to Boat. For example, 1350 lands in PantsFront. Only itemIndex is read
        /// from _item; the count comes from the table's duraction, and indices below 800 do
        /// nothing.
        /// </summary>
        public void AddSponsorItem(ItemInfo _item)
        {
            if (_item.itemIndex >= 1500)
            {
                AddSponsorItem(EVVONEX.BF_Enum.eSponsorType.Boat, _item.itemIndex);
            }
            else if (_item.itemIndex >= 1400)
            {
                AddSponsorItem(EVVONEX.BF_Enum.eSponsorType.PantsBack, _item.itemIndex);
            }
            else if (_item.itemIndex >= 1300)
            {
                AddSponsorItem(EVVONEX.BF_Enum.eSponsorType.PantsFront, _item.itemIndex);
            }
            else if (_item.itemIndex >= 1200)
            {
                AddSponsorItem(EVVONEX.BF_Enum.eSponsorType.Arm, _item.itemIndex);
            }
            else if (_item.itemIndex >= 1100)
            {
                AddSponsorItem(EVVONEX.BF_Enum.eSponsorType.TShirtBack, _item.itemIndex);
            }
            else if (_item.itemIndex >= 1000)
            {
                AddSponsorItem(EVVONEX.BF_Enum.eSponsorType.TShirtFront, _item.itemIndex);
            }
            else if (_item.itemIndex >= 900)
            {
                AddSponsorItem(EVVONEX.BF_Enum.eSponsorType.Sunglasses, _item.itemIndex);
            }
            else if (_item.itemIndex >= 800)
            {
                AddSponsorItem(EVVONEX.BF_Enum.eSponsorType.Cap, _item.itemIndex);
            }
        }

        /// <summary>
        /// When the lure is owned, _count is added only if the current count is under the table's
        /// stackAmount, and then the total is clamped to it. For example, with a stack of 99, 90
        /// plus 20 ends at 99, while an entry already at 99 stays unchanged. A new lure is appended
        /// with _count as given, with no clamp.
        /// </summary>
        public void AddItemLure(int _index, int _count)
        {
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemLureList.Find(x => x.itemIndex == _index) != null)
            {
                if (playerData.itemLureList.Find(x => x.itemIndex == _index).itemCount < EVVONEX.BF_Table.Instance.GetTblItem(_index).stackAmount)
                {
                    //스택초과
                    playerData.itemLureList.Find(x => x.itemIndex == _index).itemCount += _count;
                    // Clamps the overflow from the addition above back to stackAmount. Each step
                    // re-runs Find on the list, so every read and write goes to the same first
                    // matching entry.
                    if (playerData.itemLureList.Find(x => x.itemIndex == _index).itemCount >= EVVONEX.BF_Table.Instance
                    .GetTblItem(_index).stackAmount)
                    {
                        playerData.itemLureList.Find(x => x.itemIndex == _index).itemCount = EVVONEX.BF_Table.Instance
                            .GetTblItem(_index).stackAmount;
                    }
                }
            }
            else
            {
                var tmpIinfo = new ItemInfo();
                tmpIinfo.itemIndex = _index;
                tmpIinfo.isItemUse = false;
                tmpIinfo.isItemWear = false;
                tmpIinfo.itemCount = _count;
                playerData.itemLureList.Add(tmpIinfo);
            }
            // Fires whether or not the count actually changed, including when a full stack made
            // the add a no-op.
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 루어데이터 가져오기(null 리턴하면 루어가 없는 것)
        /// </summary>
        public ItemInfo GetItemLure(int _index)
        {
            // List.Find returns the first entry whose itemIndex matches, so if the list ever held
            // duplicate indices, only the first would be seen.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemLureList.Find(x => x.itemIndex == _index);
        }

        /// <summary>
        /// 루어 리스트 연산자
        /// </summary>
        public System.Collections.Generic.List<ItemInfo> GetItemLureList()
        {
            // Returns the live list from playerData, not a copy, so adding or removing through it
            // bypasses the stack cap and the change callback.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemLureList;
        }

        /// <summary>
        /// 루어 빼기
        /// </summary>
        private void RemoveItemLure(int _index)
        {
            // Removes only the first entry with the index. The callback fires even when nothing
            // was found.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemLureList.Find(x => x.itemIndex == _index) != null)
            {
                playerData.itemLureList.Remove(playerData.itemLureList.Find(x => x.itemIndex == _index));
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 루어 하나 빼기
        /// </summary>
        public void SubItemLureCount()
        {
            // Decrements the equipped lure by one with no lower bound. The entry stays in the list
            // and stays equipped, and nothing happens when no lure is equipped (index 0) or the
            // equipped index matches no entry.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.useLureItemIndex != 0 && playerData.itemLureList.Find(x => x.itemIndex == playerData.useLureItemIndex) != null)
            {
                playerData.itemLureList.Find(x => x.itemIndex == playerData.useLureItemIndex).itemCount--;
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 루어 착용
        /// </summary>
        public void SetUseLure(int _index)
        {
            // An owned index sets isItemWear on the match only, clears every other lure, and
            // becomes useLureItemIndex. An unowned index keeps the previous selection, but the
            // callback still fires.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemLureList.Find(x => x.itemIndex == _index) != null)
            {
                for (int i = 0; i < playerData.itemLureList.Count; i++)
                {
                    if (playerData.itemLureList[i].itemIndex == _index)
                    {
                        playerData.itemLureList[i].isItemWear = true;
                    }
                    else
                    {
                        playerData.itemLureList[i].isItemWear = false;
                    }
                }
                playerData.useLureItemIndex = _index;
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 착용한 루어 인덱스 가져오기
        /// </summary>
        public int GetUseLure()
        {
            // Returns the raw stored index. SubItemLureCount treats 0 as "no lure equipped".
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.useLureItemIndex;
        }

        /// <summary>
        /// 낚시줄 추가
        /// </summary>
        public void AddItemLine(int _index, int _count)
        {
            // Follows the same stack rule as AddItemLure: the add is allowed only below
            // stackAmount and then clamped to it. For example, with a stack of 50, 45 plus 10
            // becomes 50. New lines take _count unclamped, and the callback fires at the end.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemLineList.Find(x => x.itemIndex == _index) != null)
            {
                //스택이 꽉 찼는지 확인
                if (playerData.itemLineList.Find(x => x.itemIndex == _index).itemCount < EVVONEX.BF_Table.Instance.GetTblItem(_index).stackAmount)
                {
                    //스택초과
                    playerData.itemLineList.Find(x => x.itemIndex == _index).itemCount += _count;
                    if (playerData.itemLineList.Find(x => x.itemIndex == _index).itemCount >= EVVONEX.BF_Table.Instance
                    .GetTblItem(_index).stackAmount)
                    {
                        playerData.itemLineList.Find(x => x.itemIndex == _index).itemCount = EVVONEX.BF_Table.Instance
                            .GetTblItem(_index).stackAmount;
                    }
                }
            }
            else
            {
                var tmpIinfo = new ItemInfo();
                tmpIinfo.itemIndex = _index;
                tmpIinfo.isItemWear = false;
                tmpIinfo.isItemUse = false;
                tmpIinfo.itemCount = _count;
                playerData.itemLineList.Add(tmpIinfo);
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 낚시줄 데이터 가져오기(null 리턴하면 낚시줄이 없는 것)
        /// </summary>
        public ItemInfo GetItemLine(int _index)
        {
            // Returns the first line entry with the index, or null. GetLineAmount turns a null
            // into 0.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemLineList.Find(x => x.itemIndex == _index);
        }

        /// <summary>
        /// 낚시줄 리스트 연산자
        /// </summary>
        public System.Collections.Generic.List<ItemInfo> GetItemLineList()
        {
            // The live itemLineList from playerData. Edits through it skip the stack cap and the
            // callback.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemLineList;
        }

        /// <summary>
        /// 낚시줄 빼기
        /// </summary>
        private void RemoveItemLine(int _index)
        {
            // Removes the first matching line and then fires the callback, whether or not an entry
            // was found.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemLineList.Find(x => x.itemIndex == _index) != null)
            {
                playerData.itemLineList.Remove(playerData.itemLineList.Find(x => x.itemIndex == _index));
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 낚시줄 하나 빼기
        /// </summary>
        public void SubItemLineCount()
        {
            // Lowers the equipped line's count by one with no lower bound. The entry is neither
            // removed nor unequipped, and index 0 or an unmatched index leaves everything
            // unchanged.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.useLineItemIndex != 0 && playerData.itemLineList.Find(x => x.itemIndex == playerData.useLineItemIndex) != null)
            {
                playerData.itemLineList.Find(x => x.itemIndex == playerData.useLineItemIndex).itemCount--;
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 낚시줄 착용
        /// </summary>
        public void SetUseLine(int _index)
        {
            // Same selection logic as SetUseLure: only an owned index is equipped, and wear flags
            // are set on the match and cleared on the rest. This method fires no change callback.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemLineList.Find(x => x.itemIndex == _index) != null)
            {
                for (int i = 0; i < playerData.itemLineList.Count; i++)
                {
                    if (playerData.itemLineList[i].itemIndex == _index)
                    {
                        playerData.itemLineList[i].isItemWear = true;
                    }
                    else
                    {
                        playerData.itemLineList[i].isItemWear = false;
                    }
                }
                playerData.useLineItemIndex = _index;
            }
        }

        /// <summary>
        /// 착용한 낚시줄 인덱스 가져오기
        /// </summary>
        public int GetUseLine()
        {
            // Raw stored line index. SubItemLineCount treats 0 as nothing equipped.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.useLineItemIndex;
        }

        /// <summary>
        /// 뱃지 추가
        /// </summary>
        public void AddItemBadge(int _index, int _count)
        {
            // Badges never stack. A new index is appended with _count, while an already-owned
            // index is ignored and its count is not increased. There is no stack check and no
            // callback here.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemBadgeList.Find(x => x.itemIndex == _index) == null)
            {
                var tmpIinfo = new ItemInfo();
                tmpIinfo.itemIndex = _index;
                tmpIinfo.isItemUse = false;
                tmpIinfo.isItemWear = false;
                tmpIinfo.itemCount = _count;
                playerData.itemBadgeList.Add(tmpIinfo);
            }
        }

        /// <summary>
        /// 뱃지 데이터 가져오기(null 리턴하면 뱃지이 없는 것)
        /// </summary>
        public ItemInfo GetItemBadge(int _index)
        {
            // Returns the first badge with the index, or null. The equipped badge's row is looked
            // up separately through GetUseBadgeRecord.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemBadgeList.Find(x => x.itemIndex == _index);
        }

        /// <summary>
        /// 뱃지 리스트 연산자
        /// </summary>
        public System.Collections.Generic.List<ItemInfo> GetItemBadgeList()
        {
            // The live itemBadgeList from playerData, not a copy.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemBadgeList;
        }

        /// <summary>
        /// 뱃지 착용
        /// </summary>
        public void SetUseBadge(int _index)
        {
            // Equips only an owned badge: it marks isItemWear on the match, clears the rest, and
            // stores useBadgeItemIndex, which GetDamageCorrection reads. An unowned index changes
            // nothing, and no callback fires.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemBadgeList.Find(x => x.itemIndex == _index) != null)
            {
                for (int i = 0; i < playerData.itemBadgeList.Count; i++)
                {
                    if (playerData.itemBadgeList[i].itemIndex == _index)
                    {
                        playerData.itemBadgeList[i].isItemWear = true;
                    }
                    else
                    {
                        playerData.itemBadgeList[i].isItemWear = false;
                    }
                }
                playerData.useBadgeItemIndex = _index;
            }
        }

        /// <summary>
        /// 착용한 뱃지 인덱스 가져오기
        /// </summary>
        public int GetUseBadge()
        {
            // Returns the stored badge index. GetDamageCorrection adds the badge bonus only when
            // this is above 0.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.useBadgeItemIndex;
        }

        /// <summary>
        /// 공격력 캡슐 추가
        /// </summary>
        public void AddItemAttackCapsule(int _index, int _count)
        {
            // Uses the same stack rule as AddItemLure: an entry under stackAmount takes _count and
            // is clamped, while an entry at the cap is left unchanged. A new capsule is appended
            // unclamped, and the callback fires either way.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                //스택이 꽉 찼는지 확인
                if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index).itemCount < EVVONEX.BF_Table.Instance.GetTblItem(_index).stackAmount)
                {
                    //스택초과
                    playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index).itemCount += _count;
                    if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index).itemCount >= EVVONEX.BF_Table.Instance
                    .GetTblItem(_index).stackAmount)
                    {
                        playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index).itemCount = EVVONEX.BF_Table.Instance
                            .GetTblItem(_index).stackAmount;
                    }
                }
            }
            else
            {
                var tmpIinfo = new ItemInfo();
                tmpIinfo.itemIndex = _index;
                tmpIinfo.isItemWear = false;
                tmpIinfo.isItemUse = false;
                tmpIinfo.itemCount = _count;
                playerData.itemAttackCapsuleList.Add(tmpIinfo);
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 공격력 캡슐 데이터 가져오기(null 리턴하면 공격력 캡슐이 없는 것)
        /// </summary>
        public ItemInfo GetItemAttackCapsule(int _index)
        {
            // Returns the first attack capsule with the index, or null.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index);
        }

        /// <summary>
        /// 공격력 캡슐 리스트 연산자
        /// </summary>
        public System.Collections.Generic.List<ItemInfo> GetItemAttackCapsuleList()
        {
            // The live itemAttackCapsuleList from playerData.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemAttackCapsuleList;
        }

        /// <summary>
        /// 공격력 캡슐 착용
        /// </summary>
        public void SetUseAttackCapsule(int _index)
        {
            // Sets isItemUse, the "switched on" flag, not isItemWear. Only the match gets true,
            // and every other capsule is switched off. The worn index is not touched and no
            // callback fires. GetUseAttackCapsule reads this flag on the worn entry.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                for (int i = 0; i < playerData.itemAttackCapsuleList.Count; i++)
                {
                    if (playerData.itemAttackCapsuleList[i].itemIndex == _index)
                    {
                        playerData.itemAttackCapsuleList[i].isItemUse = true;
                    }
                    else
                    {
                        playerData.itemAttackCapsuleList[i].isItemUse = false;
                    }
                }
            }
        }

        /// <summary>
        /// 착용한 공격력 캡슐 인덱스 가져오기
        /// </summary>
        public int GetWearAttackCapsule()
        {
            // Index of the worn attack capsule. It is reset to 0 when SetWearAttackCapsule gets an
            // unowned index or the worn capsule's count runs out.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.wearAttackCapsuleItemIndex;
        }

        /// <summary>
        /// An owned index becomes the only worn attack capsule. An unowned index, including 0,
        /// clears the worn index and acts as an unequip. The callback fires in both cases.
        /// </summary>
        public void SetWearAttackCapsule(int _index)
        {
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                for (int i = 0; i < playerData.itemAttackCapsuleList.Count; i++)
                {
                    if (playerData.itemAttackCapsuleList[i].itemIndex == _index)
                    {
                        playerData.itemAttackCapsuleList[i].isItemWear = true;
                    }
                    else
                    {
                        playerData.itemAttackCapsuleList[i].isItemWear = false;

                    }
                    // Assigned on every pass with the same value, so after the loop the stored
                    // index equals _index. The Find above guarantees the list is not empty.
                    playerData.wearAttackCapsuleItemIndex = _index;
                }
            }
            else
            {
                playerData.wearAttackCapsuleItemIndex = 0;
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// Returns isItemUse of the worn entry. The result is false when the worn index matches no
        /// entry, so a capsule counts only when it is both worn and switched on.
        /// </summary>
        public bool GetUseAttackCapsule()
        {
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            var temp = false;
            if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == playerData.wearAttackCapsuleItemIndex) != null)
            {
                temp = playerData.itemAttackCapsuleList.Find(x => x.itemIndex == playerData.wearAttackCapsuleItemIndex).isItemUse;
            }
            return temp;
        }

        /// <summary>
        /// 공격력 캡슐 하나 빼기
        /// </summary>
        public void SetSubAttackCapsule(int _index)
        {
            // Spends one attack capsule, but only when that entry is switched on (isItemUse). An
            // owned capsule that is switched off, or an unowned index, changes nothing, and the
            // callback fires either way.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                if(playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index).isItemUse == true)
                {
                    playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index).itemCount--;
                    // At zero the capsule is switched off and unworn, its count is pinned to 0,
                    // and the worn index resets. For example, 1 becomes 0, which unequips it, but
                    // the entry stays in the list.
                    if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index).itemCount <= 0)
                    {
                        playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index).isItemUse = false;
                        playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index).isItemWear = false;
                        playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _index).itemCount = 0;
                        playerData.wearAttackCapsuleItemIndex = 0;
                    }
                }
                
            }
            _onChangeItem.CallSafe();
        }


        /// <summary>
        /// 속도 캡슐 추가
        /// </summary>
        public void AddItemSpeedCapsule(int _index, int _count)
        {
            // Same stack rule as the other Add methods: add below stackAmount, then clamp. For
            // example, a stack of 20 with 18 plus 5 ends at 20. A new capsule is appended
            // unclamped, and the callback fires.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                //스택이 꽉 찼는지 확인
                if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).itemCount < EVVONEX.BF_Table.Instance.GetTblItem(_index).stackAmount)
                {
                    //스택초과
                    playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).itemCount += _count;
                    if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).itemCount >= EVVONEX.BF_Table.Instance
                    .GetTblItem(_index).stackAmount)
                    {
                        playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).itemCount = EVVONEX.BF_Table.Instance
                            .GetTblItem(_index).stackAmount;
                    }
                }
            }
            else
            {
                var tmpIinfo = new ItemInfo();
                tmpIinfo.itemIndex = _index;
                tmpIinfo.isItemUse = false;
                tmpIinfo.isItemWear = false;
                tmpIinfo.itemCount = _count;
                playerData.itemSpeedCapsuleList.Add(tmpIinfo);
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 속도 캡슐 데이터 가져오기(null 리턴하면 속도 캡슐이 없는 것)
        /// </summary>
        public ItemInfo GetItemSpeedCapsule(int _index)
        {
            // Returns the first speed capsule with the index, or null.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index);
        }

        /// <summary>
        /// 속도 캡슐 리스트 연산자
        /// </summary>
        public System.Collections.Generic.List<ItemInfo> GetItemSpeedCapsuleList()
        {
            // The live itemSpeedCapsuleList from playerData.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemSpeedCapsuleList;
        }

        /// <summary>
        /// 속도 캡슐 착용
        /// </summary>
        public void SetUseSpeedCapsule(int _index)
        {
            // Switches on isItemUse for the match and off for the rest. The worn index is left as
            // it is and no callback fires.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                for (int i = 0; i < playerData.itemSpeedCapsuleList.Count; i++)
                {
                    if (playerData.itemSpeedCapsuleList[i].itemIndex == _index)
                    {
                        playerData.itemSpeedCapsuleList[i].isItemUse = true;
                    }
                    else
                    {
                        playerData.itemSpeedCapsuleList[i].isItemUse = false;

                    }
                }
            }
        }

        /// <summary>
        /// 착용한 속도 캡슐 인덱스 가져오기
        /// </summary>
        public int GetWearSpeedCapsule()
        {
            // Index of the worn speed capsule, used by GetWearSpeedCapsuleRecord and
            // GetUseSpeedCapsule.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.wearSpeedCapsuleItemIndex;
        }
        /// <summary>
        /// 스피드 캡슐 하나 빼기
        /// </summary>
        public void SetSubSpeedCapsule(int _index)
        {
            // Spends one speed capsule only when it is switched on. At zero it clears isItemUse,
            // pins the count to 0 and resets the worn index. Unlike SetSubAttackCapsule, it leaves
            // isItemWear as it was, and the entry stays in the list.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).isItemUse == true)
                {
                    playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).itemCount--;
                    if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).itemCount <= 0)
                    {
                        playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).isItemUse = false;
                        playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index).itemCount = 0;
                        playerData.wearSpeedCapsuleItemIndex = 0;
                    }
                }
            }

            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// An owned index is marked worn, the others are cleared, and the index is stored after the
        /// loop. An unowned index resets the worn index to 0. The callback fires either way.
        /// </summary>
        public void SetWearSpeedCapsule(int _index)
        {
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                for (int i = 0; i < playerData.itemSpeedCapsuleList.Count; i++)
                {
                    if (playerData.itemSpeedCapsuleList[i].itemIndex == _index)
                    {
                        playerData.itemSpeedCapsuleList[i].isItemWear = true;
                    }
                    else
                    {
                        playerData.itemSpeedCapsuleList[i].isItemWear = false;

                    }
                }
                playerData.wearSpeedCapsuleItemIndex = _index;
            }
            else
            {
                playerData.wearSpeedCapsuleItemIndex = 0;
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 스피드 캡슐 사용 했는지 착용해제했을때
        /// </summary>
        public bool GetUseSpeedCapsule()
        {
            // True only when the worn speed capsule exists and is switched on through
            // SetUseSpeedCapsule. It is false once SetSubSpeedCapsule has used the capsule up.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            var temp = false;
            if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == playerData.wearSpeedCapsuleItemIndex) != null)
            {
                temp = playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == playerData.wearSpeedCapsuleItemIndex).isItemUse;
            }
            return temp;
        }


        /// <summary>
        /// 경험치 캡슐 추가
        /// </summary>
        public void AddItemExpCapsule(int _index, int _count)
        {
            // Same add-and-clamp rule as the other capsules. An entry already at stackAmount
            // receives nothing, and a new entry starts at _count unclamped.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                //스택이 꽉 찼는지 확인
                if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index).itemCount < EVVONEX.BF_Table.Instance.GetTblItem(_index).stackAmount)
                {
                    //스택초과
                    playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index).itemCount += _count;
                    if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index).itemCount >= EVVONEX.BF_Table.Instance
                    .GetTblItem(_index).stackAmount)
                    {
                        playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index).itemCount = EVVONEX.BF_Table.Instance
                            .GetTblItem(_index).stackAmount;
                    }
                }
            }
            else
            {
                var tmpIinfo = new ItemInfo();
                tmpIinfo.itemIndex = _index;
                tmpIinfo.isItemWear = false;
                tmpIinfo.isItemUse = false;
                tmpIinfo.itemCount = _count;
                playerData.itemExpCapsuleList.Add(tmpIinfo);
            }
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 경험치 캡슐 데이터 가져오기(null 리턴하면 경험치 캡슐이 없는 것)
        /// </summary>
        public ItemInfo GetItemExpCapsule(int _index)
        {
            // Returns the first exp capsule with the index, or null.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index);
        }

        /// <summary>
        /// 경험치 캡슐 리스트 연산자
        /// </summary>
        public System.Collections.Generic.List<ItemInfo> GetItemExpCapsuleList()
        {
            // The live itemExpCapsuleList from playerData.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.itemExpCapsuleList;
        }

        /// <summary>
        /// 경험치 캡슐 착용
        /// </summary>
        public void SetUseExpCapsule(int _index)
        {
            // Switches on isItemUse for the match and off for the rest. Together with
            // SetWearExpCapsule, this decides whether GetExpByCapsule returns expUp. No callback
            // fires.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                for (int i = 0; i < playerData.itemExpCapsuleList.Count; i++)
                {
                    if (playerData.itemExpCapsuleList[i].itemIndex == _index)
                    {
                        playerData.itemExpCapsuleList[i].isItemUse = true;
                    }
                    else
                    {
                        playerData.itemExpCapsuleList[i].isItemUse = false;

                    }
                }
            }
        }

        /// <summary>
        /// 착용한 경험치 캡슐 인덱스 가져오기
        /// </summary>
        public int GetWearExpCapsule()
        {
            // Worn exp capsule index. GetWearExpCapsuleRecord passes it to GetTblItem.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.wearExpCapsuleItemIndex;
        }

        /// <summary>
        /// An owned index is marked worn and stored, and an unowned index clears the worn index to
        /// 0. The callback fires in both branches.
        /// </summary>
        public void SetWearExpCapsule(int _index)
        {
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                for (int i = 0; i < playerData.itemExpCapsuleList.Count; i++)
                {
                    if (playerData.itemExpCapsuleList[i].itemIndex == _index)
                    {
                        playerData.itemExpCapsuleList[i].isItemWear = true;
                    }
                    else
                    {
                        playerData.itemExpCapsuleList[i].isItemWear = false;

                    }
                }

                playerData.wearExpCapsuleItemIndex = _index;
            }
            else
            {
                playerData.wearExpCapsuleItemIndex = 0;
            }

            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// The flag GetExpByCapsule depends on. It is false when nothing is worn, when the worn
        /// index matches no entry, or when the worn capsule was never switched on.
        /// </summary>
        public bool GetUseExpCapsule()
        {
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            var temp = false;
            if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == playerData.wearExpCapsuleItemIndex) != null)
            {
                temp = playerData.itemExpCapsuleList.Find(x => x.itemIndex == playerData.wearExpCapsuleItemIndex).isItemUse;
            }
            return temp;
        }

        /// <summary>
        /// 경험치 캡슐 하나 빼기
        /// </summary>
        public void SetSubExpCapsule(int _index)
        {
            // Spends one exp capsule only while it is switched on. At zero it switches it off,
            // pins the count to 0 and resets the worn index, leaving isItemWear and the list entry
            // in place.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index) != null)
            {
                if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index).isItemUse == true)
                {
                    playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index).itemCount--;
                    if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index).itemCount <= 0)
                    {
                        playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index).isItemUse = false;
                        playerData.itemExpCapsuleList.Find(x => x.itemIndex == _index).itemCount = 0;
                        playerData.wearExpCapsuleItemIndex = 0;
                    }
                }
            }

            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 투척중 아이템 감소
        /// </summary>
        public void SubitemsDuringFighting(int _attackCapsule=0,int _speedCapsule=0,int _expCapsule=0)
        {
            // Takes one charge from each capsule index passed in. Each defaults to 0, which
            // matches no entry unless one was stored with index 0. Unlike the SetSub methods, this
            // checks isItemWear rather than isItemUse. It does not clamp counts, remove entries or
            // fire the callback.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _attackCapsule) != null)
            {
                if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _attackCapsule).isItemWear == true)
                {
                    playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _attackCapsule).itemCount--;
                    // When an attack or speed capsule hits zero, its wear flag and worn index are
                    // cleared, but isItemUse stays set and the count is left as computed.
                    if (playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _attackCapsule).itemCount <= 0)
                    {
                        playerData.itemAttackCapsuleList.Find(x => x.itemIndex == _attackCapsule).isItemWear = false;
                        playerData.wearAttackCapsuleItemIndex = 0;
                    }
                }

            }

            if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _speedCapsule) != null)
            {
                if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _speedCapsule).isItemWear == true)
                {
                    playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _speedCapsule).itemCount--;
                    if (playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _speedCapsule).itemCount <= 0)
                    {
                        playerData.itemSpeedCapsuleList.Find(x => x.itemIndex == _speedCapsule).isItemWear = false;
                        playerData.wearSpeedCapsuleItemIndex = 0;
                    }
                }
            }

            if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _expCapsule) != null)
            {
                if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _expCapsule).isItemWear == true)
                {
                    playerData.itemExpCapsuleList.Find(x => x.itemIndex == _expCapsule).itemCount--;
                    if (playerData.itemExpCapsuleList.Find(x => x.itemIndex == _expCapsule).itemCount <= 0)
                    {
                        // For the exp capsule, the use flag is cleared instead of the wear flag.
                        // GetUseExpCapsule then returns false, and the entry still reads as worn.
                        playerData.itemExpCapsuleList.Find(x => x.itemIndex == _expCapsule).isItemUse = false;
                        playerData.wearExpCapsuleItemIndex = 0;
                    }
                }
            }
        }
        /// <summary>
        /// 낚시대 착용   
        /// </summary>
        public void SetUseRod(int _index)
        {
            // Stores any index without checking ownership or the table, then notifies subscribers.
            // GetUseRodRecord later resolves it through GetTblItem.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            playerData.useRodItemIndex = _index;
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 착용한 낚시대 인덱스 가져오기
        /// </summary>
        public int GetUseRod()
        {
            // Returns the raw stored rod index. InitPlayerData sets it to 100.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.useRodItemIndex;
        }
        /// <summary>
        /// 릴 착용
        /// </summary>
        public void SetUseReel(int _index)
        {
            // Stores any reel index without checks and then notifies, matching SetUseRod.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            playerData.useReelItemIndex = _index;
            _onChangeItem.CallSafe();
        }

        /// <summary>
        /// 착용한 릴 인덱스 가져오기
        /// </summary>
        public int GetUseReel()
        {
            // Returns the raw stored reel index. InitPlayerData sets it to 200.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.useReelItemIndex;
        }

        /// <summary>
        /// 루어 구매시 루어 구매 패널 다시 보지 않기를 설정했을 경우의 다시 구매 가능한 시간을 가져옴
        /// </summary>
        public System.DateTime GetLureRePurchaseTime()
        {
            // Returns the stored value unchanged. Nothing here sets a default, so the value is
            // whatever playerData holds.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.lureRePurcahseTime;
        }

        /// <summary>
        /// 낚싯줄 구매시 낚싯줄 구매 패널 다시 보지 않기를 설정했을 경우의 다시 구매 가능한 시간을 가져옴
        /// </summary>
        public System.DateTime GetLineRePurchaseTime()
        {
            // Returns the stored line repurchase time as held in playerData.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            return playerData.lineRePurcahseTime;
        }

        /// <summary>
        /// 루어 구매 했을때의 현재 시간 + 레어 루어의 구매 간격 시간을 저장한다
        /// </summary>
        public void SetLureRePurchaseTime(System.DateTime _time)
        {
            // Stores the time exactly as given, with no validation. The caller computes it, and a
            // time in the past is kept as is.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            playerData.lureRePurcahseTime = _time;
        }

        /// <summary>
        /// 낚싯줄 구매 했을때의 현재 시간 + 낚싯줄의 구매 간격 시간을 저장한다
        /// </summary>
        public void SetLineRePurchaseTime(System.DateTime _time)
        {
            // Stores the given time as is, with no validation, matching SetLureRePurchaseTime.
            var playerData = EVVONEX.BF_DataManager.Instance.playerData;
            playerData.lineRePurcahseTime = _time;
        }
        
    }
}
