// Stand-in for UnityEngine.Transform, RectTransform and RectTransformUtility: the parent/child hierarchy with child
// order, Find by path, local and world position/rotation/scale (world = parent world + parent scale * local; rotation
// does not move children), RectTransform anchors/pivot/sizeDelta with rect computed from the parent's rect (a root
// RectTransform with a Canvas covers the screen like an overlay canvas), and the screen-space-overlay point helpers (world units = pixels).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        protected Transform() { }

        public Transform parent { get => m_Parent; set => SetParent(value); }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (var t = p; t is not null; t = t.m_Parent)
                if (ReferenceEquals(t, this)) { Debug.LogError("Cannot make a Transform the child of itself or its children."); return; }
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p is null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            GameObject.UpdateActive(gameObject);
        }
        internal void SetParentRaw(Transform p)
        {
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
        }

        /// <summary>
        /// Root transforms always report sibling index 0 here, and SetSiblingIndex does nothing on
        /// a root. In Unity, root objects are ordered among the scene's root objects and can be
        /// reordered.
        /// </summary>
        public int GetSiblingIndex() => m_Parent is null ? 0 : m_Parent.m_Children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (m_Parent is null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in cur.m_Children) if (c.name == part) { next = c; break; }
                if (next is null) return null;
                cur = next;
            }
            return cur;
        }
        public bool IsChildOf(Transform p)
        {
            for (var t = this; t is not null; t = t.m_Parent) if (ReferenceEquals(t, p)) return true;
            return false;
        }
        public void DetachChildren()
        {
            foreach (var c in m_Children.ToArray()) c.SetParent(null);
        }

        public virtual Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent is null) return m_LocalScale;
                var p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }
        public Vector3 position
        {
            // World position ignores every parent rotation: for example, a local position of
            // (1,0,0) under a parent at (5,0,0) with scale 2 gives (7,0,0) whatever the parent's
            // rotation. Unity would rotate the offset by the parent's rotation; the lossyScale
            // above likewise ignores rotation.
            get
            {
                var lp = localPosition;
                if (m_Parent is null) return lp;
                Vector3 pp = m_Parent.position, s = m_Parent.lossyScale;
                return new Vector3(pp.x + lp.x * s.x, pp.y + lp.y * s.y, pp.z + lp.z * s.z);
            }
            set
            {
                if (m_Parent is null) { localPosition = value; return; }
                Vector3 pp = m_Parent.position, s = m_Parent.lossyScale;
                localPosition = new Vector3(Div(value.x - pp.x, s.x), Div(value.y - pp.y, s.y), Div(value.z - pp.z, s.z));
            }
        }
        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : Mul(m_Parent.rotation, m_LocalRotation);
            set
            {
                if (m_Parent is null) { m_LocalRotation = value; return; }
                var p = m_Parent.rotation;
                m_LocalRotation = Mul(new Quaternion(-p.x, -p.y, -p.z, p.w), value);
            }
        }

        internal virtual void CopyLocalFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition; m_LocalRotation = src.m_LocalRotation; m_LocalScale = src.m_LocalScale;
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;
        static Quaternion Mul(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f), m_AnchoredPosition;
        float m_LocalZ;

        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
        public Vector2 pivot { get => m_Pivot; set => m_Pivot = value; }
        public Vector2 sizeDelta { get => ScreenRoot ? new Vector2(Screen.width, Screen.height) : m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }

        // A root with a Canvas is driven like an overlay canvas: screen-sized, its pivot at the screen's matching point.
        bool ScreenRoot => m_Parent is null && m_GameObject is not null && m_GameObject.GetComponent<Canvas>() is not null;
        // The parent's rect in the parent's local space; nothing (a point at the origin) for a root.
        Rect ParentRect => m_Parent is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f);

        public Rect rect
        {
            get
            {
                var pr = ParentRect;
                Vector2 sd = sizeDelta;
                float w = pr.width * (m_AnchorMax.x - m_AnchorMin.x) + sd.x;
                float h = pr.height * (m_AnchorMax.y - m_AnchorMin.y) + sd.y;
                return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
            }
        }

        // localPosition = anchor reference point in the parent's rect + anchoredPosition.
        Vector2 AnchorReference()
        {
            var pr = ParentRect;
            return new Vector2(pr.x + pr.width * Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
                               pr.y + pr.height * Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
        }
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public override Vector3 localPosition
        {
            get
            {
                if (ScreenRoot) return new Vector3(Screen.width * m_Pivot.x, Screen.height * m_Pivot.y, m_LocalZ);
                var r = AnchorReference();
                return new Vector3(r.x + m_AnchoredPosition.x, r.y + m_AnchoredPosition.y, m_LocalZ);
            }
            set { var r = AnchorReference(); m_AnchoredPosition = new Vector2(value.x - r.x, value.y - r.y); m_LocalZ = value.z; }
        }

        internal override void CopyLocalFrom(Transform src)
        {
            base.CopyLocalFrom(src);
            if (src is RectTransform r)
            {
                m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_Pivot = r.m_Pivot;
                m_SizeDelta = r.m_SizeDelta; m_AnchoredPosition = r.m_AnchoredPosition; m_LocalZ = r.m_LocalZ;
            }
        }
    }

    // Screen-space-overlay semantics: a world position is a screen pixel; the camera argument is ignored.
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The local point is only offset and scaled, with no account taken of the rect's
            // rotation, unlike Unity, which maps the point through the rect's full transform.
            Vector3 p = rect.position, s = rect.lossyScale;
            if (s.x == 0f || s.y == 0f) { localPoint = new Vector2(0f, 0f); return false; }
            localPoint = new Vector2((screenPoint.x - p.x) / s.x, (screenPoint.y - p.y) / s.y);
            return true;
        }
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var lp)) return false;
            var r = rect.rect;
            return lp.x >= r.x && lp.x <= r.x + r.width && lp.y >= r.y && lp.y <= r.y + r.height;
        }
    }
}
