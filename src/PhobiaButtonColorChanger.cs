/*
 * Keeps every non-X phobia button in one shared static list so they can be enabled, disabled or
 * color-reset together, and routes each click to a PhobiaRect manager. A normal button switches
 * its normal color to the pressed color and asks the manager to start drawing a rectangle for its
 * phobiaType. An X button instead asks the manager to delete that type's rectangle. Start caches
 * the Button component, so it has to run before the static methods reach a button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class PhobiaButtonColorChanger : MonoBehaviour
{
    private static Color32 pressedColor = new Color32(64, 126, 201, 255);
    private static Color32 unPressedColor = new Color32(38, 38, 38, 255);

    public PhobiaRect.PhobiaType phobiaType = PhobiaRect.PhobiaType.None;

    /// <summary>
    /// Static, so it is shared by every instance in the scene; only non-X buttons join it. A
    /// button leaves it when destroyed.
    /// </summary>
    private static List<PhobiaButtonColorChanger> instances = new List<PhobiaButtonColorChanger>();
    private Button _button;
    public PhobiaRect phobiaRectManager;
    public bool isXButton = false;

    // Use this for initialization
    void Start()
    {
        _button = GetComponent<Button>();

        // X buttons stay out of the list, so the static enable, disable and reset calls never
        // affect them.
        if (!isXButton)
            instances.Add(this);

        // A None type only logs an error; the button still joins the list and stays usable.
        if (phobiaType.Equals(PhobiaRect.PhobiaType.None))
        {
            Debug.LogError("phobiaType must be a defined value");
        }
    }

    void OnDestroy()
    {
        instances.Remove(this);
    }

    public static void EnableAllPhobiasButtons()
    {
        foreach (PhobiaButtonColorChanger instance in instances)
            instance._button.interactable = true;
    }

    public static void DisableAllPhobiasButtons()
    {
        foreach (PhobiaButtonColorChanger instance in instances)
            instance._button.interactable = false;
    }

    /// <summary>
    /// This only restores the unpressed color; it changes neither interactable state nor any
    /// rectangles.
    /// </summary>
    public static void ResetAllPhobiasButtons()
    {
        foreach (PhobiaButtonColorChanger instance in instances)
            instance.OnClickOff();
    }

    public void ButtonPressed()
    {
        if (!isXButton)
        {
            OnClickOn();
            phobiaRectManager.CreatingDrawableRectangle(phobiaType);
        }
        else
        {
            phobiaRectManager.DeleteRectangle(phobiaType);
        }
    }

    private void OnClickOn()
    {
        // ColorBlock is a struct, so the copy is edited and assigned back to apply the change.
        ColorBlock cb = _button.colors;
        cb.normalColor = pressedColor;
        _button.colors = cb;
    }

    private void OnClickOff()
    {
        ColorBlock cb = _button.colors;
        cb.normalColor = unPressedColor;
        _button.colors = cb;
    }
}
