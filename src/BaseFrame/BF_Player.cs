/*
 * Drives the player character's look and animator. Sponsor parts, uniform, rod, reel and lure are
 * restyled by swapping main textures loaded from Resources by numeric item index. Animator
 * triggers, cross-fades and parameters are set by name from enum members. Awake fills the
 * sponsor-part dictionary that Init, ChangeSponsor and SetSkinFromUseItems read, so those must run
 * after Awake. SetSkinFromUseItems reads each equipped index from the inventory view model and
 * applies it in turn, and ChangeRod textures the renderer found by the last SetRod call, so SetRod
 * must come first.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BaseFrame
{
	public class BF_Player : BF_Singleton_MonoBehaviour<BF_Player>
	{
		public GameObject lipObject = null;

        public GameObject rodRoot = null;
        public GameObject lipRoot = null;

		public Animator playerAnimator;

        [Header("Sponsor Parts")]
        [SerializeField]
		private GameObject _capPart;

		[SerializeField]
		private GameObject _sunglassessPart;

		[SerializeField]
		private GameObject _shirtFrontPart;

		[SerializeField]
		private GameObject _shirtBackPart;

		[SerializeField]
		private GameObject _shirtArmPart;

		[SerializeField]
		private GameObject _pantsFrontPart;

		[SerializeField]
		private GameObject _pantsBackPart;

		[SerializeField]
		private SkinnedMeshRenderer _uniformMesRenderer;

		[Header("Rod Show/Hide Parts")]
		[SerializeField]
		private GameObject[] _rodParts;

		private Renderer _rodRenderer;
		private Transform _spawnedLure;
		private List<AnimationClip> animationClips;
		private SYSAFEN.PlayerAnim curAniType;

		[Header("Reel Parts")]
		[SerializeField]
		private Renderer[] _reelRenderers = new Renderer[3];
		/// <summary>
		/// Maps seven sponsor slots to their part objects; ChangeSponsor ignores any sponsor type
		/// that has no entry here.
		/// </summary>
		private readonly Dictionary<BF_Enum.eSponsorType, GameObject> _partsDic = new Dictionary<BF_Enum.eSponsorType, GameObject>();

		protected override void Awake()
		{
			base.Awake();
			_partsDic.Add(BF_Enum.eSponsorType.Cap, _capPart);
			_partsDic.Add(BF_Enum.eSponsorType.Sunglasses, _sunglassessPart);
			_partsDic.Add(BF_Enum.eSponsorType.TShirtFront, _shirtFrontPart);
			_partsDic.Add(BF_Enum.eSponsorType.TShirtBack, _shirtBackPart);
			_partsDic.Add(BF_Enum.eSponsorType.Arm, _shirtArmPart);
			_partsDic.Add(BF_Enum.eSponsorType.PantsFront, _pantsFrontPart);
			_partsDic.Add(BF_Enum.eSponsorType.PantsBack, _pantsBackPart);
		}

		/// <summary>
		/// Hides every sponsor part registered in Awake, so it needs Awake to have filled the
		/// dictionary.
		/// </summary>
		public void Init()
		{
			foreach (var part in _partsDic.Values)
			{
				part.SetActive(false);
			}
		}

	    public Transform GetLure()
	    {
		    return _spawnedLure;
	    }

        public void ShowLip(bool isVisible)
        {
            lipObject.SetActive(isVisible);
        }

        public void ShowRod(bool isVisible)
        {
            foreach (var part in _rodParts)
            {
                part.SetActive(isVisible);
            }
        }

        public void PlayAnimationTrigger(SYSAFEN.PlayerAnimTrigger trigger)
        {
            playerAnimator.SetTrigger(trigger.ToString());
        }

        /// <summary>
        /// Cross-fades into the animator state whose name equals the enum member's name, so
        /// renaming either the member or the state breaks the match.
        /// </summary>
        public void PlayAnimation(SYSAFEN.PlayerAnim anim)
        {
            playerAnimator.CrossFade(anim.ToString(), 0.15f);
        }

		/// <summary>
		/// The names FightingX and FightingY must exist as float parameters on the animator
		/// controller.
		/// </summary>
		public void SetFightingAniParameter(float x, float y)
		{
			playerAnimator.SetFloat("FightingX", x);
			playerAnimator.SetFloat("FightingY", y);
		}

        public void SetFishUpIndex(int index)
        {
            playerAnimator.SetInteger("FishUpIndex", index);
        }

		/// <summary>
		/// Parents the rod under rodRoot with zero local offset and rotation, and caches the first
		/// child renderer for ChangeRod to retexture later.
		/// </summary>
		public void SetRod(GameObject rodObject)
		{
			rodObject.transform.SetParent(rodRoot.transform);
			rodObject.transform.localPosition = Vector3.zero;
			rodObject.transform.localRotation = Quaternion.identity;
            _rodRenderer = rodObject.GetComponentInChildren<Renderer>();
		}

		public void SetSkinFromUseItems()
		{
			var inventoryVM = BF_App.Ioc.GetInstance<SYSAFEN.InventoryViewModel>();

            // Walks each sponsor type from Cap up to but not including Max; types with no part in
            // the dictionary stop at ChangeSponsor's early return.
            for (var type = BF_Enum.eSponsorType.Cap; type < BF_Enum.eSponsorType.Max; type++)
            {
				var useSponsorItemIndex = inventoryVM.GetUseSponsorItemIndex(type);
                ChangeSponsor(type, useSponsorItemIndex);
            }

			var useUniformItemIndex = inventoryVM.GetUseSponsorItemIndex(BF_Enum.eSponsorType.Uniform);
			ChangeUniform(useUniformItemIndex);

			var useRodItemIndex = inventoryVM.GetUseRod();
			ChangeRod(useRodItemIndex);

			var useReelItemIndex = inventoryVM.GetUseReel();
			ChangeReel(useReelItemIndex);

			var useLureItemIndex = inventoryVM.GetUseLure();
			SetLure(useLureItemIndex);
        }

	    public void ChangeSponsor(BF_Enum.eSponsorType sponsorType, int sponsorIndex)
        {
            if (!_partsDic.ContainsKey(sponsorType))
	            return;

            var sponsorParts = _partsDic[sponsorType];
            // An index of zero or below means no sponsor for this slot, so the part is hidden
            // instead of textured.
            if (sponsorIndex <= 0)
            {
                sponsorParts.SetActive(false);
                return;
            }

			// The path is built from the index, e.g. index 12 loads
			// Texture/Player/SYSAFEN_Sponsor_12.
			var textureName = string.Format("Texture/Player/SYSAFEN_Sponsor_{0}", sponsorIndex);
			var texture = Resources.Load<Texture>(textureName);

			sponsorParts.SetActive(true);
            ChangeTexture(sponsorParts.GetComponent<Renderer>(), texture);
        }

        public void ChangeUniform(int index)
        {
            // A negative index leaves the uniform unchanged, while index 0 is still loaded as a
            // texture.
            if (index < 0) return;

			var textureName = string.Format("Texture/Player/SYSAFEN_Uniform_Body_{0}", index);
			var texture = Resources.Load<Texture>(textureName);

            ChangeTexture(_uniformMesRenderer, texture);
        }

        public void ChangeRod(int index)
        {
            if (index < 0) return;

            // The rod uses the same RodReel texture set as the reel, taking the index unchanged,
            // e.g. index 4 loads SYSAFEN_RodReel_4.
            var renderers = new List<Renderer>();
	        renderers.Add(_rodRenderer);
            var textureName = string.Format("Texture/Object/RodReel/SYSAFEN_RodReel_{0}", index);
            var texture = Resources.Load<Texture>(textureName);

            foreach (var renderer in renderers)
            {
                ChangeTexture(renderer, texture);
            }
        }

        public void ChangeReel(int index)
        {
            if (index < 0) return;

            var renderers = new List<Renderer>();
            renderers.AddRange(_reelRenderers);
            // Reel ids are 100 above the shared RodReel texture ids, so reel 103 uses
            // SYSAFEN_RodReel_3.
            var textureName = string.Format("Texture/Object/RodReel/SYSAFEN_RodReel_{0}", index - 100);
            var texture = Resources.Load<Texture>(textureName);
        
            foreach (var renderer in renderers)
            {
                ChangeTexture(renderer, texture);
            }
        }
	
		/// <summary>
		/// Returns the previously spawned lure to the pool before spawning the lure for this index.
		/// It then resets the new lure's scale and hands it to the line renderer, so the line
		/// attaches to the new lure.
		/// </summary>
		public void SetLure(int index)
		{
            // GarbageCollection 방지 Lure Despawn 처리 
            if(_spawnedLure != null)
            {
                BF_PoolManager.Instance.DespawnLure(_spawnedLure);
                _spawnedLure = null;
            }

            _spawnedLure = BF_PoolManager.Instance.SpawnLure(index);
            _spawnedLure.localScale = Vector3.one;

			InGame_LineRender.Instance.SetLure(_spawnedLure.gameObject);
        }

		/// <summary>
		/// Reading renderer.material gives this renderer its own material instance, so other
		/// renderers that shared the material keep their texture; the assignment is skipped when
		/// that texture is already set.
		/// </summary>
		private static void ChangeTexture(Renderer renderer, Texture texture)
		{
			var oldTexture = renderer.material.mainTexture;
			if (oldTexture != null && oldTexture == texture) return;

			renderer.material.mainTexture = texture;
        }
	}
}
