/*
 * Drives the fish archive screen. Each stage of type 1 has its own scroll list of fish slots, and
 * the screen tracks which world and which fish are selected. On enable it resets that selection,
 * opens the world of the player's last scenario stage, builds or refreshes the world's slots from
 * the stage table and the catch list, and selects one slot automatically. Slot taps arrive in
 * FishObjClickEvent, which fills the detail labels, moves the highlight through a stored callback
 * and spawns a pooled 3D model tinted by ownership. The reward buttons grant gold, record the
 * claim and save player data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using LORNEREX;

namespace EVVONEX
{
	public class Archive_Ui : IBaseUi
	{
        public GameObject           m_fishPrefeb  = null;
		public GameObject[]			m_scrollList = null;
        [SerializeField]
        Transform                   fish3dModelAnchor = null;

        /// <summary>
        /// Fish index of the latest click; it is compared with m_prevIndex to skip repeat clicks.
        /// </summary>
        private int 				m_currentIndex = 0;
        /// <summary>
        /// Fish index last shown in the detail panel, set by the Load...PopupInfo methods. When
        /// both it and m_prevStageIndex are zero, FishObjClickEvent takes its first-selection path.
        /// </summary>
        private int 				m_prevIndex = 0;

        private int                 m_currentStageIndex = 0;
        private int                 m_prevStageIndex = 0;

        /// <summary>
        /// Hides the highlight of the slot now shown. It is invoked and replaced when a different
        /// slot is chosen, and invoked and cleared on disable.
        /// </summary>
        private System.Action       m_callBackPrevSelectObj;
        /// <summary>
        /// Total fish count of the current stage (common plus general lists), used as the
        /// denominator of the collection counter.
        /// </summary>
        private int                 m_stageFishMaxCnt = 0;

        /// <summary>
        /// Set by the first SetArchiveStageList after enable, so the automatic slot selection
        /// happens only once each time the panel opens.
        /// </summary>
        private bool 				m_isInitSetting = false;

        /// <summary>
        /// Pooled model now on the anchor. It is despawned before the next one is spawned and on
        /// disable.
        /// </summary>
        private Transform			m_fishTrans ;

        /// <summary>
        /// Keys of stages whose stageType is 1, in table enumeration order. The world buttons read
        /// position i here together with m_scrollList[i].
        /// </summary>
        private List<int>           m_stageListIndex = null;
        //============================================================
        void Awake()
        {
            InitInternalRectTransforms();
            InitInternalButton();
            InitInternalLabel();
            InitInternalSprite();
            InitInternalTexture();

            // Built once here and reused on every enable.
            m_stageListIndex = new List<int>();

            Dictionary<int, tbl_stage> tblStageList = BF_Singleton<BF_Table>.Instance.GetTblStage();
            foreach (var stgInfo in tblStageList)
            {
                if (stgInfo.Value.stageType == 1)
                {
                    m_stageListIndex.Add(stgInfo.Key);
                }
            }
        }
        //============================================================
		void OnEnable()
		{
            // Hides every world's scroll list so that only the one opened below is visible.
            for (int i = 0; i<m_scrollList.Length; i++)
			{
				if(m_scrollList[i].activeInHierarchy)
				{
                    m_scrollList[i].SetActive(false);
				}
			}
            
			// Zeroing the previous indices puts FishObjClickEvent back on its first-selection path
			// for the slot that is selected automatically.
			m_isInitSetting = false;
            m_currentIndex = 0;
            m_prevIndex = 0;
            m_stageFishMaxCnt = 0;
            m_currentStageIndex = 0;
            m_prevStageIndex = 0;
            
            // List.Find returns the stage index itself when the list contains it and 0 otherwise.
            // The world opened is therefore the last played scenario stage when that stage is an
            // archive stage.
            SetArchiveStageList(m_stageListIndex.Find(x => x == BF_Singleton<BF_DataManager>.Instance.playerData.lastScenarioStageIndex));

            StartCoroutine(SetAnchorPos());
		}
        //============================================================
        IEnumerator SetAnchorPos()
        {
            // Waiting for the end of the frame applies the z offset of 200 only after the frame in
            // which the panel was enabled.
            yield return new WaitForEndOfFrame();
            GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0f, 0f, 200f);
        }
        //============================================================
		void OnDisable()
		{
            // Returns the shown model to the pool and hides the selected slot's highlight, so the
            // next enable starts with neither.
            BF_PoolManager.Instance.DeSpawnFish( m_fishTrans );
            if(m_callBackPrevSelectObj != null)
            {
                m_callBackPrevSelectObj();
                m_callBackPrevSelectObj = null;
            }
        }

        //============================================================
        public void ButtonNextWorld()
        {
           	BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            // Finds the visible world. The scroll lists and m_stageListIndex are read at the same
            // position.
            for (int i = 0; i < m_scrollList.Length; i++)
            {
                if (m_scrollList[i].activeInHierarchy)
                {
                    m_scrollList[i].SetActive(false);

                    // Position 11 wraps to position 0. Otherwise the next position opens; for
                    // example, position 4 moves to 5 and opens m_stageListIndex[5].
                    if(i == 11)
                    {
                        m_scrollList[0].SetActive(true);
                        SetArchiveStageList(m_stageListIndex[0]);
                        return;
                    }

                    // ++i changes the loop variable, but the return that follows ends the loop.
                    m_scrollList[++i].SetActive(true);

                    SetArchiveStageList(m_stageListIndex[i]);
                    return;
                }
            }
        }

        //============================================================
        public void ButtonPrevWorld()
        {
			BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");

            for (int i = 0; i < m_scrollList.Length; i++)
            {
                if (m_scrollList[i].activeInHierarchy)
                {
                    m_scrollList[i].SetActive(false);

                    // Position 0 wraps to position 11. Otherwise the previous position opens; for
                    // example, position 5 moves back to 4.
                    if(i == 0)
                    {
                        m_scrollList[11].SetActive(true);
                        SetArchiveStageList(m_stageListIndex[11]);
                        return;
                    }

                    m_scrollList[--i].SetActive(true);
                    SetArchiveStageList(m_stageListIndex[i]);
                    return;
                }
            }
        }
        //============================================================
        public void ButtonFishAniPlay()
        {
        }

        //============================================================
        public void ButtonAllCollectionCompleteReward()
        {
        	BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            // The reward is the current stage's archiveRewardAmount, paid in gold (item type 0).
            tbl_stage tblStage = BF_Singleton<BF_Table>.Instance.GetTblStage(m_currentStageIndex);
            List<int> itemType = new List<int>();
            List<int> itemAmount = new List<int>();

            itemType.Add(0);    // 골드
            itemAmount.Add(tblStage.archiveRewardAmount);

            string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_M");
            string subText = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info");

 			// The claim is recorded before the popup opens and the gold is added.
 			// SavePlayerLocalData at the end persists both.
 			BF_Singleton<BF_DataManager>.Instance.playerData.SetArchiveAllFishReward(m_currentStageIndex);
            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1, title, subText, itemType, itemAmount, null, true);
            BF_Singleton<BF_DataManager>.Instance.playerData.AddGold(tblStage.archiveRewardAmount); 
            BaseUiRefresh();
            // Replaces the reward frame with the completed mark, which is what SetStageArchiveFish
            // shows for a claimed full collection.
            RectTransforms["Archive_World_fish_get_counter_Reward_frame"].gameObject.SetActive(false);
            RectTransforms["Archive_StatgeReward_complete_img"].gameObject.SetActive(true);
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        public void BaseUiRefresh()
        {
            BF_Singleton_MonoBehaviour<BF_UiManager>.Instance.ShowBaseInfoUi(true);
        }

        //============================================================
        public void FishObjClickEvent(int _index, System.Action _CallbackSelectObj, bool _isHave, int _stageIndex, FishInfo _info = null)
        {
            m_currentIndex = _index;
            m_currentStageIndex = _stageIndex;

            // 초기화가 안되있을때 
            if(m_prevIndex == 0 && m_prevStageIndex == 0)
            {
                m_prevStageIndex = _stageIndex;
                if(_isHave && _info != null)
                {   
                	LoadHaveFishPopupInfo(_index, _info);
            	}
                else
                {
                	LoadDontHaveFishPopupInfo(_index);
                }
                
                m_callBackPrevSelectObj = _CallbackSelectObj;
                SetSpwanFish(_index, _isHave);
            }
            // 오브젝트가 다를때 && 인덱스 값은 같은데 스테이지 정보가 다를때 
            else if((m_currentIndex != m_prevIndex) || (m_currentIndex == m_prevIndex && m_prevStageIndex != m_currentStageIndex))
            {
                m_prevStageIndex = _stageIndex;
                if(_isHave && _info != null)
                {   
                    // Passing the new callback makes the Load method hide the previous slot's
                    // highlight before it stores this one.
                    LoadHaveFishPopupInfo(_index, _info, _CallbackSelectObj);
                }
                else
                {
                    LoadDontHaveFishPopupInfo(_index, _CallbackSelectObj);
                }
                m_callBackPrevSelectObj = _CallbackSelectObj;
                m_prevStageIndex = _stageIndex;
                // The old model goes back to the pool before the new one spawns, so only one model
                // sits on the anchor.
                BF_PoolManager.Instance.DeSpawnFish(m_fishTrans);
                SetSpwanFish(_index, _isHave);
            }
        }

        //============================================================
        // _nextSelectObj는 다음에 누를 하이라이트 오브젝트 정보의 콜백
        public void LoadHaveFishPopupInfo(int _index, FishInfo _info = null, System.Action _nextSelectObj = null)
        {
            // For an owned fish, shows the lure, name, catch time, an optional mark, and weight
            // and length in the player's current units.
            RectTransforms["Archive_Use_lure_icon"].gameObject.SetActive(true);
            RectTransforms["Archive_Use_lure_title_Text"].gameObject.SetActive(true);

            Sprites["Archive_Use_lure_icon"].sprite = Resources.Load<Sprite>(string.Format("Texture/UI/Item/Thumbnail/Lure/SYSAFEN_item_lure_thum{0}", _info.lureIndex));

            Labels["Archive_Use_lure_name_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblItem(string.Format("tbl_item_name_{0}", _info.lureIndex));
            Labels["Archive_Fish_Name_Text_Popup"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _index));
            Labels["Archive_Fish_date_Text"].text = _info.getTime.ToString();
            // A mark above zero is also used, formatted as text, as the sprite's resource path.
            if(_info.mark > 0)
            {    
            RectTransforms["Archive_Fish_mark_icon"].gameObject.SetActive(true);
            Sprites["Archive_Fish_mark_icon"].sprite = Resources.Load<Sprite>(string.Format("{0}", _info.mark));
            }
            else
            {
                RectTransforms["Archive_Fish_mark_icon"].gameObject.SetActive(false);
            }
             
            // The weight is converted to curUnitWeight and then rounded to two decimals. The unit
            // label comes from the same setting, so number and unit agree.
            Labels["Archive_Fish_weight_value_Text"].text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.WeightUnitConverter(_info.weight, LORNEREX.BB_GlobalData.curUnitWeight));
            Labels["Archive_Fish_weight_unit_Text"].text = LORNEREX.BB_GlobalData.curUnitWeight.ToString();

            Labels["Archive_Fish_Length_value_Text"].text = BF_Util.GetSRoundedTotheSecondDecimal(BF_Util.LenghFishUnitConverter(_info.length, LORNEREX.BB_GlobalData.curUnitLengthFish));
            Labels["Archive_Fish_Length_unit_Text"].text = LORNEREX.BB_GlobalData.curUnitLengthFish.ToString();
            
            // Records the shown fish so FishObjClickEvent can skip a repeat click.
            m_prevIndex = _index;
            if(_nextSelectObj != null)
            {
                // Hides the previously highlighted slot, then keeps the new slot's callback for
                // the next change.
                m_callBackPrevSelectObj();
                m_callBackPrevSelectObj = null;
                m_callBackPrevSelectObj = _nextSelectObj;
            }
        }

        //============================================================
        // _nextSelectObj는 다음에 누를 하이라이트 오브젝트 정보의 콜백
        public void LoadDontHaveFishPopupInfo(int _index, System.Action _nextSelectObj = null)
        {
            // For an unowned fish, the lure, play button and mark are hidden and the values become
            // dashes. The unit labels still follow the current settings.
            RectTransforms["Archive_Use_lure_icon"].gameObject.SetActive(false);
            RectTransforms["Archive_Use_lure_title_Text"].gameObject.SetActive(false);
            RectTransforms["Archive_Button_fish_get_play"].gameObject.SetActive(false);
            RectTransforms["Archive_Fish_mark_icon"].gameObject.SetActive(false);

            Labels["Archive_Use_lure_name_Text"].text   = "---- ----";
            Labels["Archive_Fish_Name_Text_Popup"].text = "----- -----";
            Labels["Archive_Fish_date_Text"].text       = "---- ----";
            Labels["Archive_Fish_weight_value_Text"].text = "--.--";

            Labels["Archive_Fish_Length_value_Text"].text = "--.--";

            Labels["Archive_Fish_weight_unit_Text"].text = LORNEREX.BB_GlobalData.curUnitWeight.ToString();
            Labels["Archive_Fish_Length_unit_Text"].text = LORNEREX.BB_GlobalData.curUnitLengthFish.ToString();

            m_prevIndex = _index;
            if(_nextSelectObj != null)
            {
                m_callBackPrevSelectObj();
                m_callBackPrevSelectObj = null;
                m_callBackPrevSelectObj = _nextSelectObj;
            }
        }
        //=================================================   
        public void GetFishSpeciesReward(FishInfo _fishInfo, int _stageIndex, Archive_FishObj _fishScript)
        {
            // The gold comes from rewardCatchGold at the fish's current rewardIndex, the same step
            // whose threshold OnRewardCnt displays.
            tbl_fishInfo tbl = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_fishInfo.index);
            BF_Singleton<BF_DataManager>.Instance.playerData.AddGold(tbl.rewardCatchGold[_fishInfo.rewardIndex]);
            List<int> itemType = new List<int>();
            List<int> itemAmount = new List<int>();

            itemType.Add(0);    // 골드
            itemAmount.Add(tbl.rewardCatchGold[_fishInfo.rewardIndex]);

            string title = BF_Singleton<BF_Localization>.Instance.GetTextCommon("Common_Title_Reward_M");
            string subText = BF_Singleton<BF_Localization>.Instance.GetTextPopup("Popup_Reward_Info");

            BF_Singleton_MonoBehaviour<BF_PopupManager>.Instance.OpenItemReward(BF_Enum.ePopupType.ItemReward1, title, subText, itemType, itemAmount, null, true);

            // The claim is recorded before the slot switches back to its counter and the data is
            // saved.
            BF_Singleton<BF_DataManager>.Instance.playerData.SetArchiveFishReward(_fishInfo.index, _stageIndex);
            // The slot hides its button and redraws its counter from its own FishInfo.
            _fishScript.OffRewardButton();
            _fishScript.OnRewardCnt();
            BaseUiRefresh();
            BF_Singleton<BF_DataManager>.Instance.SavePlayerLocalData();
        }

        //============================================================
        // 겜 데이터 물고기 스폰
        public void SetSpwanFish(int _index, bool _isHave)
        {
            tbl_fishInfo fish_tbl = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_index);

            // The model is spawned under fish3dModelAnchor and scaled uniformly by scaleBookUI
            // from the fish table.
            Transform tf = BF_PoolManager.Instance.SpawnFish( fish_tbl.poolIndex, fish3dModelAnchor );
            tf.localScale = new Vector3(fish_tbl.scaleBookUI, fish_tbl.scaleBookUI, fish_tbl.scaleBookUI);

            SchoolChild schoolScript = tf.GetComponent<SchoolChild>();

            // Disabling SchoolChild stops its per-frame updates, so the model only plays the swim
            // clip in place.
            schoolScript.enabled = false;
            tf.GetComponentInChildren<Animation>().Play("f_swim00");
            Renderer r = tf.GetComponentInChildren<Renderer>();
            // Owned fish render white and unowned fish render black. Renderer.material gives this
            // instance its own material copy, so the tint does not reach the shared material.
            r.material.SetColor("_Color", _isHave ? Color.white : Color.black);
            m_fishTrans = tf;
        }
        //=================================================   
        public void CreateHaveArchiveFishObj(GameObject _obj, FishInfo _info, int _stageIndex)
        {
            GameObject obj	= CreateChild(_obj, m_fishPrefeb);
            obj.SetActive(true);

            // The name "Archive_fish_slot{index}" lets SetStageArchiveFish find and reuse this
            // slot on later refreshes.
            obj.name = string.Format("Archive_fish_slot{0}", _info.index);

            obj.GetComponent<Archive_FishObj>().Set_info(_info.index, true, _stageIndex, _info);
            obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _info.index));
            obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
            // Owned slots use full alpha; unowned slots use alpha 100/255.
            obj.GetComponent<Image>().color = new Color(32f/255f, 79f/255f, 124f/255f, 1f);
            
            tbl_fishInfo tbl = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_info.index);
            // The reward button replaces the counter only when the catch belongs to this stage,
            // its count equals the threshold at its rewardIndex, and GetArchiveFishReward returns
            // true. Otherwise the counter is shown.
            if(_info.stageIndex == _stageIndex && _info.count == tbl.rewardCatchCounts[_info.rewardIndex] && BF_Singleton<BF_DataManager>.Instance.playerData.GetArchiveFishReward(_info.index, _info.stageIndex))
    		{
                obj.GetComponent<Archive_FishObj>().OffRewardCnt();
                obj.GetComponent<Archive_FishObj>().OnRewardButton();
            }    
            else
            {
                obj.GetComponent<Archive_FishObj>().OffRewardButton();
                obj.GetComponent<Archive_FishObj>().OnRewardCnt();
            }        
        }
        //=================================================   
        public void CreateDontHaveArchiveFishObj(GameObject _obj, int _index, int _stageIndex)
        {
            GameObject obj	= CreateChild(_obj, m_fishPrefeb);
            obj.SetActive(true);

            obj.name = string.Format("Archive_fish_slot{0}", _index);

            obj.GetComponent<Archive_FishObj>().Set_info(_index, false, _stageIndex);
            obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _index));
            obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().color = new Color(1f, 1f, 1f, 100f/255f);
            obj.GetComponent<Image>().color = new Color(32f/255f, 79f/255f, 124f/255f, 100f/255f);

			// Unowned slots always show the counter and never the reward button.
			obj.GetComponent<Archive_FishObj>().OffRewardButton();
			obj.GetComponent<Archive_FishObj>().OnRewardCnt();
        }
        //=================================================   
        public void SetHaveArchiveFishObj(GameObject _obj, FishInfo _info, int _stageIndex)
        {
            // Reuses an existing slot and applies the same data, colors and reward state as
            // CreateHaveArchiveFishObj.
            _obj.SetActive(true);

            _obj.GetComponent<Archive_FishObj>().Set_info(_info.index, true, _stageIndex, _info);
            _obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _info.index));
            _obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().color = new Color(1f, 1f, 1f, 1f);
            _obj.GetComponent<Image>().color = new Color(32f/255f, 79f/255f, 124f/255f, 1f);
            
            tbl_fishInfo tbl = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(_info.index);
            if(_stageIndex == _info.stageIndex && _info.count == tbl.rewardCatchCounts[_info.rewardIndex] && BF_Singleton<BF_DataManager>.Instance.playerData.GetArchiveFishReward(_info.index, _info.stageIndex))
            {
            _obj.GetComponent<Archive_FishObj>().OffRewardCnt();
            _obj.GetComponent<Archive_FishObj>().OnRewardButton();
            }    
            else
            {
              _obj.GetComponent<Archive_FishObj>().OffRewardButton();
              _obj.GetComponent<Archive_FishObj>().OnRewardCnt();
            }   
        }
        //=================================================   
        public void SetDontHaveArchiveFishObj(GameObject _obj, int _index, int _stageIndex)
        {
            // Reuses an existing slot with the same dimmed look and counter as
            // CreateDontHaveArchiveFishObj.
            _obj.SetActive(true);

            _obj.GetComponent<Archive_FishObj>().Set_info(_index, false, _stageIndex);
            _obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().text = BF_Singleton<BF_Localization>.Instance.GetTextTblFishInfo(string.Format("tbl_fishInfo_name_{0}", _index));
            _obj.transform.Find("Archive_fish_name_Text").GetComponent<Text>().color = new Color(1f, 1f, 1f, 100f/255f);
            _obj.GetComponent<Image>().color = new Color(32f/255f, 79f/255f, 124f/255f, 100f/255f);
  
			_obj.GetComponent<Archive_FishObj>().OffRewardButton();
			_obj.GetComponent<Archive_FishObj>().OnRewardCnt();
        }

        //=================================================   
        public void SetStageArchiveFish(int _stageIndex)
        {
            Dictionary<int, tbl_stage> tblStageList = BF_Singleton<BF_Table>.Instance.GetTblStage();
            List<FishInfo> myFishList = BF_Singleton<BF_DataManager>.Instance.playerData.GetArchiveFishList();

            Labels["Archive_Stage_name_Title_Text"].text = BF_Singleton<BF_Localization>.Instance.GetTextTblStage(string.Format("tbl_stage_name_{0}", _stageIndex));

            // Only the entry with the requested key is processed; the loop walks the whole table
            // to find it.
            foreach (KeyValuePair<int, tbl_stage> item in tblStageList)
            {   
                if(item.Key == _stageIndex)
                {   
                    List<int> stageFishList = new List<int>();
                    int[] commonList = new int[2];
                    int[] generalList = new int[9];
                    commonList = item.Value.fishListCommon;
                    // The total is the common list length plus the general list length. For
                    // example, 2 common and 9 general fish give 11.
                    m_stageFishMaxCnt = commonList.Length;
                    for(int i = 0; i<commonList.Length; i++)
                    {
                       stageFishList.Add(commonList[i]);
                    }
                    generalList = item.Value.fishListGeneral;
                    m_stageFishMaxCnt += generalList.Length;
                    for(int j = 0; j<generalList.Length; j++)
                    {
                       stageFishList.Add(generalList[j]);
                    }

                    int fishCount = 0;
                    foreach (var fishlist in stageFishList)
                    {
                        // A catch counts only if its stage matches, so a fish caught in another
                        // stage stays unowned here.
                        if(myFishList.Find(x => x.index == fishlist && x.stageIndex == _stageIndex) != null)
                        {
                            FishInfo fishinfo = myFishList.Find(x => x.index == fishlist && x.stageIndex == _stageIndex);
                            fishCount += 1;
                            // Slots are looked up by name under "Archive_Content_{stage}", so
                            // later visits reuse them instead of creating new ones.
                            if(RectTransforms[string.Format("Archive_Content_{0}", _stageIndex)].Find(string.Format("Archive_fish_slot{0}", fishinfo.index)) != null)
                            {
                                SetHaveArchiveFishObj(RectTransforms[string.Format("Archive_Content_{0}", _stageIndex)].Find(string.Format("Archive_fish_slot{0}", fishinfo.index)).gameObject, fishinfo, _stageIndex);
                            }
                            else
                            {
                                CreateHaveArchiveFishObj(RectTransforms[string.Format("Archive_Content_{0}", _stageIndex)].gameObject, fishinfo, _stageIndex);
                            }
                        }
                        else
                        {
                            if(RectTransforms[string.Format("Archive_Content_{0}", _stageIndex)].Find(string.Format("Archive_fish_slot{0}", fishlist)) != null)
                            {
                                SetDontHaveArchiveFishObj(RectTransforms[string.Format("Archive_Content_{0}", _stageIndex)].Find(string.Format("Archive_fish_slot{0}", fishlist)).gameObject, fishlist, _stageIndex);
                            }
                            else
                            {
                                CreateDontHaveArchiveFishObj(RectTransforms[string.Format("Archive_Content_{0}", _stageIndex)].gameObject, fishlist, _stageIndex);
                            }
                        }
                    }
                    // The counter shows owned over total, for example "7/11".
                    Labels["Archive_World_fish_get_counter_Text"].text = string.Format("{0}/{1}",fishCount, m_stageFishMaxCnt.ToString());
                    // With every fish owned, the completed mark shows when GetArchiveAllFishReward
                    // returns true and the reward frame shows when it returns false. An incomplete
                    // collection hides both.
                    if(fishCount == m_stageFishMaxCnt)
                    {
                        if(BF_Singleton<BF_DataManager>.Instance.playerData.GetArchiveAllFishReward(_stageIndex))
                        {
                            RectTransforms["Archive_StatgeReward_complete_img"].gameObject.SetActive(true);
                            RectTransforms["Archive_World_fish_get_counter_Reward_frame"].gameObject.SetActive(false);
                        }
                        else
                        {
                            RectTransforms["Archive_World_fish_get_counter_Reward_frame"].gameObject.SetActive(true);
                            RectTransforms["Archive_StatgeReward_complete_img"].gameObject.SetActive(false);
                        }
                        
                    }
                    else
                    {
                         RectTransforms["Archive_StatgeReward_complete_img"].gameObject.SetActive(false);
                         RectTransforms["Archive_World_fish_get_counter_Reward_frame"].gameObject.SetActive(false);
                    }
                }
            }
        }

        public void SetArchiveStageList(int _type)
        {
            // The stage key selects the scroll view and content by name, and the content is
            // scrolled back to the origin.
            RectTransforms[string.Format("Archive_Scroll View_{0}", _type)].gameObject.SetActive(true);
            RectTransforms[string.Format("Archive_Content_{0}", _type)].anchoredPosition = new Vector3(0f, 0f, 0f);

            SetStageArchiveFish(_type);
            // Set after the refresh so that ButtonAllCollectionCompleteReward uses this stage.
            m_currentStageIndex = _type;

            // On the first call after enable, this taps the content's second child, so a
            // highlight, details and a model appear without user input.
            if(!m_isInitSetting)
            {
                m_isInitSetting = true;
                Transform fishslot = RectTransforms[string.Format("Archive_Content_{0}", _type)].transform;
                fishslot.GetChild(1).GetComponent<Archive_FishObj>().Button_SelectFishObj();
            }
        }
	}
}
