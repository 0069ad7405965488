using System;
using System.Collections.Generic;
using Facebook.Unity;
using IgaworksUnityAOS;

namespace BaseFrame
{
    /// <summary>
    /// The platform services under their newer names: Game (sign-in, billing, leaderboard, achievements; the same
    /// service as BF_Platform), Adbrix (analytics; BF_Analytics is the older name) and Facebook (app events).
    /// </summary>
    public static class PlatformService
    {
        public static class Game
        {
            public static bool IsLoggedIn() { return BF_Platform.Instance.IsLogin(); }

            public static string PlayerId { get { return BF_Platform.Instance.PlayerId; } }

            public static string PlayerName { get { return BF_Platform.Instance.PlayerName; } }

            /// <summary>Logs in from the game; the callback gets whether it worked.</summary>
            public static void Login(Action<bool> didLogin)
            {
                BF_Platform.Instance.Login(ePlatformLoginPos.InGame, () => didLogin?.Invoke(true), () => didLogin?.Invoke(false));
            }

            public static bool IsConnectedBilling() { return BF_Platform.Instance.IsConnectedBilling(); }

            /// <summary>The store's products in the shop's order.</summary>
            public static InAppProduct[] GetInAppProducts()
            {
                var products = BF_Platform.Instance.GetInAppProducts();
                var result = new InAppProduct[products.Count];
                for (int i = 0; i < products.Count; i++)
                    result[i] = new InAppProduct(products[i]);
                return result;
            }

            /// <summary>Buys the product at that place in the shop's order; the callback gets whether it was paid.</summary>
            public static void Purchase(int productIndex, Action<bool> didPurchase)
            {
                var products = BF_Platform.Instance.GetInAppProducts();
                if (productIndex < 0 || productIndex >= products.Count)
                {
                    BF_App.DebugLog("[PlatformService] Purchase: no product at " + productIndex);
                    didPurchase?.Invoke(false);
                    return;
                }
                BF_Platform.Instance.Purchase(products[productIndex].id, () => didPurchase?.Invoke(true), error => didPurchase?.Invoke(false));
            }

            public static void SubmitScore(string leaderboardId, long score)
            {
                BF_Platform.Instance.SubmitScore(leaderboardId, score, null, null);
            }

            public static void CheckAchievement(int level) { BF_Platform.Instance.CheckAchievement(level); }
        }

        /// <summary>Adbrix analytics events.</summary>
        public static class Adbrix
        {
            /// <summary>An activity (retention) event, e.g. "BUYgold1".</summary>
            public static void AdbrixRetention(string activityName)
            {
                if (string.IsNullOrEmpty(activityName))
                    return;
                BF_App.DebugLog("[Adbrix] retention " + activityName);
                IgaworksUnityPluginAOS.Adbrix.retention(activityName);
            }

            /// <summary>A new user's funnel step (first-time experience), e.g. "TutoStart".</summary>
            public static void AdbirxNewUserSession(string activityName)
            {
                if (string.IsNullOrEmpty(activityName))
                    return;
                BF_App.DebugLog("[Adbrix] new user session " + activityName);
                IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(activityName);
            }
        }

        /// <summary>Facebook app events.</summary>
        public static class Facebook
        {
            public static void LogPurchase(FBPurchaseParam param)
            {
                if (param == null)
                    return;
                var parameters = new Dictionary<string, object> { { "fb_content_id", param.productId } };
                FB.LogPurchase(param.priceAmount, param.priceCurrency, parameters);
            }
        }
    }

    /// <summary>The older name of PlatformService.Adbrix.</summary>
    public class BF_Analytics : BF_Singleton_MonoBehaviour<BF_Analytics>
    {
        public void AdbrixRetention(string activityName) { PlatformService.Adbrix.AdbrixRetention(activityName); }

        public void AdbirxNewUserSession(string activityName) { PlatformService.Adbrix.AdbirxNewUserSession(activityName); }
    }
}
