/*
 * Keeps the thumbnails under timelineContent in step with the main view: it toggles each thumb
 * between enabled and disabled, shows which thumb is selected, and closes thumbs. A thumb's state
 * lives in its Button's interactable flag and in which child Images are enabled, matched by names
 * taken from ImageSelector.UIState (Selected, Normal, Disabled, Highlighted). When the selected
 * thumb is disabled or closed, a search walks forward and then backward through its siblings for
 * an interactable thumb and calls that thumb's ImageSelector.OnClickDown. If none is found, the
 * main RawImage is hidden and given textureBlack, and the import screen is shown. Closing also
 * removes thumbs from the static lists ImageSelector.allMySelectables and
 * ImageSelector.currentlySelected and marks the project as having unsaved changes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static ImageSelector;

public class SelectionManager : MonoBehaviour
{
    /// <summary>
    /// Parent whose direct children are the thumbs; every search in this class walks these children
    /// by sibling index.
    /// </summary>
    public GameObject timelineContent;
    [HideInInspector]
    public GameObject currentSelectedGameObject;

    public TMP_InputField displayImageName;
    public RawImage rawImage;
    /// <summary>
    /// Put on rawImage when no thumb is left to show.
    /// </summary>
    public Texture2D textureBlack;

    public GameObject importScreen;
    public ProjectManager projectManager;
    

    #region Every


    /// <summary>
    /// GetComponentInChildren checks the object itself before its children, so a Button on the
    /// thumb root is found first. A thumb with no Button counts as not interactable.
    /// </summary>
    public bool isThumbInteractable(GameObject gameObjectWithThumbComponent)
    {
        Button gameObjectIsButton = gameObjectWithThumbComponent.GetComponentInChildren<Button>();

        if (gameObjectIsButton != null)
        {
            if (gameObjectIsButton.interactable == true)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns true for an empty timeline as well, because the loop then never finds an
    /// interactable child.
    /// </summary>
    public bool areCurrenltlyAllThumbsDisabled()
    {
        foreach (Transform child in timelineContent.transform)
        {
            if (isThumbInteractable(child.gameObject))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Only active children are searched. The first Image whose object name matches decides the
    /// result, so a matching object whose Image is disabled gives false even if a later match is
    /// enabled.
    /// </summary>
    public bool hasThumbCertainState(GameObject selectObject, string stateName)
    {
        Image[] allChildrenImagesInParent = selectObject.GetComponentsInChildren<Image>(false);

        for (int i = 0; i < allChildrenImagesInParent.Length; i++)
        {
            if (allChildrenImagesInParent[i].gameObject.name == stateName)
            {
                if (allChildrenImagesInParent[i].enabled == true)
                {
                    return true;
                }
                return false;
            }
        }
        return false;
    }



    #endregion
    #region Color



    private void Start()
    {
    }
    /// <summary>
    /// Only direct children of timelineContent are compared, so a selected object nested deeper
    /// inside a thumb is left selected. The loop stops at the first match.
    /// </summary>
    private void ClearSelectionIfSelectedGameObject()
    {
        for (int index = 0; index < timelineContent.transform.childCount; index++)
        {
            if (timelineContent.transform.GetChild(index).gameObject == EventSystem.current.currentSelectedGameObject)
            {
                EventSystem.current.SetSelectedGameObject(null);
                break;
            }
        }
    }
    /// <summary>
    /// Runs every frame, so a thumb never stays the EventSystem's current selection for longer than
    /// one frame.
    /// </summary>
    private void Update()
    {
        ClearSelectionIfSelectedGameObject();
    }

    /// <summary>
    /// Toggles one thumb. Both branches set the same set of child Images, but in opposite ways:
    /// Disabled and Normal swap, the "Light icon" goes red or green, and the RawImage named "Image"
    /// goes gray or white.
    /// </summary>
    public void ClickedStatusButton(GameObject selectObject)
    {
        ClearSelectionIfSelectedGameObject();

        // Read before anything changes, so it describes the timeline before this click. Example:
        // if three thumbs are all disabled and the user re-enables one, this is true and
        // imagWasEnabled is false, so the block further down brings the main view back.
        bool allBueCatsDisabled = areCurrenltlyAllThumbsDisabled();
        
        Image[] allChildrenImagesInParent = selectObject.GetComponentsInChildren<Image>();
        Button selectButton = selectObject.GetComponent<Button>();
        // True when the thumb has no enabled, active Disabled image, that is, when this click
        // disables it.
        bool imagWasEnabled = !hasThumbCertainState(selectObject, ImageSelector.UIState.Disabled.ToString());
        // Captured before the loops below, because both branches switch the Selected image off.
        bool imageSelected = hasThumbCertainState(selectObject, ImageSelector.UIState.Selected.ToString());
        
        RawImage[] rawImages = selectObject.GetComponentsInChildren<RawImage>(false);

        if (imagWasEnabled) //Toggle to Enabled. Remove colour, set to interactable. Disabled = false.
        {
            for (int i = 0; i < allChildrenImagesInParent.Length; i++)
            {
                if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Selected.ToString())
                {
                    allChildrenImagesInParent[i].enabled = false;
                }
                

                else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Normal.ToString())
                {
                    allChildrenImagesInParent[i].enabled = false; 
                }
                
                else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Disabled.ToString())
                {
                    allChildrenImagesInParent[i].enabled = true;
                    // The Button flag changes only when a child named Disabled is found among the
                    // active Images. A thumb without one keeps its interactable state.
                    selectButton.interactable = false;
                }
                

                else if (allChildrenImagesInParent[i].gameObject.name == "Light icon")
                {
                    allChildrenImagesInParent[i].color = Color.red;
                }
                
                else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Highlighted.ToString())
                {
                    allChildrenImagesInParent[i].enabled = false;
                }
                
            }

            for (int i = 0; i < rawImages.Length; i++)
            {
                if (rawImages[i].gameObject.name == "Image")
                {
                    rawImages[i].color = Color.gray;
                }
            }
            
            
        }
        else //Toggle to Disabled. Add colour, set to non-interactable. Disabled = true.
        {
            for (int i = 0; i < allChildrenImagesInParent.Length; i++)
            {
                if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Selected.ToString())
                {
                    allChildrenImagesInParent[i].enabled = false;
                }
                

                else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Normal.ToString())
                {
                    allChildrenImagesInParent[i].enabled = true;
                }
                
                else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Disabled.ToString())
                {
                    allChildrenImagesInParent[i].enabled = false;
                    selectButton.interactable = true;
                }

                else if (allChildrenImagesInParent[i].gameObject.name == "Light icon")
                {
                    allChildrenImagesInParent[i].color = Color.green;
                }
                
                else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Highlighted.ToString())
                {
                    allChildrenImagesInParent[i].enabled = false;
                }
                
            }

            for (int i = 0; i < rawImages.Length; i++)
            {
                if (rawImages[i].gameObject.name == "Image")
                {
                    rawImages[i].color = Color.white;
                }
            }
            
        }
        

        // The button is already non-interactable at this point. The search starts beside this
        // thumb and never tests the thumb itself.
        if (imagWasEnabled && imageSelected)
        {
            ExecuteClickOnNextViableThumb(selectObject);
            //make click action on next selectable image instead as this one is not selectable anymore
        }

        // Runs when the first thumb is re-enabled after all were disabled. The view is restored,
        // and the thumb is clicked so it becomes the shown image.
        if (allBueCatsDisabled && imagWasEnabled == false) //made all blue cat enabled again
        {
            rawImage.enabled = true;
            importScreen.SetActive(false);

            if (selectButton)
            {
                // Unity's bool conversion on selectButton is false for null or a destroyed object.
                selectObject.GetComponent<ImageSelector>().OnClickDown(); //perform an initial click when first in time line
            }
            //enable the main raw image again when a theb was enabled again
        }

        // The state is kept in the image's settings, so saving and reopening keeps it.
        selectObject.GetComponent<ImageBlueCat>().imageTimelineActive = !imagWasEnabled;
    }
    /// <summary>
    /// Records the thumb, marks it selected and resets the others. The order matters only in that
    /// the other thumbs are reset after this one, so this thumb is left alone.
    /// </summary>
    public void selectClickedObject(GameObject goToCheck)
    {

        ClearSelectionIfSelectedGameObject();
        currentSelectedGameObject = goToCheck;

        SelectVisually(goToCheck);
        SetAllOtherToNormal(goToCheck);
    }

    private void SelectVisually(GameObject parentGO)
    {
        // Includes inactive children, unlike the search in HightlightOnlyCurrentlySelected.
        Image[] allChildrenImagesInParent = parentGO.GetComponentsInChildren<Image>(true);

        for (int i = 0; i < allChildrenImagesInParent.Length; i++)
        {

            if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Selected.ToString())
            {

                allChildrenImagesInParent[i].enabled = true;
            }
            else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Normal.ToString())
            {

                allChildrenImagesInParent[i].enabled = false;
            }
            else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Disabled.ToString())
            {
                // Both branches keep the Disabled image's current enabled state, so selecting
                // never changes whether a thumb shows as disabled.
                if (allChildrenImagesInParent[i].enabled == true)
                {
                    allChildrenImagesInParent[i].enabled = true;
                }
                else
                {
                    allChildrenImagesInParent[i].enabled = false;
                }
            }
            else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Highlighted.ToString())
            {

                allChildrenImagesInParent[i].enabled = false;
            }
        }
    }
     
    /// <summary>
    /// A thumb is reset only if it has a child named Selected, inactive ones included. It is reset
    /// once for each such child.
    /// </summary>
    private void SetAllOtherToNormal(GameObject currentlySelectedGO)
    {
        for (int index = 0; index < timelineContent.transform.childCount; index++)
        {
            GameObject goToCheck = timelineContent.transform.GetChild(index).gameObject;
            if (goToCheck != currentlySelectedGO)
            {
                Image[] allChildrenImagesInParent = goToCheck.GetComponentsInChildren<Image>(true);
                for (int i = 0; i < allChildrenImagesInParent.Length; i++)
                {
                    if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Selected.ToString())
                    {
                        HightlightOnlyCurrentlySelected(goToCheck);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Despite its name, it puts one thumb back to Normal: Selected and Highlighted are hidden,
    /// Normal is shown, and Disabled is left unchanged. Only active children are affected.
    /// </summary>
    private void HightlightOnlyCurrentlySelected(GameObject parentGO)
    {
        Image[] allChildrenImagesInParent = parentGO.GetComponentsInChildren<Image>();

        for (int i = 0; i < allChildrenImagesInParent.Length; i++)
        {
            if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Selected.ToString())
            {

                allChildrenImagesInParent[i].enabled = false;
            }
            else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Normal.ToString())
            {

                allChildrenImagesInParent[i].enabled = true;
            }
            else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Disabled.ToString())
            {
                if (allChildrenImagesInParent[i].enabled == true)
                {
                    allChildrenImagesInParent[i].enabled = true;
                }
                else
                {
                    allChildrenImagesInParent[i].enabled = false;
                }
            }
            else if (allChildrenImagesInParent[i].gameObject.name == ImageSelector.UIState.Highlighted.ToString())
            {

                allChildrenImagesInParent[i].enabled = false;
            }
        }
    }

    #endregion

    #region DoActions


    /// <summary>
    /// Each closed thumb is removed from the static lists twice, here and again inside closeImage.
    /// Destroy is deferred to the end of the frame, so the children stay in the hierarchy while
    /// this loop walks them. On an empty timeline the view and name are not reset.
    /// </summary>
    public void CloseAllImages()
    {
        foreach (Transform child in timelineContent.transform)
        {
            ImageSelector.allMySelectables.Remove(child.gameObject.GetComponent<ImageBlueCat>());
            ImageSelector.currentlySelected.Remove(child.gameObject.GetComponent<ImageBlueCat>());
            closeImage(child.gameObject);
            rawImage.enabled = false;
            Debug.Log("disabling rawImage for some reason2");
            importScreen.SetActive(true);
            displayImageName.text = "";
        }
    }

    /// <summary>
    /// The next thumb is clicked before Destroy, while the thumb still holds its sibling index for
    /// the search.
    /// </summary>
    public void closeImage(GameObject goToClose)
    {
        if (hasThumbCertainState(goToClose, UIState.Selected.ToString()))
        {
            ExecuteClickOnNextViableThumb(goToClose);
        }


        ImageSelector.allMySelectables.Remove(goToClose.GetComponent<ImageBlueCat>());
        ImageSelector.currentlySelected.Remove(goToClose.GetComponent<ImageBlueCat>());
        Destroy(goToClose);

        projectManager.SetUnsavedChangesTrue();
    }

    #endregion
    #region AfterTime

    private void ExecuteClickOnNextViableThumb(GameObject goToClose)
    {

        // Example: with thumbs 0 to 4 and thumb 2 closing, the search checks 3 and 4, then 1 and
        // 0, and clicks the first interactable one.
        int imageIndex = goToClose.transform.GetSiblingIndex();

        GameObject selectObject = null;

        for (int i = imageIndex + 1; i < timelineContent.transform.childCount; i++)
        {   
            GameObject tempGO = timelineContent.transform.GetChild(i).gameObject;
            bool isInteractable = isThumbInteractable(tempGO);
            Debug.Log("looking for next thumbnail to click. image at " + i + " isInteractable " + isInteractable);
            if (isInteractable)
            {
                selectObject = tempGO;
                break;
            }
        }

        if (selectObject == null)
        {
            for (int i = imageIndex - 1; i >= 0; i--) 
            {
                GameObject tempGO = timelineContent.transform.GetChild(i).gameObject;
            
                if (isThumbInteractable(tempGO))
                {
                    selectObject = tempGO;
                    break; 
                }
            }
        }
        

        // No interactable thumb on either side: clears the name field, hides the main image with
        // textureBlack and shows the import screen.
        if (selectObject == null)
        {
            Debug.Log("ExecuteClickOnNextViableThumb. No viable thumb active anymore!");
            displayImageName.text = "";
            rawImage.enabled = false;
                Debug.Log("disabling RawImage for some reason1");
            rawImage.texture = textureBlack;
            importScreen.SetActive(true);
            return;
        }
        
        if (selectObject)
        {
            selectObject.GetComponent<ImageSelector>().OnClickDown(); //perform an initial click when first in time line
        }
    }
    /// <summary>
    /// Reads the Button on each child's own object, unlike isThumbInteractable, which also searches
    /// the children. Each match goes through closeImage, so closing the selected thumb moves the
    /// selection first.
    /// </summary>
    public void CloseInactiveImages()
    {
        foreach (Transform child in timelineContent.transform)
        {
            if (child.gameObject.GetComponent<Button>().interactable == false)
            {
                closeImage(child.gameObject);
            }
        }
    }

    #endregion



    /// <summary>
    /// Closes every thumb in ImageSelector.currentlySelected and then selects one of the remaining
    /// thumbs.
    /// </summary>
    public void closeSelectedImages()
    {
        // The GameObjects are copied first so that the loop can remove entries from
        // ImageSelector.currentlySelected without changing the collection it enumerates.
        List<GameObject> currentlySelectedGameObjects = new List<GameObject>();
        foreach (ImageBlueCat currentlySelected in ImageSelector.currentlySelected)
        {
            currentlySelectedGameObjects.Add(currentlySelected.gameObject);
        }

        // Stays 0 when nothing is selected, so the search that follows starts at index 1 and then
        // has nothing before 0 to check.
        int lastDeletedImageIndex = 0; //little hack to... index errors might need testing
        foreach (GameObject currentlySelected in currentlySelectedGameObjects)
        {
            ImageBlueCat imageBlueCat = currentlySelected.GetComponent<ImageBlueCat>();
            ImageSelector.allMySelectables.Remove(imageBlueCat);
            ImageSelector.currentlySelected.Remove(imageBlueCat);
            Destroy(currentlySelected);

            // Destroy has not taken effect yet, so the object still reports its sibling index.
            // After the loop this holds the index of the last thumb in list order.
            lastDeletedImageIndex = currentlySelected.transform.GetSiblingIndex();
        }

        projectManager.SetUnsavedChangesTrue();

        ExecuteAfterTime(lastDeletedImageIndex);

    }

    /// <summary>
    /// Same forward-then-backward search as ExecuteClickOnNextViableThumb. It also skips thumbs
    /// without an ImageSelector and those whose ImageSelector.selected is true.
    /// </summary>
    private void ExecuteAfterTime(int startIndexForNext) 
    {
        GameObject selectObject = null;

        // Example: with startIndexForNext 3 among thumbs 0 to 5, indices 4 and 5 are tried first,
        // then 2, 1 and 0. Index 3 is never tried.
        for (int i = startIndexForNext + 1; i < timelineContent.transform.childCount; i++)
        {
            GameObject thumbGameObject = timelineContent.transform.GetChild(i).gameObject;

            if (isThumbInteractable(thumbGameObject))
            {
                if (thumbGameObject.GetComponent<ImageSelector>() != null)
                {
                    if (thumbGameObject.GetComponent<ImageSelector>().selected == false)
                    {
                        selectObject = thumbGameObject;
                        break;
                    }
                }
            }
        }

        if (selectObject == null)
        {
            for (int i = startIndexForNext - 1; i >= 0; i--) 
            {
                GameObject thumbGameObject = timelineContent.transform.GetChild(i).gameObject;

                if (isThumbInteractable(thumbGameObject))
                {
                    if (thumbGameObject.GetComponent<ImageSelector>() != null)
                    {
                        if (thumbGameObject.GetComponent<ImageSelector>().selected == false)
                        {
                            selectObject = thumbGameObject;
                            break; 
                        }
                    }
                }
            }
        }

        // No thumb passes the checks: the view is reset the same way as in
        // ExecuteClickOnNextViableThumb.
        if (selectObject == null)
        {
            Debug.Log("ExecuteClickOnNextViableThumb. No viable thumb active anymore! disabling RawImage");
            displayImageName.text = "";
            rawImage.enabled = false;
            rawImage.texture = textureBlack;
            importScreen.SetActive(true);
            return;
        }

        if (selectObject)
        {
            selectObject.GetComponent<ImageSelector>().OnClickDown();
        }
    }
}
