/*
 * Holds one ranking entry and turns its record value into display text according to the tournament
 * rule. GetRecord picks a formatter for each rule. Counts are floored to whole numbers. Weights
 * and lengths are converted to the current global unit and rounded to two decimals. Rule None
 * shows a fixed placeholder.
 */
using System.Collections.Generic;
using EVVONEX;
using UnityEngine;

namespace LORNEREX
{
    public class TournamentRankRecordItem
    {
        public int Rank;
        public string Name;
        public string FlagName;
        public List<float> ScoreValues = new List<float>();
        public float RecordValue;
        public BF_Enum.eTournamentRule RuleUnit;
    }

    public static class TournamentRankRecordItemExtension
    {
        public static string GetRuleUnit(this TournamentRankRecordItem item)
        {
            return item.RuleUnit.GetUnitByRule(true);
        }

        public static string GetRecord(this TournamentRankRecordItem item)
        {
            // True only when RecordValue is float.MaxValue or within float epsilon of it. For the
            // two Approximate rules the record then shows as "-".
            var isInvalid = Mathf.Abs(float.MaxValue - item.RecordValue) < Mathf.Epsilon;
            switch (item.RuleUnit)
            {
                case BF_Enum.eTournamentRule.None:
                    return "--.--";
                case BF_Enum.eTournamentRule.Amount:
                    // Floors rather than rounds, e.g. 4.9 shows as "4".
                    return Mathf.FloorToInt(item.RecordValue).ToString();
                case BF_Enum.eTournamentRule.SumWeight:
                    return GetWeightString(item);
                case BF_Enum.eTournamentRule.SumLength:
                    return GetLengthString(item);
                case BF_Enum.eTournamentRule.ApproximateWeight:
                    return isInvalid ? "-" : GetWeightString(item);
                case BF_Enum.eTournamentRule.ApproximateLength:
                    return isInvalid ? "-" : GetLengthString(item);
                case BF_Enum.eTournamentRule.Kind:
                    return Mathf.FloorToInt(item.RecordValue).ToString();
                default:
                    // Any rule value not listed above throws instead of returning text.
                    throw new System.ArgumentOutOfRangeException("item", item, null);
            }
        }

        private static string GetWeightString(TournamentRankRecordItem item)
        {
            // Reads the global current weight unit at call time, so the same item renders
            // differently after that setting changes.
            return BF_Util.GetSRoundedTotheSecondDecimal(
                    BF_Util.WeightUnitConverter(item.RecordValue, BB_GlobalData.curUnitWeight));
        }

        private static string GetLengthString(TournamentRankRecordItem item)
        {
            return BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(item.RecordValue,
                    BB_GlobalData.curUnitLengthFish));
        }
    }
}
