// Headless engine stand-in (not Unity): scene components that keep their state without drawing or playing anything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class Renderer : Component
    {
        [SerializeField] internal Material m_material;
        public bool enabled { get; set; } = true;
        public Material material { get => m_material ?? (m_material = new Material { m_name = name }); set => m_material = value; }
        /// <summary>
        /// This is the same object that material returns, whereas in Unity reading material gives
        /// the renderer its own copy of the shared material.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        /// <summary>
        /// Only the first material is kept, where Unity keeps one per submesh.
        /// </summary>
        public Material[] materials { get => new[] { material }; set => m_material = value?.FirstOrDefault(); }
        public Material[] sharedMaterials { get => materials; set => materials = value; }
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
    }
    public partial class MeshRenderer : Renderer { }
    public partial class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
    public partial class SpriteRenderer : Renderer { public Sprite sprite { get; set; } public Color color { get; set; } = Color.white; }
    public partial class MeshFilter : Component { public Mesh mesh { get; set; } public Mesh sharedMesh { get; set; } }
    public partial class LineRenderer : Renderer
    {
        [SerializeField] internal Vector3[] m_positions = new Vector3[0];
        public int positionCount { get => m_positions.Length; set => Array.Resize(ref m_positions, value); }
        public int numPositions { get => positionCount; set => positionCount = value; }
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public void SetPosition(int index, Vector3 p) => m_positions[index] = p;
        public Vector3 GetPosition(int index) => m_positions[index];
        /// <summary>
        /// This replaces the array and so changes positionCount, whereas Unity's SetPositions fills
        /// the existing positionCount slots.
        /// </summary>
        public void SetPositions(Vector3[] ps) { m_positions = (Vector3[])ps.Clone(); }
        public void SetVertexCount(int n) => positionCount = n;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }
    public partial class TrailRenderer : Renderer { public float time { get; set; } public void Clear() { } }

    public partial class Collider : Component { public bool enabled { get; set; } = true; public bool isTrigger { get; set; } }
    public partial class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; public Vector3 center { get; set; } }
    public partial class SphereCollider : Collider { public float radius { get; set; } = 0.5f; }
    public partial class CapsuleCollider : Collider { }
    public partial class MeshCollider : Collider { }
    public partial class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        /// <summary>
        /// The force is added straight to velocity with no mass or time step, whereas Unity's
        /// default ForceMode.Force scales it by mass over a physics step.
        /// </summary>
        public void AddForce(Vector3 f) => velocity += f;
    }

    public partial class Light : Behaviour { public Color color { get; set; } = Color.white; public float intensity { get; set; } = 1; }

    public partial struct AnimatorStateInfo
    {
        internal string m_name; internal float m_time; internal float m_length;
        public bool IsName(string name) => m_name == name || m_name != null && m_name.EndsWith("." + name);
        public float normalizedTime => m_length > 0 ? m_time / m_length : 1;
        public float length => m_length;
        public int shortNameHash => Animator.StringToHash(m_name ?? "");
        public int fullPathHash => shortNameHash;
    }

    /// <summary>Keeps its parameters and current state; a state "plays" for one second of game time.</summary>
    public partial class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> m_params = new Dictionary<string, object>();
        [NonSerialized] readonly List<string> m_triggers = new List<string>();
        [NonSerialized] string m_state = "Idle";
        [NonSerialized] float m_stateStart;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1;
        public bool applyRootMotion { get; set; }
        public string CurrentState => m_state;
        public IReadOnlyList<string> Triggers => m_triggers;
        public static int StringToHash(string name) { unchecked { int h = 23; foreach (var ch in name) h = h * 31 + ch; return h; } }
        public void SetTrigger(string name) { m_triggers.Add(name); m_params[name] = true; }
        /// <summary>
        /// An id is stored as its decimal text, so a parameter set by id is not found by its name,
        /// whereas in Unity an id and its name reach the same parameter.
        /// </summary>
        public void SetTrigger(int id) => SetTrigger(id.ToString());
        public void ResetTrigger(string name) => m_params.Remove(name);
        public void SetInteger(string name, int v) => m_params[name] = v;
        public void SetInteger(int id, int v) => m_params[id.ToString()] = v;
        public int GetInteger(string name) => m_params.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float v) => m_params[name] = v;
        public void SetFloat(int id, float v) => m_params[id.ToString()] = v;
        public float GetFloat(string name) => m_params.TryGetValue(name, out var v) && v is float f ? f : 0;
        public void SetBool(string name, bool v) => m_params[name] = v;
        public void SetBool(int id, bool v) => m_params[id.ToString()] = v;
        public bool GetBool(string name) => m_params.TryGetValue(name, out var v) && v is bool b && b;
        /// <summary>
        /// Layer and normalizedTime are ignored and the state starts at zero, whereas Unity starts
        /// it at the given normalized time; CrossFade here also switches at once.
        /// </summary>
        public void Play(string state, int layer = -1, float normalizedTime = 0) { m_state = state; m_stateStart = Time.time; }
        public void Play(int hash, int layer = -1, float normalizedTime = 0) => Play(hash.ToString(), layer, normalizedTime);
        public void CrossFade(string state, float duration, int layer = -1) => Play(state, layer);
        public void CrossFadeInFixedTime(string state, float duration) => Play(state);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { m_name = m_state, m_time = Time.time - m_stateStart, m_length = 1 };
        public void Rebind() { m_params.Clear(); m_state = "Idle"; }
    }

    public partial class AnimationState
    {
        public string name { get; set; }
        public float length { get; set; } = 1;
        public float speed { get; set; } = 1;
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationClip clip { get; set; }
    }

    /// <summary>Legacy animation: remembers the clip playing and for how long.</summary>
    public partial class Animation : Behaviour, IEnumerable
    {
        [NonSerialized] readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
        [NonSerialized] string m_playing;
        [NonSerialized] float m_started;
        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }
        public bool playAutomatically { get; set; } = true;
        public AnimationState this[string name] => State(name);
        AnimationState State(string name)
        {
            if (!m_states.TryGetValue(name, out var s)) m_states[name] = s = new AnimationState { name = name, clip = new AnimationClip { m_name = name }, wrapMode = wrapMode };
            return s;
        }
        /// <summary>
        /// With no clip this plays a state named "default" and returns true, whereas Unity's Play
        /// returns false when there is nothing to play.
        /// </summary>
        public bool Play() => Play(clip?.name ?? "default");
        public bool Play(string name) { State(name); m_playing = name; m_started = Time.time; return true; }
        public bool Play(PlayMode mode) => Play();
        public void CrossFade(string name, float fade = 0.3f) => Play(name);
        public AnimationState PlayQueued(string name) { Play(name); return State(name); }
        public void Stop() => m_playing = null;
        public void Stop(string name) { if (m_playing == name) m_playing = null; }
        public bool IsPlaying(string name) => m_playing == name && (State(name).wrapMode == WrapMode.Loop || Time.time - m_started < State(name).length);
        public bool isPlaying => m_playing != null && IsPlaying(m_playing);
        public AnimationClip GetClip(string name) => State(name).clip;
        public void AddClip(AnimationClip c, string name) { State(name).clip = c; }
        public void Sample() { }
        public IEnumerator GetEnumerator() => m_states.Values.ToList().GetEnumerator();
    }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public partial class Camera : Behaviour
    {
        /// <summary>
        /// This falls back to any camera when none is tagged MainCamera, whereas Unity's
        /// Camera.main returns null then.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>();
        public RenderTexture targetTexture { get; set; }
        public float fieldOfView { get; set; } = 60;
        public float orthographicSize { get; set; } = 5;
        public bool orthographic { get; set; }
        public Color backgroundColor { get; set; }
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        /// <summary>A plain pinhole projection onto a Screen.width × Screen.height view.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            // The projection is always perspective and ignores orthographic, unlike Unity, which
            // projects orthographically when that flag is set.
            var f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var z = Mathf.Abs(local.z) < 1e-4f ? 1e-4f : local.z;
            return new Vector3(Screen.width / 2f + local.x * f / z, Screen.height / 2f + local.y * f / z, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var f = Screen.height / 2f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var local = new Vector3((s.x - Screen.width / 2f) * s.z / f, (s.y - Screen.height / 2f) * s.z / f, s.z);
            return transform.position + transform.rotation * local;
        }
        public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public void Render() { }
    }

    public partial class ParticleSystem : Component
    {
        [NonSerialized] bool m_playing, m_paused;
        public bool isPlaying => m_playing && !m_paused;
        public bool isPaused => m_paused;
        public bool isStopped => !m_playing;
        public void Play(bool withChildren = true) { m_playing = true; m_paused = false; }
        public void Stop(bool withChildren = true) { m_playing = false; m_paused = false; }
        public void Pause(bool withChildren = true) => m_paused = true;
        public void Clear(bool withChildren = true) { }
        public void Simulate(float t) { }
    }

    /// <summary>Plays nothing; keeps the clip, volume and whether it is playing (a clip ends after its length).</summary>
    public partial class AudioSource : Behaviour, Headless.IDescribe
    {
        [NonSerialized] float m_startedAt = -1;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; }
        public float time { get; set; }
        /// <summary>
        /// A started source with no clip counts as playing here, whereas in Unity, Play without a
        /// clip starts nothing.
        /// </summary>
        public bool isPlaying => m_startedAt >= 0 && (loop || clip == null || Time.time - m_startedAt < clip.length);
        public readonly List<string> Played = new List<string>();
        public void Play() { m_startedAt = Time.time; if (clip != null) Played.Add(clip.name); }
        public void Play(ulong delay) => Play();
        public void Stop() => m_startedAt = -1;
        /// <summary>
        /// Pause forgets the position, so UnPause runs the clip's full length again, whereas Unity
        /// resumes where it paused.
        /// </summary>
        public void Pause() => m_startedAt = -1;
        public void UnPause() => m_startedAt = Time.time;
        public void PlayOneShot(AudioClip c, float volumeScale = 1) { if (c != null) Played.Add(c.name); }
        public string Describe() => (clip ? "clip=" + clip.name + " " : "") + (isPlaying ? "playing" : "stopped") + $" volume={volume:0.##}" + (loop ? " loop" : "") + (mute ? " mute" : "");
    }
    public partial class AudioListener : Behaviour { public static float volume { get; set; } = 1; public static bool pause { get; set; } }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2,
    }
}
