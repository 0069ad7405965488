/*
 * Reads each data table from a JSON file under Resources into its own dictionary, keyed by an int
 * computed from each row, and answers lookups from those dictionaries. LoadSteps lists one load
 * action per table; LoadAll runs them in that order, yielding after each one, and Load drains the
 * same enumerator in a single call. LoadTable clears the dictionary, deserializes the rows, marks
 * each row's hasValue by reflection and stores it under its key. Lookups never throw on a missing
 * id but return a default row. The dictionary getters hand out the live dictionaries, so a reload
 * changes what callers already hold.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;

namespace BaseFrame
{
	/// <summary>
	/// The game's data tables. Each tbl_* table is read from Resources/Table/&lt;tbl_name&gt;.json, a JSON
	/// array of rows whose field names are those of the row struct. A lookup that finds no row gives
	/// the default row (hasValue false, numbers 0, arrays null).
	/// </summary>
	public class BF_Table : BF_Singleton<BF_Table>
	{
		/// <summary>
		/// Prefix relative to a Resources folder; Resources.Load takes the path without the .json
		/// extension.
		/// </summary>
		public const string TABLE_PATH = "Table/";

		/// <summary>
		/// False before the first load, and reset to false while a load is running.
		/// </summary>
		private bool m_isComplete;

		/// <summary>
		/// Readonly and filled in place, since LoadTable clears and refills each one, so references
		/// given out by the getters stay valid across reloads.
		/// </summary>
		private readonly Dictionary<int, tbl_adShop> m_tblAdShop = new Dictionary<int, tbl_adShop>();
		private readonly Dictionary<int, tbl_ai> m_tblAi = new Dictionary<int, tbl_ai>();
		private readonly Dictionary<int, tbl_aquarium> m_tblAquarium = new Dictionary<int, tbl_aquarium>();
		private readonly Dictionary<int, tbl_badge> m_tblBadge = new Dictionary<int, tbl_badge>();
		private readonly Dictionary<int, tbl_eventGroup> m_tblEventGroup = new Dictionary<int, tbl_eventGroup>();
		private readonly Dictionary<int, tbl_fishInfo> m_tblFishInfo = new Dictionary<int, tbl_fishInfo>();
		private readonly Dictionary<int, tbl_fishStatus> m_tblFishStatus = new Dictionary<int, tbl_fishStatus>();
		private readonly Dictionary<int, tbl_item> m_tblItem = new Dictionary<int, tbl_item>();
		private readonly Dictionary<int, tbl_levelupEvent> m_tblLevelupEvent = new Dictionary<int, tbl_levelupEvent>();
		private readonly Dictionary<int, tbl_package> m_tblPackage = new Dictionary<int, tbl_package>();
		private readonly Dictionary<int, tbl_pool> m_tblPool = new Dictionary<int, tbl_pool>();
		private readonly Dictionary<int, tbl_quest> m_tblQuest = new Dictionary<int, tbl_quest>();
		private readonly Dictionary<int, tbl_reward> m_tblReward = new Dictionary<int, tbl_reward>();
		private readonly Dictionary<int, tbl_rewardBox> m_tblRewardBox = new Dictionary<int, tbl_rewardBox>();
		private readonly Dictionary<int, tbl_shop> m_tblShop = new Dictionary<int, tbl_shop>();
		private readonly Dictionary<int, tbl_sponsor> m_tblSponsor = new Dictionary<int, tbl_sponsor>();
		private readonly Dictionary<int, tbl_stage> m_tblStage = new Dictionary<int, tbl_stage>();
		private readonly Dictionary<int, tbl_tournamentRule> m_tblTournamentRule = new Dictionary<int, tbl_tournamentRule>();
		private readonly Dictionary<int, tbl_user> m_tblUser = new Dictionary<int, tbl_user>();

		/// <summary>The number of tables LoadAll reads (one step each).</summary>
		public int TableCount { get { return LoadSteps().Length; } }

		/// <summary>True once every table has been read.</summary>
		public bool IsTableComplete()
		{
			return m_isComplete;
		}

		/// <summary>Reads every table at once.</summary>
		public void Load()
		{
			// Runs all 19 table loads on the calling frame; use LoadAll as a coroutine to spread
			// them over frames.
			IEnumerator loading = LoadAll();
			while (loading.MoveNext()) { }
		}

		/// <summary>Reads the tables one a step; each step yields how many tables are done.</summary>
		public IEnumerator LoadAll()
		{
			// Reset first so that a reload reports incomplete until its last step finishes.
			m_isComplete = false;
			Action[] steps = LoadSteps();
			for (int i = 0; i < steps.Length; ++i)
			{
				steps[i]();
				// Yields the count of finished tables: the 1st step yields 1 and the 19th yields
				// 19, so a progress bar can use the value divided by TableCount.
				yield return i + 1;
			}
			// Reached only if the enumerator runs to the end; a coroutine stopped partway leaves
			// the flag false.
			m_isComplete = true;
		}

		/// <summary>
		/// Builds a new array on every call, so TableCount also allocates; the order here is the
		/// load order.
		/// </summary>
		private Action[] LoadSteps()
		{
			return new Action[]
			{
				() => LoadTable("tbl_adShop", m_tblAdShop, r => r.index),
				() => LoadTable("tbl_ai", m_tblAi, r => r.index),
				() => LoadTable("tbl_aquarium", m_tblAquarium, r => r.index),
				() => LoadTable("tbl_badge", m_tblBadge, r => r.index),
				() => LoadTable("tbl_eventGroup", m_tblEventGroup, r => r.index),
				() => LoadTable("tbl_fishInfo", m_tblFishInfo, r => r.index),
				// A fish's status row is found by its statusType plus its level.
				() => LoadTable("tbl_fishStatus", m_tblFishStatus, r => r.statusType + r.level),
				() => LoadTable("tbl_item", m_tblItem, r => r.index),
				() => LoadTable("tbl_levelupEvent", m_tblLevelupEvent, r => r.index),
				() => LoadTable("tbl_package", m_tblPackage, r => r.index),
				() => LoadTable("tbl_pool", m_tblPool, r => r.index),
				() => LoadTable("tbl_quest", m_tblQuest, r => r.index),
				() => LoadTable("tbl_reward", m_tblReward, r => r.index),
				() => LoadTable("tbl_rewardBox", m_tblRewardBox, r => r.index),
				() => LoadTable("tbl_shop", m_tblShop, r => r.index),
				() => LoadTable("tbl_sponsor", m_tblSponsor, r => r.index),
				() => LoadTable("tbl_stage", m_tblStage, r => r.index),
				() => LoadTable("tbl_tournamentRule", m_tblTournamentRule, r => r.index),
				// Users are looked up by level.
				() => LoadTable("tbl_user", m_tblUser, r => r.level),
			};
		}

		/// <summary>Fills one table from its JSON file; each row read gets hasValue true.</summary>
		private static void LoadTable<T>(string tableName, Dictionary<int, T> table, Func<T, int> key) where T : struct
		{
			// Cleared first, so a missing or empty file leaves an empty table rather than rows
			// from an earlier load.
			table.Clear();
			TextAsset asset = Resources.Load<TextAsset>(TABLE_PATH + tableName);
			if (asset == null)
			{
				Debug.LogWarning("[BF_Table] missing table " + tableName);
				return;
			}

			// Malformed JSON throws here and ends the whole load; a file containing only null
			// gives null rows.
			List<T> rows = JsonConvert.DeserializeObject<List<T>>(asset.text);
			if (rows == null)
				return;

			// Looked up as a public field; a row type without one is stored with no mark.
			FieldInfo hasValue = typeof(T).GetField("hasValue");
			foreach (T row in rows)
			{
				// The field is set on a boxed copy and then unboxed, because calling SetValue on
				// the struct variable itself would box it and change only a temporary copy.
				object boxed = row;
				if (hasValue != null)
					hasValue.SetValue(boxed, true);
				T marked = (T)boxed;
				// The key is taken from the marked row; for tbl_fishStatus, statusType 100 with
				// level 3 gives key 103.
				int id = key(marked);
				// Duplicate keys are not an error: the warning is logged and the later row
				// replaces the earlier one.
				if (table.ContainsKey(id))
					Debug.LogWarning(string.Format("[BF_Table] {0}: row {1} stands twice, the last one is kept", tableName, id));
				table[id] = marked;
			}
		}

		private static T Find<T>(Dictionary<int, T> table, int id) where T : struct
		{
			T row;
			// A miss gives default(T), with hasValue false, numbers 0 and references null, so
			// callers test hasValue instead of null.
			return table.TryGetValue(id, out row) ? row : default(T);
		}

		public tbl_adShop GetTblAdShop(int index) { return Find(m_tblAdShop, index); }
		/// <summary>
		/// Returns the live dictionary, not a copy; adding or removing entries changes the table
		/// for every caller.
		/// </summary>
		public Dictionary<int, tbl_adShop> GetTblAdShop() { return m_tblAdShop; }

		public tbl_ai GetTblAi(int index) { return Find(m_tblAi, index); }
		/// <summary>
		/// Counts rows by key, so duplicate indexes in the file are counted once.
		/// </summary>
		public int GetTblAiCount() { return m_tblAi.Count; }

		public tbl_aquarium GetTblAquarium(int index) { return Find(m_tblAquarium, index); }
		public Dictionary<int, tbl_aquarium> GetTblAquarium() { return m_tblAquarium; }

		public tbl_badge GetTblBadge(int index) { return Find(m_tblBadge, index); }
		public Dictionary<int, tbl_badge> GetTblBadge() { return m_tblBadge; }

		public tbl_eventGroup GetTblEventGroup(int index) { return Find(m_tblEventGroup, index); }

		public tbl_fishInfo GetTblFishInfo(int index) { return Find(m_tblFishInfo, index); }
		public Dictionary<int, tbl_fishInfo> GetTblFishInfo() { return m_tblFishInfo; }

		/// <summary>The status row of statusType + level.</summary>
		public tbl_fishStatus GetTblFishStatus(int statusTypeAndLevel) { return Find(m_tblFishStatus, statusTypeAndLevel); }

		public tbl_item GetTblItem(int index) { return Find(m_tblItem, index); }
		public Dictionary<int, tbl_item> GetTblItem() { return m_tblItem; }

		public tbl_levelupEvent GetTblLevelUpEvent(int index) { return Find(m_tblLevelupEvent, index); }
		public Dictionary<int, tbl_levelupEvent> GetTblLevelUpEvent() { return m_tblLevelupEvent; }

		public tbl_package GetTblPackage(int index) { return Find(m_tblPackage, index); }
		public Dictionary<int, tbl_package> GetTblPackage() { return m_tblPackage; }

		public tbl_pool GetTblPool(int index) { return Find(m_tblPool, index); }
		public Dictionary<int, tbl_pool> GetTblPool() { return m_tblPool; }

		public tbl_quest GetTblQuest(int index) { return Find(m_tblQuest, index); }
		public Dictionary<int, tbl_quest> GetTblQuest() { return m_tblQuest; }

		public tbl_reward GetTblReward(int index) { return Find(m_tblReward, index); }
		public Dictionary<int, tbl_reward> GetTblReward() { return m_tblReward; }

		/// <summary>A world's reward box has the id world / 1000.</summary>
		public tbl_rewardBox GetTblRewardBox(int index) { return Find(m_tblRewardBox, index); }

		public tbl_shop GetTblShop(int index) { return Find(m_tblShop, index); }
		public Dictionary<int, tbl_shop> GetTblShop() { return m_tblShop; }

		public tbl_sponsor GetTblSponsor(int index) { return Find(m_tblSponsor, index); }
		public Dictionary<int, tbl_sponsor> GetTblSponsor() { return m_tblSponsor; }

		public tbl_stage GetTblStage(int index) { return Find(m_tblStage, index); }
		public Dictionary<int, tbl_stage> GetTblStage() { return m_tblStage; }

		public tbl_tournamentRule GetTblTournamentRule(int index) { return Find(m_tblTournamentRule, index); }

		/// <summary>The row of a player level (1 to 60).</summary>
		public tbl_user GetTblUser(int level) { return Find(m_tblUser, level); }
		/// <summary>
		/// Keyed by level, not index; a level with no row is simply absent.
		/// </summary>
		public Dictionary<int, tbl_user> GetTblUser() { return m_tblUser; }
	}
}
