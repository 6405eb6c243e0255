using UnityEngine;
using UnityEngine.UI;

namespace ColorPickerUtil
{
    /// <summary>
    /// Unity adds a Button when this component is added, and each Bind method and Initialize looks
    /// it up with GetComponent, so that lookup always finds one.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class ColorSwatchButton : MonoBehaviour
    {
        private ColorSwatch _swatch;
        private Button _button;
        private int _index;

#if UNUSED_VARIANTS
        /// <summary>
        /// Each handler passes this swatch itself, so the palette can read Index to tell which
        /// palette entry was pressed.
        /// </summary>
        private void OnClickShowByAltIndex()
        {
            _swatch.SelectSwatchShowIndicatorByAltIndex(this);
        }

        private void OnClickShowByLinkedButton()
        {
            _swatch.SelectSwatchShowIndicatorByLinkedButton(this);
        }
#endif

        private void OnClick()
        {
            _swatch.OnPickColor(this);
        }

#if UNUSED_VARIANTS
        private void OnClickShowByAltIndexChosen()
        {
            _swatch.SelectSwatchShowIndicatorByAltIndex(this);
        }

        private void OnClickHideByButtonIndex()
        {
            _swatch.SelectSwatchHideIndicatorByButtonIndex(this);
        }

        private void OnClickHideByAltButton()
        {
            _swatch.SelectSwatchHideIndicatorByAltButton(this);
        }

        private void OnClickShowByFinalIndex()
        {
            _swatch.SelectSwatchShowIndicatorByFinalIndex(this);
        }

        private void OnClickHideAltLink()
        {
            _swatch.SelectSwatchHideIndicatorAltLink(this);
        }

        private void OnClickShowByPanelLink()
        {
            _swatch.SelectSwatchShowIndicatorByPanelLink(this);
        }
#endif

        /// <summary>
        /// Index and GetIndex both return the place given at binding; it stays 0 until a bind call
        /// sets it.
        /// </summary>
        public int Index => _index;

        public int GetIndex()
        {
            return _index;
        }

        public void Initialize(ColorSwatch swatch, int index)
        {
            // The Button is cached only here and in the Bind methods, so SetColor and the Apply
            // methods need one of these to have run first; otherwise _button is null.
            _button = GetComponent<Button>();
            // AddListener appends and never replaces, so calling Initialize or any Bind method
            // twice on the same swatch makes one press notify the palette twice.
            _button.onClick.AddListener(OnClick);
            _swatch = swatch;
            _index = index;
        }
        /// <summary>
        /// All the colour setters write the same Image colour, so the last call wins whichever name
        /// was used.
        /// </summary>
        public void SetColor(Color color)
        {
            _button.image.color = color;
        }

        public void ApplyImageTint(Color color)
        {
            _button.image.color = color;
        }

        public void ApplyImageColor(Color color)
        {
            _button.image.color = color;
        }

        public void ApplyFadeColor(Color color)
        {
            _button.image.color = color;
        }

        public void ApplyGraphicColor(Color color)
        {
            _button.image.color = color;
        }

        public void ApplyButtonColor(Color color)
        {
            _button.image.color = color;
        }

#if UNUSED_VARIANTS
        /// <summary>
        /// Every Bind method stores the same palette and index as Initialize and differs only in
        /// which palette callback a press reaches; several pairs, such as BindHovered and
        /// BindHover, wire the same handler.
        /// </summary>
        public void BindSelected(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickShowByAltIndex);
            _swatch = swatch;
            _index = index;
        }

        public void BindDeselected(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickHideByAltButton);
            _swatch = swatch;
            _index = index;
        }

        public void BindFocused(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickHideByButtonIndex);
            _swatch = swatch;
            _index = index;
        }

        public void BindHovered(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickShowByFinalIndex);
            _swatch = swatch;
            _index = index;
        }

        public void BindHover(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickShowByFinalIndex);
            _swatch = swatch;
            _index = index;
        }

        public void BindExited(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickShowByPanelLink);
            _swatch = swatch;
            _index = index;
        }

        public void BindUnselected(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickHideByAltButton);
            _swatch = swatch;
            _index = index;
        }

        public void BindFocusFallback(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickHideByButtonIndex);
            _swatch = swatch;
            _index = index;
        }

        public void BindDragged(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickHideAltLink);
            _swatch = swatch;
            _index = index;
        }

        public void BindCancelled(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickShowByLinkedButton);
            _swatch = swatch;
            _index = index;
        }

        public void BindChosen(ColorSwatch swatch, int index)
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnClickShowByAltIndexChosen);
            _swatch = swatch;
            _index = index;
        }
#endif
    }
}
