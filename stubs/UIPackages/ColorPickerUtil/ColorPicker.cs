// Stands in for ColorPicker and its event classes from the ColorPickerUtil package (the other parts are in
// src/ColorPickerUtil). Written from the callers: ColorPickingButton seeds it (BKNCLINHAPB) and listens to
// onEndPick/onCancel; PickArea draws the gradient for PickerMode and reports its xy. The bar is a plain Slider
// (0..1) holding the fixed channel; colours go through the src models HsvColor, LabColor and HexColor.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ColorPickerUtil
{
    [Serializable]
    public class ColorPickerColorEvent : UnityEvent<Color> { }

    [Serializable]
    public class ColorPickerVector2Event : UnityEvent<Vector2> { }

    public class ColorPicker : MonoBehaviour
    {
        // The channel the bar holds; the area sweeps the other two (axes as in PickArea.Refresh).
        public enum PickerMode { HSV_H, HSV_S, HSV_V, RGB_R, RGB_G, RGB_B, Lab_L, Lab_a, Lab_b }

        public PickerMode mode;
        public PickArea pickArea;
        public Slider pickBar;
        public Image currentColorImage;
        public Image newColorImage;
        public TMP_InputField hexInput;
        public ColorSwatch colorSwatch;
        public ColorPickerColorEvent onEndPick = new ColorPickerColorEvent();
        public UnityEvent onCancel = new UnityEvent();

        Color currentColor = Color.white;
        Color newColor = Color.white;
        float barValue;
        Vector2 areaValue;
        // The parts already listened to, so parts assigned after Awake are still wired once.
        PickArea wiredArea;
        Slider wiredBar;
        TMP_InputField wiredHex;
        ColorSwatch wiredSwatch;

        /// <summary>The colour the picker starts from; setting it also makes it the new colour.</summary>
        public Color BKNCLINHAPB
        {
            get { return currentColor; }
            set
            {
                currentColor = value;
                if (currentColorImage != null) currentColorImage.color = value;
                SetNewColor(value);
            }
        }

        void Awake() { Wire(); }

        void Start() { Wire(); }

        void Wire()
        {
            if (pickArea != null && pickArea != wiredArea)
            {
                wiredArea = pickArea;
                if (pickArea.onValueChanged == null) pickArea.onValueChanged = new ColorPickerVector2Event();
                pickArea.onValueChanged.AddListener(OnAreaChanged);
            }
            if (pickBar != null && pickBar != wiredBar)
            {
                wiredBar = pickBar;
                pickBar.onValueChanged.AddListener(OnBarChanged);
            }
            if (hexInput != null && hexInput != wiredHex)
            {
                wiredHex = hexInput;
                hexInput.onEndEdit.AddListener(t => SetNewColor(new HexColor(t.Trim().TrimStart('#'), newColor.a).GetColorFromHex13()));
            }
            if (colorSwatch != null && colorSwatch != wiredSwatch)
            {
                wiredSwatch = colorSwatch;
                colorSwatch.targetGraphic = null;
                colorSwatch.sourceGraphic = newColorImage;
                if (colorSwatch.onPickColor == null) colorSwatch.onPickColor = new ColorPickerColorEvent();
                colorSwatch.onPickColor.AddListener(SetNewColor);
            }
        }

        public void SetNewColor(Color color)
        {
            Wire();
            newColor = color;
            var hsv = new HsvColor(color);
            var lab = new LabColor(color);
            switch (mode)
            {
                case PickerMode.HSV_H: barValue = hsv.Hue / 360f; areaValue = new Vector2(hsv.Saturation, hsv.Value); break;
                case PickerMode.HSV_S: barValue = hsv.Saturation; areaValue = new Vector2(hsv.Hue / 360f, hsv.Value); break;
                case PickerMode.HSV_V: barValue = hsv.Value; areaValue = new Vector2(hsv.Hue / 360f, hsv.Saturation); break;
                case PickerMode.RGB_R: barValue = color.r; areaValue = new Vector2(color.b, color.g); break;
                case PickerMode.RGB_G: barValue = color.g; areaValue = new Vector2(color.b, color.r); break;
                case PickerMode.RGB_B: barValue = color.b; areaValue = new Vector2(color.r, color.g); break;
                case PickerMode.Lab_L: barValue = lab.Lightness / 100f; areaValue = new Vector2(Ab(lab.ChromaA), Ab(lab.ChromaB)); break;
                case PickerMode.Lab_a: barValue = Ab(lab.ChromaA); areaValue = new Vector2(Ab(lab.ChromaB), lab.Lightness / 100f); break;
                default: barValue = Ab(lab.ChromaB); areaValue = new Vector2(Ab(lab.ChromaA), lab.Lightness / 100f); break;
            }
            if (pickBar != null) pickBar.SetValueWithoutNotify(barValue);
            if (pickArea != null)
            {
                pickArea.mode = mode;
                pickArea.pickBarValue = barValue;
                pickArea.lValue = lab.Lightness;
                pickArea.Position = areaValue;
            }
            ShowNewColor();
        }

        /// <summary>OK button: the new colour becomes the current one and is handed to onEndPick.</summary>
        public void Confirm()
        {
            currentColor = newColor;
            if (currentColorImage != null) currentColorImage.color = newColor;
            onEndPick.Invoke(newColor);
        }

        /// <summary>Cancel button: drops the new colour and raises onCancel.</summary>
        public void Cancel()
        {
            SetNewColor(currentColor);
            onCancel.Invoke();
        }

        void OnAreaChanged(Vector2 value)
        {
            areaValue = value;
            newColor = FromValues();
            // PickArea redraws after its listeners, so only the marker shade is set here.
            if (pickArea != null) pickArea.lValue = new LabColor(newColor).Lightness;
            ShowNewColor();
        }

        void OnBarChanged(float value)
        {
            barValue = value;
            newColor = FromValues();
            if (pickArea != null)
            {
                pickArea.pickBarValue = value;
                pickArea.lValue = new LabColor(newColor).Lightness;
                pickArea.Refresh();
            }
            ShowNewColor();
        }

        Color FromValues()
        {
            float a = newColor.a, v = barValue, x = areaValue.x, y = areaValue.y;
            switch (mode)
            {
                case PickerMode.HSV_H: return new HsvColor(v * 360f, x, y, a).ToRgb17();
                case PickerMode.HSV_S: return new HsvColor(x * 360f, v, y, a).ToRgb17();
                case PickerMode.HSV_V: return new HsvColor(x * 360f, y, v, a).ToRgb17();
                case PickerMode.RGB_R: return new Color(v, y, x, a);
                case PickerMode.RGB_G: return new Color(y, v, x, a);
                case PickerMode.RGB_B: return new Color(x, y, v, a);
                case PickerMode.Lab_L: return new LabColor(v * 100f, x * 255f - 128f, y * 255f - 128f, a).ToSrgbColor();
                case PickerMode.Lab_a: return new LabColor(y * 100f, v * 255f - 128f, x * 255f - 128f, a).ToSrgbColor();
                default: return new LabColor(y * 100f, x * 255f - 128f, v * 255f - 128f, a).ToSrgbColor();
            }
        }

        // Lab a/b (-128..127) to the 0..1 of the area and bar.
        static float Ab(float chroma) { return Mathf.Clamp01((chroma + 128f) / 255f); }

        void ShowNewColor()
        {
            if (newColorImage != null) newColorImage.color = newColor;
            if (hexInput != null) hexInput.SetTextWithoutNotify(new HexColor(newColor).HexText);
        }
    }
}
