/*
 * Plain data holders describe tournaments and their rewards: TournamentGroup pairs the player's
 * last joined tournament with the ongoing one, each TournamentInfo carries its state, deadlines,
 * rank records and reward rows, and RewardItemDesc bundles a reward with its texture for display.
 */
using System.Collections.Generic;
using BaseFrame;
using UnityEngine;
using System;

namespace SYSAFEN
{
	public class RewardItemDesc
	{
		public int Index;
		public int Amount;
		public Texture Texture;
		public RewardItemType Type;

		/// <summary>
		/// Leaves every field at its default: zero, null texture, first enum value.
		/// </summary>
		public RewardItemDesc() { }

		public RewardItemDesc(int index, int amount, Texture texture, RewardItemType type)
		{
			Index = index;
			Amount = amount;
			Texture = texture;
			Type = type;
		}
	}

	[Serializable]
	public class TournamentInfo
	{
		public int Index;
		public BF_Enum.eTournameState State;
		public int WorldMapId;
		public DateTime PreparingFinishTime;
		public DateTime ProgressFinishTime;
		public bool Rewarded;
		public bool Joined;
		public int ChallengesCount;

		/// <summary>
		/// Readonly fixes only the list reference, so callers fill or clear it in place; the 20 is
		/// initial capacity, not a limit.
		/// </summary>
		public readonly List<TournamentRankRecordItem> RankRecords = new List<TournamentRankRecordItem>(20);

		public readonly List<TournamentRewardItemDesc> RewardList = new List<TournamentRewardItemDesc>(10);
	}


	public class TournamentRewardItemDesc
	{
		public int ItemType;
		public int ItemIndex;
		public int ItemAmount;
		public int MoneyIndex;
		public int MoneyAmount;
		public int XpAmount;
	}

	[Serializable]
	public class TournamentGroup
	{
		public TournamentInfo LastTournament;               // last tournament a player joined
		public TournamentInfo Tournament;                   // on going ( preparing, progress ) tournament
		public DateTime LastCatchTime;                      // last catch time of a last tournament a player joined
	}
}
