/*
 * Counts reel rotation in degrees, turns each full turn into a rotation count, and gates input
 * with a lock flag.
 */
using UnityEngine;

namespace LORNEREX
{
    public class InGame_ReelViewModel
    {
		public int	ReelCount;
		public int	ReelRotateCount;
		
		/// <summary>
		/// Starts locked until Init unlocks it.
		/// </summary>
		public InGame_ReelViewModel()
		{
			Locked = true;
		}
		
        public bool Locked { get; private set; }
		
		public void Init()
		{
			ReelCount 		= 0;
			ReelRotateCount = 0;
			
			Locked 			= false;
		}

		/// <summary> 릴이 회전할 때 릴의 카운트도 증가시킴</summary>
		public void TurnReel( int angle )
		{
			ReelCount += angle;
		}

		public void IncreaseReelCount()
		{
			// Zeroes the angle accumulator and counts one completed turn.
			ReelCount = 0;
			ReelRotateCount++;
		}

		public bool IsTurnOverReel()
		{
			// Strictly more than 360, so exactly 360 degrees is not yet a turn.
			return ReelCount > 360;
		}
		
		public void Pause()
		{
			Locked = true;
		}

		public void Resume()
		{
			Locked = false;
		}
    }

}
