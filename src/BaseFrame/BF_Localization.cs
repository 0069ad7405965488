using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// Texts by key, category and language. Each category is one file,
    /// Resources/Localization/&lt;eTextCategory name&gt;.json: {"KEY": {"English": "...", "Korean": "..."}},
    /// language names as in BF_Define.aLanguage. A missing language falls back to English, a missing key
    /// returns the key itself. The language is kept in PlayerPrefs (BF_Define.KEY_SETTING_LANGUAGE, the
    /// index in BF_Define.aLanguage); without one it follows Application.systemLanguage.
    /// </summary>
    public class BF_Localization : BF_Singleton<BF_Localization>
    {
        public const string RESOURCE_PATH = "Localization/";
        public const string DEFAULT_LANGUAGE = "English";

        // category -> key -> language -> text
        private readonly Dictionary<eTextCategory, Dictionary<string, Dictionary<string, string>>> m_texts =
            new Dictionary<eTextCategory, Dictionary<string, Dictionary<string, string>>>();
        // Keys already reported missing, so each is logged once.
        private readonly HashSet<string> m_missingKeys = new HashSet<string>();
        private string m_currentLanguage;

        public BF_Localization()
        {
            m_currentLanguage = LoadLanguage();
        }

        #region Load

        /// <summary>
        /// Reads the saved language and every category file. BF_App calls it while loading data;
        /// a category not loaded yet is otherwise read on its first use.
        /// </summary>
        public void LoadData()
        {
            m_currentLanguage = LoadLanguage();
            m_texts.Clear();
            m_missingKeys.Clear();

            foreach (eTextCategory category in Enum.GetValues(typeof(eTextCategory)))
            {
                if (category != eTextCategory.Null)
                    GetCategory(category);
            }
        }

        private Dictionary<string, Dictionary<string, string>> GetCategory(eTextCategory _category)
        {
            Dictionary<string, Dictionary<string, string>> texts;
            if (m_texts.TryGetValue(_category, out texts))
                return texts;

            TextAsset asset = Resources.Load<TextAsset>(RESOURCE_PATH + _category.ToString());
            if (asset != null)
                texts = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(asset.text);

            // A category without a file has no texts: its keys show as themselves.
            if (texts == null)
                texts = new Dictionary<string, Dictionary<string, string>>();

            m_texts[_category] = texts;
            return texts;
        }

        #endregion

        #region Language

        public string GetCurrentLanguage()
        {
            return m_currentLanguage;
        }

        /// <summary>
        /// Switches to one of BF_Define.aLanguage and saves it for the next start.
        /// </summary>
        public void SetCurrentLanguage(string _language)
        {
            int index = Array.IndexOf(BF_Define.aLanguage, _language);
            if (index < 0)
            {
                Debug.LogWarningFormat("[BF_Localization] unknown language: {0}", _language);
                return;
            }

            m_currentLanguage = _language;
            PlayerPrefs.SetInt(BF_Define.KEY_SETTING_LANGUAGE, index);
            PlayerPrefs.Save();
        }

        private static string LoadLanguage()
        {
            if (PlayerPrefs.HasKey(BF_Define.KEY_SETTING_LANGUAGE))
            {
                int index = PlayerPrefs.GetInt(BF_Define.KEY_SETTING_LANGUAGE, -1);
                if (index >= 0 && index < BF_Define.aLanguage.Length)
                    return BF_Define.aLanguage[index];
            }
            return GetSystemLanguage();
        }

        /// <summary>
        /// The aLanguage entry for the device language, matched by letters only
        /// ("ChineseTraditional" = "Chinese (Traditional)", "French" = "French (France)"); else English.
        /// </summary>
        private static string GetSystemLanguage()
        {
            string system = Application.systemLanguage.ToString();

            foreach (string language in BF_Define.aLanguage)
            {
                string letters = OnlyLetters(language);
                if (letters == system || letters.StartsWith(system, StringComparison.Ordinal))
                    return language;
            }
            return DEFAULT_LANGUAGE;
        }

        private static string OnlyLetters(string _text)
        {
            var chars = new List<char>(_text.Length);
            foreach (char c in _text)
            {
                if (char.IsLetter(c))
                    chars.Add(c);
            }
            return new string(chars.ToArray());
        }

        #endregion

        #region Text

        /// <summary>
        /// The text of a key in the current language, else in English, else the key itself.
        /// </summary>
        public string GetText(string _key, eTextCategory _category)
        {
            if (string.IsNullOrEmpty(_key))
                return string.Empty;

            Dictionary<string, string> languages;
            if (GetCategory(_category).TryGetValue(_key, out languages) && languages != null)
            {
                string text;
                if (languages.TryGetValue(m_currentLanguage, out text) && string.IsNullOrEmpty(text) == false)
                    return text;
                if (languages.TryGetValue(DEFAULT_LANGUAGE, out text) && string.IsNullOrEmpty(text) == false)
                    return text;
            }

            if (m_missingKeys.Add(_category + "/" + _key))
                Debug.LogWarningFormat("[BF_Localization] no text: {0} ({1})", _key, _category);
            return _key;
        }

        public string GetTextCommon(string _key) { return GetText(_key, eTextCategory.Common); }
        public string GetTextPopup(string _key) { return GetText(_key, eTextCategory.Popup); }
        public string GetTextTip(string _key) { return GetText(_key, eTextCategory.Tip); }
        public string GetTextSponsor(string _key) { return GetText(_key, eTextCategory.Sponsor); }
        public string GetTextArchive(string _key) { return GetText(_key, eTextCategory.Archive); }
        public string GetTextCommonFish(string _key) { return GetText(_key, eTextCategory.CommonFish); }
        public string GetTextIngame(string _key) { return GetText(_key, eTextCategory.Ingame); }
        public string GetTextWorldMap(string _key) { return GetText(_key, eTextCategory.WorldMap); }
        public string GetTextStage(string _key) { return GetText(_key, eTextCategory.Stage); }
        public string GetTextTblItem(string _key) { return GetText(_key, eTextCategory.tbl_item); }
        public string GetTextTblFishInfo(string _key) { return GetText(_key, eTextCategory.tbl_fishInfo); }
        public string GetTextTblStage(string _key) { return GetText(_key, eTextCategory.tbl_stage); }
        public string GetTextTblQuest(string _key) { return GetText(_key, eTextCategory.tbl_quest); }
        public string GetTextTblBadge(string _key) { return GetText(_key, eTextCategory.tbl_badge); }

        /// <summary>
        /// Package texts live in the Shop category (no category of their own).
        /// </summary>
        public string GetTextTblPackage(string _key) { return GetText(_key, eTextCategory.Shop); }

        #endregion
    }
}
