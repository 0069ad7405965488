// Stand-in for the Facebook SDK for Unity's app events, Facebook.Unity.FB (not the real SDK): purchases logged
// are recorded in Calls (tests read it) and logged; nothing is sent anywhere.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        public static readonly List<string> Calls = new List<string>();

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            string call = "LogPurchase " + logPurchase.ToString(CultureInfo.InvariantCulture) + " " + currency;
            if (parameters != null)
                foreach (var p in parameters)
                    call += " " + p.Key + "=" + p.Value;
            Calls.Add(call);
            Debug.Log("[FB] " + call);
        }
    }
}
