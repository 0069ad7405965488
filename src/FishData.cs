using System;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using Random = UnityEngine.Random;


public class FishData : IFishData
{
    /// <summary>
    /// Clip set kept alongside the Animation component; nothing shown fills or reads either field
    /// yet.
    /// </summary>
    private AnimationClip[] fishAniClips;
    private Animation fishAni;

    /// <summary>
    /// Unity calls Awake once when the object loads, so fish data is initialised before the first
    /// Update.
    /// </summary>
    private void Awake()
    {
        InitFishData();
    }

    /// <summary>
    /// Only forwards to the base setup; extra per-fish setup belongs after the base call.
    /// </summary>
    protected override void InitFishData()
    {
        base.InitFishData();
    }

    /// <summary>
    /// Only forwards to the base table loading.
    /// </summary>
    protected override void GetTableData()
    {
        base.GetTableData();
    }


    /// <summary>
    /// Runs every frame; left empty so it adds no per-frame work.
    /// </summary>
    private void Update()
    {
    }

    public void SetFishInfo()
    {
    }

    //수중 생물체 상태
    private void FishStatus()
    {
    }

    //수중 생물체 점프 애니
    private void JumpAni()
    {
    }

    //수중 생물체 수영 애니
    private void SwimAni()
    {
    }

    //생물체 착지 애니
    private void RandingAni()
    {
    }

    //수중 생물체 기절 애니
    private void GroggiAni()
    {
    }


    //좌측 이동
    private void LeftMove()
    {
    }

    //우측 이동
    private void RightMove()
    {
    }

    //점프
    private void JumpMove()
    {
    }

    //도망
    private void EscapeMove()
    {
    }

    //접근
    private void ComeMove()
    {
    }

    //AI 동작에 따른 행동
    private void SetAI()
    {
    }
}
