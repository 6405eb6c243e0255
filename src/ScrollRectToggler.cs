/*
 * Turns the ScrollRect on this object on and off and, during a drag, changes how the thumbnails
 * under this object's parent render. A static flag shared by every instance stops TurnOnScrollRect
 * from re-enabling scrolling between BeginDragging and EndDragging. Each drag call starts a
 * coroutine that, at end of frame, gives selected thumbnails an on-top material and unmasks them,
 * and resets the rest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRectToggler : MonoBehaviour
{
    /// <summary>
    /// Shared across all instances: one instance's BeginDragging blocks re-enabling on every other
    /// instance until EndDragging.
    /// </summary>
    private static bool isTurnOff = false;

    public Material onTopMaterial;

    private void Start()
    {
    }

    public void TurnOnScrollRect()
    {
        // If a drag is in progress, the call does nothing and the ScrollRect stays disabled.
        if (!isTurnOff)
            GetComponent<ScrollRect>().enabled = true;
    }

    public void TurnOffScrollRect()
    {
        GetComponent<ScrollRect>().enabled = false;
    }

    public void BeginDragging()
    {
        isTurnOff = true;
        StartCoroutine(ChangeThumbnailRenderOrder(true));
    }

    public void EndDragging()
    {
        isTurnOff = false;
        StartCoroutine(ChangeThumbnailRenderOrder(false));
    }

    public IEnumerator ChangeThumbnailRenderOrder(bool beginDrag)
    {
        // The material changes happen only after the current frame has rendered.
        yield return new WaitForEndOfFrame();
        if (beginDrag)
        {
            // The loop walks every sibling, this object included; children without ImageBlueCat
            // are left unchanged here.
            for (int i = 0; i < this.transform.parent.childCount; i++)
            {
                ImageBlueCat imageBlueCat = this.transform.parent.GetChild(i).GetComponent<ImageBlueCat>();
                if(imageBlueCat != null)
                {
                    if (ImageSelector.currentlySelected.Contains(imageBlueCat))
                    {
                        foreach (RawImage rawImage in this.transform.parent.GetChild(i).GetComponentsInChildren<RawImage>())
                        {
                            rawImage.material = onTopMaterial;
                            // With masking off, the graphic can draw outside the scroll view's
                            // mask.
                            rawImage.maskable = false;
                        }

                        foreach (MaskableGraphic image in this.transform.parent.GetChild(i).GetComponentsInChildren<Image>())
                        {
                            image.material = onTopMaterial;
                            image.maskable = false;
                        }
                    }
                    else
                    {
                        foreach (RawImage rawImage in this.transform.parent.GetChild(i).GetComponentsInChildren<RawImage>())
                        {
                            // A null material makes the graphic fall back to Unity UI's default
                            // material.
                            rawImage.material = null;
                            rawImage.maskable = true;
                        }

                        foreach (MaskableGraphic image in this.transform.parent.GetChild(i).GetComponentsInChildren<Image>())
                        {
                            image.material = null;
                            image.maskable = true;
                        }
                    }
                }
            }
        }
        else
        {
            // On drag end, every sibling is reset, whether or not it has ImageBlueCat or is
            // selected.
            for (int i = 0; i < this.transform.parent.childCount; i++)
            {
                foreach (RawImage rawImage in this.transform.parent.GetChild(i).GetComponentsInChildren<RawImage>())
                {
                    rawImage.material = null;
                    rawImage.maskable = true;
                }

                foreach (MaskableGraphic image in this.transform.parent.GetChild(i).GetComponentsInChildren<Image>())
                {
                    image.material = null;
                    image.maskable = true;
                }
            }
        }
    }
}
