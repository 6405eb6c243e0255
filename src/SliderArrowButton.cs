using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps a scrollbar by incrementValue per click, clamping its value to the 0..1 range.
/// </summary>
public class SliderArrowButton : MonoBehaviour
{
    public Scrollbar slider;
    public float incrementValue = 0.1f;

    public void OnMouseExit()
    {

    }

    public void DecrementSlider()
    {
        // Captured before the step so the size can be restored if clamping changes it.
        float originalSize = slider.size;

        // Decrement the slider value by the specified amount
        slider.value -= incrementValue;

        // Check if the slider value falls below the minimum range
        if (slider.value < 0)
        {
            // Set the slider value back to the beginning
            slider.value = 0;
            // Reset the slider size back to its original size
            slider.size = originalSize;
        }
    }

    public void IncrementSlider()
    {
        float originalSize = slider.size;

        // Increment the slider value by the specified amount
        slider.value += incrementValue;

        // Check if the slider value exceeds the maximum range
        if (slider.value > 1)
        {
            // Set the slider value to the end
            slider.value = 1;
            // Reset the slider size back to its original size
            slider.size = originalSize;
        }
    }

    /// <summary>
    /// Each frame the pointer is over this object, scrolls only while thumbnails are being dragged,
    /// at incrementValue per second.
    /// </summary>
    public void OnMouseOver()
    {
        Debug.Log("Mouse is over hover gameobject");

        if (ImageSelector.draggingThumbnails)
        {
            // Scaled by frame time, so with 0.1 it takes ten seconds of hovering to cross the full
            // range.
            slider.value += incrementValue * Time.deltaTime;
        }
    }
}
