/*
 * Holds one ranking entry and formats its record for display according to the tournament rule it
 * belongs to.
 */
using System;
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
	public class TournamentRankRecordItem
	{
		public int Rank;
		public string Name;
		public string FlagName;
		public float RecordValue;
		public BF_Enum.eTournamentRule RuleUnit;
		public bool IsPlayer;
		/// <summary>
		/// Not read by the formatting below.
		/// </summary>
		public List<float> ScoreValues = new List<float>();
	}

	public static class TournamentRankRecordItemExtension
	{
		public static string GetRuleUnit(this TournamentRankRecordItem item)
		{
			// The unit text comes from the rule, with true passed to GetUnitByRule.
			return item.RuleUnit.GetUnitByRule(true);
		}

		public static string GetRecord(this TournamentRankRecordItem item)
		{
			// This is true only when RecordValue equals float.MaxValue, because neighbouring
			// floats at that magnitude differ by far more than Mathf.Epsilon. The approximate
			// rules then show "-" instead of a number.
			bool isNoneApproximateValue = Mathf.Abs(float.MaxValue - item.RecordValue) < Mathf.Epsilon;
			
			switch (item.RuleUnit)
			{
				case BF_Enum.eTournamentRule.None:
					return "--.--";
				case BF_Enum.eTournamentRule.Amount:
					// The count is floored, so 3.9 prints "3".
					return Mathf.FloorToInt(item.RecordValue).ToString();
				case BF_Enum.eTournamentRule.SumWeight:
					// The stored value is converted to the current weight unit before
					// RoundToSecond formats it. The length rules do the same with the current fish
					// length unit.
					return BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(item.RecordValue, BB_GlobalData.curUnitWeight));
				case BF_Enum.eTournamentRule.SumLength:
					return BF_Util.RoundToSecond(BF_Util.LenghFishUnitConverter(item.RecordValue, BB_GlobalData.curUnitLengthFish));
				case BF_Enum.eTournamentRule.ApproximateWeight:
					return isNoneApproximateValue
						? "-"
						: BF_Util.RoundToSecond(
							BF_Util.WeightUnitConverter(item.RecordValue, BB_GlobalData.curUnitWeight));
				case BF_Enum.eTournamentRule.ApproximateLength:
					return isNoneApproximateValue
						? "-"
						: BF_Util.RoundToSecond(
							BF_Util.LenghFishUnitConverter(item.RecordValue, BB_GlobalData.curUnitLengthFish));
				case BF_Enum.eTournamentRule.Kind:
					return Mathf.FloorToInt(item.RecordValue).ToString();
				default:
					// Any rule not listed throws instead of returning text.
					throw new ArgumentOutOfRangeException(nameof(item), item, null);
			}
		}
	}
}
