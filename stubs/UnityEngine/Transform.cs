// Headless engine stand-in (not Unity): the transform hierarchy. Every object carries a RectTransform here,
// so UI and scene objects share one kind of transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine
{
    public enum Space { World, Self }

    public partial class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        [SerializeField] internal Vector3 m_localPosition;
        [SerializeField] internal Quaternion m_localRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        public Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = value; }
        public Vector3 localScale { get => m_localScale; set => m_localScale = value; }
        public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => m_localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        public Quaternion rotation
        {
            get => m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
            set => m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
            set => m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            var pos = position; var rot = rotation;
            var before = m_gameObject.m_isAsset ? null : Engine.ActiveStates(m_gameObject);
            m_parent?.m_children.Remove(this);
            m_parent = p;
            p?.m_children.Add(this);
            // Only position and rotation are restored here, and the local scale is left as it was,
            // whereas Unity also adjusts the local scale to keep the world scale.
            if (worldPositionStays) { position = pos; rotation = rot; }
            if (before != null) Engine.ApplyActiveChanges(before);
        }
        public void SetPositionAndRotation(Vector3 p, Quaternion r) { position = p; rotation = r; }

        public Transform GetChild(int index) => m_children[index];
        public int GetSiblingIndex() => m_parent == null ? 0 : m_parent.m_children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_parent) if (t == p) return true; return false; }
        public void DetachChildren() { foreach (var c in m_children.ToArray()) c.SetParent(null); }

        /// <summary>Finds a child by name, or by a path of names ("a/b/c"), among the direct children first.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                t = t.m_children.FirstOrDefault(c => !c.m_gameObject.m_destroyed && c.m_gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string path) => Find(path);

        public void Translate(Vector3 t, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(t) : t;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 euler, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(euler);
            if (relativeTo == Space.Self) m_localRotation = m_localRotation * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) m_localRotation = m_localRotation * q; else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            var d = (worldPosition - position).normalized;
            if (d == Vector3.zero) return;
            var yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
            var pitch = -(float)Math.Asin(d.y) * Mathf.Rad2Deg;
            rotation = Quaternion.Euler(pitch, yaw, 0);
        }

        public IEnumerator GetEnumerator() => m_children.ToList().GetEnumerator();
    }

    public sealed partial class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_anchoredPosition, m_sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Anchors and pivot are plain values in this stub and do not move or size the object,
        /// whereas in Unity they set where it sits relative to its parent.
        /// </summary>
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Unlike Unity, offsetMin and offsetMax are stored separately here and are not tied to
        /// anchoredPosition and sizeDelta.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// In this stub the anchored position is simply the local position's x and y, whereas Unity
        /// measures it from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(m_localPosition.x, m_localPosition.y); set => m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        public Vector3 anchoredPosition3D { get => m_localPosition; set => m_localPosition = value; }
        public Vector2 sizeDelta { get => m_sizeDelta; set => m_sizeDelta = value; }
        /// <summary>
        /// The size here is always sizeDelta, whereas in Unity anchors that stretch add part of the
        /// parent's size to it.
        /// </summary>
        public Rect rect => new Rect(-m_sizeDelta.x * pivot.x, -m_sizeDelta.y * pivot.y, m_sizeDelta.x, m_sizeDelta.y);
        public void SetSizeWithCurrentAnchors(Axis axis, float size) => m_sizeDelta = axis == Axis.Horizontal ? new Vector2(size, m_sizeDelta.y) : new Vector2(m_sizeDelta.x, size);
        /// <summary>
        /// Only the size is set in this stub, and the inset and edge are ignored, unlike Unity,
        /// which also moves the anchors and position to that edge.
        /// </summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size) => SetSizeWithCurrentAnchors(edge == Edge.Left || edge == Edge.Right ? Axis.Horizontal : Axis.Vertical, size);
        public void GetWorldCorners(Vector3[] corners)
        {
            var r = rect; var p = position;
            // Corners here are offsets from the world position that ignore rotation and scale,
            // unlike Unity, which applies the full world transform.
            corners[0] = p + new Vector3(r.x, r.y); corners[1] = p + new Vector3(r.x, r.y + r.height);
            corners[2] = p + new Vector3(r.x + r.width, r.y + r.height); corners[3] = p + new Vector3(r.x + r.width, r.y);
        }
        public enum Axis { Horizontal, Vertical }
        public enum Edge { Left, Right, Top, Bottom }
    }
}
