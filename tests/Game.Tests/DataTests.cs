/*
 * Checks that every item or sponsor index named by the game's tables points at a row of the kind
 * the inventory would make of that index. The test first gathers each named index together with
 * its source table and row. It then looks each one up in tbl_sponsor or tbl_item and compares that
 * row's type with the kind KindOf derives. Rows that also state their own type, in tbl_reward and
 * tbl_adShop, have that type checked as well. Every mismatch is gathered into one list, so a
 * single run reports all bad rows.
 */
using System.Collections.Generic;
using System.Linq;
using BaseFrame;
using SYSAFEN;
using Xunit;

namespace Game.Tests
{
    /// <summary>Rows that name items and sponsors name them as the code reads them.</summary>
    public class DataTests : GameTest
    {
        readonly BF_Table m_table = new BF_Table();

        public DataTests()
        {
            // Each test instance loads the tables itself, before the test reads them.
            m_table.Load();
        }

        /// <summary>The kind the inventory makes of an index: AddSponsorItem's bands (800 cap … 1600 uniform, so
        /// the type is index/100) and AddItem's (400 line, 500/600/700 capsules, 10000 lure); anything else is lost.</summary>
        static RewardItemType KindOf(int index)
        {
            // For an index the sponsor check accepts, 1203 gives type 12. For an item index, 450
            // gives 4, 10000 gives Lure, and 300 falls through to None.
            if (InventoryViewModel.IsSponsorIndex(index)) return (RewardItemType)(index / 100);
            if (index >= 10000) return RewardItemType.Lure;
            if (index >= 400 && index < 800) return (RewardItemType)(index / 100);
            return RewardItemType.None;
        }

        [Fact]
        public void EveryRewardIndexIsARowOfTheKindItsIndexGives()
        {
            var named = new List<(string from, int index)>();
            named.AddRange(m_table.GetTblSponsor().Keys.Select(i => ("tbl_sponsor", i)));
            foreach (var r in m_table.GetTblPackage().Values) named.AddRange(r.itemList.Select(i => ("tbl_package " + r.index, i)));
            // Only the reward boxes with these four ids are checked.
            foreach (var id in new[] { 10, 20, 30, 40 })
            {
                var box = m_table.GetTblRewardBox(id);
                named.AddRange(box.itemLists.Concat(box.sponsorLists).Select(i => ("tbl_rewardBox " + id, i)));
            }
            // Only the third entry of tbl_user's itemLists names an item, and 0 there means the
            // level gives none.
            foreach (var r in m_table.GetTblUser().Values.Where(r => r.itemLists[2] != 0)) named.Add(("tbl_user " + r.level, r.itemLists[2]));
            foreach (var r in m_table.GetTblFishInfo().Values) named.AddRange(r.luckyItemList.Select(i => ("tbl_fishInfo " + r.index, i)));
            // Distinct checks each rule once, however many stages list it; a stage without rules
            // counts as an empty list.
            foreach (int rule in m_table.GetTblStage().Values.SelectMany(s => s.TournmentRuleList ?? new int[0]).Distinct())
                foreach (var field in typeof(tbl_tournamentRule).GetFields().Where(f => f.Name.StartsWith("rewardList")))
                {
                    // Every rewardList field is read by reflection, so a new field with that
                    // prefix is checked with no change here.
                    var list = (int[])field.GetValue(m_table.GetTblTournamentRule(rule));
                    named.AddRange(list.Take(2).Where(i => i > 0).Select(i => ("tbl_tournamentRule " + rule, i)));
                }
            foreach (var r in m_table.GetTblQuest().Values)
                named.AddRange((r.rewardItemIdList ?? new int[0]).Append(r.rewardSponsorId).Where(i => i > 0).Select(i => ("tbl_quest " + r.index, i)));

            // Rows that also say the kind: the level-up rewards and the ad shop (gold 0, diamond 19, aquarium 18 apart).
            var failures = new List<string>();
            // Aquarium slots index tbl_aquarium rather than an item, and gold entries name no row,
            // so neither goes into the named list.
            foreach (var r in m_table.GetTblReward().Values)
                for (int i = 0; i < r.typeList.Length; i++)
                    if (r.typeList[i] == (int)RewardItemType.AquariumSlot) { if (!m_table.GetTblAquarium(r.indexList[i]).hasValue) failures.Add("tbl_reward " + r.index + ": aquarium " + r.indexList[i]); }
                    else if (r.typeList[i] != (int)RewardItemType.Gold) { named.Add(("tbl_reward " + r.index, r.indexList[i])); if (r.typeList[i] != (int)KindOf(r.indexList[i])) failures.Add("tbl_reward " + r.index + ": type " + r.typeList[i] + " for " + r.indexList[i]); }
            foreach (var r in m_table.GetTblAdShop().Values)
                if (r.itemType == (int)RewardItemType.Gold ? r.itemIndex != 0 : r.itemType == (int)RewardItemType.Diamond ? r.itemIndex != -1 : r.itemType != (int)KindOf(r.itemIndex))
                    failures.Add("tbl_adShop " + r.index + ": type " + r.itemType + " for " + r.itemIndex);

            foreach (var (from, index) in named)
            {
                var kind = KindOf(index);
                bool sponsor = InventoryViewModel.IsSponsorIndex(index);
                bool found = sponsor ? m_table.GetTblSponsor(index).hasValue : m_table.GetTblItem(index).hasValue;
                // The type is read even for a missing row, so that the failure message can show
                // it.
                int rowType = sponsor ? m_table.GetTblSponsor(index).type : m_table.GetTblItem(index).type;
                if (kind == RewardItemType.None || !found || rowType != (int)kind)
                    failures.Add(string.Format("{0}: {1} is {2}, its row {3} type {4}", from, index, kind, found ? "has" : "missing,", rowType));
            }
            // Distinct merges repeated messages, such as one index listed twice in the same row.
            Assert.Empty(failures.Distinct());
        }
    }
}
