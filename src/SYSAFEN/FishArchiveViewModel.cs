/*
 * Maintains the fish archive, which holds one record per pair of fish index and stage index, along
 * with a single best-fish record; both live in the bundle's archive group. Each catch goes through
 * AddArchiveFish, which first checks the best fish by weight and then creates or updates the
 * pair's record. Catches are counted toward the next reward threshold taken from the fish table's
 * rewardCatchCounts. SetArchiveFishReward moves a record on to its next threshold once a reward is
 * taken. The red mark methods and the minimum-stage query combine the records' isReward flags with
 * StageViewModel's all-fish reward check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
    public class FishArchiveViewModel
    {
        /// <summary>
        /// Key for the archive red mark in NotificationIconViewModel, shared by the add, query and
        /// remove methods below.
        /// </summary>
        private const string ARCHIVE_NOTIFICATION_KEY = "ARCHIVIE_NOTIFICATION_CHECK";

        private readonly ArchiveGroupBundle _archiveGroup;
        /// <summary>
        /// Same list object as the bundle's fishArchiveList, so every change here updates player
        /// data.
        /// </summary>
        private readonly List<FishInfo> _fishArchiveList;

        public FishArchiveViewModel(PlayerBundleV2 bundle)
        {
            _archiveGroup = bundle.ArchiveGroup;
            _fishArchiveList = _archiveGroup.fishArchiveList;
        }

        public void AddArchiveFish(
            int _fishIndex, int _stageIndex, int _lureIndex, int _fishLevel,
            float _fishLength, float _fishWeight, int _fishSizeMark, int _fishTypeMark,
            FishGradeType _grade)
        {
            // The best fish is checked on every catch, before the archive record, whether or not
            // that record is replaced.
            SetBestFish(_fishIndex, _stageIndex, _lureIndex, _fishLevel, _fishLength, _fishWeight, _fishSizeMark, _fishTypeMark);

            // Records are keyed by fish index together with stage index, so one fish caught on two
            // stages has two records.
            if (_fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex) != null)
            {
                // A catch at least as heavy as the stored one replaces the stored details, equal
                // weight included; a lighter catch only adds to the count.
                if (_fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).weight <= _fishWeight)
                {
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).stageIndex = _stageIndex;
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).lureIndex = _lureIndex;
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).level = _fishLevel;
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).length = _fishLength;
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).weight = _fishWeight;
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).fishSizeMark = _fishSizeMark;
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).fishTypeMark = _fishTypeMark;
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).fishGrade = (int)_grade;

                    // Catches are counted only while no reward is pending; once isReward is true,
                    // further catches leave count unchanged until SetArchiveFishReward resets it.
                    if (_fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).isReward == false)
                    {
                        _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).isReward = false;
                        _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).count += 1;

                        // The threshold for the current step is rewardCatchCounts[rewardIndex];
                        // with thresholds {3, 10} and rewardIndex 0, the catch that brings count
                        // from 2 to 3 sets isReward.
                        if (BF_Table.Instance.GetTblFishInfo(_fishIndex).rewardCatchCounts[_fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).rewardIndex] <= _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).count)
                        {
                            _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).isReward = true;
                        }
                    }

                    // Only a replacing catch refreshes getTime; a lighter catch keeps the earlier
                    // time.
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).getTime = BF_Time.GetNowDateTime();
                }
                else
                {
                    if (_fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).isReward == false)
                    {
                        _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).count += 1;

                        if (BF_Table.Instance.GetTblFishInfo(_fishIndex).rewardCatchCounts[_fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).rewardIndex] <= _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).count)
                        {
                            _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).isReward = true;
                        }
                    }
                }
            }
            else
            {
                // A first catch starts at count 1 with reward step 0, and the count is not
                // compared with rewardCatchCounts here; the next catch of the pair is the first to
                // check it.
                var fishInfo = new FishInfo
                {
                    index = _fishIndex,
                    stageIndex = _stageIndex,
                    lureIndex = _lureIndex,
                    level = _fishLevel,
                    length = _fishLength,
                    weight = _fishWeight,
                    fishSizeMark = _fishSizeMark,
                    fishTypeMark = _fishTypeMark,
                    rewardIndex = 0,
                    isReward = false,
                    count = 1,
                    getTime = BF_Time.GetNowDateTime(),
                    fishGrade = (int)_grade
                };

                _fishArchiveList.Add(fishInfo);
            }
        }

        public void SetArchiveFishReward(int _fishIndex, int _stageIndex)
        {
            // Does nothing unless the record exists and has a pending reward.
            if (_fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex) != null)
            {
                if (_fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).isReward)
                {
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).isReward = false;
                    // The count restarts from 0 for the next threshold.
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).count = 0;
                    _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).rewardIndex += 1;

                    // Clamps rewardIndex to the last threshold: with three thresholds, index 2
                    // becomes 3 and is set back to 2, so the final threshold repeats for every
                    // later reward.
                    if (BF_Table.Instance.GetTblFishInfo(_fishIndex).rewardCatchCounts.Length <= _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).rewardIndex)
                    {
                        _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).rewardIndex = BF_Table.Instance.GetTblFishInfo(_fishIndex).rewardCatchCounts.Length - 1;
                    }
                }
            }
        }

        public bool GetArchiveFishReward(int _fishIndex, int _stageIndex)
        {
            bool result = false;

            // A pair with no record reports no pending reward.
            if (_fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex) != null)
            {
                result = _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex).isReward;
            }

            return result;
        }

        public FishInfo GetArchiveFish(int _fishIndex, int _stageIndex)
        {
            return _fishArchiveList.Find(x => x.index == _fishIndex && x.stageIndex == _stageIndex);
        }

        public List<FishInfo> GetArchiveFishList()
        {
            // Returns the stored list itself, so changes made by a caller change player data.
            return _fishArchiveList;
        }

        /// <summary>
        /// Counts the stage's common and general fish that have an archive record, whether or not a
        /// reward has been claimed. The two lists hold different fish.
        /// </summary>
        public int GetArchiveAllFishRewardCnt(int stageIndex)
        {
            tbl_stage data = BF_Table.Instance.GetTblStage(stageIndex);
            IEnumerable<int> list = data.fishListCommon.Concat(data.fishListGeneral);
            var rewardedFishCnt = 0;
            foreach (var fishId in list)
            {
                // Only records on this stage count, and each id counts once for every time it
                // appears in the two stage lists.
                var fish=  _fishArchiveList.Find(x => x.index == fishId && x.stageIndex == stageIndex);
                if (fish != null)
                {
                    rewardedFishCnt++;
                }
            }

            return rewardedFishCnt;
        }

        private void SetBestFish(int _fishIndex, int _stageIndex, int _lureIndex,
            int _fishLevel, float _fishLength, float _fishWeight, int _fishSizeMark, int _fishTypeMark)
        {
            // A single best-fish record across all stages, replaced only by a strictly heavier
            // catch; an equal weight keeps the earlier fish.
            var bestFish = _archiveGroup.bestFish;
            if (!(bestFish.weight < _fishWeight))
            {
                return;
            }
            bestFish.index = _fishIndex;
            bestFish.stageIndex = _stageIndex;
            bestFish.lureIndex = _lureIndex;
            bestFish.level = _fishLevel;
            bestFish.length = _fishLength;
            bestFish.weight = _fishWeight;
            bestFish.fishSizeMark = _fishSizeMark;
            bestFish.fishTypeMark = _fishTypeMark;
            bestFish.getTime = BF_Time.GetNowDateTime();
        }

        public void AddRedMarkNotificationIcon()
        {
            var stageViewModel = BF_App.Ioc.GetInstance<StageViewModel>();
            var isRewardAllFishCheck = stageViewModel.IsRewardAllFish();
            var isRewardAnyFishCheck = _fishArchiveList.Any(x => x.isReward == true);
            // The mark is added when StageViewModel reports all fish rewarded or when any record
            // has a pending reward; unlike the aquarium version, no local save follows.
            var ret = (isRewardAllFishCheck || isRewardAnyFishCheck);
            if (ret)
            {
                var notificationIcon = BF_App.Ioc.GetInstance<NotificationIconViewModel>();
                notificationIcon.Add(ARCHIVE_NOTIFICATION_KEY);
                BF_UiManager.Instance.RedMarkNotificationRefresh_Archive();
            }
        }

        public bool IsVisibleRedMarkNotificationIcon()
        {
            var notificationIcon = BF_App.Ioc.GetInstance<NotificationIconViewModel>();
            return notificationIcon.ContainsKey(ARCHIVE_NOTIFICATION_KEY);
        }

        public void TryRemoveRedMarkNotificationIcon()
        {
            var stageViewModel =BF_App.Ioc.GetInstance<StageViewModel>();
            var isRewardAllFishCheck = stageViewModel.IsRewardAllFish();
            var isRewardAnyFishCheck = _fishArchiveList.Any(x => x.isReward == true);
            var ret = (isRewardAllFishCheck || isRewardAnyFishCheck) ;
            // This is the complement of the test in AddRedMarkNotificationIcon, so the mark is
            // cleared only when neither condition holds.
            if (!ret)
            {
                var notificationIcon = BF_App.Ioc.GetInstance<NotificationIconViewModel>();
                notificationIcon.Remove(ARCHIVE_NOTIFICATION_KEY);
                BF_UiManager.Instance.RedMarkNotificationRefresh_Archive();
            }
        }

        //가장 낮은 스테이지
        public int GetRewardedMinimumStageIndex()
        {
            var stageViewModel =BF_App.Ioc.GetInstance<StageViewModel>();
            var rewardedStageIndexList = new List<int>();
            var isRewardAnyFishCheck = _fishArchiveList.Any(x => x.isReward == true);
            var isRewardAllFishCheck = stageViewModel.IsRewardAllFish();
            
            // Returns 0 when nothing is pending; in this method 0 stands for "no stage" in both
            // branches below.
            if (!isRewardAnyFishCheck && !isRewardAllFishCheck)
            {
                return 0;
            }
            
            var minFishStageIndex = 0;
            if (isRewardAnyFishCheck)
            {
                foreach (var item in _fishArchiveList.Where(x => x.isReward == true))
                {
                    rewardedStageIndexList.Add(item.stageIndex);   
                }
                rewardedStageIndexList.Sort();
                // Any was true, so the list has at least one entry, and after the ascending sort
                // the first entry is the lowest stage with a pending fish reward.
                minFishStageIndex =  rewardedStageIndexList[0];
            }
            else
            {
                minFishStageIndex =  0;
            }
            
            var minAllStageIndex = 0;
            if (isRewardAllFishCheck)
            {
                var stageIndexs = stageViewModel.GetAllRewardStageIndex();
                stageIndexs.Sort();
                // Relies on GetAllRewardStageIndex returning at least one index whenever
                // IsRewardAllFish is true.
                minAllStageIndex =  stageIndexs[0];
            }
            else
            {
                minAllStageIndex =  0;
            }

            // Equal values cover the case where both sources point to the same stage.
            if (minAllStageIndex == minFishStageIndex)
            {
                return minAllStageIndex;
            }
            
            if (minAllStageIndex > minFishStageIndex)
            {
                // A 0 on one side counts as absent, so the other side's value wins; otherwise the
                // lower stage wins. Fish 3 with all 0 gives 3, and fish 4 with all 2 gives 2.
                return minFishStageIndex == 0 ? minAllStageIndex : minFishStageIndex;
            }
            
            return minAllStageIndex == 0 ? minFishStageIndex : minAllStageIndex;
        }
    }
}
