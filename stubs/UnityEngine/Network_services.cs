// Headless engine stand-in (not Unity): WWWForm, the fields of an HTTP form post, sent url-encoded.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public partial class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) => m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());

        /// <summary>The fields as an application/x-www-form-urlencoded body.</summary>
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in m_fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        public Dictionary<string, string> headers => new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
    }
}
