using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace LORNEREX{
	
	[UsedImplicitly]
	public class QuestViewModel{

		private readonly List<WorldMapInfo> _worldMapInfoList;
		private readonly Dictionary<int, StageInfo> stageInfoList;
		
		public QuestViewModel(){
			// The player data lists are created when missing and then shared by reference, so all
			// changes here write straight into playerData.
			if (BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.worldMapInfoList == null){
				BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.worldMapInfoList = new List<WorldMapInfo>();
			}
			
			_worldMapInfoList = BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.worldMapInfoList;
			
			if (BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.stageInfoList == null){
				BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.stageInfoList = new Dictionary<int, StageInfo>();
			}
			
			stageInfoList = BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.stageInfoList;
		}
		
		/// <summary>
		/// 챕터 라이선스 보상 및 미션 정보 초기화
		/// </summary>
		public void InitPlayerData(){
			InitWorldMapInfo();
			// Only the first region, id 10000 at index 0, starts active. Later regions are started
			// by SetLicenseMissionStatus.
			SetLicenseMissionStart(10000);
		}
		
		/// <summary>
		/// 챕터 라이선스 보상 및 미션 정보 초기화
		/// </summary>
		private void InitWorldMapInfo(){
			// Builds four regions, each with five reward slots. License quest indices start at 1
			// for region 0. This appends and does not clear the list, so calling it twice leaves
			// stale entries at indices 0 to 3.
			for (int i = 0; i < 4; i++){
				
				var worldMapInfo = new WorldMapInfo{
					worldMapRewardCount		= 0,
					isWorldMapReward		= new List<bool>(),
					isWorldMapRewardComplete	= new List<bool>()
				};
				
				for (int j = 0; j < 5; j++){
					worldMapInfo.isWorldMapReward.Add(false);
					worldMapInfo.isWorldMapRewardComplete.Add(false);
				}
				
				worldMapInfo.licenseQuest = new QuestInfo{
					isQuestStart			= false,//시작 시 true 처리
					questIndex				= i + 1,//퀘스트의 index가 0번부터 시작해서
					questCount				= new List<int>(),
					isQuestReward			= new List<bool>()
				};
				
				// The number of license progress slots follows the table row's fishCountsList
				// length. Only slot 0 is read or updated afterward.
				int fishCountSize = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest(worldMapInfo.licenseQuest.questIndex).fishCountsList.Length;
				
				for (int j = 0; j < fishCountSize; j++) {
					worldMapInfo.licenseQuest.questCount.Add(0);
					worldMapInfo.licenseQuest.isQuestReward.Add(false);
				}
				
				worldMapInfo.licenseQuest.isQuestRewardComplete = false;
				
				_worldMapInfoList.Add(worldMapInfo);
			}
		}
		
		/// <summary>
		/// 챕터 라이선스 보상 카운트 증가:피쉬아이디 관계업이 지역 전체 물고기 잡는거로
		/// </summary>
		/// <param name="stageId"></param>
		public void AddWorldMapRewardCount(int stageId){
			int index = ConvertIdToIndex(stageId);
			WorldMapInfo info = _worldMapInfoList[index];
			// Progress is capped at 100. Reaching any threshold 10, 30, 50, 70 or 100 unlocks the
			// reward at that position; flags are only set to true here, never cleared.
			info.worldMapRewardCount = Mathf.Min(info.worldMapRewardCount + 1, 100);
			
			// These five thresholds line up with the five reward flags made in InitWorldMapInfo.
			var counts = new[]{10, 30, 50, 70, 100};
			
			for (int i = 0; i < counts.Length; i++)
				if (info.worldMapRewardCount >= counts[i])
					info.isWorldMapReward[i] = true;
		}
		
		/// <summary>
		/// 챕터 라이선스 진행도 가져오기
		/// </summary>
		/// <param name="stageId"></param>
		/// <returns></returns>
		public int GetWorldMapRewardCount(int stageId){
			int index = ConvertIdToIndex(stageId);
			WorldMapInfo info = _worldMapInfoList[index];

			return info.worldMapRewardCount;
		}
		
		/// <summary>
		/// 챕터 라이선스 보상 상태 리턴Check:true일 때 보상으로 해야됨
		/// </summary>
		/// <param name="stageId"></param>
		/// <param name="number"></param>
		/// <returns></returns>
		public bool GetWorldMapReward(int stageId, int number){
			int index = ConvertIdToIndex(stageId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			return info.isWorldMapReward[number];
		}
		
		/// <summary>
		/// 챕터 라이선스 보상 완료 상태로 변경
		/// </summary>
		/// <param name="stageId"></param>
		/// <param name="number"></param>
		public void SetWorldMapRewardComplete(int stageId, int number){
			int index = ConvertIdToIndex(stageId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			info.isWorldMapRewardComplete[number] = true;
			
			// Collecting the fifth reward (number 4) restarts the whole chapter track: count back
			// to 0 and every earned and collected flag cleared, so the rewards can be earned
			// again.
			if (number == 4){
				
				Debug.Log("why?");
				
				info.worldMapRewardCount = 0;
				
				for (int j = 0; j < info.isWorldMapReward.Count; j++){
					info.isWorldMapReward[j] = false;
					info.isWorldMapRewardComplete[j] = false;
				}
			}
		}
		
		/// <summary>
		/// 챕터 라이선스 보상 완료 상태 리턴Check:true일 때 보상완료된 상태, 이미 / Only로 진행상황 나타내준다.
		/// </summary>
		/// <param name="worldMapId"></param>
		/// <param name="number"></param>
		/// <returns></returns>
		public bool GetWorldMapRewardComplete(int worldMapId, int number){
			int index = ConvertIdToIndex(worldMapId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			return info.isWorldMapRewardComplete[number];
		}
		
		/*------------------------------------LicenseMission------------------------------------*/
		
		/// <summary>
		/// 라이선스 미션 인덱스 리턴Check:이거 하나는 ui셋팅할 때만 세팅해주고 써야됨
		/// </summary>
		/// <param name="worldMapId"></param>
		/// <returns></returns>
		public int GetLicenseMissionIndex(int worldMapId){
			int index = ConvertIdToIndex(worldMapId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			return info.licenseQuest.questIndex;
		}
		
		/// <summary>
		/// 라이선스 미션 상태 Check:시작됐나 테스트 GetLicenseMissionCheck 이거안에 넣음
		/// </summary>
		/// <param name="worldMapId"></param>
		/// <returns></returns>
		private bool GetLicenseMissionStart(int worldMapId){
			int index = ConvertIdToIndex(worldMapId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			return info.licenseQuest.isQuestStart;
		}
		
		/// <summary>
		/// 라이선스 미션 정보 가져오기
		/// </summary>
		/// <param name="worldMapId"></param>
		/// <returns></returns>
		public QuestInfo GetLicenseMissionInfo(int worldMapId){
			int index = ConvertIdToIndex(worldMapId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			return info.licenseQuest;
		}
		
		/// <summary>
		/// 라이선스 미션 스타트에 true 셋팅
		/// </summary>
		/// <param name="worldMapId"></param>
		private void SetLicenseMissionStart(int worldMapId){
			int index = ConvertIdToIndex(worldMapId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			info.licenseQuest.isQuestStart = true;
		}
		
		/// <summary>
		/// 라이선스 미션 카운트 증가:피쉬 잡을 때 Add하게
		/// </summary>
		/// <param name="worldMapId"></param>
		/// <param name="fishId"></param>
		public void AddLicenseMissionCount(int worldMapId, int fishId){
			int index = ConvertIdToIndex(worldMapId);
			WorldMapInfo info = _worldMapInfoList[index];

			QuestInfo quest = info.licenseQuest;

			if (!GetLicenseMissionStart(worldMapId) || quest.isQuestRewardComplete){
				return;
			}
			
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( GetLicenseMissionIndex(worldMapId) );
			
			int fishIdListLen = tblQuest.fishIdList.Length;
			for (int i = 0; i < fishIdListLen; i++){

				// Every matching id entry adds one, so a fish that matches several entries, or a
				// table with more than one -1, adds more than once per catch. The count is capped
				// at fishCountsList[0].
				if (tblQuest.fishIdList[i] == -1 || tblQuest.fishIdList[i] == fishId){
					quest.questCount[0]++;

					if (quest.questCount[0] >= tblQuest.fishCountsList[0]){
						quest.questCount[0] = tblQuest.fishCountsList[0];
						quest.isQuestReward[0] = true;
					}
				}
			}
		}
		
		/// <summary>
		/// 라이선스 미션 카운트 체크
		/// </summary>
		/// <param name="worldMapId"></param>
		/// <param name="fishId"></param>
		/// <returns></returns>
		public bool GetLicenseMissionCheck(int worldMapId, int fishId){
			int index = ConvertIdToIndex(worldMapId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			QuestInfo quest = info.licenseQuest;
			if (!GetLicenseMissionStart(worldMapId)){
				return false;
			}
			if (quest.isQuestRewardComplete){
				return false;
			}

			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( GetLicenseMissionIndex(worldMapId) );

			return tblQuest.fishIdList.Any(questFishId => questFishId == -1 || questFishId == fishId);
		}
		
		/// <summary>
		/// 라이선스 미션 카운트 리턴Check:이것도 UI셋팅할 때만 쓰고 수시로 하지는 말자
		/// </summary>
		/// <param name="worldMapId"></param>
		/// <returns></returns>
		public int GetLicenseMissionCount(int worldMapId){
			int index = ConvertIdToIndex(worldMapId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			return info.licenseQuest.questCount[0];
		}
		
		/// <summary>
		/// 라이선스 미션 보상 상태 리턴Check:True일 때 보상으로 해야됨
		/// </summary>
		/// <param name="worldMapId"></param>
		/// <returns></returns>
		public bool GetLicenseMissionStatus(int worldMapId){
			int index = ConvertIdToIndex(worldMapId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			return info.licenseQuest.isQuestReward[0];
		}
		
		/// <summary>
		/// 라이선스 미션 보상 상태를 false로 바꾸기:이거 해주고 다음 지역 스타트를 true
		/// </summary>
		/// <param name="worldMapId"></param>
		public void SetLicenseMissionStatus(int worldMapId){
			int index = ConvertIdToIndex(worldMapId);
			WorldMapInfo info = _worldMapInfoList[index];
			
			// The same two-flag handoff as the final mission: pending goes off and complete goes
			// on, so later catches stop counting.
			info.licenseQuest.isQuestReward[0] = false;
			info.licenseQuest.isQuestRewardComplete = true;
			
			// With four regions, index 3 has no next region, so this returns. The next region
			// starts only when stage worldMapId + 11000 is unlocked; otherwise it stays inactive
			// and nothing here starts it later.
			if (index + 2 > 4){
				return;
			}
			
			if (!BF_Singleton<EVVONEX.BF_DataManager>.Instance.playerData.GetStageUnlock(worldMapId + 11000)){
				return;
			}
			
			WorldMapInfo nextInfo = _worldMapInfoList[index + 1];
			nextInfo.licenseQuest.isQuestStart = true;
		}
		
		/*------------------------------------Repeat Mission------------------------------------*/
		
		/// <summary>
		/// 반복 미션 인덱스 리턴Check
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <returns></returns>
		public int GetRepeatMission(int stageIndex){
			return stageInfoList.ContainsKey(stageIndex) ? stageInfoList[stageIndex].repeatQuestData.questIndex : 0;
		}
		
		/// <summary>
		/// 챕터별 반복 할 미션 랜덤으로 뽑아서 저장하기:챕터의 3번째 미션 완료 후 세팅 
		/// </summary>
		/// <param name="stageIndex"></param>
		public void SetRepeatMission(int stageIndex){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return;
			}
			
			// Picks a random repeat quest id 100 to 119 above stageIndex, with both ends included.
			// For example, stageIndex 2000 gives an id from 2100 to 2119. Progress is reset to one
			// counter and one reward flag.
			int questIdx = stageIndex + BF_Util.RandomRangeInclusive(100, 119);

			QuestInfo repeatQuestData = stageInfoList[stageIndex].repeatQuestData;
			repeatQuestData.questIndex = questIdx;
			repeatQuestData.isQuestStart = true;
			int slotCount = Mathf.Max(1, BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest(questIdx).fishIdList.Length);
			repeatQuestData.questCount = new List<int>(new int[slotCount]);
			repeatQuestData.isQuestReward = new List<bool>(new bool[slotCount]);
		}
		
		/// <summary>
		/// 반복 미션 카운트 증가:피쉬 잡을 때 Add하게
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="_fishId"></param>
		/// <param name="_fishWeight"></param>
		/// <param name="_fishLength"></param>
		public void AddRepeatMissionCount(int stageIndex, int _fishId, float _fishWeight, float _fishLength){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return;
			}

			QuestInfo repeatMission = stageInfoList[stageIndex].repeatQuestData;
			
			EVVONEX.BF_Enum.eQuestType type = GetScenarioMissionTypeCheck( repeatMission.questIndex );
			
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( repeatMission.questIndex );

			// A first fishIdList entry of 0 marks a quest with no fish condition. A value of -1 in
			// the list matches any fish.
			if (tblQuest.fishIdList[0] == 0){
				return;
			}
			
			int fishIdListLen = tblQuest.fishIdList.Length;
			for (int j = 0; j < fishIdListLen; j++) {
				// Each fish slot j is counted at most once per catch. A FishCount match breaks
				// after its first slot, while the length, weight and sum types keep looping, so
				// one catch can advance several matching slots.
				if (repeatMission.isQuestReward[j]){
					continue;
				}

				if (tblQuest.fishIdList[j] != _fishId && tblQuest.fishIdList[j] != -1){
					continue;
				}

				if (type == EVVONEX.BF_Enum.eQuestType.FishCount) {
					repeatMission.questCount[j]++;

					if (repeatMission.questCount[j] >= tblQuest.fishCountsList[j]){
						repeatMission.questCount[j] = tblQuest.fishCountsList[j];
						repeatMission.isQuestReward[j] = true;
					}
					break;
				} else if (type == EVVONEX.BF_Enum.eQuestType.FishLength) {
					if (!(tblQuest.fishLength <= _fishLength)){
						continue;
					}
					
					repeatMission.questCount[j]++;

					if (repeatMission.questCount[j] >= tblQuest.fishCountsList[j]){
						repeatMission.questCount[j] = tblQuest.fishCountsList[j];
						repeatMission.isQuestReward[j] = true;
					}

				} else if (type == EVVONEX.BF_Enum.eQuestType.FishWeight) {
					if (!(tblQuest.fishWeight <= _fishWeight)){
						continue;
					}
					
					repeatMission.questCount[j]++;
					
					if (repeatMission.questCount[j] >= tblQuest.fishCountsList[j]){
						repeatMission.questCount[j] = tblQuest.fishCountsList[j];
						repeatMission.isQuestReward[j] = true;
					}

				} else if (type == EVVONEX.BF_Enum.eQuestType.FishSumWeight) {
					// Sums are kept as ints, so each catch's weight or length is truncated before
					// it is added. For example, 2.9 adds only 2.
					repeatMission.questCount[j] += (int)_fishWeight;
					if (!(repeatMission.questCount[j] >= tblQuest.fishSumWeight)){
						continue;
					}
					
					repeatMission.questCount[j] = (int)tblQuest.fishSumWeight;
					repeatMission.isQuestReward[j] = true;

				} else if (type == EVVONEX.BF_Enum.eQuestType.FishSumLength) {
					repeatMission.questCount[j] += (int)_fishLength;
					if (repeatMission.questCount[j] < tblQuest.fishSumLength){
						continue;
					}
					
					repeatMission.questCount[j] = (int)tblQuest.fishSumLength;
					repeatMission.isQuestReward[j] = true;
				}
			}
		}

		/// <summary>
		/// 반복 미션 카운트 리턴Check:수시로 하지말자
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <returns></returns>
		public int GetRepeatMissionCount(int stageIndex){
			return stageInfoList.ContainsKey(stageIndex) ? stageInfoList[stageIndex].repeatQuestData.questCount[0] : 0;
		}
		
		/// <summary>
		/// 반복 미션 카운트 체크
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="fishId"></param>
		/// <param name="fishWeight"></param>
		/// <param name="fishLength"></param>
		/// <returns></returns>
		public bool GetRepeatMissionCheck(int stageIndex, int fishId, float fishWeight, float fishLength){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return false;
			}
			
			QuestInfo repeatMission = stageInfoList[stageIndex].repeatQuestData;
			
			EVVONEX.BF_Enum.eQuestType type = GetScenarioMissionTypeCheck( repeatMission.questIndex );
			
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( repeatMission.questIndex );

			if (tblQuest.fishIdList[0] == 0){
				return false;
			}
			
			int fishIdListLen = tblQuest.fishIdList.Length;
			for (int j = 0; j < fishIdListLen; j++) {
				if (repeatMission.isQuestReward[j]){
					continue;
				}

				if (tblQuest.fishIdList[j] != fishId && tblQuest.fishIdList[j] != -1){
					continue;
				}

				switch (type) {
					case EVVONEX.BF_Enum.eQuestType.FishCount :
						return true;
					
					case EVVONEX.BF_Enum.eQuestType.FishLength :
						Debug.Log(tblQuest.fishLength);
						if (tblQuest.fishLength <= fishLength) {
							return true;
						}
						break;
					
					case EVVONEX.BF_Enum.eQuestType.FishWeight :
						if (tblQuest.fishWeight <= fishWeight){
							return true;
						}
						break;
					
					case EVVONEX.BF_Enum.eQuestType.FishSumWeight:
						return true;
					
					case EVVONEX.BF_Enum.eQuestType.FishSumLength:
						return true;

				}
			}
			
			return false;
		}
		
		/// <summary>
		/// 반복 미션 보상 상태 리턴Check
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <returns></returns>
		public bool GetRepeatMissionReward(int stageIndex){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return false;
			}

			QuestInfo repeatMission = stageInfoList[stageIndex].repeatQuestData;
			return repeatMission.isQuestReward[0];
		}
		
		/*------------------------------------ScenarioMission------------------------------------*/

		/// <summary>
		/// 시나리오 미션 인덱스 리턴Check:이것도 한번만 쓰고 나머지는 미션으로 판단해보장
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="missionNumber"></param>
		/// <returns></returns>
		public int GetScenarioMission(int stageIndex, int missionNumber){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return 0;
			}
			
			QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[missionNumber];
			return scenarioMission.questIndex;
		}

		/// <summary>
		/// 시나리오 미션 사냥 증가 카운트 리턴Check,UI만 이걸로하고 수시로는 얘네 체크함수 쓰자
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="missionNumber"></param>
		/// <returns></returns>
		public int GetScenarioMissionCount(int stageIndex, int missionNumber){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return 0;
			}

			QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[missionNumber];
			// The total across all slots is shown as one value, which mixes counts with sums when
			// a quest has several slots.
			return scenarioMission.questCount.Sum();
		}
		
		/// <summary>
		/// 시나리오 미션 보상 상태 리턴Check
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="missionNumber"></param>
		/// <returns></returns>
		public bool GetScenarioMissionStatus(int stageIndex, int missionNumber){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return false;
			}

			QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[missionNumber];

			int rewardCheck = scenarioMission.isQuestReward.Count( reward => reward );
			
			// True only when every slot is earned. An empty reward list also counts as done.
			return rewardCheck == scenarioMission.isQuestReward.Count;
		}

		/// <summary>
		/// 시나리오 미션 보상 상태를 false로 바꾸기:보상까지하고나서 이거 해주기
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="missionNumber"></param>
		public void SetScenarioMissionStatus(int stageIndex, int missionNumber){
			QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[missionNumber];
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest(scenarioMission.questIndex);
			
			// Splits questIndex into its tens base and last digit: 1232 * 0.1 = 123.2, truncated
			// to 123, times 10 gives 1230, so the difference is 2. The cast binds to value before
			// the multiply, which is what makes this a floor to the nearest ten.
			float value	= scenarioMission.questIndex * 0.1f;
			int finalMissionNumber = (int)value * 10;
			
			// A last digit of 2 marks the last mission in this scenario chain. It is marked
			// complete and its slot in finalQuestStart is set instead of advancing to the next
			// quest index.
			if ( scenarioMission.questIndex - finalMissionNumber == 2 ){
				scenarioMission.questIndex = finalMissionNumber + 2;
				
				stageInfoList[stageIndex].finalQuestStart[missionNumber] = true;
				scenarioMission.isQuestRewardComplete = true;
				
				var finalQuestStart = stageInfoList[stageIndex].finalQuestStart;
				var startCount = finalQuestStart.Count( x => x );
				
				// The final mission starts only once every scenario slot has reached its last
				// step, so every entry in finalQuestStart must be true. An empty finalQuestStart
				// also passes this test, since zero true entries equals a count of zero.
				if (startCount == finalQuestStart.Count){
					SetFinalMission(stageIndex);
				}
			}else{
				// The early lookup of scenarioQuestData has already thrown for a missing stage, so
				// this key check changes nothing for a stage that is absent.
				if (stageInfoList.ContainsKey(stageIndex)){
					for (int i = 0; i < scenarioMission.isQuestReward.Count; i++){
						scenarioMission.isQuestReward[i] = false;
					}
				}

				// Advances to the next quest in the chain and resizes the progress lists to the
				// length of fishCountsList. That length is looked up after the increment, so it
				// describes the new quest.
				scenarioMission.questIndex++;
				scenarioMission.questCount.Clear();
				scenarioMission.isQuestReward.Clear();
				
				Debug.Log(string.Format("{0} / {1}", finalMissionNumber, scenarioMission.questIndex)); 

				var nextTblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest(scenarioMission.questIndex);
				for (int i = 0; i < nextTblQuest.fishCountsList.Length; i++){
					scenarioMission.questCount.Add(0);
					scenarioMission.isQuestReward.Add(false);
				}
			}
		}
		
		/// <summary>
		/// 시나리오 미션 보상 상태 리턴Check
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="missionNumber"></param>
		/// <returns></returns>
		public bool GetScenarioMissionComplete(int stageIndex, int missionNumber){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return false;
			}

			QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[missionNumber];
			return scenarioMission.isQuestRewardComplete;
		}

		/// <summary>
		/// 시나리오 미션 카운트 증가:Fish잡을 때 Add하게
		/// </summary>
		/// <param name="_stageIndex"></param>
		/// <param name="_missionNumber"></param>
		/// <param name="_fishId"></param>
		/// <param name="_fishWeight"></param>
		/// <param name="_fishLength"></param>
		public void AddScenarioMissionFishCount(int _stageIndex, int _missionNumber, int _fishId, float _fishWeight, float _fishLength){
			if (!stageInfoList.ContainsKey(_stageIndex)){
				return;
			}

			QuestInfo scenarioMission = stageInfoList[_stageIndex].scenarioQuestData[_missionNumber];
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest(scenarioMission.questIndex);
			
			if (tblQuest.fishIdList[0] == 0){
				return;
			}
			
			for (int i = 0; i < tblQuest.fishIdList.Length; i++){
				var eQuestType = GetScenarioMissionTypeCheck(scenarioMission.questIndex);

				// When the table lists more fish ids than there are progress entries, the extra
				// ids all share slot 0.
				int j = i < scenarioMission.questCount.Count ? i : 0;
				
				if (scenarioMission.isQuestReward[j]){
					continue;
				}

				// This test matches the caught fish against the whole id list, not against entry
				// i, so any listed id counts on whichever slot is reached first. Each branch
				// breaks after one slot.
				if (!tblQuest.fishIdList.Any(x => x == _fishId || x == -1)){
					continue;
				}

				if (eQuestType == EVVONEX.BF_Enum.eQuestType.FishCount){
					scenarioMission.questCount[j]++;

					if (scenarioMission.questCount[j] >= tblQuest.fishCountsList[j]){
						scenarioMission.questCount[j] = tblQuest.fishCountsList[j];
						scenarioMission.isQuestReward[j] = true;
					}
					break;
				}else if (eQuestType == EVVONEX.BF_Enum.eQuestType.FishLength){
					if (tblQuest.fishLength <= _fishLength){
						scenarioMission.questCount[j]++;

						if (scenarioMission.questCount[j] >= tblQuest.fishCountsList[j]){
							scenarioMission.questCount[j] = tblQuest.fishCountsList[j];
							scenarioMission.isQuestReward[j] = true;
						}
					}
					break;
				}else if (eQuestType == EVVONEX.BF_Enum.eQuestType.FishWeight){
					if (tblQuest.fishWeight <= _fishWeight){
						scenarioMission.questCount[j]++;
					
						if (scenarioMission.questCount[j] >= tblQuest.fishCountsList[j]){
							scenarioMission.questCount[j] = tblQuest.fishCountsList[j];
							scenarioMission.isQuestReward[j] = true;
						}
					}
					break;
				}else if (eQuestType == EVVONEX.BF_Enum.eQuestType.FishSumWeight){
					scenarioMission.questCount[j] += (int)_fishWeight;
					if (scenarioMission.questCount[j] >= tblQuest.fishSumWeight){
						scenarioMission.questCount[j] = (int)tblQuest.fishSumWeight;
						scenarioMission.isQuestReward[j] = true;
					}
					break;
				}else if (eQuestType == EVVONEX.BF_Enum.eQuestType.FishSumLength){
					scenarioMission.questCount[j] += (int)_fishLength;
					if (scenarioMission.questCount[j] >= tblQuest.fishSumLength){
						scenarioMission.questCount[j] = (int)tblQuest.fishSumLength;
						scenarioMission.isQuestReward[j] = true;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// 시나리오 미션 카운트 체크
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="missionNumber"></param>
		/// <param name="fishId"></param>
		/// <param name="fishWeight"></param>
		/// <param name="fishLength"></param>
		/// <returns></returns>
		public bool GetScenarioMissionFishCheck(int stageIndex, int missionNumber, int fishId, float fishWeight, float fishLength){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return false;
			}

			QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[missionNumber];
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( scenarioMission.questIndex );
			var eQuestType = GetScenarioMissionTypeCheck( scenarioMission.questIndex );

			for (int i = 0; i < tblQuest.fishIdList.Length; i++){
				int j = i < scenarioMission.questCount.Count ? i : 0;
				
				if (tblQuest.fishIdList[i] == fishId || tblQuest.fishIdList[i] == -1){
					if (scenarioMission.isQuestReward[j]){
						continue;
					}
					
					switch (eQuestType){
						case EVVONEX.BF_Enum.eQuestType.FishCount:
							return true;
						
						case EVVONEX.BF_Enum.eQuestType.FishLength:
							if (tblQuest.fishLength <= fishLength){
								return true;
							}
						break;
					
						case EVVONEX.BF_Enum.eQuestType.FishWeight:
							if (tblQuest.fishWeight <= fishWeight){
								return true;
							}
						break;
					
						case EVVONEX.BF_Enum.eQuestType.FishSumWeight:
							return true;
						
						case EVVONEX.BF_Enum.eQuestType.FishSumLength:
							return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// 시나리오 미션 카운트 증가:Item,즉 buyShop,consumeShop 성공할 때 Add하게
		/// </summary>
		public void AddScenarioMissionItemCount(int stageIndex, int missionNumber, int itemId, EVVONEX.BF_Enum.eQuestType type){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return;
			}

			QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[missionNumber];
			var eQuestType = GetScenarioMissionTypeCheck( scenarioMission.questIndex );
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( scenarioMission.questIndex );
			
			// A count goes up only when both the quest type and the item id match. The counter is
			// capped at itemCount and flags the reward.
			if (eQuestType != type || tblQuest.itemId != itemId){
				return;
			}
			
			scenarioMission.questCount[0]++;

			if (scenarioMission.questCount[0] >= tblQuest.itemCount){
				scenarioMission.questCount[0] = tblQuest.itemCount;
				scenarioMission.isQuestReward[0] = true;
			}
		}
		
		/// <summary>
		/// 시나리오 미션 카운트 체크
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="missionNumber"></param>
		/// <param name="itemId"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public bool GetScenarioMissionItemCheck(int stageIndex, int missionNumber, int itemId, EVVONEX.BF_Enum.eQuestType type){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return false;
			}

			QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[missionNumber];
			var eQuestType = GetScenarioMissionTypeCheck( scenarioMission.questIndex );
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( scenarioMission.questIndex );
			
			return eQuestType == type && tblQuest.itemId == itemId;
		}
		
		/// <summary>
		/// 시나리오 미션 function 증가 
		/// </summary>
		public void AddScenarioMissionFuncCount(int stageIndex, EVVONEX.BF_Enum.eQuestType type){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return;
			}

			// Slots 0 to 2 are always read, so scenarioQuestData must hold at least three entries
			// for any stage in stageInfoList. The same holds for the gold loop below.
			for (int i = 0; i < 3; i++){
				QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[i];
				var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( scenarioMission.questIndex );
				
				// Quest type values are compared with the table's functionType after subtracting
				// 10. This relies on eQuestType numbering each Func value exactly 10 above its
				// functionType, so reordering either list breaks the match.
				var isCheck = tblQuest.functionType == (int)type - 10;
				
				if (!isCheck){
					continue;
				}
				
				scenarioMission.questCount[0]++;

				if (scenarioMission.questCount[0] >= tblQuest.functionCounts){
					scenarioMission.questCount[0] = tblQuest.functionCounts;
					scenarioMission.isQuestReward[0] = true;
				}
			}
		}
		
		/// <summary>
		/// 시나리오 미션 function 체크
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="missionNumber"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		public bool GetScenarioMissionFuncCount(int stageIndex, int missionNumber, EVVONEX.BF_Enum.eQuestType type){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return false;
			}

			QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[missionNumber];
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( scenarioMission.questIndex );
				
			var isCheck = tblQuest.functionType == (int)type - 10;
			
			return isCheck && scenarioMission.isQuestReward[0];
		}
		
		/// <summary>
		/// 시나리오 미션 카운트 증가:게임 끝났을 때 강화에 쓴 비용이나 판매한 비용을 합산
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="_gold"></param>
		public void AddScenarioMissionGoldCount(int stageIndex, int _gold){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return;
			}

			for (int i = 0; i < 3; i++){
				QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[i];
				var eQuestType = GetScenarioMissionTypeCheck( scenarioMission.questIndex );
				var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( scenarioMission.questIndex );
				
				if (eQuestType != EVVONEX.BF_Enum.eQuestType.GainGold){
					continue;
				}
				
				// Gold goes to every GainGold slot among the three, and each is capped at
				// gainGoldCounts.
				scenarioMission.questCount[0] += _gold;

				if (scenarioMission.questCount[0] >= tblQuest.gainGoldCounts){
					scenarioMission.questCount[0] = tblQuest.gainGoldCounts;
					scenarioMission.isQuestReward[0] = true;
				}
			}
		}
		
		/// <summary>
		/// 시나리오 미션 카운트 증가:게임 끝났을 때 강화에 쓴 비용이나 판매한 비용을 합산
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="missionNumber"></param>
		/// <returns></returns>
		public bool GetScenarioMissionGoldCheck(int stageIndex, int missionNumber){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return false;
			}

			QuestInfo scenarioMission = stageInfoList[stageIndex].scenarioQuestData[missionNumber];
			var eQuestType = GetScenarioMissionTypeCheck( scenarioMission.questIndex );
			return eQuestType == EVVONEX.BF_Enum.eQuestType.GainGold && scenarioMission.isQuestReward[0];
		}
		
		/// <summary>
		/// 미션 유형 체크
		/// </summary>
		/// <returns>The scenario mission type check.</returns>
		/// <param name="_questIndex">Quest index.</param>
		private EVVONEX.BF_Enum.eQuestType GetScenarioMissionTypeCheck(int _questIndex){
			// Type is decided in a fixed order: per-fish count first, with length taking priority
			// over weight, then sum weight, sum length, item, gold and function. A table row that
			// sets several fields takes the first of these. A row that sets none, or uses an
			// unknown condition or function code, gives None.
			EVVONEX.BF_Enum.eQuestType result = EVVONEX.BF_Enum.eQuestType.None;
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest(_questIndex);

			//카운트 잡을 머머머들
			if (tblQuest.fishCountsList[0] > 0){
				if (tblQuest.fishLength > 0){
					result = EVVONEX.BF_Enum.eQuestType.FishLength;
				}else if (tblQuest.fishWeight > 0){
					result = EVVONEX.BF_Enum.eQuestType.FishWeight;
				}else{
					result = EVVONEX.BF_Enum.eQuestType.FishCount;
				}
			}else if (tblQuest.fishSumWeight > 0){
				result = EVVONEX.BF_Enum.eQuestType.FishSumWeight;
			}else if (tblQuest.fishSumLength > 0){
				result = EVVONEX.BF_Enum.eQuestType.FishSumLength;
			}else if (tblQuest.itemCount > 0){
				if (tblQuest.itemConditionType == 1){
					result = EVVONEX.BF_Enum.eQuestType.ItemBuy;
				}else if (tblQuest.itemConditionType == 2){
					result = EVVONEX.BF_Enum.eQuestType.ItemConsume;
				}
			}else if (tblQuest.gainGoldCounts > 0){
				result = EVVONEX.BF_Enum.eQuestType.GainGold;
			}else if (tblQuest.functionCounts > 0){
				if (tblQuest.functionType == 1){
					result = EVVONEX.BF_Enum.eQuestType.FuncArrowEvent;
				}else if (tblQuest.functionType == 2){
					result = EVVONEX.BF_Enum.eQuestType.FuncLureGood;
				}else if (tblQuest.functionType == 3){
					result = EVVONEX.BF_Enum.eQuestType.FuncLurePerfect;
				}else if (tblQuest.functionType == 4){
					result = EVVONEX.BF_Enum.eQuestType.FuncBigChance;
				}else if (tblQuest.functionType == 5){
					result = EVVONEX.BF_Enum.eQuestType.FuncReel5;
				}else if (tblQuest.functionType == 6){
					result = EVVONEX.BF_Enum.eQuestType.FuncReel8;
				}else if (tblQuest.functionType == 7){
					result = EVVONEX.BF_Enum.eQuestType.FuncReel9;
				}else if (tblQuest.functionType == 8){
					result = EVVONEX.BF_Enum.eQuestType.FuncReel11;
				}else if (tblQuest.functionType == 9){
					result = EVVONEX.BF_Enum.eQuestType.FuncReel12;
				}else if (tblQuest.functionType == 10){
					result = EVVONEX.BF_Enum.eQuestType.FuncReel13;
				}else if (tblQuest.functionType == 11){
					result = EVVONEX.BF_Enum.eQuestType.FuncRelease;
				}else if (tblQuest.functionType == 12){
					result = EVVONEX.BF_Enum.eQuestType.FuncSell;
				}else if (tblQuest.functionType == 13){
					result = EVVONEX.BF_Enum.eQuestType.FuncContain;
				}else if (tblQuest.functionType == 14){
					result = EVVONEX.BF_Enum.eQuestType.FuncContinue;
				}else if (tblQuest.functionType == 15){
					result = EVVONEX.BF_Enum.eQuestType.FuncRetry;
				}else if (tblQuest.functionType == 16){
					result = EVVONEX.BF_Enum.eQuestType.FuncSpecial;
				}else if (tblQuest.functionType == 17){
					result = EVVONEX.BF_Enum.eQuestType.FuncLucky;
				}
			}
			return result;
		}
		
		/*------------------------------------FinalMission------------------------------------*/
		
		/// <summary>
		/// 최종 미션 상태 Check:시작됐나 테스트 GetFinalMissionCheck 이거안에 넣음
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <returns></returns>
		public bool GetFinalMission(int stageIndex){
			return stageInfoList.ContainsKey(stageIndex) && stageInfoList[stageIndex].finalQuestData.isQuestStart;
		}
		
		/// <summary>
		/// 최종 미션 스타트에 true 셋팅
		/// </summary>
		/// <param name="stageIndex"></param>
		private void SetFinalMission(int stageIndex){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return;
			}

			QuestInfo finalMission = stageInfoList[stageIndex].finalQuestData;
			
			finalMission.isQuestStart = true;
		}
		
		/// <summary>
		/// 최종 미션 카운트 증가:피쉬 잡을 때 Add하게
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="fishId"></param>
		public void AddFinalMissionCount(int stageIndex, int fishId){
			if ( !stageInfoList.ContainsKey(stageIndex) ){
				return;
			}

			QuestInfo finalMission = stageInfoList[stageIndex].finalQuestData;

			if (!finalMission.isQuestStart || finalMission.isQuestRewardComplete){
				return;
			}
			
			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest(finalMission.questIndex);

			// -1 in the id list stands for any fish. After the reward is collected, no further
			// counts are taken.
			if ( !tblQuest.fishIdList.Any( questFishId => questFishId == -1 || questFishId == fishId ) ){
				return;
			}

			finalMission.questCount[0]++;

			if (finalMission.questCount[0] < tblQuest.fishCountsList[0]){
				return;
			}
			
			finalMission.questCount[0] = tblQuest.fishCountsList[0];
			finalMission.isQuestReward[0] = true;
		}
		
		/// <summary>
		/// 최종 미션 카운트 리턴Check:이것도 UI셋팅할 때만 쓰고 수시로 하지는 말자
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <returns></returns>
		public int GetFinalMissionCount(int stageIndex){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return 0;
			}

			QuestInfo finalMission = stageInfoList[stageIndex].finalQuestData;

			return finalMission.questCount[0];
		}
		
		/// <summary>
		/// 최종 미션 카운트 체크
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <param name="fishId"></param>
		/// <returns></returns>
		public bool GetFinalMissionCheck(int stageIndex, int fishId){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return false;
			}
			
			QuestInfo finalMission = stageInfoList[stageIndex].finalQuestData;
			
			if (!finalMission.isQuestStart || finalMission.isQuestRewardComplete){
				return false;
			}

			var tblQuest = BF_Singleton<EVVONEX.BF_Table>.Instance.GetTblQuest( finalMission.questIndex );
			return tblQuest.fishIdList.Any(questFishId => questFishId == -1 || questFishId == fishId);
		}
		
		/// <summary>
		/// 최종 미션 보상 상태 리턴Check:True일 때 보상으로 해야됨
		/// </summary>
		/// <param name="stageIndex"></param>
		/// <returns></returns>
		public bool GetFinalMissionStatus(int stageIndex){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return false;
			}

			QuestInfo finalMission = stageInfoList[stageIndex].finalQuestData;
			return finalMission.isQuestReward[0];
		}

		/// <summary>
		/// 최종 미션 보상 상태를 false로 바꾸기:이거 해주고 다음 지역 스타트를 true
		/// </summary>
		/// <param name="stageIndex"></param>
		public void SetFinalMissionStatus(int stageIndex){
			if (!stageInfoList.ContainsKey(stageIndex)){
				return;
			}

			QuestInfo finalMission = stageInfoList[stageIndex].finalQuestData;
			
			// Clearing the pending flag while setting complete stops the reward from being shown
			// or given twice.
			finalMission.isQuestReward[0] = false;
			finalMission.isQuestRewardComplete = true;
		}
		
		/// <summary>
		/// worldmap ID를 index로 변환
		/// </summary>
		/// <param name="stageId"></param>
		/// <returns></returns>
		private static int ConvertIdToIndex(int stageId)	{
			// Maps a world map id to a zero-based index by its ten-thousands digit, e.g. 10000 ->
			// 0, 12345 -> 0, 20000 -> 1, 40000 -> 3. The float multiply is truncated by the int
			// cast, so any id below 10000 gives -1 and every indexer using it will throw.
			float value = stageId * 0.0001f;
			return (int)value - 1;
		}
	}
	
}
