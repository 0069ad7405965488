/*
 * Represents one fish slot in the archive list. Archive_Ui fills it through Set_info and later
 * toggles its reward counter and button. A tap turns on the slot's highlight and gives Archive_Ui
 * a callback that turns it off, so the panel can clear this slot when another is chosen. The
 * reward button sends the claim to Archive_Ui.GetFishSpeciesReward, which then switches this slot
 * back to its counter.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace EVVONEX
{
	public class Archive_FishObj : MonoBehaviour
	{
        public Archive_Ui         m_archive_Ui       = null;

        public GameObject         m_selectObj = null;              // 선택 오브젝트 
		
		public GameObject		  m_rewardCnt = null;				// 종별 보상량
		
        public GameObject         m_rewardButton = null;           // 종별 보상 버튼

        private int               m_fishIndex      = 0;
        private bool              m_isHave         = false;
        /// <summary>
        /// Null for slots built for uncaught fish; OnRewardCnt reads it only when m_isHave is true.
        /// </summary>
        private FishInfo          m_fishInfo;
		
		private int				  m_stageIndex = 0;				// 물고기의 스테이지 정보

        //=================================================   
        public void Set_info(int _index,bool _ishave, int _stageIndex, FishInfo _info = null)
        {
            m_fishIndex = _index;
            m_isHave = _ishave;
            m_stageIndex = _stageIndex;
            
            // A null info clears any FishInfo set by an earlier call.
            m_fishInfo = _info;
        }
        //=================================================   
        public void Button_SelectFishObj()
        {
            // The highlight is turned on before the click is forwarded, and it stays on for a
            // repeat tap, because Archive_Ui does nothing for a second click on the fish and stage
            // it already shows.
            m_selectObj.gameObject.SetActive(true);
            BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Tap");
            if(m_isHave)
        	{
        		// Only owned slots pass their FishInfo, so the panel shows catch details; unowned
        		// slots pass null and get the placeholder view.
        		m_archive_Ui.FishObjClickEvent(m_fishIndex, CallBack_PrevObjClose, m_isHave, m_stageIndex, m_fishInfo as FishInfo);	// 다음 켜진 오브젝트 전달 
        	}
        	else
        	{
        		m_archive_Ui.FishObjClickEvent(m_fishIndex, CallBack_PrevObjClose, m_isHave, m_stageIndex, null);	// 다음 켜진 오브젝트 전달 
       		}
        }
        //=================================================   
        public void Button_FishSpeciesReward()
        {
            if(m_fishInfo != null)
            {  
				BF_Singleton<BF_Sound>.Instance.PlayEffect("FX_UI_Button");
                // Passes this slot so the panel can hide its reward button and redraw its counter
                // after granting the gold.
                m_archive_Ui.GetFishSpeciesReward(m_fishInfo, m_stageIndex, this.gameObject.GetComponent<Archive_FishObj>());
            }  
        }
        //=================================================   
        public void OnRewardButton()
        {
            m_rewardButton.SetActive(true);
        }
        //=================================================   
        public void OffRewardButton()
        {
            m_rewardButton.SetActive(false);
        }
        //=================================================   
        public void OnRewardCnt()
        {
            if(m_isHave)
            {
                // The text reads "caught/threshold" for the current reward step. For example, a
                // count of 3 with rewardCatchCounts[rewardIndex] of 10 gives "3/10".
                tbl_fishInfo tbl = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(m_fishIndex);

                m_rewardCnt.SetActive(true);
                m_rewardCnt.transform.Find("Archive_Button_Reward_counter_Text").GetComponent<Text>().text = string.Format("{0}/{1}", m_fishInfo.count, tbl.rewardCatchCounts[m_fishInfo.rewardIndex]);
            }        
            else
            {
                tbl_fishInfo tbl = BF_Singleton<BF_Table>.Instance.GetTblFishInfo(m_fishIndex);

                m_rewardCnt.SetActive(true);
                // An unowned fish shows zero against the first reward threshold.
                m_rewardCnt.transform.Find("Archive_Button_Reward_counter_Text").GetComponent<Text>().text = string.Format("{0}/{1}", 0, tbl.rewardCatchCounts[0]);
            }
        }
        //=================================================   
        public void OffRewardCnt()
        {
            m_rewardCnt.SetActive(false);
            m_rewardCnt.transform.Find("Archive_Button_Reward_counter_Text").GetComponent<Text>().text = string.Empty;
        }
        //=================================================   
        public void CallBack_PrevObjClose()
        {
            // Archive_Ui invokes this when another slot is selected or when the panel is disabled.
            m_selectObj.gameObject.SetActive(false);
        }
    }
}
