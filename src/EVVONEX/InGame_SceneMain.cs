/*
 * Runs one in-game fishing session. It spawns the scene's pooled objects, resets the shared
 * BB_GlobalData fields, pushes the in-game UI, and then turns each reel-in or reel-out
 * notification from the reel view controller into one step of the fight. Spawned objects are
 * tracked in spawnLists, and the Boat and FishShoalController among them are published through
 * SimpleIoc for other code to resolve. StepFighting advances its tension, event, movement, damage
 * and big-chance timers by Time.deltaTime, so they only move while reel notifications keep
 * arriving. ContinueGame, RetryGame and ResetGame reinitialise state without respawning, and
 * OnDestroy returns every spawned object to the pool unless the application is quitting.
 */
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight;
using UnityEngine.UI;

using LORNEREX;

namespace EVVONEX
{
    /// <summary>
    /// Pairs a pooled object's Transform with the spawn category it was created under, so
    /// DeSpawnResource can send it back to the matching pool method.
    /// </summary>
    public class SpawnInfo
    {
        /// <summary>
        /// Lookups in spawnLists match on this field and take the first hit, so each type is
        /// expected to appear at most once.
        /// </summary>
        public BF_Enum.eSpawnType type;
        /// <summary>
        /// Set from the pool manager's return value; SpawnResource writes its localPosition right
        /// after spawning.
        /// </summary>
        public Transform transform;
    }

    //인게임에서 void Start(), void Init(), void Release()를 소유하고 있음
    //인게임의 시작, 끝, 진행을 담당 하는 클래스
    //BF_GlobalData.cs
    public class InGame_SceneMain : IBaseSceneMain
    {
        /// <summary>
        /// Holds every object spawned for the scene; InitInstanceValue does nothing while this list
        /// is empty.
        /// </summary>
        public List<SpawnInfo> spawnLists;
        private float distance = 0f;
        /// <summary>
        /// Seconds accumulated toward the 3-second tension re-roll in StepFighting.
        /// </summary>
        private float tensionTime = 0.0f;
        /// <summary>
        /// Seconds waited after the big-chance gauge fills; once past 0.5 the big chance starts
        /// automatically.
        /// </summary>
        private float bigchanceAutoTime = 0.0f;
        /// <summary>
        /// Seconds a successful command stays flagged before StepFighting clears EventCommand and
        /// the event group.
        /// </summary>
        private float commandEventSucTime = 0.0f;
        /// <summary>
        /// Seconds accumulated toward the event system's EscapeTargetTime while an escape event
        /// runs.
        /// </summary>
        private float escapeTime = 0.0f;
        private bool randingAni = false;
        /// <summary>
        /// Makes AllEventReset run once per full charge; BigChanceUse clears it again.
        /// </summary>
        private bool isAllReset = false;
        /// <summary>
        /// Set on the first reel-in of a fight so the Hook player animation plays only once;
        /// ContinueGame clears it.
        /// </summary>
        private bool isFirstFightingClick = false;

        InGame_MainViewController _mainVc;
        InGame_FightingViewController _fightingVc;
        InGame_Equation equationInstance;
        InGame_FishViewModel _fishVm;
        Boat _boat;
        LORNEREX.FishShoalController _fishShoal;
        InGame_EventSystem _eventSystem;
        InGame_FailureViewModel _failureVm;
        PlayerViewModel _playerVm;
        /// <summary>
        /// Set by OnApplicationQuit so OnDestroy skips its cleanup during shutdown.
        /// </summary>
        bool _applicationIsQuitting = false;

        //게임 씬이 없어지지 않을 경우 Start()가 최초 1회만 호출함, 추가 필드 함수.
        void Start()
        {
            // Start only forwards to Init; the isInit guard there keeps a second Start from
            // repeating the setup.
            Init();
        }

        //게임 씬이 비활성화 되었다가 활성화 될 경우 Start()가 다시 호출되어 중복 등록이 됨을 방지
        public override void Init()
        {
            if (isInit)
            {
                return;
            }
            Debug.Log("[InGame_SceneMain] Init");
            isInit = true;

            // These view models must already be registered in SimpleIoc, because later steps call
            // into them without null checks.
            _fishVm = SimpleIoc.Default.GetInstance<InGame_FishViewModel>();
            _eventSystem = SimpleIoc.Default.GetInstance<InGame_EventSystem>();
            _failureVm = SimpleIoc.Default.GetInstance<InGame_FailureViewModel>();
            _playerVm = SimpleIoc.Default.GetInstance<PlayerViewModel>();
            // Cleared so that the Boat spawn inside Spawn is the only source of this field.
            _boat = null;
            equationInstance = BF_Singleton<InGame_Equation>.Instance;
            // Spawn must run before InitInstanceValue: that method reads the Rod entry, the
            // registered FishShoalController and _boat, and all of them come from Spawn.
            spawnLists = new List<SpawnInfo>();
            spawnLists.Clear();
            Spawn();
            InitDataValue();
            InitInstanceValue();

            // The UI is pushed before the main view controller is fetched, because
            // GetCurrentBaseUi returns whatever UI is on top.
            UiNavigation.PushGameUi(BF_Enum.eGameUi.InGame_Ui);
            _mainVc = BF_Singleton_MonoBehaviour<UiNavigation>.Instance.GetCurrentBaseUi<LORNEREX.InGame_MainViewController>();
            _fightingVc = _mainVc.GetFightingViewController();

            var reelVc = _fightingVc.GetReelViewController();
            // Reel-in and reel-out map to StepFighting(true/false); the left and right direction
            // triggers both count as a command success. OnEnable re-adds the same handlers after a
            // disable, and OnDisable removes them.
            reelVc.GetReelEventTrigger().onReelIn += OnReelIn;
            reelVc.GetReelEventTrigger().onReelOut += OnReelOut;
            reelVc.GetDirectionEventTrigger().onLeftEvent += OnTriggerLeftEvent;
            reelVc.GetDirectionEventTrigger().onRightEvent += OnTriggerRightEvent;
        }

        private void InitDataValue()
        {
            _eventSystem.Init();
            // Resets the fish-movement pattern to a 4-second segment at normal speed (2) in a
            // random direction. RandomRangeInclusive(0, 1) returns 0 or 1, and 0 picks left.
            BB_GlobalData.curMovePatternCount = 0;
            BB_GlobalData.curMoveParternIndex = 0;
            BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
            BB_GlobalData.curMoveTime = 0f;
            BB_GlobalData.curMoveTargetTime = 4.0f;
            BB_GlobalData.moveSpeedValue = 2f;
            int tempRandValue = BF_Util.RandomRangeInclusive(0, 1);
            if (tempRandValue == 0)
            {
                BB_GlobalData.moveDirection = Vector3.left;
            }
            else
            {
                BB_GlobalData.moveDirection = Vector3.right;
            }
            // Clears the zone, distance, attack-timer, landing and lucky/special flags that the
            // previous fight may have left behind.
            BB_GlobalData.isLimieZone = false;
            BB_GlobalData.fishDistanceScroe = 0f;
            BB_GlobalData.fishUiDistance = 0f;
            BB_GlobalData.targetAttackSpeedTime = 0f;
            BB_GlobalData.tentionRandValue = 0f;
            BB_GlobalData.attackSpeedTime = 0f;
            BB_GlobalData.curLandingType = BF_Enum.eLandingType.None;
            BB_GlobalData.fishUiDistance = 0f;
            BB_GlobalData.tentionRandValue = 0f;
            BB_GlobalData.targetAttackSpeedTime = 0f;
            BB_GlobalData.fishDistanceScroe = 0f;
            BB_GlobalData.isLuckyFish = false;
            BB_GlobalData.isSpecialFish = false;
            // Also resets this class's own timers and flags, so a restarted fight begins with no
            // pending escape, command or big-chance wait.
            distance = 0f;
            tensionTime = 0f;
            bigchanceAutoTime = 0f;
            commandEventSucTime = 0f;
            escapeTime = 0f;
            randingAni = false;
            isAllReset = false;
            isFirstFightingClick = false;
        }

        private void InitInstanceValue()
        { // 플레이어, 캐릭터의 초기값 설정. 맵, 물고기, 낚시 보트 재설정하는 함수.
            // Skipped when nothing has been spawned. The steps below need the Rod entry, the Boat
            // and a registered FishShoalController; if one is missing, GetSpawnResource returns
            // null or _boat stays null.
            if (spawnLists.Count > 0)
            {
                BF_Singleton<BF_Sound>.Instance.PlayBgm("FX_Lobby");
                BF_Singleton_MonoBehaviour<BF_Camera>.Instance.gameObject.transform.rotation = Quaternion.identity;
                BF_Singleton_MonoBehaviour<BF_Camera>.Instance.SetFlag();
                BF_Singleton_MonoBehaviour<BF_Lure>.Instance.Init();
                var fishshoal = SimpleIoc.Default.GetInstance<FishShoalController>();
                // The line renderer is anchored to the rod's guides and to the fish shoal's
                // GameObject.
                BF_Singleton_MonoBehaviour<InGame_LineRender>.Instance.SetRodPositions(BF_Singleton_MonoBehaviour<BF_Rod>.Instance.GetGuides());
                BF_Singleton_MonoBehaviour<InGame_LineRender>.Instance.SetZonePosition(fishshoal.gameObject);
                BF_Singleton_MonoBehaviour<BF_Player>.Instance.SetRod(GetSpawnResource(BF_Enum.eSpawnType.Rod).transform.gameObject);

                BF_Singleton_MonoBehaviour<BF_Player>.Instance.SetUseItems();
                // The lure target is set to the last rod guide and then immediately set to null,
                // so the lure ends up with no target.
                BF_Singleton_MonoBehaviour<BF_Lure>.Instance.SetTarget(BF_Singleton_MonoBehaviour<BF_Rod>.Instance.GetGuides()[BF_Singleton_MonoBehaviour<BF_Rod>.Instance.GetGuides().Count - 1]);
                BF_Singleton_MonoBehaviour<BF_Lure>.Instance.SetTarget(null);
                _boat.SetUseSponsorItems();
            }
        }

        /// <summary>
        /// Takes an object from the pool method that matches _type; every type without its own
        /// branch goes through SpawnObject. The entry is appended to spawnLists after its local
        /// position is set.
        /// </summary>
        private void SpawnResource(BF_Enum.eSpawnType _type, int _index, Vector3 _position)
        {
            SpawnInfo spawn = new SpawnInfo();
            spawn.type = _type;
            if (_type == BF_Enum.eSpawnType.Map)
            {
                spawn.transform = BF_Singleton<BF_PoolManager>.Instance.SpawnMap(_index);
            }
            else if (_type == BF_Enum.eSpawnType.Light)
            {
                spawn.transform = BF_Singleton<BF_PoolManager>.Instance.SpawnLight(_index);
            }
            else if (_type == BF_Enum.eSpawnType.Boat)
            {
                spawn.transform = BF_Singleton<BF_PoolManager>.Instance.SpawnBoat(_index);
                // The Boat and FishShoalController are registered with factories that return the
                // current field value, so SimpleIoc resolves whichever instance was spawned last.
                _boat = spawn.transform.GetComponent<Boat>();
                SimpleIoc.Default.Register<Boat>(() =>
                {
                    return _boat;
                });
            }
            else if (_type == BF_Enum.eSpawnType.Player)
            {
                spawn.transform = BF_Singleton<BF_PoolManager>.Instance.SpawnPlayer(_index);
            }
            else if (_type == BF_Enum.eSpawnType.Fish)
            {
                spawn.transform = BF_Singleton<BF_PoolManager>.Instance.SpawnFish(_index);
            }
            else if (_type == BF_Enum.eSpawnType.FishShoal)
            {
                spawn.transform = BF_Singleton<BF_PoolManager>.Instance.SpawnFishShoal(_index);
                _fishShoal = spawn.transform.GetComponent<FishShoalController>();
                SimpleIoc.Default.Register<FishShoalController>(() =>
                {
                    return _fishShoal;
                });
            }
            else
            {
                spawn.transform = BF_Singleton<BF_PoolManager>.Instance.SpawnObject(_index);
            }
            spawn.transform.localPosition = _position;
            spawnLists.Add(spawn);
        }

        private void DeSpawnResource(BF_Enum.eSpawnType _type)
        {
            // Does nothing if no entry of this type exists. Otherwise the first matching entry
            // goes back to its pool and is removed from the list.
            var spawn = spawnLists.Find(x => x.type == _type);
            if (spawn != null)
            {
                if (_type == BF_Enum.eSpawnType.Map)
                {
                    BF_Singleton<BF_PoolManager>.Instance.DeSpawnMap(spawn.transform);
                }
                else if (_type == BF_Enum.eSpawnType.Light)
                {
                    BF_Singleton<BF_PoolManager>.Instance.DeSpawnLight(spawn.transform);
                }
                else if (_type == BF_Enum.eSpawnType.Boat)
                {
                    // The Boat and FishShoalController SimpleIoc registrations are removed
                    // together with their objects, so a later spawn can register them again.
                    SimpleIoc.Default.Unregister<Boat>();
                    BF_Singleton<BF_PoolManager>.Instance.DeSpawnBoat(spawn.transform);
                }
                else if (_type == BF_Enum.eSpawnType.Player)
                {
                    BF_Singleton<BF_PoolManager>.Instance.DeSpawnPlayer(spawn.transform);
                }
                else if (_type == BF_Enum.eSpawnType.Fish)
                {
                    BF_Singleton<BF_PoolManager>.Instance.DeSpawnFish(spawn.transform);
                }
                else if (_type == BF_Enum.eSpawnType.FishShoal)
                {
                    SimpleIoc.Default.Unregister<FishShoalController>();
                    BF_Singleton<BF_PoolManager>.Instance.DeSpawnFishShoal(spawn.transform);
                }
                else
                {
                    BF_Singleton<BF_PoolManager>.Instance.DeSpawnObject(spawn.transform);
                }
                spawnLists.Remove(spawn);
            }
        }

        private void ChangeSpawnResource(BF_Enum.eSpawnType _type, int _index, Vector3 _position)
        {
            // If an entry already exists it is replaced; otherwise this is a plain spawn.
            var spawn = spawnLists.Find(x => x.type == _type);
            if (spawn != null)
            {
                DeSpawnResource(_type);
                SpawnResource(_type, _index, _position);
                // Only a replaced fish shoal gets the lucky and special flags cleared and
                // EnterStage called with the current map id. A first-time shoal spawn skips both.
                if (_type == BF_Enum.eSpawnType.FishShoal)
                {
					BB_GlobalData.isLuckyFish = false;
					BB_GlobalData.isSpecialFish = false;
                    FishShoalController fishshoal = SimpleIoc.Default.GetInstance<FishShoalController>();
                    fishshoal.EnterStage(BB_GlobalData.curMapId);
                }
            }
            else
            {
                SpawnResource(_type, _index, _position);
            }
        }

        /// <summary>
        /// Runs the same Find twice; returns the first entry of the type, or null if there is none.
        /// </summary>
        private SpawnInfo GetSpawnResource(BF_Enum.eSpawnType _type)
        {
            if (spawnLists.Find(x => x.type == _type) != null)
            {
                return spawnLists.Find(x => x.type == _type);
            }
            return null;
        }

        private void Spawn()
        {
            // Spawn order matters here: the Boat and FishShoal spawns fill _boat and _fishShoal
            // and their SimpleIoc registrations, which InitInstanceValue and StepFighting use
            // afterwards.
            spawnLists.Clear();
            SpawnResource(BF_Enum.eSpawnType.Water, 1405, Vector3.down);
            // The map's pool index comes from the stage table row for BB_GlobalData.curMapId.
            SpawnResource(BF_Enum.eSpawnType.Map, BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.curMapId).poolIndex, new Vector3(0f, -46f, 0f));
            SpawnResource(BF_Enum.eSpawnType.Boat, 1901, Vector3.back);
            SpawnResource(BF_Enum.eSpawnType.Player, 1002, Vector3.zero);
            SpawnResource(BF_Enum.eSpawnType.Rod, 1406, Vector3.zero);
            SpawnResource(BF_Enum.eSpawnType.Line, 1407, new Vector3(0f, -2f, 3f));
            SpawnResource(BF_Enum.eSpawnType.FishShoal, 1100, new Vector3(0f, -6f, 10f));
            Debug.Log("[InGame_SceneMain] Resource Spawn");
        }

        /// <summary>
        /// Replaces only the map and the fish shoal. The new shoal is placed at z 20, while Spawn
        /// uses z 10.
        /// </summary>
        public void Respawn()
        {
            ChangeSpawnResource(BF_Enum.eSpawnType.Map, BF_Singleton<BF_Table>.Instance.GetTblStage(BB_GlobalData.curMapId).poolIndex, new Vector3(0f, -46f, 0f));
            ChangeSpawnResource(BF_Enum.eSpawnType.FishShoal, 1100, new Vector3(0f, -6f, 20f));
        }

        void OnApplicationQuit() 
        {
            _applicationIsQuitting = true;
        }

        //게임 씬이 없어질때 재등록 하기위해 OnDestroy()에 Mgr 등록 해제
        //유니티 에디터에서 게임을 종료할 때 trigger 함수가 간혹 호출 되지 못할 때가 있음
        void OnDestroy()
        {
            // Cleanup is skipped while the application is quitting. Otherwise global data is reset
            // and every spawned object goes back to its pool.
            if (_applicationIsQuitting)
                return;
            InitDataValue();
            AllDespawn();
        }

        void OnEnable()
        {
            // Registers this scene main in SimpleIoc on every enable; OnDisable removes it.
            SimpleIoc.Default.Register<EVVONEX.InGame_SceneMain>(() =>
            {
                return this as EVVONEX.InGame_SceneMain;
            });
            // On the first enable Init has not run yet, so the reel handlers are subscribed in
            // Init instead. This branch only covers re-enables.
            if (isInit)
            {
                var reelVc = _mainVc.GetFightingViewController().GetReelViewController();
                reelVc.GetReelEventTrigger().onReelIn += OnReelIn;
                reelVc.GetReelEventTrigger().onReelOut += OnReelOut;
                reelVc.GetDirectionEventTrigger().onLeftEvent += OnTriggerLeftEvent;
                reelVc.GetDirectionEventTrigger().onRightEvent += OnTriggerRightEvent;
            }
        }

        void OnDisable()
        {
            // OnDisable goes through _mainVc, so it relies on Init having run.
            SimpleIoc.Default.Unregister<InGame_SceneMain>(this);
            var reelVc = _mainVc.GetFightingViewController().GetReelViewController();
            reelVc.GetReelEventTrigger().onReelIn -= OnReelIn;
            reelVc.GetReelEventTrigger().onReelOut -= OnReelOut;
            reelVc.GetDirectionEventTrigger().onLeftEvent -= OnTriggerLeftEvent;
            reelVc.GetDirectionEventTrigger().onRightEvent -= OnTriggerRightEvent;
        }

        private void AllDespawn()
        {
            Debug.Log("[InGame_SceneMain] AllDespawn");
            BF_Singleton_MonoBehaviour<BF_Camera>.Instance.DestroyFlag();
            FishShoalController fishshoal = SimpleIoc.Default.GetInstance<FishShoalController>();
            // ExitStage is called only when SimpleIoc resolves a fish shoal.
            if(fishshoal != null)
            {
                fishshoal.ExitStage();
            }
            // Iterates over a copy because DeSpawnResource removes entries from spawnLists during
            // the loop.
            var spawns = spawnLists.ToArray();
            foreach (var spawn in spawns)
            {
                DeSpawnResource(spawn.type);
            }
        }

        // ======= Update 밖으로 뺀 코드 ========

        //인게임 재시작 시 데이터 초기화
        public void InGameInit(int _type)
        {
            // Resets landing, event, fishing-zone and movement state for a restart. Unlike
            // InitDataValue, it always starts moving left with a speed value of 0. The _type
            // argument is not read.
            BB_GlobalData.curLandingType = BF_Enum.eLandingType.None;
            _eventSystem.Init();
            //낚시존 초기화
            BB_GlobalData.isLimieZone = false;
            BB_GlobalData.limiteZoneLeft = 0.0f;
            BB_GlobalData.limiteZoneRight = 0.0f;
            BB_GlobalData.limiteZoneBack = 0.0f;
            BB_GlobalData.limiteZoneFront = 0.0f;
            //어태킹모드 초기화
            BB_GlobalData.curMoveParternIndex = 0;
            BB_GlobalData.curMovePatternCount = 0;
            BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
            BB_GlobalData.curMoveTargetTime = 4.0f;
            BB_GlobalData.curMoveTime = 0f;
            BB_GlobalData.moveDirection = Vector3.left;
            BB_GlobalData.moveSpeedValue = 0f;
            BB_GlobalData.attackSpeedTime = 0f;
            BB_GlobalData.fishUiDistance = 0f;
            BB_GlobalData.tentionRandValue = 0f;
            BB_GlobalData.targetAttackSpeedTime = 0f;
            BB_GlobalData.fishDistanceScroe = 0f;
            BB_GlobalData.isLuckyFish = false;
        }
        //기존 안드로이드FishingView_230
        private void StepFighting(bool _button)
        {
            //--- 빅찬스 카메라 연출용 코드---
            var bigChanceViewModel = _fightingVc.GetBigChanceViewModel();
            // The camera is told whether the big chance is active and where the shoal is on each
            // step.
            BF_Singleton_MonoBehaviour<BF_Camera>.Instance.SetCamLookAt(bigChanceViewModel.IsActiveEvent, _fishShoal.GetPosition());

            //--- 인게임 긴장감 코드---
            if (tensionTime >= 3.0f)
            {
                tensionTime = 0.0f;
                equationInstance.GetTensionRandValue();
            }
            else
            {
                tensionTime += Time.deltaTime;
            }

            #region [이벤트 체크]
            // Event handling is suspended while the big chance is active.
            if (bigChanceViewModel.IsActiveEvent == false)
            {
                //에스케이프 || !이벤트 매니져 체크 -> 이벤트 체크
                if (_eventSystem.IsEscapeEvent == false && _eventSystem.IsEventManager == true)
                {
                    //이벤트 콤맨드 성공시
                    if (_eventSystem.EventCommand == true && bigChanceViewModel.IsCharing())
                    {
                        if (commandEventSucTime <= 1.0f)
                        {
                            commandEventSucTime += Time.deltaTime;
                        }
                        else
                        {
                            commandEventSucTime = 0f;
                            _eventSystem.EventGroup = BF_Enum.eFightingEventGroup.None;
                            _eventSystem.EventCommand = false;
                        }
                    }

                    // 이벤트 factor > 50, 빅찬스 쿨완료 == true, active 450 && cool 450 더 많이 => 몬스터 판단 및 이벤트 여부. return bool.
                    if (!_eventSystem.IsEventFighting || !bigChanceViewModel.IsCharing())
                    {
                        _eventSystem.UpdateEvent();
                    }
                }

                //이벤트 에스케이프 체크
                if (_eventSystem.IsEscapeEvent == true && _eventSystem.IsEscapeComplete == false)
                {
                    if (bigChanceViewModel.IsCharing())
                    {
                        if (escapeTime <= _eventSystem.EscapeTargetTime)
                        {
                            commandEventSucTime = 0f;
                            escapeTime += Time.deltaTime;
                        }
                        else
                        {
                            escapeTime = 0f;
                            _eventSystem.IsEventManager = true;
                            _eventSystem.IsEscapeEvent = false;
                            _eventSystem.IsEscapeComplete = true;
                            _fightingVc.GetGaugeBarViewController().PlayPunchAnimation(InGame_GaugeBarViewController.PunchStyle.Style3);
                        }
                    }
                }
            }
            #endregion

            #region [물고기 무빙, 계산로직]
            // The shoal moves sideways until the current segment time passes its target. Then a
            // new segment starts.
            if (BB_GlobalData.curMoveTime <= BB_GlobalData.curMoveTargetTime)
            {
                BB_GlobalData.curMoveTime += Time.deltaTime;
                _fishShoal.SetSideMove(BB_GlobalData.moveDirection, BB_GlobalData.moveSpeedValue, Time.deltaTime);
            }
            else
            {
                //패턴은 4,3,5
                //BigChange 이벤트함수가 FIsh Move 및 이벤트 판단 함수 대체
                if (bigChanceViewModel.IsActiveEvent || _eventSystem.IsEscapeEvent)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Fast;
                    BB_GlobalData.curMoveTargetTime = 0.5f;
                    BB_GlobalData.curMoveTime = 0f;
                }
                else
                {
                    BB_GlobalData.curMoveTime = 0f;
                    BF_Singleton<InGame_Equation>.Instance.GetFishMovePattern(false, BB_GlobalData.curMovePatternCount);

                }

                // Speed type becomes a numeric speed: Nomal gives 2 and Fast gives 4. Any other
                // type keeps the previous value.
                if (BB_GlobalData.curMoveSpeed == BF_Enum.eMoveSpeedType.Nomal)
                {
                    BB_GlobalData.moveSpeedValue = 2.0f;
                }

                if (BB_GlobalData.curMoveSpeed == BF_Enum.eMoveSpeedType.Fast)
                {
                    BB_GlobalData.moveSpeedValue = 4.0f;
                }

                // Each new segment reverses direction unless an event fight is running.
                if (!_eventSystem.IsEventFighting)
                {
                    if (BB_GlobalData.moveDirection == Vector3.left)
                    {
                        BB_GlobalData.moveDirection = Vector3.right;
                    }
                    else
                    {
                        BB_GlobalData.moveDirection = Vector3.left;
                    }
                }
            }
            #endregion

            #region [낚시 시작과 체력바 셋팅]
            _fightingVc.UpdateFishHp();//물고기 체력바
            #endregion

            // A reel-in step.
            if (_button == true)
            {
                //fishingView26
                if (!isFirstFightingClick)
                {

                    isFirstFightingClick = true;
                    BF_Singleton_MonoBehaviour<BF_Player>.Instance.ChangeAnimation(BF_Enum.ePlayerAniType.Hook);
                }

                //fishingView.27
                if (_eventSystem.IsEscapeEvent || bigChanceViewModel.IsActiveEvent)
                {
                    BF_Vibration.Vibrate();
                }

                //fishingView.28,29
                _fightingVc.ReelIn(21f); //감기 OnTriggerStay2D
                _fightingVc.TensionVibe(_button);

                //=== 공격력 계산 부분 ====
                if (BB_GlobalData.attackSpeedTime <= BB_GlobalData.targetAttackSpeedTime)
                {
                    BB_GlobalData.attackSpeedTime += Time.deltaTime;
                }
                else
                {
                    // The speed and attack capsule bonuses count only while those capsules are in
                    // use; otherwise the correction is 0.
                    float speedCorrectionValue = 0f;
                    if (_playerVm.GetUseSpeedCapsule())
                    {
                        speedCorrectionValue = _playerVm.GetWearSpeedCapsuleRecord().speedUp;
                    }
                    BB_GlobalData.attackSpeedTime = 0f;
                    equationInstance.GetAttackSpeedValue(bigChanceViewModel.IsActiveEvent
                                                , _playerVm.GetUseRod()
                                                , bigChanceViewModel.GetBigChanceTimes(), speedCorrectionValue);

                    float attackCorrectionValue = 0f;
                    if (_playerVm.GetUseAttackCapsule())
                    {
                        attackCorrectionValue = _playerVm.GetWearAttackCapsuleRecord().attackUp;
                    }
                    int val = equationInstance.GetDamageValue(bigChanceViewModel.IsActiveEvent
                                                , BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel()
                                                , _playerVm.GetUseRod(), _fishVm.FishId, _fishVm.Level
                                                , bigChanceViewModel.GetBigChanceTimes()
                                                , _eventSystem.EventGroup, attackCorrectionValue
                                                , (int)_eventSystem.EventGroupIndex, _playerVm.GetDamageCorrection());
                    SetDamage(val);
                    //이벤트 퍼센트 체크타임
                    if (!_eventSystem.IsEventFighting && bigChanceViewModel.IsCharing() && bigChanceViewModel.IsReady() && _eventSystem.IsEventManager)
                    {
                        _eventSystem.CheckEventManager(1);
                    }

                    // 빅찬스.
                    if (bigChanceViewModel.IsCharing())
                    {
                        _fightingVc.SetBigChanceScore(2);
                    }
                }
            }
            else
            {
                //fishingView.28,29
                _fightingVc.ReelOut(22f);
                // Reeling out drops any partial attack timing.
                BB_GlobalData.attackSpeedTime = 0f;
                BF_Singleton_MonoBehaviour<BF_Camera>.Instance.ChangeAnimation(BF_Enum.eCameraAniType.Camera_Fighting_base);

                _fightingVc.TensionVibe(_button);
            }

            //fishingView.30
            PlayerAnimation(_button);
            _fightingVc.GetDistanceViewController().ProcessInput(_button);
            //빅찬스 계산 코드 안들어오면 코멘드를 로직안넘어감.
            UpdateBigChance(_button);
        }

        private void UpdateBigChance(bool button)
        {
            var bigChanceViewModel = _fightingVc.GetBigChanceViewModel();
            // While charging but not yet ready, the gauge is fed a score of 3 on each step.
            if (bigChanceViewModel.IsCharing() && !bigChanceViewModel.IsReady())
            {
                _fightingVc.SetBigChanceScore(3);
            }

            // Once the gauge is full, pending events are cleared once, and after more than 0.5
            // seconds of step time BigChanceUse starts the big chance.
            if (!bigChanceViewModel.IsActiveEvent && bigChanceViewModel.IsFullCharge())
            {
                if (!isAllReset)
                {
                    AllEventReset();
                }
                if (bigchanceAutoTime <= 0.5f)
                {
                    bigchanceAutoTime += Time.deltaTime;
                }
                else
                {
                    BigChanceUse();
                }
            }

            // While the big chance is active, each step's button state goes to the fighting view
            // controller.
            if (bigChanceViewModel.IsActiveEvent)
            {
                _fightingVc.BigChanceValue(button);
            }
        }
        
        private void AllEventReset()
        { // 이벤트 상태 끝낼 때. 1회 호출용.
            // Clears command and escape timers and all event-system events, and stops the command
            // animation.
            isAllReset = true;
            commandEventSucTime = 0f;
            _eventSystem.ResetEvent(); // 이벤트 모두 초기화.
            escapeTime = 0f;
            _fightingVc.GetCommandEventViewController().StopAnimation(false);
        }

        private void PlayerAnimation(bool buttonDown)
        {
            // Returns before anything else while the big chance is active, so the animation
            // parameters keep their last values.
            var bigChanceViewModel = _fightingVc.GetBigChanceViewModel();
            var tensionViewModel = SimpleIoc.Default.GetInstance<InGame_TensionViewModel>();

            if (bigChanceViewModel.IsActiveEvent == true)
            {
                return;
            }
            Vector3 playerPos = BF_Singleton_MonoBehaviour<BF_Player>.Instance.gameObject.transform.localPosition;
            Vector3 fishPos = _fishShoal.GetLocalPosition();
            // Turns the player-to-fish angle into a blend value from -1 to 1: an angle of 0 gives
            // -1, 90 gives 0, and 180 gives 1. The same value also drives the rod bending together
            // with the current tension.
            var target = Mathf.Abs(BF_Util.GetAngle(playerPos, fishPos) / 90f) - 1f;
            int weaponType = 0; //0:default, 1:spear
            BF_Singleton_MonoBehaviour<BF_Player>.Instance.SetFightingAniParameter(target, weaponType);
            BF_Singleton_MonoBehaviour<BF_Camera>.Instance.ChangeAnimation(BF_Enum.eCameraAniType.Camera_Fighting_base);
            BF_Singleton_MonoBehaviour<BF_Rod>.Instance.SetBending(target, tensionViewModel.TensionValue);
        }

        private void PlayerCommandAnimation()
        { // 이벤트가 성공 했을 때. 1회 호출용
            BF_Singleton_MonoBehaviour<BF_Player>.Instance.SetEventAnimation();
        }

        private void CommandEventSucResult()
        {
            // Handles a command success from either direction trigger: it plays the fish jump and
            // the player event animation, then marks the command succeeded and ends the event
            // fight.
            var fishshoal = SimpleIoc.Default.GetInstance<FishShoalController>();
            fishshoal.ChangeAni(BF_Enum.eFishAniType.f_fightingjump00);
            PlayerCommandAnimation();

            BF_Vibration.Vibrate();
            _eventSystem.EventCommand = true;
            _eventSystem.IsEventFighting = false;

            var bigChanceViewModel = _fightingVc.GetBigChanceViewModel();
            // While charging and not active, the gauge gets 20 plus the arrow-event success rate.
            if (!bigChanceViewModel.IsActiveEvent && bigChanceViewModel.IsCharing())
            {
                int curValue = _eventSystem.GetArrowEventSuccessRate();
                _fightingVc.SetBigChanceScore(20 + curValue);
            }
            _eventSystem.SetSuccessArrowEvent();
        }

        // BigChanceUse() 이벤트 표시UI
        private void BigChanceUse()
        {
            // Starts the big chance: it shows the Down command, re-arms AllEventReset and
            // immediately begins a fast 0.5-second movement segment.
            _fightingVc.PlayCommandEvent(BF_Enum.eFightingCommandType.Down);
            isAllReset = false;
            bigchanceAutoTime = 0f;
            var bigChanceViewModel = _fightingVc.GetBigChanceViewModel();
            bigChanceViewModel.IsActiveEvent = true;
            BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Fast;
            BB_GlobalData.curMoveTargetTime = 0.5f;
            BB_GlobalData.curMoveTime = 0f;
        }

        // ==== OnClick ====

        public void ContinueGame()
        {
            // The analytics event name is CONTINUEw, then the integer part of firstNum, then "s",
            // then the integer part of stageIndex.
            float firstNum = BB_GlobalData.curWorldMapIndex;
            firstNum *= 0.0001f;
            float stageIndex = BB_GlobalData.curMapId;
            stageIndex = (firstNum * 0.001f) - (BB_GlobalData.curWorldMapIndex * 0.001f) ;
            BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention(
                "CONTINUEw" + string.Format("{0}", (int)firstNum) + "s" + string.Format("{0}", (int)stageIndex));

            // The fish UI distance restarts at half the equipped line's range. The fight resumes
            // in the Fighting state, the Hook animation plays again on the next reel-in, and
            // spawned objects and global data are kept.
            BB_GlobalData.fishUiDistance = _playerVm.GetUseLineRecord().range * 0.5f;
            isFirstFightingClick = false;
            _mainVc.GetFsm().ChangeState(InGameState.Fighting);
            _eventSystem.Init();
            _failureVm.StartMode = BF_Enum.eGameStartMode.Continue;
        }

        /// <summary>
        /// Logs a RETRYw analytics event built the same way as in ContinueGame, then reinitialises
        /// through ReGameCommonData.
        /// </summary>
        public void RetryGame()
        {
            float firstNum = BB_GlobalData.curWorldMapIndex;
            firstNum *= 0.0001f;
            float stageIndex = BB_GlobalData.curMapId;
            stageIndex = (firstNum * 0.001f) - (BB_GlobalData.curWorldMapIndex * 0.001f);
            BF_Singleton_MonoBehaviour<BF_Analytics>.Instance.AdbrixRetention(
                "RETRYw" + string.Format("{0}", (int)firstNum) + "s" + string.Format("{0}", (int)stageIndex));

            ReGameCommonData();
            _failureVm.StartMode = BF_Enum.eGameStartMode.Retry;
        }

        /// <summary>
        /// Same as RetryGame but with no analytics event and with the start mode set to Start.
        /// </summary>
        public void ResetGame()
        {
            ReGameCommonData();
            _failureVm.StartMode = BF_Enum.eGameStartMode.Start;
        }

        /// <summary>
        /// Clears the lure target, stops the award BGM and reruns both initialisers without
        /// respawning, so the spawned objects from Spawn are reused.
        /// </summary>
        private void ReGameCommonData()
        {
            BF_Singleton_MonoBehaviour<BF_Lure>.Instance.SetTarget(null);
            BF_Singleton<BF_Sound>.Instance.StopBgm("BGM_Award");
            InitDataValue();
            InitInstanceValue();
        }

        #region [Notify From InGame_ReelViewController_230]
        void OnReelIn()
        {
            StepFighting(true);
        }

        void OnReelOut()
        {
            StepFighting(false);
        }

        void OnTriggerLeftEvent()
        {
            _fightingVc.GetCommandEventViewController().StopAnimation(true);
            _fightingVc.GetReelViewController().PlayReelAnimation(InGame_ReelViewController.AnimStyle.Style01);
            CommandEventSucResult();
        }

        void OnTriggerRightEvent()
        {
            _fightingVc.GetCommandEventViewController().StopAnimation(true);
            _fightingVc.GetReelViewController().PlayReelAnimation(InGame_ReelViewController.AnimStyle.Style01);
            CommandEventSucResult();
        }
        #endregion

        void SetDamage(int damage)
        {
            // The damage is applied first, so the displayed number is 0 when that hit leaves the
            // fish with no HP. For example, a 50-point hit that drops Hp to 0 is shown as 0.
            _fishVm.SetDamage(damage);

            damage = (_fishVm.Hp > 0) ? damage : 0;
            _mainVc.GetFightingViewController().CreateDamage(damage);
        }
    }
}
