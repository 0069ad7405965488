/*
 * Shows one in-game comment banner at a time and slides it in and out. PlayAnimation turns every
 * panel off, turns on the panel for the requested type, records that type, restarts the "SlideIn"
 * tween and shows the view. The callbacks set up in Start then chain "SlideIn" into "SlideOut"
 * and, once "SlideOut" ends, hide the view. The stored _commentType is what those callbacks read
 * to decide whether to run the big-fish text tween and the onBigFishSlideOutCompleted hook.
 * SetFishStrength and SetBigFish fill in the texts and are meant to be called before
 * PlayAnimation.
 */
using BaseFrame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InGame_CommentViewController : ViewController
{
	#region Serializable Field

	[SerializeField]
	private DOTweenAnimation _slideTween;

	[SerializeField]
	private GameObject _bigFishObject;

	[SerializeField]
	private Text _bigFishTitleText;

	[SerializeField]
	private Text _bigFishPercentText;

	[SerializeField]
	private DOTweenAnimation _bigFishTextTween;

	[SerializeField]
	private GameObject _fishStrengthObject;

	[SerializeField]
	private Text _fishStrengthTitleText;

	[SerializeField]
	private Text _fishStrengthPercentText;

	[SerializeField]
	private GameObject _fishEscapeObject;

	[SerializeField]
	private GameObject _yankingEventObject;
	
	[SerializeField]
	private GameObject _yankingEventReelGuideLeftObject;
	
	[SerializeField]
	private GameObject _yankingEventReelGuideRightObject;

	[SerializeField]
	private GameObject _bigChanceEventObject;
	
	#endregion

	#region Field

	/// <summary>
	/// This list runs parallel to _fishStrengthPercentList and both hold four entries, so
	/// SetFishStrength accepts steps 0 to 3 and a larger step throws IndexOutOfRangeException.
	/// </summary>
	private string[] _fishStrengthTitleList = new[] {"Knock-Down", "Almost", "Cheer up!", "Halfway"};

	private string[] _fishStrengthPercentList = new[] {"", "30% Down", "40% Down", "50% Down"};

	/// <summary>
	/// PlayAnimation writes this value and the slide-completion callbacks read it, so it belongs to
	/// whichever comment played most recently.
	/// </summary>
	private BF_Enum.eIngameCommentType _commentType;

	// in Inner Parameter
	public System.Action onBigFishSlideOutCompleted;

	#endregion
 
	#region Viewcontroller

	/// <summary>
	/// The callbacks are registered once per DOTweenAnimation component on the slide object,
	/// matched by id, so any other ids are ignored.
	/// </summary>
	private void Start()
	{
		var slideAnimations = _slideTween.GetComponents<DOTweenAnimation>();
		foreach (var animation in slideAnimations)
		{
			if (animation.id == "SlideIn")
			{
				animation.AddOnComplete(() =>
				{
					// SlideOut starts as soon as SlideIn ends, so the banner never waits for input
					// before leaving.
					_slideTween.DORestartById("SlideOut");
					if (_commentType == BF_Enum.eIngameCommentType.BigFish)
					{
						_bigFishTextTween.DORestart();
					}
				});
			}
			else if (animation.id == "SlideOut")
			{
				animation.AddOnComplete(() =>
				{
					if (_commentType == BF_Enum.eIngameCommentType.BigFish)
					{
						// The hook is invoked before Hide, which lets a listener check visibility
						// or state while the banner still counts as shown.
						onBigFishSlideOutCompleted.CallSafe();
					}
					Hide();
				});
			}
		}
	}
	#endregion

	#region Comment

	public void SetFishStrength(int checkPointStep)
	{
		// A negative step leaves the previous texts in place.
		if (checkPointStep < 0)
			return;

		_fishStrengthTitleText.text = _fishStrengthTitleList[checkPointStep];
		_fishStrengthPercentText.text = _fishStrengthPercentList[checkPointStep];
	}

	public void SetBigFish(string percent)
	{
		_bigFishPercentText.text = percent;
	}

	#endregion

	#region Anim

	public void PlayAnimation(BF_Enum.eIngameCommentType commentType)
	{
		Debug.LogFormat("[CommentView] PlayAnimation : {0}", commentType);
		// Every panel is switched off first so that only the chosen one is visible. The two
		// yanking reel guides are set only in the yanking cases and stay hidden along with their
		// parent otherwise.
		_bigFishObject.SetActive(false);
		_fishStrengthObject.SetActive(false);
		_fishEscapeObject.SetActive(false);
		_yankingEventObject.SetActive(false);
		_bigChanceEventObject.SetActive(false);

		_commentType = commentType;
		switch (commentType)
		{
			case BF_Enum.eIngameCommentType.BigFish:
				_bigFishObject.SetActive(true);
				break;
			case BF_Enum.eIngameCommentType.FishStength:
				_fishStrengthObject.SetActive(true);
				break;
			case BF_Enum.eIngameCommentType.FishEscape:
				_fishEscapeObject.SetActive(true);
				break;
			case BF_Enum.eIngameCommentType.YankingLeft:
				_yankingEventObject.SetActive(true);
				_yankingEventReelGuideLeftObject.SetActive(true);
				_yankingEventReelGuideRightObject.SetActive(false);
				break;
			case BF_Enum.eIngameCommentType.YankingRight:
				_yankingEventObject.SetActive(true);
				_yankingEventReelGuideLeftObject.SetActive(false);
				_yankingEventReelGuideRightObject.SetActive(true);
				break;
			case BF_Enum.eIngameCommentType.BigChance:
				_bigChanceEventObject.SetActive(true);
				break;
			default:
				// An unknown type throws before SlideIn and Show run, so every panel stays off.
				throw new System.ArgumentOutOfRangeException(nameof(commentType), commentType, null);
		}

		_slideTween.DORestartById("SlideIn");
		Show();
	}

	public void StopAnimation()
	{
		Hide();
	}
	#endregion
}
