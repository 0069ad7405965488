/*
 * Loads and saves player data keyed by BF_DataManager.platformID. A platform id with no save gets
 * a new one (500 gold, level 1, stage 11000). Each id keeps its own data. A version-one PlayerData
 * stored as JSON under KEY_USER_DATA + "_" + id is turned into the current bundle when loaded.
 */
using System.Collections.Generic;
using BaseFrame;
using SYSAFEN;
using Xunit;

namespace Game.Tests
{
    public class SaveTests : GameTest
    {
        [Fact]
        public void FirstLoadMakesNewSaveAndSecondLoadReadsItBack()
        {
            var data = BF_DataManager.Instance;
            // Sets which save the next load reads and the next save writes.
            data.platformID = "player-1";
            data.LoadPlayerLocalData();
            Assert.Equal(500, data.playerData.PlayerGroup.gold);
            Assert.Equal(1, data.playerData.PlayerGroup.level);
            Assert.Equal(11000, data.playerData.PlayStateGroup.lastStageIndex);

            data.playerData.PlayerGroup.gold = 1234;
            data.playerData.StageGroup.stageStateDict[12000] = new StageGroupBundle.StageState { stageIndex = 12000, isUnlocked = true };
            // Writes player-1's changes before the id switches; the reload of player-1 below
            // depends on it.
            data.SavePlayerLocalData();

            data.platformID = "player-2";
            data.LoadPlayerLocalData();
            // player-2 gets its own new save, with none of player-1's 1234 gold.
            Assert.Equal(500, data.playerData.PlayerGroup.gold);

            data.platformID = "player-1";
            data.LoadPlayerLocalData();
            // Both the changed gold and the added stage 12000 entry come back.
            Assert.Equal(1234, data.playerData.PlayerGroup.gold);
            Assert.True(data.playerData.StageGroup.stageStateDict[12000].isUnlocked);
        }

        [Fact]
        public void VersionOneSaveIsMovedIntoTheCurrentForm()
        {
            // A save in the old flat form, with player fields, a world map list and a stage
            // dictionary.
            var v1 = new PlayerData { nickName = "Old", level = 7, gold = 900, lastStageIndex = 12000 };
            // Index 0 of the list, which becomes world key 10000.
            v1.worldMapInfoList.Add(new WorldMapInfo
            {
                licenseQuest = new QuestInfo { questIndex = 3, isQuestReward = new List<bool> { true }, questCount = new List<int> { 4 } },
                worldMapRewardCount = 2,
            });
            v1.stageInfoList[11000] = new StageInfo
            {
                stageIndex = 11000, stageUnlock = true, sellCount = 5,
                repeatQuestData = new QuestInfo { questIndex = 9, isQuestReward = new List<bool> { false }, questCount = new List<int> { 1 } },
                finalQuestData = new QuestInfo { questIndex = 10, isQuestReward = new List<bool> { false }, questCount = new List<int> { 0 } },
            };
            // Stores the raw JSON under the key that platform id "old" reads.
            BF_Save.SaveStringLocalData(BF_Define.KEY_USER_DATA + "_old", Newtonsoft.Json.JsonConvert.SerializeObject(v1));

            var data = BF_DataManager.Instance;
            data.platformID = "old";
            data.LoadPlayerLocalData();

            var bundle = data.playerData;
            // After the move the bundle carries the current BundleVersion.
            Assert.Equal(PlayerBundleV2.BundleVersion, bundle.version);
            Assert.Equal("Old", bundle.PlayerGroup.nickName);
            Assert.Equal(7, bundle.PlayerGroup.level);
            Assert.Equal(12000, bundle.PlayStateGroup.lastStageIndex);
            // World i of the old list becomes key (i + 1) * 10000, keeping the first quest record.
            Assert.Equal(4, bundle.QuestGroup.licenseQuestDict[10000].recordValue);
            Assert.True(bundle.QuestGroup.licenseQuestDict[10000].isReceivableReward);
            Assert.Equal(2, bundle.WorldMapGroup.rewardDict[10000].worldMapRewardCount);
            Assert.True(bundle.StageGroup.stageStateDict[11000].isUnlocked);
            // The repeat quest keeps its index, 9, under the same stage key.
            Assert.Equal(9, bundle.QuestGroup.stageQuestDict[11000].repeat.questIndex);
            // CleanUp ran: the null notification dictionary of the old save is now empty.
            Assert.NotNull(bundle.NotificationGroup.notificationDict);
        }
    }
}
