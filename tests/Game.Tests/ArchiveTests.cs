using BaseFrame;
using SYSAFEN;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The fish archive: per-stage lists, the catch-count and full-collection gold, world paging.</summary>
    public class ArchiveTests : UiTest
    {
        static FishArchiveViewModel Archive => BF_App.Ioc.GetInstance<FishArchiveViewModel>();

        /// <summary>A landing as the result screen records it in the archive.</summary>
        static void Catch(int fishId, int stage, float weight = 1f)
        {
            Archive.AddArchiveFish(fishId, stage, 10000, 1, 30f, weight, 0, 0, FishGradeType.A);
            Archive.AddRedMarkNotificationIcon();
        }

        static string Slot(int stage, int fishId) => $"Archive_Content_{stage}/Archive_fish_slot{fishId}";

        // a fish caught twice offers its species gold in its slot; taking it moves to the next step.
        [Fact]
        public void SecondCatchOffersTheSpeciesGoldAndTakingItMovesToTheNextStep()
        {
            Catch(1102, 11000);
            Catch(1102, 11000, 2.5f);
            Assert.NotNull(Active("_archiveRedMark"));
            Assert.NotNull(Active("_sideMenuRedMark"));

            Click("_archiveButton");
            Assert.Equal("Sand Pier", TextOf("Archive_Stage_name_Title_Text"));
            // one species of the stage's four (the tutorial's fish among them)
            Assert.Equal("1/4", TextOf("Archive_World_fish_get_counter_Text"));
            // the slot at position 1 is picked: the caught fish's best catch
            Assert.Equal("Flathead", TextOf("Archive_Fish_Name_Text_Popup"));
            Assert.Equal("Lure used", TextOf("Archive_Use_lure_title_Text"));
            Assert.Equal("2.50", TextOf("Archive_Fish_weight_value_Text"));
            Assert.Null(Active(Slot(11000, 1101) + "/m_rewardButton"));

            Click(Slot(11000, 1102) + "/m_rewardButton");
            Click("_okButton");

            Assert.Equal(600, Player.Gold.Value);
            Assert.Equal("0/5", TextOf(Slot(11000, 1102) + "/m_rewardCnt/Archive_Button_Reward_counter_Text"));
            Assert.Null(Active(Slot(11000, 1102) + "/m_rewardButton"));
            Assert.Null(Active("_archiveRedMark"));
            Assert.Null(Active("_sideMenuRedMark"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FullCollectionPaysTheStageGoldOnce()
        {
            foreach (var fish in new[] { 1201, 1202, 1203 }) Catch(fish, 12000);

            Click("_archiveButton");
            // the red mark sends the archive to the stage whose reward waits
            Assert.Equal("3/3", TextOf("Archive_World_fish_get_counter_Text"));
            Click("Archive_StatgeReward_complete_img");
            Click("_okButton");

            Assert.Equal(510, Player.Gold.Value);
            Assert.NotNull(Active("Archive_StatgeReward_complete_mark"));
            Assert.Null(Active("Archive_World_fish_get_counter_Text"));
            Assert.True(BF_App.Ioc.GetInstance<StageViewModel>().GetArchiveAllFishReward(12000));

            // back again, the stage shows its mark and no reward
            Click("_backButton");
            Click("_archiveButton");
            Host.Execute("wait 0.1");
            Click("Button_NextWorld");
            Assert.Equal("Dune Bay", TextOf("Archive_Stage_name_Title_Text"));
            Assert.Null(Active("Archive_StatgeReward_complete_img"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WorldPagingWrapsBothWaysAndAFishCaughtElsewhereStaysDark()
        {
            Catch(1101, 12000);
            Click("_archiveButton");

            Click("Button_PrevWorld");
            Assert.NotNull(Active("Archive_Scroll View_43000"));
            Assert.Null(Active("Archive_Scroll View_11000"));
            Click("Button_NextWorld");
            Assert.NotNull(Active("Archive_Scroll View_11000"));
            // 1101 was caught on another stage: here it is not caught
            Click(Slot(11000, 1101));
            Assert.Equal("----- -----", TextOf("Archive_Fish_Name_Text_Popup"));
            Assert.Equal(Color.black, Active("fish3dModelAnchor").GetComponentInChildren<Renderer>().material.GetColor("_Color"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void LureReactionListsTheRecommendedLuresAndBackClosesIt()
        {
            Click("_archiveButton");
            Click("Archive_Button_LureReaction");

            Assert.NotNull(Active("Lure_slot0"));
            Assert.NotNull(Active("Lure_slot1"));
            Assert.Null(Active("Lure_slot2"));
            Assert.Contains("Flathead", TextOf("Lure_reaction_title_text"));

            Host.Execute("key Escape");
            Assert.Null(Active("Lure_reaction_popup"));
            Assert.Equal(BF_Enum.eGameUi.Archive_Ui, Nav.GetCurrentGameUi());
            Assert.Empty(Engine.Errors);
        }
    }
}
