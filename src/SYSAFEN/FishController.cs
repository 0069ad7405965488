/*
 * Controls one fish that normally swims under a SchoolChild component. Biting a lure switches
 * SchoolChild off so this code can move the fish onto the lure, either at once or over a short
 * coroutine, and releasing the lure turns it back on. Animation events from a child observer chain
 * the jump and struggle clips back to swim or idle, and they raise the jump callbacks. SetLanding
 * scales and poses the fish by its length for the landed view.
 */
using System;
using System.Collections;
using BaseFrame;
using UnityEngine;

namespace SYSAFEN
{
	[RequireComponent(typeof(SchoolChild))]
	public class FishController : MonoBehaviour
	{
		[SerializeField] private GameObject _fishMouth;
		private Transform _lure;

		[SerializeField] private GameObject _fishMouthPivot;

		private SchoolChild _schoolChild;

		private GameObject _moveParticle;

		private AnimationEventObserver _animEventObserver;
		private Animator _animator;

		public Action onEndJump;
		public Action onSplashJump;

		private void Awake()
		{
			_schoolChild = GetComponent<SchoolChild>();

			_animator = GetComponentInChildren<Animator>();
			_animEventObserver = GetComponentInChildren<AnimationEventObserver>();
			RegisterAnimationEvent();
		}

		/// <summary>
		/// Event names must match those fired by the child AnimationEventObserver; Awake registers
		/// them once, so the observer must be present on a child when Awake runs.
		/// </summary>
		private void RegisterAnimationEvent()
		{
			_animEventObserver.Register("Jump", () =>
			{
				PlayAnimation(FishAnim.Swim);
				onEndJump.CallSafe();
			});

			_animEventObserver.Register("JumpSplash", () =>
			{
				BF_Sound.Instance.PlayEffect("FX_Water_Splash");
				onSplashJump.CallSafe();
			});

			_animEventObserver.Register("Struggle", ()=>
			{
				PlayAnimation(FishAnim.Idle);
			});
		}

		public void ReleaseLure()
		{
			_schoolChild.enabled = true;
		}

		public void BiteToLure(Transform lure)
		{
			_lure = lure;
			_schoolChild.enabled = false;
		}

		public Coroutine WaitForAttachToLure()
		{
			return StartCoroutine(CoAttachToLure());
		}

		/// <summary>
		/// Moves from the start position to the lure over 0.2 s, reading the lure position each
		/// frame so a moving lure is followed. Clamping delta makes the last step land exactly at t
		/// = 1. This needs BiteToLure to have set _lure first.
		/// </summary>
		public IEnumerator CoAttachToLure()
		{
			var beginPosition = transform.position;

			var delta = 0f;
			while (delta < 0.2f)
			{
				delta = Mathf.Min(delta + Time.deltaTime, 0.2f);
				transform.position = Vector3.Slerp(beginPosition, _lure.position, delta / 0.2f);
				yield return null;
			}

			transform.localRotation = Quaternion.identity;
			transform.Rotate(Vector3.down, 180f);

			Debug.LogFormat("[FishController] Attached To Lure, {0}", transform.position);
		}

		public void AttachToLure()
		{
			transform.position = _lure.position;

			transform.localRotation = Quaternion.identity;
			transform.Rotate(Vector3.down, 180f);

			Debug.LogFormat("[FishController] Attached To Lure, {0}", transform.position);
		}

		public void PlayAnimation(FishAnim aniType)
		{
			_animator.SetTrigger(aniType.ToString());
		}

		public void PlayJump()
		{
			BF_Sound.Instance.PlayEffect("FX_Water_Jump");

			PlayAnimation(FishAnim.Jump);
			var dummy = BF_PoolManager.Instance.SpawnEffect("WaterSpray_Jump");
			dummy.position = transform.position;
			dummy.gameObject.SetActive(true);
			BF_PoolManager.Instance.Despawn(BF_PoolManager.ePoolMgrCategory.Effect, dummy, 1f);
		}

		public Transform GetMouth()
		{
			return _fishMouth.transform;
		}

		private Vector3 GetMouthPivot()
		{
			return _fishMouthPivot.transform.localPosition;
		}

		/// <summary>
		/// Picks a scale from the fish length, e.g. 75 gives 0.7. The fish is then offset by its
		/// mouth pivot scaled by the same ratio, e.g. pivot z 0.3 at ratio 0.7 places it 0.21 up,
		/// and turned 90 degrees about its right axis.
		/// </summary>
		public void SetLanding(float fishLength)
		{
			float ratio;
			if (InGame_TutorialFsm.IsPlaying())
			{
				ratio = 0.8f;
			}
			else if (fishLength <= 60)
			{
				ratio = 0.5f;
			}
			else if (60 < fishLength && fishLength <= 90)
			{
				ratio = 0.7f;
			}
			else
			{
				ratio = 0.9f;
			}

			_animator.transform.localPosition = Vector3.zero;
			transform.localScale = Vector3.one * ratio;
			transform.localPosition = new Vector3(0, GetMouthPivot().z * ratio, 0.04f * ratio);
			transform.localRotation = Quaternion.identity;
			transform.Rotate(Vector3.right, 90f);
		}
	}
}
