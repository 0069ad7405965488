// Headless engine stand-in (not Unity): UI components that keep their state (text, sprite, fill, value, toggle…)
// so the host can print the screen and click it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public partial class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1;
        public RectTransform rectTransform() => (RectTransform)transform;
        /// <summary>
        /// This stub does nothing here, unlike Unity, which brings canvas layout and geometry up to
        /// date.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public partial class CanvasGroup : Behaviour, IDescribe
    {
        [SerializeField] internal float m_Alpha = 1;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
        public string Describe() => $"alpha={m_Alpha:0.##}";
    }

    public static partial class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and the result is always true, unlike Unity, which can return
            // false when the ray misses the rectangle's plane.
            localPoint = rect.InverseTransformPoint(new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0));
            return true;
        }
        /// <summary>
        /// This stub always gives false, unlike Unity, which tests whether the point falls inside
        /// the rectangle.
        /// </summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null) => false;
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : (Vector2)worldPoint;
    }
}

namespace UnityEngine.UI
{
    public abstract partial class Graphic : UIBehaviour
    {
        [SerializeField] internal Color m_Color = Color.white;
        [SerializeField] internal Material m_Material;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get => m_Material; set => m_Material = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        /// <summary>
        /// The alpha changes at once, and the duration is ignored, in this stub; Unity fades the
        /// renderer's alpha over time and leaves color unchanged.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = m_Color; c.a = alpha; m_Color = c; }
        /// <summary>
        /// The color is replaced at once, and duration and useAlpha are ignored, unlike Unity's
        /// timed fade on the renderer.
        /// </summary>
        public void CrossFadeColor(Color color, float duration, bool ignoreTimeScale, bool useAlpha) => m_Color = color;
        public virtual void SetNativeSize() { }
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
    }

    public abstract partial class MaskableGraphic : Graphic { public bool maskable { get; set; } = true; }

    public partial class Text : MaskableGraphic, IDescribe
    {
        [SerializeField] internal string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public float lineSpacing { get; set; } = 1;
        /// <summary>
        /// The widths are rough estimates from the character count in this stub, whereas Unity
        /// measures the text with its font.
        /// </summary>
        public float preferredWidth => m_Text.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize * 1.2f;
        public string Describe() => "\"" + m_Text.Replace("\n", "\\n") + "\"";
    }

    public partial class Image : MaskableGraphic, IDescribe
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        [SerializeField] internal Sprite m_Sprite;
        [SerializeField] internal float m_FillAmount = 1;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        /// <summary>
        /// This stub stores the override sprite in the same field as sprite, unlike Unity, which
        /// keeps it separate and leaves sprite unchanged.
        /// </summary>
        public Sprite overrideSprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; }
        public bool fillClockwise { get; set; } = true;
        public int fillOrigin { get; set; }
        public bool preserveAspect { get; set; }
        public string Describe() => (m_Sprite ? "sprite=" + m_Sprite.name + " " : "") + (m_FillAmount < 1 ? $"fill={m_FillAmount:0.##}" : "").TrimEnd();
    }

    public partial class RawImage : MaskableGraphic, IDescribe
    {
        [SerializeField] internal Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);
        public Texture mainTexture => m_Texture;
        public string Describe() => m_Texture ? "texture=" + m_Texture.name : null;
    }

    public partial class Selectable : UIBehaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }
        [SerializeField] internal bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public Transition transition { get; set; }
        public Graphic targetGraphic { get; set; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        /// <summary>
        /// Every parent CanvasGroup is checked in this stub, whereas Unity stops at a group whose
        /// ignoreParentGroups is set.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable && (GetComponentsInParent<CanvasGroup>().All(g => g.interactable));
        public virtual void Select() => EventSystem.current?.SetSelectedGameObject(gameObject);
    }

    public partial class Button : Selectable, IPointerClickHandler, IDescribe
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
        public string Describe() => m_Interactable ? null : "disabled";
    }

    public partial class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff { get; set; }
        internal readonly List<Toggle> m_Toggles = new List<Toggle>();
        public IEnumerable<Toggle> ActiveToggles() => m_Toggles.Where(t => t.isOn);
        public bool AnyTogglesOn() => m_Toggles.Any(t => t.isOn);
        public void SetAllTogglesOff() { foreach (var t in m_Toggles) t.isOn = false; }
    }

    public partial class Toggle : Selectable, IPointerClickHandler, IDescribe
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] internal bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public Graphic graphic;
        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group?.m_Toggles.Remove(this); m_Group = value; if (value != null && !value.m_Toggles.Contains(this)) value.m_Toggles.Add(this); }
        }
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null) foreach (var t in m_Group.m_Toggles.ToArray()) if (t != this) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
        public void SetIsOnWithoutNotify(bool value) => m_IsOn = value;
        void Awake() { if (m_Group != null) group = m_Group; }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable()) return;
            if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff) return;
            isOn = !isOn;
        }
        public string Describe() => m_IsOn ? "on" : "off";
    }

    public partial class Slider : Selectable, IDescribe
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] internal float m_Value, m_MinValue, m_MaxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue { get => m_MinValue; set => m_MinValue = value; }
        public float maxValue { get => m_MaxValue; set => m_MaxValue = value; }
        public bool wholeNumbers { get; set; }
        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue { get => Mathf.InverseLerp(m_MinValue, m_MaxValue, m_Value); set => this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); }
        /// <summary>
        /// The value is clamped but not rounded when wholeNumbers is set, unlike Unity, which
        /// rounds here as well.
        /// </summary>
        public void SetValueWithoutNotify(float v) => m_Value = Mathf.Clamp(v, m_MinValue, m_MaxValue);
        public string Describe() => $"value={m_Value:0.###}";
    }

    public partial class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        public ScrollEvent onValueChanged = new ScrollEvent();
        /// <summary>
        /// The value is neither clamped to 0–1 nor does it raise onValueChanged in this stub,
        /// unlike Unity's Scrollbar.
        /// </summary>
        public float value { get; set; }
        public float size { get; set; } = 1;
    }

    public partial class ScrollRect : UIBehaviour
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true, vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        /// <summary>
        /// Setting the position neither moves content nor raises onValueChanged in this stub,
        /// unlike Unity's ScrollRect.
        /// </summary>
        public Vector2 normalizedPosition { get; set; }
        public float horizontalNormalizedPosition { get => normalizedPosition.x; set => normalizedPosition = new Vector2(value, normalizedPosition.y); }
        public float verticalNormalizedPosition { get => normalizedPosition.y; set => normalizedPosition = new Vector2(normalizedPosition.x, value); }
        public Vector2 velocity { get; set; }
        public void StopMovement() => velocity = Vector2.zero;
    }

    public partial class InputField : Selectable, IDescribe
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] internal string m_Text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public int characterLimit { get; set; }
        public Text textComponent { get; set; }
        public string text
        {
            get => m_Text;
            // characterLimit is not applied and textComponent is not updated here, unlike Unity,
            // which cuts the text to the limit.
            set { var v = value ?? ""; if (v == m_Text) return; m_Text = v; onValueChanged.Invoke(v); }
        }
        public string Describe() => "\"" + m_Text + "\"";
    }

    public partial class Mask : UIBehaviour { public bool showMaskGraphic { get; set; } = true; }
    public partial class RectMask2D : UIBehaviour { }
    public partial class Shadow : UIBehaviour { public Color effectColor { get; set; } public Vector2 effectDistance { get; set; } }
    public partial class Outline : Shadow { }
    public partial class CanvasScaler : UIBehaviour { }
    public partial class GraphicRaycaster : UIBehaviour { }
    public partial class LayoutElement : UIBehaviour { public float preferredWidth { get; set; } public float preferredHeight { get; set; } public bool ignoreLayout { get; set; } }
    public partial class ContentSizeFitter : UIBehaviour { }
    public abstract partial class LayoutGroup : UIBehaviour { public RectOffset padding { get; set; } = new RectOffset(); public TextAnchor childAlignment { get; set; } }
    public partial class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing { get; set; } }
    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public partial class GridLayoutGroup : LayoutGroup { public Vector2 cellSize { get; set; } public Vector2 spacing { get; set; } }

    public static partial class LayoutRebuilder
    {
        /// <summary>
        /// Both methods do nothing in this stub, since no layout is computed, unlike Unity, which
        /// rebuilds the layout.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
        public static void MarkLayoutForRebuild(RectTransform rect) { }
    }
}

namespace UnityEngine
{
    [Serializable]
    public partial class RectOffset { public int left, right, top, bottom; }
}
