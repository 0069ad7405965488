/*
 * Lists the player's aquariums as slots in a popup. Open stores the calling Aquarium_Ui and
 * destroys every child of content except the template slot. It then builds one AquariumMoveSlot
 * per aquarium, open ones first and each group ordered by index, and initializes each with that
 * Aquarium_Ui. The template itself is hidden on enable.
 */
namespace EVVONEX
{
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections.Generic;
    using System.Linq;

    public class Popup_AquariumMove : IBaseUi
    {
        Aquarium_Ui m_Ui;
        
        public GameObject	m_slotPrefeb;
        public GameObject	content;

        List<AquaInfo>		listItem;

        void Awake()
        {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
        }

        public void OnEnable()
        {
	        if(m_slotPrefeb.activeInHierarchy)
	        {
	        	m_slotPrefeb.SetActive(false);
	        }
        }
        void OnDisable()
        {
        }

	    public void Open(Aquarium_Ui _Ui)
	    {
	    	m_Ui = _Ui;
		    
		    // Unity defers Destroy until the end of the frame, so the old slots remain during this
		    // frame while the new ones are added.
		    foreach(Transform tf in content.transform)
		    {
			    if( m_slotPrefeb != tf.gameObject )
			    {
				    
				    GameObject.Destroy( tf.gameObject );
			    }
		    }
		    
		    SetList();
	    }
		
		
        //==================================================
        /// <summary>
        /// List 저장
        /// </summary>
        //==================================================
        void SetList()
        {
        	if(listItem != null)
        	{
				listItem.Clear();
        	}
		    listItem = BF_DataManager.Instance.playerData.aquariumList;
            // ToList produces a new sorted list, so the Clear above empties only the copy from the
            // previous Open. Sorting descending on isOpen puts true first.
            listItem = BF_DataManager.Instance.playerData.aquariumList
                .OrderByDescending(data => data.isOpen)
                .ThenBy(data => data.index)
                .ToList();
            
		    for ( int i = 0; i < listItem.Count; ++i )
		    {
		    	SetListObj(listItem[i]);
		    }
        }
		//==================================================
		/// <summary>
		/// List Item Prefeb 생성 및 데이터 초기화
		/// </summary>
		//==================================================
		void SetListObj( AquaInfo _aquaInfo )
		{
			GameObject obj 	= CreateChild( content, m_slotPrefeb );
        	obj.SetActive(true);
			
			// Every slot receives the Aquarium_Ui that was passed to Open.
			obj.GetComponent<AquariumMoveSlot>().Init( m_Ui, _aquaInfo );
		}
        

        public void BaseUiRefresh()
        {
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ShowBaseInfoUi(true);
        }

	    public void OnBtnClose()
	    {
	    	Debug.Log("OnBtn Close");
	    	
	        CloseUi();
	    }
	    
	    //===============================================================
	    // Back Key Process
	    //===============================================================
	    public override void ProcessBackKey()
	    {
	        // The back key runs the base handling and then closes the popup, the same as the close
	        // button.
	        base.ProcessBackKey();
	        
	        CloseUi();
	    }
    }
}
