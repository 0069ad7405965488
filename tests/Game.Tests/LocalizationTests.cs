/*
 * Switches BF_Localization between languages and looks up text by category. The tests check that
 * the chosen language is kept past the instance, that an unsupported language falls back to
 * English, and that a missing key, or a key asked for in the wrong category, comes back as the key
 * itself. Dispose sets English again so no language carries into later tests.
 */
using BaseFrame;
using Xunit;

namespace Game.Tests
{
    public class LocalizationTests : GameTest
    {
        private static BF_Localization Loc => BF_Singleton<BF_Localization>.Instance;

        [Fact]
        public void TextFollowsTheChosenLanguageAndIsKeptForTheNextStart()
        {
            // Each test loads the text data itself before any lookup.
            Loc.LoadData();

            Loc.SetCurrentLanguage("Korean");
            Assert.Equal("골드", Loc.GetTextCommon("Common_Title_Gold_L"));
            // A brand-new instance reports Korean, so the choice is stored outside the singleton,
            // ready for the next start.
            Assert.Equal("Korean", new BF_Localization().GetCurrentLanguage());

            Loc.SetCurrentLanguage("English");
            Assert.Equal("Gold", Loc.GetTextCommon("Common_Title_Gold_L"));
            Assert.Equal("Sand Pier", Loc.GetTextTblStage("tbl_stage_name_11000"));
        }

        [Fact]
        public void MissingLanguageFallsBackToEnglishAndMissingKeyShowsTheKey()
        {
            Loc.LoadData();
            Loc.SetCurrentLanguage("Japanese");

            Assert.Equal("Gold", Loc.GetTextCommon("Common_Title_Gold_L"));
            Assert.Equal("Common_No_Such_Key", Loc.GetTextCommon("Common_No_Such_Key"));
            // A key is found only in its own category.
            Assert.Equal("Common_Title_Gold_L", Loc.GetTextPopup("Common_Title_Gold_L"));
        }

        public override void Dispose()
        {
            // Set before the base cleanup drops the singleton, while it can still write the
            // setting.
            Loc.SetCurrentLanguage("English");
            base.Dispose();
        }
    }
}
