/*
 * Holds editor cheat settings in a ScriptableObject loaded by name from Resources, read through
 * the static Instance. TryBite builds a forced bite from the fish settings and the current stage.
 * CheatEvent and CheatFish consume one-shot flags that Update raises from the Q, W and E keys or
 * that are set on the asset. When the asset is absent, Instance stays null and IsEnable is false.
 */
using BaseFrame;
using UnityEngine;
using System.ComponentModel;
using System;
using System.Linq;

namespace SYSAFEN
{
	public class CheatInEditorMode : ScriptableObject
	{
		//치트 관리자 에셋 파일을 찾지 못 했다는 사실을 인지함
		private static bool _notExistFile;

		private static CheatInEditorMode _instance;
		private const string AssetFileName = "CheatInEditorMode";

		public PlayerCategory PlayerGroup = new PlayerCategory();
		public FishCategory FishGroup = new FishCategory();
		public FightingEventCategory FightingEventGroup = new FightingEventCategory();
		public FightingSystemCategory FightingSystemGroup = new FightingSystemCategory();
		public TutorialCategory TutorialGroup = new TutorialCategory();

		#region 프로퍼티

		public static CheatInEditorMode Instance
		{
			get
			{
				// A failed load is remembered, so later calls return null without calling
				// Resources.Load again.
				if (!_notExistFile && _instance == null)
				{
					_instance = Resources.Load<CheatInEditorMode>(AssetFileName);

					if (_instance == null)
					{
						_notExistFile = true;
					}
				}

				return _instance;
			}
		}

		public static bool IsEnable
		{
			get { return Instance != null ; }
		}

		#endregion

		#region 카테고리

		/// <summary>
		/// Each variable pairs an Enable switch with its Value; TryBite checks Enable before
		/// reading the fish values.
		/// </summary>
		[Serializable]
		public class FloatVariable
		{
			public bool Enable;
			public float Value;
		}

		[Serializable]
		public class BoolVariable
		{
			public bool Enable;
			public bool Value;
		}

		[Serializable]
		public class IntVariable
		{
			public bool Enable;
			public int Value;
		}

		[Serializable]
		public class PlayerCategory
		{
			public IntVariable Level = new IntVariable();
		}
		
		[Serializable]
		public class FishCategory
		{
			public IntVariable FishId = new IntVariable();
			public BoolVariable BossFish = new BoolVariable();
			
			public BoolVariable LuckyFish = new BoolVariable();
			public BoolVariable SpecialFish = new BoolVariable();
			
			
			public FloatVariable FishLength = new FloatVariable();
			public FloatVariable FishWeight = new FloatVariable();
		}

		[Serializable]
		public class FightingEventCategory
		{
			public bool ActiveArrowEvent;
			public bool ActiveEscapeEvent;
			public bool ActiveBigChanceEvent;
			public bool KeepBigChanceGauge;
		}
		

		[Serializable]
		public class FightingSystemCategory
		{
			public bool DisableDistance;
			public bool DisableTensionOut;
			public bool DisableDamage;
			public bool FishOppositeDirection;
			
			public bool EnableOnePunch;
		}

		[Serializable]
		public class TutorialCategory
		{
			[Description("실행시 튜토리얼 완료 처리")] 
			public BoolVariable Completed = new BoolVariable();
		}

		#endregion

		public BiteFish TryBite()
		{
			BiteFish rv = new BiteFish();

			int currentMapId = BB_GlobalData.curMapId;
			tbl_stage stage = BF_Table.Instance.GetTblStage(currentMapId);			
			int generalCount = stage.fishListGeneral.Length;

			//BossFish
			if (FishGroup.BossFish.Enable)
			{
				rv.IsTryBoss = true;

				if (FishGroup.BossFish.Value)
				{
					rv.IndexInSchoolChild = generalCount - 1;
					rv.FishId = stage.fishListGeneral[rv.IndexInSchoolChild];
					rv.IsBoss = true;
					rv.IsGeneralFish = true;
				}
			}

			//FishId
			if (FishGroup.FishId.Enable)
			{
				// Indexes run across the general list and then the common list: with three general
				// and two common fish, a match in the second common slot gets index 4 and is not
				// general.
				var fishList = stage.fishListGeneral.Concat(stage.fishListCommon);

				//fishListGeneral, fishListCommon
				var concatFishList = fishList.Select((item, index) => new { Index = index, FishId = item });

				var selectedFish = concatFishList.FirstOrDefault(item => item.FishId == FishGroup.FishId.Value);
				
				if (selectedFish == null)
				{
					Debug.LogFormat("[Cheat] 치트에서 설정한 물고기가 존재하지 않는다 : 물고기 Id({0}), 스테이지 Id({1}", FishGroup.FishId.Value, stage.index);
					// An unknown id falls back to the first general fish.
					rv.IndexInSchoolChild = 0;
					rv.FishId = stage.fishListGeneral[rv.IndexInSchoolChild];
				}
				else
				{
					rv.FishId = selectedFish.FishId;
					rv.IndexInSchoolChild = selectedFish.Index;
				}
				
				rv.IsGeneralFish = rv.IndexInSchoolChild < generalCount;
			}

			return rv;
		}

		/// <summary>
		/// 치트 코드를 통한 이벤트 실행
		/// </summary>
		/// <param name="eventSystem">Cut:In 일반 이벤트 시스템</param>
		public void CheatEvent(InGame_EventSystem eventSystem)
		{
			//이벤트 발생 묶음
			if (FightingEventGroup.ActiveBigChanceEvent)
			{
				// Each flag is cleared before its event starts, so one request fires one event;
				// when several are set they start in the order big chance, arrow, escape.
				FightingEventGroup.ActiveBigChanceEvent = false;
				eventSystem.StartEvent(FightingEvent.BigChance);
			}

			if (FightingEventGroup.ActiveArrowEvent)
			{
				FightingEventGroup.ActiveArrowEvent = false;
				eventSystem.StartEvent(FightingEvent.Arrow);
			}

			if (FightingEventGroup.ActiveEscapeEvent)
			{
				FightingEventGroup.ActiveEscapeEvent = false;
				eventSystem.StartEvent(FightingEvent.Escape);
			}
		}

		/// <summary>
		/// 물고기 배트남으로 치트 실행
		/// </summary>
		public void CheatFish(FishViewModel fishVm)
		{
			if (FightingSystemGroup.FishOppositeDirection)
			{
				// Cleared first so the direction flips only once per request.
				FightingSystemGroup.FishOppositeDirection = false;
				fishVm.SetOppositeDirection();
			}
		}


		public void Update()
		{
			CheatPlayerLevel();

			// Keys only raise the flags; CheatEvent must run afterwards to start the events.
			if (Input.GetKeyDown(KeyCode.Q))
			{
				FightingEventGroup.ActiveBigChanceEvent = true;
			}

			if (Input.GetKeyDown(KeyCode.W))
			{
				FightingEventGroup.ActiveArrowEvent = true;
			}

			if (Input.GetKeyDown(KeyCode.E))
			{
				FightingEventGroup.ActiveEscapeEvent = true;
			}
		}
		
		private void CheatPlayerLevel()
		{
		}
	}
}
