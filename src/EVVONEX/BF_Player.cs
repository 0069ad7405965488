/*
 * Drives the player character's Animator and dresses the model with the user's sponsor parts, rod,
 * reel and lure. Awake registers the seven serialized sponsor parts by slot type, and Init plays
 * the lobby idle, zeroes the fighting integers and hides every part. ChangeAnimation and
 * FightingAnimation share curAniType and the cached direction/event pair. An event clip left
 * through ChangeAnimation clears the pair that FightingAnimation filters on, and FightingAnimation
 * moves an event clip to the retention clip in curAniType. SetUseItems reads the chosen items from
 * the PlayerViewModel registered in SimpleIoc and applies them through ChangeSponsor, ChangeRod,
 * ChangeReel and SetLure. ChangeRod retextures the renderer cached by SetRod, so SetRod has to run
 * first.
 */
using System.Collections.Generic;
using LORNEREX;
using UnityEngine;
using static EVVONEX.BF_Enum;

namespace EVVONEX
{
    using GalaSoft.MvvmLight.Ioc;

    /// <summary>
    /// There is one scene instance, reached through the BF_Singleton_MonoBehaviour base. Awake
    /// calls base.Awake before doing its own setup.
    /// </summary>
    public class BF_Player : BF_Singleton_MonoBehaviour<BF_Player>
    {

        /// <summary>
        /// Shown only while ChangeAnimation receives a type declared at or after
        /// SYSAFEN_Pc01_Lip_idle_1 in ePlayerAniType, and hidden for every earlier type.
        /// </summary>
        public GameObject lipObject;
        /// <summary>
        /// SetRod parents the rod prefab here and resets its local position and rotation, so the
        /// rod takes this root's pivot and orientation.
        /// </summary>
        public GameObject rodRoot;
        public GameObject lipRoot;

        public Animator playerAnimator;
        
        #region Sponsor Parts
        /// <summary>
        /// Awake registers each part in _partsDic under its eSponsorType. Init and ChangeSponsor
        /// call SetActive on them, so every part must be assigned.
        /// </summary>
        [Header("Sponsor Parts")]
        [SerializeField] GameObject _capPart;
        [SerializeField] GameObject _sunglassessPart;
        [SerializeField] GameObject _shirtFrontPart;
        [SerializeField] GameObject _shirtBackPart;
        [SerializeField] GameObject _shirtArmPart;
        [SerializeField] GameObject _pantsFrontPart;
        [SerializeField] GameObject _pantsBackPart;
        
        #endregion
        #region Reel Parts
        /// <summary>
        /// ChangeReel gives every renderer in this array the same texture, so each entry must be
        /// filled. The default size is three.
        /// </summary>
        [Header("Reel Parts")]
        [SerializeField] Renderer[] _reelRenderers = new Renderer[3];
        
        #endregion
        private int _failureHash;
        private int _castingHash;
        /// <summary>
        /// The first Renderer found under the rod given to SetRod. It stays null until SetRod has
        /// run, and ChangeRod retextures it.
        /// </summary>
        private Renderer _rodRenderer;
        /// <summary>
        /// Maps a sponsor slot to its model part and is filled once in Awake. ChangeSponsor ignores
        /// slot types that have no entry, such as Boat.
        /// </summary>
        private readonly Dictionary<eSponsorType, GameObject> _partsDic = new Dictionary<eSponsorType, GameObject>();
        /// <summary>
        /// The lure currently taken from the pool. SetLure despawns it before spawning the next
        /// one, so this object holds at most one lure at a time.
        /// </summary>
        private Transform _spawnedLure;

        private List<AnimationClip> animationClips;

        /// <summary>
        /// The comparisons against enum members further down (Land_idle_1, Lip_idle_1,
        /// Fig_C_retention_1) rely on the declared order of ePlayerAniType, so reordering the enum
        /// changes behaviour.
        /// </summary>
        private ePlayerAniType curAniType;

        /// <summary>
        /// The last direction/event pair sent to the Animator. FightingAnimation skips a call that
        /// repeats it, and ChangeAnimation resets it to None after an event clip so that the next
        /// pair is always sent.
        /// </summary>
        private ePlayerAniDirection prevDirection = ePlayerAniDirection.None;
        private ePlayerAniEventType prevEventType = ePlayerAniEventType.None;
        protected override void Awake()
        {
            base.Awake();
            
            // Dictionary.Add throws on a repeated key, so each of the seven slot types may appear
            // only once here.
            _partsDic.Add(eSponsorType.Cap, _capPart);
            _partsDic.Add(eSponsorType.Sunglasses, _sunglassessPart);
            _partsDic.Add(eSponsorType.TShirtFront, _shirtFrontPart);
            _partsDic.Add(eSponsorType.TShirtBack, _shirtBackPart);
            _partsDic.Add(eSponsorType.Arm, _shirtArmPart);
            _partsDic.Add(eSponsorType.PantsFront, _pantsFrontPart);
            _partsDic.Add(eSponsorType.PantsBack, _pantsBackPart);

            _failureHash = Animator.StringToHash("Base Layer.Failure");
            _castingHash = Animator.StringToHash("Base Layer.Casting");
        }

        /// <summary>
        /// Returns the player to the lobby idle pose. The state is played at once with no blend,
        /// and sponsor parts stay hidden until ChangeSponsor or SetUseItems shows them again.
        /// </summary>
        public void Init()
        {
            curAniType = ePlayerAniType.SYSAFEN_Pc01_lobby_idle_1;
            
            prevDirection = ePlayerAniDirection.None;
            prevEventType = ePlayerAniEventType.None;
            // The Animator state is looked up by the enum member's name, so the state names in the
            // controller must match ePlayerAniType exactly.
            playerAnimator.Play(curAniType.ToString());
            playerAnimator.SetInteger("FightingDirection", 0);
            playerAnimator.SetInteger("FightingEventType", 0);

            foreach (var part in _partsDic.Values)
            {
                part.SetActive(false);
            }
        }

        public Transform GetLure()
        {
            return _spawnedLure;
        }

        /// <summary>
        /// Sends the fight direction and event to the Animator as integers, using their enum
        /// values. If the current clip is one of the five event clips, it first blends to the
        /// centre retention clip over 0.15 seconds and stores that clip in curAniType. A call that
        /// repeats the last pair changes nothing.
        /// </summary>
        public void FightingAnimation(ePlayerAniDirection _direction, ePlayerAniEventType _eventType)
        {
            if (_direction == prevDirection && prevEventType == _eventType)
            {
                return;
            }
            
            // This is the same five-clip test used in ChangeAnimation, so a new event clip type
            // must be added to both lists.
            var hasEventAnimation = (curAniType == ePlayerAniType.SYSAFEN_Pc01_Fig_C_event_1 || 
                                     curAniType == ePlayerAniType.SYSAFEN_Pc01_Fig_L_event_1 ||
                                     curAniType == ePlayerAniType.SYSAFEN_Pc01_Fig_L_event_2 ||
                                     curAniType == ePlayerAniType.SYSAFEN_Pc01_Fig_R_event_1 || 
                                     curAniType == ePlayerAniType.SYSAFEN_Pc01_Fig_R_event_2);
            if (hasEventAnimation)
            {
                curAniType = ePlayerAniType.SYSAFEN_Pc01_Fig_C_retention_1;
                
                playerAnimator.CrossFade(ePlayerAniType.SYSAFEN_Pc01_Fig_C_retention_1.ToString(), 0.15f);
            }
            
            // The pair is cached only after the retention blend has been started, so an identical
            // call that follows is skipped.
            prevDirection = _direction;
            prevEventType = _eventType;
            
            playerAnimator.SetInteger("FightingDirection", (int)_direction);
            playerAnimator.SetInteger("FightingEventType", (int)_eventType);
        }

        public void SetFailureAnimation()
        {
            // FailureType is set before the trigger fires, so the transition reads the new
            // variant. The range of variants depends on whether BF_Util.RandomRange includes its
            // upper bound.
            playerAnimator.SetInteger("FailureType", BF_Util.RandomRange(0,4));
            playerAnimator.SetTrigger("Failure");
        }

        public void SetFightingAnimation()
        {
            playerAnimator.SetTrigger("Fighting");
        }
        
        public void SetLureActionAnimation()
        {
            // As with failure, the variant integer is set before the trigger so that the
            // LureAction transition sees it.
            playerAnimator.SetInteger("LureActionType", BF_Util.RandomRange(0,3));
            playerAnimator.SetTrigger("LureAction");;
        }

        public void SetEventAnimation()
        {
            // This plays a state by name and does not touch curAniType, so ChangeAnimation and
            // FightingAnimation do not know this clip is playing.
            playerAnimator.Play("Event1");
        }

        public void SetCastingAnimation()
        {
            playerAnimator.SetTrigger("Casting");
        }

        public void SetFightingAniParameter(float x, float y)
        {
            // Once curAniType is SYSAFEN_Pc01_Fig_C_retention_1 or any member declared after it,
            // the blend floats keep their last values.
            if (curAniType >= ePlayerAniType.SYSAFEN_Pc01_Fig_C_retention_1)
            {
                return;
            }
            
            playerAnimator.SetFloat("FightingX", x);
            playerAnimator.SetFloat("FightingY", y);
        }
        
        /// <summary>
        /// Blends to the clip named after _type over 0.15 seconds. The three lure casts are the
        /// exception: they fire a trigger of the same name instead. A repeat of the current type is
        /// ignored only for members declared before SYSAFEN_Pc01_Land_idle_1, and from that member
        /// on a repeat restarts the blend.
        /// </summary>
        public void ChangeAnimation(ePlayerAniType _type)
        {
            Debug.LogFormat("ChangeAnimation = {0}", _type);

            if (curAniType == _type && _type < ePlayerAniType.SYSAFEN_Pc01_Land_idle_1)
            {
                return;
            }

            if (_type >= ePlayerAniType.SYSAFEN_Pc01_Lip_idle_1)
            {
                lipObject.SetActive(true);
            }
            else
            {
                lipObject.SetActive(false);
            }
            // Leaving an event clip clears the cached pair, so the next FightingAnimation call
            // goes through even if it repeats the pair from before the event.
            var hasEventAnimation = (curAniType == ePlayerAniType.SYSAFEN_Pc01_Fig_C_event_1 || 
                                     curAniType == ePlayerAniType.SYSAFEN_Pc01_Fig_L_event_1 ||
                                     curAniType == ePlayerAniType.SYSAFEN_Pc01_Fig_L_event_2 ||
                                     curAniType == ePlayerAniType.SYSAFEN_Pc01_Fig_R_event_1 ||
                                     curAniType == ePlayerAniType.SYSAFEN_Pc01_Fig_R_event_2);
            if (hasEventAnimation)
            {
                prevDirection = ePlayerAniDirection.None;
                prevEventType = ePlayerAniEventType.None;
            }
            
            curAniType = _type;

            string aniName = curAniType.ToString();

            if (_type == ePlayerAniType.SYSAFEN_Pc01_Cas_lure_2 ||  
                _type == ePlayerAniType.SYSAFEN_Pc01_Cas_lure_3 ||  
                _type == ePlayerAniType.SYSAFEN_Pc01_Cas_lure_4)
            {
                playerAnimator.SetTrigger(_type.ToString());
            }
            else
            {
                playerAnimator.CrossFade(aniName, 0.15f);
            }
            // After a lure cast, curAniType becomes SYSAFEN_Pc01_Cas_casting_1. Because of this, a
            // second identical cast request does not match curAniType and fires its trigger again.
            if (_type == ePlayerAniType.SYSAFEN_Pc01_Cas_lure_2 ||  
                _type == ePlayerAniType.SYSAFEN_Pc01_Cas_lure_3 ||  
                _type == ePlayerAniType.SYSAFEN_Pc01_Cas_lure_4)
            {
                curAniType = ePlayerAniType.SYSAFEN_Pc01_Cas_casting_1;
            }
        }

        #region Set User Item
        /// <summary>
        /// 파라미터로 날아온 Rod prefab을 셋팅한다.
        /// </summary>
        public void SetRod(GameObject _rodObject)
        {
            // Zeroing the local transform after reparenting drops whatever pose the prefab had
            // before. Only the first Renderer in the hierarchy is cached, so a rod with several
            // renderers has only that one retextured.
            _rodObject.transform.SetParent(rodRoot.transform);
            _rodObject.transform.localPosition = Vector3.zero;
            _rodObject.transform.localRotation = Quaternion.identity;
            _rodRenderer = _rodObject.GetComponentInChildren<Renderer>();
        }

        /// <summary>
        /// 유저의 설정에 따라 스폰서와 낚시 장비 들을 변경합니다. 
        /// </summary>
        public void SetUseItems()
        {
            var _playerViewModel = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            // Visits each eSponsorType in enum order from Cap up to BoatFlag, not including
            // BoatFlag. ChangeSponsor skips any slot in that range that has no registered part.
            for (eSponsorType i = eSponsorType.Cap; i < eSponsorType.BoatFlag; ++i)
            {
                int sponsorIndex = _playerViewModel.GetUseSponsorItemIndex(i);
                ChangeSponsor(i, sponsorIndex);                
            }
            // An index of 0 still loads a texture. ChangeRod and ChangeReel return early only for
            // negative indices.
            int useRod = _playerViewModel.GetUseRod();
            ChangeRod(useRod);
            int useReel = _playerViewModel.GetUseReel();
            ChangeReel(useReel);
            int useLure = _playerViewModel.GetUseLure();
            // SetLure swaps the pooled lure on every call, even when the index has not changed.
            SetLure(useLure);
        }

        /// <summary>
        /// ModelParts의 해당 스폰서 부분을 바꿔준다.
        /// </summary>
        public void ChangeSponsor(eSponsorType sponsorType, int sponsorIndex)
        {
            if (_partsDic.ContainsKey(sponsorType) == false)
            {
                return;
            }
            var part = _partsDic[sponsorType];
            if (sponsorIndex <= 0) // 스폰서를 안끼는 경우
            {
                part.SetActive(false);
                return;
            }

            // Example: index 7 loads Texture/Player/SYSAFEN_Sponsor_7. If no such resource exists,
            // Resources.Load returns null, and the part is still shown with its main texture set
            // to null.
            string playerPath = $"Texture/Player/SYSAFEN_Sponsor_{sponsorIndex}";
            Texture playerMaterial = Resources.Load<Texture>(playerPath);
            part.SetActive(true);
            // GetComponent looks only on the part's own GameObject, not on its children.
            ChangeTexture(part.GetComponent<Renderer>(), playerMaterial);
        }
        
        /// <summary>
        /// 낚싯대(Rod) 텍스쳐를 변경합니다.
        /// </summary>
        /// <param name="index">낚시대 인덱스입니다</param>
        public void ChangeRod(int index)
        {
            // < 0 : 에러, = 0 : 기본, 
            if (index < 0)
            {
                return;
            }
            
            // Only the renderer cached by SetRod is retextured. If SetRod has not run, it is null.
            var rendList = new List<Renderer>();
            rendList.Add(_rodRenderer);

            // Example: index 0 loads SYSAFEN_RodReel_0. Rod indices are used as given, unlike reel
            // indices.
            string path = $"Texture/Object/RodReel/SYSAFEN_RodReel_{index}";
            Texture rodTexture = Resources.Load<Texture>(path);

            foreach (var rend in rendList)
            {
                ChangeTexture(rend, rodTexture);
            }
        }

        /// <summary>
        /// 릴 텍스쳐를 변경합니다.
        /// </summary>
        /// <param name="index"> 릴을 인덱스합니다   </param>
        public void ChangeReel(int index)
        {
            // < 0 : 에러, = 0 : 기본, 
            if (index < 0)
            {
                return ;
            }

            List<Renderer> rendList = new List<Renderer>();

            // Every serialized reel renderer receives the same texture.
            rendList.AddRange(_reelRenderers);

            // Reel indices are offset by 100 into the shared RodReel textures, so reel 105 uses
            // SYSAFEN_RodReel_5.
            var path = $"Texture/Object/RodReel/SYSAFEN_RodReel_{(index - 100)}";
            Texture rodTexture = Resources.Load<Texture>(path);

            foreach (var rend in rendList)
            {
                ChangeTexture(rend, rodTexture);
            }
        }

        /// <summary>
        /// Despawns the previous lure through the pool, spawns the lure for index, and passes it to
        /// InGame_LineRender as the line's lure position. The spawned Transform is used without a
        /// null check, so SpawnLure must return an object for every index passed in.
        /// </summary>
        public void SetLure(int index)
        {
            if (_spawnedLure != null)
            {
                BF_Singleton<BF_PoolManager>.Instance.DeSpawnLure(_spawnedLure);
                _spawnedLure = null;
            }

            _spawnedLure = BF_Singleton<BF_PoolManager>.Instance.SpawnLure(index);

            InGame_LineRender.Instance.SetLurePosition(_spawnedLure.gameObject);
        }

        /// <summary>
        /// In Unity, reading renderer.material gives the renderer its own material instance, so the
        /// change does not reach other objects that share the material. Assigning the same non-null
        /// texture again is skipped, and a null texture is always written. Unlike Boat's version,
        /// this one does not unload the old texture.
        /// </summary>
        private static void ChangeTexture(Renderer renderer, Texture texture)
        {
            var oldTexture = renderer.material.mainTexture;
            
            if (oldTexture != null && oldTexture == texture)
            {
                return;
            }
            
            renderer.material.mainTexture = texture;
        }

        #endregion
    }
}
