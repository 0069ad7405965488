/*
 * Holds the hooked fish's stats for one catch. ResetFish must run first, in Normal mode, to choose
 * FishId from the current map's stage lists. SetFishData then derives level, rate, weight, length,
 * HP and dexterity for that id from the stage and gear indexes. Damage lowers HP down to 0, and
 * the HP ratio drives one-shot animation checkpoints that Init re-arms.
 */
using UnityEngine;
using System;
using EVVONEX;
using GalaSoft.MvvmLight.Ioc;
using JetBrains.Annotations;

namespace LORNEREX
{
	// 인게임 물고기 데이타
	[UsedImplicitly]
	public class InGame_FishViewModel
	{
		#region [ DATAS ]
		
		public int FishId		{ get ; private set ; }
		
		public int Hp			{ get ; private set ; }
		
		public int Level		{ get ; private set ; }
		
		public float Dex		{ get ; private set ; }
		
		public float Weight		{ get ; private set ; }
		
		public float Length		{ get ; private set ; }

		public int SelectedFishIndex { get; private set; }
		
		#endregion
		
		#region [ String Datas ]
		
		private int fishRate;
		private int fishBaseHp;
		
		#endregion

		#region [ Flags ]
		
		public bool isQuestFish;
		
		public bool isBossFish;
		
		public bool isLuckyFish;
		
		public bool isSpecialFish;

		public bool isBigFish;
		public bool isBigBass;
		
		private bool isFishHpAniCheck0 ;
		private bool isFishHpAniCheck1 ;
		private bool isFishHpAniCheck2 ;
		private bool isFishHpAniCheck3 ;
		

		#endregion
		
		public void Init()
		{
			// 체크 포인트 초기화
			isFishHpAniCheck0 = false;
			isFishHpAniCheck1 = false;
			isFishHpAniCheck2 = false;
			isFishHpAniCheck3 = false;
		}
		
		/// <summary>
		/// Tests the lowest threshold first and fires each checkpoint once. If HP falls from 1.0 to
		/// 0.25 at once, successive calls return 1, then 2, then 3, and then -1.
		/// </summary>
		public int IsCheckPointStepByHp()
		{
			float fishHpRatio = GetNormalizeHp();
			
			if ( fishHpRatio <= 0.0f && isFishHpAniCheck0 == false)
			{
				isFishHpAniCheck0 = true;
				return 0;
			}
			
			if ( fishHpRatio <= 0.3f && isFishHpAniCheck1 == false)
			{
				isFishHpAniCheck1 = true;
				return 1;			
			}
			
			if(fishHpRatio <= 0.4f && isFishHpAniCheck2 == false)
			{
				isFishHpAniCheck2 = true;
				return 2;
			}

			if(fishHpRatio <= 0.5f && isFishHpAniCheck3 == false)
			{
				isFishHpAniCheck3 = true;
				return 3;
			}

			return -1;
		}
		
		/// <summary> 입질한 물고기의 정보 세팅 </summary>
		public void SetFishData( BF_Enum.eFishType fishType, int stageId, int[] lureAction, int rodIndex, int reelIndex, int lureIndex )
		{
			// 플레이어 데이타
			PlayerData playerData = BF_DataManager.Instance.playerData;			

			// Level is set first because the weight and HP equations take it as input.
			Level = InGame_Equation.GetFishLevel(stageId);
			
			fishRate 		= InGame_Equation.GetFishRate( stageId);
			Weight 			= InGame_Equation.Instance.GetFishWeight( FishId, Level, lureAction, rodIndex, reelIndex, lureIndex, stageId );			
			Length 			= InGame_Equation.Instance.GetFishLength( FishId, rodIndex, reelIndex, lureIndex );			
			Hp 				= InGame_Equation.Instance.GetFishHp( FishId, Level, rodIndex, reelIndex );
			// Kept as the denominator for GetNormalizeHp.
			fishBaseHp 		= Hp;
			
			
			// 스탯 을 위한 덱스(민첩성) 참조 데이타 로드
			tbl_fishInfo tblFishInfo	= BF_Table.Instance.GetTblFishInfo( FishId );
			int nameId					= tblFishInfo.statusType;
			// The status row id is the fish's statusType plus its level, so statusType 1000 at
			// level 5 reads row 1005.
			tbl_fishStatus tblData		= BF_Table.Instance.GetTblFishStatus( nameId + Level );

			Dex = tblData.desxterity;
			Debug.LogFormat("[FishViewModel] : 입질한 물고기 : {5}, Id({0}), Lv({1}), Weight({2}), Length({3}), Hp({4})", FishId, Level, Weight, Length, Hp, BF_TableExtend.GetName(tblFishInfo));
		}

		public void ResetFish(BF_Enum.eGameStartMode gameStartMode, bool isTournament)
		{
			// Other start modes keep the previous FishId.
			if ( (int)gameStartMode != (int)(BF_Enum.eGameStartMode.Normal))
				return;

			PlayerViewModel userInfo	= SimpleIoc.Default.GetInstance<PlayerViewModel>();
			SelectedFishIndex			= InGame_Equation.Instance.GetFishSet(isTournament, userInfo);

			tbl_stage stage = BF_Table.Instance.GetTblStage(BB_GlobalData.curMapId);

			// The general list takes indexes 0..n-1 and the common list follows it. With 3 general
			// fish, index 4 selects fishListCommon[1]. An index past both lists leaves FishId
			// unchanged.
			for(int i = 0; i < stage.fishListGeneral.Length; ++i)
			{
				if(SelectedFishIndex == i)
				{
					FishId = stage.fishListGeneral[i];
					break;
				}
			}
			for(int i = 0; i < stage.fishListCommon.Length; ++i)
			{
				if(SelectedFishIndex == i+stage.fishListGeneral.Length)
				{
					FishId = stage.fishListCommon[i];
					break;
				}
			}
		}

		/// <summary> 물고기에 데미지 셋팅  </summary>
		/// <param name="damage"></param>
		public void SetDamage(int damage)
		{
			Hp = Mathf.Max(Hp - damage, 0);
		}

		public int GetRate()
		{
			return fishRate;
		}

		/// <summary> 원본물고기 체력  </summary>
		public int GetBaseHp()
		{
			return fishBaseHp;
		}

		/// <summary> 물고기의 체력을 0~1사이로 정규화된 값을 리턴  </summary>
		public float GetNormalizeHp()
		{
			// For example, 30 HP left of a base of 120 gives 0.25.
			return (float)Hp / (float)fishBaseHp;
		}
	}
}
