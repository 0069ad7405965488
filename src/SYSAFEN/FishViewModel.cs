using System.Linq;
using BaseFrame;
using JetBrains.Annotations;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// The fish of the current cast: which fish bites (PickFish over the stage's lists and rates through
    /// InGame_Equation, with the boss, lucky and special rolls), its level, weight, grade, length and hp
    /// (SetAttribute), its marks, and how it moves and weakens while fighting.
    /// </summary>
    [UsedImplicitly]
    public class FishViewModel
    {
        /// <summary>Weight factor (InGame_Equation.saveWeight) from which a catch is a big fish.</summary>
        public const float BIG_FISH_WEIGHT_RATE = 3.45f;
        /// <summary>tbl_fishInfo.fishType codes of the bass family (a big one is a "big bass").</summary>
        public static readonly int[] BASS_FISH_TYPES = { 1 };
        /// <summary>Hp share at or under which the fish is tired (no new score events).</summary>
        public const float LOW_HP_RATE = 0.3f;
        public const float BASE_MOVE_SPEED = 1f;

        private readonly PlayerBundleV2 _bundle;
        private int _baseHp;
        private bool[] _hpCheckPoints = new bool[4];
        private float _baseSpeed = BASE_MOVE_SPEED;
        private float _boostSpeed;
        private float _boostEndTime;

        public FishViewModel(PlayerBundleV2 bundle)
        {
            _bundle = bundle;
            MoveDirection = Vector3.left;
        }

        #region Data

        public int FishId { get; private set; }
        public int Level { get; private set; }
        public int Hp { get; private set; }
        public float Dex { get; private set; }
        public float Weight { get; private set; }
        public float Length { get; private set; }
        public FishGradeType grade { get; private set; }

        /// <summary>The pick of the last PickFish (index in the shoal's general + common list).</summary>
        public BiteFish BitedFish { get; private set; }
        public bool IsBited { get; private set; }

        /// <summary>The lure the cast threw (where the fish bites).</summary>
        public Transform LureTransform { get; private set; }

        /// <summary>Called when the picked fish takes the lure.</summary>
        public System.Action<FishViewModel> onBite;

        public bool IsQuestFish { get; set; }
        public bool IsBossFish { get; private set; }
        public bool IsLuckyFish { get; private set; }
        public bool IsSpecialFish { get; private set; }
        public bool IsBigFish { get; private set; }
        public bool IsBigBass { get; private set; }

        #endregion

        #region Cast

        public void Casting(Transform lure)
        {
            LureTransform = lure;
            IsBited = false;
        }

        /// <summary>
        /// Before the bite: a retry keeps the fish and gives it back its full hp; a new cast clears the fish and its marks.
        /// </summary>
        public void Init(bool isRetry)
        {
            _hpCheckPoints = new bool[4];
            _boostEndTime = 0f;
            IsBited = false;
            if (isRetry && FishId > 0)
            {
                Hp = _baseHp;
                return;
            }
            FishId = 0;
            Level = 0;
            Hp = 0;
            _baseHp = 0;
            IsQuestFish = false;
            IsBossFish = false;
            IsLuckyFish = false;
            IsSpecialFish = false;
            IsBigFish = false;
            IsBigBass = false;
        }

        /// <summary>
        /// Picks the fish of this cast on the current stage (InGame_Equation.SetPlayer/SetMisc must be set):
        /// the tutorial's fixed fish, else the stage's rates with the boss try (after 3 tries without a boss) and, for
        /// a normal fish, the lucky and special rolls (streaks of sells/releases and the lucky buff raise them).
        /// </summary>
        public void PickFish(bool isTournament)
        {
            int stageId = BB_GlobalData.curMapId;
            var stageVm = BF_App.Ioc.GetInstance<StageViewModel>();
            bool tutorial = InGame_TutorialFsm.IsPlaying();

            var bite = tutorial
                ? InGame_Equation.GetFishSetOnlyTutorial()
                : InGame_Equation.GetFishSet(isTournament, false, stageVm.GetNoBossCount(stageId));
            BitedFish = bite;
            FishId = bite.FishId;

            if (bite.IsTryBoss)
            {
                if (bite.IsBoss) stageVm.ResetNoBossCount(stageId);
                else stageVm.AddNoBossCount(stageId);
            }

            Level = InGame_Equation.GetFishLevel();
            InGame_Equation.SetFish(FishId, Level);

            IsBossFish = bite.IsBoss;
            IsLuckyFish = false;
            IsSpecialFish = false;
            if (!IsBossFish && !tutorial && !isTournament)
            {
                IsLuckyFish = InGame_Equation.IsLuckyFish(stageVm.GetSellCount(stageId), stageVm.GetStageBuffLucky(stageId));
                IsSpecialFish = InGame_Equation.IsSpecialFish(stageVm.GetReleaseCount(stageId));
            }
            Debug.LogFormat("[FishViewModel] pick {0} Lv{1} boss {2} lucky {3} special {4}", FishId, Level, IsBossFish, IsLuckyFish, IsSpecialFish);
        }

        /// <summary>Weight (from the lure actions), grade, length, hp and dexterity of the picked fish.</summary>
        public void SetAttribute(BF_Enum.eCastingDecision[] castingDecisions)
        {
            InGame_Equation.SetFish(FishId, Level);
            var info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(FishId);
            Weight = InGame_Equation.GetFishWeight(castingDecisions ?? new BF_Enum.eCastingDecision[0]);
            // Graded on the catch against the species' table weight, the factor the grade thresholds are set on.
            grade = InGame_Equation.GetFishGradeType(Weight / info.weight);
            Length = InGame_Equation.GetFishLength();
            _baseHp = Mathf.Max(1, InGame_Equation.GetFishHp());
            Hp = _baseHp;

            Dex = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(info.statusType + Level).desxterity;

            bool big = InGame_Equation.saveWeight >= BIG_FISH_WEIGHT_RATE;
            IsBigBass = big && BASS_FISH_TYPES.Contains(info.fishType);
            IsBigFish = big && !IsBigBass;
        }

        /// <summary>The fish takes the lure.</summary>
        public void BiteFish()
        {
            IsBited = true;
            // The picked fish of the shoal takes the lure.
            InGameSceneController.Ioc.GetInstance<FishShoalController>().Bite(BitedFish != null ? BitedFish.IndexInSchoolChild : 0, LureTransform);
            SetShakePattern();
            if (onBite != null)
                onBite(this);
        }

        #endregion

        #region Hp

        public void SetDamage(int damage)
        {
            Hp = Mathf.Max(Hp - Mathf.Max(0, damage), 0);
        }

        public float GetNormalizedHp()
        {
            return _baseHp <= 0 ? 0f : (float)Hp / _baseHp;
        }

        public bool IsLowHp()
        {
            return GetNormalizedHp() <= LOW_HP_RATE;
        }

        /// <summary>
        /// The hp checkpoints (0: 0 %, 1: 30 %, 2: 40 %, 3: 50 %), each reported once per fish, lowest first;
        /// -1 when none is newly passed.
        /// </summary>
        public int IsCheckPointStepByHp()
        {
            float rate = GetNormalizedHp();
            float[] limits = { 0f, 0.3f, 0.4f, 0.5f };
            for (int i = 0; i < limits.Length; i++)
            {
                if (rate <= limits[i] && !_hpCheckPoints[i])
                {
                    _hpCheckPoints[i] = true;
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region Movement

        /// <summary>Sideways direction of the fish (left or right).</summary>
        public Vector3 MoveDirection { get; private set; }

        /// <summary>Current side speed: a short burst (SetSpeed) while it lasts, else the pattern's speed.</summary>
        public float MoveSpeed
        {
            get { return Time.time < _boostEndTime ? _boostSpeed : _baseSpeed; }
        }

        public void SetOppositeDirection()
        {
            MoveDirection = MoveDirection == Vector3.left ? Vector3.right : Vector3.left;
        }

        /// <summary>A burst of `speed` for `duration` seconds.</summary>
        public void SetSpeed(float speed, float duration)
        {
            _boostSpeed = speed;
            _boostEndTime = Time.time + duration;
        }

        /// <summary>A new side pattern: random direction, speed from the fish's dexterity.</summary>
        public void SetShakePattern()
        {
            MoveDirection = Random.value < 0.5f ? Vector3.left : Vector3.right;
            _baseSpeed = BASE_MOVE_SPEED * Random.Range(0.8f, 1.2f) * (1f + Mathf.Max(0f, Dex));
        }

        /// <summary>Each fight step: a tired fish slows to half its pattern speed; an ended burst falls back.</summary>
        public void CheckMoveSideState()
        {
            if (Time.time >= _boostEndTime)
                _boostEndTime = 0f;
            float tired = IsLowHp() ? 0.5f : 1f;
            float normal = BASE_MOVE_SPEED * (1f + Mathf.Max(0f, Dex)) * tired;
            _baseSpeed = Mathf.MoveTowards(_baseSpeed, normal, Time.deltaTime);
        }

        #endregion
    }
}
