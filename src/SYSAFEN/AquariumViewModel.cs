/*
 * Keeps the player's aquarium tanks and the fish placed in them by working directly on the lists
 * held in the player bundle, so every change here lands in that bundle. The constructor adds a
 * closed AquaInfo for each table tank the saved list lacks and opens those whose cost type is 0,
 * then selects the first open tank. A new fish goes to the first open tank with a free slot and
 * gets a growth deadline from that tank's growth time. Later checks compare that deadline with
 * BF_Time's clock to find fully grown fish. The same checks decide whether the aquarium red mark
 * is added or removed and when a local push is scheduled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
    public class AquariumViewModel
    {
        /// <summary>
        /// Key for the aquarium red mark in NotificationIconViewModel; the add, query and remove
        /// methods below all use it.
        /// </summary>
        private const string AQUARIUM_NOTIFICATION_KEY = "AQUARIUM_NOTIFICATION_CHECK";

        private readonly AquariumGroupBundle _aquariumGroup;
        /// <summary>
        /// Same list object as the bundle's aquariumList, so tanks added by InitAquarium become
        /// part of the player data.
        /// </summary>
        private readonly List<AquaInfo> _aquariumList;
        /// <summary>
        /// Fish owned by the player, taken from the archive group; each FishInfo's aquariumIndex
        /// ties it to the AquaInfo with that index.
        /// </summary>
        private readonly List<FishInfo> _haveFishList;
        public AquaInfo SelectedAquaInfo;
        /// <summary>
        /// Only AddPopupConditionCount and ResetPopupConditionCount change this in this class;
        /// reading it is left to callers.
        /// </summary>
        public int _popupConditionCnt;
        public bool isAquaTankFullPopup;

        public AquariumViewModel(PlayerBundleV2 bundle)
        {
            _aquariumGroup = bundle.AquariumGroup;
            _aquariumList = _aquariumGroup.aquariumList;
            _haveFishList = bundle.ArchiveGroup.haveFishList;

            // InitAquarium runs first so that free tanks in a fresh bundle are already open when
            // the selection below runs; if no tank is open, SelectedAquaInfo is null.
            InitAquarium();
            // The aquarium screen opens on the first open tank (the Home Tank) until the list picks another.
            SelectedAquaInfo = _aquariumList.Find(x => x.isOpen);
        }

        private void InitAquarium()
        {
            var aquarium = BF_Table.Instance.GetTblAquarium();
            foreach (var record in aquarium.Values)
            {
                // Tanks already in the saved list are skipped, which keeps their open state and
                // bought slots; only table rows with a new index are added.
                if (_aquariumList.Find(x => x.index == record.index) != null)
                {
                    continue;
                }

                var info = new AquaInfo
                {
                    index = record.index,
                    isOpen = false,
                    slotBuyCount = 0,
                    nowSlotCount = record.startSlotCount,
                    maxSlotCount = record.maxSlotCount,
                    maxGrowthTime = record.growthTime
                };
                _aquariumList.Add(info);

                // A cost type of 0 opens the tank as soon as it is added, with no purchase step.
                if (record.costType == 0)
                {
                    OpenAquarium(record.index);
                }
            }
        }

        public void OpenAquarium(int index)
        {
            // An unknown index only logs and leaves every tank unchanged.
            var aquarium = _aquariumList.Find(x => x.index == index);
            if (aquarium != null)
            {
                aquarium.isOpen = true;
            }
            else
            {
                Debug.Log($"[PlayerData] OpenAquarium _index: {index} 해당 수조 인덱스 없음");
            }
        }

        public int GetOpenedAquarimCount()
        {
            return _aquariumList.Count(x => x.isOpen);
        }

        public List<AquaInfo> GetSortedAquariumList()
        {
            // Descending on the bool puts open tanks first, then orders by index; open 3, closed
            // 1, open 2 gives 2, 3, 1. The list is new, but its items are the stored AquaInfo
            // objects.
            return _aquariumList
                .OrderByDescending(data => data.isOpen)
                .ThenBy(data => data.index)
                .ToList();
        }

        public void AddAquariumSlot(AquaInfo aquaInfo)
        {
            // Adds BF_Define.ADD_AQUARIUM_SLOT_COUNT without comparing against maxSlotCount;
            // IsMaxAquariumSlotCount is the method that compares the two.
            aquaInfo.nowSlotCount += BF_Define.ADD_AQUARIUM_SLOT_COUNT;
        }

        private AquaInfo GetEmptyFishTank()
        {
            // Walks the tanks in stored order rather than sorted order, so the first open tank
            // with room wins; closed tanks are skipped even when empty.
            foreach (var aquariumInfo in _aquariumList)
            {
                if (!aquariumInfo.isOpen)
                {
                    continue;
                }

                int have = GetAquariumFishCount(aquariumInfo.index);
                // Capacity is the current slot count, not maxSlotCount, so unbought slots hold no
                // fish.
                int max = aquariumInfo.nowSlotCount;

                // 어항 내 자리가 있을 때
                if (have < max)
                {
                    return aquariumInfo;
                }
            }

            return null;
        }

        public int GetAquariumFishCount(int aquariumIndex)
        {
            int count = _haveFishList.FindAll(x => x.aquariumIndex == aquariumIndex).Count;
            return count;
        }

        public bool IsMaxAquariumSlotCount(AquaInfo aquarium)
        {
            // True only when the two counts are exactly equal.
            return aquarium.nowSlotCount == aquarium.maxSlotCount;
        }

        public List<FishInfo> GetFishListInAquarium(int aquariumIndex)
        {
            return _haveFishList.FindAll(x => x.aquariumIndex == aquariumIndex);
        }

        public void ChangeAquarium(FishInfo fishInfo, int aquariumIndex)
        {
            // Only the tank link changes; slot room is not checked and maxGlowTime keeps the
            // deadline set by the first tank.
            fishInfo.aquariumIndex = aquariumIndex;
        }

        public bool CheckExistEmptyAquarium()
        {
            var emptyTank = GetEmptyFishTank();
            return emptyTank != null;
        }
        
        public bool CheckExistEmptyAquariumSlot(AquaInfo fishTankInfo)
        {
            var have = GetAquariumFishCount(fishTankInfo.index);
            var max = fishTankInfo.nowSlotCount;
            // Four fish in a tank with five slots gives true; five fish gives false.
            var ret = have < max;
            return ret;
        }
        
        public bool IsAllExistEmptyAquariumCheck()
        {
            // Unlike GetEmptyFishTank, closed tanks are included, so this is true only when every
            // tank, open or closed, has no free slot; an empty tank list also gives true.
            return _aquariumList.All(x=> !CheckExistEmptyAquariumSlot(x));
        }

        public bool IsExistMaxGrowthFishForAquarium(int aquariumIndex)
        {
            bool isExist = false;

            var aquariumFishList = _haveFishList.FindAll(x => x.aquariumIndex == aquariumIndex);
            // A tank with no fish returns false at once.
            if (aquariumFishList.Count <= 0)
            {
                return isExist;
            }

            foreach (var fishInfo in aquariumFishList)
            {
                if (IsMaxGrowthFish(fishInfo) == false)
                {
                    continue;
                }

                isExist = true;
                break;
            }

            return isExist;
        }
        
        public bool IsAllAquariumMaxGrowthFishListCheck()
        {
            // True when any tank, open or closed, holds at least one fish whose growth deadline
            // has passed.
            return _aquariumList.Any(x => IsExistMaxGrowthFishForAquarium(x.index) == true);
        }

        public List<FishInfo> GetAquariumMaxGrowthFishList(int aquariumIndex)
        {
            var fishInfos = _haveFishList.FindAll(x => x.aquariumIndex == aquariumIndex && IsMaxGrowthFish(x));
            return fishInfos;
        }

        public bool IsMaxGrowthFish(FishInfo haveFishInfo)
        {
            // A deadline equal to the current time already counts as fully grown.
            return haveFishInfo.maxGlowTime <= BF_Time.GetNowDateTime();
        }

        public void AddHaveFish(int stageIndex, int lureIndex, int fishIndex, int fishLevel, float fishLength,
            float fishWeight, int fishSizeMark, int fishTypeMark, int rewardGold, FishGradeType grade)
        {
            // With no open tank that has room, the catch is dropped and the caller gets no signal.
            if (!CheckExistEmptyAquarium())
            {
                return;
            }

            // The earlier check found the same tank and nothing changed in between, so this is not
            // null.
            var emptyTank = GetEmptyFishTank();
            var currentTime = BF_Time.GetNowDateTime();
            var haveFish = new FishInfo
            {
                index = fishIndex,
                stageIndex = stageIndex,
                lureIndex = lureIndex,
                level = fishLevel,
                length = fishLength,
                weight = fishWeight,
                fishSizeMark = fishSizeMark,
                fishTypeMark = fishTypeMark,
                getTime = currentTime,
                maxGlowTime = currentTime.AddSeconds(emptyTank.maxGrowthTime),
                aquariumIndex = emptyTank.index,
                gold = rewardGold,
                fishGrade = (int)grade,
            };
            _haveFishList.Add(haveFish);
        }

        public void RemoveHaveFish(FishInfo fish)
        {
            _haveFishList.Remove(fish);
        }

        public void AddPopupConditionCount()
        {
            _popupConditionCnt++;
        }

        public void ResetPopupConditionCount()
        {
            _popupConditionCnt = 0;
        }
        
        public void AddRedMarkNotificationIcon()
        {
            var haveFishListCheck = IsAllAquariumMaxGrowthFishListCheck();
            var emptyAquariumCheck = !CheckExistEmptyAquarium();
            // The mark is wanted when any fish is fully grown or when no open tank has room for
            // another fish.
            var ret = haveFishListCheck || emptyAquariumCheck;
            
            if (ret)
            {
                var notificationIcon = BF_App.Ioc.GetInstance<NotificationIconViewModel>();
                notificationIcon.Add(AQUARIUM_NOTIFICATION_KEY);
                BF_UiManager.Instance.RedMarkNotificationRefresh_Aquarium();
                // The mark change is written to local player data straight away.
                BF_DataManager.Instance.SavePlayerLocalData();
            }
        }

        public bool IsVisibleRedMarkNotificationIcon()
        {
            var notificationIcon = BF_App.Ioc.GetInstance<NotificationIconViewModel>();
            return notificationIcon.ContainsKey(AQUARIUM_NOTIFICATION_KEY);
        }

        public void TryRemoveRedMarkNotificationIcon()
        {
            var haveFishListCheck = IsAllAquariumMaxGrowthFishListCheck();
            var emptyAquariumCheck = !CheckExistEmptyAquarium();
            // This is the exact complement of the test in AddRedMarkNotificationIcon, so the mark
            // is cleared only when no fish is grown and some open tank has room.
            var ret = (!haveFishListCheck && !emptyAquariumCheck) ;
            if (ret)
            {
                var notificationIcon = BF_App.Ioc.GetInstance<NotificationIconViewModel>();
                notificationIcon.Remove(AQUARIUM_NOTIFICATION_KEY);
                BF_UiManager.Instance.RedMarkNotificationRefresh_Aquarium();
                BF_DataManager.Instance.SavePlayerLocalData();
            }
        }
        
        public LocalPushDesc GenerateAquariumLocalPushDescs()
        {
            var nowTime = BF_Time.GetNowDateTime();
            // Collects fish in open tanks that are still growing and orders them by latest
            // deadline, so the first item is the last fish to finish.
            var maxGrowthFish   = _aquariumList
                                .Where(aquarium => aquarium.isOpen)
                                .Select(aquarium => new
                                    {
                                        aquarium, fishList = GetFishListInAquarium(aquarium.index)
                                    })
                                .SelectMany(
                                    a => a.fishList,
                                    (a, fishInfo) => new { a.aquarium, fishInfo })
                                .Where(a => a.fishInfo.maxGlowTime > nowTime)
                                .OrderByDescending(a => a.fishInfo.maxGlowTime)
                                .Select(a => a.fishInfo);

            var info = maxGrowthFish.FirstOrDefault();
            // No growing fish in any open tank means no push is scheduled.
            if (info == null)
            {
                return null;
            }
            
            // With deadlines ten minutes and two hours away, the two-hour fish is chosen and
            // Seconds is 7200; the int cast drops fractional seconds. PushId is 1 on every call.
            var descs = new LocalPushDesc
            {
                PushId = 1,
                Title = BF_Localization.Instance.GetTextPopup("Popup_Push_Fish_Max_Title"),
                Message = BF_Localization.Instance.GetTextPopup("Popup_Push_Fish_Max"),
                Seconds = (int)(info.maxGlowTime - nowTime).TotalSeconds
            };

            return descs;
        }
    }
}
