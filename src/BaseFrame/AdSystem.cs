using System;
using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// The game's ads (Ultimate Mobile ads): interstitials, shown when reserved or asked for, and rewarded videos
    /// whose callback runs once the video was watched. Ads need the network.
    /// </summary>
    public class AdSystem : BF_Singleton_MonoBehaviour<AdSystem>
    {
        /// <summary>The state a rewarded callback gets: the video was watched to the end.</summary>
        public const int REWARD_STATE_FINISHED = 2;

        private readonly List<Action> m_prepareShow = new List<Action>();
        private bool m_reservedInterstitial;
        private Action<string, int> m_didRewarded;
        private bool m_waitingVideo;

        /// <summary>Whether an interstitial waits to be shown.</summary>
        public bool IsReserved
        {
            get { return m_reservedInterstitial; }
        }

        private static bool IsNetwork()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }

        /// <summary>Reserves an interstitial: it loads now and shows as soon as it is ready (one per reservation).</summary>
        public static void Reserve()
        {
            if (!IsNetwork())
                return;
            Instance.m_reservedInterstitial = true;
            UM_AdManager.Instance.LoadInterstitialAd();
        }

        public static void CancelReservation()
        {
            Instance.m_reservedInterstitial = false;
        }

        /// <summary>Shows an interstitial now if one is loaded, else as soon as it has loaded.</summary>
        public static void ShowInterstitial()
        {
            if (!IsNetwork())
                return;
            var ads = UM_AdManager.Instance;
            if (ads.IsInterstitialReady && !ads.IsShowing)
            {
                Instance.ShowLoadedInterstitial();
            }
            else
            {
                Instance.m_reservedInterstitial = true;
                ads.LoadInterstitialAd();
            }
        }

        /// <summary>The action runs each time, just before an interstitial shows.</summary>
        public static void RegisterPrepareShow(Action prepare)
        {
            if (prepare != null)
                Instance.m_prepareShow.Add(prepare);
        }

        public void TryLoadRewardVideo()
        {
            if (IsNetwork())
                UM_AdManager.Instance.LoadRewardedVideo();
        }

        /// <summary>Plays a rewarded video (loading it first if needed); didRewarded(placement, state) runs once it was watched.</summary>
        public void ShowRewardVideo(Action<string, int> didRewarded)
        {
            if (!IsNetwork())
            {
                BF_App.DebugLog("[AdSystem] ShowRewardVideo: no network");
                return;
            }
            m_didRewarded = didRewarded;
            var ads = UM_AdManager.Instance;
            if (ads.IsRewardedVideoReady && !ads.IsShowing)
            {
                ShowLoadedVideo();
            }
            else
            {
                m_waitingVideo = true;
                ads.LoadRewardedVideo();
            }
        }

        private void Update()
        {
            var ads = UM_AdManager.Instance;
            if (ads.IsShowing)
                return;
            if (m_waitingVideo && ads.IsRewardedVideoReady)
                ShowLoadedVideo();
            else if (m_reservedInterstitial && ads.IsInterstitialReady)
                ShowLoadedInterstitial();
        }

        private void ShowLoadedInterstitial()
        {
            m_reservedInterstitial = false;
            foreach (var prepare in m_prepareShow.ToArray())
                prepare();
            UM_AdManager.Instance.ShowInterstitialAd(isShown => BF_App.DebugLog("[AdSystem] interstitial closed, shown: " + isShown));
        }

        private void ShowLoadedVideo()
        {
            m_waitingVideo = false;
            var didRewarded = m_didRewarded;
            m_didRewarded = null;
            UM_AdManager.Instance.ShowRewardedVideo((placement, isWatched) =>
            {
                BF_App.DebugLog("[AdSystem] rewarded video closed, watched: " + isWatched);
                if (isWatched)
                    didRewarded?.Invoke(placement, REWARD_STATE_FINISHED);
            });
        }
    }

    /// <summary>The older name of the interstitial reservation in AdSystem.</summary>
    public class BF_CombineAds : BF_Singleton_MonoBehaviour<BF_CombineAds>
    {
        public void SetReservationAdMob(bool isReserve)
        {
            if (isReserve)
                AdSystem.Reserve();
            else
                AdSystem.CancelReservation();
        }

        public bool GetReservationAdMob()
        {
            return AdSystem.Instance.IsReserved;
        }
    }
}
