using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Vibration of the device, on or off by the saved setting (BF_Define.KEY_SETTING_VIBRATION, on by default).
    /// </summary>
    public static class BF_Vibration
    {
        /// <summary>Length of a vibration when the caller gives none, in milliseconds.</summary>
        public const int DEFAULT_MILLISECONDS = 50;

        /// <summary>Vibrations made so far (not counting those skipped while the setting is off).</summary>
        public static int Count { get; private set; }

        /// <summary>Length of the last vibration made, in milliseconds.</summary>
        public static int LastMilliseconds { get; private set; }

        public static bool LoadOnOff()
        {
            return PlayerPrefs.GetInt(BF_Define.KEY_SETTING_VIBRATION, 1) == 1;
        }

        public static void SetVibration(bool on)
        {
            PlayerPrefs.SetInt(BF_Define.KEY_SETTING_VIBRATION, on ? 1 : 0);
            PlayerPrefs.Save();
        }

        public static void Vibrate()
        {
            Vibrate(DEFAULT_MILLISECONDS);
        }

        public static void Vibrate(int milliseconds)
        {
            if (!LoadOnOff())
                return;
            Count++;
            LastMilliseconds = milliseconds;
            Debug.Log(string.Format("[BF_Vibration] Vibrate {0}ms", milliseconds));
            Handheld.Vibrate();
        }
    }
}
