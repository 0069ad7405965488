/*
 * Drives a casting timing bar. Init resets the bar's pieces and fetches the quest view model. Show
 * restarts the frame, zone and cover tweens and reveals the pin, and PlayPinAnimation sweeps the
 * pin from one edge to the other. CheckZone then judges where the pin stopped relative to the
 * zone, returns a score, records the decision in a shared per-step array and feeds quest progress.
 * The Play methods share one pattern: set the end value, kill the old tween, rebuild it and
 * restart it, so each call starts from the current state.
 */
using BaseFrame;
using SYSAFEN;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class InGame_CastingBarViewController : ViewController
{
    [SerializeField]
    public DOTweenAnimation _moveTween;
    [SerializeField]
    public DOTweenAnimation _scaleTween;
    [SerializeField]
    public DOTweenAnimation _punchTween;
    [SerializeField]
    public DOTweenAnimation _frameTween;
    [SerializeField]
    public DOTweenAnimation _zoneTween;
    [SerializeField]
    public DOTweenAnimation _coverTween;
    [SerializeField]
    public DOTweenAnimation _textTween;
    [SerializeField]
    public GameObject _goodMessageObject;
    [SerializeField]
    public GameObject _perfertMessageObject;
    [SerializeField]
    public DOTweenAnimation _pinTween;
    [SerializeField]
    public GameObject _zoneObject;

    private QuestViewModel _questVm;
    
    public void Init()
    {
        // Init must run before Show or CheckZone. It puts the move and scale targets back at rest,
        // collapses the text to zero scale and makes the frame, cover and zone images transparent.
        _moveTween.transform.localPosition = Vector3.zero;
        _scaleTween.transform.localScale = Vector3.one;
        _textTween.transform.localScale = Vector3.zero;
        _frameTween.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        _coverTween.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        _zoneTween.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        _pinTween.gameObject.SetActive(false);

        _questVm = BF_App.Ioc.GetInstance<QuestViewModel>();
    }

    private void ReStartTween(DOTweenAnimation tweenAnimation, bool hasOnComplete = false)
    {
        // With isFrom false the tween runs from the current value toward endValueFloat, here 1.
        // The new end value only takes effect because the tween is killed and rebuilt with
        // CreateTween.
        tweenAnimation.isFrom = false;
        tweenAnimation.endValueFloat = 1f;
        // Set before the tween is built, which is when its completion callback is wired.
        if (hasOnComplete)
        {
            tweenAnimation.hasOnComplete = true;
        }
        tweenAnimation.DOKill();
        tweenAnimation.CreateTween();
        tweenAnimation.DORestart(false);
    }

    public override void Show()
    {
        base.Show();
        BF_Sound.Instance.PlayEffect("FX_Alarm_1");
        ReStartTween(_frameTween);
        ReStartTween(_zoneTween);
        // Only the cover is rebuilt with its completion callback enabled.
        ReStartTween(_coverTween, true);
        _pinTween.gameObject.SetActive(true);
    }

    public void PlayOpen()
    {
        _punchTween.DORestart(false);
    }
    public void PlayPinAnimation(float pinSpeed)
    {
        // RandomRangeInclusive(0, 1) gives 0 or 1 and picks the start side. For example, 1 starts
        // the pin at x = -270, and the sign flip below sends it to +270 over pinSpeed seconds.
        int angle = BF_Util.RandomRangeInclusive(0, 1);
        Vector3 position = Vector3.zero;
        if (angle == 0)
        {
            position.x = 270.0f;
        }
        else
        {
            position.x = -270.0f;
        }
        _pinTween.transform.localPosition = position;
        position.x = (position.x * -1.0f);

        // The duration is set before CreateTween so that the rebuilt tween uses the new speed. A
        // larger pinSpeed gives a slower sweep.
        _pinTween.duration = pinSpeed;
        _pinTween.isFrom = false;
        _pinTween.endValueV3 = position;
        _pinTween.DOKill();
        _pinTween.CreateTween();
        _pinTween.DORestart(false);
    }
    public void PlayMove(Vector3 end)
    {
        _moveTween.isFrom = false;
        _moveTween.endValueV3 = end;
        _moveTween.DOKill();
        _moveTween.CreateTween();
        _moveTween.DORestart(false);
    }
    public void PlayScale(Vector3 end)
    {
        _scaleTween.isFrom = false;
        _scaleTween.endValueV3 = end;
        _scaleTween.DOKill();
        _scaleTween.CreateTween();
        _scaleTween.DORestart(false);
    }
    public void PlayFrame(float end)
    {
        _frameTween.isFrom = false;
        _frameTween.endValueFloat = end;
        _frameTween.DOKill();
        _frameTween.CreateTween();
        _frameTween.DORestart(false);
    }
    public void PlayZone(float end)
    {
        _zoneTween.isFrom = false;
        _zoneTween.endValueFloat = end;
        _zoneTween.DOKill();
        _zoneTween.CreateTween();
        _zoneTween.DORestart(false);
    }
    public void PlayCover(float end)
    {
        _coverTween.isFrom = false;
        _coverTween.endValueFloat = end;
        // Unlike the other Play methods, this one always turns the completion callback on before
        // rebuilding.
        _coverTween.hasOnComplete = true;
        _coverTween.DOKill();
        _coverTween.CreateTween();
        _coverTween.DORestart(false);
    }
    public void PlayText(float end)
    {
        _textTween.isFrom = false;
        _textTween.endValueFloat = end;
        _textTween.DOKill();
        _textTween.CreateTween();
        _textTween.DORestart(false);
    }
    public void HidePin()
    {
        _pinTween.gameObject.SetActive(false);
    }
    public void PausePin()
    {
        // The pin stays where it was paused, and that position is the one CheckZone reads.
        _pinTween.DOPause();
    }
    public void ResetZone(Vector3 position)
    {
        _zoneObject.transform.localPosition = position;
    }

    private void AddQuest(QuestConditionType conditionType)
    {
        // Quest progress is not counted while a tournament is playing. Otherwise it is added for
        // the current map.
        var tournamentVm = BF_App.Ioc.GetInstance<TournamentViewModel>();
        if (tournamentVm.IsPlaying())
        {
            return;
        }

        _questVm.AddProgressByFunction(BB_GlobalData.curMapId, conditionType);
    }
    public float CheckZone(float castingTime, int castingBarStep)
    {
        float value = 0.0f;
        float zonePosX = _zoneObject.transform.localPosition.x;
        float pinPosX = _pinTween.transform.localPosition.x;
        // Both messages are hidden first, so at most one shows after the check and none shows on a
        // Normal result.
        _goodMessageObject.SetActive(false);
        _perfertMessageObject.SetActive(false);
        // The time bonus is (25 - 2 × castingTime) × 0.001, clamped to 0..0.02. A castingTime of 5
        // gives 0.015, 0 gives 0.025 which clamps to 0.02, and 12.5 or more gives 0.
        value += ((25f - castingTime * 2.0f) * 0.001f);
        value = Mathf.Clamp(value, 0.0f, 0.02f);
        // The bands use strict comparisons around the zone's x. Within 15 units is Perfect (+0.1),
        // within 60 is Good (+0.08), and anything else is Normal (+0.05), so the result ranges
        // from 0.05 to 0.12. For example, a zone at 0 and a pin at 40 gives Good. castingBarStep
        // must be a valid index into curInGameLureAction.
        if (zonePosX + 15.0f > pinPosX && zonePosX - 15.0f < pinPosX)
        {
            value += 0.1f;
            AddQuest(QuestConditionType.FuncLurePerfect);
            // A Perfect also counts toward the Good quest.
            AddQuest(QuestConditionType.FuncLureGood);
            BB_GlobalData.curInGameLureAction[castingBarStep] = BF_Enum.eCastingDecision.Perfect;
            BF_Singleton<BF_Sound>.Instance.PlayEffect("Voice_LureAction_02");
            _perfertMessageObject.SetActive(true);
        }
        else if (zonePosX + 60.0f > pinPosX && zonePosX - 60.0f < pinPosX)
        {
            value += 0.08f;
            AddQuest(QuestConditionType.FuncLureGood);
            BB_GlobalData.curInGameLureAction[castingBarStep] = BF_Enum.eCastingDecision.Good;
            BF_Singleton<BF_Sound>.Instance.PlayEffect("Voice_LureAction_01");
            _goodMessageObject.SetActive(true);
        }
        else
        {
            value += 0.05f;
            BB_GlobalData.curInGameLureAction[castingBarStep] = BF_Enum.eCastingDecision.Normal;
        }
        return value;
    }
    public void BindingEvent(UnityAction punchComplete)
    {
        // punchComplete runs when the punch tween that PlayOpen restarts completes.
        _punchTween.AddOnComplete(punchComplete);
    }
}
