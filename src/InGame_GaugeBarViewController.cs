/*
 * Runs a shared punch tween and two child gauge bars: a tension bar and a big-chance bar.
 * Construct must be called first so that each child can resolve its own dependencies. After that,
 * Show and Hide are passed on to both children. Switching bars plays one child forward and the
 * other backward, while the value and landing calls go only to the child concerned. The current
 * punch style is remembered so that asking for the same style again does not restart the tween.
 */
using DG.Tweening;
using UnityEngine;
using SYSAFEN;

public class InGame_GaugeBarViewController : BaseFrame.ViewController
{
    public enum PunchStyle
    {
        None = -1,
        Style1,
        Style2,
        Style3
    }

    [SerializeField]
    private DOTweenAnimation _punchTween;
    [SerializeField]
    private InGame_TensionGaugeBarViewCotnroller _tensionGaugeBarVc;
    [SerializeField]
    private BigChanceGaugeBarViewController _bigChanceGaugeBarVc;

    private Coroutine _bigChanceSlowGaugeCoroutine = null;
    /// <summary>
    /// The style last started by PlayPunchAnimation; None means no punch is running, so any style
    /// will start one.
    /// </summary>
    private PunchStyle _currentPunchStyle = PunchStyle.None;
    private Vector2 _initBigChanceBarPosition;

    public InGame_TensionGaugeBarViewCotnroller TentionBarVc { get { return _tensionGaugeBarVc; } }

    /// <summary>
    /// 인젝션으로 인한 클래스 의존성을 제거한다.
    /// </summary>
    public void Construct()
    {
        _tensionGaugeBarVc.Construct();
        _bigChanceGaugeBarVc.Construct();
    }


    public override void Show()
    {
        base.Show();
        _punchTween.rectTransform.anchoredPosition3D = Vector3.zero;
        _bigChanceGaugeBarVc.Show();
        _tensionGaugeBarVc.Show();
    }


    public override void Hide()
    {
        base.Hide();
        _bigChanceGaugeBarVc.Hide();
        _tensionGaugeBarVc.Hide();
    }


    public void PlayPunchAnimation(PunchStyle style)
    {
        // Asking again for the running style returns here, so the tween is not rebuilt and
        // restarted on every call until StopPunchAnimation resets this to None.
        if (_currentPunchStyle == style)
            return;

        _currentPunchStyle = style;
        _punchTween.isFrom = false;

        // The style picks the tween's end vector: Style1 gives (2,2,2), Style2 gives (4,4,4) and
        // Style3 gives (10,10,10); None matches no case and keeps the previous end value.
        switch (style)
        {
            case PunchStyle.Style1:
                _punchTween.endValueV3 = new Vector3(2, 2, 2);
                break;
            case PunchStyle.Style2:
                _punchTween.endValueV3 = new Vector3(4, 4, 4);
                break;
            case PunchStyle.Style3:
                _punchTween.endValueV3 = new Vector3(10, 10, 10);
                break;
        }

        // Kill the old tween and build a new one so the updated endValueV3 takes effect, then
        // restart it from the beginning.
        _punchTween.DOKill();
        _punchTween.CreateTween();
        _punchTween.DORestart(false);
    }


    public void StopPunchAnimation()
    {
        _currentPunchStyle = PunchStyle.None;
        _bigChanceGaugeBarVc.HidePin();
        _punchTween.DOPause();
    }


    public void SwitchBigChanceBar()
    {
        // Put the punch target back at its origin before the big-chance bar comes in, so an offset
        // left by the punch does not carry over.
        _punchTween.rectTransform.anchoredPosition3D = Vector3.zero;
        _bigChanceGaugeBarVc.PlayForward();
        _tensionGaugeBarVc.PlayBackward();
        _bigChanceGaugeBarVc.ActiveBigChance();
    }


    public void SwitchTensionBar()
    {
        _bigChanceGaugeBarVc.PlayBackward();
        _tensionGaugeBarVc.PlayForward();
    }


    public void SetTensionValue(bool value)
    {
        _tensionGaugeBarVc.UpdateTension(value);
    }


    public void SetBigChanceValue(float value)
    {
        _bigChanceGaugeBarVc.SetBigChanceValue(value);
    }


    public void LockLanding()
    {
        _tensionGaugeBarVc.LockLanding();
    }


    public void UnlockLanding()
    {
        _tensionGaugeBarVc.UnlockLanding();
    }
}
