/*
 * Drives one thumbnail button in the image timeline. On hover it shows the image's URL in the
 * gallery name field and swaps the "Normal" and "Highlighted" child images, unless the thumbnail's
 * "Selected" image is on. Each frame, every instance refreshes the close-all and close-inactive
 * buttons and its own activate/deactivate label from the buttons' interactable states. The static
 * fields are shared across all instances, so in any frame only the first instance to update scans
 * the timeline for inactive buttons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ThumbnailButtons : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Animator animator;
    Button thisButton;

    public GameObject timelineContent;
    public TMP_InputField displayImageName;
    public Button timelinePrefab;
    public Button statusButton;
    public Button closeInactiveImages;
    public RawImage rawImage;
    public GameObject importScreen;
    public Button closeAllImages;

    public static bool closeProjectShouldBeEnabled = true;
    public static int lastFrameLookedForInactiveObjects = -1;
    public static bool inactiveButtons = false;

    private bool debouncerActivate = true;

    // Start is called before the first frame update
    public void Start()
    {
        // Close-inactive starts disabled until the first frame's scan decides otherwise.
        closeInactiveImages.interactable = false;
        thisButton = GetComponent<Button>();
    }

    public void Update()
    {
        CloseAllUpdate();
    }

    public TextMeshProUGUI activateAndDeactivateButton;

    public void ActivateAndDeactivateImage()
    {
        // The branch reads the state before the status button's click. An interactable thumbnail
        // ends up labelled "Activate image" with its timeline flag cleared, and the other branch
        // does the reverse.
        if (thisButton.interactable)
        {
            statusButton.onClick.Invoke();
            activateAndDeactivateButton.text = "Activate image";
            GetComponent<ImageBlueCat>().imageTimelineActive = false;
        }
        else
        {
            statusButton.onClick.Invoke();
            activateAndDeactivateButton.text = "Deactivate image";
            GetComponent<ImageBlueCat>().imageTimelineActive = true;
        }
    }

    public void CloseImage()
    {
        selectionManager.closeImage(gameObject);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!thisButton.interactable)
        {
            return;
        }
        // The name field is only updated when an ImageBlueCat sits on the same object.
        ImageBlueCat imageBlueCat = GetComponent<ImageBlueCat>();
        if (imageBlueCat)
        {
            selectionManager.projectManager.localGallery.displayImageName.text = imageBlueCat.imageURL;
        }
        // Passing false collects only active Images, including any on this object itself, so
        // inactive children are neither checked nor toggled.
        Image[] images = gameObject.GetComponentsInChildren<Image>(false);
        if (!IsSelectedStateEnabled(images))
        {
            ShowHoverState(images, true);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Image[] images = gameObject.GetComponentsInChildren<Image>(false);
        // If nothing is selected, the name field keeps the URL of the thumbnail that was last
        // hovered.
        if (selectionManager.currentSelectedGameObject)
        {
            selectionManager.projectManager.localGallery.displayImageName.text = selectionManager.currentSelectedGameObject.GetComponent<ImageBlueCat>().imageURL;
        }
        if (!IsSelectedStateEnabled(images))
        {
            ShowHoverState(images, false);
        }
    }

    // the first child image named "Selected" decides whether the thumbnail counts as selected
    private static bool IsSelectedStateEnabled(Image[] images)
    {
        foreach (Image image in images)
        {
            if (image.gameObject.name == "Selected")
            {
                // If no child is named "Selected", the result is false and hover styling always
                // applies.
                return image.enabled;
            }
        }
        return false;
    }

    /// <summary>
    /// Images with any other name are left unchanged.
    /// </summary>
    private static void ShowHoverState(Image[] images, bool highlighted)
    {
        foreach (Image image in images)
        {
            if (image.gameObject.name == "Highlighted")
            {
                image.enabled = highlighted;
            }
            else if (image.gameObject.name == "Normal")
            {
                image.enabled = !highlighted;
            }
        }
    }

    private void CloseAllUpdate()
    {
        // Every instance rewrites this shared flag each frame, so all of them agree on it.
        if (string.IsNullOrEmpty(selectionManager.projectManager.projectFileNameAndPath))
        {
            closeProjectShouldBeEnabled = false;
        } else
        {
            closeProjectShouldBeEnabled = true;
        }
        // check if there are any images to close
        if (timelineContent.transform.childCount == 0)
        {
            closeAllImages.interactable = false;
        }
        else
        {
            closeAllImages.interactable = true;
        }
        // check for inactive images
        if(lastFrameLookedForInactiveObjects != Time.frameCount)
        {
            lastFrameLookedForInactiveObjects = Time.frameCount;
            inactiveButtons = false;
            foreach (Transform childTransform in timelineContent.transform)
            {
                GameObject childGameObject = childTransform.gameObject;
                Button image = childGameObject.GetComponent<Button>();
                // Children without a Button are skipped, and the first non-interactable one
                // settles the result.
                if (image && !image.interactable)
                {
                    inactiveButtons = true;
                    break;
                }
            }
        }
        // assign interactability
        if (inactiveButtons)
        {
            closeInactiveImages.interactable = true;
        }
        else
        {
            closeInactiveImages.interactable = false;
        }
        // Each frame the label is rebuilt from interactable, which overrides any text set by
        // ActivateAndDeactivateImage that disagrees with the current state. The text is only
        // written when it differs.
        if (thisButton.interactable)
        {
            if (activateAndDeactivateButton.text != "Deactivate image")
            {
                activateAndDeactivateButton.text = "Deactivate image";
            }
        }
        else
        {
            if (activateAndDeactivateButton.text != "Activate image")
            {
                activateAndDeactivateButton.text = "Activate image";
            }
        }

    }

    /// <summary>
    /// Must be assigned, because the close, hover, exit and per-frame code all dereference it
    /// without a null check.
    /// </summary>
    public SelectionManager selectionManager;

}
