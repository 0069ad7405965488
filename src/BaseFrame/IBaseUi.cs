using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BaseFrame
{
    /// <summary>
    /// Base of the BaseFrame *_Ui screens and of the older popups. InitInternal* gather the
    /// child Text, Image, Button, RawImage and RectTransform components (inactive ones too) into
    /// dictionaries keyed by object name; the first object of a name wins.
    /// </summary>
    public class IBaseUi : MonoBehaviour
    {
        private readonly Dictionary<string, Text> m_labels = new Dictionary<string, Text>();
        private readonly Dictionary<string, Image> m_sprites = new Dictionary<string, Image>();
        private readonly Dictionary<string, Button> m_buttons = new Dictionary<string, Button>();
        private readonly Dictionary<string, RawImage> m_textures = new Dictionary<string, RawImage>();
        private readonly Dictionary<string, RectTransform> m_rectTransforms = new Dictionary<string, RectTransform>();

        public Dictionary<string, Text> Labels { get { return m_labels; } }
        public Dictionary<string, Image> Sprites { get { return m_sprites; } }
        public Dictionary<string, Button> Buttons { get { return m_buttons; } }
        public Dictionary<string, RawImage> Textures { get { return m_textures; } }
        public Dictionary<string, RectTransform> RectTransforms { get { return m_rectTransforms; } }

        /// <summary>The uri and parameters of the last OpenUri.</summary>
        public string CurrentUri { get; private set; }
        public List<object> CurrentParameters { get; private set; }

        public void InitInternalLabel() { Gather(m_labels); }
        public void InitInternalSprite() { Gather(m_sprites); }
        public void InitInternalButton() { Gather(m_buttons); }
        public void InitInternalTexture() { Gather(m_textures); }
        public void InitInternalRectTransforms() { Gather(m_rectTransforms); }

        private void Gather<T>(Dictionary<string, T> table) where T : Component
        {
            table.Clear();
            foreach (var component in GetComponentsInChildren<T>(true))
            {
                string key = component.gameObject.name;
                if (!table.ContainsKey(key))
                    table.Add(key, component);
            }
        }

        /// <summary>
        /// Instantiates prefab under parent with local position and rotation reset and scale one,
        /// on the parent's layer.
        /// </summary>
        public static GameObject CreateChild(GameObject parent, GameObject prefab)
        {
            GameObject go = Instantiate(prefab);
            if (parent != null)
            {
                Transform t = go.transform;
                t.SetParent(parent.transform, false);
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
            return go;
        }

        /// <summary>
        /// Called by UiNavigation after the screen is spawned (and again when the player comes
        /// back to it) with the uri and parameters it was opened with.
        /// </summary>
        public virtual void OpenUri(string uri, List<object> parameters)
        {
            CurrentUri = uri;
            CurrentParameters = parameters;
        }

        /// <summary>
        /// Back key while this UI's handler is the latest registered. The base drops that handler;
        /// overrides then close.
        /// </summary>
        public virtual void ProcessBackKey()
        {
            if (UiNavigation.HasInstance)
                UiNavigation.Instance.UnregisterBackEvent(ProcessBackKey);
        }

        /// <summary>
        /// Closes the UI. A screen on the navigation stack is cleaned up here and removed by the
        /// navigation (DidInputBack / ChangeGameUi); any other UI (a popup) is hidden.
        /// </summary>
        public virtual void CloseUi()
        {
            if (!UiNavigation.HasInstance)
            {
                gameObject.SetActive(false);
                return;
            }
            UiNavigation.Instance.UnregisterBackEvent(ProcessBackKey);
            if (!UiNavigation.Instance.IsGameUi(transform))
                gameObject.SetActive(false);
        }

        protected virtual void OnDestroy()
        {
            if (UiNavigation.HasInstance)
                UiNavigation.Instance.UnregisterBackEvent(ProcessBackKey);
        }
    }
}
