/*
 * Keeps a copy and a paste button in step with the selection, two coordinate input fields and the
 * system clipboard, and moves coordinates between the fields and the clipboard. Update
 * re-evaluates both buttons every frame: copy needs two numbers that are not both zero, and paste
 * needs clipboard text that looks numeric. The copy handler writes the pair as "lat,lon". The
 * paste handler tries a comma-separated pair, then a space-separated pair, then a single number
 * that fills whichever field is still blank.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Globalization;

public class GPSPasteManager : MonoBehaviour
{
    [Header("UI Input Fields")]
    public TMP_InputField latitudeInputField;
    public TMP_InputField longitudeInputField;

    [Header("UI Button")]
    public Button copyButton;
    public Button pasteButton;

    /// <summary>
    /// These inclusive bounds (3 to 48 characters) only gate the paste button in Update; the paste
    /// handler applies its own 128-character cap.
    /// </summary>
    private const int MinClipboardLength = 3;
    private const int MaxClipboardLength = 48;

    void Update()
    {
        // When ImageSelector.currentlySelected is empty, both buttons are disabled and the field
        // and clipboard checks are skipped for this frame.
        if (ImageSelector.currentlySelected.Count < 1)
        {
            copyButton.interactable = false;
            pasteButton.interactable = false;
            return;
        }

        bool canCopy = false;
        string latText = latitudeInputField.text?.Trim();
        string lonText = longitudeInputField.text?.Trim();

        if (!string.IsNullOrEmpty(latText) && !string.IsNullOrEmpty(lonText)
            && double.TryParse(latText, NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
            && double.TryParse(lonText, NumberStyles.Float, CultureInfo.InvariantCulture, out double lon))
        {
            // Copy stays disabled when both values parse to zero, e.g. "0" and "0.0". A comma
            // decimal such as "52,1" fails the invariant-culture parse, so copy is disabled then
            // as well.
            if (lat != 0d || lon != 0d)
            {
                canCopy = true;
            }
        }

        copyButton.interactable = canCopy;

        string clipboardText = GUIUtility.systemCopyBuffer;
        bool canPaste = !string.IsNullOrEmpty(clipboardText)
            && clipboardText.Length <= MaxClipboardLength
            && clipboardText.Length >= MinClipboardLength;

        if (canPaste)
        {
            // Only the first four characters are screened. For example, "-3.5 x" passes because
            // '-', '3', '.' and '5' are allowed. Full validation happens when the button is
            // clicked.
            int checkLength = Mathf.Min(4, clipboardText.Length);
            for (int index = 0; index < checkLength; index++)
            {
                char c = clipboardText[index];
                if (!char.IsDigit(c) && c != '.' && c != ',' && c != ' ' && c != '-')
                {
                    canPaste = false;
                    break;
                }
            }
        }

        pasteButton.interactable = canPaste;
    }

    public void OnCopyButtonClicked()
    {
        string latText = latitudeInputField.text;
        string lonText = longitudeInputField.text;

        // NumberStyles.Float already tolerates leading and trailing whitespace, so no Trim is
        // needed here.
        if (double.TryParse(latText, NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
            && double.TryParse(lonText, NumberStyles.Float, CultureInfo.InvariantCulture, out double lon))
        {
            // Invariant formatting puts '.' in the numbers and ',' between them, e.g. 48.85 and
            // 2.35 become "48.85,2.35". The comma-split path in OnPasteButtonClicked reads this
            // back.
            string formatted = string.Format(CultureInfo.InvariantCulture, "{0},{1}", lat, lon);
            GUIUtility.systemCopyBuffer = formatted;
            Debug.Log("Copied to clipboard: " + formatted);
        }
        else
        {
            Debug.LogError("Invalid GPS input. Make sure you use '.' as decimal separator.\nLatitude input: '" + latText + "'\nLongitude input: '" + lonText + "'");
        }
    }

    public void OnPasteButtonClicked()
    {
        string clipboardText = GUIUtility.systemCopyBuffer;

        // Limit to 128 characters for performance (adjust as needed)
        if (clipboardText.Length > 128)
        {
            Debug.Log("Clipboard text exceeds 128 characters. Truncating to save performance.");
            clipboardText = clipboardText.Substring(0, 128);
        }

        clipboardText = clipboardText.Trim();
        Debug.Log("Clipboard text: " + clipboardText);

        if (string.IsNullOrEmpty(clipboardText))
        {
            Debug.Log("Clipboard is empty. Nothing to paste.");
            return;
        }

        // Try comma separated first
        if (TryParseGPS(clipboardText, out float lat, out float lon, ','))
        {
            Debug.Log("Parsed coordinates from comma-separated string.");
            latitudeInputField.text = lat.ToString(CultureInfo.InvariantCulture);
            longitudeInputField.text = lon.ToString(CultureInfo.InvariantCulture);
        }
        // Try space separated next
        else if (TryParseGPS(clipboardText, out lat, out lon, ' '))
        {
            Debug.Log("Parsed coordinates from space-separated string.");
            latitudeInputField.text = lat.ToString(CultureInfo.InvariantCulture);
            longitudeInputField.text = lon.ToString(CultureInfo.InvariantCulture);
        }
        // If single number parse success
        else if (TryParseSingle(clipboardText, out float singleValue))
        {
            Debug.Log("Parsed single coordinate.");
            bool latitudeRecentlyNull = string.IsNullOrWhiteSpace(latitudeInputField.text);
            bool longitudeRecentlyNull = string.IsNullOrWhiteSpace(longitudeInputField.text);

            if (latitudeRecentlyNull)
            {
                latitudeInputField.text = singleValue.ToString(CultureInfo.InvariantCulture);
                Debug.Log("Set single coordinate to LatitudeInputField.");
            }
            else if (longitudeRecentlyNull)
            {
                longitudeInputField.text = singleValue.ToString(CultureInfo.InvariantCulture);
                Debug.Log("Set single coordinate to LongitudeInputField.");
            }
            else
            {
                Debug.Log("Latitude and Longitude fields already have values. Doing nothing.");
            }
        }
        else
        {
            Debug.Log("Input did not adhere to expected GPS format. Doing nothing.");
        }
    }

    /// <summary>
    /// Requires exactly two parts, so "1.5  2.5" with a double space splits into three and fails.
    /// Parse exceptions are caught and turned into false, leaving both outputs at 0. Parsing into
    /// float keeps only about seven significant digits, so long coordinates can be rounded.
    /// </summary>
    bool TryParseGPS(string input, out float lat, out float lon, char splitChar)
    {
        lat = 0;
        lon = 0;

        string[] parts = input.Split(splitChar);
        if (parts.Length != 2)
            return false;

        try
        {
            float latParsed = float.Parse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            float lonParsed = float.Parse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);

            lat = latParsed;
            lon = lonParsed;

            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Any parse exception, including an unparsable leftover such as "1.5,2.5,3", yields false with
    /// value 0.
    /// </summary>
    bool TryParseSingle(string input, out float value)
    {
        value = 0;

        try
        {
            value = float.Parse(input.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            return true;
        }
        catch
        {
            return false;
        }
    }
}
