// Stand-in for TextMesh Pro (TMPro): TMP_Text/TextMeshProUGUI keep the text they show; TMP_InputField (text,
// focus, validation, change/end-edit/deselect events) and TMP_Dropdown (options, value).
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
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public TMP_FontAsset font { get => m_fontAsset; set => m_fontAsset = value; }
        public FontStyles fontStyle { get => m_fontStyle; set => m_fontStyle = value; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        /// <summary>Inserts ch into text at pos (advancing pos) and returns it, or returns '\0' to reject it.</summary>
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
        public enum CharacterValidation { None, Digit, Integer, Decimal, Alphanumeric, Name, Regex, EmailAddress, CustomValidator }

        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SelectionEvent : UnityEvent<string> { }

        [SerializeField] protected TMP_Text m_TextComponent;
        [SerializeField] private ContentType m_ContentType = ContentType.Standard;
        [SerializeField] private LineType m_LineType = LineType.SingleLine;
        [SerializeField] private CharacterValidation m_CharacterValidation = CharacterValidation.None;
        [SerializeField] private TMP_InputValidator m_InputValidator;
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] protected string m_Text = "";
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] private SelectionEvent m_OnDeselect = new SelectionEvent();
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [NonSerialized] private bool m_IsFocused;

        public string text { get => m_Text; set => SetText(value, true); }
        public void SetTextWithoutNotify(string input) => SetText(input, false);

        public TMP_Text textComponent { get => m_TextComponent; set { m_TextComponent = value; UpdateLabel(); } }
        public LineType lineType { get => m_LineType; set => m_LineType = value; }
        public int characterLimit { get => m_CharacterLimit; set => m_CharacterLimit = Math.Max(0, value); }
        public bool isFocused => m_IsFocused;

        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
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
            UpdateLabel();
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        /// <summary>Shows the text (starred for passwords) in the text component.</summary>
        private void UpdateLabel()
        {
            if (m_TextComponent != null)
                m_TextComponent.text = m_ContentType == ContentType.Password ? new string('*', m_Text.Length) : m_Text;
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
            // The focus is taken at once here, so isFocused is true as soon as this returns;
            // TMP_InputField in TextMesh Pro only marks the field for activation and takes the
            // focus in its next LateUpdate.
            if (!IsActive() || !IsInteractable() || m_IsFocused) return;
            EventSystem es = EventSystem.current;
            if (es != null && es.currentSelectedGameObject != gameObject) es.SetSelectedGameObject(gameObject);
            m_IsFocused = true;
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
            ActivateInputField();
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            DeactivateInputField();
            base.OnDeselect(eventData);
            m_OnDeselect.Invoke(m_Text);
        }

        /// <summary>As a user would: focuses the field, replaces its text by typing <paramref name="input"/> character by
        /// character through the field's validation and limit, and presses Enter (onEndEdit). False when the field
        /// cannot take input.</summary>
        public bool TypeText(string input)
        {
            if (!IsActive() || !IsInteractable()) return false;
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
            DeactivateInputField();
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
                // Name validation here accepts the letter as typed; TextMesh Pro's Name validation
                // also changes its case, upper at the start of a word and lower inside one.
                case CharacterValidation.Name: return char.IsLetter(ch) || ch == ' ' || ch == '\'' || ch == '-';
                case CharacterValidation.EmailAddress: return char.IsLetterOrDigit(ch) || "!#$%&'*+-/=?^_`{|}~.@".IndexOf(ch) >= 0;
                default: return true;
            }
        }
    }

    /// <summary>
    /// This stub implements only the click handler; TextMesh Pro's TMP_Dropdown also handles submit
    /// and cancel events, so a submit sent to this stub does not open the list.
    /// </summary>
    public class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;

            public string text { get => m_Text; set => m_Text = value; }

            public OptionData(string text) { m_Text = text; }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] private int m_Value;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private DropdownEvent m_OnValueChanged = new DropdownEvent();
        [NonSerialized] private bool m_Expanded;

        public List<OptionData> options => m_Options ??= new List<OptionData>();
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
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        /// <summary>Nothing is drawn, so there is no caption to refresh: the chosen option is options[value].</summary>
        public void RefreshShownValue() { }

        public void AddOptions(List<string> newOptions)
        {
            foreach (string s in newOptions) options.Add(new OptionData(s));
        }

        /// <summary>Opens the option list (only the state is kept; nothing is drawn).</summary>
        public void Show()
        {
            if (IsActive() && IsInteractable()) m_Expanded = true;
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
    }
}
