/*
 * Shows up to three fish marks for the current fish: Show hides every mark, rewinds its tween and
 * then lets SetFishMark turn on the marks whose FishViewModel flags are set, loading each texture
 * from Resources by an index in the thumbnail path.
 */
using BaseFrame;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace SYSAFEN
{
    public class FishMarkViewController : ViewController
    {
        [SerializeField] private FishMarkGroup _mark1 = null;
        [SerializeField] private FishMarkGroup _mark2 = null;
        [SerializeField] private FishMarkGroup _mark3 = null;

        private FishViewModel _fishViewModel;

        public override void Show()
        {
            base.Show();
            _fishViewModel = BF_App.Ioc.GetInstance<FishViewModel>();
            // Hiding and rewinding first keeps a mark from a previous fish from staying on when
            // the new fish lacks that flag.
            _mark1.Target.SetActive(false);
            _mark2.Target.SetActive(false);
            _mark3.Target.SetActive(false);

            _mark1.TweenAnimation.DORewind();
            _mark2.TweenAnimation.DORewind();
            _mark3.TweenAnimation.DORewind();

            SetFishMark();
        }

        /// <summary>
        /// Marks share slots: the first slot serves two flags and the second three, and each check
        /// overwrites the texture, so when several flags of one slot are true the last one checked
        /// is shown; with IsLuckyFish and IsBossFish both true the second slot ends with the
        /// IsBossFish texture.
        /// </summary>
        private void SetFishMark()
        {
            if (_fishViewModel.IsBigBass)
            {
                _mark1.Target.SetActive(true);
                _mark1.TweenAnimation.DORestart();
                // Resources.Load returns null for a missing path, and the as cast then leaves the
                // texture null.
                _mark1.MarkImage.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", 2)) as Texture;
            }

            if (_fishViewModel.IsBigFish)
            {
                _mark1.Target.SetActive(true);
                _mark1.TweenAnimation.DORestart();
                _mark1.MarkImage.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", 3)) as Texture;
            }
            
            if (_fishViewModel.IsLuckyFish)
            {
                _mark2.Target.SetActive(true);
                _mark2.TweenAnimation.DORestart();
                _mark2.MarkImage.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", 5)) as Texture;
            }

            if (_fishViewModel.IsSpecialFish)
            {
                _mark2.Target.SetActive(true);
                _mark2.TweenAnimation.DORestart();
                _mark2.MarkImage.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", 6)) as Texture;
            }
            if (_fishViewModel.IsBossFish)
            {
                _mark2.Target.SetActive(true);
                _mark2.TweenAnimation.DORestart();
                _mark2.MarkImage.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", 7)) as Texture;
            }

            if (_fishViewModel.IsQuestFish)
            {
                _mark3.Target.SetActive(true);
                _mark3.TweenAnimation.DORestart();
                _mark3.MarkImage.texture = Resources.Load(string.Format("Texture/UI/Item/Thumbnail/FishMark/SYSAFEN_FishMark_index{0}", 8)) as Texture;
            }
        }

        /// <summary>
        /// Inspector-serialized bundle per slot: the object toggled on and off, the RawImage that
        /// takes the texture and the tween restarted when the mark appears.
        /// </summary>
        [System.Serializable]
        private class FishMarkGroup
        {
            public GameObject      Target = null;
            public RawImage        MarkImage = null;
            public DOTweenAnimation TweenAnimation = null;
        }
    }
}
