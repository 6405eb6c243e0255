using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Globalization;

/// <summary>
/// Shows the slider angle as text and moves a marker across the image in step with the slider.
/// </summary>
public class StartRotationLine : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject lineMarker;
    public TMPro.TextMeshProUGUI degreesText;
    private Slider slider;

    // If you want to access other object's easy(!) assign it in Inspector

    public RawImage rawImage;

    // We're gonna track this in order to optimize our performance
    // ALTERNATIVELY you could update resolution when resolution change
    // with a simple "if" statement but this is more performance intesive than
    // checking if sizeDelta is different instead

    private Vector2 sizeDeltaLastFrame;
    private Vector3 scaleLastFrame;

    private float value_min;
    private float value_max;

    [SerializeField]
    private float delayTime = 1f;


    // Use this for initialization

    void Start()
    {
        slider = GetComponent<Slider>();
        lineMarker.SetActive(false);
        slider.onValueChanged.AddListener(OnValueChange);
        sizeDeltaLastFrame = rawImage.rectTransform.rect.size;
        scaleLastFrame = rawImage.rectTransform.localScale;

        SetMarkerRelativePosition();
    }


    // Calculate the position of the hover panel on the slider range
    private void SetMarkerRelativePosition()
    {
        // Uses the on-screen width, so a scale of 2 on a 100-unit rect gives 200.
        float rawImageWidth = rawImage.rectTransform.rect.width * rawImage.rectTransform.localScale.x;
        float lineMarkerWidth = lineMarker.GetComponent<RectTransform>().rect.width;

        // Inset by half the marker width so the marker stays inside the image; 200 wide with a 10
        // wide marker gives -95..95.
        value_min = -rawImageWidth / 2f + lineMarkerWidth / 2f;
        value_max = rawImageWidth / 2f - lineMarkerWidth / 2f;

        float sliderValue = slider.value;
        float sliderRange = slider.maxValue - slider.minValue;
        // Maps the value to 0..1; a slider from -180 to 180 at 90 gives 0.75.
        float normalizedValue = (sliderValue - slider.minValue) / sliderRange;

        float markerPositionX = Mathf.Lerp(value_min, value_max, normalizedValue);
        Vector3 newMarkerPosition = lineMarker.transform.localPosition;

        newMarkerPosition.x = markerPositionX;
        lineMarker.transform.localPosition = newMarkerPosition;
    }

    public void HidePanelOnClickRelease()
    {
        if (Input.GetMouseButtonUp(0))
        {
            lineMarker.SetActive(false);
        }
    }

    // Update is called once per frame
    // We COULD update value periodically but seeing as how
    // this is a pretty cheap opperation we don't really
    // need to

    void Update()
    {
        HidePanelOnClickRelease();

        if (slider.interactable)
        {
            UpdateSliderValue();
        }

        // Recomputes the marker bounds only when the image size or scale changes, not every frame.
        if (rawImage.rectTransform.rect.size != sizeDeltaLastFrame ||
            rawImage.rectTransform.localScale != scaleLastFrame)
        {
            SetMarkerRelativePosition();
            sizeDeltaLastFrame = rawImage.rectTransform.rect.size;
            scaleLastFrame = rawImage.rectTransform.localScale;
        }
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
        if (slider.interactable)
        {
            ShowHoverPanel();
        }
    }


    public void ShowHoverPanel()
    {
        lineMarker.SetActive(true);
    }


    public void HideHoverPanel()
    {
        lineMarker.SetActive(false);
    }

    // Linear interpolate between value Min and value Max
    public void OnValueChange(float v)
    {
        // The sign is written separately from the absolute value, and the invariant culture keeps
        // a dot as the decimal mark, so the text parses back in UpdateSliderValue.
        degreesText.text = (v < 0 ? "-" : "") + Mathf.Abs(v).ToString("F2", CultureInfo.InvariantCulture) + "°";

        // Calculate the new marker position on the slider relative to its range
        float sliderRange = slider.maxValue - slider.minValue;
        // Uses the bounds from the last SetMarkerRelativePosition call, so the marker lags a
        // resize until the next Update.
        float normalizedValue = (v - slider.minValue) / sliderRange;
        float markerPositionX = Mathf.Lerp(value_min, value_max, normalizedValue);

        Vector3 newMarkerPosition = lineMarker.transform.localPosition;
        newMarkerPosition.x = markerPositionX;
        lineMarker.transform.localPosition = newMarkerPosition;

        // Any value change shows the marker, even when the pointer is not over the slider.
        ShowHoverPanel();
    }


    // Updat the slider value and shows the hover panel with the updated value & position
    public void UpdateSliderValue()
    {
        if (slider.interactable)
        {
            float parsedValue;
            string valueText = degreesText.text.Replace("°", "");

            // Validate the input string before parsing
            if (float.TryParse(valueText, NumberStyles.Float, CultureInfo.InvariantCulture, out parsedValue))
            {
                // Setting the same value again does not fire onValueChanged, so this does not loop
                // with OnValueChange.
                slider.value = parsedValue;
            }
        }
    }


    public void OnPointerExit(PointerEventData eventData)
    {
        HideHoverPanel();
    }
}
