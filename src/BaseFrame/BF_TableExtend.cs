using System;

namespace BaseFrame
{
	/// <summary>
	/// Names of table rows for display. A row's text key is "&lt;table&gt;_name_&lt;index&gt;" in the table's
	/// text category; the localization sets TextLookup to answer it. Without a lookup, or when the
	/// lookup has no text, the row's own name field is shown.
	/// </summary>
	public static class BF_TableExtend
	{
		/// <summary>(key, category) to text; null or empty means no text for the key.</summary>
		public static Func<string, eTextCategory, string> TextLookup;

		public static string GetName(this tbl_item row)
		{
			return GetText(string.Format("tbl_item_name_{0}", row.index), eTextCategory.tbl_item, row.name);
		}

		public static string GetName(this tbl_fishInfo row)
		{
			return GetText(string.Format("tbl_fishInfo_name_{0}", row.index), eTextCategory.tbl_fishInfo, row.name);
		}

		public static string GetName(this tbl_stage row)
		{
			return GetText(string.Format("tbl_stage_name_{0}", row.index), eTextCategory.tbl_stage, row.name);
		}

		private static string GetText(string key, eTextCategory category, string rowName)
		{
			string text = TextLookup != null ? TextLookup(key, category) : null;
			if (!string.IsNullOrEmpty(text))
				return text;
			return string.IsNullOrEmpty(rowName) ? key : rowName;
		}
	}
}
