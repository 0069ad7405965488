using UnityEngine;

namespace BaseFrame
{
    /// <summary>
    /// UI helpers on transforms.
    /// </summary>
    public static class BF_UiExtension
    {
        /// <summary>The transform as RectTransform (null for a plain Transform).</summary>
        public static RectTransform rectTransform(this Transform transform)
        {
            return transform as RectTransform;
        }

        /// <summary>
        /// Size of the root canvas the element is drawn on: the screen size over the canvas scale
        /// for a screen-space canvas, else the canvas rect (the screen when there is no canvas).
        /// </summary>
        public static Vector2 GetCanvasSize(this RectTransform rectTransform)
        {
            Canvas canvas = null;
            foreach (var found in rectTransform.GetComponentsInParent<Canvas>(true))
                canvas = found; // the last one is the root canvas
            if (canvas == null)
                return new Vector2(Screen.width, Screen.height);
            if (canvas.renderMode == RenderMode.WorldSpace)
                return ((RectTransform)canvas.transform).rect.size;
            float scale = canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
            return new Vector2(Screen.width / scale, Screen.height / scale);
        }
    }
}
