/*
 * Runs the life cycle of a world map's tournament stored in a TournamentGroup. Init creates a
 * locked tournament with placeholder rankings. Each CheckState call moves it from Locked to
 * Preparing once the matching stage unlocks, from Preparing to InProgress when the ready time
 * ends, and from InProgress to a newly organized next tournament when play time ends. Organizing
 * archives or drops the finished tournament, stamps new finish times from the rule table, and
 * rebuilds the NPC ranking and reward list. The remaining methods turn a rule record into
 * localized title, explanation and unit text.
 */
using System;
using System.Linq;
using BaseFrame;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SYSAFEN
{
	public static class TournamentGroupExtension
	{
		/// <summary>
		/// Both the current and the last tournament start Locked with Index equal to the world map
		/// id; because the state is Locked, GenerateNpcs writes only placeholder rows and the
		/// SumWeight argument has no effect.
		/// </summary>
		public static void Init(this TournamentGroup group, int worldMapId)
		{
			group.LastTournament = new TournamentInfo
			{
				Index = worldMapId,
				State = BF_Enum.eTournameState.Locked,
				WorldMapId = worldMapId
			};

			group.Tournament = new TournamentInfo
			{
				Index = worldMapId,
				State = BF_Enum.eTournameState.Locked,
				WorldMapId = worldMapId
			};

			group.LastCatchTime = GetNowTime();

            SetRewardList(group.Tournament);
            GenerateNpcs(BF_Enum.eTournamentRule.SumWeight, group.Tournament);
        }

		/// <summary>
		/// Returns true when the state changed during this call and false otherwise; the unlocking
		/// stage id is the world map id plus 1000.
		/// </summary>
		public static bool CheckState(this TournamentGroup group)
		{
			if ((group.Tournament.State == BF_Enum.eTournameState.Locked))
			{
                var stageVM = BF_App.Ioc.GetInstance<StageViewModel>();
                var unLock = stageVM.GetStageUnlock(group.Tournament.WorldMapId + 1000);
				if (unLock)
				{
					OrganizeTournament(group);
					group.Tournament.State = BF_Enum.eTournameState.Preparing;

					Debug.LogFormat("[Tournament] Preparing {0}", group.Tournament.Index);

                    return true;
                }
			}
			else if (group.Tournament.State == BF_Enum.eTournameState.Preparing)
			{
				var preRemainTime = group.Tournament.PreparingFinishTime - GetNowTime();
				if (preRemainTime.TotalSeconds <= 0.0)
				{
					group.Tournament.State = BF_Enum.eTournameState.InProgress;

					Debug.LogFormat("[Tournament] InProgress {0}", group.Tournament.Index);

                    return true;
				}
			}
			else if (group.Tournament.State == BF_Enum.eTournameState.InProgress)
			{
				var now = GetNowTime();
				// This is how far now is past ProgressFinishTime, which is positive once the play
				// period is over.
				var progressRemainTime = now - group.Tournament.ProgressFinishTime;
				if (progressRemainTime.TotalSeconds > 0.0)
				{
					OrganizeTournament(group);
					group.Tournament.State = BF_Enum.eTournameState.Preparing;

					// After organizing, PreparingFinishTime is now plus the new ready time, so
					// preRemainTime equals that ready time and the overdue time is charged against
					// it. With 600 s ready and 900 s overdue, StampTime(600) puts
					// PreparingFinishTime at now and the state jumps to InProgress. With 200 s
					// overdue, StampTime(200) leaves 400 s of preparation. Equal values skip both
					// branches.
					var preRemainTime = group.Tournament.PreparingFinishTime - now;
					if (progressRemainTime.TotalSeconds - preRemainTime.TotalSeconds > 0)
					{
						group.StampTime(preRemainTime);
						group.Tournament.State = BF_Enum.eTournameState.InProgress;
					}
					else if (preRemainTime.TotalSeconds > progressRemainTime.TotalSeconds)
					{
						group.StampTime(progressRemainTime);
					}

					Debug.LogFormat("[Tournament] Preparing {0}", group.Tournament.Index);

                    return true;
				}
			}

            return false;
        }

		/// <summary>
		/// FinishTournament must run first because it replaces group.Tournament. The stamp, NPCs
		/// and rewards then apply to the new tournament, whose rule type comes from the table row
		/// for its index.
		/// </summary>
		private static void OrganizeTournament(this TournamentGroup group)
		{
			group.FinishTournament();
            group.StampTime();
			var ruleRecord = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(group.Tournament.Index);
			var tornagbose = (BF_Enum.eTournamentRule)ruleRecord.ruleType;
			GenerateNpcs(tornagbose, group.Tournament);
            SetRewardList(group.Tournament);
		}

		private static void FinishTournament(this TournamentGroup group)
		{
			// A locked tournament keeps its index when organized; any other state advances the
			// index.
			var newIndex = group.Tournament.Index;
			if (group.Tournament.State != BF_Enum.eTournameState.Locked)
			{
                newIndex = GetNextTournamentIndex(group.Tournament);
			}

			// If the last tournament has at least one challenge and an unclaimed reward, it is
			// kept so that reward is not lost; otherwise the current tournament becomes the
			// finished last one.
			if (!group.IsRewardable())
			{
                // last 대회에 대한 보상 조건충족 실패
				group.LastTournament = group.Tournament;
                group.LastTournament.State = BF_Enum.eTournameState.Finished;
			}

            // The new index is the world map id plus the advanced index mod 8, so tournaments
            // cycle through eight offsets; e.g. Index 20007 gives 7 + 1 = 8, and 8 % 8 = 0 lands
            // on the world map id itself.
            group.Tournament = new TournamentInfo
			{
				Index = group.LastTournament.WorldMapId + (newIndex % 8),
				State = BF_Enum.eTournameState.Preparing,
				WorldMapId = group.LastTournament.WorldMapId
			};
		}

		private static int GetNextTournamentIndex(TournamentInfo tournament)
		{
			return tournament.Index % 10000 + 1;
		}

		public static bool IsRewardable(this TournamentGroup group)
		{
			var last = group.LastTournament;
			return last.ChallengesCount > 0 && !last.Rewarded;
		}

		private static void GenerateNpcs(BF_Enum.eTournamentRule ruleType, TournamentInfo tournament)
		{
			tournament.RankRecords.Clear();

			// A locked tournament shows twenty placeholder rows ranked 1 to 20 and no player row.
			if (tournament.State == BF_Enum.eTournameState.Locked)
			{
				for (var index = 0; index < 20; index++)
				{
					tournament.RankRecords.Add(new TournamentRankRecordItem
					{
						FlagName = "none",
						Name = "------",
						Rank = index + 1,
						RuleUnit = BF_Enum.eTournamentRule.None,
						IsPlayer = false
					});
				}

				return;
			}

			// For the two Approximate rules every starting record is float.MaxValue, and for all
			// other rules it is 0. The player and every AI begin with that same value, and the
			// player is listed at rank 1.
			var minimum = ruleType == BF_Enum.eTournamentRule.ApproximateLength ||
							ruleType == BF_Enum.eTournamentRule.ApproximateWeight;

			var recordValue = minimum ? float.MaxValue : 0f;

			var playerVM = BF_App.Ioc.GetInstance<PlayerViewModel>();
			tournament.RankRecords.Add(new TournamentRankRecordItem
			{
				FlagName = BF_DeviceLocale.GetCountry(),
				Name = playerVM.NickName.Value,
				Rank = 1,
				RecordValue = recordValue,
				RuleUnit = ruleType,
				IsPlayer = true
			});

			var aiCounts = BF_Singleton<BF_Table>.Instance.GetTblAiCount();

			// Picks up to 19 distinct AI ids from 1 to aiCounts: the ids are shuffled, then random
			// entries are dropped until 19 remain, so with 30 AIs 11 are removed. With fewer than
			// 19 AIs all of them are used and the table has fewer than 20 rows.
			var rndNumbers = Enumerable.Range(1, aiCounts).Shuffle().ToList();
			while (rndNumbers.Count > 19)
			{
				rndNumbers.RemoveAt(BF_Util.RandomRange(0, rndNumbers.Count));
			}

			for (var index = 0; index < rndNumbers.Count; index++)
			{
				var aiIndex = rndNumbers[index];
				var ai = BF_Singleton<BF_Table>.Instance.GetTblAi(aiIndex);

				tournament.RankRecords.Add(new TournamentRankRecordItem
				{
					FlagName = ai.country,
					Name = ai.name,
					Rank = index + 2,
					RecordValue = recordValue,
					RuleUnit = ruleType
				});
			}
		}

		/// <summary>
		/// Preparation ends at now plus the rule's ready time minus the whole seconds of the
		/// offset, and play ends tournamentPlayTime seconds after that. For example, ready 600,
		/// offset 200 and play 3600 give finish times of now + 400 and now + 4000.
		/// </summary>
		private static void StampTime(this TournamentGroup group, TimeSpan? offset = null)
		{
			var groupRecord = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(group.Tournament.Index);
			var tornagmentPlayTime = groupRecord.tournamentPlayTime;

			var corrosPreparingSeconds = GetNextTournamentPreparingSeconds(group.Tournament);

			if (offset != null)
                corrosPreparingSeconds -= (int)offset.Value.TotalSeconds;

            group.LastCatchTime = GetNowTime();
			group.Tournament.PreparingFinishTime = GetNowTime().AddSeconds(corrosPreparingSeconds);
			group.Tournament.ProgressFinishTime = GetNowTime().AddSeconds(corrosPreparingSeconds + tornagmentPlayTime);
		}

		public static float GetNextTournamentPreparingSeconds(TournamentInfo tournamentInfo)
		{
			var record = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(tournamentInfo.Index);

            var sec = record.tournamentReadyTime;

            return sec;
        }

		/// <summary>
		/// Appends one reward entry per rank tier from the rule row's columns for ranks 1, 2, 3, 5,
		/// 10, 15 and 20, in that order. The list is not cleared, and both callers pass a newly
		/// created tournament.
		/// </summary>
		private static void SetRewardList(TournamentInfo tournament)
		{
			var tornamgentBoseRecord = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(tournament.Index);

			SetReward(tournament, tornamgentBoseRecord.rewardList1, tornamgentBoseRecord.rewardCounts1, 1);
			SetReward(tournament, tornamgentBoseRecord.rewardList2, tornamgentBoseRecord.rewardCounts2, 1);
			SetReward(tournament, tornamgentBoseRecord.rewardList3, tornamgentBoseRecord.rewardCounts3, 1);
			
			SetReward(tournament, tornamgentBoseRecord.rewardList5, tornamgentBoseRecord.rewardCounts5, 2);

			SetReward(tournament, tornamgentBoseRecord.rewardList10, tornamgentBoseRecord.rewardCounts10, 5);
            SetReward(tournament, tornamgentBoseRecord.rewardList15, tornamgentBoseRecord.rewardCounts15, 5);
            SetReward(tournament, tornamgentBoseRecord.rewardList20, tornamgentBoseRecord.rewardCounts20, 5);
        }

		private static DateTime GetNowTime()
		{
			return BF_Time.GetNowDateTime(false);
		}

		/// <summary>
		/// Each reward row has five slots: slot 0 is a sponsor id whose amount comes from the
		/// sponsor record, otherwise slot 1 is an item id with its count; slot 2 is money with
		/// index 0, otherwise slot 3 is money with index -1; slot 4 is experience. Only values
		/// above zero count, and a row with every slot empty still adds an empty entry.
		/// </summary>
		private static void SetReward(TournamentInfo tournament, int[] rewardList, int[] rewardCountList, int times)
		{
			if (rewardList.Length != 5 && rewardCountList.Length != 5)
			{
				throw new ArgumentOutOfRangeException("rewardList", null, "tbl_tournamentRule.rewardList or rewardCounts is miss match");
			}

			var item = new TournamentRewardItemDesc();

			if (rewardList[0] > 0)
			{
				var record = BF_Singleton<BF_Table>.Instance.GetTblSponsor(rewardList[0]);
				
				item.ItemType = record.type;
				item.ItemIndex = rewardList[0];
				item.ItemAmount = record.duraction;
			}
			else if (rewardList[1] > 0)
			{
				var record = BF_Singleton<BF_Table>.Instance.GetTblItem(rewardList[1]);

				item.ItemType = record.type;
				item.ItemIndex = rewardList[1];
				item.ItemAmount = rewardCountList[1];
			}

			if (rewardList[2] > 0)
			{
				item.MoneyIndex = 0;
				item.MoneyAmount = rewardCountList[2];
			}
			else if (rewardList[3] > 0)
			{
				item.MoneyIndex = -1;
                item.MoneyAmount = rewardCountList[3];
			}

			if (rewardList[4] > 0)
			{
				item.XpAmount = rewardCountList[4];
			}

			tournament.RewardList.Add(item);
		}

		public static string GetTitle(this TournamentInfo tournament) 
		{
            var record = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(tournament.Index);
            // Only the first target fish is used; an id above zero puts that fish's name into the
            // {0} of the localized title format.
            var fishId = record.objectFishList[0];

            var localCode = string.Format("tbl_tournamentRule_name_form_{0}", record.formName);
            var titleFormat = BF_Singleton<BF_Localization>.Instance.GetText(localCode, eTextCategory.tbl_tournamentRule);

            return GetTitleByRule(titleFormat, fishId);
		}

        public static string GetExplain(this TournamentInfo tournament)
        {
            var record = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(tournament.Index);
            var fishId = record.objectFishList[0];

            var localCode = string.Format("tbl_tournamentRule_Rule_form_{0}", record.formRule);
            var contentFormat = BF_Singleton<BF_Localization>.Instance.GetText(localCode, eTextCategory.tbl_tournamentRule);

			return GetExplainByRule(record, contentFormat, fishId);
        }
        
		private static string GetTitleByRule(string textFormat, int fishId)
		{
			if (fishId > 0)
			{
                var fishRecord = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(fishId);
                return string.Format(textFormat, fishRecord.GetName());
            }

			return textFormat;
		}

        /// <summary>
        /// The format arguments depend on the rule. Amount passes the fish name, and the Sum rules
        /// pass the count, then the name. The Approximate rules pass the standard converted to the
        /// current unit and rounded, then the unit, the count and the name. Kind returns the text
        /// unchanged, and the name is left out whenever no fish id is set.
        /// </summary>
        private static string GetExplainByRule(tbl_tournamentRule ruleRecord, string textFormat, int fishId)
		{
			var rule = (BF_Enum.eTournamentRule)ruleRecord.ruleType;
			var count = ruleRecord.objectFishCounts[0];

			var fishRecord = fishId > 0 ? BF_Singleton<BF_Table>.Instance.GetTblFishInfo(fishId) : (tbl_fishInfo?)null;
			var unit = GetUnitByRule(rule, false);

            switch (rule)
            {
                case BF_Enum.eTournamentRule.Amount:
                    return fishRecord != null ? string.Format(textFormat, fishRecord.Value.GetName()) : textFormat;
                    
                case BF_Enum.eTournamentRule.SumWeight:
                case BF_Enum.eTournamentRule.SumLength:
		            return fishRecord != null ? string.Format(textFormat, count, fishRecord.Value.GetName()) : string.Format(textFormat, count);
                    
                case BF_Enum.eTournamentRule.ApproximateWeight:
					var weight = BF_Util.RoundToSecond(BF_Util.WeightUnitConverter(ruleRecord.objectStandard, BB_GlobalData.curUnitWeight));
					return fishRecord != null ? string.Format(textFormat, weight, unit, count, fishRecord.Value.GetName()) : string.Format(textFormat, weight, unit, count);

				case BF_Enum.eTournamentRule.ApproximateLength:
					var length = BF_Util.RoundToSecond(BF_Util.LenghFishUnitConverter(ruleRecord.objectStandard, BB_GlobalData.curUnitLengthFish));
					return fishRecord != null ? string.Format(textFormat, length, unit, count, fishRecord.Value.GetName()) : string.Format(textFormat, length, unit, count);

                case BF_Enum.eTournamentRule.Kind:
                    return textFormat;
                    
                default:
                    throw new ArgumentOutOfRangeException("rule", rule, null);
            }
        }

		/// <summary>
		/// With onlyRecord true, the Approximate rules report points (Pt) rather than a weight or
		/// length unit; Amount and Kind have no unit, and None uses the weight unit.
		/// </summary>
		public static string GetUnitByRule(this BF_Enum.eTournamentRule rule, bool onlyRecord)
		{
			switch (rule)
			{
				case BF_Enum.eTournamentRule.None:
					return BB_GlobalData.curUnitWeight.ToString();

				case BF_Enum.eTournamentRule.Amount:
					return string.Empty;

				case BF_Enum.eTournamentRule.SumWeight:
					return BB_GlobalData.curUnitWeight.ToString();

				case BF_Enum.eTournamentRule.SumLength:
					return BB_GlobalData.curUnitLengthFish.ToString();

				case BF_Enum.eTournamentRule.ApproximateWeight:
					return onlyRecord ? "Pt" : BB_GlobalData.curUnitWeight.ToString();

				case BF_Enum.eTournamentRule.ApproximateLength:
					return onlyRecord ? "Pt" : BB_GlobalData.curUnitLengthFish.ToString();

				case BF_Enum.eTournamentRule.Kind:
					return string.Empty;

				default:
					throw new ArgumentOutOfRangeException("rule", rule, null);
			}
		}
    }
}
