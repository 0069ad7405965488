/*
 * Hub screen for the platform examples: it shows login state, fetches the signed-in player's ID,
 * name and photo, and opens one child popup per feature. Each time the object is enabled, Init
 * sets the buttons from BF_Platform.Instance.IsLogin(). Login and logout pass DidOnLogResult as
 * the callback, which sets them again. While logged in, that refresh starts SetPlayerInfo, which
 * polls UM_GameServiceManager every 0.1 s until a player exists. If the small photo is missing, it
 * requests the photo and hands over to SetPlayerPhoto to poll for it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace BaseFrame
{
    public class PlatformExample_Ui : IBaseUi
    {
        public PlatformExample_Leaderboard scLeaderboard;
        public PlatformExample_Achievement scAchievement;
        public PlatformExample_LocalPush scLocalPush;
        public PlatformExample_Advertise scAdvertise;
        public PlatformExample_SocialShare scSocialShare;
        public PlatformExample_SaveData scSaveData;
        public PlatformExample_Billing scBilling;
        public PlatformExample_Multi scMulti;

        /// <summary>
        /// Popups are hidden at startup so that each appears only through its Open method.
        /// scSaveData is not hidden here and keeps its scene state.
        /// </summary>
        private void Awake ()
        {
            InitInternalButton();
            InitInternalLabel();
            InitInternalTexture();

            //---
            scLeaderboard.gameObject.SetActive (false);
            scAchievement.gameObject.SetActive (false);
            scLocalPush.gameObject.SetActive (false);
            scAdvertise.gameObject.SetActive (false);
            scSocialShare.gameObject.SetActive (false);
            scBilling.gameObject.SetActive(false);
            scMulti.gameObject.SetActive(false);
        }

        /// <summary>
        /// Runs on every enable rather than once in Start, so returning to this screen rereads the
        /// login state.
        /// </summary>
        private void OnEnable()
        {
            Init();
        }

        protected override void OnDestroy ()
        {
            base.OnDestroy();
        }

        void Init ()
        {
            SetInfo("Init");
            BF_App.DebugLog("[PlaytformExample_Ui] Init BF_Platform.Instance.IsLogin(): " + BF_Platform.Instance.IsLogin());
            SetLogInOutButtonStatus();
        }

        void SetInfo (string _info)
        {
            BF_App.DebugLog(_info);
            Labels["Text_Status_Info"].text = _info;
        }

        void SetLogInOutButtonStatus ()
        {
            bool status = BF_Platform.Instance.IsLogin();

            // Login is usable only while logged out; logout and the features that need a signed-in
            // player are usable only while logged in.
            Buttons["Button_Login"].interactable = !status;
            Buttons["Button_Logout"].interactable = status;
            Buttons["Button_Leaderboard"].interactable = status;
            Buttons["Button_Achievement"].interactable = status;
            Buttons["Button_Billing"].interactable = status;
            Buttons["Button_Multi"].interactable = status;

            if (status == true)
            {
                // Started by name. Each refresh while logged in starts another polling instance.
                StartCoroutine("SetPlayerInfo");
            }
        }

        IEnumerator SetPlayerInfo ()
        {
            // Polls instead of waiting on an event. If Player stays null, the coroutine keeps
            // running until this object is disabled or destroyed.
            while (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player == null)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player != null)
            {
                Labels["Text_PlayerID"].text = string.Format("ID : {0}", SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.PlayerId);
                Labels["Text_PlayerName"].text = string.Format("Name : {0}", SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.Name);

                if (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.SmallPhoto != null)
                {
                    Textures["RawImage_PlayerImage"].texture = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.SmallPhoto;
                }
                else
                {
                    // The load is requested first so that SetPlayerPhoto has something to wait
                    // for.
                    SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.LoadSmallPhoto();
                    StartCoroutine("SetPlayerPhoto");
                }
            }
        }

        IEnumerator SetPlayerPhoto ()
        {
            while (SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.SmallPhoto == null)
            {
                yield return new WaitForSeconds(0.1f);
            }

            Textures["RawImage_PlayerImage"].texture = SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.Player.SmallPhoto;
        }

        public void BtnBack ()
        {
            BF_App.DebugLog("BtnBack");
        }

        public void BtnLogin ()
        {
            SetInfo("BtnLogin");
            // The callback takes no result argument, so the outcome is read back through IsLogin
            // in SetLogInOutButtonStatus.
            BF_Platform.Instance.Login(new System.Action(DidOnLogResult));
        }

        public void BtnLogout ()
        {
            SetInfo("BtnLogout");
            BF_Platform.Instance.Logout(new System.Action(DidOnLogResult));
        }

        void DidOnLogResult()
        {
            SetInfo("OnLogResult");
            SetLogInOutButtonStatus();
        }

        public void OpenPopupLeaderboard ()
        {
            scLeaderboard.Open ();
        }

        public void OpenPopupAchievement ()
        {
            scAchievement.Open ();
        }

        public void OpenPopupLocalPush ()
        {
            scLocalPush.Open ();
        }

        public void OpenPopupAdvertise ()
        {
            scAdvertise.Open ();
        }

        public void OpenPopupSocialShare ()
        {
            scSocialShare.Open ();
        }

        public void OpenPopupSaveData ()
        {
            scSaveData.Open ();
        }

        public void OpenPopupBilling()
        {
            scBilling.Open();
        }

        public void OpenPopupMulti()
        {
            scMulti.Open();
        }
    }
}
