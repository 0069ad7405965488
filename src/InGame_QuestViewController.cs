/*
 * Drives the in-game quest panel for the current map: each Show fetches the quest and player view
 * models, then fills the repeat mission row (title, progress, gold or diamond reward, a pooled
 * fish preview) and the three scenario rows plus the final mission. For each row it turns on one
 * status object (progress, complete, reward or lock). Listeners wired in Start open the detail
 * controller for a scenario or the final mission, claim the repeat reward through a popup, or
 * close the panel. The pooled fish preview is the shared state: SetRepeatMissionInfo despawns any
 * previous one before spawning, and Hide, OpenDetail and ButtonOk despawn it. CloseDetail refills
 * both sections once the detail view closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using SYSAFEN;
using UnityEngine;
using UnityEngine.UI;

public class InGame_QuestViewController : ViewController
{
    #region Serialize Instant Fields
    /// <summary>
    /// Detail sub-view: hidden on every Show, filled by one of its Open...Detail calls and then
    /// shown through OpenDetail.
    /// </summary>
    [SerializeField] private InGame_QuestDetailInfoController questDetailInfo;
    
    /// <summary>
    /// 반복 퀘스트 타이틀 문구
    /// </summary>
    [SerializeField] private Text questRepeatTitleText;

    /// <summary>
    /// 반복 퀘스트 진행 정도 (ex 0/10)
    /// </summary>
    [SerializeField] private Text questRepeatCountText;

    /// <summary>
    /// 반복 퀘스트 보상 갯수
    /// </summary>
    [SerializeField] private Text questRepeatRewardText;

    /// <summary>
    /// 반복 퀘스트 보상 골드 이미지
    /// </summary>
    [SerializeField] private GameObject questRepeatGold;

    /// <summary>
    /// 반복 퀘스트 보상 다이아 이미지
    /// </summary>
    [SerializeField] private GameObject questRepeatDiamond;
    
    /// <summary>
    /// Parent transform under which the pooled fish model for the repeat quest preview is spawned.
    /// </summary>
    [SerializeField] private GameObject questRepeatFishObject;

    
    /// <summary>
    /// 반복 퀘스트 보상 버튼
    /// </summary>
    [SerializeField] private Button questButtonRepeatReward;

    /// <summary>
    /// Indexed by scenario slot: Start reads entries 0, 1 and 2, and SetScenarioMissionInfo loops
    /// over this list's Count while indexing condition with the same i, so condition needs at least
    /// as many entries.
    /// </summary>
    [SerializeField]
    private List<ScenarioButton> questScenario; // 1,2,3

    // 조건이 2개 있다 하나는 완료조건, 하나는 보상받는 조건
    [SerializeField]
    private List<ScenarioCondition> condition; // 1,2,3

    // 완료조건이랑 보상받는 조건이랑 분리
    [SerializeField]
    private FinalMissionCondition finalCondition;
    
    /// <summary>
    /// Shows the localized final quest title once the final mission has started, otherwise the
    /// generic stage text for the final mission.
    /// </summary>
    [SerializeField]
    private Text questFinalTitleText;

    /// <summary>
    /// 최종 퀘스트 잠금 상태에 표시되는 오브젝트
    /// </summary>
    [SerializeField]
    private GameObject questFinalLock;

    /// <summary>
    /// Opens the final mission detail; the OK button below closes the panel and is also the
    /// registered back-key handler.
    /// </summary>
    [SerializeField] private Button questButtonFinal;
    [SerializeField] private Button questButtonOk;
    #endregion
    
    
    
    #region Personal Field

    // 시나리오 퀘스트 1,2,3 초기 색 설정
    private Color questScenarioMissionColor1 = new Color(25 / 255f, 136 / 255f, 149 / 255f);
    private Color questScenarioMissionColor2 = new Color(25 / 255f, 149 / 255f, 60 / 255f);
    private Color questScenarioMissionColor3 = new Color(177 / 255f, 136 / 255f, 36 / 255f);


    /// <summary>
    /// 현재 상태를 임시 저장하는 데이터
    /// </summary>
    private int prevUserLevel = 0;
    
    #endregion
    
    
    
    
    /// <summary>
    /// Listeners are added once here; the three scenario handlers map to slots 0, 1 and 2.
    /// </summary>
    void Start()
    {
        questButtonRepeatReward.onClick.AddListener(ButtonRepeatReward);
        
        questScenario[0].ScenarioBtn.onClick.AddListener(ButtonScenarioMission1);
        questScenario[1].ScenarioBtn.onClick.AddListener(ButtonScenarioMission2);
        questScenario[2].ScenarioBtn.onClick.AddListener(ButtonScenarioMission3);
        
        questButtonFinal.onClick.AddListener(ButtonFinalMission);
        
        questButtonOk.onClick.AddListener(ButtonOk);
    }

    #region Controller Impl

    public override void Show()
    {
        // The view models are assigned only here, and every handler and refresh method reads them,
        // so the panel must be shown before any of its buttons are used.
        _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
        _playerVm = _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
        
        // 퀘스트 패널의 정확한 위치를 잡기 위한 코드
        transform.rectTransform().sizeDelta = Vector2.zero;
        transform.transform.localPosition = Vector3.zero;

        
        // Hiding the detail first makes the panel always open on the summary view.
        questDetailInfo.Hide();
        
        base.Show();
        // Both sections are refilled on every Show, so the panel reflects progress made since it
        // was last open.
        SetRepeatMissionInfo();
        SetScenarioMissionInfo();
        
        // 백키 기능
        BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonOk);
    }
    /// <summary>
    /// The fish preview goes back to the pool before the back-key handler is removed, so no spawned
    /// model outlives the panel.
    /// </summary>
    public override void Hide()
    {
        if (_fishSpawndata != null)
        {
            BF_PoolManager.Instance.DespawnFish(_fishSpawndata);
            _fishSpawndata = null;
        }

        // 백키 기능
        BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonOk);
        base.Hide();
    }
    #endregion
    
    #region Personal Impl

    private QuestViewModel _questVm;
    private PlayerViewModel _playerVm;
    private Transform _fishSpawndata = null;
    
    // 반복 퀘스트 정보 값 세팅
    private void SetRepeatMissionInfo()
    {
        // Repeat quest record for the current map; element 0 of its fishIdList decides the preview
        // fish below.
        tbl_quest questRecord = _questVm.GetQuestRecordStage(BB_GlobalData.curMapId, StageQuestType.Repeat); 
        
        Debug.LogFormat("[Quest] 반복퀘 : {0}", string.Join(", ", questRecord.fishIdList.Select(x => x.ToString()).ToArray()));

        // 타이틀 표시 텍스트
        questRepeatTitleText.text =QuestViewModel.GetQuestLocalization(questRecord);
        // "잡은 마리수/ 잡아야될 마리수" 표시
        questRepeatCountText.text = GetMissionTargetCount(questRecord);  	
        
        // 반복 퀘스트 보상 밎 다이아 고를수 있는 수량
        questRepeatGold.SetActive(false);
        // Both reward icons are cleared first so that exactly one is left on after the branch.
        questRepeatDiamond.SetActive(false);

        // 보상타입을 골드로 했냐 다이아로 했냐에 따라서 뭘 표시하지 결정
        if (questRecord.rewardGold != 0)
        {
            // A nonzero rewardGold wins; otherwise the diamond icon shows even if rewardDiamond is
            // 0. Example: rewardGold 0, rewardDiamond 5 gives the diamond icon with "5".
            questRepeatGold.SetActive(true);
            questRepeatRewardText.text = questRecord.rewardGold.ToString();
        }
        else
        {
            questRepeatDiamond.SetActive(true);
            questRepeatRewardText.text = questRecord.rewardDiamond.ToString();
        }

        // 보상 가능할 때만 보상버튼 활성화
        questButtonRepeatReward.gameObject.SetActive(_questVm.IsRewardableStage(BB_GlobalData.curMapId, StageQuestType.Repeat));
        
        // Clearing the old preview first keeps repeated refreshes (from CloseDetail or the reward
        // callback) from leaving extra spawned fish behind; after this block the null check below
        // always passes.
        if (_fishSpawndata != null)
        {
            BF_PoolManager.Instance.DespawnFish(_fishSpawndata);
            _fishSpawndata = null;
        }

        if (_fishSpawndata == null)
        {
            // An id of -1 borrows fish info 1 for the model; the same -1 is checked again below to
            // tint it black instead of white.
            int fishIndex = questRecord.fishIdList[0];
            if (fishIndex == -1)
                fishIndex = 1;

            tbl_fishInfo fishInfo = BF_Table.Instance.GetTblFishInfo(fishIndex);

            _fishSpawndata = BF_PoolManager.Instance.SpawnFish(fishInfo.poolIndex, questRepeatFishObject.transform);
            // The SchoolChild component is switched off, the model is turned -90 degrees about the
            // up axis and scaled by the table's scaleQuestUI for display in the panel.
            _fishSpawndata.GetComponent<SchoolChild>().enabled = false;
            _fishSpawndata.Rotate(Vector3.up, -90);
            _fishSpawndata.localScale = Vector3.one * fishInfo.scaleQuestUI;
            FishController fishController = _fishSpawndata.GetComponent<FishController>();
            fishController.PlayAnimation(FishAnim.Swim);
            Renderer fishRenderer = _fishSpawndata.GetComponentInChildren<Renderer>();
            
            if (questRecord.fishIdList[0] != -1)
            {
                // Renderer.material gives this renderer its own material instance, so the tint
                // affects only the preview.
                fishRenderer.material.SetColor("_Color", Color.white);
            }
            else
            {
                fishRenderer.material.SetColor("_Color", Color.black);
            }
        }
    }
    
    // 물고기 잡은 수 리턴
    private string GetMissionTargetCount(tbl_quest questRecord)
    {
        // Progress count from the view model; GetProgressText formats it against the record's
        // target, such as "0/10".
        int count = _questVm.GetProgressStage(BB_GlobalData.curMapId, StageQuestType.Repeat);  // 내가 얼마만큼 성취했냐의 수치
        string str = QuestViewModel.GetProgressText(questRecord, count);	// tbl_quest에서 퀘스트 잡아야 할 수 리턴
        return str;
    }

    /// <summary>
    /// 시나리오 퀘스트 1,2,3의 값을 세팅
    /// </summary>
    public void SetScenarioMissionInfo()
    {
        Color minColor = new Color(0 / 255f, 234 / 255f, 255 / 255f, 1);
        Color maxColor = Color.gray;
        
        // Each slot has its four status objects cleared and then at most one turned on; the final
        // mission objects are also cleared here, before the block after the loop picks one.
        for (var i = 0; i < questScenario.Count; i++)
        {
            // 퀘스트 초기화
            condition[i].ScenarioCondition_Complete.SetActive(false);
            condition[i].ScenarioCondition_Lock.SetActive(false);
            condition[i].ScenarioCondition_Progress.SetActive(false);
            condition[i].ScenarioCondition_Reward.SetActive(false);
            
            finalCondition.FinalMissionCondition_Complete.SetActive(false);
            finalCondition.FinalMissionCondition_Lock.SetActive(false);
            finalCondition.FinalMissionCondition_Progress.SetActive(false);
            finalCondition.FinalMissionCondition_Reward.SetActive(false);

            // The slot's current quest index comes from the view model and is used both for the
            // table record and for the title localization key.
            int questIndex = _questVm.GetQuestIndexStage(BB_GlobalData.curMapId, StageQuestType.Scenario, i);
            var data = BF_Table.Instance.GetTblQuest(questIndex);
            
            Debug.LogFormat("[Quest] 시나리오퀘 {0} : {1}", i, string.Join(", ", data.fishIdList.Select(x => x.ToString()).ToArray()));

            // Position of the quest within its slot. Example: curMapId 100, i 0, questIndex 111
            // gives 111 - (100 + 10) + 1 = 2, shown as "1-2".
            int questNumber = (questIndex - ((BB_GlobalData.curMapId + (i + 1) * 10)) + 1);

            // 시나리오 판넬을 열었을때 최대 제한범위 (1-10, 2-10, 3-10) 보다 크게 제한하는 계산값
            questScenario[i].ScenarioNumberText.text = string.Format("{0}-{1}", i + 1, questNumber);

            // 스테이터스별 초기 색상 변경
            if (questNumber == 1)
            {
                // Only numbers 1, 2 and 3 get a background color; any other number keeps the color
                // the Image already has.
                questScenario[i].ScenarioNumberBg.color = questScenarioMissionColor1;
            }
            else if (questNumber == 2)
            {
                questScenario[i].ScenarioNumberBg.color = questScenarioMissionColor2;
            }
            else if (questNumber == 3)
            {
                questScenario[i].ScenarioNumberBg.color = questScenarioMissionColor3;
            }

            // 퀘스트가 어떤 플레이를 해야하는지 시나리오 퀘스트1/2/3 마다 표시해줄 조건이 다름
            // ex : 상어 낚기, 고래 길이 3미터 이상인 물고기 잡기, 참치 무게 50kg 이상인 물고기 잡기 ...
            questScenario[i].ScenarioTitleText.text =
                BF_Localization.Instance.GetTextTblQuest($"tbl_quest_title_{questIndex}");

            // 시나리오 퀘스트 1/2/3  각각의 퀘스트 현재 모습이 나옴  (ex. 0/40)
            int count = _questVm.GetProgressStage(BB_GlobalData.curMapId, StageQuestType.Scenario, i);
            questScenario[i].ScenarioProgressText.text = QuestViewModel.GetProgressText(data, count);

            // Status choice: target reached and rewardable gives Reward, or Complete if already
            // received; target reached but not rewardable gives Complete; below target gives
            // Progress. Example: target 40, count 40, rewardable, not received gives Reward.
            if (GetScenarioMissionTargetCount(data) <= count)
            {
                if (_questVm.IsRewardableStage(BB_GlobalData.curMapId, StageQuestType.Scenario, i))
                {
                    if (_questVm.IsCompletedReceiveScenarioReward(BB_GlobalData.curMapId, i))
                    {
                        condition[i].ScenarioCondition_Complete.SetActive(true);
                    }
                    else
                    {
                        condition[i].ScenarioCondition_Reward.SetActive(true);
                    }
                }
                else
                {
                    condition[i].ScenarioCondition_Complete.SetActive(true);
                }
            }
            else
            {
                condition[i].ScenarioCondition_Progress.SetActive(true);
            }
        }
        
        // 만약 퀘스트 처음 시나리오 미션을 시작하면 final 미션 활성화하기
        if (_questVm.IsStartedFinal(BB_GlobalData.curMapId))
        {
            // The final quest record is looked up with curMapId itself as the quest index.
            var data = BF_Table.Instance.GetTblQuest(BB_GlobalData.curMapId);
            
            int progress = _questVm.GetProgressStage(BB_GlobalData.curMapId, StageQuestType.Final);
            // Progress must equal fishCount exactly for the reward or complete state; any other
            // value shows Progress.
            if(progress == data.fishCount)
            {
                if (_questVm.IsRewardableStage(BB_GlobalData.curMapId, StageQuestType.Final))
                {
                    finalCondition.FinalMissionCondition_Reward.SetActive(true);
                }
                else
                {
                    finalCondition.FinalMissionCondition_Complete.SetActive(true);
                }
            }
            else
            {
                finalCondition.FinalMissionCondition_Progress.SetActive(true);
            }
            
            // final 미션을 진짜 체크해보니 도전상태로 하기
            questFinalLock.SetActive(false);

            questFinalTitleText.text = QuestViewModel.GetQuestLocalization(data);
        }
        else
        {
            // final 미션 비활성화
            questFinalLock.SetActive(true);
            // Not started: the lock overlay, the lock status object and the generic final mission
            // title are shown.
            questFinalTitleText.text = BF_Localization.Instance.GetTextStage("Stage_FinalMission");
            
            // 시나리오 퀘스트3 코드 시작 안하면 잠금 상태가 되어 보여짐
            finalCondition.FinalMissionCondition_Lock.SetActive(true);
        }
    }

    // 시나리오 퀘스트가 완료됐냐를 체크
    public bool GetScenarioMissionCountCheck(tbl_quest _questData, int _number, bool _first = false, bool _complete = false)
    {
        // 이적 퀘스트가 진행 중인지
        int curQuest = _questVm.GetProgressStage(BB_GlobalData.curMapId, StageQuestType.Scenario, _number);

        // The target is the first positive field in the order fishCount, fishSumWeight,
        // fishSumLength, functionCounts, gainGoldCounts, itemCount; it stays 0 if none is
        // positive.
        int questCount = 0;

        // 임시 처리 (시나리오 퀘스트의 첫번째 충족하지 못한 내용을 전체 충족된 것으로 간주하고 처리)
        int nowQuestIndex = _questVm.GetQuestIndexStage(BB_GlobalData.curMapId, StageQuestType.Scenario, _number);
        // Comparing the given record with the slot's current index: a later record sets _first
        // (which does not feed the result), an earlier one counts as complete whatever the
        // progress.
        if (_questData.index > nowQuestIndex)
        {
            _first = true;
        }
        else if (_questData.index < nowQuestIndex)
        {
            _complete = true;
        }

        if (_questData.fishCount > 0)
            questCount = _questData.fishCount;
        else if (_questData.fishSumWeight > 0)
            questCount = (int) _questData.fishSumWeight;
        else if (_questData.fishSumLength > 0)
            questCount = (int) _questData.fishSumLength;
        else if (_questData.functionCounts > 0)
            questCount = _questData.functionCounts;
        else if (_questData.gainGoldCounts > 0)
            questCount = _questData.gainGoldCounts;
        else if (_questData.itemCount > 0)
            questCount = _questData.itemCount;

        // Progress must equal the target exactly. Example: target 40 and progress 40 gives true,
        // and 39 gives false unless the record is earlier than the slot's current one.
        bool iscomplete = ((curQuest == questCount) || _complete);

        return iscomplete;
    }

    // 시나리오 퀘스트 완료 마리수
    public int GetScenarioMissionTargetCount(tbl_quest _questData)
    {
        // First positive field in the order fishCount, fishSumWeight, fishSumLength, itemCount,
        // gainGoldCounts, functionCounts; float sums are truncated by the cast (12.7 becomes 12).
        // If all are 0 it returns 0, so the caller's check 0 <= count takes the reached-target
        // branch.
        var returnValue = 0;

        if (_questData.fishCount > 0)
            returnValue = _questData.fishCount;
        else if (_questData.fishSumWeight > 0)
            returnValue = (int) _questData.fishSumWeight;
        else if (_questData.fishSumLength > 0)
            returnValue = (int) (_questData.fishSumLength);
        else if (_questData.itemCount > 0)
            returnValue = _questData.itemCount;
        else if (_questData.gainGoldCounts > 0)
            returnValue = _questData.gainGoldCounts;
        else if (_questData.functionCounts > 0)
            returnValue = _questData.functionCounts;

        return returnValue;
    }
    
    
    // 컨트롤러 디테일 열기
    private void OpenDetail()
    {
        // The fish preview is released while the detail view is open; CloseDetail spawns a new one
        // through SetRepeatMissionInfo.
        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
        
        if (_fishSpawndata != null)
        {
            BF_PoolManager.Instance.DespawnFish(_fishSpawndata);
            _fishSpawndata = null;
        }
                
        questDetailInfo.Show();
    }
    /// <summary>
    /// InGame_QuestDetailInfoController의 CloseButton에서 Action으로 들어감
    /// </summary>
    public void CloseDetail()
    {
        // 스테이터스 셋팅
        SetRepeatMissionInfo();
        SetScenarioMissionInfo();
    }

    #endregion

    #region Event Listener

    /// <summary>
    /// 보상 버튼 이벤트
    /// </summary>
    private void ButtonRepeatReward()
    {
        
        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
        // The record is read again at click time, so the reward matches the current repeat quest.
        tbl_quest questRecord = _questVm.GetQuestRecordStage(BB_GlobalData.curMapId, StageQuestType.Repeat);
        
        // 리워드 팝업을 연출하기 위한 골드 or 다이아 값 설정
        RewardItemType rewardItemType = questRecord.rewardGold > 0 ? RewardItemType.Gold : RewardItemType.Nothing;
        // The type is Gold when rewardGold > 0, otherwise Nothing, and the amount follows the same
        // test. Example: rewardGold 0, rewardDiamond 5 gives type Nothing with amount 5, which the
        // callback pays out as diamonds.
        int rewardAmount = questRecord.rewardGold > 0 ? questRecord.rewardGold : questRecord.rewardDiamond;
        List<RewardItemDesc> cacheRewardData = new List<RewardItemDesc>()
        {
            new RewardItemDesc()
            {
                Index = (rewardItemType == RewardItemType.Gold) ? (int)RewardItemType.Gold : (int)RewardItemType.Nothing,
                Amount = rewardAmount,
                Texture = ResourcesHelper.LoadRewardThumbnailTexture(rewardItemType),
                Type = rewardItemType
            }
        };
        
        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Coin");
        BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1,
            $"{BF_Localization.Instance.GetTextCommon("Common_Title_Reward_L")}",
            $"{BF_Localization.Instance.GetTextPopup("Popup_Reward_Info")}",
            cacheRewardData, () =>
            {
                // 아이템 정상 받았을때 처리
                // 포인트 적립
                bool levelUp = _playerVm.AddExp(questRecord.rewardExp);
                // Inside the confirm callback, experience is added first; its level-up result is
                // held until the screen has been refreshed, so the level-up popup opens after the
                // refresh.
                if (rewardItemType == RewardItemType.Gold)
                {
                    _playerVm.AddGold(rewardAmount);
                }
                else
                {
                    _playerVm.AddDiamond(rewardAmount);
                }

                // The interstitial ad is shown only once the player level reaches the configured
                // threshold.
                if (BF_Define.ENABLE_ADMOB_PLAYER_LEVEL <= _playerVm.Level.Value)
                {
                    AdSystem.ShowInterstitial();
                }
                    
                // 반복퀘 표시 처리
                _questVm.SetNextRepeat(BB_GlobalData.curMapId);
                // 퀘스트 아이콘 껏다 키기
                _questVm.TryRemoveScenarioQuestNotificationIcon(BB_GlobalData.curWorldMapIndex, BB_GlobalData.curMapId);

                // 화면 갱신
                SetRepeatMissionInfo();
                ReadyViewController readyControl = FindObjectOfType<ReadyViewController>();
                readyControl.SetRepeatQuestInfo();

                if (levelUp)
                {
                    var gameSceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
                    gameSceneController.PopupLevelUp(null);
                }
                // Local player data is saved last, after currency, experience and quest state have
                // all changed.
                BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
            }, true);
        
        // Adbrix - GAINreward
        PlatformService.Adbrix.AdbrixRetention("GAINreward");
    }

    /// <summary>
    /// 시나리오 퀘스트 3개의 값을 가지고 InGame_QuestDetailInfoController 클래스에 handleMenu 함수로 보내서 어떤 행동을 할지 결정됨
    /// </summary>
    private void ButtonScenarioMission1()
    {
        // The slot record is fetched at click time and handed to the detail controller before it
        // is shown.
        tbl_quest scenarioData = _questVm.GetQuestRecordStage(BB_GlobalData.curMapId, StageQuestType.Scenario, 0);   
        questDetailInfo.OpenScenarioMissionDetail(scenarioData);    
        OpenDetail();   // 컨트롤러 열기
    }

    private void ButtonScenarioMission2()
    {
        tbl_quest scenarioData = _questVm.GetQuestRecordStage(BB_GlobalData.curMapId, StageQuestType.Scenario, 1);   
        questDetailInfo.OpenScenarioMissionDetail(scenarioData);    
        OpenDetail();  
    }

    private void ButtonScenarioMission3()
    {
        tbl_quest scenarioData = _questVm.GetQuestRecordStage(BB_GlobalData.curMapId, StageQuestType.Scenario, 2);   
        questDetailInfo.OpenScenarioMissionDetail(scenarioData);    
        OpenDetail();
    }
    /// <summary>
    /// final 미션 처리시 취해야될 행동
    /// </summary>
    private void ButtonFinalMission()
    {
        // Same flow as the scenario buttons, but the detail controller loads the final mission
        // itself.
        questDetailInfo.OpenFinalMissionDetail();
        OpenDetail();
    }
    
    /// <summary>
    /// 완료버튼을 클릭
    /// </summary>
    private void ButtonOk()
    {
        // The fish is despawned and the detail closed here; Hide then finds no fish and only
        // removes the back-key handler.
        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

        if (_fishSpawndata != null)
        {
            BF_PoolManager.Instance.DespawnFish(_fishSpawndata);
            _fishSpawndata = null;
        }        
        questDetailInfo.Hide();
        Hide();
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// One scenario row's widgets, bound in the inspector; ScenarioBtn gets its listener in Start.
    /// </summary>
    [Serializable]
    private class ScenarioButton
    {
        public Text ScenarioTitleText;
        public Text ScenarioNumberText;
        public Image ScenarioNumberBg;
        public Text ScenarioProgressText;
        public Button ScenarioBtn;
    }

    /// <summary>
    /// The four status objects of one scenario row; SetScenarioMissionInfo clears them all and then
    /// turns on at most one.
    /// </summary>
    [Serializable]
    private class ScenarioCondition
    {
        public GameObject ScenarioCondition_Progress;
        public GameObject ScenarioCondition_Complete;
        public GameObject ScenarioCondition_Lock;
        public GameObject ScenarioCondition_Reward;
    }

    /// <summary>
    /// Status objects for the final mission row, handled like ScenarioCondition by the block after
    /// the scenario loop.
    /// </summary>
    [Serializable]
    private class FinalMissionCondition
    {
        public GameObject FinalMissionCondition_Progress;
        public GameObject FinalMissionCondition_Complete;
        public GameObject FinalMissionCondition_Lock;
        public GameObject FinalMissionCondition_Reward;
    }

    #endregion
}
