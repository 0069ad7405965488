using System.Collections;
using GalaSoft.MvvmLight.Ioc;
using SYSAFEN;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BaseFrame
{
    /// <summary>
    /// The app: loads the game's data at the title, keeps the login flags, and binds the view models of the
    /// loaded save in its container (Ioc). Kept across scenes.
    /// </summary>
    public class BF_App : BF_Singleton_MonoBehaviour<BF_App>
    {
        /// <summary>The steps LoadDataAsync yields, 1 to LOAD_STEP_COUNT.</summary>
        public const int LOAD_STEP_COUNT = 11;

        public static SimpleIoc Ioc
        {
            get { return SimpleIoc.Default; }
        }

        public int language;
        public string isCrossPromotion = "false";
        public string isOnceAppQuit = "false";

        public static void DebugLog(string message)
        {
            Debug.Log("[BF_App] " + message);
        }

        public static bool IsKorean()
        {
            return BF_Singleton<BF_Localization>.Instance.GetCurrentLanguage() == BF_Define.aLanguage[0];
        }

        /// <summary>
        /// Loads the texts, the tables, the sounds and the pools, one part a step; the yielded value is the
        /// step number, 1 to LOAD_STEP_COUNT.
        /// </summary>
        public IEnumerator LoadDataAsync()
        {
            int step = 0;
            BF_Singleton<BF_Localization>.Instance.LoadData();
            yield return ++step;

            // The tables fill the steps up to the last two, however many tables there are.
            const int tableSteps = LOAD_STEP_COUNT - 3;
            var table = BF_Singleton<BF_Table>.Instance;
            var loading = table.LoadAll();
            int done = 0;
            while (loading.MoveNext())
            {
                done++;
                int next = 1 + (done * tableSteps + table.TableCount - 1) / table.TableCount;
                while (step < next)
                    yield return ++step;
            }

            BF_Singleton<BF_Sound>.Instance.Init();
            yield return ++step;

            BF_Singleton<BF_PoolManager>.Instance.LoadPool();
            yield return ++step;
        }

        /// <summary>Binds the view models of the loaded save (BF_DataManager.playerData).</summary>
        public void InstallBindings()
        {
            var bundle = BF_DataManager.Instance.playerData;
            SimpleIoc.Default.Reset();
            SimpleIoc.Default.Register(() => bundle);
            SimpleIoc.Default.Register(() => new PlayerViewModel(bundle));
            SimpleIoc.Default.Register(() => new InventoryViewModel(bundle));
            SimpleIoc.Default.Register(() => new PlayStateViewModel(bundle));
            SimpleIoc.Default.Register(() => new FishArchiveViewModel(bundle));
            SimpleIoc.Default.Register(() => new NotificationIconViewModel(bundle));
            SimpleIoc.Default.Register(() => new LevelUpEventViewModel(bundle));
            SimpleIoc.Default.Register(() => new StageViewModel(bundle));
            SimpleIoc.Default.Register(() => new QuestViewModel(bundle));
            SimpleIoc.Default.Register(() => new TournamentViewModel(bundle));
            SimpleIoc.Default.Register(() => new FightingViewModel(bundle));
            SimpleIoc.Default.Register(() => new FishViewModel(bundle));
            SimpleIoc.Default.Register(() => new ReelViewModel());
            SimpleIoc.Default.Register(() => new AquariumViewModel(bundle));
            SimpleIoc.Default.Register(() => new ManagementViewModel());
            SimpleIoc.Default.Register(() => new TensionViewModel());
        }

        public void SaveGuestLogin(bool isGuest)
        {
            PlayerPrefs.SetInt(BF_Define.KEY_CHECK_GUEST_LOGIN, isGuest ? 1 : 0);
        }

        public bool LoadGuestLogin()
        {
            return PlayerPrefs.GetInt(BF_Define.KEY_CHECK_GUEST_LOGIN, 0) == 1;
        }

        public void AddPlatformLoginTryCount()
        {
            PlayerPrefs.SetInt(BF_Define.KEY_CHECK_LOGIN_TRY_COUNT, LoadPlatformLoginTryCount() + 1);
        }

        public int LoadPlatformLoginTryCount()
        {
            return PlayerPrefs.GetInt(BF_Define.KEY_CHECK_LOGIN_TRY_COUNT, 0);
        }

        /// <summary>Keeps the chosen language (an index of BF_Define.aLanguage).</summary>
        public void SaveLanguage(int index)
        {
            language = index;
            PlayerPrefs.SetInt(BF_Define.KEY_SETTING_LANGUAGE, index);
        }

        /// <summary>Tells the player why in a notice; its OK closes every popup and starts the app again from the title.</summary>
        public void PopupRestartApp(string message)
        {
            Debug.Log("[BF_App] restart: " + message);
            BF_PopupManager.Instance.OpenNotice(BF_Enum.ePopupType.Notice1, BF_Localization.Instance.GetTextCommon("Common_Notify_L"), message, () =>
            {
                BF_PopupManager.Instance.CloseAll();
                SceneManager.LoadScene(BF_Enum.eGameScene.Title.ToString());
            });
        }
    }
}
