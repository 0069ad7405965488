/*
 * Fills a quest detail popup with a title, a description, a progress text, reward slots and a
 * reward button whose state and colours follow the quest's progress and claim state.
 * OpenScenarioMissionDetail and OpenFinalMissionDetail fill the same widgets, and each records
 * which kind of quest is open in _finalMission and missionnumbers. ButtonReward opens a reward
 * popup whose callback, MissionRewardComplete, marks the reward claimed, grants the items, saves,
 * and then closes this popup. The view models set in OnSpawned must be in place before either Open
 * method or the reward callback runs. Hide also tells the quest view to close its detail and
 * removes the back handler that Show registered.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using System.Collections.Generic;
using DG.Tweening;
using SYSAFEN;

public class InGame_QuestDetailInfoController : ViewController
{
    /// <summary>
    /// The widgets of one reward slot: the count text is shown for a normal amount, and the
    /// infinity object is shown for an amount of -1.
    /// </summary>
    [System.Serializable]
    private class RewardItem
    {
        public GameObject itemObject;
        public RawImage itemThumbnail;
        public Text itemCount;
        public GameObject itemCountInifinity;
    }

    [SerializeField] private Text questDetailTitleText;
    [SerializeField] private Text questDetailInfoText;
    [SerializeField] private Text questDetailCountText;
    /// <summary>
    /// Filled by index from the quest's reward list; slots past the list's count stay hidden.
    /// </summary>
    [SerializeField] private List<RewardItem> RewardItemInfo;
    [SerializeField] private Button questDetailButtonOk;
    [SerializeField] private Button questDetailButtonReward;
    [SerializeField] private Image questDetailButtonRewardBg;
    [SerializeField] private Text questDetailButtonRewardTextBg;
    [SerializeField] private GameObject questDetailComplete;

    [SerializeField] private InGame_QuestViewController questVc;

    private QuestViewModel _questVm;
    private PlayerViewModel _playerVm;
    private InventoryViewModel _inventoryVm;

    /// <summary>
    /// The scenario mission number worked out in OpenScenarioMissionDetail; it is used when the
    /// reward is claimed and set back to 0 afterwards.
    /// </summary>
    private int missionnumbers;
    private bool _finalMission;
    /// <summary>
    /// Rewards of the quest opened last; the reward popup, the inventory grant and
    /// ButtonSlidePoupup all read this list.
    /// </summary>
    private List<RewardItemDesc> _rewardItemDescs = new List<RewardItemDesc>();
    void Start()
    {
        questDetailButtonOk.onClick.AddListener(ButtonDetailOk);
        questDetailButtonReward.onClick.AddListener(ButtonReward);
    }

    private void OnSpawned()
    {
        _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
        _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
        _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
    }
    public override void Show()
    {
        base.Show();
        transform.localScale = Vector3.one;
        // Snap to full scale, then tween from 0.8 up to it over 0.15 seconds so the popup pops in.
        transform.DOScale(0.8f, 0.15f).From().SetEase(Ease.OutQuad);

        // The back button acts like OK; Hide removes this registration.
        BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(ButtonDetailOk);
    }

    public override void Hide()
    {
        questVc.CloseDetail();
        BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(ButtonDetailOk);
        base.Hide();
    }

    public void OpenScenarioMissionDetail(tbl_quest questRecord)
    {
        _finalMission = false;
        int questindex = questRecord.index;
        // Hide every slot first, so slots left over from an earlier quest with more rewards do not
        // stay visible.
        foreach (var item in RewardItemInfo)
        {
            item.itemObject.SetActive(false);
        }
        questDetailComplete.SetActive(false);
        string titleString = BF_Singleton<BF_Localization>.Instance.GetTextTblQuest($"tbl_quest_title_{questindex}");

        questDetailTitleText.text = titleString;
        questDetailInfoText.text = QuestViewModel.GetQuestLocalization(questRecord);

        // Takes the last two digits of the index, scales them by a tenth, subtracts one unless the
        // result is zero, and truncates. For example, index 1234 gives 12.34, then 1200, then 34,
        // then 3.4, then 2.4, so the mission number is 2. An index ending in 00 stays 0.
        float numbers = questindex * 0.01f;
        float hundreds = (int)numbers * 100;
        float realnumber = questindex - hundreds;
        realnumber *= 0.1f;
        if (realnumber != 0)
            realnumber--;
        missionnumbers = (int)realnumber;

        // The same truncated mission number is passed here and to every quest view-model call
        // below.
        int progressStage = _questVm.GetProgressStage(BB_GlobalData.curMapId, StageQuestType.Scenario, (int)realnumber);
        questDetailCountText.text = QuestViewModel.GetProgressText(questRecord, progressStage);
        // 보상 아이템 목록을 가져온다.
        _rewardItemDescs = QuestViewModel.GetQuestRewardItems(questRecord);

        for (var i = 0; i < _rewardItemDescs.Count; i++)
        {
            var rewardItem = _rewardItemDescs[i];
            RewardItemInfo[i].itemObject.SetActive(true);
            RewardItemInfo[i].itemThumbnail.texture = rewardItem.Texture;
            var itemCountText = RewardItemInfo[i].itemCount;
            var itemCountInf = RewardItemInfo[i].itemCountInifinity;
            // An amount of -1 shows the infinity marker instead of a count; any other amount is
            // shown as, for example, "x5" for 5.
            if (rewardItem.Amount == -1)
            {
                itemCountText.gameObject.SetActive(false);
                itemCountInf.gameObject.SetActive(true);
            }
            else
            {
                itemCountInf.gameObject.SetActive(false);
                itemCountText.gameObject.SetActive(true);
                itemCountText.text = string.Format("x{0}", rewardItem.Amount);
            }
        }
        // If the mission count is not met, the button is disabled and grey with no complete mark.
        // If it is met but the stage is not rewardable, or the reward was already received, the
        // button is disabled and grey with the complete mark. Only a rewardable stage that has not
        // been received gets the enabled blue button.
        if (questVc.GetScenarioMissionCountCheck(questRecord, (int)realnumber, false, false))
        {
            if (_questVm.IsRewardableStage(BB_GlobalData.curMapId, StageQuestType.Scenario, (int)realnumber))
            {
                if (_questVm.IsCompletedReceiveScenarioReward(BB_GlobalData.curMapId, (int)realnumber))
                {
                    questDetailButtonReward.enabled = false;
                    questDetailButtonRewardTextBg.color = new Color(0.3f, 0.3f, 0.3f, 1f);
                    questDetailButtonRewardBg.color = Color.gray;
                    questDetailComplete.SetActive(true);
                }
                else
                {
                    questDetailButtonReward.enabled = true;
                    questDetailButtonRewardTextBg.color = Color.white;
                    questDetailButtonRewardBg.color = new Color(36 / 255f, 95 / 255f, 178 / 255f, 1f);
                }
            }
            else
            {
                questDetailButtonReward.enabled = false;
                questDetailButtonRewardTextBg.color = new Color(0.3f, 0.3f, 0.3f, 1f);
                questDetailButtonRewardBg.color = Color.gray;
                questDetailComplete.SetActive(true);
            }
        }
        else
        {
            questDetailButtonReward.enabled = false;
            questDetailButtonRewardTextBg.color = new Color(0.3f, 0.3f, 0.3f, 1f);
            questDetailButtonRewardBg.color = Color.gray;
        }
    }
    public void OpenFinalMissionDetail()
    {
        _finalMission = true;

        // The final mission record is looked up by the current map id rather than by a quest
        // index.
        tbl_quest questRecord = BF_Singleton<BF_Table>.Instance.GetTblQuest(BB_GlobalData.curMapId);

        foreach (var item in RewardItemInfo)
        {
            item.itemObject.SetActive(false);
        }
        questDetailComplete.SetActive(false);
        string titleString = BF_Singleton<BF_Localization>.Instance.GetTextTblQuest($"tbl_quest_title_{questRecord.index}");

        questDetailTitleText.text = titleString;
        questDetailInfoText.text = QuestViewModel.GetQuestLocalization(questRecord);
        // The final stage takes no mission number, unlike the scenario call.
        int progressStage = _questVm.GetProgressStage(BB_GlobalData.curMapId, StageQuestType.Final);
        questDetailCountText.text = QuestViewModel.GetProgressText(questRecord, progressStage);

        _rewardItemDescs = QuestViewModel.GetQuestRewardItems(questRecord);
        for (var i = 0; i < _rewardItemDescs.Count; i++)
        {
            var rewardItem = _rewardItemDescs[i];
            RewardItemInfo[i].itemObject.SetActive(true);
            RewardItemInfo[i].itemThumbnail.texture = rewardItem.Texture;
            var itemCountText = RewardItemInfo[i].itemCount;
            var itemCountInf = RewardItemInfo[i].itemCountInifinity;
            if (rewardItem.Amount == -1)
            {
                itemCountText.gameObject.SetActive(false);
                itemCountInf.gameObject.SetActive(true);
            }
            else
            {
                itemCountInf.gameObject.SetActive(false);
                itemCountText.gameObject.SetActive(true);
                itemCountText.text = string.Format("x{0}", rewardItem.Amount);
            }
        }
        // The reward button is considered only when final progress equals the record's fishCount.
        // It is then enabled if the stage is rewardable, and otherwise disabled with the complete
        // mark. There is no separate already-received check here.
        if ((_questVm.GetProgressStage(BB_GlobalData.curMapId, StageQuestType.Final) == questRecord.fishCount))
        {
            if (_questVm.IsRewardableStage(BB_GlobalData.curMapId, StageQuestType.Final))
            {
                questDetailButtonReward.enabled = true;
                questDetailButtonRewardTextBg.color = Color.white;
                questDetailButtonRewardBg.color = new Color(36 / 255f, 95 / 255f, 178 / 255f, 1f);
            }
            else
            {
                questDetailButtonReward.enabled = false;
                questDetailButtonRewardTextBg.color = new Color(0.3f, 0.3f, 0.3f, 1f);
                questDetailButtonRewardBg.color = Color.gray;
                questDetailComplete.SetActive(true);
            }
        }
        else
        {
            questDetailButtonReward.enabled = false;
            questDetailButtonRewardTextBg.color = new Color(0.3f, 0.3f, 0.3f, 1f);
            questDetailButtonRewardBg.color = Color.gray;
        }
    }

    private void ButtonDetailOk()
    {
        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
        // Hide also closes the quest view's detail and unregisters the back handler.
        Hide();
    }

    private void ButtonReward()
    {
        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

        // Sends an Adbrix retention event named GAINreward before the reward popup opens.
        BaseFrame.PlatformService.Adbrix.AdbrixRetention("GAINreward");

        BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Coin");
        // Opens the reward popup with the stored reward list. Claiming and granting happen in
        // MissionRewardComplete, which is passed as the popup's callback, not here.
        BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward
            (BF_Enum.ePopupType.ItemReward1, BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_L"),
            BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info"),
            _rewardItemDescs, MissionRewardComplete, true);
    }
    private void MissionRewardComplete()
    {
        // Record the level before the items are granted, so a level rise caused by the reward can
        // be detected below.
        int prevLevel = _playerVm.Level.Value;

        // Mark the reward claimed for whichever kind of quest the last Open call set up.
        if (_finalMission)
        {
            _questVm.SetCompleteRewardFinal(BB_GlobalData.curMapId);
        }
        else
        {
            _questVm.SetCompleteReceiveScenarioReward(BB_GlobalData.curMapId, missionnumbers);
        }
        // Add the stored rewards to the inventory, tagged as quest rewards.
        _inventoryVm.AddRewardItems(_rewardItemDescs, ItemLearningLocation.QuestReward);
        _questVm.TryRemoveScenarioQuestNotificationIcon(BB_GlobalData.curWorldMapIndex, BB_GlobalData.curMapId);
        missionnumbers = 0;

        // The interstitial ad is shown only once the player's level has reached the threshold
        // constant.
        if (BF_Define.ENABLE_ADMOB_PLAYER_LEVEL <= _playerVm.Level.Value)
        {
            AdSystem.ShowInterstitial();
        }

        // Save local data after the claim and the grant, so both are stored together.
        BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();

        // If the level rose, show the level-up popup first and close this popup from its callback;
        // otherwise close at once.
        if (_playerVm.Level.Value > prevLevel)
        {
            InGameSceneController ignameSceneController = InGameSceneController.Ioc.GetInstance<InGameSceneController>();
            ignameSceneController.PopupLevelUp(
             () =>
             {
                 Hide();
             }
             );
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// The index is a reward slot into _rewardItemDescs; money rewards return early and open no
    /// item info popup.
    /// </summary>
    public void ButtonSlidePoupup(int index)
    {
        RewardItemDesc reward = _rewardItemDescs[index];

        if (InventoryViewModel.IsMoneyIndex(reward.Index))
            return;

        BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenSlideItemInfo(reward.Index);
    }
}
