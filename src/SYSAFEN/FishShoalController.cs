using System.Collections;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
    /// <summary>
    /// The school of fish under the boat. EnterStage spawns one fish per entry of the stage's
    /// fishListGeneral then fishListCommon (the order BiteFish.IndexInSchoolChild counts in).
    /// Bite hooks one of them on the lure and parents it to the target, the point the fight
    /// moves: sideways (SetSideMove) and toward or away from the boat (SetRearMove).
    /// </summary>
    public class FishShoalController : MonoBehaviour
    {
        [SerializeField] private Transform _target;
        [SerializeField] private GameObject _moveEffect;

        /// <summary>How far the target may go to each side before the fish turns.</summary>
        [SerializeField] private float _sideLimit = 10f;
        /// <summary>Nearest local z the target comes to the boat.</summary>
        [SerializeField] private float _nearZ = -15f;

        /// <summary>Longest time a jump may take when its animation event never comes.</summary>
        private const float JumpTimeout = 1.2f;

        private readonly List<FishController> _fishes = new List<FishController>();
        private readonly List<Transform> _spawned = new List<Transform>();
        private FishController _bitedFish;
        private Transform _bitedFishParent;
        private Vector3 _targetHome;
        private Coroutine _jumpRoutine;
        private int _stageId;

        public bool FishJumped { get; private set; }
        public int StageId { get { return _stageId; } }
        public IList<FishController> Fishes { get { return _fishes; } }

        private void Awake()
        {
            _targetHome = _target.localPosition;
            _moveEffect.SetActive(false);
        }

        /// <summary>The scene's first spawn: the shoal enters the current stage (Respawn enters it itself).</summary>
        private void Start()
        {
            if (_stageId == 0)
                EnterStage(BB_GlobalData.curMapId);
        }

        #region Stage

        public void EnterStage(int stageId)
        {
            ExitStage();
            _stageId = stageId;

            var stage = BF_Table.Instance.GetTblStage(stageId);
            var fishIds = new List<int>();
            if (stage.fishListGeneral != null)
                fishIds.AddRange(stage.fishListGeneral);
            if (stage.fishListCommon != null)
                fishIds.AddRange(stage.fishListCommon);

            for (int i = 0; i < fishIds.Count; i++)
            {
                var fishInfo = BF_Table.Instance.GetTblFishInfo(fishIds[i]);
                var fish = BF_PoolManager.Instance.SpawnFish(fishInfo.poolIndex, transform);
                if (fish == null)
                {
                    _fishes.Add(null);
                    continue;
                }
                // Spread round the shoal's centre.
                var angle = i * Mathf.PI * 2f / Mathf.Max(1, fishIds.Count);
                fish.localPosition = new Vector3(Mathf.Cos(angle) * 3f, -1f - (i % 3), Mathf.Sin(angle) * 3f);
                fish.localRotation = Quaternion.identity;
                fish.localScale = Vector3.one * (fishInfo.scaleFighting > 0f ? fishInfo.scaleFighting : 1f);
                _spawned.Add(fish);
                _fishes.Add(fish.GetComponent<FishController>());
            }
        }

        public void ExitStage()
        {
            ReleaseBitedFish();
            foreach (var fish in _spawned)
            {
                if (fish != null)
                    BF_PoolManager.Instance.DespawnFish(fish);
            }
            _spawned.Clear();
            _fishes.Clear();
            _stageId = 0;
        }

        #endregion

        #region Bite

        /// <summary>Hooks the fish at the index on the player's lure.</summary>
        public FishController Bite(int indexInSchoolChild)
        {
            return Bite(indexInSchoolChild, BF_Player.Instance.GetLure());
        }

        /// <summary>
        /// Hooks the fish at the index (general then common list) on the lure; an index with no
        /// fish falls back to the first one there is.
        /// </summary>
        public FishController Bite(int indexInSchoolChild, Transform lure)
        {
            ReleaseBitedFish();

            FishController fish = null;
            if (indexInSchoolChild >= 0 && indexInSchoolChild < _fishes.Count)
                fish = _fishes[indexInSchoolChild];
            if (fish == null)
                fish = _fishes.Find(f => f != null);
            if (fish == null)
            {
                Debug.LogWarningFormat("[FishShoal] No fish to bite in stage {0}", _stageId);
                return null;
            }

            _target.position = lure != null ? lure.position : _target.position;
            _bitedFish = fish;
            _bitedFishParent = fish.transform.parent;
            fish.BiteToLure(lure != null ? lure : _target);
            fish.transform.SetParent(_target, true);
            return fish;
        }

        public FishController GetBiteFish()
        {
            return _bitedFish;
        }

        /// <summary>Lets the hooked fish go back to the school and the target home.</summary>
        public void ReleaseBitedFish()
        {
            StopJump();
            FishMoveEffectPlay(false);

            if (_bitedFish != null)
            {
                _bitedFish.ReleaseLure();
                _bitedFish.transform.SetParent(_bitedFishParent != null ? _bitedFishParent : transform, false);
                _bitedFish.transform.localPosition = Vector3.zero;
                _bitedFish.transform.localRotation = Quaternion.identity;
                _bitedFish.PlayAnimation(FishAnim.Swim);
            }
            _bitedFish = null;
            _bitedFishParent = null;
            _target.localPosition = _targetHome;
        }

        #endregion

        #region Move

        public Transform GetTarget()
        {
            return _target;
        }

        public Vector3 GetPosition()
        {
            return _target.position;
        }

        /// <summary>The target in the frame of the shoal's parent (where the player stands).</summary>
        public Vector3 GetLocalPosition()
        {
            return transform.localPosition + Vector3.Scale(_target.localPosition, transform.localScale);
        }

        /// <summary>
        /// Moves the target sideways; true once it has reached the side limit in that direction
        /// (the fish's pattern is over and it should turn).
        /// </summary>
        public bool SetSideMove(Vector3 direction, float speed, float deltaTime)
        {
            var pos = _target.localPosition;
            pos.x += direction.x * speed * deltaTime;
            bool reached = false;
            if (pos.x >= _targetHome.x + _sideLimit)
            {
                pos.x = _targetHome.x + _sideLimit;
                reached = direction.x > 0f;
            }
            else if (pos.x <= _targetHome.x - _sideLimit)
            {
                pos.x = _targetHome.x - _sideLimit;
                reached = direction.x < 0f;
            }
            _target.localPosition = pos;
            return reached;
        }

        /// <summary>
        /// Moves the target toward (back) or away from (forward) the boat, kept between the
        /// nearest point and the line's range beyond it.
        /// </summary>
        public void SetRearMove(Vector3 direction, float speed, float deltaTime, float range)
        {
            var pos = _target.localPosition;
            pos.z += direction.z * speed * deltaTime;
            pos.z = Mathf.Clamp(pos.z, _nearZ, _nearZ + Mathf.Max(0f, range));
            _target.localPosition = pos;
        }

        public void FishMoveEffectPlay(bool play)
        {
            if (_moveEffect.activeSelf != play)
                _moveEffect.SetActive(play);
        }

        #endregion

        #region Jump

        /// <summary>
        /// The hooked fish jumps out of the water; FishJumped holds until its jump ends (the
        /// animation event, or JumpTimeout without one).
        /// </summary>
        public void Jump()
        {
            if (_bitedFish == null || !isActiveAndEnabled)
                return;

            StopJump();
            FishJumped = true;
            _bitedFish.onEndJump = EndJump;
            _bitedFish.PlayJump();
            _jumpRoutine = StartCoroutine(CoJumpTimeout());
        }

        private IEnumerator CoJumpTimeout()
        {
            yield return new WaitForSeconds(JumpTimeout);
            _jumpRoutine = null;
            EndJump();
        }

        private void EndJump()
        {
            StopJump();
        }

        private void StopJump()
        {
            if (_jumpRoutine != null)
            {
                StopCoroutine(_jumpRoutine);
                _jumpRoutine = null;
            }
            if (_bitedFish != null)
                _bitedFish.onEndJump = null;
            FishJumped = false;
        }

        #endregion
    }
}
