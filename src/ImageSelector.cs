/*
 * Handles selection, keyboard navigation and drag-reordering of thumbnails in a horizontal
 * timeline, with one instance on each thumbnail. The static sets and flags are shared by every
 * instance, so currentlySelected and each instance's selected flag together form the single
 * selection that clicks, Shift/Ctrl ranges, arrows, Home/End, Ctrl+A and Delete read and change.
 * Clicks and navigation report the chosen thumbnail to localGallery.clickedButton with its image
 * path. Dragging moves all selected thumbnails with the pointer and shows drop markers; on
 * release, MoveSibling reorders the siblings and rebuilds the layout. Only the thumbnail that the
 * gallery's selection manager reports as current reacts to keys in Update, and LateUpdate clears
 * the per-frame navigation guard.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageSelector : MonoBehaviour, IPointerClickHandler, ISelectHandler, IDragHandler, IEndDragHandler {

    public LocalGallery localGallery;
    public ProjectManager projectManager;
    /// <summary>
    /// Per-thumbnail selection flag. It is kept alongside currentlySelected, and the range methods
    /// use these flags as anchors when extending a selection.
    /// </summary>
    public bool selected;
    public GameObject timelineContent;
    public InputFieldNavigation inputManager;
    private RectTransform thumbnailRect;
    public ThumbnailSorter thumbnailSorter;
    private Canvas parentCanvas;
    private int startSiblingIndex;
    /// <summary>
    /// The arrow, Home and End handlers move this scrollbar, and ScrollThroughTheImages uses it for
    /// mouse-wheel scrolling.
    /// </summary>
    public Scrollbar timelineScroll; // Assign this in the inspector
    private bool isCurrentSelection;
    private bool pressedDelete;

    /// <summary>
    /// Awake adds each thumbnail's ImageBlueCat here, so the set is shared by all instances.
    /// </summary>
    public static HashSet<ImageBlueCat> allMySelectables = new HashSet<ImageBlueCat>();
    /// <summary>
    /// Selection shared by all thumbnails. Each method that changes it also sets or clears the
    /// matching selected flags.
    /// </summary>
    public static HashSet<ImageBlueCat> currentlySelected = new HashSet<ImageBlueCat>();
    /// <summary>
    /// Set while Shift is held during a click, and reset at the end of OnClickDown, so OnClickDown
    /// can tell a range click from a Ctrl toggle.
    /// </summary>
    public static bool shiftPressed = false;
    public static bool draggingThumbnails = false;
    /// <summary>
    /// Frame of the last handled Delete press, shared so that only one thumbnail acts on a given
    /// frame's Delete.
    /// </summary>
    private static int lastDeleteFrame = -1;
    private static bool wrapAround = false;
    /// <summary>
    /// Set by the Click*Image methods and cleared in LateUpdate. If another thumbnail becomes
    /// current later in the same frame, it then ignores the same arrow-key release.
    /// </summary>
    private static bool navigatedThisFrame = false;
    /// <summary>
    /// Set through SetDisableArrowKeysBecauseOfPopUpInputSelection and checked in Update before the
    /// arrow keys are handled.
    /// </summary>
    private static bool disableArrowKeys = false;
    public enum UIState { Normal, Highlighted, Selected, Disabled }
    public void ScrollThroughTheImages()
    {
        // Get mouse wheel input
        float scroll = Input.mouseScrollDelta.y;

        // Update scrollbar based on mouse wheel input
        timelineScroll.value += scroll * 0.1f;
    }

    /// <summary>
    /// Only clears the flag. Visuals and currentlySelected are left to the caller, as in
    /// OnClickDown and DeselectAll.
    /// </summary>
    public void Deselect()
    {
        this.selected = false;
    }

    /// <summary>
    /// Switches the child state images by GameObject name: Selected and Highlighted are hidden,
    /// Normal is shown, and Disabled keeps whatever enabled state it already had.
    /// </summary>
    private void ShowDeselectedState(Image[] images)
    {
        for (int i = 0; i < images.Length; i++)
        {
            if (images[i].gameObject.name == "Selected")
            {
                images[i].enabled = false;
            }
            else
            {
                if (images[i].gameObject.name == "Normal")
                {
                    images[i].enabled = true;
                }
                else
                {
                    // Both branches write back the current value, so the Disabled image is left
                    // unchanged.
                    if (images[i].gameObject.name == "Disabled")
                    {
                        bool enabled = images[i].enabled;
                        if (enabled)
                        {
                            images[i].enabled = true;
                        }
                        else
                        {
                            images[i].enabled = false;
                        }
                    }
                    else
                    {
                        if (images[i].gameObject.name == "Highlighted")
                        {
                            images[i].enabled = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirror of ShowDeselectedState: Selected is shown, Normal and Highlighted are hidden, and
    /// Disabled is left as it is. It acts on the images passed in, not on this thumbnail's own
    /// images, so callers can style other siblings.
    /// </summary>
    private void ShowSelectedState(Image[] images)
    {
        for (int i = 0; i < images.Length; i++)
        {
            if (images[i].gameObject.name == "Selected")
            {
                images[i].enabled = true;
            }
            else
            {
                if (images[i].gameObject.name == "Normal")
                {
                    images[i].enabled = false;
                }
                else
                {
                    if (images[i].gameObject.name == "Disabled")
                    {
                        bool enabled = images[i].enabled;
                        if (enabled)
                        {
                            images[i].enabled = true;
                        }
                        else
                        {
                            images[i].enabled = false;
                        }
                    }
                    else
                    {
                        if (images[i].gameObject.name == "Highlighted")
                        {
                            images[i].enabled = false;
                        }
                    }
                }
            }
        }
    }

    public void OnSelect(BaseEventData eventData)
    {

    }

    /// <summary>
    /// Handles a Shift-click. Without Ctrl, the selection becomes the range from the nearest
    /// selected anchor to this thumbnail; with Ctrl, SelectFromClickedTo adds to the existing
    /// selection. shiftPressed is not reset here, unlike in OnClickDown.
    /// </summary>
    public void ThumbnailClicked(PointerEventData eventData)
    {
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            ImageSelector.shiftPressed = true;
            if (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl))
            {
                // Non-null entries are copied first because DeselectAll clears the set, and
                // destroyed thumbnails compare equal to null in Unity.
                List<ImageBlueCat> previous = ImageSelector.currentlySelected.Where(c => c != null).ToList();
                this.DeselectAll();
                foreach (ImageBlueCat c in previous)
                {
                    // Only the flags are restored, not the set entries, so AddAllImagesFromTo can
                    // use the old selection as anchors while currentlySelected receives just the
                    // new range.
                    c.gameObject.GetComponent<ImageSelector>().selected = true;
                }
                this.AddAllImagesFromTo(this.transform.GetSiblingIndex());
                // Any old item outside the new range loses its flag. For example, with 2 and 5
                // selected and a Shift-click on 7, the range is 5 to 7, so 2 is deselected.
                foreach (ImageBlueCat c in previous)
                {
                    if (!ImageSelector.currentlySelected.Contains(c))
                    {
                        c.gameObject.GetComponent<ImageSelector>().Deselect();
                    }
                }
            }
            else
            {
                this.SelectFromClickedTo();
            }
            Debug.Log("OnSelect the sibling index of this object is " + this.transform.GetSiblingIndex().ToString() + ", shiftPressed is set to " + ImageSelector.shiftPressed.ToString());
        }
        if (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl) && !ImageSelector.shiftPressed)
        {
            Debug.Log("no control or shift was pressed in OnSelect");
        }
    }

    private void Start()
    {

    }

    /// <summary>
    /// Registers this thumbnail and caches its RectTransform, parent Canvas and starting sibling
    /// index. The Canvas is needed later to convert drag deltas in OnDrag.
    /// </summary>
    private void Awake()
    {
        ImageSelector.allMySelectables.Add(base.gameObject.GetComponent<ImageBlueCat>());
        this.thumbnailRect = base.GetComponent<RectTransform>();
        this.parentCanvas = base.GetComponentInParent<Canvas>();
        this.startSiblingIndex = base.transform.GetSiblingIndex();
    }

    /// <summary>
    /// LateUpdate runs after every Update in the frame, so the navigation guard lasts for exactly
    /// one pass of Update calls.
    /// </summary>
    private void LateUpdate()
    {
        ImageSelector.navigatedThisFrame = false;
    }

    /// <summary>
    /// Shared click logic for pointer clicks and for drags that start on an unselected thumbnail. A
    /// plain click selects only this thumbnail. Shift extends a range, and Ctrl toggles this
    /// thumbnail in or out of the selection.
    /// </summary>
    public void OnClickDown()
    {
        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
        {
            ImageSelector.shiftPressed = true;
            // AddAllImagesFromTo reads the existing selected flags as anchors, so it must run
            // before anything below changes them.
            this.AddAllImagesFromTo(this.transform.GetSiblingIndex());
        }
        if (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl) && !ImageSelector.shiftPressed)
        {
            // In this plain-click branch, DeselectAll clears only flags and the set, and this
            // method does not call ShowSelectedState here.
            this.DeselectAll();
            this.selected = true;
            ImageSelector.currentlySelected.Add(base.gameObject.GetComponent<ImageBlueCat>());
        }
        else
        {
            // A Ctrl-click removes this thumbnail only if others stay selected. For example, with
            // a Count of 1, the Ctrl-click falls to the else branch and the thumbnail stays
            // selected.
            if (!ImageSelector.shiftPressed && this.selected && ImageSelector.currentlySelected.Count > 1)
            {
                ImageSelector.currentlySelected.Remove(base.gameObject.GetComponent<ImageBlueCat>());
                this.Deselect();
                this.ShowDeselectedState(base.gameObject.GetComponentsInChildren<Image>(true));
            }
            else
            {
                ImageSelector.currentlySelected.Add(base.gameObject.GetComponent<ImageBlueCat>());
                this.ShowSelectedState(base.gameObject.GetComponentsInChildren<Image>(true));
                this.selected = true;
            }
        }
        // Backslashes in the path are turned into forward slashes before the gallery receives it;
        // the same conversion appears in every navigation method.
        this.localGallery.clickedButton(base.gameObject.GetComponent<Button>(), base.gameObject.GetComponent<ImageBlueCat>().imageURL.Replace("\\", "/"));
        // Reset so the next click starts without Shift unless it is held again.
        ImageSelector.shiftPressed = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Ignores the click that ends a drag, so a reorder does not also change the selection.
        if (!eventData.dragging)
        {
            this.OnClickDown();
        }
    }

    /// <summary>
    /// Each drag event moves every selected thumbnail horizontally. An unselected drag source is
    /// first passed through OnClickDown so it joins, or becomes, the selection.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        ImageSelector.draggingThumbnails = true;
        if (!eventData.pointerDrag.gameObject.GetComponent<ImageSelector>().selected)
        {
            this.OnClickDown();
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            // The screen-pixel delta is divided by the canvas scale factor to get canvas units.
            // For example, a 10 px move at scaleFactor 2 shifts each thumbnail by 5 units, so they
            // keep pace with the pointer.
            imageBlueCat.gameObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(eventData.delta.x / this.parentCanvas.scaleFactor, 0f);
        }
        this.UpdateDropIndicators(base.gameObject.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Ends a drag: reorders the siblings, marks the project as changed, and hides the drop markers
    /// on every thumbnail.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        ImageSelector.draggingThumbnails = false;
        GameObject thumbnail = eventData.pointerDrag.gameObject;
        // Uses the first selected sibling in hierarchy order as the thumbnail passed to
        // MoveSibling. If none is flagged, it keeps the drag source.
        for (int i = 0; i < thumbnail.transform.parent.childCount; i++)
        {
            ImageSelector component = thumbnail.transform.parent.GetChild(i).GetComponent<ImageSelector>();
            if (component != null && component.selected)
            {
                thumbnail = thumbnail.transform.parent.GetChild(i).gameObject;
                break;
            }
        }
        this.MoveSibling(thumbnail, Input.mousePosition);
        this.projectManager.SetUnsavedChangesTrue();

        // Hide the drop indicators on every thumbnail.
        ImageBlueCat[] allMySelectables = this.timelineContent.transform.GetComponentsInChildren<ImageBlueCat>();
        foreach (var imageBlue in allMySelectables)
        {
            RawImage[] childsImageGameObjects = imageBlue.GetComponentsInChildren<RawImage>(true);

            foreach (RawImage childGameObject in childsImageGameObjects)
            {
                if (childGameObject.gameObject.name.Equals("leftIndicator") || childGameObject.gameObject.name.Equals("rightIndicator"))
                {
                    childGameObject.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Shows a drop marker on the thumbnail under the pointer, on the side the pointer is on, and
    /// hides both markers on every other sibling. Each sibling is expected to have at least 12
    /// children: child 11 is the hit area, and children 9 and 10 hold the RawImage markers.
    /// </summary>
    private void UpdateDropIndicators(RectTransform draggedRect)
    {
        for (int i = 0; i < base.transform.parent.childCount; i++)
        {
            RectTransform component = base.transform.parent.GetChild(i).GetChild(11).GetComponent<RectTransform>();
            // The hit area's parent is the sibling itself, so this skips the thumbnail being
            // dragged.
            if (RectTransformUtility.RectangleContainsScreenPoint(component, Input.mousePosition) && component.parent.GetComponent<RectTransform>() != draggedRect)
            {
                // Measures the pointer from the hit area's world position, treating that position
                // as screen coordinates.
                Vector2 pointerOffset = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - new Vector2(component.position.x, component.position.y);
                // Dividing by the positive lossyScale only rescales the offset; only the sign of x
                // is used below.
                pointerOffset = new Vector2(pointerOffset.x / component.lossyScale.x, pointerOffset.y / component.lossyScale.y);
                // A negative x means the pointer is left of the hit area's pivot, so child 9 is
                // shown; otherwise child 10 is shown.
                if (pointerOffset.x < 0f)
                {
                    base.transform.parent.transform.GetChild(i).transform.GetChild(9).GetComponent<RawImage>().enabled = true;
                    base.transform.parent.transform.GetChild(i).transform.GetChild(10).GetComponent<RawImage>().enabled = false;
                }
                else
                {
                    base.transform.parent.transform.GetChild(i).transform.GetChild(9).GetComponent<RawImage>().enabled = false;
                    base.transform.parent.transform.GetChild(i).transform.GetChild(10).GetComponent<RawImage>().enabled = true;
                }
            }
            else
            {
                base.transform.parent.transform.GetChild(i).transform.GetChild(9).GetComponent<RawImage>().enabled = false;
                base.transform.parent.transform.GetChild(i).transform.GetChild(10).GetComponent<RawImage>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Selects only the last timeline thumbnail, reports it to the gallery and scrolls to the end.
    /// Nothing happens on an empty timeline.
    /// </summary>
    public void ClickLastImage()
    {
        if (this.timelineContent.transform.childCount > 0)
        {
            ImageSelector.navigatedThisFrame = true;
            this.DeselectAll();
            GameObject lastThumbnail = this.timelineContent.transform.GetChild(this.timelineContent.transform.childCount - 1).gameObject;
            lastThumbnail.GetComponent<ImageSelector>().selected = true;
            ImageSelector.currentlySelected.Add(lastThumbnail.GetComponent<ImageBlueCat>());
            this.localGallery.clickedButton(lastThumbnail.GetComponent<Button>(), lastThumbnail.GetComponent<ImageBlueCat>().imageURL.Replace("\\", "/"));
            this.timelineScroll.value = 1f; // Move scrollbar to the end
        }
    }



    /// <summary>
    /// Moves the selection to the next sibling in timelineContent. It assumes this thumbnail is a
    /// child of timelineContent, because it uses its own sibling index there.
    /// </summary>
    public void ClickNextImage()
    {
        if (this.timelineContent.transform.childCount != 0)
        {
            ImageSelector.navigatedThisFrame = true;
            this.DeselectAll();
            // For example, at index 2 with 4 children, 4 > 3, so child 3 is selected.
            if (this.timelineContent.transform.childCount > base.gameObject.transform.GetSiblingIndex() + 1)
            {
                GameObject nextThumbnail = this.timelineContent.transform.GetChild(base.gameObject.transform.GetSiblingIndex() + 1).gameObject;
                nextThumbnail.GetComponent<ImageSelector>().selected = true;
                ImageSelector.currentlySelected.Add(nextThumbnail.GetComponent<ImageBlueCat>());
                this.localGallery.clickedButton(nextThumbnail.GetComponent<Button>(), nextThumbnail.GetComponent<ImageBlueCat>().imageURL.Replace("\\", "/"));
                // Moves the scrollbar by one item's share of the range. For example, with 4
                // thumbnails each step is 0.25.
                this.timelineScroll.value += 1f / this.timelineContent.transform.childCount; // Move scrollbar to the next item
            }
            else
            {
                // At the last thumbnail, nothing more is selected unless wrapAround is true. In
                // that case the first thumbnail is added to the set and reported, but its selected
                // flag is not set here.
                if (ImageSelector.wrapAround)
                {
                    GameObject firstThumbnail = this.timelineContent.transform.GetChild(0).gameObject;
                    ImageSelector.currentlySelected.Add(firstThumbnail.GetComponent<ImageBlueCat>());
                    this.localGallery.clickedButton(firstThumbnail.GetComponent<Button>(), firstThumbnail.GetComponent<ImageBlueCat>().imageURL.Replace("\\", "/"));
                    this.timelineScroll.value = 0f; // Move scrollbar to the start
                }
            }
        }
    }

    /// <summary>
    /// Extends the selection from the nearest selected thumbnail to targetIndex, inclusive, using
    /// the siblings' selected flags as anchors. If no sibling is flagged, nothing changes.
    /// </summary>
    public void AddAllImagesFromTo(int targetIndex)
    {
        GameObject timeline = base.transform.parent.gameObject;
        for (int i = 0; i < timeline.transform.childCount; i++)
        {
            // If the first flagged sibling is right of the target, the whole span is selected. For
            // example, target 0 with 3 flagged selects 0 through 3.
            if (timeline.transform.GetChild(i).gameObject.GetComponent<ImageSelector>().selected && targetIndex < i)
            {
                for (int j = targetIndex; j <= i; j++)
                {
                    ImageSelector.currentlySelected.Add(timeline.transform.GetChild(j).gameObject.GetComponent<ImageBlueCat>());
                    timeline.transform.GetChild(j).gameObject.GetComponent<ImageSelector>().selected = true;
                    this.selected = true;
                    Image[] images = timeline.transform.GetChild(j).gameObject.GetComponentsInChildren<Image>(true);
                    this.ShowSelectedState(images);
                }
                break;
            }
            // If the first flagged sibling is left of the target, the loop below finds the last
            // flagged sibling before the target to use as the anchor. If the first flagged sibling
            // is at the target itself, neither test matches and the scan continues.
            if (timeline.transform.GetChild(i).gameObject.GetComponent<ImageSelector>().selected && i < targetIndex)
            {
                int anchorIndex = i;
                int k;
                // For example, with 2 and 5 flagged and a target of 7, the anchor becomes 5, so
                // the loop below selects 5, 6 and 7.
                for (k = i; k < targetIndex; k++)
                {
                    if (timeline.transform.GetChild(k).gameObject.GetComponent<ImageSelector>().selected)
                    {
                        anchorIndex = k;
                    }
                }
                // k is reused as the step, so l advances by one on each pass.
                for (int l = anchorIndex; l <= targetIndex; l = k)
                {
                    ImageSelector.currentlySelected.Add(timeline.transform.GetChild(l).gameObject.GetComponent<ImageBlueCat>());
                    timeline.transform.GetChild(l).gameObject.GetComponent<ImageSelector>().selected = true;
                    this.selected = true;
                    Image[] images = timeline.transform.GetChild(l).gameObject.GetComponentsInChildren<Image>(true);
                    this.ShowSelectedState(images);
                    k = l + 1;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Key handling runs only on the thumbnail that the selection manager reports as its current
    /// GameObject. Each instance therefore checks this every frame, and the others skip the rest.
    /// </summary>
    private void Update()
    {
        this.isCurrentSelection = this.localGallery.selectionManager.currentSelectedGameObject == base.gameObject;
        if (this.isCurrentSelection)
        {
            // Arrow navigation reacts on key release and is skipped after a navigation in the same
            // frame, when the input manager blocks left/right switching, or while pop-up arrow
            // blocking is active.
            if (!ImageSelector.navigatedThisFrame && !this.inputManager.LrSwitchShouldBeDisabled() && !ImageSelector.disableArrowKeys)
            {
                if (Input.GetKeyUp(KeyCode.RightArrow))
                {
                    this.ClickNextImage();
                }
                else
                {
                    if (Input.GetKeyUp(KeyCode.LeftArrow))
                    {
                        this.ClickPreviousImage();
                    }
                }
            }
            if (Input.GetKeyDown(KeyCode.End) && !this.inputManager.anyInputFieldFocused())
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    // Shift+End extends the selection to the last sibling of this thumbnail's
                    // parent, which the code treats as the same container as timelineContent.
                    this.AddAllImagesFromTo(this.timelineContent.transform.childCount - 1);
                    this.timelineScroll.value = 1f;
                }
                else
                {
                    this.ClickLastImage();
                    this.timelineScroll.value = 1f;
                }
            }
            if (Input.GetKeyDown(KeyCode.Home) && !this.inputManager.anyInputFieldFocused())
            {
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                {
                    this.AddAllImagesFromTo(0);
                    this.timelineScroll.value = 0f;
                }
                else
                {
                    this.ClickFirstImage();
                    this.timelineScroll.value = 0f;
                }
            }
            if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
            {
                if (Input.GetKeyDown(KeyCode.A))
                {
                    if (!this.inputManager.anyInputFieldFocused())
                    {
                        Debug.Log("ctrl + A was pressed");
                        this.SelectAll();
                    }
                }
            }
            // A Delete press acts once: pressedDelete blocks repeats until the key is released,
            // and lastDeleteFrame stops a second thumbnail from acting in the same frame.
            if (!this.pressedDelete && Input.GetKeyDown(KeyCode.Delete) && !this.inputManager.anyInputFieldFocused() && Time.frameCount != ImageSelector.lastDeleteFrame)
            {
                ImageSelector.lastDeleteFrame = Time.frameCount;
                this.pressedDelete = true;
                Debug.Log("pressed Delete at frame " + Time.frameCount.ToString() + ", pressedDelete is " + this.pressedDelete.ToString() + ". I am " + base.gameObject.name + " with parent: " + base.gameObject.transform.parent.gameObject.name);
                this.localGallery.selectionManager.closeSelectedImages();
            }
            if (Input.GetKeyUp(KeyCode.Delete))
            {
                Debug.Log("GetKeyUp of Delete was called, pressedDelete is switched back to false");
                this.pressedDelete = false;
            }
        }
    }

    /// <summary>
    /// Mirror of ClickNextImage: it selects the previous sibling and moves the scrollbar back by
    /// one item's share. At index 0 it does nothing unless wrapAround is true, in which case it
    /// jumps to the last thumbnail.
    /// </summary>
    public void ClickPreviousImage()
    {
        if (this.timelineContent.transform.childCount != 0)
        {
            ImageSelector.navigatedThisFrame = true;
            this.DeselectAll();
            if (base.gameObject.transform.GetSiblingIndex() - 1 >= 0)
            {
                GameObject previousThumbnail = this.timelineContent.transform.GetChild(base.gameObject.transform.GetSiblingIndex() - 1).gameObject;
                previousThumbnail.GetComponent<ImageSelector>().selected = true;
                ImageSelector.currentlySelected.Add(previousThumbnail.GetComponent<ImageBlueCat>());
                this.localGallery.clickedButton(previousThumbnail.GetComponent<Button>(), previousThumbnail.GetComponent<ImageBlueCat>().imageURL.Replace("\\", "/"));
                this.timelineScroll.value -= 1f / this.timelineContent.transform.childCount; // Move scrollbar to the previous item
            }
            else
            {
                if (ImageSelector.wrapAround)
                {
                    GameObject lastThumbnail = this.timelineContent.transform.GetChild(this.timelineContent.transform.childCount - 1).gameObject;
                    ImageSelector.currentlySelected.Add(lastThumbnail.GetComponent<ImageBlueCat>());
                    this.localGallery.clickedButton(lastThumbnail.GetComponent<Button>(), lastThumbnail.GetComponent<ImageBlueCat>().imageURL.Replace("\\", "/"));
                    this.timelineScroll.value = 1f; // Move scrollbar to the end
                }
            }
        }
    }

    /// <summary>
    /// Static, so the setting applies to every thumbnail at once until it is set back.
    /// </summary>
    public static void SetDisableArrowKeysBecauseOfPopUpInputSelection(bool disable)
    {
        ImageSelector.disableArrowKeys = disable;
    }

    /// <summary>
    /// Selects only the first timeline thumbnail, reports it and scrolls to the start. Nothing
    /// happens when the timeline is empty.
    /// </summary>
    public void ClickFirstImage()
    {
        if (this.timelineContent.transform.childCount > 0)
        {
            ImageSelector.navigatedThisFrame = true;
            this.DeselectAll();
            GameObject firstThumbnail = this.timelineContent.transform.GetChild(0).gameObject;
            firstThumbnail.GetComponent<ImageSelector>().selected = true;
            ImageSelector.currentlySelected.Add(firstThumbnail.GetComponent<ImageBlueCat>());
            this.localGallery.clickedButton(firstThumbnail.GetComponent<Button>(), firstThumbnail.GetComponent<ImageBlueCat>().imageURL.Replace("\\", "/"));
            this.timelineScroll.value = 0f; // Move scrollbar to the start
        }
    }

    /// <summary>
    /// Ctrl+Shift variant of AddAllImagesFromTo. It keeps the current selection and adds the span
    /// between this thumbnail and the nearest flagged sibling.
    /// </summary>
    public void SelectFromClickedTo()
    {
        GameObject timeline = base.transform.parent.gameObject;
        int siblingIndex = this.transform.GetSiblingIndex();
        for (int i = 0; i < timeline.transform.childCount; i++)
        {
            // If the first flagged sibling lies right of the clicked one, the clicked thumbnail
            // through that sibling is selected.
            if (timeline.transform.GetChild(i).gameObject.GetComponent<ImageSelector>().selected && siblingIndex < i)
            {
                for (int j = siblingIndex; j <= i; j++)
                {
                    ImageSelector.currentlySelected.Add(timeline.transform.GetChild(j).gameObject.GetComponent<ImageBlueCat>());
                    timeline.transform.GetChild(j).gameObject.GetComponent<ImageSelector>().selected = true;
                    this.selected = true;
                    Image[] images = timeline.transform.GetChild(j).gameObject.GetComponentsInChildren<Image>(true);
                    this.ShowSelectedState(images);
                }
                break;
            }
            if (timeline.transform.GetChild(i).gameObject.GetComponent<ImageSelector>().selected && i < siblingIndex)
            {
                int anchorIndex = i;
                int k;
                // Unlike AddAllImagesFromTo, the anchor search includes the clicked index, so a
                // click on an already selected thumbnail makes it the anchor and the loop below
                // adds nothing.
                for (k = i; k <= siblingIndex; k++)
                {
                    if (timeline.transform.GetChild(k).gameObject.GetComponent<ImageSelector>().selected)
                    {
                        anchorIndex = k;
                    }
                }
                // Starts after the anchor because the anchor is already selected. For example,
                // with 1 and 4 flagged and a click on 6, thumbnails 5 and 6 are added.
                for (int l = anchorIndex + 1; l <= siblingIndex; l = k)
                {
                    ImageSelector.currentlySelected.Add(timeline.transform.GetChild(l).gameObject.GetComponent<ImageBlueCat>());
                    timeline.transform.GetChild(l).gameObject.GetComponent<ImageSelector>().selected = true;
                    this.selected = true;
                    Image[] images = timeline.transform.GetChild(l).gameObject.GetComponentsInChildren<Image>(true);
                    this.ShowSelectedState(images);
                    k = l + 1;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Flags and shows as selected every active ImageBlueCat under this thumbnail's parent and adds
    /// each to the shared set. Items already in the set are not added twice.
    /// </summary>
    public void SelectAll()
    {
        GameObject timeline = base.transform.parent.gameObject;
        ImageBlueCat[] imageBlueCats = timeline.GetComponentsInChildren<ImageBlueCat>();
        foreach (ImageBlueCat imageBlueCat in imageBlueCats)
        {
            ImageSelector.currentlySelected.Add(imageBlueCat);
            imageBlueCat.gameObject.GetComponent<ImageSelector>().selected = true;
            this.selected = true;
            Image[] images = imageBlueCat.gameObject.GetComponentsInChildren<Image>(true);
            this.ShowSelectedState(images);
        }
    }

    /// <summary>
    /// Clears the flags of every live entry and then empties the set; destroyed entries compare
    /// equal to null and are skipped. Visual states are not changed here.
    /// </summary>
    public void DeselectAll()
    {
        foreach (ImageBlueCat current in ImageSelector.currentlySelected)
        {
            if (current != null)
            {
                current.gameObject.GetComponent<ImageSelector>().Deselect();
            }
        }
        ImageSelector.currentlySelected.Clear();
    }

    /// <summary>
    /// Reorders the siblings after a drag. It first syncs the hierarchy to the thumbnails'
    /// on-screen x positions, then moves the whole selected block to the point under the mouse.
    /// </summary>
    public void MoveSibling(GameObject thumbnail, Vector3 mousePosition)
    {
        List<Transform> list = new List<Transform>();
        List<Transform> previousOrder = new List<Transform>();
        int i;
        for (i = 0; i < thumbnail.transform.parent.childCount; i++)
        {
            list.Add(thumbnail.transform.parent.GetChild(i));
            previousOrder.Add(thumbnail.transform.parent.GetChild(i));
        }
        // Sorting by world x and writing back sibling indices makes the hierarchy match where the
        // dragged thumbnails now sit.
        list.Sort((Transform a, Transform b) => a.position.x.CompareTo(b.position.x));
        for (int j = 0; j < list.Count; j = i)
        {
            list[j].SetSiblingIndex(j);
            i = j + 1;
        }
        if (list.FindIndex((Transform t) => t == thumbnail.transform) == -1)
        {
            Debug.LogError("Dragged thumbnail not found in the list");
        }
        else
        {
            // The selected thumbnails keep their left-to-right order as one block.
            List<Transform> selectedThumbnails = (from t in list
                                                  where t.gameObject.GetComponent<ImageSelector>().selected
                                                  select t).ToList<Transform>();
            foreach (Transform item in selectedThumbnails)
            {
                list.Remove(item);
            }
            // Inserts the block before the first unselected thumbnail right of the mouse, or at
            // the end if there is none. For example, with A to E, B and D selected, and the mouse
            // between C and E, the new order is A C B D E.
            int index = list.FindIndex((Transform t) => t.position.x > mousePosition.x);
            if (index == -1)
            {
                index = list.Count;
            }
            else
            {
                index = Mathf.Clamp(index, 0, list.Count);
            }
            list.InsertRange(index, selectedThumbnails);
            int num;
            for (int k = 0; k < list.Count; k = num)
            {
                list[k].SetSiblingIndex(k);
                num = k + 1;
            }
            // If any thumbnail's position differs from the order before the drag, the sorter's
            // checkmarks are reset.
            for (int l = 0; l < previousOrder.Count; l = num)
            {
                if (!previousOrder[l].Equals(list[l]))
                {
                    this.thumbnailSorter.resetSortingCheckmarksAndBools();
                    break;
                }
                num = l + 1;
            }
            // Forces the parent's layout to be recomputed now, rather than later, so positions
            // follow the new sibling order.
            LayoutRebuilder.ForceRebuildLayoutImmediate(thumbnail.transform.parent.GetComponent<RectTransform>());
        }
    }
}
