/*
 * Drives the detail screen for the stage held in BB_GlobalData.prevMapid. It shows the repeat
 * quest beside a pooled fish model, three scenario quest groups and a final quest, and it lets the
 * player claim rewards, unlock the stage with diamonds or enter play. OnSpawned fetches the view
 * models from the Ioc container and marks a first visit. It then runs SetStageInfoCheck ahead of
 * the Set…Info methods, because they read the isUnlock flag it sets. The main panel, the list
 * popup and the detail popup share the fish slot, the reward list and the selected-quest fields,
 * so each popup change despawns or respawns the fish and redraws labels. Rewards, unlocks and
 * stage entry each end by saving the local player data.
 */
#region USING
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using SYSAFEN;

using BaseFrame;
using DG.Tweening;
#endregion USING

namespace BaseFrame
{
	public class Stage_Ui : IBaseUi
	{
        // Member
        private QuestViewModel      _questVm;
        private PlayerViewModel     _playerVm;
        private InventoryViewModel  _inventoryVm;
        private StageViewModel      _stageVm;
        private PlayStateViewModel  _playStateVm;
        /// <summary>
        /// Unlock state of the shown stage, set by SetStageInfoCheck. While it is false, every
        /// scenario slot shows its lock state and ButtonPlay takes the unlock path instead of
        /// entering the stage.
        /// </summary>
        private bool isUnlock;
        /// <summary>
        /// The pooled fish shown beside the repeat quest, or null when none is spawned.
        /// RepeatQuestFishSpawn only spawns into an empty slot and sets this back to null when it
        /// despawns.
        /// </summary>
        private Transform fishSpawnData;
        /// <summary>
        /// Scenario group (0 to 2) of the quest open in the detail popup. OpenQuestDeatail takes it
        /// from the quest index, and MissionRewardComplete uses it to record the claim.
        /// </summary>
        private int curScenarioQuestNumber = 0;
        /// <summary>
        /// Set by OpenQuestDeatail. It decides whether MissionRewardComplete records a final reward
        /// or a scenario reward.
        /// </summary>
        private bool isFinalQuest = false;        
        /// <summary>
        /// Quest indices of the nine list slots, three groups of three. ScenarioMissionOpen fills
        /// it so that ButtonScenarioMissionSlot can turn a 1-based slot number back into a quest.
        /// </summary>
        private int[] curScenarioIndex = new int[9];
        /// <summary>
        /// Player level captured before the repeat reward popup opens. The popup's callback
        /// compares it with the level after the grant to detect a level-up.
        /// </summary>
        private int prevUserLevel;

        [SerializeField]
        private Button _questionRepeat;
        [SerializeField]
        private Button _questionScenario;

        /// <summary>
        /// Rewards of the quest in the detail popup. ButtonReward grants this list and
        /// ButtonSlidePoupup indexes into it, so both rely on OpenQuestDeatail having filled it.
        /// </summary>
        private List<RewardItemDesc> _rewardItemDescs = new List<RewardItemDesc>();

#region UNITY_MONOBEHAVIOUR_FUNCTION

        private void Awake()
        {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();
            // The two help buttons are hooked once here. Each opens the help popup with its own
            // contents value.
            _questionRepeat.onClick.AddListener(ButtonQuestionMark_Repeat);
            _questionScenario.onClick.AddListener(ButtonQuestionMark_Scenario);
        }

        private void OnSpawned()
        {
            // The view models are resolved on every spawn. All methods below read these fields, so
            // they need OnSpawned to have run first.
            _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _stageVm = BF_App.Ioc.GetInstance<StageViewModel>();
            _playStateVm = BF_App.Ioc.GetInstance<PlayStateViewModel>();

            // An unlocked stage that has no first-in flag yet is marked as newly opened. The data
            // is saved and the world-map red mark is refreshed so the new flag shows there.
            if (_stageVm.GetStageUnlock(BB_GlobalData.prevMapid) && !_stageVm.GetStageFirstIn(BB_GlobalData.prevMapid))
            {
                _stageVm.SetStageNewOpen(BB_GlobalData.prevMapid);
                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.RedMarkNotificationRefresh_Worldmap();
            }

            // SetStageInfoCheck must come first, because it sets isUnlock, which both
            // Set…MissionInfo calls read. ScenarioMissionClose then hides the list popup and
            // respawns the fish, and the detail popup is closed, so each spawn starts on the main
            // panel.
            SetStageInfoCheck();
            SetRepeatMissionInfo();
            SetScenarioMissionInfo();
            ScenarioMissionClose();
            CloseScenarioMissionDetail();

            RectTransforms["ScenarioMissionList_Detail_Popup"].gameObject.SetActive(false);

            // Each spawn of the stage screen resets the global weather and time to sun and
            // morning.
            BB_GlobalData.curWeather = BF_Enum.eWeatherType.Sun;
            BB_GlobalData.curTime = BF_Enum.eTimeType.Morning;
            
        }

        private void OnDisable()
        {
            // Returns the fish to the pool so a disabled screen keeps no spawned model.
            RepeatQuestFishSpawn(false);

            // A back handler is removed only when its popup is still open, matching the
            // RegisterBackEvent made when that popup opened.
            if (RectTransforms["ScenarioMissionList_Detail_Popup"].gameObject.activeSelf)
            {
                UiNavigation.Instance.UnregisterBackEvent(ButtonOk);
            }

            if(RectTransforms["ScenarioMissionList_Popup"].gameObject.activeSelf)
            {
                UiNavigation.Instance.UnregisterBackEvent(ButtonBackScenarioList);
            }
        }

        /// <summary>
        /// Spawns or despawns the repeat-quest fish. A spawn happens only when no fish is out and
        /// the scenario list popup is hidden. With _fishIndex -1 it uses fish table row 1 tinted
        /// black; any other index uses that row tinted white. A despawn returns the fish to the
        /// pool and clears fishSpawnData, and does nothing if no fish is out.
        /// </summary>
        private void RepeatQuestFishSpawn(bool _spawn, int _fishIndex = -1)
        {
            if(_spawn)
            {
                if(fishSpawnData == null && !RectTransforms["ScenarioMissionList_Popup"].gameObject.activeSelf)
                {
                    int _fish = _fishIndex;

                    if (_fishIndex == -1)
                    {
                        _fish = 1;
                    }

                    tbl_fishInfo _fishInfo = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fish);
                    Transform _anchorMissionFish = RectTransforms["RepeatMission_FishObject"].transform;

                    // The fish is spawned under the mission anchor, turned -90 degrees about the
                    // up axis and scaled by the table's scaleQuestUI. Its SchoolChild component is
                    // disabled and it plays the swim animation.
                    fishSpawnData = BF_Singleton<BF_PoolManager>.Instance.SpawnFish(_fishInfo.poolIndex, _anchorMissionFish);

                    fishSpawnData.Rotate(Vector3.up, -90);
                    fishSpawnData.localScale = Vector3.one * _fishInfo.scaleQuestUI;
                    fishSpawnData.GetComponent<SchoolChild>().enabled = false;
                    FishController _fishController = fishSpawnData.GetComponent<FishController>();

                    _fishController.PlayAnimation(SYSAFEN.FishAnim.Swim);
                    
                    // Renderer.material gives this renderer its own material instance, so the tint
                    // is set on that instance rather than on the shared asset.
                    Renderer _fishRenderer = fishSpawnData.GetComponentInChildren<Renderer>();
                    if(_fishIndex != -1)
                    {
                        _fishRenderer.material.SetColor("_Color", Color.white);
                    }
                    else
                    {
                        _fishRenderer.material.SetColor("_Color", Color.black);
                    }
                }
            }
            else
            {
                if (fishSpawnData != null)
                {
                    BF_Singleton<BF_PoolManager>.Instance.DespawnFish(fishSpawnData);
                    fishSpawnData = null;
                }                
            }
        }

        /// <summary>
        /// Redraws the repeat-quest panel from the stage's current repeat record: the description,
        /// progress text, reward, claim button and fish. The reward shows gold when rewardGold is
        /// non-zero; otherwise it shows rewardDiamond under the cash icon.
        /// </summary>
        public void SetRepeatMissionInfo()
        {
            tbl_quest _quest = _questVm.GetQuestRecordStage(BB_GlobalData.prevMapid, StageQuestType.Repeat);
            Labels["RepeatMission_Info_explain_Text"].text = QuestViewModel.GetQuestLocalization(_quest);
            Labels["RepeatMission_Info_Counter_Text"].text = GetMissionTargetCount(_quest);

            // Both icons are hidden first so that only the branch below turns one back on.
            Sprites["RepeatMission_Reward_gold_icon"].gameObject.SetActive(false);
            Sprites["RepeatMission_Reward_cash_icon"].gameObject.SetActive(false);

            if (_quest.rewardGold != 0)
            {
                Sprites["RepeatMission_Reward_gold_icon"].gameObject.SetActive(true);
                Labels["RepeatMission_Reward_Text"].text = _quest.rewardGold.ToString();
            }
            else
            {
                Sprites["RepeatMission_Reward_cash_icon"].gameObject.SetActive(true);
                Labels["RepeatMission_Reward_Text"].text = _quest.rewardDiamond.ToString();
            }

            // The claim button is shown only while the view model reports the repeat quest as
            // rewardable.
            RectTransforms["ButtonRepeatMissionReward"].gameObject.SetActive(_questVm.IsRewardableStage(BB_GlobalData.prevMapid, StageQuestType.Repeat));

            // Despawning first lets the spawn call replace any fish from an earlier record. The
            // fish comes from the first entry of fishIdList, so that list must hold at least one
            // id.
            RepeatQuestFishSpawn(false);
            RepeatQuestFishSpawn(true, _quest.fishIdList[0]);

        }

        /// <summary>
        /// Formats the repeat quest's progress through QuestViewModel.GetProgressText, using the
        /// record's goal and the stored repeat progress.
        /// </summary>
        private string GetMissionTargetCount(tbl_quest questRecord)
        {
            // Progress is read for the stage shown (prevMapid), the stage the quest record comes from.
            int nowProgress = _questVm.GetProgressStage(BB_GlobalData.prevMapid, StageQuestType.Repeat);
            string missionTargetCount = QuestViewModel.GetProgressText(questRecord, nowProgress);

            return missionTargetCount;
        }

        /// <summary>
        /// Opens the reward popup for the current repeat quest. Items are granted only in the
        /// confirm callback, which then moves to the next repeat quest and redraws the panel.
        /// </summary>
        public void ButtonRepeatMissionReward()
        {
            tbl_quest questRecord = _questVm.GetQuestRecordStage(BB_GlobalData.prevMapid, StageQuestType.Repeat);

            // The level is captured before the grant so the callback can tell whether the grant
            // raised it. For example, level 4 before and 5 after opens the level-up popup.
            prevUserLevel = _playerVm.Level.Value;
            List<RewardItemDesc> rewardItemDescs = QuestViewModel.GetQuestRewardItems(questRecord);
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance
                .OpenItemReward(BF_Enum.ePopupType.ItemReward1, 
                BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"), 
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info"), 
                rewardItemDescs,
                () =>
                {
                    _inventoryVm.AddRewardItems(rewardItemDescs, ItemLearningLocation.QuestReward);
                    bool levelUp = prevUserLevel < _playerVm.Level.Value;
                    // The granted list was captured before the popup opened, so advancing the
                    // quest here does not change what was granted. SetRepeatMissionInfo then draws
                    // the new record.
                    _questVm.SetNextRepeat(BB_GlobalData.prevMapid);
                    _questVm.TryRemoveScenarioQuestNotificationIcon(BB_GlobalData.prevWorldMapIndex , BB_GlobalData.prevMapid);
                    SetRepeatMissionInfo();

                    if (levelUp)
                    {
                        InGameSceneController sceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
                        sceneController.PopupLevelUp(null);
                    }
                    AdSystem.Reserve();
                    BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
                },
                true);
            // This is logged when the popup opens, before the player confirms.
            PlatformService.Adbrix.AdbrixRetention("GAINreward");
        }

        /// <summary>
        /// Fills the main panel: the stage title as "world name, stage name", the three scenario
        /// group slots and the final-quest slot. Every state object is hidden first, so exactly one
        /// of progress, complete, lock or reward ends up active per slot.
        /// </summary>
        public void SetScenarioMissionInfo()
        {
            Labels["Stage_name_Text"].text =
				string.Format("{0}, {1}",
				BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", BB_GlobalData.prevWorldMapIndex)),
				BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", BB_GlobalData.prevMapid)));

            // 1 : Lime
            Color numberSprite1 = new Color(25/255f, 136/255f, 149/255f);
            // 2 : Green
            Color numberSprite2 = new Color(25/255f, 149/255f, 60/255f);
            // 3 : Brown
            Color numberSprite3 = new Color(177/255f, 136/255f, 36/255f);

            RectTransforms["FinalMission_Progress"].gameObject.SetActive(false);
            RectTransforms["FinalMission_Complete"].gameObject.SetActive(false);
            RectTransforms["FinalMission_Lock"].gameObject.SetActive(false);
            RectTransforms["FinalMission_Reward"].gameObject.SetActive(false);

            for (int i = 0; i < 3; i++)
            {
                GameObject _in_progress = RectTransforms[string.Format("ScenarioMission{0}_Progress", i + 1)].gameObject;
                GameObject _in_complete = RectTransforms[string.Format("ScenarioMission{0}_Complete", i + 1)].gameObject;
                GameObject _in_lock = RectTransforms[string.Format("ScenarioMission{0}_Lock", i + 1)].gameObject;
                GameObject _in_reward = RectTransforms[string.Format("ScenarioMission{0}_Reward", i + 1)].gameObject;

                _in_progress.SetActive(false);
                _in_complete.SetActive(false);
                _in_lock.SetActive(false);
                _in_reward.SetActive(false);

                // The group's current quest index and its table record; both move forward as the
                // player progresses through the group.
                int _questIndex = _questVm.GetQuestIndexStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, i);

                tbl_quest _questData = _questVm.GetQuestRecordStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, i);

                // Position of the current quest within its group, since group i's quests start at
                // prevMapid + (i+1)*10, as ScenarioMissionOpen also builds them. For example,
                // prevMapid 1100 with group 0 at quest 1111 gives 1111 - 1110 + 1 = 2, shown as
                // "1-2".
                int _missonIndex = _questIndex - (BB_GlobalData.prevMapid + ((i + 1 ) * 10)) + 1;
                
                Labels[string.Format("ScenarioMission{0}_num_Text", i + 1)].text = string.Format("{0}-{1}", i + 1, _missonIndex);

                // Any number outside 1 to 3 leaves the badge color unchanged.
                switch(_missonIndex)
                {
                    case 1:
                        Sprites[string.Format("ScenarioMission{0}_num_bg", i + 1)].color = numberSprite1;
                        break;
                    case 2:
                        Sprites[string.Format("ScenarioMission{0}_num_bg", i + 1)].color = numberSprite2;
                        break;
                    case 3:
                        Sprites[string.Format("ScenarioMission{0}_num_bg", i + 1)].color = numberSprite3;
                        break;
                }

                Labels[string.Format("ScenarioMission{0}_title_Text", i + 1)].text = 
                    BF_Singleton<BF_Localization>.Instance.GetTextTblQuest(string.Format("tbl_quest_title_{0}", _questIndex));

                Labels[string.Format("ScenarioMission{0}_progress_Text", i + 1)].text = GetScenarioMissionTargetCount(_questData, i);

                // The state follows this order. A locked stage shows lock. Otherwise an unmet goal
                // shows progress. A met goal shows reward only when it is rewardable and not yet
                // received; the other two cases show complete.
                if(isUnlock)
                {
                    if (QuestViewModel.GetQuestGoal(_questData) <= _questVm.GetProgressStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, i))
                    {
                        if (_questVm.IsRewardableStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, i))
                        {
                            if (_questVm.IsCompletedReceiveScenarioReward(BB_GlobalData.prevMapid, i))
                            {
                                _in_complete.SetActive(true);
                            }
                            else
                            {
                                _in_reward.SetActive(true);
                            }
                        }
                        else
                        {
                            _in_complete.SetActive(true);
                        }
                    }
                    else
                    {
                        _in_progress.SetActive(true);
                    }
                }
                else
                {
                    _in_lock.SetActive(true);
                }
            }

            // The final slot depends first on whether the final quest has started. Its progress
            // must equal the record's fishCount to count as done, and then the rewardable flag
            // chooses between reward and complete.
            if (_questVm.IsStartedFinal(BB_GlobalData.prevMapid))
            {
                tbl_quest _finalQuest = _questVm.GetQuestRecordStage(BB_GlobalData.prevMapid, StageQuestType.Final);

                if (_questVm.GetProgressStage(BB_GlobalData.prevMapid, StageQuestType.Final) 
                    == _finalQuest.fishCount)
                {
                    if(_questVm.IsRewardableStage(BB_GlobalData.prevMapid, StageQuestType.Final))
                    {
                        RectTransforms["FinalMission_Reward"].gameObject.SetActive(true);
                    }
                    else
                    {
                        RectTransforms["FinalMission_Complete"].gameObject.SetActive(true);
                    }
                }
                else
                {
                    RectTransforms["FinalMission_Progress"].gameObject.SetActive(true);
                }

                Labels["FinalMission_title_Text"].text = QuestViewModel.GetQuestLocalization(_finalQuest);
            }
            else
            {
                // When the final quest has not started, the slot shows the lock icon and lock
                // state, with the generic final-mission title in place of the quest text.
                Sprites["FinalMission_lock_icon"].gameObject.SetActive(true);
                RectTransforms["FinalMission_Lock"].gameObject.SetActive(true);
                Labels["FinalMission_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextStage("Stage_FinalMission");
            }
        }

        /// <summary>
        /// Returns "(progress/target)" for a scenario quest in group _number. Callers can force
        /// _first, which shows 0, or _complete, which shows target/target. Otherwise both are
        /// derived by comparing the record's index with the group's current quest: a later record
        /// shows 0 and an earlier one shows full. With fishCount 5 and progress 3 on the current
        /// record, the result is "(3/5)".
        /// </summary>
        public string GetScenarioMissionTargetCount(tbl_quest _questData, int _number, bool _first = false, bool _complete = false)
        {
            int nowProgress = _questVm.GetProgressStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, _number);

            if (_questData.index > _questVm.GetQuestIndexStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, _number))
            {
                _first = true;
            }
            else if(_questData.index < _questVm.GetQuestIndexStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, _number))
            {
                _complete = true;
            }


            // The target is the first positive field in this order. If none is positive it stays
            // empty, and the text reads like "(3/)".
            string _missionTargetCount = string.Empty;
            
            if (_questData.fishCount > 0)
            {
                _missionTargetCount = _questData.fishCount.ToString();
            }
            else if (_questData.fishSumWeight > 0f)
            {
                _missionTargetCount = _questData.fishSumWeight.ToString();
            }
            else if (_questData.fishSumLength > 0f)
            {
                _missionTargetCount = _questData.fishSumLength.ToString();
            }
            else if (_questData.functionCounts > 0)
            {
                _missionTargetCount = _questData.functionCounts.ToString();
            }
            else if (_questData.gainGoldCounts > 0)
            {
                _missionTargetCount = _questData.gainGoldCounts.ToString();
            }
            else if(_questData.itemCount > 0)
            {
                _missionTargetCount = _questData.itemCount.ToString();
            }

            string _targetCount;

            // _complete is tested first, so when both flags end up true the full count is shown.
            if(_complete)
            {
                _targetCount = string.Format("({0}/{1})", _missionTargetCount, _missionTargetCount);
            }
            else if(_first)
            {
                _targetCount = string.Format("(0/{0})", _missionTargetCount);
            }
            else
            {
                _targetCount = string.Format("({0}/{1})", nowProgress, _missionTargetCount);
            }
            
            return _targetCount;
        }

        /// <summary>
        /// Reports whether the quest in group _number counts as done for the detail popup. Its int
        /// progress must equal the float goal from QuestViewModel.GetQuestGoal exactly (5 against
        /// 5.0 passes), or the record must come before the group's current quest.
        /// </summary>
        private bool GetScenarioMissionCountCheck(tbl_quest _questData, int _number, bool _first = false, bool _complete = false)
        {
            int nowProgress = _questVm.GetProgressStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, _number);

            if (_questData.index > _questVm.GetQuestIndexStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, _number))
            {
                _first = true;
            }
            else if (_questData.index < _questVm.GetQuestIndexStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, _number))
            {
                _complete = true;
            }

            float _missionTargetCount = QuestViewModel.GetQuestGoal(_questData);
            bool _questCountCheck = ((nowProgress == _missionTargetCount) || _complete);

            return _questCountCheck;
        }

        /// <summary>
        /// _number is the 1-based group slot on the main panel. It opens the detail popup for that
        /// group's current quest.
        /// </summary>
        public void ButtonScenarioMissionList(int _number)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);
            tbl_quest _questData = BF_Singleton<BF_Table>.Instance.GetTblQuest(_questVm.GetQuestIndexStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, _number - 1));
            OpenQuestDeatail(_questData);
        }

        /// <summary>
        /// Fills the nine-slot list popup with all three quests of each group plus the final slot,
        /// and stores each slot's quest index in curScenarioIndex. The popup is activated before
        /// the fish is despawned. RepeatQuestFishSpawn will not spawn while this popup is active,
        /// so no fish returns until ScenarioMissionClose hides it.
        /// </summary>
        public void ScenarioMissionOpen()
        {
            int slot = 1;
            Labels["ScenarioMissionList_Title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextStage("Stage_ScenarioMission");

            RectTransforms["ScenarioMissionList_Popup"].gameObject.SetActive(true);
            RectTransforms["Stage_Info"].gameObject.SetActive(false);
            RepeatQuestFishSpawn(false);

            for (int i = 0; i < 3; i++)
            {
                // First quest index of group i; its three quests are this value plus 0, 1 and 2.
                // For example, prevMapid 1100 gives 1110 to 1112 for group 0, in slots 1 to 3.
                int _questIndex = BB_GlobalData.prevMapid + ((i + 1) * 10);
                int _missionIndex = _questVm.GetQuestIndexStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, i);

                for (int j = 0; j < 3; j++)
                {
                    RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Progress", slot)].gameObject.SetActive(false);
                    RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Complete", slot)].gameObject.SetActive(false);
                    RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Lock", slot)].gameObject.SetActive(false);
                    RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Reward", slot)].gameObject.SetActive(false);

                    int _index = _questIndex + j;

                    tbl_quest quest = BF_Singleton<BF_Table>.Instance.GetTblQuest(_index);

					curScenarioIndex[slot - 1] = _index;

                    Labels[string.Format("ScenarioMissionList_Slot{0}_num_Text", slot)].text = string.Format("{0}-{1}", i + 1, j + 1);
                    Labels[string.Format("ScenarioMissionList_Slot{0}_title_Text", slot)].text = BF_Singleton<BF_Localization>.Instance.GetTextTblQuest(string.Format("tbl_quest_title_{0}", _index));

                    // Slot states work as follows. A locked stage shows lock with (0/target). The
                    // group's current quest shows its live state, decided as on the main panel.
                    // Later quests show lock with (0/target), and earlier ones show complete with
                    // (target/target).
                    if (!isUnlock)
                    {
                        RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Lock", slot)].gameObject.SetActive(true);
                        Labels[string.Format("ScenarioMissionList_Slot{0}_progress_Text", slot)].text = GetScenarioMissionTargetCount(quest, i , true);
                    }
                    else if (_index == _missionIndex)
                    { 
                        Labels[string.Format("ScenarioMissionList_Slot{0}_progress_Text", slot)].text =  GetScenarioMissionTargetCount(quest, i);
                        
                        if (QuestViewModel.GetQuestGoal(quest) <= _questVm.GetProgressStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, i))
                        {
                            if(_questVm.IsRewardableStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, i))
                            {
                                if(_questVm.IsCompletedReceiveScenarioReward(BB_GlobalData.prevMapid, i))
                                {
                                    RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Complete", slot)].gameObject.SetActive(true);
                                }
                                else
                                {
                                    RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Reward", slot)].gameObject.SetActive(true);
                                }
                            }
                            else
                            {
                                RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Complete", slot)].gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Progress", slot)].gameObject.SetActive(true);
                        }
                    }
                    else if(_index > _missionIndex)
                    {
                        RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Lock", slot)].gameObject.SetActive(true);
                        Labels[string.Format("ScenarioMissionList_Slot{0}_progress_Text", slot)].text = GetScenarioMissionTargetCount(quest, i, true);                  
                    }
                    else
                    {
                        RectTransforms[string.Format("ScenarioMissionList_Slot{0}_Complete", slot)].gameObject.SetActive(true);
                        Labels[string.Format("ScenarioMissionList_Slot{0}_progress_Text", slot)].text = GetScenarioMissionTargetCount(quest, i, false, true);
                    }

                    slot++;
                }
            }

            RectTransforms["ScenarioFinalMission_Slot_Progress"].gameObject.SetActive(false);
            RectTransforms["ScenarioFinalMission_Slot_Complete"].gameObject.SetActive(false);
            RectTransforms["ScenarioFinalMission_Slot_Lock"].gameObject.SetActive(false);
            RectTransforms["ScenarioFinalMission_Slot_Reward"].gameObject.SetActive(false);

            if(_questVm.IsStartedFinal(BB_GlobalData.prevMapid))
            { 
                // Here the final quest record is looked up in the quest table by the stage index
                // itself.
                tbl_quest _finalQuest = BF_Singleton<BF_Table>.Instance.GetTblQuest(BB_GlobalData.prevMapid);

                if (_questVm.GetProgressStage(BB_GlobalData.prevMapid, StageQuestType.Final)
                    == _finalQuest.fishCount)
                {
                    if(_questVm.IsRewardableStage(BB_GlobalData.prevMapid, StageQuestType.Final))
                    {
                        RectTransforms["ScenarioFinalMission_Slot_Reward"].gameObject.SetActive(true);
                    }
                    else
                    {
                        RectTransforms["ScenarioFinalMission_Slot_Complete"].gameObject.SetActive(true);
                    }
                }
                else
                {
                    RectTransforms["ScenarioFinalMission_Slot_Progress"].gameObject.SetActive(true);
                }

                tbl_quest _firstQuest = BF_Singleton<BF_Table>.Instance.GetTblQuest(BB_GlobalData.prevMapid);
                Labels["ScenarioFinalMission_Slot_title_Text"].text = QuestViewModel.GetQuestLocalization(_firstQuest);
            }
            else
            {
                RectTransforms["ScenarioFinalMission_Slot_Lock"].gameObject.SetActive(true);
                Labels["ScenarioFinalMission_Slot_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextStage("Stage_FinalMission");
            }
        }

        /// <summary>
        /// The list popup is hidden before the repeat panel is redrawn. The fish can respawn only
        /// once that popup is inactive.
        /// </summary>
        public void ScenarioMissionClose()
        {
            RectTransforms["ScenarioMissionList_Popup"].gameObject.SetActive(false);
            RectTransforms["Stage_Info"].gameObject.SetActive(true);
            SetRepeatMissionInfo();
        }

        /// <summary>
        /// Opens the detail popup for the quest stored under the stage index, with _isFinal set, so
        /// its claim is recorded as the final reward.
        /// </summary>
        public void ButtonScenarioFinalMissionSlot()
        {
            OpenQuestDeatail(BF_Singleton<BF_Table>.Instance.GetTblQuest(BB_GlobalData.prevMapid), true);
        }

        /// <summary>
        /// _number is a 1-based list slot. Its quest index comes from the last ScenarioMissionOpen,
        /// so the list must have been filled first.
        /// </summary>
        public void ButtonScenarioMissionSlot(int _number)
        {
            OpenQuestDeatail(BF_Singleton<BF_Table>.Instance.GetTblQuest(curScenarioIndex[_number - 1]));
        }

        /// <summary>
        /// Shows the detail popup for one quest: its title, text, progress, reward button state and
        /// up to three reward units, then registers ButtonOk for the back key. It despawns the fish
        /// and replaces the reward list, so later ButtonReward and ButtonSlidePoupup calls act on
        /// this quest.
        /// </summary>
        public void OpenQuestDeatail(tbl_quest questRecord, bool _isFinal = false)
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);

            RepeatQuestFishSpawn(false);
            isFinalQuest = _isFinal;

            int _index = questRecord.index;
            _rewardItemDescs.Clear();

            RectTransforms["ScenarioMissionReward_Unit1"].gameObject.SetActive(false);
            RectTransforms["ScenarioMissionReward_Unit2"].gameObject.SetActive(false);
            RectTransforms["ScenarioMissionReward_Unit3"].gameObject.SetActive(false);
            RectTransforms["ScenarioMissionReward_Complete"].gameObject.SetActive(false);

            string title = BF_Singleton<BF_Localization>.Instance.GetTextTblQuest(string.Format("tbl_quest_title_{0}", _index));

            // The scale is reset to one before the tween. DOScale(...).From() jumps to 0.8 and
            // animates back to that scale over 0.15 seconds, so every open pops in the same way.
            RectTransforms["ScenarioMissionList_Detail_Popup"].gameObject.SetActive(true);
            RectTransforms["ScenarioMissionList_Detail_Popup"].transform.localScale = Vector3.one;
            RectTransforms["ScenarioMissionList_Detail_Popup"].transform
                .DOScale(0.8f, 0.15f)
                .From()
                .SetEase(Ease.OutQuad);

            Labels["ScenarioMissionList_Detail_title_Text"].text = title;
            Labels["ScenarioMissionList_Detail_Text"].text = QuestViewModel.GetQuestLocalization(questRecord);

            // The group comes from the tens digit of the quest index. For example, 1121 gives
            // 11.21, truncated to 11, times 100 is 1100. Then (1121 - 1100) * 0.1 = 2.1, minus 1
            // is 1.1, which is later cast to group 1. An index whose last two digits are 0 stays
            // at group 0.
            float _num = _index * 0.01f;
            float _floorIndex = (int)_num * 100;
            _floorIndex = (_index - _floorIndex) * 0.1f;

            // Only a non-zero value is shifted down by one. For example, index 1110 gives 1.0 and
            // then group 0, while 1105 gives 0.5 and then -0.5, which the int cast also turns into
            // 0.
            if(_floorIndex != 0)
            {
                _floorIndex = _floorIndex - 1;
            }

            // The final quest reads the final progress and needs it to equal fishCount. The button
            // is active only when the quest is also rewardable; a met goal that is not rewardable
            // shows the complete stamp.
            if (isFinalQuest)
            {
                int  target = _questVm.GetProgressStage(BB_GlobalData.prevMapid, StageQuestType.Final);
                Labels["ScenarioMissionList_Detail_objective_couter_Text"].text = QuestViewModel.GetProgressText(questRecord, target);

                if (_questVm.GetProgressStage(BB_GlobalData.prevMapid, StageQuestType.Final) == questRecord.fishCount)
                {
                    if(_questVm.IsRewardableStage(BB_GlobalData.prevMapid, StageQuestType.Final))
                    {
                        // Disabling the Button component stops it handling clicks, and the grey or
                        // white colors mirror that state.
                        Buttons["ButtonReward"].enabled = true;
                        Labels["Reward_Text"].color = Color.white;
                        Sprites["Reward_Bg"].color = new Color(36/255f, 95/255f, 178/255f);
                    }
                    else
                    {
                        Buttons["ButtonReward"].enabled = false;
                        Labels["Reward_Text"].color = new Color(0.3f, 0.3f, 0.3f);
                        Sprites["Reward_Bg"].color = Color.gray;
                        RectTransforms["ScenarioMissionReward_Complete"].gameObject.SetActive(true);
                    }
                }
                else
                {
                    Buttons["ButtonReward"].enabled = false;
                    Labels["Reward_Text"].color = new Color(0.3f, 0.3f, 0.3f);
                    Sprites["Reward_Bg"].color = Color.gray;
                }
               
            }
            else
            {
                // A scenario quest uses the derived group. Its button is active only when the goal
                // counts as met, the quest is rewardable and its reward has not been received;
                // otherwise the button is greyed and disabled.
                Labels["ScenarioMissionList_Detail_objective_couter_Text"].text = GetScenarioMissionTargetCount(questRecord, (int)_floorIndex);

                if (GetScenarioMissionCountCheck(questRecord, (int)_floorIndex))
                {
                    if (_questVm.IsRewardableStage(BB_GlobalData.prevMapid, StageQuestType.Scenario, (int)_floorIndex))
                    {
                        if (_questVm.IsCompletedReceiveScenarioReward(BB_GlobalData.prevMapid, (int)_floorIndex))
                        {
                            Buttons["ButtonReward"].enabled = false;
                            Labels["Reward_Text"].color = new Color(0.3f, 0.3f, 0.3f);
                            Sprites["Reward_Bg"].color = Color.gray;
                            RectTransforms["ScenarioMissionReward_Complete"].gameObject.SetActive(true);
                        }
                        else
                        {
                            Buttons["ButtonReward"].enabled = true;
                            Labels["Reward_Text"].color = Color.white;
                            Sprites["Reward_Bg"].color = new Color(36/255f, 95/255f, 178/255f);
                        }
                    }
                    else
                    {
                        Buttons["ButtonReward"].enabled = false;
                        Labels["Reward_Text"].color = new Color(0.3f, 0.3f, 0.3f);
                        Sprites["Reward_Bg"].color = Color.gray;
                        RectTransforms["ScenarioMissionReward_Complete"].gameObject.SetActive(true);
                    }
                }
                else
                {
                    Buttons["ButtonReward"].enabled = false;
                    Labels["Reward_Text"].color = new Color(0.3f, 0.3f, 0.3f);
                    Sprites["Reward_Bg"].color = Color.gray;
                }
            }

            // Kept for MissionRewardComplete, which records the claim against this group.
            curScenarioQuestNumber = (int)_floorIndex;
            // This replaces the list cleared above. The loop expects at most three items, one per
            // reward unit object.
            _rewardItemDescs = QuestViewModel.GetQuestRewardItems(questRecord);

            for(int i = 0; i < _rewardItemDescs.Count; i++)
            {
                RewardItemDesc _rewardDesc = _rewardItemDescs[i];
                RectTransforms[string.Format("ScenarioMissionReward_Unit{0}", i + 1)].gameObject.SetActive(true);

                Textures[string.Format("ScenarioMissionReward_Unit_icon{0}", i + 1)].texture = _rewardDesc.Texture;

                Text _rewardDescLabel = Labels[string.Format("ScenarioMissionReward_Unit_Text{0}", i + 1)];
                Image _infinitySprite = Sprites[string.Format("ScenarioMissionReward_Unit_inifinty{0}", i + 1)];

                // An Amount of -1 shows the infinity sprite instead of a count; any other value
                // shows a count, so 3 shows "x3".
                if (_rewardDesc.Amount == -1)
                {
                    _rewardDescLabel.gameObject.SetActive(false);
                    _infinitySprite.gameObject.SetActive(true);
                }
                else
                {
                    _infinitySprite.gameObject.SetActive(false);
                    _rewardDescLabel.gameObject.SetActive(true);
                    _rewardDescLabel.text = string.Format("x{0}", _rewardDesc.Amount);
                }
            }
            // This registration is paired with the unregister calls in ButtonOk,
            // MissionRewardComplete and OnDisable.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonOk);
        }

        public void CloseScenarioMissionDetail()
        {
            RectTransforms["ScenarioMissionList_Detail_Popup"].gameObject.SetActive(false);
        }

        /// <summary>
        /// Closes the detail popup. SetRepeatMissionInfo brings back the fish that OpenQuestDeatail
        /// removed, unless the list popup is still open.
        /// </summary>
        public void ButtonOk()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);

            SetRepeatMissionInfo();
            UiNavigation.Instance.UnregisterBackEvent(ButtonOk);
            CloseScenarioMissionDetail();
        }

        /// <summary>
        /// Grants nothing itself. On confirm, the popup calls MissionRewardComplete with the list
        /// OpenQuestDeatail prepared.
        /// </summary>
        public void ButtonReward()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);
            
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance
                .OpenItemReward(BF_Enum.ePopupType.ItemReward1,
                BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"),
                BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info"),
                _rewardItemDescs,
                MissionRewardComplete, 
                true);
        }

        /// <summary>
        /// Records the claim, grants the items and redraws every open view. The claim is written
        /// before the grant, using isFinalQuest and curScenarioQuestNumber from the last detail
        /// popup. The list popup is rebuilt only if it is open, and the main panel always is. On a
        /// level-up, the detail popup stays open until the level-up popup's callback closes it;
        /// otherwise it closes at once. The data is saved in both cases.
        /// </summary>
        public void MissionRewardComplete()
        {
            AdSystem.Reserve();
            PlatformService.Adbrix.AdbrixRetention("GAINreward");

            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);

            if (isFinalQuest)
            {
                _questVm.SetCompleteRewardFinal(BB_GlobalData.prevMapid);
            }
            else
            {
                _questVm.SetCompleteReceiveScenarioReward(BB_GlobalData.prevMapid, curScenarioQuestNumber);
            }

            // Compared again after the grant; for example, level 7 before and 8 after counts as a
            // level-up.
            int _prevLevel = _playerVm.Level.Value;

            _inventoryVm.AddRewardItems(_rewardItemDescs, ItemLearningLocation.QuestReward);

            bool levelUp = _prevLevel < _playerVm.Level.Value;

            _questVm.TryRemoveScenarioQuestNotificationIcon(BB_GlobalData.prevWorldMapIndex, BB_GlobalData.prevMapid);

            if(RectTransforms["ScenarioMissionList_Popup"].gameObject.activeSelf)
            {
                ScenarioMissionOpen();
            }

            SetScenarioMissionInfo();
            // Reset to group 0; OpenQuestDeatail sets it again before the next claim.
            curScenarioQuestNumber = 0;

            if (levelUp)
            {
                // The fish is removed while the level-up popup shows, and SetRepeatMissionInfo in
                // the callback spawns it again.
                RepeatQuestFishSpawn(false);
                InGameSceneController sceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
                sceneController.PopupLevelUp(() =>
                {
                    UiNavigation.Instance.UnregisterBackEvent(ButtonOk);
                    CloseScenarioMissionDetail();
                    SetRepeatMissionInfo();
                });
            }
            else
            {
                UiNavigation.Instance.UnregisterBackEvent(ButtonOk);
                CloseScenarioMissionDetail();
                SetRepeatMissionInfo();
            }

            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        /// <summary>
        /// Opens the list and registers ButtonBackScenarioList so the back key closes it. OnDisable
        /// removes that handler if the list is still open.
        /// </summary>
        public void ButtonScenarioMissionListOpen()
        {
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap", 0f);

            ScenarioMissionOpen();
            UiNavigation.Instance.RegisterBackEvent(ButtonBackScenarioList);
        }

        private void ButtonBackScenarioList()
        {
            ScenarioMissionClose();
            UiNavigation.Instance.UnregisterBackEvent(ButtonBackScenarioList);
        }

        /// <summary>
        /// index is a reward unit position in _rewardItemDescs, and money rewards open no info
        /// panel.
        /// </summary>
        public void ButtonSlidePoupup(int index)
        {
            if (InventoryViewModel.IsMoneyIndex(_rewardItemDescs[index].Index))
            {
                return;
            }

            BF_PopupManager.Instance.OpenSlideItemInfo(_rewardItemDescs[index].Index);
        }

#region FIRST_READ_FUNCTION

        /// <summary>
        /// Reads the stage's unlock flag into isUnlock and shows the equipped line and lure with
        /// their counts. The "no item" overlays start visible and are hidden only when a count is
        /// above zero. Each thumbnail path ends in the equipped item number; if no asset loads
        /// there, the "as Texture" cast leaves the texture null.
        /// </summary>
        private void SetStageInfoCheck()
        {
            RectTransforms["Line_Noitem"].gameObject.SetActive(true);
            RectTransforms["Lure_Noitem"].gameObject.SetActive(true);
            
            isUnlock = _stageVm.GetStageUnlock(BB_GlobalData.prevMapid);

            Labels["Equip_line_counter_Text"].text = string.Format("X {0}", _inventoryVm.GetLineAmount());
            Labels["Equip_lure_counter_Text"].text = string.Format("X {0}", _inventoryVm.GetLureAmount());

            if(_inventoryVm.GetLineAmount() > 0)
                RectTransforms["Line_Noitem"].gameObject.SetActive(false);

            if (_inventoryVm.GetLureAmount() > 0)
                RectTransforms["Lure_Noitem"].gameObject.SetActive(false);

            Textures["Equip_line_icon"].texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum{0}", _inventoryVm.GetUseLine())) as Texture;
            Textures["Equip_lure_icon"].texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}", _inventoryVm.GetUseLure())) as Texture;
        }

        /// <summary>
        /// Enters an unlocked stage directly. For a locked stage it derives another stage index:
        /// prevMapid - 1000, or prevWorldMapIndex - 10000 + 3000 when that result equals
        /// prevWorldMapIndex. For example, prevMapid 13000 with prevWorldMapIndex 12000 gives
        /// 12000, which matches, so the index becomes 5000. If that stage is unlocked, the diamond
        /// unlock popup opens with StageOpenOk as its confirm action; otherwise a notice names that
        /// stage.
        /// </summary>
        public void ButtonPlay()
        {
            if (isUnlock)
            {
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);

                // AdSystem.Reserve runs before the switch into play.
                AdSystem.Reserve();
                GoInGame();
                PlatformService.Adbrix.AdbrixRetention("CHANGEstage");
            }
            else
            {
                int _minususWolrdIndex = BB_GlobalData.prevMapid - 1000;

                if(_minususWolrdIndex == BB_GlobalData.prevWorldMapIndex)
                {
                    _minususWolrdIndex = (BB_GlobalData.prevWorldMapIndex - 10000) + 3000;
                }

                if(_stageVm.GetStageUnlock(_minususWolrdIndex))
                {
                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance
                        .OpenNoticePrice(BF_Enum.ePriceType.Diamond, 
                        BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevMapid).unlockCost, 
                        BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), 
                        string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Requirement_Stage_Scenario"), BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevMapid).unlockLevel),
                        StageOpenOk,
                        true);
                }
                else
                {
                    BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance
                        .OpenNotice(BF_Enum.ePopupType.Notice1, 
                        BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), 
                        string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Stage_Unlock_Fail"), BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", _minususWolrdIndex))), 
                        null, 
                        null);
                }
            }
        }

        private void GoInGame()
        {
            CloseScenarioMissionDetail();


            InGameSceneController sceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
            sceneController.SetRandomSky();

            // Copies the selected stage into the current stage before switching UI, since the
            // in-game UI works on curMapId, and respawns the scene's map and shoal for it.
            BB_GlobalData.curMapId = BB_GlobalData.prevMapid;
            BB_GlobalData.curWorldMapIndex = BB_GlobalData.prevWorldMapIndex;
            sceneController.Respawn();

            // The UI switches only after Respawn, and the last scenario stage is stored from the
            // already updated curMapId, so both use the new stage.
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(BF_Enum.eGameUi.InGame_Ui);

            _playStateVm.SetLastScenarioStageIndex(BB_GlobalData.curMapId);

            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        /// <summary>
        /// Confirm handler of the unlock popup. It checks the table's unlockCost in diamonds,
        /// spends it, unlocks the stage and flags a first visit. It then enters the stage like
        /// GoInGame, but without a new random sky and with the data saved before the UI switch.
        /// With too few diamonds it only shows a warning and spends nothing.
        /// </summary>
        public void StageOpenOk()
        {
            if (_playerVm.IsEnoughDiamond(BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevMapid).unlockCost))
            {
                _playerVm.SubDiamond(BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevMapid).unlockCost);
                _stageVm.SetStageUnlock(BB_GlobalData.prevMapid);

                if (!_stageVm.GetStageFirstIn(BB_GlobalData.prevMapid))
                {
                    _stageVm.SetStageNewOpen(BB_GlobalData.prevMapid);
                }

                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button", 0f);

                CloseScenarioMissionDetail();

                BB_GlobalData.curMapId = BB_GlobalData.prevMapid;
                BB_GlobalData.curWorldMapIndex = BB_GlobalData.prevWorldMapIndex;
                InGameSceneController.Ioc.GetInstance<InGameSceneController>().Respawn();

                _playStateVm.SetLastScenarioStageIndex(BB_GlobalData.curMapId);

                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
                BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(BF_Enum.eGameUi.InGame_Ui);
            }
            else
            {
                BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance
                    .OpenNotice(BF_Enum.ePopupType.Notice1, 
                    BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"), 
                    BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Warn"), 
                    null, 
                    null);
            }
        }

        /// <summary>
        /// Pushes the help popup with the contents value's name as its second argument, then shows
        /// it.
        /// </summary>
        private void OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents mark)
        {
            QuestuonMark_Ui ui = UiNavigation.PushContentPopup<QuestuonMark_Ui>("Questionmark_Ui", mark.ToString());
            ui.Show();
        }
       
        public void ButtonQuestionMark_Repeat()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.RepeatQuest);
        }
        public void ButtonQuestionMark_Scenario()
        {
            OpenQuestionMark(QuestuonMark_Ui.QuestionMark_Contents.ScenarioQuest);
        }


        #endregion FIRST_READ_FUNCTION

        #endregion UNITY_MONOBEHAVIOUR_FUNCTION

    } // End of class Stage_Ui
} // End of namespace BaseFrame
