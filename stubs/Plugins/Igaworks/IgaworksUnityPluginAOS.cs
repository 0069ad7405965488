// Stand-in for the IGAWorks Adbrix / LiveOps Unity plug-in, IgaworksUnityAOS.IgaworksUnityPluginAOS (not the real
// SDK): analytics events and the push service switch are recorded in Calls (tests read it) and logged; nothing is
// sent anywhere.
using System.Collections.Generic;
using UnityEngine;

namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static readonly List<string> Calls = new List<string>();

        private static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("[Igaworks] " + call);
        }

        public static class Adbrix
        {
            /// <summary>A retention (activity) event.</summary>
            public static void retention(string activityName) => Record("retention " + activityName);

            /// <summary>A new user's first-time-experience (funnel) event.</summary>
            public static void firstTimeExperience(string activityName) => Record("firstTimeExperience " + activityName);
        }

        public static class LiveOps
        {
            public static bool ServiceEnabled { get; private set; } = true;

            /// <summary>Turns the LiveOps push service on or off.</summary>
            public static void enableService(bool enable)
            {
                ServiceEnabled = enable;
                Record("LiveOps.enableService " + enable);
            }
        }
    }
}
