namespace SYSAFEN
{
    /// <summary>
    /// The in-game actions a function quest counts; the values are the codes of tbl_quest.functionType.
    /// </summary>
    public enum QuestConditionType
    {
        None = 0,
        FuncArrowEvent = 1,
        FuncLureGood = 2,
        FuncLurePerfect = 3,
        FuncBigChance = 4,
        FuncReel5 = 5,
        FuncReel8 = 6,
        FuncReel9 = 7,
        FuncReel11 = 8,
        FuncReel12 = 9,
        FuncReel13 = 10,
        FuncRelease = 11,
        FuncSell = 12,
        FuncContain = 13,
        FuncContinue = 14,
        FuncRetry = 15,
        FuncSpecial = 16,
        FuncLucky = 17,
    }

    /// <summary>
    /// The quests of a scenario stage: three scenario chains, the final quest they open, and the repeat quest.
    /// </summary>
    public enum StageQuestType
    {
        Scenario,
        Final,
        Repeat,
    }
}
