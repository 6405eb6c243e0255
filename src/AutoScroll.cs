/*
 * Scrolls a horizontal ScrollRect leftward on its own after a delay, then jumps back to the right
 * end after a second delay once the left edge is reached. Update runs the countdowns each frame,
 * and the drag callbacks pause and resume them through ableToAutoScroll.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AutoScroll : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    public ScrollRect autoScrollRect;

    public bool ableToAutoScroll = true;

    public float autoScrollSpeed = 1.0f;

    public float origTimeToAutoScroll = 3.0f;
    private float timeToAutoScroll;

    public float origTimeToReturnToStart = 3.0f;
    private float timeToReturnToStart;

    // Start is called before the first frame update
    void Start()
    {
        // Falls back to a ScrollRect on the same GameObject.
        if (autoScrollRect == null)
        {
            autoScrollRect = GetComponent<ScrollRect>();
        }
        timeToAutoScroll = origTimeToAutoScroll;
        timeToReturnToStart = origTimeToReturnToStart;
    }

    // Update is called once per frame
    void Update()
    {
        ScrollToEnd();

    }

    void ScrollToEnd()
    {
        if (ableToAutoScroll)
        {
            if (AtFarLeft())
            {
                if (timeToReturnToStart <= 0)
                {
                    // Value 1 is the right end; this needs horizontalScrollbar assigned.
                    autoScrollRect.horizontalScrollbar.value = 1;
                    timeToReturnToStart = origTimeToReturnToStart;
                }
                else
                {
                    timeToReturnToStart -= Time.deltaTime;
                }
            }
            else
            {
                if (timeToAutoScroll <= 0)
                {
                    // Speed is in scrollbar units per second, so 1.0 crosses the full width in one
                    // second.
                    autoScrollRect.horizontalScrollbar.value -= autoScrollSpeed * Time.deltaTime;
                }

                else
                {
                    // Once this delay reaches zero it stays there, so later scrolling starts at
                    // once unless a drag resets it.
                    timeToAutoScroll -= Time.deltaTime;
                }
            }
        }
        else
        {
            // Runs every frame while dragging, so each drag restarts the full wait.
            timeToAutoScroll = origTimeToAutoScroll;
        }

    }

    bool AtFarLeft()
    {
        bool test = false;

        if (autoScrollRect.horizontalScrollbar.value <= 0)
        {
            test = true;

        }

        return test;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        ableToAutoScroll = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ableToAutoScroll = true;
    }
}
