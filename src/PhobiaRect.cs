/*
 * Lets the user draw coloured rectangles over a parent RawImage, each tagged with a phobia type. A
 * template instance clones itself. A drawable clone follows a left-mouse drag in Update. On
 * release it joins the shared static list and appends a PhobiaElement with bottom-left normalized
 * coordinates to LocalGallery.currentImageBlueCat. A finished clone is instead placed from stored
 * normalized values through DenormalizeToCenter. InstantiateNewRect must run on each clone before
 * use, because its call to Start fills the image and rectTransform fields and builds the colour
 * sprite.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start and Update read the Image unconditionally, so the attribute keeps that lookup from
/// failing.
/// </summary>
[RequireComponent(typeof(Image))]
public class PhobiaRect : MonoBehaviour
{
    /// <summary>
    /// The names matter: Update stores the lowercased ToString of the type as a PhobiaElement
    /// fileName, and DeleteRectangle matches on it ignoring case.
    /// </summary>
    public enum PhobiaType
    {
        Arachnophobia,
        Carnophobia,
        Entomophobia,
        Cynophobia,
        Hematophobia,
        None
    };
    
    // MauseRect
    private PhobiaType phobiaRectType = PhobiaType.None;
    /// <summary>
    /// True only while a clone is waiting for or following a mouse drag; Update clears it on
    /// release so the rectangle freezes.
    /// </summary>
    bool enableDrawing = false;
    bool phobiaEnabled = false;

    /// <summary>
    /// Screen-pixel mouse positions, converted to parent-local space in UpdateRectangleSize.
    /// </summary>
    private Vector2 drawingStartPos;
    private Vector2 drawingEndPos;

    public Color arachnophobiaColor;
    public Color carnophobiaColor;
    public Color entomophobiaColor;
    public Color cynophobiaColor;
    public Color hematophobiaColor;
    
    private Image image;
    private Sprite sprite;

    private RectTransform rectTransform;
    /// <summary>
    /// Set only by a press seen while drawing is enabled, so a release or drag without a matching
    /// press is ignored.
    /// </summary>
    private bool isDrawing = false;

    bool mouseRectDebug = false;

    /// <summary>
    /// Static and shared by every instance, so it collects rectangles from all clones, both drawn
    /// and loaded.
    /// </summary>
    public static List<GameObject> currentActiveRects = new List<GameObject>();

    // When creating a drawable PhobiaRect.
    public void CreatingDrawableRectangle(PhobiaType newPhobiaRectType)
    {
        // The clone keeps the same parent, so it shares the RawImage coordinate frame used by the
        // normalize methods.
        GameObject newRect = Instantiate(this.gameObject, this.transform.parent);
        newRect.GetComponent<PhobiaRect>().InstantiateNewRect(newPhobiaRectType, false);
    }
    
    // When having loaded an caldeVel project a PhobiaRect
    public void CreatingFinshedRectangle(PhobiaType newPhobiaRectType, float normalizedX, float normalizedY, float normalizedWidth, float normalizedHeight)
    {
        GameObject newRect = Instantiate(this.gameObject, this.transform.parent);
        PhobiaRect phobiaRect = newRect.GetComponent<PhobiaRect>();
        if (phobiaRect==null)
        {
            Debug.LogError("newRect does not have a PhobiaRect component!");
            return;
        }
        
        // Called before reading rectTransform and image below, since its Start call is what
        // assigns them on the fresh clone.
        phobiaRect.InstantiateNewRect(newPhobiaRectType, true);
        
        RawImage rawImage = transform.parent.GetComponent<RawImage>();
        if (rawImage==null)
        {
            Debug.LogError("Parent does not have a RawImage component!");
            return;
        }
        
        // Loaded values use the bottom-left layout that Update saves, and DenormalizeToCenter
        // turns them into centre offsets for anchoredPosition.
        Vector4 denormalized = DenormalizeToCenter(
            new Vector4(normalizedX, normalizedY, normalizedWidth, normalizedHeight), rawImage);

        RectTransform newRectTransform = phobiaRect.rectTransform;
        newRectTransform.anchoredPosition = new Vector2(denormalized.x, denormalized.y);
        newRectTransform.sizeDelta = new Vector2(denormalized.z, denormalized.w);
        
        // A drawn clone turns its Image on at mouse press, but a loaded one never gets a press, so
        // it is enabled here.
        phobiaRect.image.enabled = true;
        
        currentActiveRects.Add(newRect);
    }
    
    // During creating a new PhobiaRect.
    private void UpdateRectangleSize()
    {
        // A null camera is what RectTransformUtility expects for a screen-space overlay canvas.
        RectTransform parentRect = transform.parent.GetComponent<RectTransform>();
        Vector2 localStartPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            parentRect, drawingStartPos, null, out localStartPos
        );
        Vector2 localEndPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            parentRect, drawingEndPos, null, out localEndPos
        );
    
        // Clamping both corners to the parent rect keeps a drag that leaves the image from growing
        // the rectangle past its edges.
        localStartPos = ClampToRect(localStartPos, parentRect.rect);
        localEndPos = ClampToRect(localEndPos, parentRect.rect);
    
        // Now, calculate the width, height, and midpoint.
        Vector2 size = new Vector2(
            Mathf.Abs(localStartPos.x - localEndPos.x),
            Mathf.Abs(localStartPos.y - localEndPos.y)
        );

        // Same example: the midpoint is (-10,-10), which becomes the anchoredPosition, so the
        // rectangle is centred between the two corners.
        Vector2 midpoint = (localStartPos + localEndPos) / 2;

        // Set this element to the midpoint and size.
        rectTransform.sizeDelta = size;
        rectTransform.anchoredPosition = midpoint;
    }

    public static void CleanRectList()
    {
        // Destroy is deferred to the end of the frame, so the list can be cleared right after.
        foreach(GameObject obj in currentActiveRects)
        {
            Destroy(obj);
        }
        currentActiveRects.Clear();
    }

    // Deleting a rectangle
    public void DeleteRectangle(PhobiaType phobiaRectType)
    {
        // Walking backwards from the end picks the most recent matching element, and the break
        // removes only one; entries whose rectDetails equal Rect.zero are skipped.
        List<PhobiaElement> pr =LocalGallery.currentImageBlueCat.phobiaElements.FindAll(
            element => string.Equals(element.fileName,phobiaRectType.ToString(), System.StringComparison.OrdinalIgnoreCase));
        for (int i = pr.Count - 1; i >= 0; i--)
        {
            if (!pr[i].rectDetails.Equals(Rect.zero))
            {
                LocalGallery.currentImageBlueCat.phobiaElements.Remove(pr[i]);
                break;
            }
        }

        // Likewise removes only the newest on-screen rectangle of this type, removing it from the
        // list before destroying it.
        for (int i = currentActiveRects.Count - 1; i >= 0; i--)
        {
            PhobiaRect phobiaRectLocal = currentActiveRects[i].GetComponent<PhobiaRect>();
            if(phobiaRectLocal != null && phobiaRectLocal.phobiaRectType.Equals( phobiaRectType))
            {
                GameObject rectToDestroy = currentActiveRects[i];
                currentActiveRects.Remove(rectToDestroy);
                Destroy(rectToDestroy);
                break;
            }
        }
    }
    
    private Vector2 ClampToRect(Vector2 vector, Rect clampRect)
    {
        float x = Mathf.Clamp(vector.x, clampRect.xMin, clampRect.xMax);
        float y = Mathf.Clamp(vector.y, clampRect.yMin, clampRect.yMax);
        return new Vector2(x, y);
    }

    /// <summary>
    /// Unmatched types fall through to new Color(), which is transparent black.
    /// </summary>
    Color GetPhobiaColor(PhobiaType phobiaRectType)
    {
        Color color = new Color();
        switch (this.phobiaRectType)
        {
            case PhobiaType.Arachnophobia:
                color = arachnophobiaColor;
                break;

            case PhobiaType.Carnophobia:
                color = carnophobiaColor;
                break;

            case PhobiaType.Cynophobia:
                color = cynophobiaColor;
                break;

            case PhobiaType.Entomophobia:
                color = entomophobiaColor;
                break;

            case PhobiaType.Hematophobia:
                color = hematophobiaColor;
                break;

            case PhobiaType.None:
            default:
                break;
        }
        
        return color;
    }

    // Convert from relative coordinates into normalized coordinates [0.0, 1.0]
    // The x,y is the middle point!
    public Vector4 NormalizeRectangleBottomLeft(RectTransform rectTrans, RawImage image)
    {
        // A zero-sized image would cause a division by zero below, so Vector4.zero is returned
        // instead.
        float imageWidth = image.rectTransform.rect.width;
        float imageHeight = image.rectTransform.rect.height;
        if (imageWidth == 0f)
        {
            if (mouseRectDebug)
            {
                Debug.Log("NormalizeRectangleBottomLeft. imageWidth is 0.0f");
            }

            return Vector4.zero;
        }
        else if (imageHeight == 0f)
        {
            if (mouseRectDebug)
            {
                Debug.Log("NormalizeRectangleBottomLeft. imageHeight is 0.0f");
            }

            return Vector4.zero;
        }

        // Get position and size of your rectangle from the RectTransform
        float x = rectTrans.anchoredPosition.x;
        // anchoredPosition is treated as the offset of the rectangle centre from the image centre.
        float y = rectTrans.anchoredPosition.y;
        float width = rectTrans.rect.width;
        float height = rectTrans.rect.height;

        // 1) Convert from relative coordinates into normalized coordinates [0.0, 1.0]
        // We subtract half width
        float xFix = x - width / 2f;
        // Moves from the centre to the bottom-left corner.
        float yFix = y - height / 2f;

        // 2) Add half image size
        float newX = (xFix + imageWidth / 2f) / imageWidth;
        // Shifts from a centre origin to a corner origin and scales to [0,1]. For an 800x600 image
        // and a 200x100 rect at (100,50): xFix=0, yFix=0, newX=400/800=0.5, newY=300/600=0.5.
        float newY = (yFix + imageHeight / 2f) / imageHeight;
    
        // Width/height is not influenced by inverse coordinate system
        float newWidth = width / imageWidth;
        // Same example: size becomes (0.25, 0.1667).
        float newHeight = height / imageHeight;
        return new Vector4(newX, newY, newWidth, newHeight);
    }

    // Convert from relative coordinates into normalized coordinates [0.0, 1.0]
    // The x,y is the middle point!
    public Vector4 NormalizeRectangleMiddlePoint(RectTransform rectTrans, RawImage image)
    {
        // Same zero-size guard as NormalizeRectangleBottomLeft.
        float imageWidth = image.rectTransform.rect.width;
        float imageHeight = image.rectTransform.rect.height;
        if (imageWidth == 0f)
        {
            if (mouseRectDebug)
            {
                Debug.Log("NormalizeRectangleMiddlePoint. imageWidth is 0.0f");
            }

            return Vector4.zero;
        }
        else if (imageHeight == 0f)
        {
            if (mouseRectDebug)
            {
                Debug.Log("NormalizeRectangleMiddlePoint. imageHeight is 0.0f");
            }

            return Vector4.zero;
        }

        // Get position and size of your rectangle from the RectTransform
        float x = rectTrans.anchoredPosition.x;
        float y = rectTrans.anchoredPosition.y;
        float width = rectTrans.rect.width;
        float height = rectTrans.rect.height;

        // Unlike the bottom-left variant, the offset from the image centre is only scaled, not
        // shifted. A centre at (100,50) on 800x600 gives (0.125, 0.0833), so values lie around
        // [-0.5, 0.5]. Here it feeds only the debug log in Update.
        float newX = x / imageWidth;
        float newY = y / imageHeight;
        float newWidth = width / imageWidth;
        float newHeight = height / imageHeight;
        return new Vector4(newX, newY, newWidth, newHeight);
    }
    
    // Convert from normalized coordinates [0.0, 1.0] into relative coordinates
    // The x,y is the middle point!
    public Vector4 DenormalizeToCenter(Vector4 posAndSize, RawImage image)
    {
        // Returns zero for a zero-sized image, which CreatingFinshedRectangle applies as a
        // zero-sized rect at the centre.
        float imageWidth = image.rectTransform.rect.width;
        float imageHeight = image.rectTransform.rect.height;
        if (imageWidth == 0f)
        {
            if (mouseRectDebug)
            {
                Debug.Log("NormalizeRectangleBottomLeft. imageWidth is 0.0f");
            }

            return Vector4.zero;
        }
        else if (imageHeight == 0f)
        {
            if (mouseRectDebug)
            {
                Debug.Log("NormalizeRectangleBottomLeft. imageHeight is 0.0f");
            }

            return Vector4.zero;
        }

        // Get position and size of your rectangle from the normalized values
        float x = posAndSize.x;
        float y = posAndSize.y;
        // Only width and height are scaled to pixels here; x and y stay normalized until the next
        // step.
        float width = posAndSize.z * imageWidth;
        float height = posAndSize.w * imageHeight;

        // Inverse of NormalizeRectangleBottomLeft: for x=0.5 and z=0.25 on an 800-wide image,
        // width=200 and newX=400-400+100=100, the original centre offset.
        float newX = x * imageWidth - imageWidth/2 + width/2;
        float newY = y * imageHeight - imageHeight/2 + height/2;
    
        return new Vector4(newX, newY, width, height);
    }

    // Set the phobia type and whether the rectangle is drawable or already finished.
    public void InstantiateNewRect(PhobiaType newPhobiaRectType, bool finishedRectangle)
    {
        // The two flags are exclusive: a drawable rect waits for mouse input, while a finished one
        // is already placed.
        if (finishedRectangle)
        {
            this.enableDrawing = false;
            this.phobiaEnabled = true;
        }
        else
        {
            this.enableDrawing = true;
            this.phobiaEnabled = false;
        }
        this.phobiaRectType = newPhobiaRectType;
        // Called directly so the fields and sprite exist right away instead of waiting for Unity
        // to run Start on the first frame.
        Start();
    }

    public void Start()
    {
        // Runs on the template too, where both flags are false, so the template only caches
        // components and gets no sprite.
        image = GetComponent<Image>();
        rectTransform = image.GetComponent<RectTransform>();

        if (enableDrawing || phobiaEnabled)
        {
            // Fill the rectangle with the color of its phobia
            Color phobiaColor = GetPhobiaColor(this.phobiaRectType);
            // A one-pixel texture in the phobia colour, stretched by the Image, fills the whole
            // rectangle.
            Texture2D newTexture = new Texture2D(1, 1);
            newTexture.SetPixel(0, 0, phobiaColor);
            newTexture.Apply();
            sprite = Sprite.Create(newTexture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
        }
    }
    
    // Update is called once per frame
    private void Update()
    {
        // The three mouse checks run in press, hold, release order within one frame, so a press
        // and release in the same frame still complete a drawing.
        if (enableDrawing)
        {
            // Press left mouse button to start drawing.
            if (Input.GetMouseButtonDown(0))
            {
                // The Image stays hidden until the first press, so no rectangle shows before the
                // drag starts.
                drawingStartPos = Input.mousePosition;
                isDrawing = true;
                image.enabled = true;
            }

            // Update the size while dragging.
            if (Input.GetMouseButton(0) && isDrawing)
            {
                // Resizes every frame while the button is held, so the rectangle follows the
                // cursor.
                drawingEndPos = Input.mousePosition;
                UpdateRectangleSize();
            }

            // Finish drawing on mouse release.
            if (Input.GetMouseButtonUp(0) && isDrawing)
            {
                // Clearing enableDrawing here makes this clone ignore later clicks; a new drawing
                // needs another CreatingDrawableRectangle call.
                drawingEndPos = Input.mousePosition;
                enableDrawing = false;
                isDrawing = false;
                UpdateRectangleSize();
                RawImage rawImage = transform.parent.GetComponent<RawImage>();
                // Runs before the RawImage check, so the buttons are reset even when the rectangle
                // is then abandoned.
                PhobiaButtonColorChanger.ResetAllPhobiasButtons();
                if (rawImage==null)
                {
                    if (mouseRectDebug)
                    {
                        Debug.Log("PhobiaRect: rawImage is null!");
                    }
                    return;
                }

                // A click with no drag gives a zero width or height; such a clone is destroyed and
                // never recorded.
                if (rectTransform.sizeDelta.x == 0f || rectTransform.sizeDelta.y == 0f)
                {
                    // rectangle too small
                    Destroy(this.gameObject);
                    return;
                }
                
                // The saved element uses the lowercased type name and bottom-left normalized
                // values, the layout CreatingFinshedRectangle expects when loading.
                currentActiveRects.Add(gameObject);

                Vector4 result = NormalizeRectangleBottomLeft(rectTransform, rawImage);
                LocalGallery.currentImageBlueCat.phobiaElements.Add(new PhobiaElement(phobiaRectType.ToString().ToLower(), result.x, result.y, result.z, result.w, false));
            }
        }
        
        // Runs every frame, even when drawing is off, and recomputes both normalizations for
        // comparison.
        if (mouseRectDebug)
        {
            Debug.Log("PhobiaRect: NormalizeRectangle: " + NormalizeRectangleMiddlePoint(rectTransform, transform.parent.GetComponent<RawImage>()));
            Debug.Log("PhobiaRect: NormalizeRectangleBottomLeft: " + NormalizeRectangleBottomLeft(rectTransform, transform.parent.GetComponent<RawImage>()));
        }
    }
}
