/*
 * Extension methods that run a per-world-map tournament cycle on TournamentGroup and describe a
 * TournamentInfo for display. Init creates locked records filled with placeholder rows. CheckState
 * is called repeatedly and advances the current tournament from Locked to Preparing once its stage
 * unlocks, then from Preparing to InProgress at the preparing deadline, and from InProgress back
 * to a fresh Preparing tournament when play time ends. Each rebuild goes through
 * OrganizeTournament, which archives the old tournament, stamps deadlines and regenerates NPC rows
 * and rewards from the tournament rule table. GetTitle and GetExplain build localized text from
 * the same table.
 */
namespace LORNEREX
{
    using System;
    using System.Linq;
    using EVVONEX;

    /// <summary>
    /// TournamentGroup 익스텐션
    /// </summary>
    public static class TournamentGroupExtension
    {
        /// <summary>
        /// LastTournament and Tournament are separate Locked objects whose Index equals worldMapId.
        /// The SumWeight rule has no effect here, because GenerateNpcs fills twenty empty rows for
        /// a Locked tournament before it ever reads the rule.
        /// </summary>
        public static void Init(this TournamentGroup group, int worldMapId)
        {
            // 초기화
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
            // The rule table must have a row for index worldMapId, because rewards are read even
            // while the tournament is locked.
            SetRewardList(group.Tournament);

            const BF_Enum.eTournamentRule TournamentRule = BF_Enum.eTournamentRule.SumWeight;
            GenerateNpcs(TournamentRule, group.Tournament);
        }

        /// <summary>
        ///  대회 진화
        ///  -true면 변화가 있음
        /// </summary>
        /// <param name="group"> 대회상태를 판단할 그룹 </param>
        public static bool CheckState(this TournamentGroup group)
        {
            // Returns true only on the call that changes state. The unlock check reads stage
            // WorldMapId + 1000, so world map 3 tests stage 1003.
            if (group.Tournament.State == BF_Enum.eTournameState.Locked)
            {
                var stageUnlock = BF_Singleton<BF_DataManager>.Instance.playerData.GetStageUnlock(group.Tournament.WorldMapId + 1000);
                if (stageUnlock)
                {
                    // OrganizeTournament replaces group.Tournament, so the state set and the Index
                    // logged here belong to the new tournament.
                    group.OrganizeTournament();
                    group.Tournament.State = BF_Enum.eTournameState.Preparing;
                    UnityEngine.Debug.LogFormat("[Tournament] Preparing {0}", group.Tournament.Index);
                    return true;
                }
            }
            else if (group.Tournament.State == BF_Enum.eTournameState.Preparing)
            {
                // A deadline at or before now triggers the change. Each call takes at most one
                // step, so if both deadlines have passed, a second call is needed to start the
                // next round.
                if ((group.Tournament.PreparingFinishTime- GetNowTime()).TotalSeconds <= 0)
                {
                    group.Tournament.State = BF_Enum.eTournameState.InProgress;
                    UnityEngine.Debug.LogFormat("[Tournament] InProgress {0}", group.Tournament.Index);
                    return true;
                }
            }
            else if (group.Tournament.State == BF_Enum.eTournameState.InProgress)
            {
                // Ending a run goes straight into a new Preparing tournament. Only the archived
                // LastTournament is ever marked Finished.
                if ((group.Tournament.ProgressFinishTime - GetNowTime()).TotalSeconds <= 0)
                {
                    group.OrganizeTournament();
                    group.Tournament.State = BF_Enum.eTournameState.Preparing;
                    UnityEngine.Debug.LogFormat("[Tournament] Preparing {0}", group.Tournament.Index);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 대회를 정리합니다.(시간스탬프를 찍고 NPC기록을 초기화합니다)
        /// </summary>
        static void OrganizeTournament(this TournamentGroup group)
        {
            group.FinishTournament();
            group.TimeStamp();
            var ruleRecord = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(group.Tournament.Index);
            var rule = (BF_Enum.eTournamentRule)ruleRecord.ruleType;
            GenerateNpcs(rule, group.Tournament);
            SetRewardList(group.Tournament);
        }

        /// <summary>
        /// 대회를 완료시킵니다.
        /// </summary>
        static void FinishTournament(this TournamentGroup group)
        {
            // The state is read before Tournament is replaced, because it decides whether the
            // index advances.
            var currentState = group.Tournament.State;
            // The current tournament becomes LastTournament only when the existing last one has no
            // unclaimed reward. Otherwise that earlier tournament is kept, so its reward can still
            // be collected.
            if(!group.IsRewardable())
            {
                group.LastTournament = group.Tournament;
                group.LastTournament.State = BF_Enum.eTournameState.Finished;
            }
            
            // 다음 대회 index 만들기
            // ex) 0, 1, 2, .. 0, 1
            var nextIndex = group.Tournament.Index; // 첫번째 대회는 인덱스변화 없음
            if (currentState != BF_Enum.eTournameState.Locked) // 어느정도 진행된 이후면
            {
                nextIndex = group.Tournament.Index % 10000 + 1; // 인덱스변화
            }

            // Example with WorldMapId 10: from a non-Locked tournament with Index 13, nextIndex is
            // 13 % 10000 + 1 = 14, and the new Index is 10 + 14 % 8 = 16. From Locked, nextIndex
            // stays 13, and the new Index is 10 + 13 % 8 = 15.
            group.Tournament = new TournamentInfo
            {
                Index = group.LastTournament.WorldMapId + (nextIndex % 8), 
                State = BF_Enum.eTournameState.Preparing,
                WorldMapId = group.LastTournament.WorldMapId,
            };
        }

        /// <summary>
        /// 마지막 대회에 보상받을 수 있는지를 확인합니다.
        /// </summary>
        public static bool IsRewardable(this TournamentGroup group)
        {
            // True when the last tournament has at least one challenge and has not been rewarded.
            // FinishTournament uses this to avoid overwriting such a tournament.
            var lastTournament = group.LastTournament;
            return lastTournament.ChallengesCount > 0 && 
                   !lastTournament.Rewarded;
        }

        /// <summary>
        /// 랜덤한 NPC들을 생성합니다.
        /// </summary>
        static void GenerateNpcs(BF_Enum.eTournamentRule ruleType, TournamentInfo tournament)
        {           
            // RankRecords is rebuilt from scratch, so any player values from the previous round
            // are dropped.
            tournament.RankRecords.Clear();
            
            // 잠긴 대회는 빈 기록으로 채운다
            if (tournament.State == BF_Enum.eTournameState.Locked)
            {
                // A Locked tournament gets twenty rows ranked 1 to 20, with dash names and rule
                // None. That matches the row count of a full field: the player plus 19 AIs.
                for (int i = 0; i < 20; i++)
                {
                    tournament.RankRecords.Add(new TournamentRankRecordItem
                    {
                        FlagName = "none",
                        Name = "------",
                        Rank = i + 1,
                        RuleUnit = BF_Enum.eTournamentRule.None,
                    });
                }

                return;
            }
            
            // ascending is false only for the two approximate rules. Those rows start at
            // float.MaxValue, and rows for every other rule start at 0.
            bool ascending = ruleType != BF_Enum.eTournamentRule.ApproximateLength &&
                             ruleType != BF_Enum.eTournamentRule.ApproximateWeight;
            
            // My Record
            var initialRecordValue = ascending ? 0f : float.MaxValue; 
            // The player always takes row 1, with the device country as flag and the saved
            // nickname.
            tournament.RankRecords.Add(
                new TournamentRankRecordItem
                {
                    FlagName = BF_DeviceLocale.GetCountry(),
                    Name = BF_Singleton<BF_DataManager>.Instance.playerData.GetNickName(),
                    Rank = 1,
                    RecordValue = initialRecordValue,
                    RuleUnit = ruleType
                });
            
            // Ai Record
            const int BranchCount = 20 - 1;
            var aiCount = BF_Singleton<BF_Table>.Instance.GetTblAiCount();
            // Shuffles AI ids 1 to aiCount, then removes random entries until at most 19 remain.
            // Example: aiCount 30 gives 11 removals and 19 AIs ranked 2 to 20. With 19 or fewer
            // AIs, all are kept and the table has fewer than 20 rows.
            var ais = Enumerable.Range(1, aiCount).Shuffle().ToList();
            while (ais.Count > BranchCount)
            {
                ais.RemoveAt(BF_Util.RandomRange(0, ais.Count));
            }

            // Ranks come from the shuffled order rather than from any value, since every row
            // starts with the same RecordValue.
            for (int i = 0; i < ais.Count; i++)
            {
                var branchNumber = ais[i];
                var aiRecord = BF_Singleton<BF_Table>.Instance.GetTblAi(branchNumber);
                tournament.RankRecords.Add(
                    new TournamentRankRecordItem
                    {
                        FlagName = aiRecord.country,
                        Name = aiRecord.name,
                        Rank = i + 2, // 1부터 시작하고 내가디포팅하니까 
                        RecordValue = initialRecordValue,
                        RuleUnit = ruleType
                    });
            }
        }

        /// <summary>
        /// 타임스탬프를 찍습니다.
        /// </summary>
        static void TimeStamp(this TournamentGroup group)
        {
            // Example: ready time 600 s and play time 3600 s put the preparing end at now + 600 s
            // and the progress end at now + 4200 s, so play starts where preparing ends.
            var ruleRecord = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(group.Tournament.Index);
            var tournamentReadyTime = ruleRecord.tournamentReadyTime;
            var tournamentPlayTime = ruleRecord.tournamentPlayTime;
            
            group.LastCatchTime = GetNowTime();
            group.Tournament.PreparingFinishTime = GetNowTime().AddSeconds(tournamentReadyTime);
            group.Tournament.ProgressFinishTime = GetNowTime().AddSeconds(tournamentReadyTime + tournamentPlayTime);
        }

        /// <summary>
        /// 보상 리스트를 입력합니다.
        /// </summary>
        static void SetRewardList(TournamentInfo tournament)
        {
            // Appends one reward entry for each of the seven rank columns of the rule row, in
            // column order 1, 2, 3, 5, 10, 15, 20.
            var tblTournamentRule = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(tournament.Index);
                
            // 순위에 따른 맞춤 보상
            SetReward(tournament, tblTournamentRule.rewardList1, tblTournamentRule.rewardCounts1, 1);   
            SetReward(tournament, tblTournamentRule.rewardList2, tblTournamentRule.rewardCounts2, 1);   
            SetReward(tournament, tblTournamentRule.rewardList3, tblTournamentRule.rewardCounts3, 1);   
            SetReward(tournament, tblTournamentRule.rewardList5, tblTournamentRule.rewardCounts5, 2);   
            SetReward(tournament, tblTournamentRule.rewardList10, tblTournamentRule.rewardCounts10, 5);   
            SetReward(tournament, tblTournamentRule.rewardList15, tblTournamentRule.rewardCounts15, 5);   
            SetReward(tournament, tblTournamentRule.rewardList20, tblTournamentRule.rewardCounts20, 5);       
        }

        /// <summary>
        /// 현재시간을 리턴 한다.
        /// </summary>
        /// <returns>현재시간</returns>
        static DateTime GetNowTime()
        {
            // All deadline math in this class reads time through here, so stored deadlines and the
            // comparisons in CheckState use the same clock.
            return BF_Time.GetNowDateTime(false);
        }
        
        /// <summary>
        /// 보상을 넣는다
        /// </summary>
        static void SetReward(TournamentInfo tournament, int[] rewardList, int[] rewardCountList, int times) 
        {
            if (rewardList.Length != 5 && rewardCountList.Length != 5)
            {
                throw new ArgumentOutOfRangeException(nameof(rewardList), "tbl_tournamentRule.rewardList or rewardCounts is miss match");
            }

            // 아이템(타입, index, 개수), 돈(타입, 개수), 경험치(개수)
            var item = new TournamentRewardItemDesc();
            // A sponsor in slot 0 takes precedence over an item in slot 1, and only one of them is
            // recorded. A sponsor's amount comes from its table row's duraction field, not from
            // rewardCountList.
            if (rewardList[0] > 0)
            {
                var tblSponsor = BF_Singleton<BF_Table>.Instance.GetTblSponsor(rewardList[0]);
                item.ItemType = tblSponsor.type;
                item.ItemIndex = rewardList[0];
                item.ItemAmount = tblSponsor.duraction;
            }
            else if (rewardList[1] > 0)
            {
                var tblItem = BF_Singleton<BF_Table>.Instance.GetTblItem(rewardList[1]);
                item.ItemType = tblItem.type;
                item.ItemIndex = rewardList[1];
                item.ItemAmount = rewardCountList[1];
            }

            // Money slot 2 takes precedence over slot 3 and is stored as MoneyIndex 0, while slot
            // 3 is stored as -1. Example: rewardList {0,0,5,0,1} with counts {0,0,300,0,50} yields
            // no item, MoneyIndex 0 with amount 300, and XpAmount 50.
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

            // Exactly one entry is appended per call, even when all five slots are 0.
            tournament.RewardList.Add(item);
        }

        /// <summary>
        /// 대회제목 그룹이름 + 규칙명 
        /// </summary>
        public static string GetTitle(this TournamentInfo tournament)
        {
            // 제목
            var tournamentRule = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(tournament.Index);
            // Only the first target fish is used, so objectFishList needs at least one entry. For
            // example, formName 3 looks up tbl_tournamentRule_name_form_3.
            var fishId = tournamentRule.objectFishList[0];
            var key = string.Format("tbl_tournamentRule_name_form_{0}", tournamentRule.formName);
            var text = BF_Singleton<BF_Localization>.Instance.GetText(key, eTextCategory.tbl_tournamentRule);
            
            return GetTitleByRule(text, fishId);
        }
        
        private static string GetTitleByRule(string textFormat, int fishId)
        {
            const int empty = 0;
            // With a fish id above 0, the format's {0} receives the fish's localized name.
            // Otherwise the format is returned unfilled.
            if (fishId > empty)
            {
                var fishInfo = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(fishId);
                return string.Format(textFormat, fishInfo.GetName());
            }

            return textFormat;
        }
        
        /// <summary>
        /// 대회 조간 String을 반환한다. ex) 누적 무게 100kg
        /// </summary>
        public static string GetExplain(this TournamentInfo tournament)
        {
            // 설명
            var tournamentRule = BF_Singleton<BF_Table>.Instance.GetTblTournamentRule(tournament.Index);
            var fishId = tournamentRule.objectFishList[0];
            var key = string.Format("tbl_tournamentRule_Rule_form_{0}", tournamentRule.formRule);
            var text = BF_Singleton<BF_Localization>.Instance.GetText(key, eTextCategory.tbl_tournamentRule);
            
            return GetExplainByRule(tournamentRule, text, fishId);
        }
        
        /// <summary>
        /// Each rule passes different format arguments. Amount gets the fish name. The sum rules
        /// get the count, then the name. The approximate rules get the converted target, the unit
        /// text, the count, then the name. Kind returns the text as it is. Any other rule throws.
        /// </summary>
        private static string GetExplainByRule(tbl_tournamentRule ruleRecord, string textFormat, int fishId)
        {
            var ruleType = (BF_Enum.eTournamentRule) ruleRecord.ruleType;
            var fishCount = ruleRecord.objectFishCounts[0];
            // Nullable because a first fish id of 0 or less means the rule has no specific target
            // fish.
            tbl_fishInfo? fishInfo = fishId > 0 ? BF_Singleton<BF_Table>.Instance.GetTblFishInfo(fishId) : (tbl_fishInfo?)null;
            // Passing onlyRecord false gives the approximate rules the real weight or length unit
            // instead of Pt.
            var unit = GetUnitByRule(ruleType, false);
            switch (ruleType)
            {
                case BF_Enum.eTournamentRule.Amount:
                    return fishInfo != null ? 
                        string.Format(textFormat, fishInfo.Value.GetName()) : 
                        textFormat;

                case BF_Enum.eTournamentRule.SumWeight:             
                case BF_Enum.eTournamentRule.SumLength:
                    if (fishInfo != null)
                    {
                        return string.Format(textFormat, fishCount,
                            fishInfo.Value.GetName());
                    }
                    
                    return string.Format(textFormat, fishCount);

                case BF_Enum.eTournamentRule.ApproximateWeight:
                    float weight = BF_Util.WeightUnitConverter(ruleRecord.objectStandard, BB_GlobalData.curUnitWeight);
                    if (fishInfo != null)
                    {
                        return string.Format(textFormat, weight, unit, fishCount,
                            fishInfo.Value.GetName());
                    }
                    
                    return string.Format(textFormat, weight, unit, fishCount);

                case BF_Enum.eTournamentRule.ApproximateLength:
                    float length = BF_Util.LenghFishUnitConverter(ruleRecord.objectStandard, BB_GlobalData.curUnitLengthFish);
                    if (fishInfo != null)
                    {
                        return string.Format(textFormat, length, unit, fishCount,
                            fishInfo.Value.GetName());
                    }
                    
                    return string.Format(textFormat, length, unit, fishCount);
                case BF_Enum.eTournamentRule.Kind:
                    return textFormat;
                    
                default:
                    throw new ArgumentOutOfRangeException("rule", ruleType, null);
            }
        }

        /// <summary>
        /// 룰에 적힐 문자의 단위를 반환한다.
        /// </summary>
        /// <param name="rule">eTournamentRule</param>
        /// <param name="onlyRecord">기록만을 단위로 하냐</param>
        public static string GetUnitByRule(BF_Enum.eTournamentRule rule, bool onlyRecord)
        {
            // None and SumWeight report the weight unit, and SumLength reports the fish length
            // unit. The approximate rules report Pt for record-only display and the real unit
            // otherwise. Amount and Kind have no unit, and unknown values throw.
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
                    throw new ArgumentOutOfRangeException(nameof(rule), rule, null);
            }
        }
    }
}
