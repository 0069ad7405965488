/*
 * Shows one of two arrow event visuals, left or right, and records which one was shown. Both sides
 * start hidden at unit scale. Each PlayAnimation call resets both sides, then enables, rescales
 * and restarts the tween of the chosen side only, and shows the view.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace SYSAFEN
{
	public class ArrowEventViewController : BaseFrame.ViewController
	{
		[SerializeField] private GameObject _leftEventObject;
		[SerializeField] private DOTweenAnimation _leftEventTween;
		[SerializeField] private GameObject _rightEventObject;
		[SerializeField] private DOTweenAnimation _rightEventTween;

		public ArrowEventType EventType { get; private set; }

		protected override void Awake()
		{
			base.Awake();

			_leftEventObject.SetActive(false);
			_leftEventTween.transform.localScale = Vector3.one;
			_rightEventObject.SetActive(false);
			_rightEventTween.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// An unrecognised type throws after both sides are hidden and EventType is set, so the
		/// view is not shown.
		/// </summary>
		public void PlayAnimation(ArrowEventType commentType)
		{
			_leftEventObject.SetActive(false);
			_leftEventTween.transform.localScale = Vector3.one;
			_rightEventObject.SetActive(false);
			_rightEventTween.transform.localScale = Vector3.one;

			EventType = commentType;
			
			switch (commentType)
			{
				case ArrowEventType.Left:
					_leftEventTween.transform.localScale = Vector3.one;
					_leftEventObject.SetActive(true);
					_leftEventTween.DORestart(false);
					break;
				case ArrowEventType.Right:
					_rightEventTween.transform.localScale = Vector3.one;
					_rightEventObject.SetActive(true);
					_rightEventTween.DORestart(false);
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(commentType), commentType, null);
			}

			Show();
		}
	}
}
