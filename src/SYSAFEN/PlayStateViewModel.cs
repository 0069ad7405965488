/*
 * Reads and writes play-state fields in the bundle's PlayStateGroup: per-stage skill values, the
 * last played and last scenario stage indexes, the cloud-sync time and tutorial completion. A
 * stage's skill value grows by 0.01 every 10 counted events, up to a cap of 0.25. Only the
 * cloud-sync and tutorial setters save local data; the stage-index setters change memory only.
 */
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
  public class PlayStateViewModel
  {
    private PlayStateBundle _playStateGroup;
    
    public PlayStateViewModel(PlayerBundleV2 bundle)
    {
      _playStateGroup = bundle.PlayStateGroup;
    }

    private SkillValueInfo GetSkillValueInfo(int stageIndex)
    {
      // Entries are created on first access, so unseen stages read as a fresh SkillValueInfo. Even
      // a read through GetSkillvalue adds an entry.
      if (!_playStateGroup.skillValueDic.ContainsKey(stageIndex))
      {
        _playStateGroup.skillValueDic.Add(stageIndex, new SkillValueInfo());
      }

      return _playStateGroup.skillValueDic[stageIndex];
    }

    public void AddSkillvalueCnt(int stageIndex)
    {
      var info = GetSkillValueInfo(stageIndex);
      info.skillvalueCnt++;
      // On every tenth call the count reaches 10, the value rises by 0.01 and the count resets to
      // 0. Starting from zero, 250 calls reach the 0.25 cap.
      if (info.skillvalueCnt >= 10)
      {
        AddSkillvalue(stageIndex);
        info.skillvalueCnt = 0;
      }
    }

    public float GetSkillvalue(int stageIndex)
    {
      var info = GetSkillValueInfo(stageIndex);
      return info.skillvalue;
    }

    private void AddSkillvalue(int stageIndex)
    {
      var info = GetSkillValueInfo(stageIndex);
      info.skillvalue += 0.01f;
      if (info.skillvalue >= 0.25f)
      {
        info.skillvalue = 0.25f;
      }
    }

    public void SetLastStageIndex(int index)
    {
      _playStateGroup.lastStageIndex = index;
    }

    public int GetLastStageIndex()
    {
      return _playStateGroup.lastStageIndex;
    }

    public int GetLastScenarioStageIndex()
    {
      return _playStateGroup.lastScenarioStageIndex;
    }

    public void SetLastScenarioStageIndex(int index)
    {
      _playStateGroup.lastScenarioStageIndex = index;
      // The last played stage is moved as well, so both indexes point at the scenario stage.
      _playStateGroup.lastStageIndex = index;
    }

    public void RestoreLastScenarioStage()
    {
      // The global current map id is set first, then recorded as the last played stage.
      BB_GlobalData.curMapId = GetLastScenarioStageIndex();
      SetLastStageIndex(BB_GlobalData.curMapId);
    }

    public void SaveSuccessToCloud()
    {
      _playStateGroup.checkCloudSync = true;
      _playStateGroup.cloudSyncTime = BF_Time.GetNowDateTime(false);
      BF_DataManager.Instance.SavePlayerLocalData();
    }

    public string GetCloudSyncTime()
    {
      // Shows "-" until the first successful sync. The "/" in the format is replaced by the
      // current culture's date separator.
      return _playStateGroup.checkCloudSync
        ? _playStateGroup.cloudSyncTime.ToString("MM/dd/yyyy HH:mm:ss")
        : "-";
    }

    public void SetCompleteTutorial(bool isComplete)
    {
      _playStateGroup.isCompletedTutorial = isComplete;
      BF_DataManager.Instance.SavePlayerLocalData();
    }

    public bool IsCompletedTutorial()
    {
      return _playStateGroup.isCompletedTutorial;
    }
  }
}
