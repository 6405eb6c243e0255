/*
 * Scrolls a horizontal list while thumbnails are dragged. MoveLeft or MoveRight caches the
 * ScrollRect content and sets a direction flag, and StopMoving clears both flags. Each frame while
 * ImageSelector.draggingThumbnails is true, Update steps the scrollbar and shifts every selected
 * image by the same pixel amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollableListController : MonoBehaviour
{
    public Scrollbar slider;
    public ScrollRect scrollrect;
    public float incrementValue = 0.1f;
    bool movingRight = false;
    bool movingLeft = false;
    RectTransform content;

    public void MoveRight()
    {
        content = scrollrect.GetComponent<ScrollRect>().content;
        movingRight = true;
    }

    public void MoveLeft()
    {
        content = scrollrect.GetComponent<ScrollRect>().content;
        movingLeft = true;
    }

    public void StopMoving()
    {
        movingRight = false;
        movingLeft = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (movingLeft && slider.value > 0 && ImageSelector.draggingThumbnails)
        {
            // Dividing by the content width turns the pixel step into a 0–1 scrollbar fraction.
            // For example, a step of 100 × 0.02 s over a 2000-wide content moves the value by
            // 0.001.
            slider.value -= incrementValue * Time.deltaTime / content.sizeDelta.x;
            foreach (ImageBlueCat image in ImageSelector.currentlySelected)
            {
                image.gameObject.GetComponent<RectTransform>().anchoredPosition -= new Vector2(incrementValue * Time.deltaTime * 1, 0);
            }
        }
        else if (movingRight && slider.value < 1 && ImageSelector.draggingThumbnails)
        {
            slider.value += incrementValue * Time.deltaTime / content.sizeDelta.x;
            foreach (ImageBlueCat image in ImageSelector.currentlySelected)
            {
                image.gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(incrementValue * Time.deltaTime * 1, 0);
            }
        }

        // The step above checks the bound only before moving, so the value can overshoot; this
        // pins it back to 1 or 0.
        if (movingRight && slider.value > 1 && ImageSelector.draggingThumbnails)
        {
            slider.value = 1;
            return;
        }
        else if (movingLeft && slider.value < 0 && ImageSelector.draggingThumbnails)
        {
            slider.value = 0;
            return;
        }
    }
}
