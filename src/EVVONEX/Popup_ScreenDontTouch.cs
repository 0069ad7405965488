/*
 * Popup component whose Open and Close only write a log line. Its Awake and OnDisable methods are
 * empty, so it holds no state and sets up nothing.
 */
namespace EVVONEX
{
	using UnityEngine;
	
	
	public class Popup_ScreenDontTouch : MonoBehaviour 
	{
	    //=================================================================
	    void Awake()
	    {
	    	
	    }
	    //=================================================================
		void OnDisable()
		{
			
		}
		
	    //=================================================================
		public void Open()
		{
			Debug.Log("[Popup_ScreenDontTouch] Open");
		}
		//=================================================================
		public void Close()
		{
			Debug.Log("[Popup_ScreenDontTouch] Close");
		}

	
		

	}
}
