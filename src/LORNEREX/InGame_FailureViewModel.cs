/*
 * Holds the failure type and start mode, and pushes a landing type into shared global data.
 */
using UnityEngine;
using EVVONEX;

namespace LORNEREX
{
	public class InGame_FailureViewModel
	{
		public BF_Enum.eLandingType FailType { get; set; }
		public BF_Enum.eGameStartMode StartMode { get; set; }
		
		public void LandingGroupOpenDirection( BF_Enum.eLandingType _type )
		{
			BB_GlobalData.curLandingType = _type;
		}
	}
}
