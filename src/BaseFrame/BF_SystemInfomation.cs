using System.Globalization;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// What the device is.
    /// </summary>
    public static class BF_SystemInfomation
    {
        /// <summary>The device's own id: a guest's save is kept under it.</summary>
        public static string USER_ID
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }

        public static bool IsIPhone()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }

    public static class BF_DeviceLocale
    {
        /// <summary>The device's country code (e.g. "US", "KR").</summary>
        public static string GetCountry()
        {
            var culture = CultureInfo.CurrentCulture;
            if (string.IsNullOrEmpty(culture.Name) || !culture.Name.Contains("-"))
                return Application.systemLanguage == SystemLanguage.Korean ? "KR" : "US";
            return new RegionInfo(culture.Name).TwoLetterISORegionName;
        }
    }
}
