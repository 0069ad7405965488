/*
 * Copies the DOTweenAnimation from a Resources prefab chosen by easeID onto this object at Start,
 * and Jump then restarts that tween whenever it is not already playing.
 */
using UnityEngine;
using DG.Tweening;
using BaseFrame;

public class BF_FishJump : MonoBehaviour
{
    private enum eFishJumpType
    {
        SmallFishJumpEase = 0, MiddleFishJumpEase, BigFishJumpEase
    }

    public int easeID;
    DOTweenAnimation FishAni;

    private void Start()
    {
        var animation = Resources.Load( ((eFishJumpType)easeID).ToString() ) as GameObject;
        var copied = animation.GetComponent<DOTweenAnimation>();

        BF_Util.CopyComponent(copied, gameObject);
        FishAni = GetComponent<DOTweenAnimation>();
    }

    public void Jump()
    {
        if(!FishAni.tween.IsPlaying())
            FishAni.tween.Restart();
    }
}
