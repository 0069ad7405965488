/*
 * Moves the fish along the fighting line on each input step and draws the distance gauge.
 * ProcessInput gets a per-second speed from InGame_Equation and scales it by frame time. It pulls
 * the fish in while the button is held, lets it drift out otherwise, and moves the fish shoal in
 * the matching direction. UpdateDistance clamps the fish distance stored in FightingViewModel to
 * the line range, adds to a counter that fires score events, checks for landing at either end, and
 * refreshes the text and gauge. Construct must run before any of this, because it resolves every
 * dependency.
 */
using BaseFrame;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    /// <summary>
    /// 물고기와의 거리를 보여주는 UI를 제어한다.
    /// </summary>
    public class InGame_DistanceViewController : ViewController
    {
        [SerializeField]
        private RectTransform _fishTransform;
        [SerializeField]
        private RectTransform _lineFrameTransform;
        [SerializeField]
        private Text _fishText;
        [SerializeField]
        private Text _lineText;
        [SerializeField]
        private Text _fishUnitText;
        [SerializeField]
        private Text _lineUnitText;
        [SerializeField]
        private Image _lineGaugeImage;

        private FightingViewModel _fightingVm;
        private FishViewModel _fishVm;
        private IFsmGetter _fsmGetter;
        private InventoryViewModel _inventoryVm;
        private InGame_EventSystem _eventSystem;

        private FishShoalController _fishShoal;

        /// <summary>
        /// While true, CheckLanding does nothing, so the fish can sit at 0 or at full range without
        /// changing state.
        /// </summary>
        private bool _lockedLanding = false;
        /// <summary>
        /// Counter toward the next score event; it is reset on Show and after each event fires.
        /// </summary>
        private float _fishDistanceScroe = 0;


        public void LockLanding()
        {
            _lockedLanding = true;
        }


        public void UnlockLanding()
        {
            _lockedLanding = false;
        }


        /// <summary>
        /// 인젝션으로 인한 클래스 의존성을 제거한다.
        /// </summary>
        public void Construct()
        {
            _fsmGetter = BF_App.Ioc.GetInstance<IFsmGetter>();
            _fightingVm = BF_App.Ioc.GetInstance<FightingViewModel>();
            _fishVm = BF_App.Ioc.GetInstance<FishViewModel>();
            _eventSystem = InGameSceneController.Ioc.GetInstance<InGame_EventSystem>();
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();

            _fishShoal = InGameSceneController.Ioc.GetInstance<FishShoalController>();
        }


        public override void Show()
        {
            base.Show();
            _fishDistanceScroe = 0;
        }


        /// <summary>
        /// 입력을 계산한다.
        /// </summary>
        public void ProcessInput(bool buttonDown)
        {
            // Speed in distance per second, before any direction is applied.
            float fishDistance = CalcFishDistance(buttonDown);
            float fishMove = fishDistance * Time.deltaTime;

            // Holding the button subtracts and releasing it adds. For example, a speed of 3 at a
            // frame time of 0.02 moves the fish 0.06 closer while the button is held.
            UpdateDistance(buttonDown ? -fishMove : fishMove);

            Vector3 desVoid = buttonDown ? Vector3.back : Vector3.forward;
            // The shoal moves back while reeling in and forward otherwise, using the same speed,
            // frame time and line range.
            _fishShoal.SetRearMove(desVoid, fishDistance, Time.deltaTime, _fightingVm.FightingLineRange);
        }


        public void UpdateDistance(float distance)
        {
            // While the shoal reports a jump, the distance is frozen and no score, landing or UI
            // update happens.
            if (_fishShoal.FishJumped)
                return;

            // Clamped to the range from 0 to the line range. For example, 1.0 plus -1.5 gives 0,
            // which CheckLanding then treats as a success.
            _fightingVm.FishDistance =
                Mathf.Clamp(_fightingVm.FishDistance + distance, 0, _fightingVm.FightingLineRange);

            CheckDistanceScore(distance);
            CheckLanding();
            UpdateUi();
        }


        private void UpdateUi()
        {
            _fishText.text = string.Format("{0:f1}",
                BF_Util.LenghCommonUnitConverter(_fightingVm.FishDistance, BB_GlobalData.curUnitLength));
            _lineText.text = string.Format("{0:f1}",
                BF_Util.LenghCommonUnitConverter(_fightingVm.FightingLineRange, BB_GlobalData.curUnitLength));
            _fishUnitText.text = BB_GlobalData.curUnitLength.ToString();
            _lineUnitText.text = BB_GlobalData.curUnitLength.ToString();

            // Distance Gauge
            var fillAmount = _fightingVm.FishDistance / _fightingVm.FightingLineRange;
            // After the clamp, the fill runs from 0 at the boat to 1 at the full line range.
            _lineGaugeImage.fillAmount = fillAmount;
            // Maps the fill to an x position centred on the frame. For example, a width of 400 and
            // a fill of 0.25 give 100 - 200 = -100.
            _fishTransform.localPosition = new Vector3(
                _lineFrameTransform.rect.width * fillAmount - _lineFrameTransform.rect.width * 0.5f,
                _fishTransform.localPosition.y, _fishTransform.localPosition.z);
        }


        private void CheckDistanceScore(float distancePerSecond)
        {
            // No accumulation happens while any event is active.
            if (_eventSystem.IsActiveAnyEvent)
                return;

            // While the counter is at most the fish's Dex, half of the signed change is added, so
            // reeling in lowers it. Once it exceeds Dex, the next call resets it and fires a score
            // event.
            if (_fishDistanceScroe <= _fishVm.Dex)
            {
                _fishDistanceScroe += distancePerSecond * 0.5f;
            }
            else
            {
                _fishDistanceScroe = 0;
                _eventSystem.CheckScoreEvent(1);
            }
        }


        /// <summary>
        /// 물고기의 거리에 따른 상태 변화를 체크한다.
        /// </summary>
        private void CheckLanding()
        {
            if (_lockedLanding)
                return;

            // Because UpdateDistance clamps the distance, reaching exactly 0 means success and
            // reaching the full range means a distance failure; both open the landing group and
            // move the FSM to Landing.
            if (_fightingVm.FishDistance <= 0)
            {
                _fightingVm.LandingGroupOpenDirection(LandingType.Success);
                _fsmGetter.GetFsm().ChangeState(InGameState.Landing);
            }
            else if (_fightingVm.FishDistance >= _fightingVm.FightingLineRange)
            {
                _fightingVm.LandingGroupOpenDirection(LandingType.DistancFail);
                _fsmGetter.GetFsm().ChangeState(InGameState.Landing);
            }
        }


        /// <summary>
        /// 물고기의 이동 값을 계산 한다.
        /// </summary>
        private float CalcFishDistance(bool buttonDown)
        {
            // The speed depends on the fish's id, level and hp, the reel in use, the event group
            // and its index, the big-chance skill, the escape event and the badge; the caller
            // applies the direction.
            float fishDistance = InGame_Equation.GetFishDistanceValue(
                buttonDown,
                _fishVm.FishId,
                _fishVm.Level,
                _fishVm.Hp,
                _inventoryVm.GetUseReel(),
                _eventSystem.ScoreVm.EventGroup,
                _eventSystem.BigChanceEventVm.IsActiveSkill,
                _eventSystem.IsActiveEscapeEvent,
                _eventSystem.ScoreVm.EventGroupIndex,
                _inventoryVm.BadgeIndex.Value
                );

            return fishDistance;
        }
    }
}
