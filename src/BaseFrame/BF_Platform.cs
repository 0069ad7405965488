/*
 * Wraps the game's platform plugins behind one singleton, where each method forwards to a plugin
 * manager and turns its result callback into the caller's success or failure actions. Calls that
 * wait on the cloud or the store open the touch-blocking popup first and close it inside the
 * callback before the caller's action runs. Billing is set up in Awake from the product tables
 * below, so the shop table is read at that point. Local pushes, unlocked achievements and
 * multiplayer callbacks are kept in fields across calls, and the room events are hooked once and
 * read those fields when they fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// The platform services (Stan's Assets Ultimate Mobile / Android Native): sign-in, cloud save, achievements,
    /// leaderboards, local push, sharing, billing, banners and real-time multiplayer. PlatformService.Game is the
    /// same service under the newer name and forwards here.
    /// </summary>
    public class BF_Platform : BF_Singleton_MonoBehaviour<BF_Platform>
    {
        /// <summary>Name of the cloud snapshot that holds the player's save.</summary>
        private const string CLOUD_SAVE_NAME = "PlayerData";

        /// <summary>
        /// The products the game sells, in the shop's order (as set in the store's settings): 0-5 diamonds,
        /// 6 the starter package (Define.IAP_PACKAGE_BEGIN_INDEX), 7-12 the hot packages. Prices in won: the
        /// diamonds' are tbl_shop's diamond rows (101-106), the packages' are set here.
        /// </summary>
        private static readonly string[] IN_APP_PRODUCT_IDS =
        {
            "diamond_1", "diamond_2", "diamond_3", "diamond_4", "diamond_5", "diamond_6",
            "package_1", "package_2", "package_3", "package_4", "package_5", "package_6", "package_7",
        };
        /// <summary>
        /// One price for each id after the diamonds, seven in all for package_1 to package_7 in
        /// that order; the count here also decides how many ids are priced from tbl_shop.
        /// </summary>
        private static readonly float[] IN_APP_PACKAGE_PRICES =
        {
            5000f, 3000f, 3000f, 3000f, 5000f, 5000f, 5000f,
        };
        /// <summary>
        /// Built anew on each read: the first IN_APP_PRODUCT_IDS.Length -
        /// IN_APP_PACKAGE_PRICES.Length entries (13 - 7 = 6) come from tbl_shop, then the package
        /// prices follow, so index i lines up with IN_APP_PRODUCT_IDS[i].
        /// </summary>
        private static float[] IN_APP_PRODUCT_PRICES
        {
            get
            {
                var prices = new List<float>();
                // For i = 0 to 5 this reads rows 101 to 106; one more id without a matching
                // package price would pull row 107 as well.
                for (int i = 0; i < IN_APP_PRODUCT_IDS.Length - IN_APP_PACKAGE_PRICES.Length; i++)
                    prices.Add(BF_Table.Instance.GetTblShop(101 + i).priceCash);
                // Appended after the six diamonds, so package_1 lands at index 6 with 5000 and
                // package_2 at index 7 with 3000.
                prices.AddRange(IN_APP_PACKAGE_PRICES);
                return prices.ToArray();
            }
        }

        public eBillingSystemType billingSystemType = eBillingSystemType.UltimateMobile;

        /// <summary>Where the last login was asked from.</summary>
        public ePlatformLoginPos lastLoginPos { get; private set; }

        /// <summary>
        /// Ids unlocked through this object in this run; it lives only in memory, so after a
        /// restart CheckAchievement sends each reached one again.
        /// </summary>
        private readonly HashSet<string> m_unlockedAchievements = new HashSet<string>();
        /// <summary>
        /// Maps a LocalPushDesc.PushId to the notification id the plugin returned, so a later push
        /// with the same PushId can cancel the earlier one.
        /// </summary>
        private readonly Dictionary<int, int> m_localPushIds = new Dictionary<int, int>();

        /// <summary>
        /// The room manager whose events are already hooked; ListenRoom compares against it to hook
        /// each instance only once.
        /// </summary>
        private GooglePlayRTM m_rtm;
        /// <summary>
        /// Callbacks of the current match; the hooked events read these fields when they fire, so a
        /// new FindMatchMulti or SendMultiData swaps them without hooking again.
        /// </summary>
        private Action<bool> m_didFindMatch;
        private Action m_didUpdateRoom;
        private Action m_didStartMulti;
        private Action<string, string> m_didReceiveMultiData;
        /// <summary>
        /// Packets as (sender name, text) that arrived while no receiver was set, kept in arrival
        /// order.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> m_pendingMultiData = new List<KeyValuePair<string, string>>();

        protected override void Awake()
        {
            base.Awake();
            // Registers the products and connects as soon as the singleton wakes; with no caller
            // to tell, the connection result is only logged.
            InitBilling(null);
        }

        #region Login
        public bool IsLogin()
        {
            // Needs both a live connection and a player object; a connection whose player is still
            // null counts as logged out.
            return UM_GameServiceManager.Instance.IsConnected && UM_GameServiceManager.Instance.Player != null;
        }

        public string PlayerId
        {
            // An empty string, never null, while logged out.
            get { return IsLogin() ? UM_GameServiceManager.Instance.Player.PlayerId : string.Empty; }
        }

        public string PlayerName
        {
            get { return IsLogin() ? UM_GameServiceManager.Instance.Player.Name : string.Empty; }
        }

        public void Login(ePlatformLoginPos pos, Action didSuccess, Action didFail)
        {
            // Stored before connecting, so lastLoginPos holds the latest request even if that
            // login fails or is still pending.
            lastLoginPos = pos;
            BF_App.DebugLog("[BF_Platform] Login pos: " + pos);
            UM_GameServiceManager.Instance.Connect(isLogin =>
            {
                BF_App.DebugLog("[BF_Platform] Login result: " + isLogin);
                if (isLogin)
                    didSuccess?.Invoke();
                else
                    didFail?.Invoke();
            });
        }

        /// <summary>Logs in; didFinish runs either way (read IsLogin for the result).</summary>
        public void Login(Action didFinish)
        {
            // The same action is given for success and failure, so it runs on either result.
            Login(ePlatformLoginPos.InGame, didFinish, didFinish);
        }

        public void Logout(Action didFinish)
        {
            // didFinish runs straight after the disconnect request, without waiting for any
            // answer.
            UM_GameServiceManager.Instance.Disconnect();
            didFinish?.Invoke();
        }
        #endregion

        #region Cloud save
        /// <summary>Input is blocked (Popup_ScreenDontTouch) until the cloud answers.</summary>
        public void SaveCloudData(string data, Action<bool> didSave = null)
        {
            // Opened before the request and closed in its callback, so the player cannot act while
            // the save is under way.
            BF_PopupManager.Instance.OpenPopupScreenDontTouch();
            GooglePlaySavedGamesManager.Instance.CreateNewSnapshot(CLOUD_SAVE_NAME, data, isSuccess =>
            {
                BF_PopupManager.Instance.ClosePopupScreenDontTouch();
                didSave?.Invoke(isSuccess);
            });
        }

        /// <summary>didLoad gets the saved string (null when there is none); didFail runs when it cannot be read.</summary>
        public void LoadCloudData(Action<string> didLoad, Action didFail = null)
        {
            BF_PopupManager.Instance.OpenPopupScreenDontTouch();
            GooglePlaySavedGamesManager.Instance.LoadSnapshot(CLOUD_SAVE_NAME, (isSuccess, data) =>
            {
                BF_PopupManager.Instance.ClosePopupScreenDontTouch();
                // With no didFail given, a failed read reaches didLoad as null, the same as having
                // no save, so callers that must tell the two apart have to pass didFail.
                if (isSuccess)
                    didLoad?.Invoke(data);
                else if (didFail != null)
                    didFail();
                else
                    didLoad?.Invoke(null);
            });
        }
        #endregion

        #region Achievement
        public void ShowAchievement()
        {
            UM_GameServiceManager.Instance.ShowAchievementsUI();
        }

        public void ResetAchievement()
        {
            // Clearing the session set lets CheckAchievement unlock the level achievements again
            // after a reset.
            m_unlockedAchievements.Clear();
            UM_GameServiceManager.Instance.ResetAchievements();
        }

        public void UnlockAchievement(string achievementID)
        {
            // Recorded before the request and whatever its outcome, so CheckAchievement does not
            // try this id again this session.
            m_unlockedAchievements.Add(achievementID);
            UM_GameServiceManager.Instance.UnlockAchievement(achievementID);
        }

        public void IncrementAchievement(string achievementID, int percent)
        {
            UM_GameServiceManager.Instance.IncrementAchievement(achievementID, percent);
        }

        /// <summary>Unlocks each level achievement the level has reached (once a session).</summary>
        public void CheckAchievement(int level)
        {
            // Nothing is recorded while logged out, so the whole check runs again on the first
            // call after login.
            if (!IsLogin())
                return;
            // Walks only as far as the shorter array, pairing reach level i with id i.
            for (int i = 0; i < BF_Define.aAcievementReachLevel.Length && i < BF_Define.aSYSAFENAcievementID.Length; i++)
            {
                string id = BF_Define.aSYSAFENAcievementID[i];
                // Example: with reach levels 5 and 10 and level 7, the first id is unlocked and
                // the second left; a later call at level 10 unlocks only the second.
                if (level >= BF_Define.aAcievementReachLevel[i] && !m_unlockedAchievements.Contains(id))
                    UnlockAchievement(id);
            }
        }
        #endregion

        #region Leaderboard
        public void ShowLeaderboard()
        {
            UM_GameServiceManager.Instance.ShowLeaderBoardsUI();
        }

        public void ShowLeaderboardByID(string leaderboardID)
        {
            UM_GameServiceManager.Instance.ShowLeaderBoardUI(leaderboardID);
        }

        public void SubmitScore(string leaderboardID, long score, Action didComplete, Action<string> didFail)
        {
            // Turns the plugin's (success, error) pair into one of the two actions; only didFail
            // gets the error text.
            UM_GameServiceManager.Instance.SubmitScore(leaderboardID, score, (isSuccess, error) =>
            {
                if (isSuccess)
                    didComplete?.Invoke();
                else
                    didFail?.Invoke(error);
            });
        }
        #endregion

        #region Local push
        public void Toast(string message, int length)
        {
            AndroidToast.ShowToastNotification(message, length);
        }

        public void ShowNotificationPoup(string title, string message)
        {
            UM_NotificationController.Instance.ShowNotificationPoup(title, message);
        }

        /// <summary>Schedules a local push in the given seconds; returns its id, or 0 while pushes are off.</summary>
        public int SetLocalPush(string title, string message, int seconds)
        {
            // Pushes count as on until the player turns them off, since LoadPushOnOff defaults to
            // 1.
            if (!LoadPushOnOff())
            {
                BF_App.DebugLog("[BF_Platform] SetLocalPush skipped: push is off");
                // 0 means nothing was scheduled; the overload below relies on it to store no id.
                return 0;
            }
            return UM_NotificationController.Instance.ScheduleLocalNotification(title, message, seconds);
        }

        /// <summary>Schedules the push, replacing the one scheduled before under the same PushId.</summary>
        public void SetLocalPush(LocalPushDesc desc)
        {
            // A null desc is ignored and cancels nothing.
            if (desc == null)
                return;
            int id;
            // Example: if PushId 3 maps to plugin id 17, 17 is cancelled and dropped, then the new
            // push is scheduled and its id stored under 3.
            if (m_localPushIds.TryGetValue(desc.PushId, out id))
            {
                CancelLocalPush(id);
                m_localPushIds.Remove(desc.PushId);
            }
            id = SetLocalPush(desc.Title, desc.Message, desc.Seconds);
            // With pushes off the old push is still cancelled but nothing replaces it, and the
            // PushId leaves the map.
            if (id != 0)
                m_localPushIds[desc.PushId] = id;
        }

        public void CancelLocalPush(int localPushId)
        {
            UM_NotificationController.Instance.CancelLocalNotification(localPushId);
        }

        public void CancelAllLocalPush()
        {
            // Forgetting the ids keeps SetLocalPush(desc) from later cancelling notifications that
            // are already gone.
            m_localPushIds.Clear();
            UM_NotificationController.Instance.CancelAllLocalNotifications();
        }

        /// <summary>Turning pushes off cancels those scheduled.</summary>
        public void SavePushOnOff(bool isOn)
        {
            PlayerPrefs.SetInt(BF_Define.KEY_SETTING_PUSH, isOn ? 1 : 0);
            // Written out at once, so the choice holds even if the app closes right after.
            PlayerPrefs.Save();
            // Only turning pushes off touches the schedule; turning them on does not bring back
            // pushes cancelled earlier.
            if (!isOn)
                CancelAllLocalPush();
        }

        public bool LoadPushOnOff()
        {
            // A missing key reads as 1, so a fresh install has pushes on.
            return PlayerPrefs.GetInt(BF_Define.KEY_SETTING_PUSH, 1) == 1;
        }
        #endregion

        #region Social share
        public void PostTwitter(string message)
        {
            UM_ShareUtility.TwitterShare(message);
        }

        public void PostTwitterWithScreenShot()
        {
            // Shares only the captured texture, with empty text.
            StartCoroutine(CaptureScreenShot(texture => UM_ShareUtility.TwitterShare(string.Empty, texture)));
        }

        public void PostFB(string message)
        {
            UM_ShareUtility.FacebookShare(message);
        }

        public void PostFBWithScreenShot()
        {
            StartCoroutine(CaptureScreenShot(texture => UM_ShareUtility.FacebookShare(string.Empty, texture)));
        }

        public void PostFBWithTexture(string message, Texture2D texture)
        {
            UM_ShareUtility.FacebookShare(message, texture);
        }

        /// <summary>Shares a screenshot through the system share sheet; didCapture runs once it is taken.</summary>
        public void PostWithScreenShot(Action didCapture)
        {
            StartCoroutine(CaptureScreenShot(texture =>
            {
                // didCapture runs before the share sheet is asked for, so the caller can react
                // first.
                didCapture?.Invoke();
                UM_ShareUtility.ShareMedia(Application.identifier, string.Empty, texture);
            }));
        }

        /// <summary>Takes the screen at the end of this frame, so what was shown this frame is in it.</summary>
        private IEnumerator CaptureScreenShot(Action<Texture2D> didCapture)
        {
            // Waiting for the end of the frame lets this frame finish rendering first; the
            // coroutine runs on this singleton, so it stops if the object is disabled.
            yield return new WaitForEndOfFrame();
            // Sized to the current screen in pixels.
            var texture = new Texture2D(Screen.width, Screen.height);
            texture.name = "ScreenShot";
            didCapture(texture);
        }
        #endregion

        #region Billing
        /// <summary>The products' titles in the store, in IN_APP_PRODUCT_IDS' order (diamonds with their bonus).</summary>
        private static readonly string[] IN_APP_PRODUCT_TITLES =
        {
            "50 Diamonds", "200 Diamonds", "480 Diamonds", "860 Diamonds", "1,350 Diamonds", "1,980 Diamonds",
            "Starter Package", "Sponsor Package 1", "Sponsor Package 2", "Sponsor Package 3",
            "Weekly Package 1", "Weekly Package 2", "Weekly Package 3",
        };

        /// <summary>Registers the game's products with the store and connects billing.</summary>
        public void InitBilling(Action<bool> didConnected)
        {
            var store = UM_InAppPurchaseManager.Instance;
            // Read once before the loop, since each read of IN_APP_PRODUCT_PRICES queries the shop
            // table again.
            var prices = IN_APP_PRODUCT_PRICES;
            // Adds only ids the store does not know yet, so calling InitBilling again registers no
            // duplicates; title and description both use the same title text.
            for (int i = 0; i < IN_APP_PRODUCT_IDS.Length; i++)
            {
                if (store.GetProduct(IN_APP_PRODUCT_IDS[i]) == null)
                    store.AddProduct(new UM_InAppProduct(IN_APP_PRODUCT_IDS[i], IN_APP_PRODUCT_TITLES[i], IN_APP_PRODUCT_TITLES[i], prices[i], "KRW"));
            }
            // didConnected may be null, as in the call from Awake.
            store.Connect(isConnected =>
            {
                BF_App.DebugLog("[BF_Platform] InitBilling connected: " + isConnected);
                didConnected?.Invoke(isConnected);
            });
        }

        public bool IsConnectedBilling()
        {
            return UM_InAppPurchaseManager.Instance.IsConnected;
        }

        public List<UM_InAppProduct> GetInAppProducts()
        {
            return UM_InAppPurchaseManager.Instance.InAppProducts;
        }

        /// <summary>
        /// Buys the product; didSuccess runs only when it is paid, didFail gets the store's reason. Input is
        /// blocked (Popup_ScreenDontTouch) until the store answers.
        /// </summary>
        public void Purchase(string productID, Action didSuccess, Action<string> didFail = null)
        {
            // Blocks input before the store is asked; the popup is closed in the callback before
            // didSuccess or didFail runs.
            BF_PopupManager.Instance.OpenPopupScreenDontTouch();
            UM_InAppPurchaseManager.Instance.Purchase(productID, result =>
            {
                BF_PopupManager.Instance.ClosePopupScreenDontTouch();
                // Logs the product, outcome and error for every answer, success or not.
                BF_App.DebugLog("[BF_Platform] Purchase " + productID + " success: " + result.isSuccess + " " + result.Error);
                if (result.isSuccess)
                    didSuccess?.Invoke();
                else
                    didFail?.Invoke(result.Error);
            });
        }
        #endregion

        #region Advertise
        public void LoadAndShowInterstitialAd()
        {
            // Interstitials go through AdSystem, not the ad manager used for banners below.
            AdSystem.ShowInterstitial();
        }

        public int CreateAndShowBanner(TextAnchor anchor)
        {
            // The returned id is what HideBanner, ShowBanner and DestroyBanner take.
            return UM_AdManager.Instance.CreateAdBanner(anchor);
        }

        public void HideBanner(int bannerID)
        {
            UM_AdManager.Instance.HideBanner(bannerID);
        }

        public void ShowBanner(int bannerID)
        {
            UM_AdManager.Instance.ShowBanner(bannerID);
        }

        public void DestroyBanner(int bannerID)
        {
            UM_AdManager.Instance.DestroyBanner(bannerID);
        }
        #endregion

        #region Multi
        public bool IsConnectedMulti()
        {
            return GooglePlayManager.Instance.IsConnected;
        }

        public void ConnectMulti(Action didConnected)
        {
            // Only success reaches didConnected; a failed connection is logged and nobody else is
            // told.
            GooglePlayManager.Instance.Connect(isConnected =>
            {
                BF_App.DebugLog("[BF_Platform] ConnectMulti: " + isConnected);
                if (isConnected)
                    didConnected?.Invoke();
            });
        }

        public void DisconnectMulti(Action didDisconnected)
        {
            GooglePlayManager.Instance.Disconnect();
            // As with Logout, the action runs straight after the request without waiting.
            didDisconnected?.Invoke();
        }

        public void ShowWatingMultiRoom()
        {
            GooglePlayRTM.Instance.ShowWaitingRoomIntent();
        }

        public void LeaveRoomMulti(Action didExit)
        {
            GooglePlayRTM.Instance.LeaveRoom();
            // Packets still waiting from the room just left are dropped so they cannot reach the
            // receiver of a later match.
            m_pendingMultiData.Clear();
            didExit?.Invoke();
        }

        /// <summary>
        /// Auto-matches with min..max other players: didFindMatch reports joining a room, didUpdateRoom runs when
        /// its players change, didStart once the room is full enough to play.
        /// </summary>
        public void FindMatchMulti(int minPlayers, int maxPlayers, Action<bool> didFindMatch, Action didUpdateRoom, Action didStart)
        {
            // Stored before matching starts so the room events that follow reach these callbacks;
            // a later call replaces them.
            m_didFindMatch = didFindMatch;
            m_didUpdateRoom = didUpdateRoom;
            m_didStartMulti = didStart;
            // Hooked before FindMatch so no early room event is missed.
            ListenRoom();
            GooglePlayRTM.Instance.FindMatch(minPlayers, maxPlayers);
        }

        public void InviteFriendsMulti(int minPlayers, int maxPlayers)
        {
            // Invitations use the same hooked events but keep whatever callbacks the last
            // FindMatchMulti stored.
            ListenRoom();
            GooglePlayRTM.Instance.OpenInvitationBoxUI(minPlayers, maxPlayers);
        }

        /// <summary>Sends the text to the other players; didReceiveData(sender name, text) gets what they send.</summary>
        public void SendMultiData(string data, Action<string, string> didReceiveData)
        {
            // Hooked here too, so sending without an earlier match call still receives replies.
            ListenRoom();
            m_didReceiveMultiData = didReceiveData;
            // Waiting packets are handed to the new receiver before this send goes out.
            if (m_didReceiveMultiData != null && m_pendingMultiData.Count > 0)
            {
                // Copied and cleared before the calls, so a receiver that calls LeaveRoomMulti,
                // which clears the list, does not change it while it is being walked.
                var pending = m_pendingMultiData.ToArray();
                m_pendingMultiData.Clear();
                foreach (var packet in pending)
                    m_didReceiveMultiData(packet.Key, packet.Value);
            }
            // Sent as UTF-8 bytes, matching the UTF-8 decoding in ListenRoom.
            GooglePlayRTM.Instance.SendDataToAll(Encoding.UTF8.GetBytes(data));
        }

        public T UnPacking<T>(string data)
        {
            // Fills T's serializable fields from the JSON text, such as a string received through
            // SendMultiData's receiver.
            return JsonUtility.FromJson<T>(data);
        }

        private void ListenRoom()
        {
            var rtm = GooglePlayRTM.Instance;
            // Returning here when this instance is already hooked keeps handlers from being added
            // twice and packets from being delivered twice.
            if (m_rtm == rtm)
                return;
            m_rtm = rtm;
            // Each handler reads its field when the event fires rather than capturing a callback
            // now.
            rtm.ActionJoinedRoom += isJoined => m_didFindMatch?.Invoke(isJoined);
            rtm.ActionRoomUpdated += () => m_didUpdateRoom?.Invoke();
            rtm.ActionRoomConnected += () => m_didStartMulti?.Invoke();
            rtm.ActionDataRecieved += (sender, bytes) =>
            {
                // Decoded as UTF-8, the same encoding SendMultiData uses.
                string text = Encoding.UTF8.GetString(bytes);
                // Packets that come before anyone listens wait for the first SendMultiData.
                if (m_didReceiveMultiData != null)
                    m_didReceiveMultiData(sender.DisplayName, text);
                else
                    m_pendingMultiData.Add(new KeyValuePair<string, string>(sender.DisplayName, text));
            };
        }
        #endregion
    }
}
