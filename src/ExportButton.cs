/*
 * Each fixed physics step, counts the children of timelineContent whose Button is interactable and
 * uses that count to drive the export buttons, the item counter and the phobia buttons. With zero,
 * all of these are disabled and the counter is hidden. With one or more, the counter shows the
 * number with "ITEM" or "ITEMS", and the file-menu export button and the static flag are enabled.
 * The main export button becomes interactable only once LocalGallery.numLoadingImages is zero;
 * that branch also calls ImportFinished and clears the project-opening flags.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ExportButton : MonoBehaviour
{
    public ProjectManager projectManager;
    public TextMeshProUGUI numberOfImagesText;
    public GameObject timelineContent;
    public TextMeshProUGUI imagesText;
    private Button thisButton;
    public Button exportButtonFileMenu;

    /// <summary>
    /// Static, and set to the same value as exportButtonFileMenu.interactable on every tick.
    /// </summary>
    public static bool shouldExportBeEnabled;

    void Start()
    {
        // Looks on this object first, then on its children.
        thisButton = GetComponentInChildren<Button>();

        if (thisButton == null)
        {
            Debug.Log("ExportButton.Start: cannot find component button");
        }

        numberOfImagesText.gameObject.SetActive(false);
        thisButton.interactable = false;
        exportButtonFileMenu.interactable = false;
        shouldExportBeEnabled = false;
    }

    /// <summary>
    /// Because this runs every fixed step, ImportFinished is called again on every tick while
    /// loading is done and at least one item is counted.
    /// </summary>
    void FixedUpdate()
    {
        int selected = 0;

        // Every direct child must carry a Button. For example, three children with two
        // interactable give selected = 2, which takes the plural branch.
        foreach (
            Transform b in timelineContent.transform
        ) if (b.GetComponent<Button>().interactable) selected++;

        if (selected == 0)
        {
            PhobiaButtonColorChanger.DisableAllPhobiasButtons();
            numberOfImagesText.gameObject.SetActive(false);
            imagesText.text = "ITEMS";
            thisButton.interactable = false;
            shouldExportBeEnabled = false;
            exportButtonFileMenu.interactable = false;
        }
        else if (selected == 1)
        {
            PhobiaButtonColorChanger.EnableAllPhobiasButtons();
            numberOfImagesText.gameObject.SetActive(true);
            numberOfImagesText.text = selected.ToString();
            imagesText.text = "ITEM";

            if (LocalGallery.numLoadingImages == 0)
            {
                thisButton.interactable = true;
                projectManager.ImportFinished();
                ProjectManager.justOpenedAProject = false;
                MenuHandler.somethingChangeDuringOpeningProject = false;
            }
            else
            {
                thisButton.interactable = false;
                ProjectManager.justOpenedAProject = true;
            }

            shouldExportBeEnabled = true;
            exportButtonFileMenu.interactable = true;
        }
        else
        {
            PhobiaButtonColorChanger.EnableAllPhobiasButtons();
            numberOfImagesText.gameObject.SetActive(true);
            numberOfImagesText.text = selected.ToString();
            imagesText.text = "ITEMS";

            if (LocalGallery.numLoadingImages == 0)
            {
                thisButton.interactable = true;
                projectManager.ImportFinished();
                ProjectManager.justOpenedAProject = false;
                MenuHandler.somethingChangeDuringOpeningProject = false;

                // A nonzero start time means a project load is being timed. Resetting it to 0
                // makes the message print only once per load.
                if (LocalGallery.timeProjectLoadingStarted != 0)
                {
                    Debug.Log("Performance. Took " + (Time.realtimeSinceStartup - LocalGallery.timeProjectLoadingStarted) + " seconds to fully load the project with all images.");
                    LocalGallery.timeProjectLoadingStarted = 0;
                }
            }
            else
            {
                thisButton.interactable = false;
                ProjectManager.justOpenedAProject = true;
            }

            shouldExportBeEnabled = true;
            exportButtonFileMenu.interactable = true;
        }
    }
}
