// Headless engine stand-in (not Unity): the frame loop that runs the scripts. The host (stubs/Player) and the
// tests drive it: Reset, Step/Run, scene loading through the host's scene table, clicks and the screen dump.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine.Headless
{
    public static partial class Engine
    {
        /// <summary>
        /// Every Step advances game time by exactly this much, however long the frame took to run,
        /// unlike Unity, where a frame's deltaTime follows the real time it took.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> s_toDestroy = new List<(Object, float)>();
        static readonly List<Coroutine> s_endOfFrame = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static string s_pendingScene;

        /// <summary>Builds a scene by name (set by the host from its scene table); returns false if it has none.</summary>
        public static Func<string, bool> SceneBuilder;
        /// <summary>Called once per frame after LateUpdate (plug-in stand-ins such as tweens hook in here).</summary>
        public static event Action LateFrame;
        /// <summary>Exceptions thrown by scripts during the frame loop; Unity logs them and goes on, so do we.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        internal static bool BuildingAsset;
        public static int Frame { get; private set; }

        /// <summary>A fresh world: no objects, time at zero, PlayerPrefs read from the given folder.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            // again for what an OnDestroy made meanwhile (else it outlives the world, e.g. as a cached singleton)
            for (int pass = 0; pass < 3 && s_objects.Any(g => !g.m_destroyed); pass++)
                foreach (var go in s_objects.ToArray()) if (!go.m_destroyed) DestroyNow(go);
            s_objects.Clear(); s_toDestroy.Clear(); s_endOfFrame.Clear(); Errors.Clear();
            s_pendingScene = null; LateFrame = null; Frame = 0;
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            if (persistentDataPath != null) Application.s_persistentDataPath = persistentDataPath;
            PlayerPrefs.Reload();
            SceneManagement.SceneManager.Reset();
        }

        public static void Run(float seconds) { int n = Math.Max(1, (int)Math.Round(seconds / FrameTime)); for (int i = 0; i < n; i++) Step(); }
        public static void RunUntil(Func<bool> condition, float maxSeconds = 30f)
        {
            for (float t = 0; t < maxSeconds && !condition(); t += FrameTime) Step();
        }

        public static void Step()
        {
            Frame++;
            Time.Advance(FrameTime);
            Input.BeginFrame();
            var behaviours = LiveBehaviours();
            foreach (var b in behaviours) if (!b.m_started && b.isActiveAndEnabled && b.m_awoken) { b.m_started = true; Call(b, "Start"); }
            while (Time.NextFixedStep()) foreach (var b in behaviours) if (b.m_started && b.isActiveAndEnabled) Call(b, "FixedUpdate");
            foreach (var b in behaviours) if (b.m_started && b.isActiveAndEnabled) Call(b, "Update");
            foreach (var b in behaviours) if (!b.m_destroyed && b.gameObject.activeInHierarchy) b.InvokesDue();
            foreach (var b in behaviours) if (!b.m_destroyed && b.gameObject.activeInHierarchy) foreach (var c in b.m_coroutines.ToArray()) c.Resume(false);
            foreach (var b in behaviours) if (b.m_started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            try { LateFrame?.Invoke(); } catch (Exception e) { Report(e); }
            foreach (var c in s_endOfFrame.ToArray()) { s_endOfFrame.Remove(c); c.Resume(true); }
            foreach (var d in s_toDestroy.ToArray()) if (d.at <= Time.time) { s_toDestroy.Remove(d); DestroyNow(d.obj); }
            if (s_pendingScene != null) { var s = s_pendingScene; s_pendingScene = null; LoadSceneNow(s); }
            Input.EndFrame();
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in s_objects.ToArray())
                if (!go.m_destroyed) foreach (var c in go.m_components) if (c is MonoBehaviour m && !m.m_destroyed) list.Add(m);
            return list;
        }

        internal static void InvokesDue(this MonoBehaviour b)
        {
            foreach (var inv in b.m_invokes.ToArray())
            {
                if (inv.at > Time.time) continue;
                if (inv.repeat >= 0) inv.at += Math.Max(inv.repeat, FrameTime); else b.m_invokes.Remove(inv);
                Call(b, inv.method);
            }
        }

        public partial class PendingInvoke { public string method; public float at; public float repeat; }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Errors.Add(e);
            Debug.LogException(e);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            s_methods[(type, name)] = m;
            return m;
        }

        internal static void Call(Object target, string name) => CallMessage(target, name, null);
        internal static void CallMessage(Object target, string name, object arg)
        {
            var m = FindMethod(target.GetType(), name);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                var r = m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
                // Any message that returns an IEnumerator is started as a coroutine here, Update
                // and Awake included, while Unity lets only some messages such as Start be
                // coroutines and logs an error for those two.
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(e);
            }
            catch (Exception e) { Report(e); }
        }

        // ---- objects ----
        internal static void Register(GameObject go) => s_objects.Add(go);
        public static IEnumerable<GameObject> AllObjects() => s_objects.Where(g => !g.m_destroyed).ToArray();
        public static IEnumerable<GameObject> Roots() => AllObjects().Where(g => g.transform.m_parent == null);

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour m && c.gameObject.activeInHierarchy) Activate(m);
            else if (c is Behaviour b && c.gameObject.activeInHierarchy) CallMessage(b, "OnEnable", null);
        }

        static void Activate(MonoBehaviour m)
        {
            if (!m.m_awoken) { m.m_awoken = true; Call(m, "Awake"); }
            if (m.m_destroyed || !m.isActiveAndEnabled || m.m_onEnabled) return;
            m.m_onEnabled = true;
            Call(m, "OnEnable");
        }

        static void Deactivate(MonoBehaviour m, bool objectInactive)
        {
            if (objectInactive) foreach (var c in m.m_coroutines.ToArray()) c.Stop();
            if (!m.m_onEnabled) return;
            m.m_onEnabled = false;
            Call(m, "OnDisable");
        }

        internal static void OnEnabledChanged(Behaviour b, bool wasActive)
        {
            if (b.gameObject.m_isAsset || !(b is MonoBehaviour m)) return;
            if (!wasActive && b.isActiveAndEnabled) Activate(m);
            else if (wasActive && !b.isActiveAndEnabled) Deactivate(m, false);
        }

        internal static List<(GameObject go, bool active)> ActiveStates(GameObject root)
        {
            var list = new List<(GameObject, bool)>();
            void Walk(GameObject g) { list.Add((g, g.activeInHierarchy)); foreach (var c in g.m_transform.m_children.ToArray()) Walk(c.gameObject); }
            Walk(root);
            return list;
        }

        internal static void ApplyActiveChanges(List<(GameObject go, bool active)> before)
        {
            foreach (var (go, was) in before)
            {
                if (go.m_isAsset || go.m_destroyed) continue;
                bool now = go.activeInHierarchy;
                if (now == was) continue;
                foreach (var c in go.m_components.ToArray())
                {
                    if (c.m_destroyed) continue;
                    if (c is MonoBehaviour m) { if (now) Activate(m); else Deactivate(m, true); }
                    else if (c is Behaviour b && b.enabled) CallMessage(b, now ? "OnEnable" : "OnDisable", null);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t) { if (!s_toDestroy.Any(d => ReferenceEquals(d.obj, obj))) s_toDestroy.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.m_transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.m_components.ToArray()) DestroyComponent(c, go.activeInHierarchy);
                go.m_transform.m_parent?.m_children.Remove(go.m_transform);
                go.m_destroyed = true;
                s_objects.Remove(go);
            }
            else if (obj is Component c && !(c is Transform)) { DestroyComponent(c, c.gameObject.activeInHierarchy); c.gameObject.m_components.Remove(c); }
            else obj.m_destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour m && !m.gameObject.m_isAsset)
            {
                if (active) Deactivate(m, true);
                foreach (var co in m.m_coroutines.ToArray()) co.Stop();
                if (m.m_awoken) Call(m, "OnDestroy");
            }
            c.m_destroyed = true;
        }

        public static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var go in AllObjects())
                if (includeInactive || go.activeInHierarchy)
                    foreach (var c in go.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
        }

        /// <summary>An object by name or by path ("Root/Child/Button"); active ones only unless asked. "Name#2" is the
        /// second of that name among its siblings, as `show` numbers them.</summary>
        public static GameObject Find(string nameOrPath, bool includeInactive) => FindAll(nameOrPath, includeInactive).FirstOrDefault();

        /// <summary>Every object at the name or path; for a path, those whose path starts at a root come first.</summary>
        static IEnumerable<GameObject> FindAll(string nameOrPath, bool includeInactive)
        {
            bool ok(GameObject g) => includeInactive || g.activeInHierarchy;
            var parts = nameOrPath.Trim('/').Split('/');
            int Match(GameObject g)   // 0: no match, 1: the path ends at g, 2: and starts at a root
            {
                var t = g.transform;
                for (int i = parts.Length - 1; i >= 0; i--, t = t.m_parent)
                    if (t == null || !Named(t.gameObject, parts[i], ok)) return 0;
                return t == null ? 2 : 1;
            }
            var found = AllObjects().Where(ok).Select(g => (g, m: Match(g))).Where(x => x.m > 0).ToList();
            return (parts.Length > 1 ? found.OrderByDescending(x => x.m) : found.AsEnumerable()).Select(x => x.g);
        }

        /// <summary>Whether the object answers to one part of a path: its name, or "name#n" for the n-th of that name among its siblings.</summary>
        static bool Named(GameObject g, string part, Func<GameObject, bool> ok)
        {
            int hash = part.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(part.Substring(hash + 1), out int n)) return g.name == part;
            return g.name == part.Substring(0, hash) && SiblingNumber(g, ok) == n;
        }

        static int SiblingNumber(GameObject g, Func<GameObject, bool> ok)
        {
            var siblings = g.transform.m_parent == null ? Roots() : g.transform.m_parent.m_children.Select(c => c.gameObject);
            return siblings.Where(s => s.name == g.name && ok(s)).ToList().IndexOf(g) + 1;
        }

        public static string PathOf(GameObject go) => go.transform.m_parent == null ? go.name : PathOf(go.transform.m_parent.gameObject) + "/" + go.name;

        // ---- instantiate ----
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return CloneAsset(original);
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(srcGo, map);
            copy.name = srcGo.name + "(Clone)";
            copy.m_activeSelf = srcGo.m_activeSelf;
            foreach (var pair in map.ToArray()) CopyFields(pair.Key, pair.Value, map);
            copy.m_transform.m_parent = null;   // a copy starts as a root (the field copy brought the original's parent)
            if (parent != null)
            {
                copy.m_transform.m_parent = parent;
                parent.m_children.Add(copy.m_transform);
            }
            foreach (var go in Descendants(copy)) { go.m_isAsset = false; Register(go); }
            foreach (var go in Descendants(copy))
                if (go.activeInHierarchy)
                    foreach (var c in go.m_components.ToArray()) OnComponentAdded(c);
            return original is Component ? map[original] : copy;
        }

        /// <summary>A copy of a template that stays a template (nested prefabs in view files).</summary>
        internal static GameObject CloneTemplate(GameObject src)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(src, map);
            foreach (var pair in map.ToArray()) CopyFields(pair.Key, pair.Value, map);
            return copy;
        }

        static Object CloneAsset(Object original)
        {
            var copy = (Object)Activator.CreateInstance(original.GetType(), true);
            // Field values are copied as they are, so a list, array or nested serializable object
            // in the clone is the very one the original holds, where Unity's Instantiate gives the
            // clone its own copies of serialized data.
            foreach (var f in Fields(original.GetType(), typeof(Object))) f.SetValue(copy, f.GetValue(original));
            copy.m_name = original.name + "(Clone)";
            return copy;
        }

        internal static IEnumerable<GameObject> Descendants(GameObject go)
        {
            yield return go;
            foreach (var c in go.m_transform.m_children.ToArray()) foreach (var d in Descendants(c.gameObject)) yield return d;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true) { tag = src.tag, layer = src.layer };
            go.m_activeSelf = src.m_activeSelf;
            map[src] = go;
            map[src.m_transform] = go.m_transform;
            foreach (var c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_gameObject = go;
                go.m_components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.m_transform.m_children)
            {
                if (child.m_gameObject.m_destroyed) continue;
                var cc = CloneTree(child.gameObject, map);
                cc.m_transform.m_parent = go.m_transform;
                go.m_transform.m_children.Add(cc.m_transform);
            }
            return go;
        }

        static readonly Assembly s_engine = typeof(Engine).Assembly;

        /// <summary>The fields Unity would serialize: public or [SerializeField], not [NonSerialized]; engine state too.</summary>
        internal static IEnumerable<FieldInfo> Fields(Type type, Type stopAt)
        {
            for (var t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true) || t.Assembly == s_engine) yield return f;
                }
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            if (src is GameObject) return;
            foreach (var f in Fields(src.GetType(), typeof(Component)))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, 0));
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 8) return v;
            if (v is Events.UnityEventBase ev) return ev.CloneWith(x => x != null && map.TryGetValue(x, out var r) ? r : x);
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CopyValue(item, t.GetGenericArguments()[0], map, depth + 1));
                return list;
            }
            // A struct is kept as it is, so an object reference inside it still points into the
            // original tree, where Unity remaps references within the cloned hierarchy in
            // serialized structs too.
            if (t.IsValueType) return v;
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var copy = Activator.CreateInstance(t, true);
                foreach (var f in Fields(t, null)) f.SetValue(copy, CopyValue(f.GetValue(v), f.FieldType, map, depth + 1));
                return copy;
            }
            // Other reference values, such as dictionaries or classes without [Serializable], end
            // up shared between original and copy; Unity does not serialize such fields, so its
            // clone keeps whatever its own constructor put there.
            return v;
        }

        // ---- scenes ----
        internal static void RequestScene(string name) => s_pendingScene = name;
        internal static void AddEndOfFrame(Coroutine c) => s_endOfFrame.Add(c);

        internal static void LoadSceneNow(string name)
        {
            foreach (var root in Roots().ToArray()) if (!root.m_dontDestroy) DestroyNow(root);
            foreach (var d in s_toDestroy.ToArray()) if (d.obj.m_destroyed) s_toDestroy.Remove(d);
            SceneManagement.SceneManager.SetActive(name);
            // A scene missing from the table still leaves the old roots destroyed, becomes the
            // active scene and raises the loaded event, where Unity's LoadScene logs an error and
            // keeps the current scene as it was.
            if (SceneBuilder == null || !SceneBuilder(name)) Debug.LogError($"Scene '{name}' couldn't be loaded: it is not in the host's scene table.");
            SceneManagement.SceneManager.RaiseLoaded();
        }

        // ---- the host's input ----
        /// <summary>The object a player could touch at the name or path: the first such of those found, else null (with a warning).</summary>
        static GameObject Touchable(string command, string nameOrPath)
        {
            var found = FindAll(nameOrPath, false).ToList();
            var go = found.FirstOrDefault(g => Untouchable(g) == null);
            if (go == null) Debug.LogWarning(found.Count == 0 ? $"{command}: no active object '{nameOrPath}'" : $"{command}: '{nameOrPath}' can't be touched: {Untouchable(found[0])}");
            return go;
        }

        /// <summary>Why a player couldn't touch the object, or null: inactive, on a view hidden at alpha 0, or under a screen
        /// cover drawn after it (a blind or dim overlay stretched over the screen, as BF_UiManager.ExtendScreenFullSize leaves one).</summary>
        public static string Untouchable(GameObject go)
        {
            if (!go.activeInHierarchy) return "inactive";
            var hidden = Groups(go).FirstOrDefault(g => g.alpha <= 0);
            if (hidden != null) return $"hidden at alpha 0 ({hidden.name})";
            var drawn = new List<GameObject>();
            foreach (var root in Roots()) drawn.AddRange(Descendants(root));
            var cover = drawn.Skip(drawn.IndexOf(go) + 1).FirstOrDefault(c => !c.transform.IsChildOf(go.transform) && Covers(c));
            return cover != null ? "under " + PathOf(cover) : null;
        }

        static IEnumerable<CanvasGroup> Groups(GameObject go) =>
            go.GetComponentsInParent<CanvasGroup>().Where(g => g.enabled);

        static bool Covers(GameObject go) =>
            go.activeInHierarchy && go.transform is RectTransform rt && rt.anchorMin == Vector2.zero && rt.anchorMax == Vector2.one
            && go.m_components.Any(c => c is UI.Graphic g && g.enabled && g.raycastTarget) && Groups(go).All(g => g.alpha > 0 && g.blocksRaycasts);

        /// <summary>Hands a pointer event to each live handler on the object; false when none took it.</summary>
        static bool Send<T>(GameObject go, Action<T> handle) where T : class
        {
            bool handled = false;
            // Handlers are sought only on the object itself, where Unity's event system walks up
            // to the nearest parent that has a handler for the event.
            foreach (var c in go.m_components.ToArray())
            {
                if (!(c is T h) || c is Behaviour b && !b.isActiveAndEnabled || c is UI.Selectable s && !s.IsInteractable()) continue;
                try { handle(h); } catch (Exception e) { Report(e); }
                handled = true;
            }
            return handled;
        }

        /// <summary>Clicks a UI object as a pointer would: pointer handlers, EventTrigger entries, Toggle, Button.</summary>
        public static bool Click(string nameOrPath)
        {
            var go = Touchable("click", nameOrPath);
            return go != null && Click(go);
        }

        public static bool Click(GameObject go)
        {
            var why = Untouchable(go);
            if (why != null) { Debug.LogWarning($"click: '{go.name}' can't be touched: {why}"); return false; }
            // Position and press position stay at zero for a click, where Unity fills them with
            // the pointer's screen position.
            var data = new EventSystems.PointerEventData(EventSystems.EventSystem.current) { pointerPress = go, pointerEnter = go };
            bool handled = Send<EventSystems.IPointerDownHandler>(go, h => h.OnPointerDown(data));
            handled |= Send<EventSystems.IPointerUpHandler>(go, h => h.OnPointerUp(data));
            handled |= Send<EventSystems.IPointerClickHandler>(go, h => h.OnPointerClick(data));
            if (!handled) Debug.LogWarning($"click: '{go.name}' has nothing that takes a click");
            return handled;
        }

        /// <summary>Types into an InputField as a player would: each keystroke changes the text (typing over what was there),
        /// then the edit ends.</summary>
        public static bool TypeInto(string nameOrPath, string text)
        {
            var field = Touchable("type", nameOrPath)?.GetComponent<UI.InputField>();
            if (field == null || !field.IsInteractable()) { Debug.LogWarning($"type: no InputField to type into at '{nameOrPath}'"); return false; }
            if (text.Length == 0) field.text = "";
            for (int i = 1; i <= text.Length; i++) { field.text = text.Substring(0, i); Step(); }
            field.onEndEdit.Invoke(field.text);
            return true;
        }

        /// <summary>Drags from the object by (dx, dy) pixels, starting mid-screen, over DragFrames frames: pointer down,
        /// begin drag, a drag each frame with the pointer moved on (Input.mousePosition), end drag, pointer up.</summary>
        public static bool Drag(string nameOrPath, float dx, float dy)
        {
            var go = Touchable("drag", nameOrPath);
            if (go == null) return false;
            var start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            var data = new EventSystems.PointerEventData(EventSystems.EventSystem.current) { pointerPress = go, pointerDrag = go, position = start, pressPosition = start };
            Input.mousePosition = start;
            Input.SetPointer(true);
            Step();
            bool handled = Send<EventSystems.IPointerDownHandler>(go, h => h.OnPointerDown(data));
            // Begin drag follows pointer down at once, before any movement, where Unity sends it
            // only once the pointer has moved past the event system's drag threshold.
            handled |= Send<EventSystems.IBeginDragHandler>(go, h => h.OnBeginDrag(data));
            for (int i = 1; i <= DragFrames; i++)
            {
                var at = start + new Vector3(dx, dy, 0) * i / DragFrames;
                data.delta = at - Input.mousePosition;
                data.position = Input.mousePosition = at;
                Step();
                handled |= Send<EventSystems.IDragHandler>(go, h => h.OnDrag(data));
            }
            handled |= Send<EventSystems.IEndDragHandler>(go, h => h.OnEndDrag(data));
            Input.SetPointer(false);
            Step();
            handled |= Send<EventSystems.IPointerUpHandler>(go, h => h.OnPointerUp(data));
            if (!handled) Debug.LogWarning($"drag: '{go.name}' has nothing that takes a drag");
            return handled;
        }

        public const int DragFrames = 10;

        /// <summary>The active objects with their texts and values, indented by depth; a second object of one name among
        /// its siblings is shown as "name#2".</summary>
        public static string Describe()
        {
            var sb = new StringBuilder();
            void Walk(GameObject go, int depth)
            {
                if (!go.activeInHierarchy) return;
                int n = SiblingNumber(go, g => g.activeInHierarchy);
                sb.Append(new string(' ', depth * 2)).Append(go.name).Append(n > 1 ? "#" + n : "");
                foreach (var c in go.m_components)
                {
                    if (c.m_destroyed || c is Transform) continue;
                    var desc = c is IDescribe d ? d.Describe() : null;
                    sb.Append(" [").Append(c.GetType().Name).Append(desc != null ? " " + desc : "").Append(']');
                }
                sb.AppendLine();
                foreach (var child in go.m_transform.m_children.ToArray()) Walk(child.gameObject, depth + 1);
            }
            foreach (var root in Roots()) Walk(root, 0);
            return sb.ToString();
        }
    }

    /// <summary>A component that can say its state for the host's `show`.</summary>
    public partial interface IDescribe { string Describe(); }
}
