/*
 * Tracks the big chance gauge, which is a score clamped to 0..100, together with a count of
 * finished big chances, a drag flag and two timers. Score only rises through IncreaseScore, and
 * not at all in manual mode. The count feeds both the pull value and the attack interval, so every
 * finished round makes later rounds weaker. Init clears the count and the ready timer, while Reset
 * only clears the event flags and the score.
 */
using UnityEngine;
using EVVONEX;

namespace LORNEREX
{
	public class InGame_BigChanceViewModel
	{
		private int		curBigChanceScore;     // 현재 빅찬스 스코어
		private int		curBigChanceCount;     // 빅찬스 진행 횟수
		private bool	curBigChanceDrag;
		
		// 빅찬스 스킬 준비시간
		private float	curBigChanceBaseTime;
		
		// 빅찬스 공격 속도를 위한 변수
		private float _attackSpeedTime;
		private float _targetAttackSpeedTime;
		
		private bool _isManual;
		
		#region [ Properties ]
		
		// 빅찬스 이벤트 가동 여부
		// 스킬과 이벤트는 동일이 아니다.
		public bool IsActiveEvent { get; set; }
		
		// 빅찬스 스킬사용 여부
		public bool IsActiveSkill { get; set; }
		
		public void SetManual(bool manual)
		{
			_isManual = manual;
		}

		#endregion
		
		
		#region [ 상태 체크 ]
		
		// 스코어 100 MAX 체크
		public bool IsFullCharge()
		{
			return curBigChanceScore >= 100;
		}
		
		// 비정상 빅찬스 차징 체크
		public bool IsCharing()
		{
			// True while no event is running and the gauge has not reached 100.
			return ( !IsActiveEvent && curBigChanceScore < 100 );
		}
		
		
		/// <summary>
		/// Adds frame time and returns true while the timer is at or below 2 seconds. The first
		/// call after it passes 2 seconds returns false and zeroes the timer, so the cycle starts
		/// again.
		/// </summary>
		public bool IsReady()
		{
			if ( curBigChanceBaseTime > 2f )
			{
				curBigChanceBaseTime	= 0f;
				return false;
			}
			
			curBigChanceBaseTime += Time.deltaTime;
			
			return true;
		}
		
		#endregion
		

		public void IncreaseBigChanceTimesIfCompleted()
		{
			// Score is clamped at 0, so this counts a round once an active event has drained the
			// gauge to exactly 0.
			if ( IsActiveEvent && curBigChanceScore <= 0 )
			{
				curBigChanceCount++;
			}
		}
		
		public void Init()
		{
			IsActiveEvent			= false;
			curBigChanceScore		= 0;
			curBigChanceCount		= 0;
			curBigChanceBaseTime	= 0f;
		}

		public void Reset()
		{
			IsActiveEvent		= false;
			IsActiveSkill		= false;
			curBigChanceScore	= 0;
		}


		public void IncreaseScore( int score )
		{
			if ( _isManual == true )
				return;
			
			// For example, 95 + 10 gives 100 and 3 - 10 gives 0.
			curBigChanceScore = Mathf.Clamp( curBigChanceScore + score, 0, 100 );
		}

		public float GetScorePercent()
		{
			return curBigChanceScore / 100f;
		}

		public int GetBigChanceTimes() 
		{
			return curBigChanceCount;
		}
		
		public void SetDrag( bool enable ) 
		{
			curBigChanceDrag = enable;
		}

		public float GetBigChanceValue(bool upDown, int fishLevel)
		{
			int userLv = BF_DataManager.Instance.playerData.GetLevel();
			float drag = 1.4f;

			if (upDown == true) {
				// Drag drops to 1 only when upDown is set and the drag flag is on.
				drag = curBigChanceDrag ? 1f : 1.4f;
			}
			// The first part uses integer division before drag is applied. For fish level 10 and
			// user level 10: 2100/60 = 35, times 1.4 is 49, minus 0 rounds is 49, which gives
			// 0.49.
			float value = 35*(50+fishLevel)/(50+userLv)*drag - 2*GetBigChanceTimes();
			

			value /= 100f;
			
			return value;
		}

		public bool IsAttackableTime(int rodIndex)
		{
			_attackSpeedTime += Time.deltaTime;
			// The first target is 0, so the first call with a positive deltaTime passes. After
			// that, the target comes from the equation and changes with the round count.
			if ( _attackSpeedTime <= _targetAttackSpeedTime ) {
				return false;
			}
			
			_attackSpeedTime = 0;
			_targetAttackSpeedTime = InGame_Equation.GetBigChanceAttackSpeedValue( IsActiveEvent, rodIndex, GetBigChanceTimes(), 0.05f );
			
			return true;
		}

	}
}
