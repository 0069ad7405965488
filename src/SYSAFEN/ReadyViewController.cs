using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    /// <summary>
    /// The Ready phase: the hub is shown with the equipped items, the stage's repeat quest and the
    /// quest button; tapping the reel button (ButtonReelStart) casts and moves on to Casting. With
    /// no lure or line left, the tap opens the tackle box on the missing item instead.
    /// </summary>
    public class ReadyViewController : ViewController
    {
        [SerializeField] private Button _reelStartButton;
        [SerializeField] private Button _questButton;
        [SerializeField] private InGame_QuestViewController _questVc;
        [SerializeField] private InGame_ItemEquipSlotViewController _itemEquipSlotVc;
        [SerializeField] private Text _repeatQuestTitleText;
        [SerializeField] private GameObject _repeatQuestRewardMark;

        private IFsmGetter _fsmGetter;
        private InventoryViewModel _inventoryVm;
        private QuestViewModel _questVm;
        private bool _isStarting;

        public void Construct(IFsmGetter fsmGetter)
        {
            _fsmGetter = fsmGetter;
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
        }

        private void Start()
        {
            _reelStartButton.onClick.AddListener(ButtonReelStart);
            _questButton.onClick.AddListener(ButtonQuest);
        }

        public override void Show()
        {
            base.Show();
            _isStarting = false;

            BF_UiManager.Instance.ShowBaseInfoUi(true);
            BF_Camera.Instance.ChangeAnimation(CameraAnimationState.CastingIdle, true);

            _questVc.Hide(true);
            _itemEquipSlotVc.Show();
            SetRepeatQuestInfo();
        }

        public override void Hide()
        {
            base.Hide();
            if (_questVc.IsVisible)
                _questVc.Hide();
        }

        /// <summary>Shows the current stage's repeat quest and whether its reward is ready.</summary>
        public void SetRepeatQuestInfo()
        {
            // Tournaments play on the world map id, which has no stage quests.
            if (BF_App.Ioc.GetInstance<TournamentViewModel>().IsPlaying())
            {
                _repeatQuestTitleText.gameObject.SetActive(false);
                _repeatQuestRewardMark.SetActive(false);
                return;
            }

            var questRecord = _questVm.GetQuestRecordStage(BB_GlobalData.curMapId, StageQuestType.Repeat);
            _repeatQuestTitleText.gameObject.SetActive(true);
            _repeatQuestTitleText.text = QuestViewModel.GetQuestLocalization(questRecord);
            _repeatQuestRewardMark.SetActive(_questVm.IsRewardableStage(BB_GlobalData.curMapId, StageQuestType.Repeat));
        }

        /// <summary>Opens the in-game quest panel.</summary>
        public void ButtonQuest()
        {
            BF_Sound.Instance.PlayEffect("FX_UI_Button");
            _questVc.Show();
        }

        /// <summary>
        /// Casts: needs at least one of the equipped lure and line (they are used up when a fish
        /// bites). Moves the state machine to Casting.
        /// </summary>
        public void ButtonReelStart()
        {
            if (_isStarting)
                return;

            var lure = _inventoryVm.GetUseLure();
            var line = _inventoryVm.GetUseLine();
            if (_inventoryVm.GetLureAmount(lure) <= 0)
            {
                var lureType = lure / 10000;
                UiNavigation.PushGameUi(BF_Enum.eGameUi.TackleBox_Ui, ((TackleBox_Ui.URI)lureType).ToString(),
                    new List<object> { lureType * 10000 });
                return;
            }
            if (_inventoryVm.GetLineAmount(line) <= 0)
            {
                UiNavigation.PushGameUi(BF_Enum.eGameUi.TackleBox_Ui, TackleBox_Ui.URI.Line.ToString());
                return;
            }

            _isStarting = true;
            BF_Sound.Instance.PlayEffect("Voice_GoFishing");
            BF_UiManager.Instance.ShowBaseInfoUi(false);

            InGameSceneController.AnalyseEnterCasting();
            _fsmGetter.GetFsm().ChangeState(InGameState.Casting);
        }
    }
}
