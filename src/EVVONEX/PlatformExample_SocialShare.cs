/*
 * Drives a test popup that sends share requests through the BF_Platform singleton. Each button
 * handler writes its action name to the debug log and status label through SetInfo, then calls the
 * matching post method. Open and BtnBack bracket the popup's life: they register and unregister
 * BtnBack with UiNavigation and toggle the GameObject. The screenshot share shows addIcon and
 * places it with ChangeRectTrasformAnchor, using the inspector fields addIconAnchor and
 * addIconGapPosition; the completion callback hides it again.
 */
using UnityEngine;

namespace BaseFrame
{
    public class PlatformExample_SocialShare : IBaseUi
    {
        public Texture2D textureForPost;

        /// <summary>
        /// Open activates the GameObject before calling SetInfo, so this Awake has run by the time
        /// Labels is first read, even if the popup starts inactive.
        /// </summary>
        private void Awake ()
        {
            InitInternalButton();
            InitInternalLabel();
        }

        protected override void OnDestroy ()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Pairs with BtnBack: the handler registered here is the same method that later
        /// unregisters itself and hides the popup.
        /// </summary>
        public void Open ()
        {
            // 팝업 사용시
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.RegisterBackEvent(BtnBack);

            // The object is activated before addIcon is hidden, so the icon starts hidden on every
            // open, even if an earlier screenshot share never reached its callback.
            this.gameObject.SetActive (true);

            //----
            addIcon.gameObject.SetActive(false);
            SetInfo("Init");
        }

        void SetInfo (string _info)
        {
            BF_App.DebugLog(_info);

            Labels["Text_Status"].text = _info;
        }

        /// <summary>
        /// Also serves as the back-navigation handler; unregistering here stops UiNavigation from
        /// routing back presses to a hidden popup.
        /// </summary>
        public void BtnBack ()
        {
            BF_App.DebugLog("BtnBack");

            // 팝업 사용시
            BF_Singleton_MonoBehaviour<UiNavigation>.Instance.UnregisterBackEvent(BtnBack);

            this.gameObject.SetActive (false);
        }

        public void BtnPostTwitter ()
        {
            SetInfo("PostTwitter");
            BF_Singleton_MonoBehaviour<BF_Platform>.Instance.PostTwitter ("twitter post");
        }

        public void BtnPostTwitterWithScreenShot ()
        {
            SetInfo("PostTwitterWithScreenShot");
            BF_Singleton_MonoBehaviour<BF_Platform>.Instance.PostTwitterWithScreenShot ();
        }

        public void BtnPostFB ()
        {
            SetInfo("PostFB");
            BF_Singleton_MonoBehaviour<BF_Platform>.Instance.PostFB ("facebook post");
        }

        public void BtnPostFBWithScreenShot ()
        {
            SetInfo("PostFBWithScreenShot");
            BF_Singleton_MonoBehaviour<BF_Platform>.Instance.PostFBWithScreenShot ();
        }

        public void BtnPostFBWithTexture ()
        {
            SetInfo("PostFBWithTexture");
            // If textureForPost was not assigned in the inspector, null is passed straight to the
            // platform call.
            BF_Singleton_MonoBehaviour<BF_Platform>.Instance.PostFBWithTexture ("facebook post texture", textureForPost);
        }

        public void BtnPostWithScreenShot ()
        {
            SetInfo("PostWithScreenShot");

            // The icon is enabled and placed before the platform request starts; after that, only
            // the callback or a later Open hides it.
            addIcon.gameObject.SetActive(true);

            ChangeRectTrasformAnchor (addIcon.rectTransform, addIconAnchor, addIconGapPosition.x, addIconGapPosition.y);

            BF_Singleton_MonoBehaviour<BF_Platform>.Instance.PostWithScreenShot(CallBackPostWithScreenShot);
        }

        private void CallBackPostWithScreenShot ()
        {
            addIcon.gameObject.SetActive(false);
        }

        public UnityEngine.UI.RawImage addIcon;
        public BF_Enum.eAnchor addIconAnchor;
        public Vector2 addIconGapPosition;

        /// <summary>
        /// Pins a RectTransform to one of nine parent points. Both anchors are set to that point
        /// and the pivot is centred. anchoredPosition is then offset inward by half the rect size
        /// plus the gap, so the rect's outer edges sit the gap away from the parent's edges.
        /// Example: sizeDelta 100x40, TopRight, gap (10, 5) gives posX = -(50 + 10) = -60 and posY
        /// = -(20 + 5) = -25. On a centred axis the gap is ignored.
        /// </summary>
        public static void ChangeRectTrasformAnchor (RectTransform _rectTransform, BF_Enum.eAnchor _anchor, float _gapX = 0f, float _gapY = 0f)
        {
            float anchorMinX = 0f;
            float anchorMinY = 0f;
            float anchorMaxX = 0f;
            float anchorMaxY = 0f;
            float pivotX = 0f;
            float pivotY = 0f;
            float posX = 0f;
            float posY = 0f;
            // This is read before the anchors change. It equals the rect's real size only if the
            // incoming anchors already coincide, since sizeDelta is measured relative to the
            // anchor span.
            Vector2 rectSize = _rectTransform.sizeDelta;

            //----
            switch (_anchor)
            {
                case BF_Enum.eAnchor.TopLeft:
                    anchorMinX = 0f;
                    anchorMinY = 1f;
                    anchorMaxX = 0f;
                    anchorMaxY = 1f;
                    pivotX = 0.5f;
                    pivotY = 0.5f;
                    posX = rectSize.x / 2f + _gapX;
                    posY = -(rectSize.y / 2f + _gapY);
                    break;

                case BF_Enum.eAnchor.TopCenter:
                    anchorMinX = 0.5f;
                    anchorMinY = 1f;
                    anchorMaxX = 0.5f;
                    anchorMaxY = 1f;
                    pivotX = 0.5f;
                    pivotY = 0.5f;
                    posX = 0f;
                    posY = -(rectSize.y / 2f + _gapY);
                    break;

                case BF_Enum.eAnchor.TopRight:
                    anchorMinX = 1f;
                    anchorMinY = 1f;
                    anchorMaxX = 1f;
                    anchorMaxY = 1f;
                    pivotX = 0.5f;
                    pivotY = 0.5f;
                    posX = -(rectSize.x / 2f + _gapX);
                    posY = -(rectSize.y / 2f + _gapY);
                    break;


                case BF_Enum.eAnchor.Left:
                    anchorMinX = 0f;
                    anchorMinY = 0.5f;
                    anchorMaxX = 0f;
                    anchorMaxY = 0.5f;
                    pivotX = 0.5f;
                    pivotY = 0.5f;
                    posX = rectSize.x / 2f + _gapX;
                    posY = 0f;
                    break;

                case BF_Enum.eAnchor.Center:
                    anchorMinX = 0.5f;
                    anchorMinY = 0.5f;
                    anchorMaxX = 0.5f;
                    anchorMaxY = 0.5f;
                    pivotX = 0.5f;
                    pivotY = 0.5f;
                    posX = 0f;
                    posY = 0f;
                    break;

                case BF_Enum.eAnchor.Right:
                    anchorMinX = 1f;
                    anchorMinY = 0.5f;
                    anchorMaxX = 1f;
                    anchorMaxY = 0.5f;
                    pivotX = 0.5f;
                    pivotY = 0.5f;
                    posX = -(rectSize.x / 2f + _gapX);
                    posY = 0f;
                    break;

                case BF_Enum.eAnchor.BottomLeft:
                    anchorMinX = 0f;
                    anchorMinY = 0f;
                    anchorMaxX = 0f;
                    anchorMaxY = 0f;
                    pivotX = 0.5f;
                    pivotY = 0.5f;
                    posX = rectSize.x / 2f + _gapX;
                    posY = rectSize.y / 2f + _gapY;
                    break;

                case BF_Enum.eAnchor.BottomCenter:
                    anchorMinX = 0.5f;
                    anchorMinY = 0f;
                    anchorMaxX = 0.5f;
                    anchorMaxY = 0f;
                    pivotX = 0.5f;
                    pivotY = 0.5f;
                    posX = 0f;
                    posY = rectSize.y / 2f + _gapY;
                    break;

                case BF_Enum.eAnchor.BottomRight:
                    anchorMinX = 1f;
                    anchorMinY = 0f;
                    anchorMaxX = 1f;
                    anchorMaxY = 0f;
                    pivotX = 0.5f;
                    pivotY = 0.5f;
                    posX = -(rectSize.x / 2f + _gapX);
                    posY = rectSize.y / 2f + _gapY;
                    break;
            }

            //----
            _rectTransform.anchorMin = new Vector2 (anchorMinX, anchorMinY);
            // An eAnchor value with no case leaves all eight values at zero: the rect is anchored
            // at the parent's bottom-left, with pivot (0, 0) at offset zero.
            _rectTransform.anchorMax = new Vector2 (anchorMaxX, anchorMaxY);
            _rectTransform.pivot = new Vector2 (pivotX, pivotY);
            _rectTransform.anchoredPosition = new Vector3(posX, posY, 0);
        }
    }
}
