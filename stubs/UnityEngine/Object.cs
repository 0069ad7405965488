// Headless engine stand-in (not Unity): Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine
{
    public partial class Object
    {
        static int s_nextId = 1;
        internal readonly int m_id = s_nextId++;
        internal bool m_destroyed;
        internal string m_name;

        public virtual string name { get => m_name; set => m_name = value; }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() => m_id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_destroyed;
        public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => m_id;
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj, float t = 0) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity logs a warning and does nothing when target is not on a root object; this stub
            // instead flags the root of target's hierarchy, so the whole tree survives.
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Instantiate(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var o = (T)Engine.Instantiate(original, null, false);
            var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var o = (T)Engine.Instantiate(original, parent, false);
            var t = (o as GameObject)?.transform ?? (o as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static Object Instantiate(Object original) => Engine.Instantiate(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => Engine.Instantiate(original, parent, false);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T), false).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type, false).FirstOrDefault();
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_isAsset;          // a loaded prefab template: never awake, never updated
        internal bool m_dontDestroy;
        internal Transform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Engine.BuildingAsset) { }
        public GameObject(string name, params Type[] components) : this(name, Engine.BuildingAsset)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            m_name = name;
            m_isAsset = asset;
            // Every GameObject here gets a RectTransform, where Unity gives a plain Transform
            // unless a RectTransform is asked for; AddComponent of either type then returns this
            // same instance.
            m_transform = new RectTransform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asset) Engine.Register(this);
        }

        public Transform transform => m_transform;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => !m_destroyed && m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy);
        /// <summary>
        /// An undefined tag only yields false in this stub; Unity reports an error for a tag that
        /// is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;
        /// <summary>
        /// Always the active scene here, whereas Unity returns the scene the object belongs to.
        /// </summary>
        public UnityEngine.SceneManagement.Scene scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene();

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            var before = Engine.ActiveStates(this);
            m_activeSelf = value;
            Engine.ApplyActiveChanges(before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return m_transform;
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (r != null && GetComponent(r) == null && !r.IsAbstract) AddComponent(r);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (!m_isAsset) Engine.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => m_components.FirstOrDefault(c => !c.m_destroyed && type.IsInstanceOfType(c));
        public Component GetComponent(string type) => m_components.FirstOrDefault(c => !c.m_destroyed && c.GetType().Name == type);
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public T[] GetComponents<T>() => m_components.Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.m_isAsset) return;
            list.AddRange(go.GetComponents<T>());
            foreach (var child in go.m_transform.m_children.ToArray()) Collect(child.gameObject, includeInactive, list);
        }
        /// <summary>
        /// Unity skips inactive GameObjects in this search by default; this stub checks every
        /// object up the parent chain, active or not.
        /// </summary>
        public T GetComponentInParent<T>() { for (var t = m_transform; t != null; t = t.m_parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; } return default; }
        /// <summary>
        /// includeInactive is ignored, so components on inactive ancestors are always included,
        /// unlike Unity with the default false.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { var l = new List<T>(); for (var t = m_transform; t != null; t = t.m_parent) l.AddRange(t.gameObject.GetComponents<T>()); return l.ToArray(); }

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // options is ignored in this stub; Unity logs an error under RequireReceiver when no
            // component has the method.
            foreach (var c in m_components.OfType<MonoBehaviour>().ToArray()) Engine.CallMessage(c, method, value);
        }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in GetComponentsInChildren<MonoBehaviour>(true)) Engine.CallMessage(c, method, value);
        }

        /// <summary>Finds an active object by name, or by path from a root ("Canvas/Popup/Button").</summary>
        public static GameObject Find(string name) => Engine.Find(name, false);
        public static GameObject FindWithTag(string tag) => Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public partial class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject => m_gameObject;
        public Transform transform => m_gameObject?.m_transform;
        public override string name { get => m_gameObject?.name; set { if (m_gameObject != null) m_gameObject.name = value; } }
        public string tag { get => m_gameObject.tag; set => m_gameObject.tag = value; }
        public bool CompareTag(string t) => m_gameObject.tag == t;
        public T GetComponent<T>() => m_gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_gameObject.GetComponent(type);
        public bool TryGetComponent<T>(out T component) => m_gameObject.TryGetComponent(out component);
        public T[] GetComponents<T>() => m_gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_gameObject.GetComponentInParent<T>();
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => m_gameObject.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.SendMessage(method, value, options);
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_gameObject.BroadcastMessage(method, value, options);
    }

    public partial class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                bool was = isActiveAndEnabled;
                m_Enabled = value;
                Engine.OnEnabledChanged(this, was);
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_gameObject != null && m_gameObject.activeInHierarchy;
    }

    public partial class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_awoken, m_started, m_onEnabled;
        [NonSerialized] internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        [NonSerialized] internal readonly List<Engine.PendingInvoke> m_invokes = new List<Engine.PendingInvoke>();

        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            m_coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
            var co = StartCoroutine(routine);
            if (co != null) co.m_methodName = methodName;
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in m_coroutines.ToArray()) if (c.m_root == routine) c.Stop(); }
        public void StopCoroutine(string methodName) { foreach (var c in m_coroutines.ToArray()) if (c.m_methodName == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (var c in m_coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) => m_invokes.Add(new Engine.PendingInvoke { method = methodName, at = Time.time + time, repeat = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => m_invokes.Add(new Engine.PendingInvoke { method = methodName, at = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => m_invokes.Clear();
        public void CancelInvoke(string methodName) => m_invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking(string methodName) => m_invokes.Any(i => i.method == methodName);
        public bool IsInvoking() => m_invokes.Count > 0;
        public static void print(object message) => Debug.Log(message);
    }

    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.m_name = type.Name;
            Engine.CallMessage(so, "Awake", null);
            Engine.CallMessage(so, "OnEnable", null);
            return so;
        }
    }
}
