// Stand-in for Unity's UI auto layout (UnityEngine.UI): LayoutElement, Horizontal/GridLayoutGroup,
// ContentSizeFitter and LayoutRebuilder. A group places its active children from its top-left corner: in a row
// (left to right) or a grid, each child at its own size (its LayoutElement's preferred size when set) plus spacing.
// Children keep their sizes except in a grid (cellSize). Like Unity, a group lays out again when its children change
// (added, removed, shown, hidden, reordered, resized), at LateUpdate, or at once through
// LayoutRebuilder.ForceRebuildLayoutImmediate.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private float m_PreferredWidth = -1f, m_PreferredHeight = -1f;

        public float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
        public float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        [NonSerialized] private int m_Signature;
        [NonSerialized] private bool m_Dirty = true;

        /// <summary>Size of the laid-out children with spacing, as found by the last layout.</summary>
        public Vector2 contentSize { get; protected set; }

        protected RectTransform rectTransform => transform as RectTransform;

        protected List<RectTransform> LayoutChildren()
        {
            var list = new List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i) as RectTransform;
                if (child == null || !child.gameObject.activeSelf) continue;
                list.Add(child);
            }
            return list;
        }

        protected static Vector2 ChildSize(RectTransform child)
        {
            Vector2 size = child.sizeDelta;
            var le = child.GetComponent<LayoutElement>();
            if (le != null && le.enabled)
            {
                if (le.preferredWidth >= 0f) size.x = le.preferredWidth;
                if (le.preferredHeight >= 0f) size.y = le.preferredHeight;
            }
            return size;
        }

        /// <summary>Puts a child at (x, y) measured right and down from this rect's top-left corner.</summary>
        protected static void Place(RectTransform child, float x, float y, Vector2 size)
        {
            child.anchorMin = new Vector2(0f, 1f);
            child.anchorMax = new Vector2(0f, 1f);
            child.sizeDelta = size;
            Vector2 pivot = child.pivot;
            child.anchoredPosition = new Vector2(x + size.x * pivot.x, -(y + size.y * (1f - pivot.y)));
        }

        protected abstract void SetLayout(List<RectTransform> children);

        private int Signature()
        {
            var hash = new HashCode();
            hash.Add(transform.childCount);
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i) as RectTransform;
                if (child == null) continue;
                hash.Add(child.GetInstanceID());
                hash.Add(child.gameObject.activeSelf);
                hash.Add(ChildSize(child));
            }
            if (rectTransform != null) hash.Add(rectTransform.rect.size);
            return hash.ToHashCode();
        }

        public void MarkDirty() => m_Dirty = true;

        /// <summary>Lays out the children now, then lets a ContentSizeFitter on this object fit the result.</summary>
        public void Rebuild()
        {
            SetLayout(LayoutChildren());
            var fitter = GetComponent<ContentSizeFitter>();
            if (fitter != null && fitter.enabled) fitter.Fit(contentSize);
            m_Signature = Signature();
            m_Dirty = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_Dirty = true;
        }

        protected virtual void LateUpdate()
        {
            if (m_Dirty || Signature() != m_Signature) Rebuild();
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override void SetLayout(List<RectTransform> children)
        {
            float x = 0f, height = 0f;
            foreach (RectTransform child in children)
            {
                Vector2 size = ChildSize(child);
                Place(child, x, 0f, size);
                x += size.x + m_Spacing;
                height = Mathf.Max(height, size.y);
            }
            contentSize = new Vector2(children.Count > 0 ? x - m_Spacing : 0f, height);
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize { get => m_CellSize; set { m_CellSize = value; MarkDirty(); } }

        protected override void SetLayout(List<RectTransform> children)
        {
            int n = children.Count;
            float width = rectTransform != null ? rectTransform.rect.width : 0f;
            int columns = Mathf.Max(1, Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            for (int i = 0; i < n; i++)
            {
                Place(children[i], (i % columns) * (m_CellSize.x + m_Spacing.x), (i / columns) * (m_CellSize.y + m_Spacing.y), m_CellSize);
            }
            int rows = n == 0 ? 0 : (n + columns - 1) / columns;
            int usedColumns = Mathf.Min(n, columns);
            contentSize = new Vector2(usedColumns * m_CellSize.x + Mathf.Max(0, usedColumns - 1) * m_Spacing.x,
                rows * m_CellSize.y + Mathf.Max(0, rows - 1) * m_Spacing.y);
        }
    }

    /// <summary>Resizes its rect to the size of the layout group on the same object.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained = 0, MinSize = 1, PreferredSize = 2 }

        [SerializeField] private FitMode m_HorizontalFit = FitMode.Unconstrained;

        public FitMode horizontalFit { get => m_HorizontalFit; set => m_HorizontalFit = value; }

        internal void Fit(Vector2 size)
        {
            var rt = transform as RectTransform;
            if (rt == null) return;
            var parent = rt.parent as RectTransform;
            Vector2 parentSize = parent != null ? parent.rect.size : Vector2.zero;
            Vector2 delta = rt.sizeDelta;
            // sizeDelta is the size minus the part the anchors already stretch over.
            if (m_HorizontalFit != FitMode.Unconstrained) delta.x = size.x - parentSize.x * (rt.anchorMax.x - rt.anchorMin.x);
            rt.sizeDelta = delta;
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>Lays out every group under <paramref name="layoutRoot"/> now, innermost first.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            var groups = new List<LayoutGroup>(layoutRoot.GetComponentsInChildren<LayoutGroup>());
            groups.Sort((a, b) => Depth(b.transform).CompareTo(Depth(a.transform)));
            foreach (LayoutGroup g in groups)
            {
                if (g.enabled) g.Rebuild();
            }
        }

        private static int Depth(Transform t)
        {
            int d = 0;
            for (; t.parent != null; t = t.parent) d++;
            return d;
        }
    }
}
