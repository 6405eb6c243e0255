/*
 * Moves focus through inputFields with Tab and Shift+Tab, wrapping at either end and skipping
 * fields that are not interactable or whose parent is inactive. Tab is handled in Update and in
 * each field's onEndEdit listener, which Start attaches. That listener also marks the project as
 * unsaved. Other members report whether a focused field, an open dropdown or a selected slider
 * should block a left/right switch, and reset all fields and dropdowns.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;

public class InputFieldNavigation : MonoBehaviour
{
    public TMP_InputField[] inputFields;
    /// <summary>
    /// Set only during SelectInput; both Tab checks ignore the key while it is true.
    /// </summary>
    private bool isNavigating = false;


    public bool anyInputFieldFocused()
    {
        foreach (var inputField in inputFields)
        {
            if (inputField.isFocused)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks the slider flag, then focused fields, then expanded dropdowns, returning true at the
    /// first hit.
    /// </summary>
    public bool LrSwitchShouldBeDisabled()
    {
        if (sliderSelected) {
            return true;
        }
        if (anyInputFieldFocused()) {
            return true;
        }

        //test and see if a drop-down menu is opened
        foreach (TMP_Dropdown dropdown in dropdowns) {
            if (dropdown.IsExpanded) {
                return true;
            }
        }
        return false;
    }


    //************************************************************************* 


    // Start is called before the first frame update
    void Start()
    {
        //add event listener OnEndEdited to all input fields
        foreach (TMP_InputField inputField in inputFields)
        {
            inputField.onEndEdit.AddListener(OnEndEditNavigation);
        }
    }

    void Update()
    {
        // The current index comes from the EventSystem selection, so a selection outside
        // inputFields gives -1.
        if (!isNavigating && Input.GetKeyDown(KeyCode.Tab))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                var currentIndex = GetCurrentIndex();
                var ShiftIndex = ShiftNextInput(currentIndex);

                SelectInput(ShiftIndex);
            }
            else
            {
                var currentIndex = GetCurrentIndex();

                var nextIndex = GetNextIndex(currentIndex);

                SelectInput(nextIndex);
            }

        }
    }

    //************************************************************************* 


    private int GetCurrentIndex()
    {
        for (int i = 0; i < inputFields.Length; i++)
        {
            if (EventSystem.current.currentSelectedGameObject == inputFields[i].gameObject)
            {
                return i;
            }
        }
        // With -1, GetNextIndex starts at index 0.
        return -1;
    }

    private int GetNextIndex(int currentIndex)
    {
        // With 4 fields and current index 3, (3 + 1) % 4 = 0.
        int nextIndex = (currentIndex + 1) % inputFields.Length;
        int finalIndex = nextIndex;


        // skip input fields that are not interactable or whose parent game object is inactive
        while (!inputFields[nextIndex].interactable || !inputFields[nextIndex].transform.parent.gameObject.activeInHierarchy)
        {
            nextIndex = (nextIndex + 1) % inputFields.Length;
            // After a full cycle with every field skipped, the loop stops and returns the starting
            // candidate even though it fails the test.
            if (nextIndex == finalIndex)
            {
                break;
            }
        }

        return nextIndex;
    }


    private int ShiftNextInput(int currentIndex)
    {
        // Adding the length keeps the modulo non-negative: with 4 fields and index 0, (0 - 1 + 4)
        // % 4 = 3.
        int nextIndex = (currentIndex - 1 + inputFields.Length) % inputFields.Length;
        int finalIndex = nextIndex;


        // skip input fields that are not interactable or whose parent game object is inactive
        while (!inputFields[nextIndex].interactable || !inputFields[nextIndex].transform.parent.gameObject.activeInHierarchy)
        {
            nextIndex = (nextIndex - 1 + inputFields.Length) % inputFields.Length;
            if (nextIndex == finalIndex)
            {
                break;
            }
        }

        return nextIndex;
    }



    private void SelectInput(int index)
    {
        isNavigating = true;
        EventSystem.current.SetSelectedGameObject(null);   // late change: suggested by chatGPT for dropdown/inputfield combo change thing.  SPECIFICALLY ADD THIS.
        EventSystem.current.SetSelectedGameObject(inputFields[index].gameObject);
        inputFields[index].ActivateInputField();

        isNavigating = false;
    }

    /// <summary>
    /// Runs when a field ends editing; GetKeyDown(Tab) tells whether Tab ended it, and focus then
    /// moves as in Update.
    /// </summary>
    private void OnEndEditNavigation(string val)
    {
        // test and see if the Tab-key is pressed
        if (!isNavigating && Input.GetKeyDown(KeyCode.Tab))
        {

            // test and see if left-shift or right-shift are also detected
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                var currentIndex = GetCurrentIndex();

                var ShiftIndex = ShiftNextInput(currentIndex);

                SelectInput(ShiftIndex);
            }
            else
            {
                var currentIndex = GetCurrentIndex();
                var nextIndex = GetNextIndex(currentIndex);

                SelectInput(nextIndex);
            }
        }

        // Reached on every end of edit, whether or not focus moved; projectManager must be
        // assigned.
        projectManager.SetUnsavedChangesTrue();
    }

    public ProjectManager projectManager;



    //************************************************************************* 
    public TMP_Dropdown[] dropdowns;


    public void DisableSlider()
    {
        // Clears the flag set by SelectSlider, so LrSwitchShouldBeDisabled stops reporting a
        // slider.
        sliderSelected = false;
    }


    //************************************************************************* 
    #region Sliders
    public Slider[] sliders;
    #endregion
    //************************************************************************* 


    public void ChangeTextToLowerCase(TMPro.TMP_InputField inputField)
    {

        inputField.text = inputField.text.ToLower();

    }


    //************************************************************************* 

    public void clearAllEntries()   //Reset All
    {
        // Empties every field and sets each dropdown to option 0 without raising change events.
        foreach (TMP_InputField change in inputFields)
        {
            change.SetTextWithoutNotify(string.Empty);
        }

        foreach (TMP_Dropdown dropdown in dropdowns)
        {
            dropdown.SetValueWithoutNotify(0);
        }
    }


    //************************************************************************* 


    public void SelectSlider(UnityEngine.UI.Slider slider)
    {
        // Non-interactable sliders are ignored, so they never block the switch.
        if (slider.interactable)
        {
            sliderSelected = true;
        }
    }


    #region TextInputFields
    // Slider Stuff since 05-05-2025
    private bool sliderSelected = false;
    #endregion
}
