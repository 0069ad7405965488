/*
 * Drives one fish entry in the archive list. Set_info stores the fish's index, caught flag, stage
 * and caught data, and the button handlers pass these to Archive_Ui. Selecting shows a highlight
 * and hands over a callback that hides it again. Claiming a species reward needs caught data. The
 * counter shows catches against the table target for the current reward step.
 */
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;

namespace SYSAFEN
{
public class Archive_FishObj : MonoBehaviour
{
    
    public Archive_Ui m_archive_Ui;
    public GameObject m_selectObj;
    public GameObject m_rewardCnt;
    public GameObject m_rewardButton;

    int m_fishIndex;

    bool m_isHave;

    FishInfo m_fishInfo;

    int m_stageIndex;
    
    public void Set_info(int _index,bool _ishave, int _stageIndex, FishInfo _info = null)
    {
        m_fishIndex = _index;
        m_isHave = _ishave;
        m_stageIndex = _stageIndex;
        // An uncaught fish passes null, which clears an earlier fish's data from a reused entry.
        m_fishInfo = _info;
    }

    public void Button_SelectFishObj(){
        m_selectObj.gameObject.SetActive(true); 
        BF_Sound.Instance.PlayEffect("FX_UI_Tap", 0f);
        if(m_isHave){
            // Archive_Ui receives CallBack_PrevObjClose, so it can hide this entry's highlight
            // later.
            m_archive_Ui.FishObjClickEvent(m_fishIndex, CallBack_PrevObjClose, m_isHave, m_stageIndex, m_fishInfo);
        }else{
            // An uncaught fish always sends null info.
            m_archive_Ui.FishObjClickEvent(m_fishIndex, CallBack_PrevObjClose, m_isHave, m_stageIndex, null);
        }
    }

    public void Button_FishSpeciesReward(){
        // Without caught data the tap does nothing, not even a sound.
        if(null != m_fishInfo){
            BF_Sound.Instance.PlayEffect("FX_UI_Button", 0f);
            BF_Sound.Instance.PlayEffect("FX_UI_Coin", 0f);
            m_archive_Ui.SetFishSpeciesReward(m_fishInfo, m_stageIndex, this.gameObject.GetComponent<Archive_FishObj>());

            AdSystem.Reserve();
        }
    }

    public void OnRewardButton(){
        m_rewardButton.SetActive(true);
    }

    public void OffRewardButton()
    {
        m_rewardButton.SetActive(false);
    }

    public void OnRewardCnt()
    {
        if(m_isHave){
            tbl_fishInfo tblFishInfo = BF_Table.Instance.GetTblFishInfo(m_fishIndex);

            m_rewardCnt.SetActive(true);
            // This needs m_fishInfo to be set whenever m_isHave is true. For example, count 3,
            // rewardCatchCounts {5, 10} and rewardIndex 0 show "3/5".
            m_rewardCnt.transform.Find("Archive_Button_Reward_counter_Text").GetComponent<Text>().text = string.Format("{0}/{1}", m_fishInfo.count, tblFishInfo.rewardCatchCounts[m_fishInfo.rewardIndex]);
        }else{
            tbl_fishInfo tblFishInfo = BF_Table.Instance.GetTblFishInfo(m_fishIndex);

            m_rewardCnt.SetActive(true);
            // An uncaught fish always shows zero against the first target.
            m_rewardCnt.transform.Find("Archive_Button_Reward_counter_Text").GetComponent<Text>().text = string.Format("{0}/{1}", 0, tblFishInfo.rewardCatchCounts[0]);
        }
    }

    public void OffRewardCnt()
    {
        m_rewardCnt.SetActive(false);
        // Clearing the text keeps a reused entry from showing an old counter when it is next
        // turned on.
        m_rewardCnt.transform.Find("Archive_Button_Reward_counter_Text").GetComponent<Text>().text = string.Empty;
    }

    public void CallBack_PrevObjClose(){ 
        m_selectObj.gameObject.SetActive(false); 
    }
}
}
