using System;
using UnityEngine;
using static BaseFrame.BF_Enum;

namespace BaseFrame
{
    /// <summary>
    /// Number formatting, unit conversion, random picks and the network check.
    /// </summary>
    public static class BF_Util
    {
        private const float KG_TO_LBS = 2.20462f;
        private const float M_TO_YD = 1.09361f;

        /// <summary>12345 → "12,345".</summary>
        public static string GetThousandCommaText(int value)
        {
            return value.ToString("#,##0");
        }

        /// <summary>Two decimals, rounded.</summary>
        public static string GetSRoundedTotheSecondDecimal(float value)
        {
            return Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString("0.00");
        }

        /// <summary>Two decimals, cut (not rounded) at the second.</summary>
        public static string RoundToSecond(float value)
        {
            return (Math.Truncate(value * 100f) / 100f).ToString("0.00");
        }

        /// <summary>A weight kept in kg, in the chosen unit.</summary>
        public static float WeightUnitConverter(float kg, eWeightUnit unit)
        {
            return unit == eWeightUnit.lbs ? kg * KG_TO_LBS : kg;
        }

        /// <summary>A fish length kept in cm, in the chosen unit.</summary>
        public static float LenghFishUnitConverter(float cm, eLengthUnit unit)
        {
            switch (unit)
            {
                case eLengthUnit.yd: return cm / 100f * M_TO_YD;
                default: return cm;
            }
        }

        /// <summary>A distance kept in m, in the chosen unit.</summary>
        public static float LenghCommonUnitConverter(float m, eLengthUnit unit)
        {
            switch (unit)
            {
                case eLengthUnit.cm: return m * 100f;
                case eLengthUnit.yd: return m * M_TO_YD;
                default: return m;
            }
        }

        /// <summary>Picks an index with the given weights (they need not add up to 100).</summary>
        public static int ProbabilityRandom(float[] probs)
        {
            float total = 0;
            foreach (var p in probs)
                total += p;

            float point = UnityEngine.Random.value * total;
            for (int i = 0; i < probs.Length; i++)
            {
                if (point < probs[i])
                    return i;
                point -= probs[i];
            }
            return probs.Length - 1;
        }

        /// <summary>True with the given chance (0 to 1).</summary>
        public static bool ProbabilityRandom(float probability)
        {
            return UnityEngine.Random.value < probability;
        }

        /// <summary>Copies a component's serialized values onto a new one of the same type on the target.</summary>
        public static T CopyComponent<T>(T original, GameObject destination) where T : Component
        {
            var copy = destination.AddComponent(original.GetType());
            foreach (var field in original.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                    field.SetValue(copy, field.GetValue(original));
            }
            return (T)copy;
        }

        /// <summary>min ≤ result ≤ max.</summary>
        public static int RandomRangeInclusive(int min, int max)
        {
            return UnityEngine.Random.Range(min, max + 1);
        }

        /// <summary>min ≤ result &lt; max.</summary>
        public static int RandomRange(int min, int max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        public static float RandomRange(float min, float max)
        {
            return UnityEngine.Random.Range(min, max);
        }

        /// <summary>True when the device has a network; with showPopup, tells the player when it has none.</summary>
        public static bool CheckConnectNetwork(bool showPopup = false)
        {
            bool connected = Application.internetReachability != NetworkReachability.NotReachable;
            if (!connected && showPopup)
                BF_PopupManager.Instance.OpenNotice(ePopupType.Notice1, BF_Localization.Instance.GetTextCommon("Common_Notify_L"), BF_Localization.Instance.GetTextPopup("Popup_NetworkError"));
            return connected;
        }

        /// <summary>The angle in degrees from one point to another, on the screen plane.</summary>
        public static float GetAngle(Vector3 from, Vector3 to)
        {
            var d = to - from;
            return Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
        }

        public static string GetMarketUrl(string androidId, string iosId)
        {
            return Application.platform == RuntimePlatform.IPhonePlayer
                ? "itms-apps://itunes.apple.com/app/id" + iosId
                : "market://details?id=" + androidId;
        }
    }

    public static class BF_Time
    {
        /// <summary>The time now; utc for times kept in the save.</summary>
        public static DateTime GetNowDateTime(bool utc = false)
        {
            return utc ? DateTime.UtcNow : DateTime.Now;
        }

        /// <summary>Seconds left of a span of `seconds` that started at `start`, not below zero.</summary>
        public static float DoElapsedTime(DateTime start, double seconds)
        {
            var left = seconds - (GetNowDateTime() - start).TotalSeconds;
            return (float)Math.Max(0, left);
        }
    }
}
