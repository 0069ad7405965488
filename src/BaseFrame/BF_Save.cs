using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Local string data, kept in PlayerPrefs.
    /// </summary>
    public static class BF_Save
    {
        public static void SaveStringLocalData(string key, string data)
        {
            PlayerPrefs.SetString(key, data);
            PlayerPrefs.Save();
        }

        public static void SaveStringLocalData(string key, object data)
        {
            SaveStringLocalData(key, JsonUtility.ToJson(data));
        }

        public static string LoadStringLocalData(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty);
        }

        /// <summary>Reads the player's cloud save: didLoad gets it (null when there is none), didFail runs when it cannot be read.</summary>
        public static void LoadCloudData(System.Action<string> didLoad, System.Action didFail)
        {
            BF_Platform.Instance.LoadCloudData(didLoad, didFail);
        }
    }

    /// <summary>
    /// PlayerPrefs with bools.
    /// </summary>
    public static class BF_PlayerPrefs
    {
        public static bool GetBool(string key, bool defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static void DeleteKey(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
}
