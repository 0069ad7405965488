// Stand-in for the LoopScrollRect asset (qiankanglai's Loop Scroll Rect; not the asset): a scroll list that
// makes a cell per item from a prefab and tells each cell its index ("ScrollCellIndex" message). Without
// geometry to scroll, every item from the start offset gets a cell; returned cells wait in a pool for reuse.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Where cells come from: the prefab at Resources/&lt;prefabName&gt;, and a pool of returned cells.</summary>
    [Serializable]
    public class LoopScrollPrefabSource
    {
        public string prefabName = "";
        public int poolSize = 5;

        [NonSerialized] readonly Stack<GameObject> m_pool = new Stack<GameObject>();
        [NonSerialized] GameObject m_prefab;

        public virtual GameObject GetObject()
        {
            while (m_pool.Count > 0)
            {
                var pooled = m_pool.Pop();
                if (pooled != null) { pooled.SetActive(true); return pooled; }
            }
            if (m_prefab == null)
            {
                if (string.IsNullOrEmpty(prefabName)) { Debug.LogError("LoopScrollRect: no prefabName set for the cells"); return null; }
                m_prefab = Resources.Load<GameObject>(prefabName);
                if (m_prefab == null) { Debug.LogError($"LoopScrollRect: no prefab '{prefabName}'"); return null; }
            }
            var go = Object.Instantiate(m_prefab);
            go.name = m_prefab.name;
            return go;
        }

        public virtual void ReturnObject(Transform go)
        {
            go.SendMessage("ScrollCellReturn", null, SendMessageOptions.DontRequireReceiver);
            go.gameObject.SetActive(false);
            m_pool.Push(go.gameObject);
        }
    }

    /// <summary>Hands an item to its cell.</summary>
    public abstract class LoopScrollDataSource
    {
        public abstract void ProvideData(Transform transform, int idx);
    }

    /// <summary>Sends "ScrollCellIndex"(index) to the cell (the asset's default).</summary>
    public class LoopScrollSendIndexSource : LoopScrollDataSource
    {
        public static readonly LoopScrollSendIndexSource Instance = new LoopScrollSendIndexSource();
        LoopScrollSendIndexSource() { }
        public override void ProvideData(Transform transform, int idx) => transform.SendMessage("ScrollCellIndex", idx);
    }

    /// <summary>Sends "ScrollCellContent"(item) with the item from an array.</summary>
    public class LoopScrollArraySource<T> : LoopScrollDataSource
    {
        readonly T[] m_objects;
        public LoopScrollArraySource(T[] objects) { m_objects = objects; }
        public override void ProvideData(Transform transform, int idx) => transform.SendMessage("ScrollCellContent", m_objects[idx]);
    }

    public abstract class LoopScrollRect : UIBehaviour
    {
        /// <summary>Cells made for an endless list (totalCount &lt; 0), since nothing scrolls here.</summary>
        public const int EndlessCellCount = 50;

        public LoopScrollPrefabSource prefabSource = new LoopScrollPrefabSource();
        /// <summary>Number of items; negative means an endless list.</summary>
        public int totalCount;
        [NonSerialized] public LoopScrollDataSource dataSource = LoopScrollSendIndexSource.Instance;
        public object[] objectsToFill { set => dataSource = new LoopScrollArraySource<object>(value); }
        public float threshold = 100;
        public bool reverseDirection;
        public float rubberScale = 1;
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal, vertical;

        [NonSerialized] protected int itemTypeStart;
        [NonSerialized] protected int itemTypeEnd;
        [NonSerialized] readonly List<Transform> m_cells = new List<Transform>();

        /// <summary>Index of the first item with a cell, and of the one past the last.</summary>
        public int FirstIndex => itemTypeStart;
        public int EndIndex => itemTypeEnd;
        public Vector2 normalizedPosition { get; set; }

        RectTransform Content => content != null ? content : (RectTransform)transform;

        /// <summary>Returns every cell to the pool.</summary>
        public void ClearCells()
        {
            foreach (var c in m_cells) if (c != null) prefabSource.ReturnObject(c);
            m_cells.Clear();
            itemTypeStart = itemTypeEnd = 0;
        }

        /// <summary>Hands each cell its item again (after the data changed, same count).</summary>
        public void RefreshCells()
        {
            for (int i = 0; i < m_cells.Count; i++)
            {
                int idx = itemTypeStart + i;
                if (m_cells[i] == null) continue;
                if (totalCount >= 0 && idx >= totalCount) m_cells[i].gameObject.SetActive(false);
                else { m_cells[i].gameObject.SetActive(true); dataSource.ProvideData(m_cells[i], idx); }
            }
        }

        /// <summary>Makes the cells again from item `offset` on.</summary>
        public void RefillCells(int offset = 0)
        {
            ClearCells();
            int start = Math.Max(0, offset);
            if (totalCount >= 0) start = Math.Min(start, totalCount);
            int end = totalCount >= 0 ? totalCount : start + EndlessCellCount;
            itemTypeStart = itemTypeEnd = start;
            for (int i = start; i < end; i++)
            {
                var go = prefabSource.GetObject();
                if (go == null) break;
                var t = go.transform;
                t.SetParent(Content, false);
                t.SetSiblingIndex(reverseDirection ? 0 : Content.childCount - 1);
                m_cells.Add(t);
                itemTypeEnd = i + 1;
                dataSource.ProvideData(t, i);
            }
            normalizedPosition = Vector2.zero;
        }

        /// <summary>Makes the cells so the list ends at its last item (the same cells here).</summary>
        public void RefillCellsFromEnd(int offset = 0)
        {
            RefillCells(totalCount >= 0 ? 0 : offset);
            normalizedPosition = Vector2.one;
        }

        /// <summary>Brings the item's cell into view: refills from that item if it has no cell.</summary>
        public void SrollToCell(int index, float speed)
        {
            if (totalCount >= 0 && (index < 0 || index >= totalCount)) { Debug.LogWarning($"LoopScrollRect: no item {index}"); return; }
            if (index < itemTypeStart || index >= itemTypeEnd) RefillCells(index);
        }
        public void ScrollToCell(int index, float speed) => SrollToCell(index, speed);

        public void StopMovement() { }
    }

    public class LoopVerticalScrollRect : LoopScrollRect
    {
        public LoopVerticalScrollRect() { vertical = true; }
    }

    public class LoopHorizontalScrollRect : LoopScrollRect
    {
        public LoopHorizontalScrollRect() { horizontal = true; }
    }
}
