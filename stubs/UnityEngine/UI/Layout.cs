// Stand-in for Unity's UI auto layout (UnityEngine.UI): LayoutElement, Horizontal/Vertical/GridLayoutGroup,
// ContentSizeFitter and LayoutRebuilder. A group places its active children from its top-left corner: in a row
// (left to right), a column (top to bottom) or a grid, each child at its own size (its LayoutElement's preferred
// size when set) plus spacing. Children keep their sizes except in a grid (cellSize). Like Unity, a group lays
// out again when its children change (added, removed, shown, hidden, reordered, resized), at LateUpdate, or at
// once through LayoutRebuilder.ForceRebuildLayoutImmediate.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_MinWidth = -1f, m_MinHeight = -1f;
        [SerializeField] private float m_PreferredWidth = -1f, m_PreferredHeight = -1f;
        [SerializeField] private float m_FlexibleWidth = -1f, m_FlexibleHeight = -1f;

        public bool ignoreLayout { get => m_IgnoreLayout; set => m_IgnoreLayout = value; }
        public float minWidth { get => m_MinWidth; set => m_MinWidth = value; }
        public float minHeight { get => m_MinHeight; set => m_MinHeight = value; }
        public float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
        public float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
        public float flexibleWidth { get => m_FlexibleWidth; set => m_FlexibleWidth = value; }
        public float flexibleHeight { get => m_FlexibleHeight; set => m_FlexibleHeight = value; }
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
                var le = child.GetComponent<LayoutElement>();
                if (le != null && le.enabled && le.ignoreLayout) continue;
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
        public float spacing { get => m_Spacing; set { m_Spacing = value; MarkDirty(); } }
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

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected override void SetLayout(List<RectTransform> children)
        {
            float y = 0f, width = 0f;
            foreach (RectTransform child in children)
            {
                Vector2 size = ChildSize(child);
                Place(child, 0f, y, size);
                y += size.y + m_Spacing;
                width = Mathf.Max(width, size.x);
            }
            contentSize = new Vector2(width, children.Count > 0 ? y - m_Spacing : 0f);
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible = 0, FixedColumnCount = 1, FixedRowCount = 2 }

        [SerializeField] private Vector2 m_CellSize = new Vector2(100f, 100f);
        [SerializeField] private Vector2 m_Spacing = Vector2.zero;
        [SerializeField] private Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] private int m_ConstraintCount = 2;

        public Vector2 cellSize { get => m_CellSize; set { m_CellSize = value; MarkDirty(); } }
        public Vector2 spacing { get => m_Spacing; set { m_Spacing = value; MarkDirty(); } }
        public Constraint constraint { get => m_Constraint; set { m_Constraint = value; MarkDirty(); } }
        public int constraintCount { get => m_ConstraintCount; set { m_ConstraintCount = Mathf.Max(1, value); MarkDirty(); } }

        protected override void SetLayout(List<RectTransform> children)
        {
            int n = children.Count;
            int columns;
            if (m_Constraint == Constraint.FixedColumnCount) columns = m_ConstraintCount;
            else if (m_Constraint == Constraint.FixedRowCount) columns = Mathf.CeilToInt(n / (float)m_ConstraintCount);
            else
            {
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                columns = Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x));
            }
            columns = Mathf.Max(1, columns);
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
        [SerializeField] private FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit { get => m_HorizontalFit; set => m_HorizontalFit = value; }
        public FitMode verticalFit { get => m_VerticalFit; set => m_VerticalFit = value; }

        internal void Fit(Vector2 size)
        {
            var rt = transform as RectTransform;
            if (rt == null) return;
            var parent = rt.parent as RectTransform;
            Vector2 parentSize = parent != null ? parent.rect.size : Vector2.zero;
            Vector2 delta = rt.sizeDelta;
            // sizeDelta is the size minus the part the anchors already stretch over.
            if (m_HorizontalFit != FitMode.Unconstrained) delta.x = size.x - parentSize.x * (rt.anchorMax.x - rt.anchorMin.x);
            if (m_VerticalFit != FitMode.Unconstrained) delta.y = size.y - parentSize.y * (rt.anchorMax.y - rt.anchorMin.y);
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

        /// <summary>Has the groups on rect and above it lay out again at the next LateUpdate.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        {
            for (Transform t = rect; t != null; t = t.parent)
            {
                var g = t.GetComponent<LayoutGroup>();
                if (g != null) g.MarkDirty();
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
