/*
 * Drives the stage screen shown before entering a map. It fills the repeat-mission panel, the
 * three scenario-mission slots plus a final mission, a nine-slot scenario list popup and a quest
 * detail popup. It also handles reward claims, diamond unlocking and entry into the in-game UI.
 * Every view reads the selected map from BB_GlobalData.prevMapid, quest progress from the
 * QuestViewModel resolved in Awake, and quest rows from BF_Table. OnEnable must run
 * SetStageInfoCheck before the slot views, because that call sets isUnlock, which every lock
 * decision reads. OpenQuestDeatail fills the reward lists and slot number that ButtonReward and
 * MissionRewardComplete later use, so a claim applies to the quest last opened in detail.
 */
using UnityEngine;
using UnityEngine.UI;
using LORNEREX;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Ioc;
using EVVONEX;

namespace EVVONEX
{
	/// <summary>
	/// The RectTransforms, Labels, Sprites, Textures and Buttons lookups used throughout are not
	/// declared here and come from IBaseUi; they are keyed by the string object names seen in each
	/// call.
	/// </summary>
	public class Stage_Ui : IBaseUi {

		/// <summary>
		/// Quest progress source resolved once in Awake; every repeat, scenario and final mission
		/// read or status change goes through it.
		/// </summary>
		private QuestViewModel _questVm;

		/// <summary>
		/// Quest index for each of the nine list slots, filled by ScenarioMissionOpen as group base
		/// plus step, so ButtonScenarioMissionSlot can map a 1-based slot number back to a table
		/// row. Entries stay zero until the list has been built once.
		/// </summary>
		private int[] curScenarioIndex = new int[9];

		/// <summary>
		/// Set by SetStageInfoCheck from the saved unlock flag of prevMapid; while false, the slot
		/// views show Lock states and ButtonPlay takes the purchase path.
		/// </summary>
		private bool isUnlock;

		/// <summary>
		/// Parallel with rewardItemCount, describing the rewards of the quest in the detail popup.
		/// An entry above zero is an item or sponsor id, 0 is gold, -1 diamond and -2 experience,
		/// and the count at the same position is the amount. Both lists are cleared and rebuilt by
		/// OpenQuestDeatail.
		/// </summary>
		private List<int> rewardItemIndex = new List<int>();
		private List<int> rewardItemCount = new List<int>();
		/// <summary>
		/// Pooled fish shown in the repeat-mission panel; null means none is spawned, which
		/// RepeatQuestFishSpawn checks before spawning another.
		/// </summary>
		private Transform fishSpawnData;

		/// <summary>
		/// Zero-based scenario slot derived from the quest index in OpenQuestDeatail;
		/// MissionRewardComplete updates this slot's status and then resets it to 0.
		/// </summary>
		private int curScenarioQuestNumber;

        /// <summary>
        /// True while the detail popup shows the final mission; it selects both the popup's
        /// reward-button logic and which status MissionRewardComplete sets.
        /// </summary>
        private bool isFinalQuest;
        /// <summary>
        /// Player level captured just before a reward is granted, compared afterwards to decide
        /// whether the level-up popup opens.
        /// </summary>
        private int prevUserLevel;

		private void Awake()
		{
			// Unity runs Awake before the first OnEnable, so the lookups set up here and the view
			// model below are ready when OnEnable fills the screen.
			InitInternalRectTransforms();
			InitInternalButton();
			InitInternalLabel();
			InitInternalSprite();
			InitInternalTexture();
			_questVm = SimpleIoc.Default.GetInstance<QuestViewModel>();
		}

		private void OnEnable()
		{
			// On each enable, a stage that is unlocked but not yet entered is flagged as newly
			// opened and saved.
			if (BF_DataManager.Instance.playerData.GetStageUnlock(BB_GlobalData.prevMapid) 
				&& !BF_DataManager.Instance.playerData.GetStageFirstIn(BB_GlobalData.prevMapid))
			{
				BF_DataManager.Instance.playerData.SetStageNewOpen(BB_GlobalData.prevMapid);
				BF_DataManager.Instance.SavePlayerLocalData();
			}
			// SetStageInfoCheck comes first because it sets isUnlock, which SetScenarioMissionInfo
			// reads. ScenarioMissionClose then hides the list popup and rebuilds the repeat panel
			// a second time. If the list was left open, the first SetRepeatMissionInfo could not
			// spawn the fish, and this second pass can.
			SetStageInfoCheck();
			SetRepeatMissionInfo();
			SetScenarioMissionInfo();
			ScenarioMissionClose();
			CloseScenarioMissionDetail();
			RectTransforms["ScenarioMissionList_Detail_Popup"].gameObject.SetActive(false);
			// Weather is reset to sun every time the screen is shown.
			BB_GlobalData.curWeather = BF_Enum.eWeatherType.Sun;
        }
        private void OnDisable()
        {
            // Returns the repeat-mission fish to the pool and drops back-button handlers for any
            // popup still open, mirroring the registrations in OpenQuestDeatail and
            // ButtonScenarioMissionListOpen.
            RepeatQuestFishSpawn(false);
            if (RectTransforms["ScenarioMissionList_Detail_Popup"].gameObject.activeSelf)
            {
				BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonOk);
            }
            if (RectTransforms["ScenarioMissionList_Popup"].gameObject.activeSelf)
            {
				BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonBackScenarioList);
            }
        }
		// 여러가지 미션 퀘스트 UI 처리

		//퀘스트 타입 로컬라이징 처리.
		private string GetQuestLocalization(tbl_quest _questData)
		{
			string _questString = string.Empty;

			// The quest form number selects a localized template from tbl_quest_form_ plus the
			// form. Each branch below feeds that template its own argument order: fish names,
			// counts, converted weights or lengths plus the current unit, item names, or function
			// counts.
			string _checkLocalization = BF_Singleton<BF_Localization>.Instance.GetTextTblQuest(string.Format("tbl_quest_form_{0}", _questData.questForm));

			// Forms 1-3 pass one to three fish name and count pairs, and forms 4-6 pass several
			// names then a single count. Forms 7-10 pass a summed weight converted to
			// BB_GlobalData.curUnitWeight and rounded by GetSRoundedTotheSecondDecimal, followed
			// by the unit. Forms 11-14 do the same with the single-fish weight plus a count, and
			// 15-22 repeat that pattern for lengths. Forms 23 and 24 pass one number, 25-30 an
			// item name and count, and 32-43 functionCounts. Each branch indexes fishIdList and
			// fishCountsList up to the entries its form uses.
			if (_questData.questForm == 1)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), _questData.fishCountsList[0]);
			else if (_questData.questForm == 2)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), _questData.fishCountsList[0] ,
					GetFishNameString(_questData.fishIdList[1]), _questData.fishCountsList[1]);
			else if (_questData.questForm == 3)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), _questData.fishCountsList[0] ,
					GetFishNameString(_questData.fishIdList[1]), _questData.fishCountsList[1], GetFishNameString(_questData.fishIdList[2]), _questData.fishCountsList[2]);
			else if (_questData.questForm == 4)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]) ,
					GetFishNameString(_questData.fishIdList[2]), _questData.fishCountsList[0]);
			else if (_questData.questForm == 5)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]),
					_questData.fishCountsList[0]);
			else if (_questData.questForm == 6)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]),
					GetFishNameString(_questData.fishIdList[2]), _questData.fishCountsList[0]);
			else if (_questData.questForm == 7)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), 
					BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_questData.fishSumWeight, BB_GlobalData.curUnitWeight)),BB_GlobalData.curUnitWeight);
			else if (_questData.questForm == 8)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]),
					BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_questData.fishSumWeight, BB_GlobalData.curUnitWeight)),BB_GlobalData.curUnitWeight);
			else if (_questData.questForm == 9)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]),
					GetFishNameString(_questData.fishIdList[2]), BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_questData.fishSumWeight, BB_GlobalData.curUnitWeight)),BB_GlobalData.curUnitWeight);
			else if (_questData.questForm == 10)
				_questString = string.Format(_checkLocalization, BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_questData.fishSumWeight, BB_GlobalData.curUnitWeight)),
					BB_GlobalData.curUnitWeight);
			else if (_questData.questForm == 11)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), 
					BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_questData.fishWeight, BB_GlobalData.curUnitWeight)), BB_GlobalData.curUnitWeight, _questData.fishCountsList[0]);
			else if (_questData.questForm == 12)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]),
					BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_questData.fishWeight, BB_GlobalData.curUnitWeight)),BB_GlobalData.curUnitWeight, _questData.fishCountsList[0]);
			else if (_questData.questForm == 13)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]),
					GetFishNameString(_questData.fishIdList[2]), BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_questData.fishWeight, BB_GlobalData.curUnitWeight)),BB_GlobalData.curUnitWeight, _questData.fishCountsList[0]);
			else if (_questData.questForm == 14)
				_questString = string.Format(_checkLocalization, BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_questData.fishWeight, BB_GlobalData.curUnitWeight)),
					BB_GlobalData.curUnitWeight, _questData.fishCountsList[0]);
			else if (_questData.questForm == 15)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), 
					BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(_questData.fishSumLength, BB_GlobalData.curUnitLengthFish)),BB_GlobalData.curUnitLengthFish.ToString());
			else if (_questData.questForm == 16)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]),
					BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(_questData.fishSumLength, BB_GlobalData.curUnitLengthFish)),BB_GlobalData.curUnitLengthFish.ToString());
			else if (_questData.questForm == 17)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]),
					GetFishNameString(_questData.fishIdList[2]), BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(_questData.fishSumLength, BB_GlobalData.curUnitLengthFish)),BB_GlobalData.curUnitLengthFish.ToString());
			else if (_questData.questForm == 18)
				_questString = string.Format(_checkLocalization, BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(_questData.fishSumLength, BB_GlobalData.curUnitLengthFish)),
					BB_GlobalData.curUnitLengthFish.ToString());
			else if (_questData.questForm == 19)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]),
					BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(_questData.fishLength, BB_GlobalData.curUnitLengthFish)),BB_GlobalData.curUnitLengthFish, _questData.fishCountsList[0]);
			else if (_questData.questForm == 20)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]),
					BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(_questData.fishLength, BB_GlobalData.curUnitLengthFish)),BB_GlobalData.curUnitLengthFish, _questData.fishCountsList[0]);
			else if (_questData.questForm == 21)
				_questString = string.Format(_checkLocalization, GetFishNameString(_questData.fishIdList[0]), GetFishNameString(_questData.fishIdList[1]),
					GetFishNameString(_questData.fishIdList[2]), BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(_questData.fishLength, BB_GlobalData.curUnitLengthFish)),BB_GlobalData.curUnitLengthFish, _questData.fishCountsList[0]);
			else if (_questData.questForm == 22)
				_questString = string.Format(_checkLocalization, BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(_questData.fishLength, BB_GlobalData.curUnitLengthFish)),
					BB_GlobalData.curUnitLengthFish, _questData.fishCountsList[0]);
			else if (_questData.questForm == 23)
				_questString = string.Format(_checkLocalization, _questData.fishCountsList[0]);
			else if (_questData.questForm == 24)
				_questString = string.Format(_checkLocalization, _questData.functionCounts);
			else if (_questData.questForm >= 25 && _questData.questForm <= 30)
				_questString = string.Format(_checkLocalization, BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", _questData.itemId))
                                              , _questData.itemCount);
			else if (_questData.questForm == 31)
			{
				// Form 31 turns functionType 5 through 10 into the first template argument, 5, 8,
				// 9, 11, 12 or 13 in that order; any other functionType passes 0.
				int _contentsNumber = 0;
				if (_questData.functionType == 5)
					_contentsNumber = 5;
				if (_questData.functionType == 6)
					_contentsNumber = 8;
				if (_questData.functionType == 7)
					_contentsNumber = 9;
				if (_questData.functionType == 8)
					_contentsNumber = 11;
				if (_questData.functionType == 9)
					_contentsNumber = 12;
				if (_questData.functionType == 10)
					_contentsNumber = 13;
				_questString = string.Format(_checkLocalization, _contentsNumber,
					_questData.functionCounts);
			}
			else if (_questData.questForm >= 32 && _questData.questForm <= 43)
				_questString = string.Format(_checkLocalization, _questData.functionCounts);
			
			// A form with no branch returns string.Empty, so callers show a blank text.
			return _questString;
		}

		private string GetFishNameString(int _fishIndex)
		{
			string _fishIndexName = string.Empty;

			// Fish names come from the localization table under tbl_fishInfo_name_ followed by the
			// fish id.
			_fishIndexName = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _fishIndex));
			return _fishIndexName;
		}

		// Repeat Mission UI Area 밑 처리.
		private void RepeatQuestFishSpawn(bool _spawn, int _fishIndex = -1)
		{
			if (_spawn)
			{
				// A fish is spawned only if none exists and the scenario list popup is hidden, so
				// repeated calls never stack fish and the list view never gets one.
				if (fishSpawnData == null&& !RectTransforms["ScenarioMissionList_Popup"].gameObject.activeSelf) // 미션 상세 화면일 경우 반복 퀘스트 관련된 어항 생성 X
				{
					// An index of -1 falls back to fish 1 for the model.
					int _fishIndexTemp = _fishIndex;
					if (_fishIndex == -1)
						_fishIndexTemp = 1;

					tbl_fishInfo _fishData = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndexTemp);

					fishSpawnData = BF_Singleton<BF_PoolManager>.Instance.SpawnFish(_fishData.poolIndex);
					fishSpawnData.SetParent(RectTransforms["RepeatMission_FishObject"].transform);
					fishSpawnData.localPosition = Vector3.zero;
					fishSpawnData.Rotate(Vector3.up, -90);
					// Scale comes from the fish row's scaleQuestUI; the SchoolChild component is
					// disabled and the f_swim00 clip played on the instance.
					fishSpawnData.localScale = Vector3.one * _fishData.scaleQuestUI;
					fishSpawnData.GetComponent<SchoolChild>().enabled = false;
					fishSpawnData.GetComponentInChildren<Animation>().Play("f_swim00");

					Renderer _getRenderer = fishSpawnData.GetComponentInChildren<Renderer>();
					// A real fish id tints the material white, while the -1 fallback tints it
					// black, giving a dark version of fish 1.
					if (_fishIndex != -1)
                    {
						_getRenderer.material.SetColor("_Color", Color.white);
					}
					else
					{
						_getRenderer.material.SetColor("_Color", Color.black);
					}
				}
			}
			else
			{
				// Despawning clears the field so the next spawn request is allowed.
				if (fishSpawnData != null)
				{
					BF_Singleton<BF_PoolManager>.Instance.DeSpawnFish(fishSpawnData);
					fishSpawnData = null;
				}
			}
		}

		public void SetRepeatMissionInfo()
		{
			int _mapId = BB_GlobalData.prevMapid;
			// Reads the repeat quest currently assigned to this map and fills its description,
			// progress counter and reward from that row.
			int _repeatIndex = _questVm.GetRepeatMission(_mapId);

			tbl_quest _repeatQuestData = BF_Singleton<BF_Table>.Instance.GetTblQuest(_repeatIndex);
			Labels["RepeatMission_Info_explain_Text"].text = GetQuestLocalization(_repeatQuestData);

			Labels["RepeatMission_Info_Counter_Text"].text = GetMissionTargetCount(_repeatQuestData);

			// Both reward icons are hidden first, then exactly one is shown: gold whenever
			// rewardGold is nonzero, otherwise diamond, with the matching amount as text.
			Sprites["RepeatMission_Reward_gold_icon"].gameObject.SetActive(false);
			Sprites["RepeatMission_Reward_cash_icon"].gameObject.SetActive(false);
			if (_repeatQuestData.rewardGold != 0)
			{
				Sprites["RepeatMission_Reward_gold_icon"].gameObject.SetActive(true);
				Labels["RepeatMission_Reward_Text"].text = _repeatQuestData.rewardGold.ToString();
			}
			else
			{
				Sprites["RepeatMission_Reward_cash_icon"].gameObject.SetActive(true);
				Labels["RepeatMission_Reward_Text"].text = _repeatQuestData.rewardDiamond.ToString();
			}

			// The claim button is shown only while the view model reports the repeat reward as
			// claimable.
			if(_questVm.GetRepeatMissionReward(_mapId))
				RectTransforms["ButtonRepeatMissionReward"].gameObject.SetActive(true);
			else
				RectTransforms["ButtonRepeatMissionReward"].gameObject.SetActive(false);

			// Despawn then spawn swaps in the fish of the current quest; without the despawn, the
			// existing fish would block the new one.
			RepeatQuestFishSpawn(false);
			RepeatQuestFishSpawn(true, _repeatQuestData.fishIdList[0]);
		}

		//미션의 (현재 나의 진행도 / 목표) 로 셋팅이 되는 단계.
		public string GetMissionTargetCount(tbl_quest _questData)
		{
			string _getQuestCounter = string.Empty;

			// Picks the first positive target among the first fish count, summed weight and summed
			// length, and pairs it with this map's repeat progress. For example, progress 3 with a
			// count target of 10 gives "(3/10)". If none is positive, the counter is empty.
			// Progress is always the repeat-mission count, whatever quest is passed.
			if(_questData.fishCountsList[0] > 0)
				_getQuestCounter = string.Format("({0}/{1})", _questVm.GetRepeatMissionCount(BB_GlobalData.prevMapid), _questData.fishCountsList[0]);
			else if (_questData.fishSumWeight > 0)
				_getQuestCounter = string.Format("({0}/{1})", _questVm.GetRepeatMissionCount(BB_GlobalData.prevMapid), _questData.fishSumWeight);
			else if (_questData.fishSumLength > 0)
				_getQuestCounter = string.Format("({0}/{1})", _questVm.GetRepeatMissionCount(BB_GlobalData.prevMapid), _questData.fishSumLength);

			return _getQuestCounter;
		}

		public void ButtonRepeatMissionReward()
		{
			// Rewards are described to the popup with the codes used for scenario rewards: id 0
			// for gold, -1 for diamond.
			tbl_quest _repeatQuest = BF_Singleton<BF_Table>.Instance.GetTblQuest(_questVm.GetRepeatMission(BB_GlobalData.prevMapid));

            // Level is recorded before anything is granted so the callback can detect a level
            // gain.
            prevUserLevel = BF_DataManager.Instance.playerData.GetLevel();
			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1,
																				BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"),
																				BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info"),
																				new List<int>() { _repeatQuest.rewardGold != 0 ? 0 : -1 },
																				new List<int>() { _repeatQuest.rewardGold != 0 ? _repeatQuest.rewardGold : _repeatQuest.rewardDiamond }, () =>
			{
				// Runs when the reward popup calls back. Experience and gold are always added, and
				// gold may be zero; diamonds are added only when the quest has no gold. The repeat
				// mission is then advanced and saved before the panel is rebuilt for the next
				// quest.
				BF_DataManager.Instance.playerData.AddExp(_repeatQuest.rewardExp);
				BF_DataManager.Instance.playerData.AddGold(_repeatQuest.rewardGold);
				if (_repeatQuest.rewardGold == 0)
					BF_Singleton<BF_DataManager>.Instance.playerData.AddDiamond(_repeatQuest.rewardDiamond);
				_questVm.SetRepeatMission(BB_GlobalData.prevMapid);
				BF_DataManager.Instance.SavePlayerLocalData();

				SetRepeatMissionInfo();
				BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.baseInfo.SetUserInfo();
                // If the experience took the player from level 4 to 5, the level-up popup opens
                // with 5, and the stored level is then reset to 0.
                if (prevUserLevel < BF_DataManager.Instance.playerData.GetLevel())
                {
					BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenLevelUp(BF_Enum.ePopupType.LevelUp, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"), BF_DataManager.Instance.playerData.GetLevel());
                    prevUserLevel = 0;
				}
			}, true);

			// Logged when the reward popup opens, before the player confirms it.
			BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("GAINreward");
        }

		// Scenrio Mission UI Area 밑 처리.
		public void SetScenarioMissionInfo()
		{
			//Stage_name_Text
			Labels["Stage_name_Text"].text = string.Format("{0}, {1}", BF_Singleton<BF_Localization>.Instance.GetTextWorldMap(string.Format("WorldMap_Map_{0}", BB_GlobalData.prevWorldMapIndex)),
                                                                BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", BB_GlobalData.prevMapid)));

			// Colors for step 1, 2 or 3 of each slot's number badge; 255 / 255 is integer
			// division, giving an alpha of 1.
			Color _missionStepFirstColor = new Color(0.09803922f, 0.53333336f, 0.58431375f, 255 / 255);
			Color _missionStepSecondColor = new Color(0.09803922f, 0.58431375f, 0.23529412f, 255 / 255);
			Color _missionStepThirdColor = new Color(0.69411767f, 0.53333336f, 0.14117648f, 255 / 255);

			//미션 셋팅하기 전 활성 슬롯 끄기.
			RectTransforms["FinalMission_Progress"].gameObject.SetActive(false);
			RectTransforms["FinalMission_Complete"].gameObject.SetActive(false);
			RectTransforms["FinalMission_Lock"].gameObject.SetActive(false);
			RectTransforms["FinalMission_Reward"].gameObject.SetActive(false);
			// Each of the three slots has four state objects; all are hidden here, and every
			// branch below re-enables exactly one of them.
			for (int i = 0; i < 3; ++i)
			{
				RectTransforms["ScenarioMission" + (i + 1) + "_Progress"].gameObject.SetActive(false);
				RectTransforms["ScenarioMission" + (i + 1) + "_Complete"].gameObject.SetActive(false);
				RectTransforms["ScenarioMission" + (i + 1) + "_Lock"].gameObject.SetActive(false);
				RectTransforms["ScenarioMission" + (i + 1) + "_Reward"].gameObject.SetActive(false);

				// The view model gives the quest currently active in slot i.
				int _questIndex = _questVm.GetScenarioMission(BB_GlobalData.prevMapid, i);
				tbl_quest _questData = BF_Singleton<BF_Table>.Instance.GetTblQuest(_questIndex);

				// Step number within the slot's group. Slot i's quests start at prevMapid + (i +
				// 1) * 10, so for slot index 1, a quest index of prevMapid + 21 gives 21 - 20 + 1
				// = 2 and the label "2-2".
				int _missionIndex = _questIndex - (BB_GlobalData.prevMapid + ((i + 1) * 10)) + 1;
				Labels["ScenarioMission" + (i + 1) + "_num_Text"].text = (i + 1) + "-" + _missionIndex;
				// Step numbers outside 1-3 leave the badge color as it was.
				if (_missionIndex == 1)
					Sprites["ScenarioMission" + (i + 1) + "_num_bg"].color = _missionStepFirstColor;
				else if (_missionIndex == 2)
					Sprites["ScenarioMission" + (i + 1) + "_num_bg"].color = _missionStepSecondColor;
				else if (_missionIndex == 3)
					Sprites["ScenarioMission" + (i + 1) + "_num_bg"].color = _missionStepThirdColor;

				Labels["ScenarioMission" + (i + 1) + "_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblQuest(string.Format("tbl_quest_title_{0}", _questIndex));
				// Progress text uses the slot's live count. Below, a locked stage shows Lock, and
				// a count under the target shows Progress. A reached target shows Reward only when
				// the status flag is true and the complete flag false; every other combination
				// shows Complete.
				Labels["ScenarioMission" + (i + 1) + "_progress_Text"].text = GetScenarioMissionTargetCount(_questData, i);

				//해금됐다면.
				if (isUnlock)
				{
					//현재 진행도와 설정된 목표가 같다면.
					if (GetScenarioMissionTargetCount(_questData) <=
						_questVm.GetScenarioMissionCount(BB_GlobalData.prevMapid, i))
					{
						//리워드가 받질 않은 상태라면.
						if (_questVm.GetScenarioMissionStatus(BB_GlobalData.prevMapid, i))
						{
							//보상이 받아졌다면.
							if (_questVm.GetScenarioMissionComplete(BB_GlobalData.prevMapid, i))
								RectTransforms["ScenarioMission" + (i + 1) + "_Complete"].gameObject.SetActive(true);
							else
								RectTransforms["ScenarioMission" + (i + 1) + "_Reward"].gameObject.SetActive(true);
						}
						else
							RectTransforms["ScenarioMission" + (i + 1) + "_Complete"].gameObject.SetActive(true);
					}
					else
						RectTransforms["ScenarioMission" + (i + 1) + "_Progress"].gameObject.SetActive(true);
				}
				else
					RectTransforms["ScenarioMission" + (i + 1) + "_Lock"].gameObject.SetActive(true);
			}

			//파이널도 진행조건 판단하고 세팅하자.
			if (_questVm.GetFinalMission(BB_GlobalData.prevMapid))
			{
				// The final mission's quest row has the map id itself as its index.
				tbl_quest _finalQuestData = BF_Singleton<BF_Table>.Instance.GetTblQuest(BB_GlobalData.prevMapid);

				// Reward or Complete appears only when the final count equals the first fish count
				// exactly; otherwise none of the four final state objects is enabled.
				if (_questVm.GetFinalMissionCount(BB_GlobalData.prevMapid) == _finalQuestData.fishCountsList[0])
				{
					if (_questVm.GetFinalMissionStatus(BB_GlobalData.prevMapid))
						RectTransforms["FinalMission_Reward"].gameObject.SetActive(true);
					else
						RectTransforms["FinalMission_Complete"].gameObject.SetActive(true);
				}

				// An open final mission shows its mark and localized description, while a closed
				// one shows the lock icon, the Lock state and a generic title.
				RectTransforms["ScenarioMission_finalStep_mark"].gameObject.SetActive(true);
				Sprites["FinalMission_lock_icon"].gameObject.SetActive(false);
				Labels["FinalMission_title_Text"].text = GetQuestLocalization(_finalQuestData);
			}
			else
			{
				RectTransforms["ScenarioMission_finalStep_mark"].gameObject.SetActive(false);
				Sprites["FinalMission_lock_icon"].gameObject.SetActive(true);
				RectTransforms["FinalMission_Lock"].gameObject.SetActive(true);
				Labels["FinalMission_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextStage("Stage_FinalMission");
			}
			
		}
		public string GetScenarioMissionTargetCount(tbl_quest _questData, int _number, bool _first = false, bool _complete = false)
		{
			// Builds the "(current/target)" text for a scenario quest in slot _number. The
			// caller's _first and _complete hints are overridden by comparing the quest's index
			// with the slot's active quest: a later quest reads (0/target) and an earlier one
			// (target/target).
			int _curCount = _questVm.GetScenarioMissionCount(BB_GlobalData.prevMapid, _number);

			if (_questData.index > _questVm.GetScenarioMission(BB_GlobalData.prevMapid, _number))
				_first = true;
			else if (_questData.index < _questVm.GetScenarioMission(BB_GlobalData.prevMapid, _number))
				_complete = true;
			
			string _targetCount = string.Empty;

			// The target is the first positive field in this order: fish counts, summed weight,
			// summed length, function count, gold count, item count. Fish counts are summed over
			// every entry, so counts {3, 2, 0} give 5; the text is rewritten inside the loop and
			// ends on the full total.
			if (_questData.fishCountsList[0] > 0)
            {
				int _fishMaxCounts = 0;
				for(int i = 0; i < _questData.fishCountsList.Length; ++i)
                {
					_fishMaxCounts += _questData.fishCountsList[i];
					_targetCount = _fishMaxCounts.ToString();
				}
            }
			else if (_questData.fishSumWeight > 0)
				_targetCount = _questData.fishSumWeight.ToString();
			else if (_questData.fishSumLength > 0)
				_targetCount = _questData.fishSumLength.ToString();
			else if (_questData.functionCounts > 0)
				_targetCount = _questData.functionCounts.ToString();
			else if (_questData.gainGoldCounts > 0)
				_targetCount = _questData.gainGoldCounts.ToString();
			else if (_questData.itemCount > 0)
				_targetCount = _questData.itemCount.ToString();

			// Complete wins over first; if neither is set, the live count is used, so count 4 and
			// target 5 give "(4/5)". With no positive field, the target text is empty, giving
			// "(4/)".
			string _getQuestCounter;
			if (_complete)
				_getQuestCounter = string.Format("({0}/{1})", _targetCount, _targetCount);
			else
			{
				if (_first)
					_getQuestCounter = string.Format("(0/{0})", _targetCount);
				else
					_getQuestCounter = string.Format("({0}/{1})", _curCount, _targetCount);
			}

			return _getQuestCounter;
		}

		/// <summary>
		/// Same target rules as the text version, but returns true only when the current count
		/// reaches the target, or when the quest is already behind the slot's current quest.
		/// </summary>
		public bool GetScenarioMissionCountCheck(tbl_quest _questData, int _number, bool _first = false, bool _complete = false)
		{
			// The _first and _complete hints are overridden by the same index comparison as the
			// text version.
			int _curCount = _questVm.GetScenarioMissionCount(BB_GlobalData.prevMapid, _number);
			int _targetCount = 0;
			if (_questData.index > _questVm.GetScenarioMission(BB_GlobalData.prevMapid, _number))
				_first = true;
			else if (_questData.index < _questVm.GetScenarioMission(BB_GlobalData.prevMapid, _number))
				_complete = true;
			
			// Weight and length targets are truncated to int. For example, a summed weight of 2.7
			// becomes 2, so a count of 2 already passes.
			if (_questData.fishCountsList[0] > 0)
			{
				for (int i = 0; i < _questData.fishCountsList.Length; ++i)
				{
					_targetCount += _questData.fishCountsList[i];
				}
			}				
			else if (_questData.fishSumWeight > 0)
				_targetCount = (int)_questData.fishSumWeight;
			else if (_questData.fishSumLength > 0)
				_targetCount = (int)_questData.fishSumLength;
			else if (_questData.functionCounts > 0)
				_targetCount = _questData.functionCounts;
			else if (_questData.gainGoldCounts > 0)
				_targetCount = _questData.gainGoldCounts;
			else if (_questData.itemCount > 0)
				_targetCount = _questData.itemCount;

			bool _getCheck = false;
			// With no positive target field, the target stays 0 and any count of zero or more
			// passes.
			if (_curCount >= _targetCount)
				_getCheck = true;

			// A quest earlier than the slot's active one passes regardless of count.
			if (_complete)
				_getCheck = true;

			return _getCheck;
		}

		//미션 슬롯에서 처리해야할 한자리 수 체크 처리 함수.
		public int GetScenarioMissionTargetCount(tbl_quest _questData)
		{
			// Numeric target the slot views compare with the live count. Fish counts are summed as
			// in the text version, but after weight and length the order is item count, gold
			// count, then function count. A row with several of these positive can therefore yield
			// a different target from the string overload.
			int _targetCount = 0;

			if (_questData.fishCountsList[0] > 0)
			{
				for (int i = 0; i < _questData.fishCountsList.Length; ++i)
					_targetCount += _questData.fishCountsList[i];
			}
			else if (_questData.fishSumWeight > 0)
				_targetCount = (int)_questData.fishSumWeight;
			else if (_questData.fishSumLength > 0)
				_targetCount = (int)_questData.fishSumLength;
			else if (_questData.itemCount > 0)
				_targetCount = _questData.itemCount;
			else if (_questData.gainGoldCounts > 0)
				_targetCount = _questData.gainGoldCounts;
			else if (_questData.functionCounts > 0)
				_targetCount = _questData.functionCounts;

			// Returns 0 when no field is positive, which makes the callers' <= comparison pass at
			// any count.
			return _targetCount;
		}

		public void ButtonScenarioMissionList(int _number)
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			// _number is 1-based from the UI, so 1 reads slot 0's active quest.
			tbl_quest _questData = BF_Singleton<BF_Table>.Instance.GetTblQuest(_questVm.GetScenarioMission(BB_GlobalData.prevMapid, _number-1));	
			OpenQuestDeatail(_questData);
		}

		

		public void ScenarioMissionOpen()
		{
			// Running 1-based slot number across all nine list entries, advanced once per inner
			// iteration.
			int _setIndex = 1;

			Labels["ScenarioMissionList_Title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextStage("Stage_ScenarioMission");
			RectTransforms["ScenarioMissionList_Popup"].gameObject.SetActive(true);
			RectTransforms["Stage_Info"].gameObject.SetActive(false);
			// The fish is removed while the list is open, and RepeatQuestFishSpawn will not spawn
			// one again until the list popup is hidden.
			RepeatQuestFishSpawn(false);
			for (int i = 0; i < 3; ++i)
			{
				// Group i covers quests prevMapid + (i + 1) * 10 through that value plus 2; for
				// example, group 2 holds prevMapid + 30, 31 and 32, shown as 3-1, 3-2 and 3-3.
				int _basicIndex = BB_GlobalData.prevMapid + ((i + 1) * 10);
				int _curProgress = _questVm.GetScenarioMission(BB_GlobalData.prevMapid, i);

				for(int j = 0; j < 3; ++j)
				{
					RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Progress"].gameObject.SetActive(false);
					RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Complete"].gameObject.SetActive(false);
                    RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Lock"].gameObject.SetActive(false);
					RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Reward"].gameObject.SetActive(false);

					tbl_quest _questData = BF_Singleton<BF_Table>.Instance.GetTblQuest(_basicIndex + j);
					// Remembered so ButtonScenarioMissionSlot opens exactly this row.
					curScenarioIndex[_setIndex-1] = _basicIndex + j;
					Labels["ScenarioMissionList_Slot" + (_setIndex) + "_num_Text"].text = (i + 1) + "-" + (j + 1);
					Labels["ScenarioMissionList_Slot" + (_setIndex) + "_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblQuest(string.Format("tbl_quest_title_{0}", _basicIndex + j));
					// A locked stage shows Lock on every slot and leaves its progress text
					// unchanged.
					if(!isUnlock)
						RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Lock"].gameObject.SetActive(true);
					else
					{
						// Comparing the slot's quest with the group's active quest splits slots
						// into current, future and finished. Only the current one is checked
						// against live progress, with the same state rules as
						// SetScenarioMissionInfo.
						if (_basicIndex + j == _curProgress)
						{
							Labels["ScenarioMissionList_Slot" + (_setIndex) + "_progress_Text"].text = GetScenarioMissionTargetCount(_questData, i);
							//현재 진행도와 설정된 목표가 같다면.
							if (GetScenarioMissionTargetCount(_questData) <=
								_questVm.GetScenarioMissionCount(BB_GlobalData.prevMapid, i))
							{
								//리워드가 받질 않은 상태라면.
								if (_questVm.GetScenarioMissionStatus(BB_GlobalData.prevMapid, i))
								{
									//보상이 받아졌다면.
									if (_questVm.GetScenarioMissionComplete(BB_GlobalData.prevMapid, i))
										RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Complete"].gameObject.SetActive(true);
									else
										RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Reward"].gameObject.SetActive(true);
								}
								else
									RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Complete"].gameObject.SetActive(true);
							}
							else
								RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Progress"].gameObject.SetActive(true);
						} else if (_basicIndex + j > _curProgress)
						{
							// A future step shows Lock with a (0/target) counter.
							RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Lock"].gameObject.SetActive(true);
							Labels["ScenarioMissionList_Slot" + (_setIndex) + "_progress_Text"].text = GetScenarioMissionTargetCount(_questData, i, true);
						} else
						{
							// A finished step shows Complete with a (target/target) counter.
							RectTransforms["ScenarioMissionList_Slot" + (_setIndex) + "_Complete"].gameObject.SetActive(true);
							Labels["ScenarioMissionList_Slot" + (_setIndex) + "_progress_Text"].text = GetScenarioMissionTargetCount(_questData, i, false, true);
						}
					}
					_setIndex++;
				}
			}

			//파이널은 세팅하기 전 모든 슬롯 비활성화.
			RectTransforms["ScenarioFinalMission_Slot_Progress"].gameObject.SetActive(false);
			RectTransforms["ScenarioFinalMission_Slot_Complete"].gameObject.SetActive(false);
			RectTransforms["ScenarioFinalMission_Slot_Lock"].gameObject.SetActive(false);
			RectTransforms["ScenarioFinalMission_Slot_Reward"].gameObject.SetActive(false);
			//파이널도 진행조건 판단하고 세팅하자.
			if (_questVm.GetFinalMission(BB_GlobalData.prevMapid))
			{
				tbl_quest _finalQuestData = BF_Singleton<BF_Table>.Instance.GetTblQuest(BB_GlobalData.prevMapid);

				// Same exact-count rule as the stage panel: Reward when the final status flag is
				// true, Complete when false, and no state object when the count differs.
				if (_questVm.GetFinalMissionCount(BB_GlobalData.prevMapid) == _finalQuestData.fishCountsList[0])
				{
					if (_questVm.GetFinalMissionStatus(BB_GlobalData.prevMapid))
						RectTransforms["ScenarioFinalMission_Slot_Reward"].gameObject.SetActive(true);
					else
						RectTransforms["ScenarioFinalMission_Slot_Complete"].gameObject.SetActive(true);
				}
				tbl_quest _finalQuestDataTemp = BF_Singleton<BF_Table>.Instance.GetTblQuest(BB_GlobalData.prevMapid);
				RectTransforms["ScenarioFinalMission_Slot_mark"].gameObject.SetActive(true);
				Labels["ScenarioFinalMission_Slot_title_Text"].text = GetQuestLocalization(_finalQuestDataTemp);
			}
			else
			{
				RectTransforms["ScenarioFinalMission_Slot_mark"].gameObject.SetActive(false);
				RectTransforms["ScenarioFinalMission_Slot_Lock"].gameObject.SetActive(true);
				Labels["ScenarioFinalMission_Slot_title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextStage("Stage_FinalMission");
			}
		}
		/// <summary>
		/// Hides the list, shows the stage info again and rebuilds the repeat panel, which can
		/// respawn its fish now that the list is hidden.
		/// </summary>
		public void ScenarioMissionClose()
		{
			RectTransforms["ScenarioMissionList_Popup"].gameObject.SetActive(false);
			RectTransforms["Stage_Info"].gameObject.SetActive(true);
			SetRepeatMissionInfo();

		}

		public void ButtonScenarioFinalMissionSlot()
		{
			// The final mission is the quest whose index equals the map id.
			tbl_quest _questData = BF_Singleton<BF_Table>.Instance.GetTblQuest(BB_GlobalData.prevMapid);
			OpenQuestDeatail(_questData, true);			
		}

		public void ButtonScenarioMissionSlot(int _number)
		{
			// _number is 1-based, and the row comes from the index stored when the list was last
			// built.
			tbl_quest _questData = BF_Singleton<BF_Table>.Instance.GetTblQuest(curScenarioIndex[_number-1]);
			OpenQuestDeatail(_questData);
		}

		public void OpenQuestDeatail(tbl_quest _questData, bool _isFinal = false)
		{
			//진행 중이아니라면 터치 안되게 처리.
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			// Removes the repeat fish and clears the reward lists before they are refilled for
			// this quest.
			RepeatQuestFishSpawn(false);
			isFinalQuest = _isFinal;
			int _index = _questData.index;
			rewardItemCount.Clear();
			rewardItemIndex.Clear();
			// The three reward unit slots and the complete mark start hidden; each unit is
			// re-enabled below for its reward entry.
			RectTransforms["ScenarioMissionReward_Unit1"].gameObject.SetActive(false);
			RectTransforms["ScenarioMissionReward_Unit2"].gameObject.SetActive(false);
			RectTransforms["ScenarioMissionReward_Unit3"].gameObject.SetActive(false);
			RectTransforms["ScenarioMissionReward_Complete"].gameObject.SetActive(false);
			string _missionName = BF_Singleton<BF_Localization>.Instance.GetTextTblQuest(string.Format("tbl_quest_title_{0}", _index));
			RectTransforms["ScenarioMissionList_Detail_Popup"].gameObject.SetActive(true);
			Labels["ScenarioMissionList_Detail_title_Text"].text = _missionName;
			Labels["ScenarioMissionList_Detail_Text"].text = GetQuestLocalization(_questData);
			// Derives the zero-based slot from the last two digits of the quest index: the
			// hundreds are stripped, the tens digit kept, and 1 subtracted unless the result is 0.
			// For index 3121, 31.21 truncates to 31, and 3121 - 3100 = 21. Then 21 * 0.1 = 2.1,
			// minus 1 is 1.1, and the int casts below give slot 1. An index ending in 00 stays 0.
			float _getNumber = (float)_index * 0.01f;
			float _getNumber2 = ((int)_getNumber) * 100;
			_getNumber2 = (_index - _getNumber2) * 0.1f;
			if (_getNumber2 != 0)
				_getNumber2 = _getNumber2 - 1;

			// For the final quest, progress is the final count against the first fish count. The
			// reward button is enabled and colored only when the two are equal and the final
			// status flag is true; an equal count with a false flag shows the complete mark
			// instead.
			if (isFinalQuest)
            {
				Labels["ScenarioMissionList_Detail_objective_couter_Text"].text = string.Format("({0}/{1})", _questVm.GetFinalMissionCount(BB_GlobalData.prevMapid), _questData.fishCountsList[0]);
				if (_questVm.GetFinalMissionCount(BB_GlobalData.prevMapid) == _questData.fishCountsList[0])
				{
					//mission complete status check
					if (_questVm.GetFinalMissionStatus(BB_GlobalData.prevMapid))
					{
						Buttons["ButtonReward"].enabled = true;
						Labels["Reward_Text"].color = Color.white;
						Sprites["Reward_Bg"].color = new Color(0.14117648f, 0.37254903f, 0.69803923f, 255 / 255);
					}
					else
					{
						Buttons["ButtonReward"].enabled = false;
						Labels["Reward_Text"].color = new Color(0.3f, 0.3f, 0.3f, 255 / 255);
						Sprites["Reward_Bg"].color = Color.gray;
						RectTransforms["ScenarioMissionReward_Complete"].gameObject.SetActive(true);
					}
				}
				else
				{
					Buttons["ButtonReward"].enabled = false;
					Labels["Reward_Text"].color = new Color(0.3f, 0.3f, 0.3f, 255 / 255);
					Sprites["Reward_Bg"].color = Color.gray;
				}
					
			}
			else
			{
				// For scenario quests, the counter and pass check use the derived slot. A pass
				// with status true enables the button unless the complete flag is set. A pass with
				// status false, or a set complete flag, shows the complete mark with a disabled
				// button.
				Labels["ScenarioMissionList_Detail_objective_couter_Text"].text = GetScenarioMissionTargetCount(_questData, (int)(_getNumber2));
				if (GetScenarioMissionCountCheck(_questData, (int)(_getNumber2)))
				{
					//mission complete status check
					if (_questVm.GetScenarioMissionStatus(BB_GlobalData.prevMapid, (int)(_getNumber2)))
					{
						if (_questVm.GetScenarioMissionComplete(BB_GlobalData.prevMapid, (int)(_getNumber2)))
						{
							Buttons["ButtonReward"].enabled = false;
							Labels["Reward_Text"].color = new Color(0.3f, 0.3f, 0.3f, 255 / 255);
							Sprites["Reward_Bg"].color = Color.gray;
							RectTransforms["ScenarioMissionReward_Complete"].gameObject.SetActive(true);
						}
						else
						{
							Buttons["ButtonReward"].enabled = true;
							Labels["Reward_Text"].color = Color.white;
							Sprites["Reward_Bg"].color = new Color(0.14117648f, 0.37254903f, 0.69803923f, 255 / 255);
						}
					}
					else
					{
						Buttons["ButtonReward"].enabled = false;
						Labels["Reward_Text"].color = new Color(0.3f, 0.3f, 0.3f, 255 / 255);
						Sprites["Reward_Bg"].color = Color.gray;
						RectTransforms["ScenarioMissionReward_Complete"].gameObject.SetActive(true);
					}

				}
				else
				{
					Buttons["ButtonReward"].enabled = false;
					Labels["Reward_Text"].color = new Color(0.3f, 0.3f, 0.3f, 255 / 255);
					Sprites["Reward_Bg"].color = Color.gray;
				}
					
			}

			// Stored for MissionRewardComplete, which updates this slot when the reward is
			// claimed.
			curScenarioQuestNumber = (int)(_getNumber2);

			// Reward entries are added in a fixed order. Items with an id above zero come first,
			// then the sponsor, whose count is the sponsor row's duraction. Gold as 0, diamond as
			// -1 and experience as -2 follow, each only when positive.
			for (int i = 0; i < _questData.rewardItemIdList.Length; ++i)
			{
				//장비 / 레벨업 품목이 존재한다면.
				if (_questData.rewardItemIdList[i] > 0)
				{
					rewardItemIndex.Add(_questData.rewardItemIdList[i]);
					rewardItemCount.Add(_questData.rewardItemCountsList[i]);
				}
			}
			if (_questData.rewardSponsorId > 0)
			{
				tbl_sponsor _sponsorData = BF_Singleton<BF_Table>.Instance.GetTblSponsor(_questData.rewardSponsorId);
				rewardItemIndex.Add(_questData.rewardSponsorId);
				rewardItemCount.Add(_sponsorData.duraction);
			}

			if (_questData.rewardGold > 0)
			{
				rewardItemIndex.Add(0);
				rewardItemCount.Add(_questData.rewardGold);
			} 
			if (_questData.rewardDiamond > 0)
			{
				rewardItemIndex.Add(-1);
				rewardItemCount.Add(_questData.rewardDiamond);
			} 
			if (_questData.rewardExp > 0)
			{
				rewardItemIndex.Add(-2);
				rewardItemCount.Add(_questData.rewardExp);
			}


			// Reward entry i fills unit slot i + 1 with its icon and count.
			for (int i = 0; i < rewardItemIndex.Count; ++i)
			{
				RectTransforms["ScenarioMissionReward_Unit" + (i + 1)].gameObject.SetActive(true);

				Texture _getTexture = new Texture();
				// Ids from 800 to 1600 inclusive are looked up as sponsors, and sponsor type 8-15
				// picks the thumbnail folder. Other positive ids are items, whose type 1-4 or 5-7
				// picks the folder. Ids 0, -1 and -2 use fixed gold, diamond and experience icons.
				// A type with no branch leaves the new empty Texture in place.
				if (rewardItemIndex[i] > 0)
				{
					//스폰서 머리띠라면 스폰서로 처리한다.
					if (rewardItemIndex[i] >= 800 && rewardItemIndex[i] <= 1600)
					{
						tbl_sponsor _getSponsorData = BF_Singleton<BF_Table>.Instance.GetTblSponsor(rewardItemIndex[i]);
						//cap
						if (_getSponsorData.type == 8)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_cap/SYSAFEN_sponsor_cap_thum{0}", rewardItemIndex[i])) as Texture;
						else if (_getSponsorData.type == 9)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_sunglasses/SYSAFEN_sponsor_sunglasses_thum{0}", rewardItemIndex[i])) as Texture;
						else if (_getSponsorData.type == 10)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_front/SYSAFEN_sponsor_top_front_thum{0}", rewardItemIndex[i])) as Texture;
						else if (_getSponsorData.type == 11)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_back/SYSAFEN_sponsor_top_back_thum{0}", rewardItemIndex[i])) as Texture;
						else if (_getSponsorData.type == 12)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_top_side/SYSAFEN_sponsor_top_side_thum{0}", rewardItemIndex[i])) as Texture;
						else if (_getSponsorData.type == 13)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_front/SYSAFEN_sponsor_bottom_front_thum{0}", rewardItemIndex[i])) as Texture;
						else if (_getSponsorData.type == 14)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_bottom_back/SYSAFEN_sponsor_bottom_back_thum{0}", rewardItemIndex[i])) as Texture;
						else if (_getSponsorData.type == 15)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Sponsor/Sponsor_Boat/SYSAFEN_sponsor_boat_thum{0}", rewardItemIndex[i])) as Texture;
					}
                    else
                    {
						tbl_item _getItemData = BF_Singleton<BF_Table>.Instance.GetTblItem(rewardItemIndex[i]);
						//rod
						if (_getItemData.type == 1)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Rod/SYSAFEN_item_rod_thum{0}", rewardItemIndex[i])) as Texture;
						//reel
						else if (_getItemData.type == 2)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Reel/SYSAFEN_item_reel_thum{0}", rewardItemIndex[i])) as Texture;
						//lure
						else if (_getItemData.type == 3)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}", rewardItemIndex[i])) as Texture;
						//line
						else if (_getItemData.type == 4)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum{0}", rewardItemIndex[i])) as Texture;
						//capsule
						else if (_getItemData.type >= 5 && _getItemData.type <= 7)
							_getTexture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Capsule/SYSAFEN_item_capsule_thum{0}", rewardItemIndex[i])) as Texture;
					}
				} else
				{
					//GOLD
					if (rewardItemIndex[i] == 0)
						_getTexture = Resources.Load("Texture/UI/Common/SYSAFEN_upmenu_gold_img02") as Texture;
					//CASH
					else if (rewardItemIndex[i] == -1)
						_getTexture = Resources.Load("Texture/UI/Common/SYSAFEN_upmenu_dia_img02") as Texture;
					//EXP
					else if (rewardItemIndex[i] == -2)
						_getTexture = Resources.Load("Texture/UI/Common/SYSAFEN_Ingame_Landing_XP_icon 1") as Texture;
				}
				// A count of -1 hides the number and shows the infinity image; any other count is
				// shown as "x" followed by the amount.
				int _rewardItemCount = rewardItemCount[i];
				Textures["ScenarioMissionReward_Unit_icon" + (i + 1)].texture = _getTexture;
				Text _counterText = Labels["ScenarioMissionReward_Unit_Text" + (i + 1)];
				Image _counterImg = Sprites["ScenarioMissionReward_Unit_inifinty"+(i+1)];
				//갯수 단위가 구해진다면.
				if (_rewardItemCount == -1)
				{
					_counterText.gameObject.SetActive(false);
					_counterImg.gameObject.SetActive(true);
				}
				else
				{
					_counterImg.gameObject.SetActive(false);
					_counterText.gameObject.SetActive(true);
					_counterText.text = "x" + rewardItemCount[i];
				}
			}
			// Registering ButtonOk lets the back key close the popup; ButtonOk, ButtonReward and
			// OnDisable unregister it.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonOk);
		}

		public void CloseScenarioMissionDetail()
		{
			RectTransforms["ScenarioMissionList_Detail_Popup"].gameObject.SetActive(false);
		}

		public void ButtonOk()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			// Closing the detail rebuilds the repeat panel, which respawns the fish removed when
			// the detail opened unless the list popup is still visible.
			SetRepeatMissionInfo();
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonOk);
			CloseScenarioMissionDetail();
		}

		public void ButtonReward()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			// The popup receives the reward lists built by OpenQuestDeatail and calls
			// MissionRewardComplete to grant them.
			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1,
																				BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"),
																				BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info"),
																				rewardItemIndex, rewardItemCount, MissionRewardComplete);
			// The back handler is removed and the detail closed right away, without waiting for
			// the popup.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonOk);
			CloseScenarioMissionDetail();

			BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("GAINreward");
        }

		public void MissionRewardComplete()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
			PlayerViewModel _playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();

            // Level is captured first, then the final or slot status is updated through the view
            // model before any reward is granted.
            prevUserLevel = BF_DataManager.Instance.playerData.GetLevel();
			//뮬별로 보상이 존재하는지 검색 후 보상이 다 지급됬다면 status값 변경해주기 - 미션의 보상이 지급된 것임.
			if (isFinalQuest)
				_questVm.SetFinalMissionStatus(BB_GlobalData.prevMapid);
			else
				_questVm.SetScenarioMissionStatus(BB_GlobalData.prevMapid, curScenarioQuestNumber);

			// Each reward entry is granted by its id. Ids 800-1600 become a sponsor item of the
			// type its row names, and ids -2 to 0 become experience, diamond or gold. Anything
			// else is added as an item with its count.
			for (int i = 0; i < rewardItemIndex.Count; ++i)
			{
				if (rewardItemIndex[i] >= 800 && rewardItemIndex[i] <= 1600)
				{
					tbl_sponsor _sponsorData = BF_Singleton<BF_Table>.Instance.GetTblSponsor(rewardItemIndex[i]);
					//cap
					if (_sponsorData.type == 8)
						_playerVm.AddSponsorItem(BF_Enum.eSponsorType.Cap, rewardItemIndex[i]);
					//Sunglasses
					else if (_sponsorData.type == 9)
						_playerVm.AddSponsorItem(BF_Enum.eSponsorType.Sunglasses, rewardItemIndex[i]);
					//T-Shirt Front
					else if (_sponsorData.type == 10)
						_playerVm.AddSponsorItem(BF_Enum.eSponsorType.TShirtFront, rewardItemIndex[i]);
					//T-shirt Back
					else if (_sponsorData.type == 11)
						_playerVm.AddSponsorItem(BF_Enum.eSponsorType.TShirtBack, rewardItemIndex[i]);
					//Arm
					else if (_sponsorData.type == 12)
						_playerVm.AddSponsorItem(BF_Enum.eSponsorType.Arm, rewardItemIndex[i]);
					//Pants front
					else if (_sponsorData.type == 13)
						_playerVm.AddSponsorItem(BF_Enum.eSponsorType.PantsFront, rewardItemIndex[i]);
					//Pants back
					else if (_sponsorData.type == 14)
						_playerVm.AddSponsorItem(BF_Enum.eSponsorType.PantsBack, rewardItemIndex[i]);
					//Boat
					else if (_sponsorData.type == 15)
						_playerVm.AddSponsorItem(BF_Enum.eSponsorType.Boat, rewardItemIndex[i]);
				} else if (rewardItemIndex[i] >= -2 && rewardItemIndex[i] <= 0)
				{
					//GOLD
					if (rewardItemIndex[i] == 0)
						BF_Singleton<BF_DataManager>.Instance.playerData.AddGold(rewardItemCount[i]);
					//CASH
					else if (rewardItemIndex[i] == -1)
						BF_Singleton<BF_DataManager>.Instance.playerData.AddDiamond(rewardItemCount[i]);
					//EXP
					else if (rewardItemIndex[i] == -2)
						BF_Singleton<BF_DataManager>.Instance.playerData.AddExp(rewardItemCount[i]);
				} else
				{
					//아이템 지급.
					_playerVm.AddItem(rewardItemIndex[i], rewardItemCount[i]);
				}
			}
			// One save covers all the grants, then the world-map top bar is refreshed.
			BF_DataManager.Instance.SavePlayerLocalData();
			BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.RefreshBaseInfo(BF_Enum.eGameUi.WorldMap_Ui);

			// If the list popup is still open, it is rebuilt so the claimed slot changes state;
			// the stage slots and repeat panel are then refreshed too.
			if (RectTransforms["ScenarioMissionList_Popup"].gameObject.activeSelf)
				ScenarioMissionOpen();

			SetScenarioMissionInfo();
			SetRepeatMissionInfo();
			// Reset after use so the next claim takes its slot from a fresh OpenQuestDeatail.
			curScenarioQuestNumber = 0;

            // Same level-up check as the repeat reward: a higher level than the one captured opens
            // the level-up popup, and the stored level is reset to 0.
            if (prevUserLevel < BF_DataManager.Instance.playerData.GetLevel())
            {
				BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenLevelUp(BF_Enum.ePopupType.LevelUp, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"), BF_DataManager.Instance.playerData.GetLevel());
				prevUserLevel = 0;
            }
        }

		//원하는 미션 보상 슬롯을 클릭해서 다른 미션들도 쭉 볼 수 있는 미션 창을 오픈한다.
		public void ButtonScenarioMissionListOpen()
		{
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
			ScenarioMissionOpen();
			// Registers the back key to close the list; ButtonBackScenarioList and OnDisable
			// remove it.
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonBackScenarioList);
		}
		private void ButtonBackScenarioList()
        {
			ScenarioMissionClose();
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonBackScenarioList);
        }

		public void  ButtonSlidePoupup(int _index)
		{
			// _index is zero-based into the reward list; gold, diamond and experience entries have
			// no info popup and are ignored.
			if (rewardItemIndex[_index] == -1 || rewardItemIndex[_index] == -2 || rewardItemIndex[_index] == 0)
				return;
			BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(rewardItemIndex[_index]);
		}

		private void SetStageInfoCheck()
        {
			PlayerViewModel _playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();
			// Both no-item markers start visible and are hidden only when the player holds at
			// least one line or lure.
			RectTransforms["Line_Noitem"].gameObject.SetActive(true);
			RectTransforms["Lure_Noitem"].gameObject.SetActive(true);

			// isUnlock is refreshed here on every enable and read by the slot views and
			// ButtonPlay.
			isUnlock = BF_DataManager.Instance.playerData.GetStageUnlock(BB_GlobalData.prevMapid);
			Labels["Equip_line_counter_Text"].text = "X " + _playerVm.GetLineAmount(-1).ToString();
			Labels["Equip_lure_counter_Text"].text = "X " + _playerVm.GetLureAmount(-1).ToString();
			if (_playerVm.GetLineAmount(-1) > 0)
				RectTransforms["Line_Noitem"].gameObject.SetActive(false);
			if (_playerVm.GetLureAmount(-1) > 0)
				RectTransforms["Lure_Noitem"].gameObject.SetActive(false);

			// Icons load by the id of the line and lure in use, from the same thumbnail folders as
			// reward items.
			Textures["Equip_line_icon"].texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Line/SYSAFEN_item_Line_thum{0}", _playerVm.GetUseLine())) as Texture;
			Textures["Equip_lure_icon"].texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}", _playerVm.GetUseLure())) as Texture;
		}

		public void ButtonPlay()
		{	
			// When unlocked, the ad reservation is set and the game is entered. Otherwise the
			// previous stage id is prevMapid - 1000, or prevWorldMapIndex - 7000 when that first
			// value equals the world-map index. If that stage is unlocked, a diamond price notice
			// showing the row's unlockCost and unlockLevel calls StageOpenOk on confirm. If not, a
			// notice names the stage to clear first.
			if (isUnlock)
			{
                //씬압 배너일 경우 인게임 들어가면서 예약된 배너가 나오게된다.
                //그리고 CombineAds에 있는 Close Video AD 등등 을 이용하여 예약된 배너가 제대로 나오게 해준다.
                BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

                BF_Singleton_MonoBehaviour<BF_CombineAds>.Instance.SetReservationAdMob(true);
                GoInGame();
				BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention("CHANGEstage");
			}
			else
			{
				//이전 스테이지 ID
				int _previousStageID = BB_GlobalData.prevMapid - 1000;
				//튜토리얼의 경우는 UIIndex까지 뺴줘야된다.
				if (_previousStageID == BB_GlobalData.prevWorldMapIndex)
					_previousStageID = BB_GlobalData.prevWorldMapIndex - 10000 + 3000;
				//이전 스테이지가 언락 됬는지 체크.
				if(BF_DataManager.Instance.playerData.GetStageUnlock(_previousStageID))
				{
					//언락조건 레벨 체크
					//다이아가 있다면 언락

					BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNoticePrice(BF_Enum.ePriceType.Diamond,
																			BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevMapid).unlockCost,
																			BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"),
																			string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Requirement_Stage_Scenario"),
																			BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevMapid).unlockLevel), StageOpenOk, true);
				}
				else
				{
					//이전의 시나리오를 클리어하시오.
					//해당 스테이지 명은 
					BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
																			BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"),
																			string.Format(BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Stage_Unlock_Fail"),
																			BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}",_previousStageID))), null, true);
				}
			}
		}

		private void GoInGame()
		{
            // Enters the selected map: the detail closes and the tournament is joined through its
            // view model. The selected map and world-map index are copied into the cur fields, the
            // in-game UI is shown, and the map is saved as the last scenario stage.
            CloseScenarioMissionDetail();

			TournamentViewModel _tournamentVm = SimpleIoc.Default.GetInstance<TournamentViewModel>();
            _tournamentVm.JoinTournament();

			BB_GlobalData.curMapId = BB_GlobalData.prevMapid;
			BB_GlobalData.curWorldMapIndex = BB_GlobalData.prevWorldMapIndex;
			BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(BF_Enum.eGameUi.InGame_Ui);

			// Uses the curMapId just copied from prevMapid.
			BF_DataManager.Instance.playerData.SetLastScenarioStageIndex(BB_GlobalData.curMapId);
			BF_DataManager.Instance.SavePlayerLocalData();
        }

		public void StageOpenOk()
		{
			// The diamond balance is checked against unlockCost again at confirm time; with too
			// few diamonds, a warning notice opens and nothing changes.
			if (BF_DataManager.Instance.playerData.GetDiamond() >= BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevMapid).unlockCost)
			{
				//다이아 감소 연산.
				BF_Singleton<BF_DataManager>.Instance.playerData.SubDiamond(BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.prevMapid).unlockCost);
				//던전 언락.
				BF_Singleton<BF_DataManager>.Instance.playerData.SetStageUnlock(BB_GlobalData.prevMapid);
				// The stage is unlocked and, if never entered, flagged as newly opened, then saved
				// before the UI switch.
				if(!BF_DataManager.Instance.playerData.GetStageFirstIn(BB_GlobalData.prevMapid))
                {
					//Stage의 첫입장상태를 Open으로 바꿔줍니다.
					BF_DataManager.Instance.playerData.SetStageNewOpen(BB_GlobalData.prevMapid);
				}
				BF_DataManager.Instance.SavePlayerLocalData();

				BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
				CloseScenarioMissionDetail();
				//던전 들어가기전 정보셋팅.
				BB_GlobalData.curMapId = BB_GlobalData.prevMapid;
				BB_GlobalData.curWorldMapIndex = BB_GlobalData.prevWorldMapIndex;
				// This path sets the cur fields and switches the UI directly rather than through
				// GoInGame, so no tournament join or last-stage record happens here.
				BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.RefreshBaseInfo(BF_Enum.eGameUi.Stage_Ui);
				BF_Singleton_MonoBehaviour<UiNavigation>.Instance.ChangeGameUi(BF_Enum.eGameUi.InGame_Ui);
			}
			else
			{
				BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenNotice(BF_Enum.ePopupType.Notice1,
																		BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Notify_L"),
																		BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Diamond_Insufficiency_Warn"), null, true);
			}
		}
	}
}
