/*
 * Formulas for a fishing game: picking which fish bites, its level, hit points, weight, length and
 * grade, the fight values (line tension, damage, reel timing, distance), and the experience and
 * gold paid out. SetPlayer, SetFish, SetMisc and SetFightingEvent fill private static structs that
 * the getters read, so a getter that reads one of them returns values from the last matching Set
 * call. GetFishWeight stores saveWeight and GetFishGradeType stores gradeValue. GetFishLength,
 * GetExpByCatchedFish and GetGoldByCatchedFish read those two fields, so they depend on those
 * calls having run first.
 */
using System.Linq;
using UnityEngine;
using BaseFrame;
using System;
using static BaseFrame.BF_Enum;

namespace SYSAFEN
{
	// 식들이 모인 클래스
	// * 플레이어에 관한 데이터
	// * 물고기 관한 데이터
	// * 기타
	public class InGame_Equation
	{
		// 플레이어 관한 값
		private struct PlayerModel
		{ 
			/// <summary>
			/// Player level; also used as the row key for UserRecord and in every level ratio of
			/// the damage, tension and reward formulas.
			/// </summary>
			public int Level;
			/// <summary>
			/// When true, GetFishLevel and GetFishStageRecord map StageRecord to a stage id chosen
			/// by GetStageByTournament instead of using it directly.
			/// </summary>
			public bool IsTournament;

			public tbl_user UserRecord;
			public tbl_stage StageRecord;

			public tbl_item LureRecord;
			public tbl_item RodRecord;
			public tbl_item ReelRecord;
			public tbl_item LineRecord;

			/// <summary>
			/// Nullable sponsor and badge records; GetGoldByCatchedFish checks badgeRecord.HasValue
			/// before reading goldUp.
			/// </summary>
			public tbl_sponsor? CapRecord;
			public tbl_sponsor? SunglassesRecord;
			public tbl_badge? badgeRecord;

			/// <summary>
			/// Per-stage skill value from PlayStateViewModel; it adds to the boss bite rate, picks
			/// the level band in GetFishLevel and is added into saveWeight.
			/// </summary>
			public float skillValue;
		}
		/// <summary>
		/// Shared by every getter below and replaced as a whole by each SetPlayer call.
		/// </summary>
		private static PlayerModel _player;

		// 물고기 관한 값
		private struct FishModel
		{ 
			public int Id;
			public int Level;
			public float Length;
			public float Weight;

			public tbl_fishInfo InfoRecord;
			/// <summary>
			/// Fish status row; its hp, strength, defence and reward values feed the fight and
			/// reward formulas.
			/// </summary>
			public tbl_fishStatus StatusRecord;
		}
		private static FishModel _fish;

		// 기타
		private struct MiscModel
		{
			public bool IsCoinBuff;
			public bool IsExpBuff;
			/// <summary>
			/// Sum of the capsule and sponsor experience bonuses, added to the experience
			/// multiplier in GetExpByCatchedFish.
			/// </summary>
			public float ExpCorrectByCatchedFish;
		}
		private static InGame_Equation.MiscModel _misc;

		// 싸움 이벤트
		private struct FightingEventModel
		{
			public FightingEventGroup Group;
			public FightingEvent Type;
		}
		private static FightingEventModel _fightingEvent;
		// ----------------------------------------------

		private static int[] _fishSetArray = new int[30];
		private static int _fishSetArrayLength = 0;

		///////////////////////////////////////////////////////////////////////////////////////////
		// Set 파트
		///////////////////////////////////////////////////////////////////////////////////////////
		// set-player
		public static void SetPlayer(PlayerViewModel playerVm, PlayStateViewModel playStateVm, int stageId, bool isTournament, InventoryViewModel inventoryVm)
		{
			// Rod and reel are looked up in the item table by id, while lure, line, sponsor and
			// badge records come directly from the inventory view model.
			_player = new PlayerModel
			{
				Level = playerVm.Level.Value,
				IsTournament = isTournament,
				UserRecord = BF_Table.Instance.GetTblUser(playerVm.Level.Value),
				StageRecord = BF_Table.Instance.GetTblStage(stageId),
				LureRecord = inventoryVm.GetUseLureRecord(),
				LineRecord = inventoryVm.GetUseLineRecord(),
				RodRecord = BF_Table.Instance.GetTblItem(inventoryVm.GetUseRod()),
				ReelRecord = BF_Table.Instance.GetTblItem(inventoryVm.GetUseReel()),
				CapRecord = inventoryVm.GetUseSponsorRecord(eSponsorType.Cap),
				SunglassesRecord = inventoryVm.GetUseSponsorRecord(eSponsorType.Sunglasses),
				badgeRecord = inventoryVm.GetUseBadgeRecord(),
				skillValue = playStateVm.GetSkillvalue(stageId),
			};
		}

		// set-fish
		public static void SetFish(int fishId, int fishLevel)
		{
			_fish = new FishModel
			{
				Level = fishLevel,
				InfoRecord = BF_Table.Instance.GetTblFishInfo(fishId),
			};
			// The status row id is the info record's statusType plus the level, e.g. statusType
			// 1000 and level 5 give row 1005; the same sum is used in the distance and HP-distance
			// formulas.
			_fish.StatusRecord = BF_Table.Instance.GetTblFishStatus(_fish.InfoRecord.statusType + fishLevel);
		}

		// set-misc
		public static void SetMisc(InventoryViewModel inventoryVm, StageViewModel stageVm)
		{
			// The buffs are keyed by BB_GlobalData.curMapId, not by the stage id given to
			// SetPlayer.
			_misc = new MiscModel
			{
				IsCoinBuff = stageVm.GetStageBuffCoin(BB_GlobalData.curMapId),
				IsExpBuff = stageVm.GetStageBuffExp(BB_GlobalData.curMapId),

				ExpCorrectByCatchedFish = inventoryVm.GetExpByCapsule() + inventoryVm.GetExpBySponsor(),
			};
		}

		// set-fighting-event
		public static void SetFightingEvent(FightingEventGroup group, FightingEvent eventType)
		{
			_fightingEvent = new FightingEventModel
			{
				Group = group,
				Type = eventType,
			};
		}

		// for-tuto fish condition
		public static bool IsLuckyFish(int sellTimes, bool isLuckyBuff)
		{
			// Rates are on a 10000 scale, since the remainder of 10000 becomes the "nothing"
			// weight; a zero rate returns false without rolling.
			var luckyRate = _fish.InfoRecord.luckyRate;
			if (Mathf.Abs(luckyRate) < Mathf.Epsilon) {
				return false;
			}

			// The cap bonus counts only when the cap record's index is positive.
			var weight = _player.CapRecord.Value.index > 0 ? _player.CapRecord.Value.luckyRateUp : 0;
			// Nine or more sells double the chance.
			var consecutiveWeight = sellTimes >= 9 ? 2 : 1;
			var luckyBuffWeight = isLuckyBuff ? 0.1f : 0;

			// Example: luckyRate 100, luckyRateUp 0.2, buff on, sellTimes 10 gives 100 × 1.3 × 2 =
			// 260, i.e. 260 in 10000.
			var luckyResultRate = luckyRate * (1f + weight + luckyBuffWeight) * consecutiveWeight;
			var luckyNothingRate = 10000 - luckyResultRate;

			var result = BF_Util.ProbabilityRandom(new[] { luckyResultRate, luckyNothingRate });

			// ProbabilityRandom picks an index weighted by the array, so index 0 is the lucky
			// bucket.
			return result == 0;
		}

		// for-tuto fish condition
		public static bool IsSpecialFish(int releaseTimes)
		{
			// Same scheme as IsLuckyFish, with the sunglasses bonus, no buff term, and release
			// count instead of sell count.
			var specialRate = _fish.InfoRecord.specialRate;
			if (Mathf.Abs(specialRate) < Mathf.Epsilon) {
				return false;
			}

			var weight = _player.SunglassesRecord.Value.index > 0 ? _player.SunglassesRecord.Value.specialRateUp : 0;
			var consecutiveWeight = releaseTimes >= 9 ? 2 : 1;

			var specialResultRate = specialRate * (1f + weight) * consecutiveWeight;
			var specialNothingRate = 10000 - specialResultRate;

			var result = BF_Util.ProbabilityRandom(new[] { specialResultRate, specialNothingRate });

			return result == 0;
		}

		// for statement in method GetFishLevel
		public static int GetStageByTournament(int tournamentStageId, int playerLevel)
		{
			// Integer division drops the lower digits, e.g. 23456 becomes 20000.
			var startStageId = (tournamentStageId / 10000) * 10000;

			// Checks stages start+2000 and start+3000: a player below the minimum fish level of
			// start+2000 gets start+1000, below that of start+3000 gets start+2000; otherwise the
			// loop ends and start+3000 is returned.
			for (var i = 2; i <= 3; ++i) {
				var newStageId = startStageId + (i * 1000);
				var stageRecord = BF_Table.Instance.GetTblStage(newStageId);
				if (playerLevel < stageRecord.fishLevelMin) {
					return startStageId + ((i - 1) * 1000);
				}
			}

			return startStageId + 3000;
		}

		// 캐스팅 성공으로 대기상태 알림 직후 계산
		public static BiteFish GetFishSet(bool isTournament, bool forceNormalFish, int nobossTimes)
		{
			// Result carries the fish id, its position in the combined general+common list, and
			// the general and boss flags.
			var biteFish = new BiteFish();
			var lureRecord = _player.LureRecord;
			var stageRecord = _player.StageRecord;
			var generalFish = stageRecord.fishListGeneral;
			var generalFishLength = generalFish.Length;

			// 보스 체험
			if (!isTournament && lureRecord.grade == stageRecord.grade && lureRecord.tier == 4)
			{
				// A boss attempt needs a non-tournament stage and a tier-4 lure whose grade
				// matches the stage grade.
				biteFish.IsTryBoss = true;
				// After three or more attempts without a boss, an 80/20 roll picks the boss
				// directly; otherwise the normal weighted pick below runs.
				if (nobossTimes >= 3)
				{
					var bossResultRate = new[] { 0.8f, 0.2f };
					biteFish.IsBoss = BF_Util.ProbabilityRandom(bossResultRate) == 0;
					if (biteFish.IsBoss)
					{
						biteFish.IsGeneralFish = true;
						// The boss is the last entry of the general fish list.
						biteFish.IndexInSchoolChild = stageRecord.fishListGeneral.Length - 1;
					}
				}
			}

			if (!biteFish.IsBoss)
			{
				// 밸런스 변수 - 토너먼트 미끼에 대한 가중치
				var lureRateWeight = isTournament ? 0.1f : 0;
				// 스테이지 일반 물고기 목록
				// 스테이지 일반 물고기 목록에 대한 낚일 확률
				var generalFishRates = new float[generalFishLength + stageRecord.fishListCommon.Length];

				// 해당 일반 물고기의 낚일 확률
				var totalRate = 10000f;
				// General fish rates are subtracted from a 10000 budget; the rest is split evenly
				// among common fish, e.g. general rates summing to 7000 with 4 common fish give
				// 750 each.
				for (var i = 0; i < generalFishLength; ++i)
				{
					generalFishRates[i] = GetFishRate(stageRecord.fishListGeneral[i], lureRateWeight);
					totalRate -= generalFishRates[i];
				}

				// 잡물 물고기의 낚일 확률
				var commonFishRate = totalRate / stageRecord.fishListCommon.Length;

				// 전체 물고기에 대한 해당 물고기의 낚일 확률
				for (var i = generalFishLength; i < generalFishRates.Length; ++i)
				{
					// Common fish fill positions after the general fish, so one index space covers
					// both lists.
					generalFishRates[i] = commonFishRate;
				}

				// 스테이지 일반 물고기 중 낚인 물고기를 찾는다.
				biteFish.IndexInSchoolChild = GetSelectedIndex(generalFishRates, forceNormalFish, isTournament);
				// Indices below generalFishLength are general fish; the rest are common.
				biteFish.IsGeneralFish = biteFish.IndexInSchoolChild < generalFishLength;
				// A normal pick that lands on the last general position also counts as a boss.
				biteFish.IsBoss = biteFish.IndexInSchoolChild == stageRecord.fishListGeneral.Length - 1;
			}

			// A common fish index is shifted back by generalFishLength to index fishListCommon.
			biteFish.FishId = biteFish.IsGeneralFish
				? stageRecord.fishListGeneral[biteFish.IndexInSchoolChild]
				: stageRecord.fishListCommon[biteFish.IndexInSchoolChild - generalFishLength];

			return biteFish;
		}

		///////////////////////////////////////////////////////////////////////////////////////////
		// get-fish-set
		///////////////////////////////////////////////////////////////////////////////////////////
		// _______________________Get______________________________
		// 튜토리얼용 낚시
		public static BiteFish GetFishSetOnlyTutorial()
		{
			// 튜토리얼에서 지정한 캐치의 Id값
			var biteFish = new BiteFish
			{
				FishId = 1,
			};

			// Looks up fish id 1 in this stage's general list followed by its common list, so its
			// index uses the same layout as GetFishSet.
			var stageRecord = _player.StageRecord;

			// 튜토리얼용 고정 Id의 RateList에서의 idx찾기
			var generalFish = stageRecord.fishListGeneral;
			var commonFish = stageRecord.fishListCommon;
			var fishList = generalFish.Concat(commonFish);

			// FirstOrDefault yields null when the id is absent, which triggers the fallback below.
			var fishCond = // Tuple : (index, id)
				fishList
				.Select((item, index) => new { index, id = item })
				.Where(item => item.id == biteFish.FishId)
				.FirstOrDefault();

			if (fishCond == null)
			{
				Debug.LogFormat(
					"[Equation] 튜토리얼용 물고기가 존재하지 않는다 : 물고기 Id({0}), 스테이지 Id({1}",
					biteFish.FishId,
					stageRecord.index);

				// Fallback: the first general fish replaces the requested id.
				biteFish.IndexInSchoolChild = 0;
				biteFish.FishId = stageRecord.fishListGeneral[biteFish.IndexInSchoolChild];
			}
			else
			{
				biteFish.IndexInSchoolChild = fishCond.index;
			}
			biteFish.IsGeneralFish = biteFish.IndexInSchoolChild < stageRecord.fishListGeneral.Length;

			return biteFish;
		}

		// 스테이지 일반 물고기 중 낚인 물고기를 찾는다.
		private static int GetSelectedIndex(float[] _fishRates, bool forceNormalFish, bool _isTornament)
		{
			// With forceNormalFish, the pick is redrawn as long as it lands on either of two
			// excluded positions (24 or 25 in a tournament, 9 or 10 otherwise); the loop runs
			// until a different index wins.
			var selectedIndex = BF_Util.ProbabilityRandom(_fishRates);
			if (forceNormalFish)
			{
				if (_isTornament) {
					while (selectedIndex == 24 || selectedIndex == 25)
						selectedIndex = BF_Util.ProbabilityRandom(_fishRates);
				}
				else {
					while (selectedIndex == 9 || selectedIndex == 10)
						selectedIndex = BF_Util.ProbabilityRandom(_fishRates);
				}
			}
			return selectedIndex;
		}

		// ______________________Get - Fish - value____________________________________

		// for : fish
		public static float GetFishRate(int fishId, float lureRateWeight)
		{
			// 상태보너스에 따른 낚일 확률 - 해당 물고기
			var stateRate = GetFishRateInState(fishId);
			// 미끼에 따른 낚일 확률 - 해당 물고기
			var lureRate = GetFishRateInLure(fishId) * (1 + lureRateWeight);
			// 상태보정배율
			var correctionMultiple = GetFishRateCorrectionMultiple();
			// 최종 낚일 확률 - 해당 물고기
			var fishRate = (stateRate + lureRate) * correctionMultiple;
			// Example: stateRate 500, lure rate 200 with tournament weight 0.1 gives 220, and a
			// higher-grade lure multiple 0.8 gives (500 + 220) × 0.8 = 576.
			return fishRate;
		}

		// 상태보너스에 따른 낚일 확률
		private static float GetFishRateInState(int fishId)
		{
			// The state rate comes from rateList at the fish's position in fishListGeneral; a fish
			// not in that list, such as a common fish, gets 0.
			var fishIds = _player.StageRecord.fishListGeneral;
			var isLastFish = fishIds[fishIds.Length - 1] == fishId;
			
			for (var i = 0; i < fishIds.Length; ++i) {
				if (fishIds[i] != fishId) {
					continue;
				}
				var rate = _player.StageRecord.rateList[i];
				// For the last general fish, when the lure is not tier 4 and skillValue is at
				// least 0.03, skillValue × 1000 is added, e.g. 0.05 adds 50.
				if (isLastFish && _player.LureRecord.tier != 4 && _player.skillValue >= 0.03f) {
					rate += _player.skillValue * 1000;
				}
				return rate;
			}
			return 0;
		}

		// 미끼에 따른 낚일 확률
		private static float GetFishRateInLure(int _index)
		{
			var fishInfoRecord = BF_Table.Instance.GetTblFishInfo(_index);
			var lureRecord = _player.LureRecord;
			// The fish type's position in the lure's fishSizeType array selects its fishFavor
			// entry; a type not found gives 0.
			var favorIndex = Array.IndexOf(_player.LureRecord.fishSizeType, fishInfoRecord.fishType);
			var fishRate = favorIndex > -1 ? lureRecord.fishFavor[favorIndex] : 0;
			return fishRate;
		}

		// 상태보정배율
		private static float GetFishRateCorrectionMultiple()
		{
			// 동급 미끼 or 다른 계급의 미끼
			var correctionMultiple = 1.0f;	
			var lureGrade = _player.LureRecord.grade;
			var stateGrade = _player.StageRecord.grade;
			// A lure of equal grade keeps 1.0; higher grade scales rates by 0.8, lower grade by
			// 0.4.
			if (lureGrade > stateGrade) correctionMultiple = 0.8f;			// 상위 계급의 미끼
			else if (lureGrade < stateGrade) correctionMultiple = 0.4f;		// 하위 계급의 미끼
			return correctionMultiple;
		}

		// .................................................
		// 잡은 물고기의 레벨 정하기
		public static int GetFishLevel()
		{
			var stageRecord = _player.StageRecord;
			if (_player.IsTournament)
			{
				// A tournament rolls uniformly within the level range of the stage mapped by
				// GetStageByTournament.
				var stageId = GetStageByTournament(stageRecord.index, _player.Level);
				stageRecord = BF_Table.Instance.GetTblStage(stageId);
				var level = BF_Util.RandomRangeInclusive(stageRecord.fishLevelMin, stageRecord.fishLevelMax);
				return level;
			}

			// Stages 11000 and 12000 also roll uniformly over the full range.
			if (stageRecord.index == 11000 || stageRecord.index == 12000)
			{
				var level = BF_Util.RandomRangeInclusive(stageRecord.fishLevelMin, stageRecord.fishLevelMax);
				return level;
			}

			// skillLevel is 30% of the level span, rounded, e.g. min 10 and max 30 give 6:
			// skillValue below 0.06 rolls 10–16, from 0.06 to below 0.12 rolls 10–22, and 0.12 or
			// more rolls 10–30.
			var skillLevel = Mathf.Round((stageRecord.fishLevelMax - stageRecord.fishLevelMin) * 0.3f);
			if (_player.skillValue < (skillLevel * 0.01f)) {
				if (stageRecord.fishLevelMin + skillLevel > stageRecord.fishLevelMax) {
					var degree = BF_Util.RandomRangeInclusive(stageRecord.fishLevelMin, stageRecord.fishLevelMax);
					return degree;
				} else {
					var degree = BF_Util.RandomRangeInclusive(stageRecord.fishLevelMin, stageRecord.fishLevelMin + (int)skillLevel);
					return degree;
				}
			} else if (_player.skillValue >= (skillLevel * 0.01f) && _player.skillValue < (skillLevel * 0.02f)) {
				if (stageRecord.fishLevelMin + skillLevel > stageRecord.fishLevelMax) {
					var degree = BF_Util.RandomRangeInclusive(stageRecord.fishLevelMin, stageRecord.fishLevelMax);
					return degree;
				} else {
					var degree = BF_Util.RandomRangeInclusive(stageRecord.fishLevelMin, stageRecord.fishLevelMin + (int)(skillLevel * 2));
					return degree;
				}
			} else if (_player.skillValue >= (skillLevel * 0.02f)) {
				var degree = BF_Util.RandomRangeInclusive(stageRecord.fishLevelMin, stageRecord.fishLevelMax);
				return degree;
			} else {
				// Reached only when every comparison above fails, as with a NaN skillValue.
				if ((skillLevel + stageRecord.fishLevelMin) >= stageRecord.fishLevelMax) {
					var degree = BF_Util.RandomRangeInclusive(stageRecord.fishLevelMin, stageRecord.fishLevelMax);
					return degree;
				} else {
					var degree = BF_Util.RandomRangeInclusive(stageRecord.fishLevelMin, stageRecord.fishLevelMin + (int)skillLevel);
					return degree;
				}
			}
		}

		// .................................................
		// 물고기의 체력
		public static int GetFishHp()
		{
			// Rod and reel hpDecrease fractions add up, e.g. hp 1000 with 0.1 and 0.05 gives 850,
			// floored.
			var fishHp = _fish.StatusRecord.hp * (1 - (_player.RodRecord.hpDecrease + _player.ReelRecord.hpDecrease));
			return Mathf.FloorToInt(fishHp);
		}

		/// <summary>
		/// Written by GetFishWeight and read by GetFishLength and both reward methods, so those
		/// depend on the latest weight roll.
		/// </summary>
		public static float saveWeight = 0f;
		/// <summary>
		/// Written by GetFishGradeType and read by both reward methods.
		/// </summary>
		public static float gradeValue = 0f;
		// .................................................
		// 물고기의 무게
		public static float GetFishWeight(eCastingDecision[] castingDecisions)
		{
			// 튜토리얼 중일 때 무게 비율 고정
			if(InGame_TutorialFsm.IsPlaying())
			{
				// The tutorial uses a fixed ratio, so weight and length vary only by their small
				// random terms.
				saveWeight = 2.5f;
			}
			else
			{
				// Sum of the lure-action, equipment-weighted, random, level-position and skill
				// terms.
				saveWeight = GetLureActionRate(castingDecisions)
					+ GetWeightRate()
					+ GetWeightRandRate()
					+ GetWeightLevelRate()
					+ _player.skillValue;
			}

			// Example: base weight 2 and saveWeight 1.5 give 2 × 2.0 = 4, plus 0.01 to 0.05 from
			// GetCommonRate.
			var weight = _fish.InfoRecord.weight * (0.5f + saveWeight) + GetCommonRate();
			return weight;
		}

		// 레벨에 따른 무게 변경 비율
		private static float GetWeightLevelRate()
		{
			// Uses the same stage as GetFishLevel, so the level position is measured in the range
			// the level was rolled in.
			var stageRecord = GetFishStageRecord();

			// Position of the fish level inside the range of the stage it was rolled in (in a
			// tournament the world's stage for the player's level, as in GetFishLevel), 0 to 1.
			var rate = (float)(_fish.Level - stageRecord.fishLevelMin) / (stageRecord.fishLevelMax - stageRecord.fishLevelMin);
			// Draws between the level position and 1.2, then truncates to two decimals, e.g. 0.637
			// becomes 0.63.
			rate = BF_Util.RandomRange(rate, 1.2f);
			var rateInt = (int)(rate * 100f);
			rate = rateInt / 100f;
			return rate;
		}

		// 무게에 따른 랜덤변수에 대한 무게 감소율
		private static float GetWeightRandRate()
		{
			// Weights total 10000: 30% chance of 0, 25% of 0.1, 20% of 0.2, 15% of 0.3, 9% of 0.4
			// and 1% of 0.5.
			var rate = new[]	{ 3000f, 2500f, 2000f, 1500f, 900f, 100f };
			var rateArr = new[] { 0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f };
			var index = BF_Util.ProbabilityRandom(rate);

			return rateArr[index];
		}

		// 입질 일치 정도에 따른 획득 무게 향상 비율
		private static float GetLureActionRate(eCastingDecision[] castingDecisions)
		{
			var lureActionTable = new[] { 0.05f, 0.08f, 0.1f };
			var lureActionRate = 0f;
			var perfectLureActionCount = 0;

			for (var i = 0; i < castingDecisions.Length; ++i) {
				var castingDecision = castingDecisions[i];
				// Each decision's enum value indexes the table, so the decisions' numeric values
				// must stay within 0–2.
				lureActionRate += lureActionTable[(int)castingDecision];

				if (castingDecision == eCastingDecision.Perfect) {
					perfectLureActionCount += 1;
				}
			}

			// Bonus for exactly two perfect decisions (+0.015) or exactly three (+0.04); other
			// counts get none.
			if (perfectLureActionCount == 2) {
				lureActionRate += 0.015f;
			} else if (perfectLureActionCount == 3) {
				lureActionRate += 0.04f;
			}

			return lureActionRate;
		}

		// .................................................
		private static float GetWeightRate()
		{
			// The lure counts double; the total is capped at 100 before it shifts the weights.
			var equipWeight = _player.RodRecord.weight + _player.ReelRecord.weight + (_player.LureRecord.weight * 2);
			if (equipWeight >= 100)
			{
				equipWeight = 100;
			}
			var lureWeight = GetWeightLureRate();
			// 26 weights that always total 10000: the first nine share 8000 − 8x, the middle nine
			// are fixed at 1750, and the last eight are 250 + 8x, where x is equipment plus lure
			// weight. Raising x moves chance from low indices to high ones.
			var rates = new float[] {
				(8000 - 8 * (equipWeight + lureWeight)) / 9f,
				(8000 - 8 * (equipWeight + lureWeight)) / 9f,
				(8000 - 8 * (equipWeight + lureWeight)) / 9f,
				(8000 - 8 * (equipWeight + lureWeight)) / 9f,
				(8000 - 8 * (equipWeight + lureWeight)) / 9f,
				(8000 - 8 * (equipWeight + lureWeight)) / 9f,
				(8000 - 8 * (equipWeight + lureWeight)) / 9f,
				(8000 - 8 * (equipWeight + lureWeight)) / 9f,
				(8000 - 8 * (equipWeight + lureWeight)) / 9f,
				300,
				300,
				200,
				200,
				150,
				150,
				150,
				150,
				150,
				50 + equipWeight + lureWeight,
				50 + equipWeight + lureWeight,
				50 + equipWeight + lureWeight,
				30 + equipWeight + lureWeight,
				30 + equipWeight + lureWeight,
				20 + equipWeight + lureWeight,
				10 + equipWeight + lureWeight,
				10 + equipWeight + lureWeight
			};

			var resultRate = BF_Util.ProbabilityRandom(rates);
			// Index × 0.05 gives 0 to 1.25.
			var weight = resultRate * 0.05f;
			return weight;
		}

		// .................................................
		private static float GetWeightLureRate()
		{
			var lureRecord = _player.LureRecord;
			for (int i = 0; i < lureRecord.fishSizeType.Length; i++)
			{
				if (lureRecord.fishSizeType[i] == _fish.InfoRecord.fishType)
				{
					// Tier indexes the bonus; a tier outside the table adds nothing for that match
					// and the search goes on.
					float[] values = { 0f, 50f, 130f, 200f, 200f };
					if (lureRecord.tier < values.Length)
						return values[lureRecord.tier];
				}
			}
			return 0f;
		}

		public static FishGradeType GetFishGradeType(float weight)
		{
			var fishInfo = _fish.InfoRecord;
			// Thresholds are checked from highest down, so the first one met wins, e.g. 2.7 gives
			// S; each branch also stores the grade's value in gradeValue.
			if (weight >= 3.35f) {
				gradeValue = fishInfo.gradeSSS;
				return FishGradeType.SSS;
			}
			if (weight >= 3.0f) {
				gradeValue = fishInfo.gradeSS;
				return FishGradeType.SS;
			}
			if (weight >= 2.6f) {
				gradeValue = fishInfo.gradeS;
				return FishGradeType.S;
			}
			if (weight >= 2.2f) {
				gradeValue = fishInfo.gradeA;
				return FishGradeType.A;
			}
			if (weight >= 1.8f) {
				gradeValue = fishInfo.gradeB;
				return FishGradeType.B;
			}
			if (weight >= 1.45f) {
				gradeValue = fishInfo.gradeC;
				return FishGradeType.C;
			}
			gradeValue = fishInfo.gradeD;
			return FishGradeType.D;
		}

		// .................................................
		// 물고기의 길이
		public static float GetFishLength()
		{
			// Square root of (0.5 + saveWeight) plus or minus 0.01 to 0.06, e.g. saveWeight 1.5
			// and +0.03 give √2.03 ≈ 1.425.
			var baseData = GetLengthRate() + GetLengthNvalue() * GetLengthRandRate();
			baseData = Mathf.Pow(baseData, 0.5f);
			var length = _fish.InfoRecord.length * (baseData) + GetCommonRate();
			return length;
		}

		private static float GetLengthRandRate()
		{
			var rate = new[] { 3000f, 2500f, 2000f, 1500f, 900f, 100f };
			var rateArr = new[] { 0.01f, 0.02f, 0.03f, 0.04f, 0.05f, 0.06f };
			var index = BF_Util.ProbabilityRandom(rate);
			return rateArr[index];
		}

		private static float GetLengthNvalue()
		{
			// (−1) raised to 0 or 1 gives +1 or −1 with equal chance.
			var index = BF_Util.RandomRangeInclusive(0, 1);
			var value = Mathf.Pow(-1, index);
			return value;
		}

		private static float GetLengthRate()
		{
			var rate = 0.5f + saveWeight;
			return rate;
		}
		
		// .................................................
		// 무게와 길이 값에 공통적으로 사용됨.
		private static float GetCommonRate()
		{
			// Weights total 10000, so 0.01 has a 40% chance down to 0.05 at 5%.
			var rate = new[] { 4000f, 3000f, 1500f, 1000f, 500f };
			var rateArr = new[] { 0.01f, 0.02f, 0.03f, 0.04f, 0.05f };
			var index = BF_Util.ProbabilityRandom(rate);
			return rateArr[index];
		}
		
		// _________________________Get - Action________________________________
		// 장력
		public static float GetTentionValue(bool _upDown, int fishHp, float tensionRandom)
		{
			float baseData;
			float cycleTime;
			if(_upDown)
			{
				// In the true branch the group sets the base first, the event type then overrides
				// it, and zero fish HP overrides both with 0.05.
				baseData = 1f;
				if (_fightingEvent.Group == FightingEventGroup.TensionTieUp) {
					baseData = 0.1f;
				} else if (_fightingEvent.Group == FightingEventGroup.Arrow) {
					baseData = 0.1f;
				}

				if (_fightingEvent.Type == FightingEvent.TensionTieUp || _fightingEvent.Type == FightingEvent.Arrow) {
					baseData = 0.1f;
				} else if (_fightingEvent.Type == FightingEvent.Escape) {
					baseData = 1.5f;
				} else if (_fightingEvent.Type == FightingEvent.BigChance) {
					baseData = 0f;
				}
					
				if (fishHp == 0) {
					baseData = 0.05f;
				}
			}
			else
			{
				// In the false branch later checks override earlier ones, so BigChance (0) wins
				// over Escape (2), which wins over TensionTieUp (1.2).
				baseData = 1.5f;
				if (_fightingEvent.Group == FightingEventGroup.TensionTieUp) {
					baseData = 1.2f;
				}
				if (_fightingEvent.Type == FightingEvent.Escape) {
					baseData = 2f;
				}
				if (_fightingEvent.Type == FightingEvent.BigChance) {
					baseData = 0f;
				}
			}
			// Only the random term is scaled by the strength and level ratios; 630 stays fixed.
			// Example: base 1, random 1, factors 1, fish strength 50, fish level 0, player
			// strength 50, level 0 give 630 + 50 = 680, then /1000 = 0.68.
			cycleTime = baseData * (
				630 
				+ ( 50 * tensionRandom )
				* GetTentionEventGroup()
				* (50 + _fish.StatusRecord.strength * GetTentionEventGroupStr())
				* (100 + _fish.Level)
				/ (50 + _player.UserRecord.strength)
				/ (100 + _player.Level) 
			);

			cycleTime /= 1000;

			return cycleTime;
		}

		private static float GetTentionEventGroup()
		{
			float groupValue = 1f;
			// Group multipliers apply only for the TensionVar event type; any other type, or a
			// group not listed, gives 1.
			if (_fightingEvent.Type != FightingEvent.TensionVar) {
				return groupValue;
			}

			//dtp case
			if (_fightingEvent.Group == FightingEventGroup.GroupA) {
				groupValue = 4.5f;
			} else if (_fightingEvent.Group == FightingEventGroup.GroupB) {
				groupValue = 5.0f;
			} else if (_fightingEvent.Group == FightingEventGroup.GroupC) {
				groupValue = 5.5f;
			} else if (_fightingEvent.Group == FightingEventGroup.GroupD) {
				groupValue = 5.0f;
			} 

			return groupValue;
		}
		public static float GetTentionEventGroupStr()
		{
			float groupValue = 1f;
			// Same pattern as GetTentionEventGroup, for the FishStrengthVar type, scaling fish
			// strength in the tension formula.
			if (_fightingEvent.Type != FightingEvent.FishStrengthVar) 
			{
				return groupValue;
			}
			//otp case
			if (_fightingEvent.Group == FightingEventGroup.GroupA) {
				groupValue = 11f;
			} else if (_fightingEvent.Group == FightingEventGroup.GroupB) {
				groupValue = 10f;
			} else if (_fightingEvent.Group == FightingEventGroup.GroupC) {
				groupValue = 10.5f;
			} else if (_fightingEvent.Group == FightingEventGroup.GroupD) {
				groupValue = 9.5f;
			} 

			return groupValue;
		}
		// 데미지
		public static int GetDamageValue(int bigChanceTimes, float potionValue, float correctionValue)
		{
			// Example: attack 10 + 20, defence 20 (×0.8), equal levels, two big chances (×1.2), no
			// hold or potion gives 28.8; the ±5% roll and int truncation then give 27 to 30.
			var damage = ((float)_player.UserRecord.attack + (float)_player.RodRecord.attack + correctionValue)* (1 - (_fish.StatusRecord.defence / 100f)) * (100 + _player.Level) / (100 + _fish.Level) * (1 + (bigChanceTimes * 0.1f)) * (1f + GetTentionEventGroupHold()   + potionValue);

			damage = damage * BF_Util.RandomRange(0.95f, 1.05f);
			return (int)damage;
		}

		private static float GetTentionEventGroupHold()
		{
			// Groups E, B and D with the TensionTieUp type add 0.4 to the damage multiplier;
			// everything else adds nothing.
			if (_fightingEvent.Group != FightingEventGroup.GroupE 
				&& _fightingEvent.Group != FightingEventGroup.GroupB
				&& _fightingEvent.Group != FightingEventGroup.GroupD) {
				return 0f;
			}

			return _fightingEvent.Type == FightingEvent.TensionTieUp ? 0.4f : 0f;
		}


		// 빅찬스 데미지 공식 별도 공식
		public static int GetBigChanceDamageValue(int fishLevel, int bigChanceTimes, float capsuleAttack, float extraValue)
		{
			// Unlike GetDamageValue, defence counts at half weight, the fish level is passed in,
			// and the last factor is 0.9 plus the capsule bonus.
			var damage = ((float)_player.UserRecord.attack + (float)_player.RodRecord.attack + extraValue) * (1 - (_fish.StatusRecord.defence * 0.01f * 0.5f)) * (100 + _player.Level) / (100 + fishLevel) * (1 + (bigChanceTimes * 0.1f)) * (0.9f + capsuleAttack);

			float rd = BF_Util.RandomRange(0.95f, 1.05f);
			damage = damage * rd;
			return (int)damage;
		}

		// 공격 속도  -  릴대응 이펙트 발생 확률(틱주기)
		public static float GetAttackSpeedValue(int _rodIndex, int _bigChanceCount, float _potionValue, int _badgeIndex)
		{
			tbl_item rodItemRecord = BF_Table.Instance.GetTblItem(_rodIndex);
			// A badge index of 0 means no badge, giving a zero speed bonus without a table lookup.
			tbl_badge badgeRecord = new tbl_badge() { speedUp = 0.0f };

			if (_badgeIndex != 0) { badgeRecord = BF_Table.Instance.GetTblBadge(_badgeIndex); }

			// Example: attackSpeed 30 gives 0.8; five big chances (0.05) and potion 0.1 reduce it
			// to 0.65, and it never goes below 0.4.
			var data = (110f - rodItemRecord.attackSpeed) / 100f - (_bigChanceCount * 0.01f + _potionValue + badgeRecord.speedUp);
			if (data < 0.4f)
				data = 0.4f;

			return data;
		}

		// 빅찬스 버튼 조건 충족 시 릴대응 타이밍 체크 조건
		public static float GetBigChanceAttackSpeedValue(bool _bigChance, int _rodIndex, int _bigChanceCount, float _potionValue, int _badgeIndex)
		{
			float data = 0;
			float bigChanceSpeedUp = 0;

			if (_bigChance) 
			{
				// An active big chance subtracts a further 0.5, and the floor here is 0.2 instead
				// of 0.4.
				bigChanceSpeedUp = 0.5f;
			}
			else
			{
				bigChanceSpeedUp = 0f;
			}

			tbl_item rodItemRecord = BF_Table.Instance.GetTblItem(_rodIndex);
			tbl_badge badgeRecord = new tbl_badge() { speedUp = 0.0f };
			if (_badgeIndex != 0) { badgeRecord = BF_Table.Instance.GetTblBadge(_badgeIndex); }

			data = (110f - rodItemRecord.attackSpeed) / 100f - (_bigChanceCount * 0.01f + bigChanceSpeedUp + _potionValue + badgeRecord.speedUp);
			if (data < 0.2f)
				data = 0.2f;

			return data;
		}

		// 물고기 거리
		public static float GetFishDistanceValue(bool _upDown, int _fishIndex, int _fishLevel, int _curFishHp, int _reelIndex, FightingEventGroup _group, bool isBigChanceSkill, bool isEscapeEvent, FightingEvent eventGroupIndex, int _badgeIndx)
		{
			float data = 0;
			if (_upDown)
			{
				// Both branches scale the HP-based factor: true uses the dexterity contest in
				// GetFishDistanceDown, false the fish dexterity alone in GetFishDistanceUp.
				data = GetFishHpDistance(_upDown, _fishIndex, _fishLevel, _curFishHp, _group, isBigChanceSkill, isEscapeEvent, eventGroupIndex) * GetFishDistanceDown(_player.Level, _fishLevel, _fishIndex, _reelIndex, _group, eventGroupIndex, _badgeIndx);
			}
			else
			{
				data = GetFishHpDistance(_upDown, _fishIndex, _fishLevel, _curFishHp, _group, isBigChanceSkill, isEscapeEvent, eventGroupIndex) * GetFishDistanceUp(_fishLevel, _fishIndex, _group, eventGroupIndex);
			}

			return data;
		}

		public static float GetFishDistanceDown(int _userLevel, int _fishLevel, int _fishIndex, int _reelIndex, FightingEventGroup _group, FightingEvent eventGroupIndex, int _badgeIndex)
		{
			float data;
			var userInfo = BF_Table.Instance.GetTblUser(_userLevel);
			tbl_fishInfo fishInfo = BF_Table.Instance.GetTblFishInfo(_fishIndex);
			tbl_fishStatus fishStatus = BF_Table.Instance.GetTblFishStatus(fishInfo.statusType + _fishLevel);
			tbl_item reelItemInfo = BF_Table.Instance.GetTblItem(_reelIndex);
			var badgeRecord = new tbl_badge() { chaDexIncrease = 0.0f };
			if (_badgeIndex != 0) { badgeRecord = BF_Table.Instance.GetTblBadge(_badgeIndex); }
			var dexterityEvent = GetDexterityEventGroup(_group, eventGroupIndex);

			// Player plus reel dexterity, badge-boosted and scaled by level ratio, minus a quarter
			// of the fish's event-scaled dexterity scaled by the inverse ratio; the /4 applies
			// only to the fish term.
			data = (userInfo.dexterity + reelItemInfo.dexterity) * (1.0f + badgeRecord.chaDexIncrease) * (_userLevel + 100) / (_fishLevel + 100) - fishStatus.desxterity * dexterityEvent * (_fishLevel + 100) / (_userLevel + 100) / 4f;

			return data;
		}

		public static float GetFishDistanceUp(int _fishLevel, int _fishIndex, FightingEventGroup _group, FightingEvent eventGroupIndex)
		{
			float data = 0;

			tbl_fishInfo fishInfo = BF_Table.Instance.GetTblFishInfo(_fishIndex);
			tbl_fishStatus fishStatus = BF_Table.Instance.GetTblFishStatus(fishInfo.statusType + _fishLevel);
			data = fishStatus.desxterity * GetDexterityEventGroup(_group, eventGroupIndex);
			return data;
		}

		public static float GetDexterityEventGroup(FightingEventGroup _group, FightingEvent eventGroupIndex)
		{
			float dexterityValue = 1f;
			// Only the FishDexVar event type applies group multipliers.
			if (eventGroupIndex != FightingEvent.FishDexVar) {
				return dexterityValue;
			}

			//dtp case
			if (_group == FightingEventGroup.GroupA) {
				dexterityValue = 1.5f;
			} else if (_group == FightingEventGroup.GroupB) {
				dexterityValue = 1.7f;
			} else if (_group == FightingEventGroup.GroupC) {
				dexterityValue = 1.6f;
			} else if (_group == FightingEventGroup.GroupD) {
				dexterityValue = 1.8f;
			} 
			return dexterityValue;
		}

		// _______________________________________________________________________

		// 체력에 따른 거리조정배율 
		public static float GetFishHpDistance(bool _upDown, int _fishIndex, int _fishLevel, float _curFishHp, FightingEventGroup _group, bool isBigChanceSkill, bool isEscapeEvent, FightingEvent eventGroupIndex)
		{
			float data = 0;
			tbl_fishInfo fishInfo = BF_Table.Instance.GetTblFishInfo(_fishIndex);
			tbl_fishStatus fishStatus = BF_Table.Instance.GetTblFishStatus(fishInfo.statusType + _fishLevel);
			// Current HP as a share of full status HP selects a band; each band has one factor for
			// each _upDown value.
			var hpPer = (_curFishHp / fishStatus.hp);

			if (hpPer >= 0.9f)
			{
				data = 2f;
				if (_upDown)
					data = 0.53f;
			}
			else if (hpPer < 0.9f && hpPer >= 0.7f)
			{
				data = 1.2f;
				if (_upDown)
					data = 1f;
			}
			else if (hpPer < 0.7f && hpPer >= 0.5f)
			{
				data = 1.1f;
				if (_upDown)
					data = 1.1f;
			}
			else if (hpPer < 0.5f && hpPer >= 0.3f)
			{
				data = 1.2f;
				if (_upDown)
					data = 1.5f;
			}
			else if (hpPer < 0.3f && hpPer >= 0.05f)
			{
				data = 1.3f;
				if (_upDown)
					data = 1.5f;
			}
			else if (hpPer < 0.05f && hpPer > 0f)
			{
				data = 0.5f;
				if (_upDown)
					data = 2f;
			}
			else if (hpPer <= 0f)
			{
				data = 0.7f;
				if (_upDown)
					data = 6.5f;
			}

			// Tension tie-up, big-chance skill and escape override the band in that order, so
			// escape wins when several apply.
			if (_group == FightingEventGroup.TensionTieUp || (eventGroupIndex == FightingEvent.TensionTieUp && (_group == FightingEventGroup.GroupB || _group == FightingEventGroup.GroupD))) {
				data = 1.2f;
				if (_upDown) {
					data = 0.7f;
				}
			}
			if(isBigChanceSkill) {
				data = 1.45f;
			}
			if (isEscapeEvent) {
				data = 2;
				if (_upDown) {
					data = 0.5f;
				}
			}
			return data;
		}

		public static float GetDistanceValue(float distance, float zoneDistance, float lineRange)
		{
			// Rescales a distance from line range to zone distance, e.g. 10 × 50 / 100 = 5.
			float distanceValue = distance * zoneDistance / lineRange;
			return distanceValue;
		}

		// The stage the fish was rolled in: in a tournament the world's stage for the player's
		// level (GetFishLevel), not the world row, whose level range is 0-0.
		private static tbl_stage GetFishStageRecord()
		{
			return _player.IsTournament ? BF_Table.Instance.GetTblStage(GetStageByTournament(_player.StageRecord.index, _player.Level)) : _player.StageRecord;
		}

		// 물고기 획득 한 경험치
		public static int GetExpByCatchedFish(float extraRate = 0f)
		{
			var fishRecord = _fish.InfoRecord;
			var fishStatRecord = _fish.StatusRecord;
			var valueOfByLv = 1f;		//고렙 상태 볼 때 보상배율. 주의!
			
			// The level penalty applies only when the player is above the fish stage's maximum
			// level.
			if (GetFishStageRecord().fishLevelMax < _player.Level) {
				// Example: expLvValueMax 1, weight 0.05, player 40 and fish 30 give 0.5, then
				// clamped to the table's min–max.
				valueOfByLv = fishRecord.expLvValueMax - (_player.Level - _fish.Level) * fishRecord.expFishLvWeight;
				valueOfByLv = Mathf.Clamp(valueOfByLv, fishRecord.expLvValueMin, fishRecord.expLvValueMax);
			}

			// Depends on saveWeight and gradeValue from the latest weight and grade calls; the int
			// cast truncates only the bonus part.
			var expValue = fishStatRecord.rewardExp + (int)(saveWeight * _fish.Level * _player.StageRecord.grade * gradeValue * fishRecord.statusWeight);

			var expBuffWeight = _misc.IsExpBuff ? 0.1f : 0;
			var correctExpValue = 1f + expBuffWeight + _misc.ExpCorrectByCatchedFish;

			// The final cast truncates the product, e.g. 123.9 becomes 123.
			var expResult = (int)(expValue * correctExpValue * (1f + extraRate) * valueOfByLv);

			return expResult;
		}
		
		// 물고기 획득 한 골드
		public static int GetGoldByCatchedFish(float conditionRate, float goldSponsor)
		{
			var fishRecord = _fish.InfoRecord;
			var fishStatRecord = _fish.StatusRecord;
			var valueOfByLv = 1f;		//고렙 상태 볼 때 보상배율. 주의!

			if (GetFishStageRecord().fishLevelMax < _player.Level) {
				valueOfByLv = fishRecord.goldLvValueMax - (_player.Level - _fish.Level) * fishRecord.goldFishLvWeight;
				valueOfByLv = Mathf.Clamp(valueOfByLv, fishRecord.goldLvValueMin, fishRecord.goldLvValueMax);
			}

			// A missing badge adds no gold bonus.
			var goldUpWeight = _player.badgeRecord.HasValue ? _player.badgeRecord.Value.goldUp : 0f;
			// goldSponsor is added flat before the multipliers.
			var goldValue = fishStatRecord.rewardGold + goldSponsor + (int)(saveWeight * _fish.Level * _player.StageRecord.grade * gradeValue * fishRecord.statusWeight);

			var coinBuffWeight = _misc.IsCoinBuff ? 0.1f : 0;
			var correctCoinValue = 1f + goldUpWeight + coinBuffWeight;
			
			// Same structure as experience, with conditionRate in place of extraRate.
			var goldResult = (int)(goldValue * correctCoinValue * (1f + conditionRate) * valueOfByLv);

			return goldResult;
		}

		public static float GetBigChanceDeductionValue(bool isActiveSkill, int numberOfBigChance)
		{
			var increaseFactor = isActiveSkill ? 1f : 1.4f;
			// Example: fish and player level 50, inactive skill (1.4), no big chances: 35 × 1 ×
			// 1.4 = 49, /100 = 0.49; each big chance subtracts 0.02.
			var data = 35f * (50+_fish.Level) / (50+_player.Level) * increaseFactor - numberOfBigChance * 2;
			data /= 100;
			return data;
		}
	}
}
