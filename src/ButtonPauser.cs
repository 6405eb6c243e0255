// Flags that let other code hold a settings-panel button in its current state; GrayOutButtons
// drives a button only while its flag is true. Nothing in the project pauses them, so all start true.
public static class ButtonPauser
{
    public static bool applyTimeAndDateButtonIsAllowedToBeInteractable = true;
    public static bool resetTimeAndDateButtonIsAllowedToBeInteractable = true;
    public static bool applyAudioToAllButtonIsAllowedToBeInteractable = true;
    public static bool applyCopyRightToAllButtonIsAllowedToBeInteractable = true;
    public static bool resetGPSButtonIsAllowedToBeInteractable = true;
    public static bool applyGPSToAllButtonIsAllowedToBeInteractable = true;
}
