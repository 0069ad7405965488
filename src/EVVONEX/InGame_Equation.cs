/*
 * Computes the chance and stat formulas of a fishing game from table rows. These cover which fish
 * bites, whether it is lucky or special, and its level, hp, weight and length. They also cover
 * fight tension and movement, damage, attack speed, and the exp and gold paid out. Most methods
 * read rows through BF_Singleton<BF_Table> and player state through BF_DataManager, and roll
 * chances with BF_Util.ProbabilityRandom over weight arrays that mostly sum to 10000.
 * GetFishWeight stores saveWeight, which GetFishLength, GetExpData and GetGoldData read later, so
 * weight has to be computed first for each fish. Several methods write BB_GlobalData instead of
 * returning a value, and other code reads those fields afterwards.
 */
using UnityEngine;
using LORNEREX;

namespace EVVONEX
{
    /// <summary>
    /// Reached as a single shared instance through BF_Singleton; its one field, saveWeight, is the
    /// only state it keeps between calls, while the rest of its shared state lives in
    /// BB_GlobalData.
    /// </summary>
    public class InGame_Equation : BF_Singleton<InGame_Equation>
    {
        /// <summary>
        /// Holds the sum of weight factors from the most recent GetFishWeight call; it keeps that
        /// value until the next call, and starts at 0 before any fish has been weighed.
        /// </summary>
        public float saveWeight = 0;                // 가중치는 획득량, 경험치 계산에 쓰이니 전역으로 놔둬서 계산

        #region 날씨
        /// <summary>
        /// Returns 0 on every call and reads no state.
        /// </summary>
        public int GetWeather()
        {
            int weatherIndex = 0;

            return weatherIndex;
        }
        #endregion

        #region 행운의 물고기, 특별한 물고기
        /// <summary>
        /// Rolls whether a caught fish is lucky; a fish whose table luckyRate is 0 never is.
        /// Otherwise the hit weight out of 10000 is luckyRate * (1 + cap sponsor luckyRateUp +
        /// stage buff) * streak weight. Example: luckyRate 100, cap bonus 0.2, stage buff on, sell
        /// count 6 gives 100 * 1.3 * 2 = 260, so index 0 carries 260 of 10000.
        /// </summary>
        public bool IsLuckyFish(int _fishIndex, LORNEREX.PlayerViewModel playerVm)
        {
            float[] percent = new float[2];
            float luckyWeight = 1;
            float luckyRateUp = 0;
            float luckyBuffUp = 0;
            if (BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex).luckyRate != 0.0f)
            {
                // Once the player has sold 5 or more fish on the current map, the lucky weight
                // doubles.
                if(BF_Singleton<BF_DataManager>.Instance.playerData.GetSellCount(BB_GlobalData.curMapId) >= 5)
                {
                    luckyWeight = 2.0f;
                }

                // The cap sponsor record is read only when a cap sponsor item index above 0 is in
                // use; otherwise luckyRateUp stays 0.
                if(playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Cap) > 0)
                {
                    luckyRateUp = playerVm.GetUseSponsorRecord(BF_Enum.eSponsorType.Cap).luckyRateUp;
                }
                // A lucky stage buff on the current map adds a flat 0.1 to the rate multiplier,
                // the same scale as the sponsor bonus.
                if(BF_Singleton<BF_DataManager>.Instance.playerData.GetStageBuffLucky(BB_GlobalData.curMapId))
                {
                    luckyBuffUp = 0.1f;
                }

                percent[0] = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex).luckyRate * (1 + luckyRateUp + luckyBuffUp) * luckyWeight;
                // The miss weight is the complement of the hit weight, so the two entries always
                // total 10000.
                percent[1] = 10000 - (BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex).luckyRate * (1 + luckyRateUp + luckyBuffUp) * luckyWeight);

                if (BF_Util.ProbabilityRandom(percent) == 0)
                {
                    // A lucky hit resets the map's sell count to 0, so the doubled weight is lost
                    // until the count climbs back to 5.
                    BF_Singleton<BF_DataManager>.Instance.playerData.SetSellCount(BB_GlobalData.curMapId, 0);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same roll as IsLuckyFish but with specialRate, the sunglasses sponsor bonus and the
        /// map's release count, with no stage buff. Example: specialRate 50, sunglasses bonus 0.5
        /// and release count 5 give 50 * 1.5 * 2 = 150 out of 10000.
        /// </summary>
        public bool IsSpecialFish(int _fishIndex, LORNEREX.PlayerViewModel playerVm)
        {
            if (BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex).specialRate != 0.0F)
            {
                float specialWeight = 1;

                // Releasing 5 or more fish on the current map doubles the special weight.
                if (BF_Singleton<BF_DataManager>.Instance.playerData.GetReleaseCount(BB_GlobalData.curMapId) >= 5)
                {
                    specialWeight = 2.0f;
                }

                float specialRateUp = 0;
                if(playerVm.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Sunglasses) > 0)
                {
                    specialRateUp = playerVm.GetUseSponsorRecord(BF_Enum.eSponsorType.Sunglasses).specialRateUp;
                }

                float[] percent = new float[2];
                percent[0] = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex).specialRate * (1 + specialRateUp) * specialWeight;
                percent[1] = 10000 - percent[0];
                if (BF_Util.ProbabilityRandom(percent) == 0)
                {
                    // A special hit resets the map's release count to 0, which drops the doubled
                    // weight until 5 more releases.
                    BF_Singleton<BF_DataManager>.Instance.playerData.SetReleaseCount(BB_GlobalData.curMapId, 0);
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 물고기 목록
        /// <summary>
        /// 토너먼트는 exp와 크기가 다르다. 그래서 Stage 테이블에 한 열을 추가하거나 Tournament 테이블에 열을 추가해야 비교 등 체크 할 수 있는데
        /// 토너먼트는 Stage 3부터 시작하기에 일단은 하드 코딩으로 진행
        /// 토너먼트 6001 ~ 6072 => 6200 ~ 7000
        /// 토너먼트 6100 ~ 6220 => 7100 ~ 8000 나중에는 섹터가 생길 수 있기에 수정하기 쉬운 코딩으로 진행
        /// </summary>
        private int GetStageByTournament(int tournamentStageId, int playerLevel)
        {
            // Integer division drops everything below the ten-thousands, so 36001 becomes 30000
            // and the candidate stages are offsets of 1000 from that base.
            int totalId = tournamentStageId / 10000 * 10000;
            // The loop body runs once, with i = 2, so the result is either base + 1000 or base +
            // 3000. Example: base 30000, stage 32000 has fishLevelMin 15. A level 12 player gets
            // 31000 and a level 20 player gets 33000.
            for(int i = 2; i < 3; i++)
            {
                int followStageId = totalId + (i * 1000);
                tbl_stage tblStage = BF_Singleton<BF_Table>.Instance.GetTblStage(followStageId);
                if(playerLevel < tblStage.fishLevelMin)
                {
                    return totalId + ((i - 1) * 1000);
                }
            }

            return totalId + 3 * 1000;
        }
        /// <summary>
        /// Returns a slot position in the combined weight array rather than a fish id: general-list
        /// slots come first and common-list slots follow. As a side effect it writes
        /// BB_GlobalData.isLuckyFish and isSpecialFish. That happens only for non-tournament
        /// catches that are not the last general-list fish.
        /// </summary>
        public int GetFishSet(bool isTournament, LORNEREX.PlayerViewModel playerVm)
        {
            // For tournaments, only the stage row that supplies the fish lists and grade comes
            // from GetStageByTournament; GetFishRate below still receives BB_GlobalData.curMapId.
            int tournamentStageId = isTournament ? GetStageByTournament(BB_GlobalData.curMapId, BF_Singleton<BF_DataManager>.Instance.playerData.GetLevel()) : BB_GlobalData.curMapId;
            tbl_stage tblStage = BF_Singleton<BF_Table>.Instance.GetTblStage(tournamentStageId);
            // General fish take slots 0 to fishListGeneral.Length - 1 and common fish take the
            // rest, so the array index is the value returned to the caller.
            float[] fishPercent = new float[tblStage.fishListCommon.Length + tblStage.fishListGeneral.Length];        // total 10000
            float lowGradeFishTotalPercent = 0;                         // 낮은 등급을 제외한 나머지
            // Boss roll weights: the boss appears when index 0 comes back, the 8000 side of 8000
            // against 2000.
            float[] valueABC = new float[2] { 8000, 2000 };
            bool isBossAppear = false;
            LORNEREX.tbl_item tblLure = playerVm.GetUseLureRecord();

            //보스 어피어
            if (tblLure.grade == tblStage.grade && tblLure.tier == 4 && BF_Singleton<BF_DataManager>.Instance.playerData.GetNoBossCount(BB_GlobalData.curMapId) >= 10)        // 루어 등급과 등급이 같고 티어가 보스일 때
            {
                // The boss roll happens only when the lure grade equals the stage grade, the lure
                // tier is 4, and the map's no-boss count has reached 10; otherwise isBossAppear
                // stays false.
                isBossAppear = BF_Util.ProbabilityRandom(valueABC) == 0;
            }


            int fishIndex;
            // A boss skips the weighted roll and takes the last general-list slot. Tournaments
            // never take this path even when the boss roll hit.
            if (!isTournament && isBossAppear)
            {
                fishIndex = tblStage.fishListGeneral.Length - 1;
            }
            else
            {
                // Tournaments raise every lure rate by 10%, through the (1 + lureRateWeight)
                // factor in GetFishRate.
                float lureWeightByTournament = isTournament ? 0.1f : 0;
                for (int i = 0; i < tblStage.fishListGeneral.Length; i++)
                {
                    fishPercent[i] = GetFishRate(tblStage.fishListGeneral[i], BB_GlobalData.curMapId, (int)BB_GlobalData.curWeather, tblLure.index, lureWeightByTournament);
                    lowGradeFishTotalPercent += fishPercent[i];
                }
                // Whatever the general fish leave of 10000 is split evenly among the common fish.
                // Example: general rates summing to 6400 leave 3600, and with 3 common fish each
                // gets 1200.
                lowGradeFishTotalPercent = 10000 - lowGradeFishTotalPercent;            // 낮은 등급을 제외한 나머지
                for (int i = 0; i < tblStage.fishListCommon.Length; i++)
                {
                    //로우 등급 피쉬 퍼센트 설정
                    fishPercent[i + tblStage.fishListGeneral.Length] = (lowGradeFishTotalPercent / tblStage.fishListCommon.Length);
                }
                // The index drawn here is what the caller receives, together with the fish id
                // derived from it for the checks below.
                fishIndex = BF_Util.ProbabilityRandom(fishPercent);
            }
            // The slot position in fishPercent is returned; the fish id stored in that slot is
            // what the checks below compare and look up.
            int fishId = fishIndex < tblStage.fishListGeneral.Length ? tblStage.fishListGeneral[fishIndex] : tblStage.fishListCommon[fishIndex - tblStage.fishListGeneral.Length];

            //보스를 제외한 일반 물고기는
            if(!isTournament && fishId != tblStage.fishListGeneral[tblStage.fishListGeneral.Length - 1])
            {
                // Luck is rolled first, and the special roll is tried only when the fish is not
                // lucky, so both flags are never set true in the same call.
                BB_GlobalData.isLuckyFish = IsLuckyFish(fishId, playerVm);
                if(!BB_GlobalData.isLuckyFish)
                {
                    BB_GlobalData.isSpecialFish = IsSpecialFish(fishId, playerVm);
                }
            }

            return fishIndex;
        }

        #region 확률 공식 함수

        /// <summary>
        /// (날씨 좋아함 + 미끼 좋아함) * 스테이지 좋아함
        /// </summary>
        private float GetFishRate(int _fishIndex, int _stageIndex, int _weatherIndex, int _lureIndex, float lureRateWeight)
        {
            // The appearance weight is (weather rate + lure rate) * stage rate. Example: weather
            // rate 3000 and lure rate 1000 with the tournament 0.1 give 3000 + 1100 = 4100. An
            // equal-grade stage factor of 1.0 keeps 4100, and a lure one grade above the stage
            // (0.8) makes it 3280.
            float rate = 0;

            //0
            float weatherRate = GetWeatherRate(_fishIndex, _stageIndex, _weatherIndex, _lureIndex);           // 해당 스테이지 누적 shufflelist에서 weatherIndex에 해당하는 확률만큼
 
            //1
            float lureRate = GetLureRate(_fishIndex, _lureIndex) * (1 + lureRateWeight);                                                     // 미끼 종류별 물고기별 좋아하는 정도 
            
            //2
            float stageRate = GetStageRate(_lureIndex, _stageIndex);                                // 미끼 등급 vs 스테이지 비교하여 비율 정하기
            
            

            //###########################################################################
            // 물고기 출현 확률 = (날씨 좋아함 + 미끼 좋아함) * 스테이지 좋아함
            // c(출현율) = (x + y) * z
            rate = (weatherRate + lureRate) * stageRate;

            return rate;
        }

        // 해당 스테이지 누적 shufflelist에서 weatherIndex에 해당하는 확률만큼
        private static float GetWeatherRate(int _fishIndex, int _stageIndex, int _weatherIndex, int _lureIndex)
        {
            // The rate is the stage rateList entry at the same position where the fish appears in
            // fishListGeneral; a fish missing from that list gets 0.
            float rate = 0;
            LORNEREX.tbl_stage tblStage = BF_Singleton<BF_Table>.Instance.GetTblStage(_stageIndex);
            LORNEREX.tbl_item tblLure = BF_Singleton<BF_Table>.Instance.GetTblItem(_lureIndex);

            //출현 목록에서 일치하는 물고기가 있으면 비율 적용
            for (int i = 0; i < tblStage.fishListGeneral.Length; i++)
            {
                // rateList is read as parallel to fishListGeneral. If a fish id occurred twice,
                // the later position's rate would win because the loop does not stop.
                if (tblStage.fishListGeneral[i] == _fishIndex)
                {
                    rate = tblStage.rateList[i];
                }

                //출현 목록에서 보스가 일치 할 때
                if (i >= tblStage.fishListGeneral.Length)
                {
                    if (BF_Singleton<BF_DataManager>.Instance.playerData.GetSkillValue() >= 0.03f)
                    {
                        if (tblLure.tier != 4)
                        {
                            rate = BF_Singleton<BF_DataManager>.Instance.playerData.GetSkillValue() * 1000;
                        }
                    }
                }
            }

            return rate;
        }

        //// 미끼 종류별 물고기별 좋아하는 정도
        public float GetLureRate(int _fishIndex, int _lureIndex)
        {
            // Returns the fishFavor entry paired with the first fishSizeType in the lure row that
            // equals the fish's fishType, or 0 when the lure lists no matching type.
            float rate = 0;
            LORNEREX.tbl_item tblLure = BF_Singleton<BF_Table>.Instance.GetTblItem(_lureIndex);
            LORNEREX.tbl_fishInfo tblFish = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);

            //미끼에 타입 배열 수만큼
            for (int i = 0; i < tblLure.fishSizeType.Length; i++)
            {
                //테이블에 물고기 타입과 미끼에 타입 값이 일치하는 곳에 해당 물고기 종류별 좋아하는 정도
                if (tblFish.fishType == tblLure.fishSizeType[i])
                {
                    rate = tblLure.fishFavor[i];

                    if (BF_Singleton<BF_DataManager>.Instance.playerData.GetSkillValue() >= 0.03f)
                    {
                        if (tblLure.tier == 4)
                        {
                            rate = tblLure.fishFavor[i];
                        }
                    }
                    else
                    {
                        if (tblLure.tier == 4)
                        {
                            rate = tblLure.fishFavor[i] * 1;
                        }
                    }

                    // Only the first matching type counts; later duplicates in fishSizeType are
                    // ignored.
                    break;
                }
            }

            return rate;
        }

        // 미끼 등급 vs 스테이지 비교하여 비율 정하기
        public float GetStageRate(int _lureIndex, int _stageIndex)
        {
            // Compares item grade against stage grade: a lure above the stage scales appearance by
            // 0.8, an equal grade by 1.0 and a lower grade by 0.4. For example, a grade 3 lure on
            // a grade 2 stage gives 0.8.
            float rate = 0;
            int lureNum = 0;
            int stageNum = 0;


            lureNum = BF_Singleton<BF_Table>.Instance.GetTblItem(_lureIndex).grade;
            stageNum = BF_Singleton<BF_Table>.Instance.GetTblStage(_stageIndex).grade;

            if (lureNum > stageNum)
            {
                rate = 0.8f;
            }
            else if (lureNum == stageNum)
            {
                rate = 1.0f;
            }
            else if (lureNum < stageNum)
            {
                rate = 0.4f;
            }



            return rate;
        }

        public static int GetFishRate(int _stageIndex)
        {

            return 0;
        }
        #endregion
        #endregion

        #region 물고기 레벨 공식
        public static int GetFishLevel(int stageIndex)
        {
            //테이블에서 불러온 레벨의 최소 최대 범위 안에서 물고기  레벨 픽스
            LORNEREX.tbl_stage tbl_stage = BF_Singleton<BF_Table>.Instance.GetTblStage(stageIndex);
            // Picks the fish level from the stage row's fishLevelMin to fishLevelMax range through
            // BF_Util.RandomRangeInclusive.
            int fishLevel = BF_Util.RandomRangeInclusive(tbl_stage.fishLevelMin, tbl_stage.fishLevelMax);
            return fishLevel;

        }
        #endregion

        #region 물고기 체력 값 (상태이상 체력값)
        /// <summary>
        /// 선택된 물고기에 따른 체력 값 ( 상태이상 체력값 )
        /// </summary>
        public int GetFishHp(int _fishIndex, int _fishLevel, int _rodIndex, int _reelIndex)
        {
            // The status row id is statusType + fishLevel, so statusType 1000 at level 7 reads row
            // 1007. Rod and reel hpDecrease fractions are added and taken off the base hp: hp 500
            // with 0.1 and 0.05 gives 500 * 0.85 = 425. The int cast truncates any fraction.
            float fishHp = 0;

            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);
            tbl_fishStatus tbl_status = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(tbl_info.statusType + _fishLevel);
            tbl_item tbl_rod = BF_Singleton<BF_Table>.Instance.GetTblItem(_rodIndex);
            tbl_item tbl_reel = BF_Singleton<BF_Table>.Instance.GetTblItem(_reelIndex);

            fishHp = tbl_status.hp * (1 - (tbl_rod.hpDecrease + tbl_reel.hpDecrease));

            return (int)fishHp;
        }
        #endregion

        #region 물고기 무게
        public float GetFishWeight(int _fishIndex, int fishLevel, int[] _lureActionIndex, int _rodIndex, int _reelIndex, int _lureIndex
                                    , int _stageIndex)
        {
            // Sets saveWeight as a side effect, so it must run before GetFishLength, GetExpData
            // and GetGoldData for the same fish. Otherwise those read the previous fish's factors.
            float fishWeight = 0;

            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);


            //무게는 무게 기준 * (0.5 + 루어 액션 총합 + 낚싯대, 릴, 루어 상성 + 보상값 + 물고기 레벨 가중치 + 스킬 값) + 보상 랜덤값
            saveWeight = (GetLureActionRate(_lureActionIndex) +                                     // 루어 액션
                         GetWeightRate(_fishIndex, _rodIndex, _reelIndex, _lureIndex) +             // 낚싯대, 릴 상성 + 루어 상성
                         GetWeightRandRate() +
                         GetWeightLevelRate(fishLevel, _stageIndex) +
                         BF_Singleton<BF_DataManager>.Instance.playerData.GetSkillValue()
                         );

            // Weight is the table weight scaled by (0.5 + saveWeight), plus a separate 0.01 to
            // 0.05 roll from GetCommonRate. Example: table weight 2.0 and saveWeight 0.8 give 2.0
            // * 1.3 = 2.6, and a 0.02 roll makes 2.62.
            fishWeight = tbl_info.weight * (0.5f + saveWeight) + GetCommonRate();
            return fishWeight;
        }


        //  물고기 레벨 레이트에 대한 가중치
        public float GetWeightLevelRate(int _fishLevel, int _stageIndex)
        {
            float levelRate = 0;
            tbl_stage tbl_stage = BF_Singleton<BF_Table>.Instance.GetTblStage(_stageIndex);
            // The level's position between fishLevelMin and fishLevelMax as a fraction from 0 to 1;
            // equal bounds give 0.
            levelRate = (float)(_fishLevel - tbl_stage.fishLevelMin) / Mathf.Max(1, tbl_stage.fishLevelMax - tbl_stage.fishLevelMin);
            // The final value is drawn between the level fraction and 1.0, so higher levels within
            // the stage range shift the lower bound up. Example: range 5 to 9 at level 7 gives
            // 0.5, and the draw lands somewhere from 0.5 up to 1.0.
            levelRate = BF_Util.RandomRange(levelRate, 1.0f);
            // The int cast truncates to hundredths rather than rounding, so a draw of 0.738
            // becomes 73 and then 0.73.
            int num = ((int)(levelRate * 100));
            levelRate = num / 100f;
            return levelRate;
        }

        // 물고기 레벨 랜덤 값
        public float GetWeightRandRate()
        {
            float rand = 0;

            // Six weights totalling 10000 map index 0 to 5 onto 0, 0.1, 0.2, 0.3, 0.4 and 0.5.
            // Read as parts of 10000, no bonus comes 30% of the time and the full 0.5 comes 1% of
            // the time.
            float[] valueRand = new float[6];
            valueRand[0] = 3000f;
            valueRand[1] = 2500f;
            valueRand[2] = 2000f;
            valueRand[3] = 1500f;
            valueRand[4] = 900f;
            valueRand[5] = 100f;
            int randNum = BF_Util.ProbabilityRandom(valueRand);
            if (randNum == 0)
            {
                rand = 0;
            }
            else if (randNum == 1)
            {
                rand = 0.1f;
            }
            else if (randNum == 2)
            {
                rand = 0.2f;
            }
            else if (randNum == 3)
            {
                rand = 0.3f;
            }
            else if (randNum == 4)
            {
                rand = 0.4f;
            }
            else if (randNum == 5)
            {
                rand = 0.5f;
            }

            return rand;
        }


        // 무게에 대한 낚싯대 액션
        public float GetLureActionRate(int[] _actionIndex)
        {
            // Each entry adds by its value: 0 adds nothing, 1 adds 0.05, 2 adds 0.08 and 3 adds
            // 0.1, while any other value adds nothing. Example: [1, 3, 3] gives 0.05 + 0.1 + 0.1 =
            // 0.25, and an empty array gives 0.
            float weightRate = 0;
            int jerkCount = 0;

            for (int i = 0; i < _actionIndex.Length; i++)
            {
                //없을 때
                if (_actionIndex[i] == 0)      // Action_Count_0       // 없을 때
                {
                    weightRate = weightRate;  
                }
                //한개 있을 때
                else if (_actionIndex[i] == 1)      // Action_Count_1       
                {
                    weightRate = weightRate + 0.05f;
                }
                //두 개 있을 때
                else if (_actionIndex[i] == 2)      // Action_Count_2       // 두 개 있을 때
                {
                    weightRate = weightRate + 0.08f;
                }
                //세개 있을 때
                else if (_actionIndex[i] == 3)      // Action_Count_3       // 세 개 있을 때
                {
                    weightRate = weightRate + 0.1f;
                    jerkCount++;
                }
                
                

                // 저크가 두 개 일 때
                if (i >= _actionIndex.Length)
                {
                    if (jerkCount == 2)
                    {
                        weightRate = weightRate + 0.015f;
                    }
                    // 저크가 세 개 일 때
                    else if (jerkCount == 3)
                    {
                        weightRate = weightRate + 0.04f;
                    }
                }
            }

            return weightRate;
        }

        // 무게에 대한 낚싯대, 릴 , 루어 상성
        public float GetWeightRate(int _fishIndex, int _rodIndex, int _reelIndex, int _lureIndex)
        {
            float fromRate = 0;

            tbl_item tbl_rod = BF_Singleton<BF_Table>.Instance.GetTblItem(_rodIndex);                    // 낙사(rod)
            tbl_item tbl_reel = BF_Singleton<BF_Table>.Instance.GetTblItem(_reelIndex);                   // 릴
            tbl_item tbl_lure = BF_Singleton<BF_Table>.Instance.GetTblItem(_lureIndex);                   // 루어

            // The lure weight counts twice, and the sum is capped at 100. Example: rod 20, reel 15
            // and lure 30 give 20 + 15 + 60 = 95, while 30 + 30 + 2 * 25 = 110 is cut to 100.
            float rddcsRate = (tbl_rod.weight + tbl_reel.weight + (tbl_lure.weight * 2));               // 낙사,릴, 미끼 상성

            // 상성이 값을 넘지 못하게
            if (rddcsRate >= 100)
            {
                rddcsRate = 100;
            }

            // The 26 slots pay slot index * 0.05, from 0 up to 1.25. With x = capped gear sum +
            // lure affinity, the first nine slots share 8000 - 8x and the last eight each gain x.
            // The total therefore stays 10000 for any x. Example: x = 0 gives 888.9 per low slot,
            // and x = 300 gives 622.2 per low slot and 300 extra to each of slots 18 to 25.
            float[] _valueRand = new float[26];
            _valueRand[0] = ((8000 - (8 * (rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex)))) / 9);     // 0 * 9의 형식으로 
            _valueRand[1] = ((8000 - (8 * (rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex)))) / 9);     // 0.05 * 9의 형식으로      // 0 ~ 0.35
            _valueRand[2] = ((8000 - (8 * (rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex)))) / 9);     // 0.10 * 9의 형식으로      
            _valueRand[3] = ((8000 - (8 * (rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex)))) / 9);     // 0.15 * 9의 형식으로
            _valueRand[4] = ((8000 - (8 * (rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex)))) / 9);     // 0.20 * 9의 형식으로
            _valueRand[5] = ((8000 - (8 * (rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex)))) / 9);     // 0.25 * 9의 형식으로
            _valueRand[6] = ((8000 - (8 * (rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex)))) / 9);     // 0.30 * 9의 형식으로
            _valueRand[7] = ((8000 - (8 * (rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex)))) / 9);     // 0.35 * 9의 형식으로
            _valueRand[8] = ((8000 - (8 * (rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex)))) / 9);     //  0.40 * 9의 형식으로
            // 1개            
            _valueRand[9] = 300;    // 0.45                           // 랜덤값, 상성, 미끼상성 + 렘 +적용
            _valueRand[10] = 300;   // 0.50
            // 2개     
            _valueRand[11] = 200;   // 0.55
            _valueRand[12] = 200;   // 0.60
            // 3개    
            _valueRand[13] = 150;   // 0.65
            _valueRand[14] = 150;   // 0.70
            _valueRand[15] = 150;   // 0.75
            _valueRand[16] = 150;   // 0.80
            _valueRand[17] = 150;   // 0.85
            // 4개    
            _valueRand[18] = (50 + rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex));   // 0.90
            _valueRand[19] = (50 + rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex));    // 0.95
            _valueRand[20] = (50 + rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex));   // 1.00
            // 5개     
            _valueRand[21] = (30 + rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex));   // 1.05
            _valueRand[22] = (30 + rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex));   // 1.10
            // 6개     
            _valueRand[23] = (20 + rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex));   // 1.15
            // 7개          
            _valueRand[24] = (10 + rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex));   // 1.20                   
            _valueRand[25] = (10 + rddcsRate + GetWeightLureRate(_fishIndex, _lureIndex));   // 1.25

            // GetWeightLureRate is called again for each slot that uses it, so it is looked up 17
            // times per roll; each call reads the same rows and returns the same value.
            int rand = BF_Util.ProbabilityRandom(_valueRand);

            // Converts the drawn slot to its weight factor. For example, slot 18 gives 18 * 0.05 =
            // 0.9.
            for (int i = 0; i < _valueRand.Length; i++)
            {
                if (rand == i)
                {
                    fromRate = i * 0.05f;
                    break;
                }
            }

            return fromRate;
        }

        // 루어 상성에 따라
        public float GetWeightLureRate(int _fishIndex, int _lureIndex)
        {
            // Gives the lure affinity added into GetWeightRate when the lure lists the fish's
            // type: tier 1 gives 50, tier 2 gives 130, and tiers 3 and 4 both give 200. Any other
            // tier, or no matching type, gives 0.
            float lureRate = 0;

            tbl_item tbl_lure = BF_Singleton<BF_Table>.Instance.GetTblItem(_lureIndex);
            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);

            //미끼에 타입 배열 수만큼
            for (int i = 0; i < tbl_lure.fishSizeType.Length; i++)
            {
                //테이블에 물고기 타입과 미끼에 타입 값이 일치하는 곳에 해당 물고기 종류별 좋아하는 정도
                if (tbl_lure.fishSizeType[i] == tbl_info.fishType)
                {
                    if (tbl_lure.tier == 1)
                    {
                        lureRate = 50;
                    }
                    else if (tbl_lure.tier == 2)
                    {
                        lureRate = 130;
                    }
                    else if (tbl_lure.tier == 3)
                    {
                        lureRate = 200;
                    }
                    else if (tbl_lure.tier == 4)
                    {
                        lureRate = 200;
                    }
                    break;
                }
            }

            return lureRate;
        }
        #endregion

        #region 물고기 길이
        public float GetFishLength(int _fishIndex, int _rodIndex, int _reelIndex, int _lureIndex)
        {
            // Length is the table length times the square root of (0.5 + saveWeight ± a small luck
            // value), plus its own GetCommonRate roll. It depends on GetFishWeight having run
            // first for this fish. Example: saveWeight 0.8 with -0.03 gives 1.27, whose root is
            // about 1.127, so 40 cm becomes about 45.08 plus 0.01 to 0.05.
            float fishLength = 0;

            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);           // cm

            // 길이, 무게는 양의 상수
            // 길이 = 길이 기준 * root(0.5 + 무게 가중치 +- 길이 행운치) + 보상 랜덤값
            float value3 = GetLengthRate() + (GetLengthNvalue() * GetLengthRandRate());

            // A power of 0.5 takes the square root, which damps the weight factor. A 1.3 weight
            // multiplier becomes only about 1.14 on length.
            value3 = Mathf.Pow(value3, 0.5f);

            fishLength = (tbl_info.length * value3) + GetCommonRate();
            return fishLength;
        }

        // 물고기 길이 행운치
        public float GetLengthRandRate()
        {
            // Uses the same six weights as GetWeightRandRate but pays 0.01 to 0.06, so the length
            // luck value swings only a few hundredths.
            float rand = 0;

            float[] valueRand = new float[6];
            valueRand[0] = 3000f;
            valueRand[1] = 2500f;
            valueRand[2] = 2000f;
            valueRand[3] = 1500f;
            valueRand[4] = 900f;
            valueRand[5] = 100f;
            int randNum = BF_Util.ProbabilityRandom(valueRand);
            if (randNum == 0)
            {
                rand = 0.01f;
            }
            else if (randNum == 1)
            {
                rand = 0.02f;
            }
            else if (randNum == 2)
            {
                rand = 0.03f;
            }
            else if (randNum == 3)
            {
                rand = 0.04f;
            }
            else if (randNum == 4)
            {
                rand = 0.05f;
            }
            else if (randNum == 5)
            {
                rand = 0.06f;
            }

            return rand;
        }

        // 물고기 길이 + -
        public float GetLengthNvalue()
        {
            float rate = 0;
            // r is 0 or 1, so (-1)^r gives 1 or -1, which decides whether the luck value is added
            // or subtracted.
            int r = BF_Util.RandomRangeInclusive(0, 1);

            rate = Mathf.Pow(-1.0f, r);

            return rate;
        }

        public float GetLengthRate()
        {
            float rate = 0;

            // Reads saveWeight as GetFishWeight last left it; before any fish has been weighed,
            // this returns 0.5.
            rate = 0.5f + saveWeight;

            return rate;
        }
        #endregion

        #region 길이 무게 보상 랜덤값
        // 무게와 길이에 대한 보상 랜덤값
        public float GetCommonRate()
        {
            float rate = 0;

            // Five weights totalling 10000 map onto 0.01 to 0.05. Weight and length each call this
            // separately, so they get independent rolls.
            float[] valueRand = new float[5];
            valueRand[0] = 4000f;
            valueRand[1] = 3000f;
            valueRand[2] = 1500f;
            valueRand[3] = 1000f;
            valueRand[4] = 500f;
            int randNum = BF_Util.ProbabilityRandom(valueRand);
            if (randNum == 0)
            {
                rate = 0.01f;
            }
            else if (randNum == 1)
            {
                rate = 0.02f;
            }
            else if (randNum == 2)
            {
                rate = 0.03f;
            }
            else if (randNum == 3)
            {
                rate = 0.04f;
            }
            else if (randNum == 4)
            {
                rate = 0.05f;
            }
            return rate;
        }
        #endregion

        #region 텐션
        // 텐션 값
        public static float GetTentionValue(bool _upDown, int _fishIndex, int _fishLevel, int fishHp, int _userLevel, BF_Enum.eFightingEventGroup _group,
            bool isBigChanceEvent, float tension, bool isEscapeEvent, int eventGroupIndex)
        {
            // Picks a multiplier from direction and event state, then scales the strength formula.
            // Later checks override earlier ones. When rising, an escape event turns 0.1 or 0.05
            // into 1.5, and a big chance event forces 0 over everything. When falling, tension
            // below 0.2 replaces the escape 2.0 with 0.6, and a big chance event again forces 0.
            float tentionValue = 0;
            float tentionFormula = 1;

            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);
            tbl_fishStatus tbl_status = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(tbl_info.statusType + _fishLevel);
            tbl_user tbl_user = BF_Singleton<BF_Table>.Instance.GetTblUser(_userLevel);

            // 텐션 값이 상승 일 때
            if (_upDown)
            {
                // 텐션 상승
                tentionFormula = 1;

                if (_group == BF_Enum.eFightingEventGroup.Stop)
                {
                    tentionFormula = 0.1f;
                }
                else if (_group == BF_Enum.eFightingEventGroup.Arrow)
                {
                    tentionFormula = 0.1f;
                }
                else if ((eventGroupIndex == 3 && (_group == BF_Enum.eFightingEventGroup.GroupA || _group == BF_Enum.eFightingEventGroup.GroupC)) ||
                         ((eventGroupIndex == 2 || eventGroupIndex == 3) && _group == BF_Enum.eFightingEventGroup.GroupE))
                {
                    tentionFormula = 0.1f;
                }


                // Rising tension drops to 0.05 when the fish's current hp is exactly 0. This
                // replaces any group value chosen above, but an escape or big chance event can
                // still override it.
                if (fishHp == 0)
                {
                    tentionFormula = 0.05f;
                }

                if (isEscapeEvent)
                {
                    tentionFormula = 1.5f;
                }

                if (isBigChanceEvent)
                {
                    tentionFormula = 0;
                }

            }
            else
            {
                // 텐션 하강

                tentionFormula = 1.5f;

                if (_group == BF_Enum.eFightingEventGroup.Stop)
                {
                    tentionFormula = 1.2f;
                }

                if (isEscapeEvent)
                {
                    tentionFormula = 2f;
                }

                if (tension < 0.2f)
                {
                    tentionFormula = 0.6f;
                }

                if (isBigChanceEvent)
                {
                    tentionFormula = 0;
                }

            }

            // Depends on BB_GlobalData.tentionRandValue, which GetTensionRandValue sets. Example
            // with multiplier 1, rand value 1, group factors 1, fish strength 30, fish level 10,
            // user strength 50 and user level 10: 630 + 50 * 80 * 20 / 100 / 20 = 670, and 670 /
            // 1000 gives 0.67.
            tentionValue = tentionFormula * 
                           // 상수 + 범위 * 이벤트 그룹 * (상수 + 물고기 힘 * 이벤트 그룹) * (물고기 레벨 + 상수) / (유저 힘 + 상수) / (유저 레벨 + 상수)
                           (630 + 50f * BB_GlobalData.tentionRandValue * GetTentionEventGroup(_group, eventGroupIndex) * (50 + tbl_status.strength * GetTentionEventGroupStr(_group, eventGroupIndex)) * (10 + _fishLevel) / (50 + tbl_user.strength) / (10 + _userLevel));
            tentionValue = tentionValue / 1000;

            return tentionValue;
        }

        // 텐션의 값 범위
        public void GetTensionRandValue()
        {
            float tentionRand = 0;

            // Stores the random scale in BB_GlobalData instead of returning it. Until it is called
            // again, every GetTentionValue call uses the same value; 1.1, for example, scales the
            // event part of the formula by 1.1.
            tentionRand = BF_Util.RandomRange(0.9f, 1.3f);

            BB_GlobalData.tentionRandValue = tentionRand;
        }

        public static float GetTentionEventGroup(BF_Enum.eFightingEventGroup _group, int eventGroupIndex)
        {
            // Only event group index 1 changes this factor: A gives 1.5, B 2.5, C 3 and D 3.5, and
            // every other case gives 1. It multiplies the whole 50-scaled term of the tension
            // formula.
            float formula = 1;

            // 텐션 상승에 대해서는 버튼을 누를 때 마다 가중치를 올리는 그룹이 존재하는데
            // 그전에는 텐션이 d가 가장 컸다. 물고기의 강도(힘) 공식에 50을 더하여 최대 상한치를 두는 변경 작업에 때문에
            // 강도에 물고기 마다 다른 수치를 가진다.(Rev1 에서는 상수로 50만 가지고 있었을 때)
            if (eventGroupIndex == 1)
            {
                if (_group == BF_Enum.eFightingEventGroup.GroupA)           // D
                {
                    formula = 1.5f;
                }
                else if (_group == BF_Enum.eFightingEventGroup.GroupB)     // C
                {
                    formula = 2.5f;
                }
                else if (_group == BF_Enum.eFightingEventGroup.GroupC)     // A
                {
                    formula = 3f;
                }
                else if (_group == BF_Enum.eFightingEventGroup.GroupD)     // B
                {
                    formula = 3.5f;
                }
            }

            return formula;
        }
        public static float GetTentionEventGroupStr(BF_Enum.eFightingEventGroup _group, int eventGroupIndex)
        {
            // Only event group index 0 changes this factor: A gives 1.5, B 2, C 2.5 and D 3, and
            // every other case gives 1. It scales the fish strength alone inside (50 + strength *
            // factor).
            float formula = 1;

            // 물고기의 강도는 물고기 종류와 레벨에 따라 다르므로
            // 기본 중량의 50(상수) 뿐만이 아니라 물고기 종류마다 가지는 강도 또한 변수가 되므로
            // 강도의 이벤트 영향 수치만 따로 뺀다. 이는 강도 하나만 텐션 공식에 영향을 최대치로 주기 위함임
            if (eventGroupIndex == 0)
            {
                if (_group == BF_Enum.eFightingEventGroup.GroupA)           // D
                {
                    formula = 1.5f;
                }
                else if (_group == BF_Enum.eFightingEventGroup.GroupB)     // C
                {
                    formula = 2;
                }
                else if (_group == BF_Enum.eFightingEventGroup.GroupC)     // A
                {
                    formula = 2.5f;
                }
                else if (_group == BF_Enum.eFightingEventGroup.GroupD)     // B
                {
                    formula = 3;
                }
            }

            return formula;
        }
        #endregion

        #region 대미지
        // 데미지 값 보정치는 각 스킬의 남은 사용횟수
        public int GetDamageValue(bool _bigChance, int _userLevel, int _rodIndex, int _fishIndex, int _fishLevel,
            int _bigChanceCount, BF_Enum.eFightingEventGroup _group, float _potionValue, int eventGroupIndex, float correctionValue)
        {
            // Damage is (user attack + rod attack + correction) * (1 - defence/100) * (100 + user
            // level)/(100 + fish level) * (1 + 0.1 * big chance count) * (1 + hold + potion), then
            // randomized. Example: 50 attack, defence 20, levels 10 and 20, count 2, hold 0.4: 50
            // * 0.8 * 110/120 * 1.2 * 1.4 = 61.6.
            float damageValue = 0;
            tbl_user tbl_user = BF_Singleton<BF_Table>.Instance.GetTblUser(_userLevel);
            tbl_item tbl_rod = BF_Singleton<BF_Table>.Instance.GetTblItem(_rodIndex);
            tbl_fishInfo tbl_fish = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);
            tbl_fishStatus tbl_status = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(tbl_fish.statusType + _fishLevel);

            damageValue = ((tbl_user.attack + tbl_rod.attack + correctionValue) * (1 - (tbl_status.defence / 100f))
                                                                               * (100f + _userLevel) / (100f + _fishLevel)
                                                                               * (1 + (_bigChanceCount * 0.1f))
                                                                               * (1 + GetTentionEventGroupHold(_group, eventGroupIndex) + _potionValue));
            // The ±5% spread comes before truncation, so the 61.6 example ends anywhere from 58 to
            // 64.
            damageValue *= BF_Util.RandomRange(0.95f, 1.05f);

            return (int)damageValue;
        }

        // 텐션에 대한 힘 보정치 이벤트 발생 중 일 때
        public float GetTentionEventGroupHold(BF_Enum.eFightingEventGroup _group, int eventGroupIndex)
        {
            // Hold bonus is 0.4 in two cases: group E with event index 0 or 1, and group B or D
            // with event index 3. Every other case gives 0.
            float hold = 0;

            if (_group == BF_Enum.eFightingEventGroup.GroupE)
            {
                if (eventGroupIndex == 0 || eventGroupIndex == 1)
                {
                    hold = 0.4f;
                }
            }
            else if (eventGroupIndex == 3)
            {
                if (_group == BF_Enum.eFightingEventGroup.GroupB || _group == BF_Enum.eFightingEventGroup.GroupD)
                {
                    hold = 0.4f;
                }
            }

            return hold;
        }

        public static int GetBigChanceDamageValue(bool _bigChance, int _userLevel, int _rodIndex, int _fishIndex, int _fishLevel,
                                                 int _bigChanceCount, BF_Enum.eFightingEventGroup _group, float _potionValue, float correctionValue)
        {
            // Follows GetDamageValue but skips the fish defence reduction and uses a flat 0.1 hold
            // when _bigChance is set instead of the event-group hold. The same example numbers
            // give 50 * 110/120 * 1.2 * 1.1 = 60.5 before the ±5% spread.
            float damageValue = 0;
            float hold = 0;         // 홀드할 떄 힘 증가 상수

            tbl_user tbl_user = BF_Singleton<BF_Table>.Instance.GetTblUser(_userLevel);
            tbl_item tbl_rod = BF_Singleton<BF_Table>.Instance.GetTblItem(_rodIndex);
            tbl_fishInfo tbl_fish = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);
            tbl_fishStatus tbl_status = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(tbl_fish.statusType + _fishLevel);

            if (_bigChance)
            {
                hold = 0.1f;
            }
            else
            {
                hold = 0;
            }

            damageValue = ((tbl_user.attack + tbl_rod.attack + correctionValue) * (100f + _userLevel) / (100f + _fishLevel)
                                                                     * (1 + (_bigChanceCount * 0.1f))
                                                                     * (1 + hold + _potionValue));
            damageValue *= BF_Util.RandomRange(0.95f, 1.05f);

            return (int)damageValue;
        }
        #endregion
        #region 공격 속도
        // 공격 속도 값
        public void GetAttackSpeedValue(bool _bigChance, int _rodIndex, int _bigChanceCount, float _potionValue)
        {
            // Writes the attack interval to BB_GlobalData.targetAttackSpeedTime rather than
            // returning it. The interval is (110 - rod attackSpeed)/100 minus 0.01 per big chance
            // and the potion value. Example: rod 30, count 3 and potion 0.1 give 0.8 - 0.13 =
            // 0.67.
            float attackSpeed = 0;
            tbl_item tbl_rod = BF_Singleton<BF_Table>.Instance.GetTblItem(_rodIndex);

            attackSpeed = (110f - tbl_rod.attackSpeed) / 100f - ((_bigChanceCount * 0.01f) + _potionValue);

            // Floors the interval at 0.4, so a rod attackSpeed of 80 (0.3 before the floor) still
            // waits 0.4.
            if (attackSpeed < 0.4f)
            {
                attackSpeed = 0.4f;
            }

            BB_GlobalData.targetAttackSpeedTime = attackSpeed;
        }

        public static float GetBigChanceAttackSpeedValue(bool _bigChance, int _rodIndex, int _bigChanceCount, float _potionValue)
        {
            // Same interval formula, but big chance mode subtracts another 0.5 and the floor is
            // 0.2 instead of 0.4; the result is returned rather than stored. Example: rod 30 with
            // big chance and count 3 gives 0.8 - 0.53 = 0.27.
            float attackSpeed = 0;
            float hold = 0;
            if (_bigChance)
            {
                hold = 0.5f;            // 홀드할 떄 힘 증가 상수
            }
            else
            {
                hold = 0;
            }

            tbl_item tbl_rod = BF_Singleton<BF_Table>.Instance.GetTblItem(_rodIndex);

            attackSpeed = (110f - tbl_rod.attackSpeed) / 100f - ((_bigChanceCount * 0.01f) + hold + _potionValue);

            // 공격 속도 최소 치
            if (attackSpeed < 0.2f)
            {
                attackSpeed = 0.2f;
            }

            return attackSpeed;
        }
        #endregion

        #region 물고기 움직임
        // 물고기 거리 계산
        public static float GetFishDistanceValue(bool _upDown, int _userLevel, int _fishIndex, int _fishLevel, int _curFishHp, int _reelIndex,
            BF_Enum.eFightingEventGroup _group, bool isBigChanceSkill, bool isEscapeEvent, int eventGroupIndex)
        {
            // Distance is an hp-stage factor times a base. _upDown true takes the reel-pull base
            // from GetFishDistanceDown, and false takes the fish-run base from GetFishDistanceUp.
            float distance = 0;

            if (_upDown)
            {
                distance = GetFishHpDistance(_upDown, _fishIndex, _fishLevel, _curFishHp, _group, isBigChanceSkill, isEscapeEvent, eventGroupIndex) *
                    GetFishDistanceDown(_userLevel, _fishLevel, _fishIndex, _reelIndex, _group, eventGroupIndex);
            }
            else
            {
                distance = GetFishHpDistance(_upDown, _fishIndex, _fishLevel, _curFishHp, _group, isBigChanceSkill, isEscapeEvent, eventGroupIndex) *
                    GetFishDistanceUp(_fishLevel, _fishIndex, _group, eventGroupIndex);
            }

            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);
            tbl_fishStatus tbl_status = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(tbl_info.statusType + _fishLevel);

            return distance;
        }

        // 당길 때의 거리
        public static float GetFishDistanceDown(int _userLevel, int _fishLevel, int _fishIndex, int _reelIndex, BF_Enum.eFightingEventGroup _group, int eventGroupIndex)
        {
            // Pull distance grows with user and reel dexterity scaled by the level ratio, and
            // loses a quarter of the fish dexterity scaled the other way. Example: equal levels 20
            // and 20, dexterity sum 30, fish dexterity 40, factor 1 give 30 - 40 / 4 = 20.
            float distance;

            tbl_user tbl_user = BF_Singleton<BF_Table>.Instance.GetTblUser(_userLevel);
            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);
            tbl_fishStatus tbl_status = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(tbl_info.statusType + _fishLevel);
            tbl_item tbl_reel = BF_Singleton<BF_Table>.Instance.GetTblItem(_reelIndex);

            float tentionEventGroup = GetDexterityEventGroup(_group, eventGroupIndex);
            // 당기기 거리 = (유저 민첩 + 릴 민첩) * 레벨 비율 - 물고기 민첩 * 이벤트 그룹 * 레벨 비율 / 4
            distance = (tbl_user.dexterity + tbl_reel.dexterity) * (_userLevel + 100) / (_fishLevel + 100)
                - (tbl_status.desxterity * tentionEventGroup * (_fishLevel + 100) / (_userLevel + 100) / 4);

            return distance;
        }

        // 놓을 떄 거리
        public static float GetFishDistanceUp(int _fishLevel, int _fishIndex, BF_Enum.eFightingEventGroup _group, int eventGroupIndex)
        {
            // The fish-run distance is the fish's dexterity from its level's status row times the
            // dexterity event factor, with no user or reel term.
            float distance = 0;

            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);

            distance = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(tbl_info.statusType + _fishLevel).desxterity * GetDexterityEventGroup(_group, eventGroupIndex);

            return distance;
        }

        public static float GetDexterityEventGroup(BF_Enum.eFightingEventGroup _group, int eventGroupIndex)
        {
            // Only event group index 2 changes this factor: A gives 1.2, B 1.4, C 1.6 and D 1.8,
            // and every other case gives 1.
            float formula = 1;

            // 텐션 상승에 대해서는 버튼을 누를 때 마다 가중치를 내리는 등의 다른 그룹 이벤트가 존재
            // 그 이벤트를 활성화 할 그룹 또한 존재하므로 그룹 계산의 텐션에 영향을 끼치지 않도록 하기 위해서는
            // 기존의 텐션 상승 계산이 아니라 다른 함수에서 영향을 끼치도록 하여 이와 같이 별도의 그룹의 함수작성
            // 몬스터 강도 보정
            if (eventGroupIndex == 2)
            {
                if (_group == BF_Enum.eFightingEventGroup.GroupA)           // E
                {
                    formula = 1.2f;
                }
                else if (_group == BF_Enum.eFightingEventGroup.GroupB)     // D
                {
                    formula = 1.4f;
                }
                else if (_group == BF_Enum.eFightingEventGroup.GroupC)     // A
                {
                    formula = 1.6f;
                }
                else if (_group == BF_Enum.eFightingEventGroup.GroupD)     // B
                {
                    formula = 1.8f;
                }
            }

            return formula;
        }
        // 물고기 hp 거리
        public static float GetFishHpDistance(bool _upDown, int _fishIndex, int _fishLevel, float _curFishHp, BF_Enum.eFightingEventGroup _group, 
            bool isBigChanceSkill, bool isEscapeEvent, int eventGroupIndex)
        {
            // Picks a factor from the fish's remaining hp fraction, then lets event checks
            // override it in order: stop or hold groups, then the big chance skill, then escape.
            // Escape therefore wins over all of them. Example: 30 of 100 hp is 0.3, which falls in
            // the 0.3 to 0.5 band and gives 1.2 when releasing and 1.5 when pulling.
            float distance = 0;

            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishIndex);
            tbl_fishStatus tbl_status = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(tbl_info.statusType + _fishLevel);
            // Bands include their lower bound, so exactly 0.9 uses the top band and exactly 0.05
            // uses the 0.05 to 0.3 band. A fraction at or below 0 (an exhausted fish) gives 0.7,
            // or 5 when pulling.
            float curRate = _curFishHp / tbl_status.hp;

            if (curRate >= 0.9f)
            {
                distance = 2f;

                if (_upDown)
                {
                    distance = 0.53f;
                }
            }
            else if (curRate < 0.9f && curRate >= 0.7f)
            {
                distance = 1.2f;

                if (_upDown)
                {
                    distance = 1f;
                }
            }
            else if (curRate < 0.7f && curRate >= 0.5f)
            {
                distance = 1.1f;

                if (_upDown)
                {
                    distance = 1.1f;
                }
            }
            else if (curRate < 0.5f && curRate >= 0.3f)
            {
                distance = 1.2f;

                if (_upDown)
                {
                    distance = 1.5f;
                }
            }
            else if (curRate < 0.3f && curRate >= 0.05f)
            {
                distance = 1.3f;

                if (_upDown)
                {
                    distance = 1.5f;
                }
            }
            else if (curRate < 0.05f && curRate > 0)
            {
                distance = 0.5f;

                if (_upDown)
                {
                    distance = 2f;
                }
            }
            else if (curRate <= 0)
            {
                distance = 0.7f;

                if (_upDown)
                {
                    distance = 5f;
                }
            }

            // 멈출 때
            if (_group == BF_Enum.eFightingEventGroup.Stop || 
               (eventGroupIndex == 3 && (_group == BF_Enum.eFightingEventGroup.GroupB || _group == BF_Enum.eFightingEventGroup.GroupD)))
            {
                // A stop group, or group B or D under event index 3, fixes the factor at 1.2, or
                // 0.7 when pulling, whatever hp remains.
                distance = 1.2f;
                
                if (_upDown)
                {
                    distance = 0.7f;
                }
            }

            // 잔꾀
            if (isBigChanceSkill)
            {
                // The big chance skill sets 1.3 for both directions, overriding the hp and stop
                // values.
                distance = 1.3f;
            }

            // 이벤트 발생으로 인해 물고기가 탈출하려고 힘을 쓰는 그룹인 그룹 E일 떄
            if (isEscapeEvent)
            {
                distance = 2f;

                if (_upDown)
                {
                    distance = 0.5f;
                }
            }

            return distance;
        }

        // 피쉬 존에 대한 물고기 움직이는 거리 비율
        public float GetDistanceValue(float _distance, float _zoneDistance, float _lineDistance)
        {
            float zoneRate = 0;

            // Scales a distance by zone length over line length. Example: a distance of 2 in a
            // 30-long zone on a 60-long line gives 2 * 30 / 60 = 1.
            zoneRate = (_distance * _zoneDistance) / _lineDistance;

            return zoneRate;
        }

        // 물고기 움직임 패턴
        public void GetFishMovePattern(bool _chance, int _curPatternCount)
        {
            // A chance event or step 3 resets the shared counter and draws a new pattern from 0 to
            // 3. The lookup below still uses the _curPatternCount argument, so a reset at step 3
            // applies step 3 of the new pattern and leaves the counter at 1.
            if (_chance || _curPatternCount == 3)
            {
                BB_GlobalData.curMovePatternCount = 0;
                BB_GlobalData.curMoveParternIndex = BF_Util.RandomRangeInclusive(0, 3);
            }


            // Each pattern sets speed and target time for steps 0 to 3. Pattern 0 runs normal 4,
            // normal 4, fast 1, normal 4. Pattern 1 runs fast 1, normal 5, fast 1, normal 6.
            // Pattern 2 runs normal 4, 5, 5, 4. Pattern 3 runs fast 1, fast 1, normal 5, normal 4.
            if (BB_GlobalData.curMoveParternIndex == 0)                                     // 패턴 인덱스
            {
                if (_curPatternCount == 0)                                                // 패턴 카운트
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;             // 물고기 속도
                    BB_GlobalData.curMoveTargetTime = 4.0f;                             // 물고기 타겟시간
                }
                else if (_curPatternCount == 1)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
                    BB_GlobalData.curMoveTargetTime = 4.0f;
                }
                else if (_curPatternCount == 2)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Fast;
                    BB_GlobalData.curMoveTargetTime = 1.0f;
                }
                else if (_curPatternCount == 3)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
                    BB_GlobalData.curMoveTargetTime = 4.0f;
                }
            }



            else if (BB_GlobalData.curMoveParternIndex == 1)
            {
                if (_curPatternCount == 0)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Fast;
                    BB_GlobalData.curMoveTargetTime = 1.0f;
                }
                else if (_curPatternCount == 1)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
                    BB_GlobalData.curMoveTargetTime = 5.0f;
                }
                else if (_curPatternCount == 2)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Fast;
                    BB_GlobalData.curMoveTargetTime = 1.0f;
                }
                else if (_curPatternCount == 3)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
                    BB_GlobalData.curMoveTargetTime = 6.0f;
                }
            }
            else if (BB_GlobalData.curMoveParternIndex == 2)
            {
                if (_curPatternCount == 0)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
                    BB_GlobalData.curMoveTargetTime = 4.0f;
                }
                else if (_curPatternCount == 1)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
                    BB_GlobalData.curMoveTargetTime = 5.0f;
                }
                else if (_curPatternCount == 2)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
                    BB_GlobalData.curMoveTargetTime = 5.0f;
                }
                else if (_curPatternCount == 3)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
                    BB_GlobalData.curMoveTargetTime = 4.0f;
                }
            }
            else if (BB_GlobalData.curMoveParternIndex == 3)
            {
                if (_curPatternCount == 0)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Fast;
                    BB_GlobalData.curMoveTargetTime = 1.0f;
                }
                else if (_curPatternCount == 1)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Fast;
                    BB_GlobalData.curMoveTargetTime = 1.0f;
                }
                else if (_curPatternCount == 2)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
                    BB_GlobalData.curMoveTargetTime = 5.0f;
                }
                else if (_curPatternCount == 3)
                {
                    BB_GlobalData.curMoveSpeed = BF_Enum.eMoveSpeedType.Nomal;
                    BB_GlobalData.curMoveTargetTime = 4.0f;
                }
            }

            // The counter advances on every call, even when the step is outside 0 to 3 and the
            // speed and time were left unchanged.
            BB_GlobalData.curMovePatternCount++;                                                   // 패턴 카운트
        }
        #endregion

        #region 경험치 공식
        public int GetExpData(int fishId, int fishLevel, bool _specialBuff, float _conditionRate, float expCapsule, float expSponsor)
        {
            int expData = 0;
            
            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(fishId);
            tbl_fishStatus tbl_status = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(tbl_info.statusType + fishLevel);
            // saveWeight must come from GetFishWeight for this fish. The int cast truncates the
            // weight bonus before it is added: saveWeight 0.8 at level 7 gives 5.6, which becomes
            // 5, so rewardExp 100 becomes 105.
            float saveValue = tbl_status.rewardExp + ((int)(saveWeight * fishLevel));
            // 경험치 = (물고기 경험치 + 무게 가중치 * 물고기 레벨) * (1 + 캡슐 + 버프 + 스폰서) * (1 + 컨디션 레이트)

            // 특별한 버프에 따른 경험치 값 변경
            float buffValue = 0;

            if(_specialBuff)
            {
                buffValue = 1;
            }

            // The special buff adds a full 1 to the multiplier alongside the capsule and sponsor
            // fractions. Example: capsule 0.2, buff on and sponsor 0.1 give 2.3, and with
            // condition 0.1, 105 * 2.3 * 1.1 truncates to 265.
            float addResult = 1 + expCapsule + buffValue + expSponsor;

            expData = (int)(saveValue * addResult * (1 + _conditionRate));
            
            return expData;
        }
        #endregion

        #region 골드 공식
        public int GetGoldData(int fishId, int fishLevel, bool _specialBuff, float _conditionRate, float goldSponsor, int badgeAmount)
        {
            int goldData = 0;

            tbl_fishInfo tbl_info = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(fishId);
            tbl_fishStatus tbl_status = BF_Singleton<BF_Table>.Instance.GetTblFishStatus(tbl_info.statusType + fishLevel);
            // Unlike exp, the sponsor gold here is a flat amount added before the multipliers.
            // Example: rewardGold 50, sponsor 10 and a truncated weight bonus of 5 give 65.
            float saveValue = tbl_status.rewardGold + goldSponsor + ((int)(saveWeight * fishLevel));
            // 골드 = (물고기 골드 + 스폰서 + 무게 가중치 * 물고기 레벨) * (1 + 뱃지 + 버프) * (1 + 컨디션 레이트)

            float buffValue = 0;

            if(_specialBuff)
            {
                buffValue = 0;
            }
            // badgeAmount is a whole number added to the multiplier, so one badge doubles the
            // gold. Continuing the example, 65 * 2 * (1 + 0.5 condition) gives 195.
            float addResult = 1 + badgeAmount + buffValue;
            goldData = (int)(saveValue * addResult * (1 + _conditionRate));

            return goldData;
        }
        #endregion
    }
}
