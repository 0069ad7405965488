/*
 * Runs the title screen startup. It shows the display version, then steps through
 * BF_App.LoadDataAsync one step per frame while moving the loading bar, then chooses a login
 * route. Guest mode is chosen when a guest login was saved, when there is no network, or on iPhone
 * once the platform login try count passes the limit. Otherwise an existing platform session is
 * reused or a platform login is started. Both the platform-success and the guest route set the
 * platform ID, load the local player data, overwrite the nickname, save, and call GoInGame, which
 * installs bindings, writes PlayerPrefs flags and loads the InGame scene.
 */
using System.Collections;
using BaseFrame;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class TitleViewController : ViewController
    {
        [SerializeField] private Text _version;
        [SerializeField] private Slider _loadingBar;

        /// <summary>
        /// Returning IEnumerator makes Unity run Start as a coroutine, so the waits pause startup
        /// without blocking frames.
        /// </summary>
        private IEnumerator Start()
        {
            BF_ProjectInformation projectInformation = Resources.Load<BF_ProjectInformation>("ProjectInformation");
            // When the asset isn't found, the version label keeps its existing text.
            if (projectInformation != null)
            {
                _version.text = projectInformation.GetDisplayVersion();
            }

            yield return new WaitForSeconds(0.1f);

            var task = BF_App.Instance.LoadDataAsync();
            // Each MoveNext advances the loader one step and a frame is yielded between steps, so
            // the bar redraws during loading and PlatformLogin runs only after the enumerator is
            // exhausted.
            while (task.MoveNext())
            {
                // Current is unboxed to int, then divided as a float: a step value of 5 gives
                // 5/11, about 0.45 on the slider.
                float progress =(int)task.Current / (float)11;
                _loadingBar.value = progress;
                yield return null;
            }

            PlatformLogin();
        }

        public void Update()
        {
            //PlayerPrefs Delete
            if (Input.GetKeyDown(KeyCode.H))
            {
                Debug.Log("??");
                PlayerPrefs.DeleteAll();
            }
        }

        private void PlatformLogin()
        {
            Debug.Log("[TitleViewController] PlatformLogin");

            // The checks run in order and the first true one wins, so a saved guest choice skips
            // both the network check and the platform login.
            if (BF_App.Instance.LoadGuestLogin())
            {
                GoInGameForGuestLogin();
            } 
            else if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                GoInGameForGuestLogin();
            }
            else if(BF_SystemInfomation.IsIPhone() && BF_Define.MAX_PLATFORM_LOGIN_TRY_COUNT < BF_App.Instance.LoadPlatformLoginTryCount())
            {
                GoInGameForGuestLogin();
            }
            else if (BF_Platform.Instance.IsLogin())
            {
                this.CallBackLoginSuccess();
            }
            else
            {
                // The login result arrives through one of the two callbacks.
                BF_Platform.Instance.Login(ePlatformLoginPos.Title, CallBackLoginSuccess, CallBackLoginFail);
            }
        }

        private void CallBackLoginSuccess()
        {
            Debug.Log("[TitleViewController] CallBackLoginSuccess");
            // Clearing the guest flag makes the next launch try the platform again.
            BF_App.Instance.SaveGuestLogin(false);
            // platformID is set before the local data is loaded, and the nickname is written only
            // after the load, so the loaded data doesn't overwrite it.
            BF_DataManager.Instance.platformID = UM_GameServiceManager.Instance.Player.PlayerId;
            BF_DataManager.Instance.LoadPlayerLocalData();

            BF_DataManager.Instance.playerData.PlayerGroup.nickName = UM_GameServiceManager.Instance.Player.Name;
            BF_DataManager.Instance.SavePlayerLocalData();

            Debug.Log("[TitleViewController] CallBackLoginSuccess GetGold: " +BF_DataManager.Instance.playerData.PlayerGroup.gold);

            this.GoInGame();
        }

        private void CallBackLoginFail()
        {
            Debug.Log("[TitleViewController] CallBackLoginFail");
            // Each failure raises the count that the iPhone branch of PlatformLogin compares with
            // the limit.
            BF_App.Instance.AddPlatformLoginTryCount();
            
            this.GoInGameForGuestLogin();
        }

        private void GoInGameForGuestLogin()
        {
            Debug.Log("[TitleViewController] GoInGameForGuestLogin");
            // Saving the guest flag sends every later PlatformLogin straight to guest mode until a
            // platform login succeeds.
            BF_App.Instance.SaveGuestLogin(true);
            BF_DataManager.Instance.platformID = BF_SystemInfomation.USER_ID;
            BF_DataManager.Instance.LoadPlayerLocalData();

            BF_DataManager.Instance.playerData.PlayerGroup.nickName = BF_Define.GUEST_NICK_NAME;
            BF_DataManager.Instance.SavePlayerLocalData();

            this.GoInGame();
        }

        private void GoInGame()
        {
            BF_App.Instance.InstallBindings();

            // The cross-promotion flag is always written as "false" and then read back into
            // BF_App.
            PlayerPrefs.SetString("isCrossPromotion","false");
            BF_App.Instance.isCrossPromotion = PlayerPrefs.GetString("isCrossPromotion");

            // The quit flag mirrors tutorial completion: "true" when InGame_TutorialFsm reports
            // completed, otherwise "false", then copied into BF_App.
            if(InGame_TutorialFsm.IsCompleted())
            {
                PlayerPrefs.SetString("isOnceApllicationQuit","true");
            }
            else
            {
                PlayerPrefs.SetString("isOnceApllicationQuit","false");
            }
            BF_App.Instance.isOnceAppQuit = PlayerPrefs.GetString("isOnceApllicationQuit");

            BF_DataManager.Instance.GlobalDataApply();
            BF_SceneManager.Instance.ChangeScene(BF_Enum.eGameScene.InGame, false);
        }


    }
}
