// Stand-in for Unity's UI widgets (UnityEngine.UI): Selectable, ColorBlock, Button, Toggle, Slider,
// Scrollbar and ScrollRect. Values are clamped as Unity does; setting a value fires the change event only when
// it changes, the *WithoutNotify setters never fire it. Pointer events arrive through ExecuteEvents.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, pressedColor;

        public static ColorBlock defaultColorBlock => new ColorBlock
        {
            normalColor = new Color32(255, 255, 255, 255),
            pressedColor = new Color32(200, 200, 200, 255)
        };
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
        ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] private Graphic m_TargetGraphic;

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                // A widget that turns non-interactable gives up the selection.
                EventSystem es = EventSystem.current;
                if (!value && es != null && es.currentSelectedGameObject == gameObject) es.SetSelectedGameObject(null);
            }
        }

        public Transition transition { get => m_Transition; set => m_Transition = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
        public Image image { get => m_TargetGraphic as Image; set => m_TargetGraphic = value; }

        protected override void Awake()
        {
            if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>();
        }

        /// <summary>
        /// Only the flag counts here; Unity also returns false when a parent CanvasGroup blocks
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable() => m_Interactable;

        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }

        /// <summary>
        /// These handlers do nothing here, so no colour tint or sprite swap runs, unlike Unity,
        /// which moves the target graphic between its normal and pressed states.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    /// <summary>
    /// Presses here come only from left clicks; Unity's Button also presses on a submit event.
    /// </summary>
    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        private void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) Press();
        }
    }

    /// <summary>
    /// This stub keeps no toggle group and ignores submit events, unlike Unity's Toggle.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect { get => m_FillRect; set => m_FillRect = value; }
        public float minValue { get => m_MinValue; set { if (m_MinValue != value) { m_MinValue = value; Set(m_Value); } } }
        public float maxValue { get => m_MaxValue; set { if (m_MaxValue != value) { m_MaxValue = value; Set(m_Value); } } }
        public bool wholeNumbers { get => m_WholeNumbers; set { if (m_WholeNumbers != value) { m_WholeNumbers = value; Set(m_Value); } } }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }

        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        private float ClampValue(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            return m_WholeNumbers ? Mathf.Round(v) : v;
        }

        /// <summary>
        /// Nothing follows the value here, unlike Unity, which also resizes the fill, moves the
        /// handle and lets pointer drags set the value.
        /// </summary>
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float v = ClampValue(input);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(v);
        }
    }

    /// <summary>
    /// The handle never moves and pointer drags do nothing here, unlike Unity's Scrollbar.
    /// </summary>
    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
        public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>0..1.</summary>
        public float value { get => m_Value; set => Set(value, true); }

        public virtual void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool sendCallback)
        {
            float old = value;
            m_Value = Mathf.Clamp01(input);
            if (old == value) return;
            if (sendCallback) m_OnValueChanged.Invoke(value);
        }
    }

    /// <summary>Scrolls its content inside the viewport (by wheel or drag); a linked scrollbar and the content position
    /// follow each other.</summary>
    public class ScrollRect : UIBehaviour, IScrollHandler, IDragHandler
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        /// <summary>
        /// Only a horizontal scrollbar can be linked here; Unity's ScrollRect also links a vertical
        /// one.
        /// </summary>
        [SerializeField] private Scrollbar m_HorizontalScrollbar;
        [NonSerialized] private Scrollbar m_HookedH;

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public Scrollbar horizontalScrollbar { get => m_HorizontalScrollbar; set { m_HorizontalScrollbar = value; Hook(); } }

        private RectTransform viewRect => transform as RectTransform;

        // World-space start and length of a rect along one axis.
        private static void Span(RectTransform rt, int axis, out float min, out float size)
        {
            Rect r = rt.rect;
            float scale = axis == 0 ? rt.lossyScale.x : rt.lossyScale.y;
            min = (axis == 0 ? rt.position.x + r.xMin * scale : rt.position.y + r.yMin * scale);
            size = (axis == 0 ? r.width : r.height) * scale;
        }

        private float GetNormalized(int axis)
        {
            if (m_Content == null || viewRect == null) return 0f;
            Span(m_Content, axis, out float cMin, out float cSize);
            Span(viewRect, axis, out float vMin, out float vSize);
            float hidden = cSize - vSize;
            if (hidden < 0.0001f) return vMin > cMin ? 1f : 0f;
            return (vMin - cMin) / hidden;
        }

        private void SetNormalized(float value, int axis)
        {
            if (m_Content == null || viewRect == null) return;
            Span(m_Content, axis, out float cMin, out float cSize);
            Span(viewRect, axis, out float vMin, out float vSize);
            float hidden = cSize - vSize;
            if (hidden < 0f) hidden = 0f; // content smaller than the view stays at its start
            float shift = (vMin - value * hidden) - cMin;
            Transform parent = m_Content.parent;
            float parentScale = parent == null ? 1f : (axis == 0 ? parent.lossyScale.x : parent.lossyScale.y);
            if (parentScale == 0f || Mathf.Abs(shift) < 0.0001f) return;
            Vector2 p = m_Content.anchoredPosition;
            if (axis == 0) p.x += shift / parentScale; else p.y += shift / parentScale;
            m_Content.anchoredPosition = p;
        }

        private void OnHorizontalScrollbar(float v) => SetNormalized(v, 0);

        // Listens to the linked scrollbar while enabled, as Unity's ScrollRect does.
        private void Hook()
        {
            if (m_HookedH != null) m_HookedH.onValueChanged.RemoveListener(OnHorizontalScrollbar);
            m_HookedH = null;
            if (!IsActive()) return;
            m_HookedH = m_HorizontalScrollbar;
            if (m_HookedH != null) m_HookedH.onValueChanged.AddListener(OnHorizontalScrollbar);
        }

        protected override void OnEnable() { base.OnEnable(); Hook(); }

        protected override void OnDisable()
        {
            if (m_HookedH != null) m_HookedH.onValueChanged.RemoveListener(OnHorizontalScrollbar);
            m_HookedH = null;
            base.OnDisable();
        }

        // Keeps the scrollbar showing the content position and the visible share.
        protected virtual void LateUpdate()
        {
            if (m_Content == null || viewRect == null) return;
            UpdateBar(m_HorizontalScrollbar, 0);
        }

        private void UpdateBar(Scrollbar bar, int axis)
        {
            if (bar == null) return;
            Span(m_Content, axis, out _, out float cSize);
            Span(viewRect, axis, out _, out float vSize);
            bar.size = cSize > 0f ? Mathf.Clamp01(vSize / cSize) : 1f;
            bar.SetValueWithoutNotify(GetNormalized(axis));
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            Vector2 delta = data.scrollDelta;
            delta.y *= -1f;
            if (m_Vertical && !m_Horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0f; }
            if (m_Horizontal && !m_Vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0f; }
            Move(delta);
        }

        // The content follows the pointer.
        public virtual void OnDrag(PointerEventData data)
        {
            // Any mouse button drags here, by the raw screen delta; Unity drags only with the left
            // button and measures the pointer in the view's local space.
            if (IsActive() && m_Content != null) Move(data.delta);
        }

        /// <summary>
        /// Content is pulled back inside the view at once, as with Unity's Clamped movement type;
        /// Unity's default Elastic type overshoots and springs back, and there is no inertia here.
        /// </summary>
        private void Move(Vector2 delta)
        {
            Vector2 p = m_Content.anchoredPosition;
            if (m_Horizontal) p.x += delta.x;
            if (m_Vertical) p.y += delta.y;
            m_Content.anchoredPosition = p;
            if (m_Horizontal) SetNormalized(Mathf.Clamp01(GetNormalized(0)), 0);
            if (m_Vertical) SetNormalized(Mathf.Clamp01(GetNormalized(1)), 1);
        }
    }
}
