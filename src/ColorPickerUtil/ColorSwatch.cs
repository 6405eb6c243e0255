/*
 * Keeps a list of colors shown on a set of child swatch buttons, where colors[i] is drawn by
 * buttons[i] and buttons past the list's end are hidden. Awake collects and indexes the buttons,
 * so it must run before any add, remove or pick call. Picking a button selects it, moves the
 * indicator onto it and passes its color to the target graphic and the event. Adding or removing
 * then acts on the selection, or on the end of the list when nothing is selected.
 */
namespace ColorPickerUtil
{
    public class ColorSwatch : UnityEngine.MonoBehaviour
    {
        public System.Collections.Generic.List<UnityEngine.Color> colors = new System.Collections.Generic.List<UnityEngine.Color>();

        [UnityEngine.SerializeField]
        private UnityEngine.Transform buttonHolder;

        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform indicator;

        public UnityEngine.UI.Image targetGraphic;

        public UnityEngine.UI.Image sourceGraphic;

        public ColorPickerColorEvent onPickColor;

        /// <summary>
        /// Filled in Awake; its length caps how many colors AddColor can append.
        /// </summary>
        private ColorSwatchButton[] buttons;

        /// <summary>
        /// Null means no selection, so AddColor and RemoveColor work on the end of the list.
        /// </summary>
        private ColorSwatchButton selectedButton;

        public void AddColor()
        {
            if (this.sourceGraphic == null)
            {
                return;
            }

            if (this.selectedButton == null)
            {
                // With a free button, the source color is appended and the next hidden button is
                // shown; for example, 3 colors and 8 buttons gives index 3.
                if (this.colors.Count < this.buttons.Length)
                {
                    this.colors.Add(this.sourceGraphic.color);
                    int newIndex = this.colors.Count - 1;
                    this.buttons[newIndex]
                        .SetColor(
                            this.sourceGraphic
                                .color);
                    this.buttons[newIndex]
                        .gameObject.SetActive(true);
                    return;
                }

                // When every button is in use, the last swatch is overwritten instead of growing
                // the list.
                int lastIndex = this.colors.Count - 1;
                this.colors[lastIndex] = this.sourceGraphic.color;
                this.buttons[lastIndex]
                    .SetColor(
                        this.sourceGraphic
                            .color);
            }
            else
            {
                // Editing a selected swatch replaces its color in place, then clears the
                // selection.
                this.colors[this.selectedButton.Index] =
                    this.sourceGraphic.color;
                this.selectedButton.SetColor(this.sourceGraphic.color);
                this.Deselect();
            }
        }

        public void Deselect()
        {
            this.selectedButton = null;
            this.indicator.gameObject.SetActive(false);
        }

        /// <summary>
        /// Re-syncs the buttons from startIndex after a removal shifted later colors down, and
        /// hides the buttons past the new count.
        /// </summary>
        private void UpdateButtons(int startIndex = 0)
        {
            for (int i = startIndex; i < this.buttons.Length; i++)
            {
                if (i < this.colors.Count)
                {
                    this.buttons[i]
                        .SetColor(
                            this.colors[i]);
                }
                else
                {
                    this.buttons[i]
                        .gameObject.SetActive(false);
                }
            }
        }

        public void OnPickColor(ColorSwatchButton button)
        {
            if (this.targetGraphic != null)
            {
                this.targetGraphic.color = this.colors[button.Index];
            }

            this.selectedButton = button;
            this.indicator.gameObject.SetActive(true);
            // Copying the button's anchored position places the indicator over it;
            // InitializeButtons sized the indicator to the grid cell.
            this.indicator.anchoredPosition = button.GetComponent<UnityEngine.RectTransform>()
                .anchoredPosition;
            this.onPickColor.Invoke(this.colors[button.Index]);
        }

        private void InitializeButtons()
        {
            // Passing true also finds inactive buttons, so hidden swatches get an index too.
            this.buttons = this.buttonHolder.GetComponentsInChildren<ColorSwatchButton>(true);
            for (int i = 0; i < this.buttons.Length; i++)
            {
                this.buttons[i].Initialize(this, i);
                if (i < this.colors.Count)
                {
                    this.buttons[i]
                        .SetColor(
                            this.colors[i]);
                }
                else
                {
                    this.buttons[i]
                        .gameObject.SetActive(false);
                }
            }

            this.indicator.sizeDelta =
                this.buttonHolder.GetComponent<UnityEngine.UI.GridLayoutGroup>().cellSize;
        }

        private void OnEnable()
        {
            // Each enable starts with no selection and a hidden indicator.
            this.Deselect();
        }

        public void RemoveColor()
        {
            if (this.selectedButton == null)
            {
                if (this.colors.Count > 0)
                {
                    int lastIndex = this.colors.Count - 1;
                    this.colors.RemoveAt(this.colors.Count - 1);
                    this.buttons[lastIndex].gameObject.SetActive(false);
                }

                return;
            }

            this.colors.RemoveAt(this.selectedButton.Index);
            // Removing index 2 of 5 colors shifts the rest left, so buttons 2 and 3 get the old
            // colors 3 and 4, and button 4 is hidden.
            this.UpdateButtons(this.selectedButton.Index);
            this.Deselect();
        }

        private void Awake()
        {
            this.InitializeButtons();
        }
    }
}
