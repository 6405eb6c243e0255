/*
 * Keeps a text field and a slider in sync both ways: slider changes are written into the field as
 * fixed-decimal text, and a submitted entry is parsed back into the slider. Awake wires every
 * listener once and needs an assigned SliderManager; without one it only logs a warning and skips
 * all setup. Whole-number sliders restrict the field to integers and force decimals to zero.
 */
using TMPro;
using UnityEngine;

namespace Michsky.MUIP
{
    [RequireComponent(typeof(CustomInputField))]
    public class SliderInput : MonoBehaviour
    {
        [Range(0, 4)] public int decimals = 1;
        [HeaderAttribute("Settings")]
        [Range(1, 10)] public int maxChar = 5;

        [HeaderAttribute("Resources")]
        [SerializeField] SliderManager sliderManager;

        CustomInputField inputField;
        TMP_InputField TextBox;

        void Awake()
        {
            inputField = gameObject.GetComponent<CustomInputField>();
            TextBox = inputField.inputText;

            if (sliderManager == null)
            {
                Debug.LogWarning("'Slider Manager' is missing!");
                return;
            }

            if (sliderManager.mainSlider.wholeNumbers == true)
            {
                TextBox.contentType = TMP_InputField.ContentType.IntegerNumber;
                decimals = 0;
            }

            TextBox.characterLimit = maxChar;
            // Leaving the field rewrites it from the slider's current value, so edits that were
            // never submitted are discarded.
            TextBox.onDeselect.AddListener(delegate { UpdateTextValue(sliderManager.mainSlider.value); });

            inputField.processSubmit = true;
            // Submitting leaves the typed text in the field instead of clearing it.
            inputField.clearOnSubmit = false;
            inputField.onSubmit.AddListener(delegate { SetFieldValue(); });

            sliderManager.mainSlider.onValueChanged.AddListener(UpdateTextValue);
            // Firing the event once right after subscribing fills the field with the slider's
            // starting value.
            sliderManager.mainSlider.onValueChanged.Invoke(sliderManager.mainSlider.value);
        }

        void UpdateTextValue(float value)
        {
            // For example, 3.14159 with decimals 2 becomes "3.14".
            if (decimals == 0) { TextBox.text = value.ToString("F0"); }
            else if (decimals == 1) { TextBox.text = value.ToString("F1"); }
            else if (decimals == 2) { TextBox.text = value.ToString("F2"); }
            else if (decimals == 3) { TextBox.text = value.ToString("F3"); }
            else if (decimals == 4) { TextBox.text = value.ToString("F4"); }
        }
      
        void SetFieldValue()
        {
            if (sliderManager.mainSlider.wholeNumbers == true)
            {
                sliderManager.mainSlider.value = int.Parse(TextBox.text);
            }
            else
            {
                sliderManager.mainSlider.value = float.Parse(TextBox.text);
            }

            // An entry above maxValue sets the slider to maxValue.
            if (float.Parse(TextBox.text) > sliderManager.mainSlider.maxValue)
            {
                sliderManager.mainSlider.value = sliderManager.mainSlider.maxValue;
            }
        }
    }
}
