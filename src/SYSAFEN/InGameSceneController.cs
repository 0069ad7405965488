/*
 * Builds and tears down the in-game fishing scene. On Awake it pulls view models from the app-wide
 * container, resets the scene-level container and registers itself, the sky, the rod and the event
 * system there, then spawns water, boat, player, rod, line, fish shoal and map from the pool and
 * picks a sky time. Every pooled object is kept in _spawnedList so DespawnAll can return them on
 * destroy, and Respawn swaps only the map and fish shoal while keeping that list in step. Static
 * Analyse methods send retention events whose names encode world and stage numbers, and the
 * remaining methods drive quest slide popups, platform login and the level-up popup.
 */
using System.Collections.Generic;
using UnityEngine;
using GalaSoft.MvvmLight.Ioc;
using BaseFrame;
using static BaseFrame.PlatformService;
using UniRx;

namespace SYSAFEN
{
    public class InGameSceneController : SceneController
    {
        [SerializeField] private TOD_Sky _sky;

        /// <summary>
        /// Holds every transform taken from the pool in Spawn or Respawn. DespawnAll returns each
        /// one, so anything spawned here must be added and anything despawned early must be
        /// removed.
        /// </summary>
        private List<Transform> _spawnedList;
        private Transform _map;
        private Transform _rod;
        private Boat _boat;
        private FishShoalController _fishShoal;
        private FightingViewModel _fightingVm;
        private InventoryViewModel _inventoryVm;
        private QuestViewModel _questVm;
        private PlayerViewModel _playerVm;
        private BF_Player _playerVc;

        /// <summary>
        /// Scene-level container, separate from BF_App.Ioc. It is created on first use of Ioc and
        /// emptied by InstallBinding on each Awake, so registrations from an earlier scene instance
        /// are dropped.
        /// </summary>
        private static SimpleIoc _ioc;
        /// <summary>
        /// Set by OnApplicationQuit, which Unity calls before OnDestroy, so OnDestroy can skip
        /// despawning while the app shuts down.
        /// </summary>
        private bool _applicationIsQuitting;

        /// <summary>
        /// Reads _boat, which is null until Spawn has run.
        /// </summary>
        public Transform BoatTran { get { return _boat.transform; } }

        public static SimpleIoc Ioc
        {
            get { return _ioc ?? (_ioc = new SimpleIoc()); }
        }

        public InGameSceneController() { }

        private void Awake()
        {
            _fightingVm = BF_App.Ioc.GetInstance<FightingViewModel>();
            _inventoryVm = BF_App.Ioc.GetInstance<InventoryViewModel>();
            _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
            _spawnedList = new List<Transform>();

            _playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            // Quest notifications are routed to OnNotifySlidePopup; plain assignment replaces any
            // handler set earlier.
            _questVm.onNotifycation = OnNotifySlidePopup;

            /// 혹시 토너먼트 중 앱 종료로 꺼져서 정리 필요할 경우 정리
            var vm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            // Needs _playerVm from a few lines above, since the cleanup is keyed by the player's
            // nickname.
            vm.CleanupByNickName(_playerVm.NickName.Value);

            // Order matters: InstallBinding resets Ioc, so it must run before Spawn registers Boat
            // and FishShoalController, and before SetRandomSky resolves this controller below.
            InstallBinding();

            Spawn();

            UiNavigation.PushGameUi(BF_Enum.eGameUi.InGame_Ui);

            // Resolves through the scene container, which returns the instance registered in
            // InstallBinding; _sky must already be assigned in the inspector because SetRandomSky
            // writes to its cycle.
            Ioc.GetInstance<InGameSceneController>().SetRandomSky();
        }

        private void InstallBinding()
        {
            Ioc.Reset();
            Ioc.Register<InGameSceneController>(() => this);
            Ioc.Register<InGame_EventSystem>();
            Ioc.Register<TOD_Sky>(() => _sky);
            // The factory reads _rod when the rod controller is first resolved, and _rod is set
            // only in Spawn, so nothing may resolve RodViewController before Spawn runs.
            Ioc.Register<RodViewController>(() => _rod.GetComponent<RodViewController>());

            var playerVm = BF_App.Ioc.GetInstance<PlayerViewModel>();
            playerVm.OnChangedGold = variation =>
            {
                // Only gains feed gold quest progress for the current map; spending and zero
                // change are ignored. Assigning replaces any earlier handler.
                if (variation > 0)
                {
                    _questVm.AddProgressByGold(BB_GlobalData.curMapId, variation);
                }
            };
        }

        private void Spawn()
        {
            _spawnedList.Clear();

            // 물
            var water = BF_PoolManager.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.Object, "Water");
            // Water sits one unit below the origin and the boat one unit behind it, while the
            // player and rod sit at the origin.
            water.localPosition = Vector3.down;
            _spawnedList.Add(water);

            // 배
            var boat = BF_PoolManager.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.Boat, "Boat1");
            boat.localPosition = Vector3.back;
            _spawnedList.Add(boat);
            _boat = boat.transform.GetComponent<Boat>();
            Ioc.Register<Boat>(() => _boat);

            // 플레이어
            var player = BF_PoolManager.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.Player, "PlayerM");
            player.localPosition = Vector3.zero;
            _spawnedList.Add(player);
            // The player is reached through BF_Player.Instance rather than through the spawned
            // transform.
            _playerVc = BF_Player.Instance;

            //낚시대
            var rod = BF_PoolManager.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.Object, "Rod");
            rod.localPosition = Vector3.zero;
            _spawnedList.Add(rod);
            _rod = rod;
            _playerVc.SetRod(rod.gameObject);

            var rodLine = BF_PoolManager.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.Object, "RodLine");
            rodLine.localPosition = new Vector3(0, -2, 3);
            _spawnedList.Add(rodLine);
            // The worn gear, rod, reel and lure of the save; the lure hangs on the line, so after it.
            _playerVc.SetSkinFromUseItems();

            // 물고기
            var fishShoal = BF_PoolManager.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.FishShoal, "FishShoal");
            fishShoal.localPosition = new Vector3(0, -6, 20);
            _spawnedList.Add(fishShoal);
            _fishShoal = fishShoal.GetComponent<FishShoalController>();
            // No type argument is given, so C# infers FishShoalController from _fishShoal; Respawn
            // unregisters it under that type.
            Ioc.Register(() => _fishShoal);

            //맵
            int spawnIndex = BF_Table.Instance.GetTblStage(BB_GlobalData.curMapId).poolIndex;
            _map = BF_PoolManager.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.Map, spawnIndex);
            _map.localPosition = new Vector3(0, -46, 0);
            _spawnedList.Add(_map);
        }

        //디바이스 해상도 비율이 변경되었을 경우 스폰두 초기화
        public void Respawn()
        {
            // Removed from _spawnedList before despawning so DespawnAll later does not return the
            // old map a second time.
            _spawnedList.Remove(_map);
            BF_PoolManager.Instance.Despawn(BF_PoolManager.ePoolMgrCategory.Map, _map);
            int spawnIndex = BF_Table.Instance.GetTblStage(BB_GlobalData.curMapId).poolIndex;
            _map = BF_PoolManager.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.Map, spawnIndex);
            _map.localPosition = new Vector3(0, -46, 0);
            _spawnedList.Add(_map);

            // The shoal leaves its stage before it is pooled and its container entry is dropped. A
            // fresh shoal is then registered at the same position Spawn uses and entered into the
            // current map.
            _fishShoal.ExitStage();
            _spawnedList.Remove(_fishShoal.transform);
            BF_PoolManager.Instance.Despawn(BF_PoolManager.ePoolMgrCategory.FishShoal, _fishShoal.transform);
            Ioc.Unregister<FishShoalController>();

            var fishShoal = BF_PoolManager.Instance.Spawn(BF_PoolManager.ePoolMgrCategory.FishShoal, "FishShoal");
            fishShoal.localPosition = new Vector3(0, -6, 20);
            _spawnedList.Add(fishShoal);
            _fishShoal = fishShoal.GetComponent<FishShoalController>();
            Ioc.Register(() => _fishShoal);
            _fishShoal.EnterStage(BB_GlobalData.curMapId);
        }

        private void OnApplicationQuit()
        {
            _applicationIsQuitting = true;
        }

        private void OnDestroy()
        {
            if (_applicationIsQuitting)
                return;

            DespawnAll();
        }

        private void DespawnAll()
        {
            Debug.Log("[InGame_SceneMain] DespawnAll");
            // The camera flag and the shoal's stage are cleared before the pooled objects go back.
            BF_Camera.Instance.DestroyFlag();
            _fishShoal.ExitStage();

            foreach (var spawned in _spawnedList)
            {
                BF_PoolManager.Instance.Despawn(spawned);
            }
        }

        #region Analyse Events

        private static int GetWorldMapIndex()
        {
            // World ids carry the world number in the ten-thousands place: curWorldMapIndex 20000
            // gives 2.0, and the cast to int drops any fraction.
            var worldMapIndex = BB_GlobalData.curWorldMapIndex*0.0001f;
            return (int) worldMapIndex;
        }

        private static int GetStageIndex()
        {
            // The stage number is the thousands place of the map id's offset from its world id:
            // curMapId 21000 with world 20000 gives 1000, and times 0.001 that is 1.
            var delta = BB_GlobalData.curMapId - BB_GlobalData.curWorldMapIndex;
            var stageIndex = delta * 0.001f;

            return (int) stageIndex;
        }

        public static void AnalyseLandingFail()
        {
            // Events are skipped while a tournament is playing. Each stage-level Analyse method
            // below repeats this check; the tournament, license and reward box ones take a world
            // id instead and skip it.
            var vm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            if(vm.IsPlaying())
            {
                return;
            }

            // With world 2 and stage 1 this sends FAILw2s1.
            PlatformService.Adbrix.AdbrixRetention(string.Format("FAILw{0}s{1}", GetWorldMapIndex(), GetStageIndex()));
        }
        
        /// <summary>
        /// 전투중 텐션바가 전부 차서 랜딩실패
        /// </summary>
        public static void AnalyseLandingFailToTension()
        {
            var vm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            if (vm.IsPlaying())
            {
                return;
            }

            PlatformService.Adbrix.AdbrixRetention(string.Format("FAILtensionw{0}s{1}", GetWorldMapIndex(), GetStageIndex()));
        }
        
        /// <summary>
        /// 전투중 텐션바가 전부 비워져(물고기가 바늘을 뽑아냄) 바늘 쪽으로 이동하여 랜딩실패
        /// </summary>
        public static void AnalyseLandingFailToLine()
        {
            var vm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            if (vm.IsPlaying())
            {
                return;
            }

            PlatformService.Adbrix.AdbrixRetention(string.Format("FAILlinew{0}s{1}", GetWorldMapIndex(), GetStageIndex()));
        }

        /// <summary>
        /// 게임시작
        /// </summary>
        public static void AnalysePlay()
        {
            var vm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            if (vm.IsPlaying())
            {
                return;
            }

            PlatformService.Adbrix.AdbrixRetention(string.Format("PLAYw{0}s{1}", GetWorldMapIndex(), GetStageIndex()));
        }

        /// <summary>
        /// 캐스팅
        /// </summary>
        public static void AnalyseEnterCasting()
        {
            var vm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            if (vm.IsPlaying())
            {
                return;
            }

            PlatformService.Adbrix.AdbrixRetention(string.Format("ENTERw{0}s{1}", GetWorldMapIndex(), GetStageIndex()));
        }

        /// <summary>
        /// 토너먼트 진입
        /// </summary>
        public static void AnalyseEnterTournament(int worldMapId)
        {
            var worldMapIndex = worldMapId * 0.0001f;
            // A world id of 30000 sends ENTERw3t.
            PlatformService.Adbrix.AdbrixRetention(string.Format("ENTERw{0}t", (int)worldMapIndex));
        }

        /// <summary>
        /// 컨티뉴
        /// </summary>
        public static void AnalyseContinue()
        {
            var vm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            if (vm.IsPlaying())
            {
                return;
            }

            PlatformService.Adbrix.AdbrixRetention(string.Format("CONTINUEw{0}s{1}", GetWorldMapIndex(), GetStageIndex()));
        }

        /// <summary>
        /// 다시하기(리트라이)
        /// </summary>
        public static void AnalyseRetry()
        {
            var vm = BF_App.Ioc.GetInstance<TournamentViewModel>();
            if (vm.IsPlaying())
            {
                return;
            }

            PlatformService.Adbrix.AdbrixRetention(string.Format("RETRYw{0}s{1}", GetWorldMapIndex(), GetStageIndex()));
        }

        /// <summary>
        /// 자격증 
        /// </summary>
        public static void AnalyseLicense(int worldMapId)
        {
            var worldMapIndex = worldMapId*0.0001f;
            PlatformService.Adbrix.AdbrixRetention(string.Format("GAINw{0}License", (int)worldMapIndex));
        }

        /// <summary>
        /// 상자
        /// </summary>
        public static void AnalyseRewardBox(int worldMapId, int stageIndex)
        {
            var worldMapIndex = worldMapId * 0.0001f;
            // stageIndex is written as given, unscaled: world id 20000 and stage 4 give
            // GAINw2box4.
            PlatformService.Adbrix.AdbrixRetention(string.Format("GAINw{0}box{1}", (int)worldMapIndex, stageIndex));
        }

        //인앱구매 상품
        public static void AnalyseFacebook(int productIndex)
        {
            // productIndex selects a position in the platform's in-app product list, whose id,
            // price and currency go into the purchase log.
            var product = PlatformService.Game.GetInAppProducts()[productIndex];
            FBPurchaseParam param = new FBPurchaseParam()
            {
                productId = product.Id,
                priceAmount = product.PriceAmount,
                priceCurrency = product.CurrencyCode
            };

            PlatformService.Facebook.LogPurchase(param);
        }

        #endregion

        public void SetRandomSky()
        {
            float startHour = 0f;

            /// 튜토리얼이면 시간대 고정
            if (InGame_TutorialFsm.IsCompleted())
            {
                // Cases 0 to 3 give Dawn at hour 0, Morning at 5, Afternoon at 12 and Evening at
                // 18. Any other value, and any call while the tutorial is not completed, leaves
                // hour 0 and curTime unchanged.
                switch (BF_Util.RandomRange(0, 4))
                {
                    case 0:
                        BB_GlobalData.curTime = BF_Enum.eTimeType.Dawn;
                        startHour = 0f;
                        break;
                    case 1:
                        BB_GlobalData.curTime = BF_Enum.eTimeType.Morning;
                        startHour = 5f;
                        break;
                    case 2:
                        BB_GlobalData.curTime = BF_Enum.eTimeType.Afternoon;
                        startHour = 12f;
                        break;
                    case 3:
                        BB_GlobalData.curTime = BF_Enum.eTimeType.Evening;
                        startHour = 18f;
                        break;

                }

            }

            _sky.Cycle.Hour = startHour;

        }

        private void OnNotifySlidePopup(SlideNotification notification)
        {
            // The popup is spawned before the switch, for every notification value.
            var popupVc = SlidePopupViewController.Spawn();

            switch (notification)
            {
                // Stage quest icons are tied to the current world and map. License and world map
                // reward icons pass -1 as the map, and daily quests add no icon.
                case SlideNotification.StageQuestComplete:
                    _questVm.AddNotificationIcon(notification, BB_GlobalData.curWorldMapIndex, BB_GlobalData.curMapId);
                    popupVc.PushStageQuestCompleteMessage();
                    break;
                case SlideNotification.DailyQuestComplete:
                    popupVc.PushDailyQuestCompleteMessage();
                    break;
                case SlideNotification.LicenseComplete:
                    _questVm.AddNotificationIcon(notification, BB_GlobalData.curWorldMapIndex, -1);
                    // Uses the same ten-thousands scaling as GetWorldMapIndex: world 20000 shows
                    // license 2.
                    var worldMapId = BB_GlobalData.curWorldMapIndex * 0.0001f;
                    popupVc.PushLicenseCompleteMessage((int)worldMapId);
                    break;
                case SlideNotification.WorldMapRewardComplete:
                    _questVm.AddNotificationIcon(notification, BB_GlobalData.curWorldMapIndex, -1);
                    popupVc.PushWorldMapRewardMessage();
                    break;
            }
        }

        public void TryLogin(System.Action successCallback = null)
        {
			PlatformService.Game.Login(isLogin =>
			{
				Log.VerboseFormat(LogCategory.Service, "Login Result : {0}", isLogin);
				if (isLogin)
				{
					// Guest data is checked first, then the saved platform ID is compared with the
					// signed-in player's ID.
					BF_DataManager.Instance.CheckSaveDataFromGuestData();
					if (BF_DataManager.Instance.CheckEqualPlatformID(PlatformService.Game.PlayerId))
					{
						BF_UiManager.Instance.baseInfo.SetActivePlatformButton(false);
						successCallback.CallSafe();
					}
					else
					{
						// A different ID means the save belongs to another account. The app shows
						// the link-complete message and restarts, and successCallback is not
						// called.
						string message = BF_Localization.Instance.GetTextPopup("Popup_Account_Link_Complete");
						BF_App.Instance.PopupRestartApp(message);
					}
				}
				else
				{
					// A failed login only increments the app's try counter; successCallback is not
					// called.
					BF_App.Instance.AddPlatformLoginTryCount();
				}
			});
        }

        public WaitForTask PopupLevelUp(System.Action callBack = null) 
        {
            // Unlocks and level-difference rewards are applied before the save below, so the saved
            // data already holds them.
            _playerVm.RefreshUnlockStages();
            _playerVm.ByLevelDifferenceRewardReceiveItem();
            // Saved here: a guide behind the popup may change the screen before the caller saves.
            BF_DataManager.Instance.SavePlayerLocalData();

            Popup_Levelup popup = UiNavigation.PushContentPopup<Popup_Levelup>("Popup_LevelUp");
            popup.Show();
            popup.Init(BF_Localization.Instance.GetTextCommon("Common_Title_Reward_L"), _playerVm.Level.Value, callBack);

            BF_UiManager.Instance.RedMarkNotificationRefresh_Worldmap();
            PlatformService.Game.CheckAchievement(_playerVm.Level.Value);
            // Returns the popup's wait handle so a coroutine caller can yield on the popup.
            return popup.WaitFor;
        }

    }
}
