/*
 * Checks the table loader on its own BF_Table instance. The instance is not complete before Load
 * and is complete after it, and rows are looked up by id. An id that is not in the data gives a
 * row with hasValue false and default fields.
 */
using BaseFrame;
using Xunit;

namespace Game.Tests
{
    public class TableTests : GameTest
    {
        [Fact]
        public void TablesLoadFromResourcesAndAnswerById()
        {
            var table = new BF_Table();
            Assert.False(table.IsTableComplete());

            table.Load();

            Assert.True(table.IsTableComplete());
            tbl_stage stage = table.GetTblStage(11000);
            Assert.True(stage.hasValue);
            Assert.Equal(1, stage.stageType);
            Assert.True(table.GetTblStage(10000).hasValue);
            Assert.True(table.GetTblPool(stage.poolIndex).hasValue);
            Assert.Equal("Map", table.GetTblPool(stage.poolIndex).category);
            tbl_item lure = table.GetTblItem(10000);
            Assert.True(lure.hasValue);
            Assert.Equal(10000, lure.index);
            Assert.NotEmpty(lure.fishFavor);
            // These counts depend on the shipped data: 16 stages and 60 user levels.
            Assert.Equal(16, table.GetTblStage().Count);
            Assert.Equal(60, table.GetTblUser().Count);
            // The total experience must rise from level 1 to level 2.
            Assert.True(table.GetTblUser(2).exp_total > table.GetTblUser(1).exp_total);
            Assert.Equal(stage.fishListGeneral[0], table.GetTblFishInfo(stage.fishListGeneral[0]).index);
        }

        [Fact]
        public void MissingIdGivesEmptyRow()
        {
            var table = new BF_Table();
            table.Load();

            // 99999 is not an item id, so the lookup returns an empty row instead of throwing.
            tbl_item missing = table.GetTblItem(99999);

            Assert.False(missing.hasValue);
            Assert.Equal(0, missing.index);
            Assert.Null(missing.fishFavor);
        }
    }
}
