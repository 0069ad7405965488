/*
 * Keeps line tension in 0..1, starting at 0.5 after Reset. Each update scales the change by a
 * weight chosen for the range it would land in.
 */
using UnityEngine;

namespace LORNEREX
{
	public class InGame_TensionViewModel
	{
		
		#region [ Properties ]
		
		// 장력
		public float TensionValue { get; private set; }
		
		// 이전 장력
		public float PreviousTensionValue { get; private set; }	
		
		#endregion
		
		
		#region [ 전역 변수 ]
		
		// 릴감기 효과 트리거
		public bool TrigerReelTensionEffect;
		
		#endregion
		
		public void Reset()
		{
			TensionValue		= 0.5f;
			PreviousTensionValue = 0;
		}
		
		public void Update( float value )
		{
			PreviousTensionValue = TensionValue;
			
			// For tension 0.6 and value 0.2, the projected 0.8 gives weight 1.5, so tension
			// becomes 0.9.
			float weight = GetSectionWeight( TensionValue + value );
			TensionValue = Mathf.Clamp( TensionValue + ( value * weight ), 0f, 1f ); 
		}

		public bool IsWarning()
		{
			// Warns within 0.05 of either bound.
			return TensionValue  <= 0.05f || 0.95f <= TensionValue;
		}

		private static float GetSectionWeight( float tension )
		{
			float val;
			if ( tension < 0.2f ) {
				val = 0.8f;	
			} else if ( tension < 0.7f ) {
				val = 1.0f;
			} else {
				val = 1.5f;
			}
			return val;
		}
	}
}
