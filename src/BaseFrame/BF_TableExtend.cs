namespace BaseFrame
{
	/// <summary>
	/// Names of table rows for display. A row's text key is "&lt;table&gt;_name_&lt;index&gt;" in the table's
	/// text category; when there is no text for it, the row's own name field is shown.
	/// </summary>
	public static class BF_TableExtend
	{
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
			string text = BF_Singleton<BF_Localization>.Instance.GetText(key, category);
			if (!string.IsNullOrEmpty(text) && text != key)
				return text;
			return string.IsNullOrEmpty(rowName) ? key : rowName;
		}
	}
}
