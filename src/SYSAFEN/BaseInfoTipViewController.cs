/*
 * Plays the tip banner as a chain of tweens. Show resets the title, frame and text, then opening
 * runs the title, then the frame, then the text, and each step is started by the completion method
 * of the step before. The text step picks a random localized tip and moves it to its start point.
 * When it finishes, it picks the next tip for as long as the object stays active in the hierarchy.
 * Closing runs the chain the other way, frame first and then title.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BaseFrame;
using UniRx;
using DG.Tweening;
using SYSAFEN;

namespace SYSAFEN
{
    public class BaseInfoTipViewController : ViewController
    {
        [SerializeField] Text _gameTipLabel;
        [SerializeField] DOTweenAnimation _textAni;
        [SerializeField] DOTweenAnimation _titleAni;
        [SerializeField] DOTweenAnimation _frameAni;

        private int tipMaxCount = 0;

        private bool isTipOpen;

        private Coroutine TipInfoTextAniCheckTimeRoutine = null;

        private bool isTipTextWait = false;

        public override void Show()
        {
            base.Show();

            // A zero title scale and a zero frame width (height kept at 50) give the collapsed
            // look from which the open sequence starts.
            _titleAni.transform.localScale = Vector3.zero;
            RectTransform rect = _frameAni.transform as RectTransform;
            rect.sizeDelta = new Vector2(0.0f, 50.0f);

            _titleAni.DORewind();
            _frameAni.DORewind();
            _textAni.DORewind();

            TipInfoPlay(true);
        }

        private void TipInfoPlay(bool _play)
        {
            // The completion methods read this flag to decide whether to keep opening or to finish
            // closing.
            isTipOpen = _play;

            // Opening starts with the title, closing with the frame.
            if (isTipOpen == true)
            {
                TipTitleAni();
            }
            else
            {
                TipInfoAni();
            }
        }

        private void TipTitleAni()
        {
            _titleAni.DORestartById(isTipOpen ? "Open" : "Close");
        }

        private void TipInfoAni()
        {
            _frameAni.DORestartById(isTipOpen ? "Open" : "Close");
        }

        public void TipTitleAniComplete()
        {
            if (isTipOpen == true)
            {
                TipInfoAni();
            }
        }

        /// <summary>
        /// When opening, a finished frame starts the text. When closing, it closes the title, stops
        /// the stored coroutine if there is one and clears the text wait flag.
        /// </summary>
        public void TipInfoFrameAniComplete()
        {
            if (isTipOpen == true)
            {
                TipInfoTextAni();
            }
            else
            {
                TipTitleAni();

                if (TipInfoTextAniCheckTimeRoutine != null)
                {
                    StopCoroutine(TipInfoTextAniCheckTimeRoutine);
                }

                isTipTextWait = false;
            }
        }

        private void TipInfoTextAni()
        {
            // Tip keys run from Tip_BaseInfo_1 to Tip_BaseInfo_41, both ends included; a roll of 7
            // shows Tip_BaseInfo_7. The same tip can come up twice in a row.
            int num = 41;

            int rand = BF_Util.RandomRangeInclusive(1, num);

            _gameTipLabel.text = BF_Singleton<BF_Localization>.Instance.GetTextTip(string.Format("Tip_BaseInfo_{0}", rand));

            // The label is put back at x 580 before each restart, so every tip starts from the
            // same point.
            _gameTipLabel.transform.localPosition = new Vector3(580.0f, 0.0f, 0.0f);

            tipMaxCount++;

            _textAni.DORestart(false);
        }

        public void TipInfoTextAniComplete()
        {
            // Ends the tip loop once the object is inactive in the hierarchy.
            if (gameObject.activeInHierarchy == false)
                return;

            TipInfoTextAni();
        }

        IEnumerator TipInfoTextRestart()
        {
            yield return new WaitForSeconds(10.0f);

            TipInfoPlay(true);

        }
    }
}
