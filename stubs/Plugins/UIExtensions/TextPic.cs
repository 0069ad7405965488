// Stand-in for Unity UI Extensions' TextPic (not the package): a Text whose <a href=name>label</a> links report
// a click through onHrefClick. Nothing is drawn, so a click on the text goes to its first link.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
    public class TextPic : Text, IPointerClickHandler
    {
        [Serializable] public class HrefClickEvent : UnityEvent<string> { }

        /// <summary>A sprite shown for a &lt;quad name=…&gt; tag.</summary>
        [Serializable]
        public struct IconName
        {
            public string name;
            public Sprite sprite;
            public Vector2 offset;
            public Vector2 scale;
        }

        /// <summary>A link in the text: its name (href) and the label shown.</summary>
        public class HrefInfo
        {
            public string name;
            public string label;
            public int startIndex, endIndex;
        }

        static readonly Regex s_href = new Regex(@"<a href=([^>\n\s]+)>(.*?)</a>", RegexOptions.Singleline);

        [SerializeField] HrefClickEvent m_OnHrefClick = new HrefClickEvent();
        public IconName[] inspectorIconList = new IconName[0];
        public float ImageScalingFactor = 1;
        public string hyperlinkColor = "blue";
        public Vector2 imageOffset = Vector2.zero;

        public HrefClickEvent onHrefClick { get => m_OnHrefClick; set => m_OnHrefClick = value; }

        /// <summary>The links of the current text, in order.</summary>
        public List<HrefInfo> hrefs
        {
            get
            {
                var list = new List<HrefInfo>();
                foreach (Match m in s_href.Matches(text ?? ""))
                    list.Add(new HrefInfo { name = m.Groups[1].Value.Trim('"', '\''), label = m.Groups[2].Value, startIndex = m.Index, endIndex = m.Index + m.Length });
                return list;
            }
        }

        /// <summary>The text as shown: links as their labels.</summary>
        public string shownText => s_href.Replace(text ?? "", "$2");

        public void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive()) return;
            var links = hrefs;
            if (links.Count > 0) m_OnHrefClick.Invoke(links[0].name);
        }
    }
}
