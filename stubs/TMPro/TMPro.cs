// Stand-in for TextMesh Pro (TMPro): TMP_Text/TextMeshProUGUI keep the text they show; TMP_InputField (text,
// focus, validation, change/end-edit/submit/select/deselect events) and TMP_Dropdown (options, value, caption).
// Setting text/value from code fires onValueChanged only on a change; the *WithoutNotify setters never do.
// TMP_InputField.TypeText is the player's way to type into a field as a user would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    [Flags]
    public enum FontStyles
    {
        Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32,
        Strikethrough = 64, Superscript = 128, Subscript = 256, Highlight = 512
    }

    public class TMP_FontAsset : ScriptableObject { }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        /// <summary>Inserts ch into text at pos (advancing pos) and returns it, or returns '\0' to reject it.</summary>
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Selectable, ISubmitHandler
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum CharacterValidation { None, Digit, Integer, Decimal, Alphanumeric, Name, Regex, EmailAddress, CustomValidator }

        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] private TMP_InputValidator m_InputValidator;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private bool m_ReadOnly;
        [SerializeField] private bool m_ShouldActivateOnSelect = true;
        [SerializeField] protected string m_Text = "";
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private SelectionEvent m_OnSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] private bool m_IsFocused;
        [NonSerialized] private int m_CaretPosition;

        public string text { get => m_Text; set => SetText(value, true); }
        public void SetTextWithoutNotify(string input) => SetText(input, false);

        public TMP_Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }
        public Graphic placeholder { get => m_Placeholder; set { m_Placeholder = value; UpdateLabel(); } }
        public LineType lineType { get => m_LineType; set => m_LineType = value; }
        public CharacterValidation characterValidation { get => m_CharacterValidation; set => m_CharacterValidation = value; }
        public int characterLimit { get => m_CharacterLimit; set => m_CharacterLimit = Math.Max(0, value); }
        public bool readOnly { get => m_ReadOnly; set => m_ReadOnly = value; }
        public bool shouldActivateOnSelect { get => m_ShouldActivateOnSelect; set => m_ShouldActivateOnSelect = value; }
        public bool isFocused => m_IsFocused;
        public int caretPosition { get => m_CaretPosition; set => m_CaretPosition = Mathf.Clamp(value, 0, m_Text.Length); }

        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }
        public SelectionEvent onSelect { get => m_OnSelect; set => m_OnSelect = value; }
        public SelectionEvent onDeselect { get => m_OnDeselect; set => m_OnDeselect = value; }
        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        /// <summary>A custom validator takes over the character checks.</summary>
        public TMP_InputValidator inputValidator
        {
            get => m_InputValidator;
            set
            {
                m_InputValidator = value;
                if (value != null) m_CharacterValidation = CharacterValidation.CustomValidator;
            }
        }

        /// <summary>Setting the content type sets the character validation that goes with it.</summary>
        public ContentType contentType
        {
            get => m_ContentType;
            set
            {
                m_ContentType = value;
                switch (value)
                {
                    case ContentType.Standard: case ContentType.Autocorrected: case ContentType.Password:
                        m_CharacterValidation = CharacterValidation.None; break;
                    case ContentType.IntegerNumber: m_CharacterValidation = CharacterValidation.Integer; break;
                    case ContentType.DecimalNumber: m_CharacterValidation = CharacterValidation.Decimal; break;
                    case ContentType.Alphanumeric: m_CharacterValidation = CharacterValidation.Alphanumeric; break;
                    case ContentType.Name: m_CharacterValidation = CharacterValidation.Name; break;
                    case ContentType.EmailAddress: m_CharacterValidation = CharacterValidation.EmailAddress; break;
                    case ContentType.Pin: m_CharacterValidation = CharacterValidation.Digit; break;
                }
                if (value != ContentType.Standard && value != ContentType.Autocorrected && value != ContentType.Custom) m_LineType = LineType.SingleLine;
                UpdateLabel();
            }
        }

        protected virtual void SetText(string value, bool sendCallback)
        {
            value = (value ?? "").Replace("\0", "");
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            m_CaretPosition = Math.Min(m_CaretPosition, m_Text.Length);
            UpdateLabel();
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        /// <summary>Shows the text (starred for passwords) in the text component; the placeholder only when empty.</summary>
        private void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_ContentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
            if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0;
        }

        public void ForceLabelUpdate() => UpdateLabel();

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        protected override void OnDisable()
        {
            m_IsFocused = false;
            base.OnDisable();
        }

        /// <summary>Selects the field and gives it the keyboard focus.</summary>
        public void ActivateInputField()
        {
            if (!IsActive() || !IsInteractable() || m_IsFocused) return;
            EventSystem es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject != gameObject) es.SetSelectedGameObject(gameObject);
            m_IsFocused = true;
            m_CaretPosition = m_Text.Length;
        }

        /// <summary>Ends the edit: drops the focus and raises onEndEdit.</summary>
        public void DeactivateInputField()
        {
            if (!m_IsFocused) return;
            m_IsFocused = false;
            m_OnEndEdit.Invoke(m_Text);
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            m_OnSelect.Invoke(m_Text);
            if (m_ShouldActivateOnSelect) ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
            m_OnDeselect.Invoke(m_Text);
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsActive() && IsInteractable() && !m_IsFocused) ActivateInputField();
        }

        /// <summary>As a user would: focuses the field, replaces its text by typing <paramref name="input"/> character by
        /// character through the field's validation and limit, and, with submit, presses Enter (onSubmit, then
        /// onEndEdit). False when the field cannot take input.</summary>
        public bool TypeText(string input, bool submit = true)
        {
            if (!IsActive() || !IsInteractable() || m_ReadOnly) return false;
            ActivateInputField();
            string typed = "";
            int pos = 0;
            foreach (char ch in input ?? "")
            {
                if (m_CharacterLimit > 0 && typed.Length >= m_CharacterLimit) break;
                if ((ch == '\n' || ch == '\r') && m_LineType != LineType.MultiLineNewline) continue;
                if (m_CharacterValidation == CharacterValidation.CustomValidator && m_InputValidator != null)
                {
                    m_InputValidator.Validate(ref typed, ref pos, ch);
                }
                else if (Accepts(typed, pos, ch))
                {
                    typed = typed.Insert(pos, ch.ToString());
                    pos++;
                }
            }
            SetText(typed, true);
            m_CaretPosition = Math.Min(pos, m_Text.Length);
            if (submit)
            {
                m_OnSubmit.Invoke(m_Text);
                DeactivateInputField();
            }
            return true;
        }

        private bool Accepts(string t, int pos, char ch)
        {
            switch (m_CharacterValidation)
            {
                case CharacterValidation.Digit: return char.IsDigit(ch);
                case CharacterValidation.Integer: return char.IsDigit(ch) || (ch == '-' && pos == 0 && !t.Contains('-'));
                case CharacterValidation.Decimal:
                    return char.IsDigit(ch) || (ch == '-' && pos == 0 && !t.Contains('-')) || (ch == '.' && !t.Contains('.'));
                case CharacterValidation.Alphanumeric: return char.IsLetterOrDigit(ch);
                case CharacterValidation.Name: return char.IsLetter(ch) || ch == ' ' || ch == '\'' || ch == '-';
                case CharacterValidation.EmailAddress: return char.IsLetterOrDigit(ch) || "!#$%&'*+-/=?^_`{|}~.@".IndexOf(ch) >= 0;
                default: return true;
            }
        }
    }

    public class TMP_Dropdown : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;

            public string text { get => m_Text; set => m_Text = value; }
            public Sprite image { get => m_Image; set => m_Image = value; }

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private RectTransform m_Template;
        [SerializeField] private TMP_Text m_CaptionText;
        [SerializeField] private Image m_CaptionImage;
        [SerializeField] private TMP_Text m_ItemText;
        [SerializeField] private Image m_ItemImage;
        [SerializeField] private int m_Value;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        [NonSerialized] private bool m_Expanded;

        public RectTransform template { get => m_Template; set => m_Template = value; }
        public TMP_Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public Image captionImage { get => m_CaptionImage; set { m_CaptionImage = value; RefreshShownValue(); } }
        public TMP_Text itemText { get => m_ItemText; set => m_ItemText = value; }
        public Image itemImage { get => m_ItemImage; set => m_ItemImage = value; }
        public List<OptionData> options { get => m_Options ??= new List<OptionData>(); set { m_Options = value; RefreshShownValue(); } }
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public bool IsExpanded => m_Expanded;

        /// <summary>Index of the chosen option, kept within the options (-1 only when there are none).</summary>
        public int value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(int input) => Set(input, false);

        private void Set(int v, bool sendCallback)
        {
            if (v < 0) v = 0;
            if (v > options.Count - 1) v = options.Count - 1;
            if (m_Value == v) return;
            m_Value = v;
            RefreshShownValue();
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        /// <summary>Puts the chosen option's text and image into the caption.</summary>
        public void RefreshShownValue()
        {
            OptionData data = m_Value >= 0 && m_Value < options.Count ? options[m_Value] : null;
            if (m_CaptionText != null) m_CaptionText.text = data?.text ?? "";
            if (m_CaptionImage != null)
            {
                m_CaptionImage.sprite = data?.image;
                m_CaptionImage.enabled = m_CaptionImage.sprite != null;
            }
        }

        public void AddOptions(List<OptionData> newOptions)
        {
            options.AddRange(newOptions);
            RefreshShownValue();
        }

        public void AddOptions(List<string> newOptions)
        {
            foreach (string s in newOptions) options.Add(new OptionData(s));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        /// <summary>Opens the option list (only the state is kept; nothing is drawn).</summary>
        public void Show()
        {
            if (IsActive() && IsInteractable()) m_Expanded = true;
        }

        public void Hide() => m_Expanded = false;

        protected override void Start()
        {
            base.Start();
            RefreshShownValue();
        }

        protected override void OnDisable()
        {
            m_Expanded = false;
            base.OnDisable();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left) Show();
        }

        public virtual void OnSubmit(BaseEventData eventData) => Show();
    }
}
