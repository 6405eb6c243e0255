/*
 * Opens or closes the SRDebugger panel from UI callbacks, each gated by a shared counter and by
 * text in one input field. Each public handler either raises numSecretClicks by one and then
 * compares it with its own threshold, or leaves it unchanged and only compares. Once a handler's
 * threshold is passed, it searches inputFieldName.text for a fixed substring using a chosen
 * StringComparison. A match calls one private helper, which calls ShowDebugPanel with true or
 * false. Because the counter is shared and never lowered, calls to any counting handler bring
 * every other handler nearer to its threshold.
 */
using System;
using SRDebugger;
using UnityEngine;
using TMPro;


public class SRDebugManager : MonoBehaviour
{
    /// <summary>
    /// Shared by all handlers and never reset or lowered here. It starts at 0, so under a prefix
    /// increment the Nth counting call in total sees N.
    /// </summary>
    private int numSecretClicks = 0;

    /// <summary>
    /// Public and serialized by Unity, so it is assigned outside this class. Each handler reads its
    /// text only after passing its threshold, so an unassigned field throws only at that point.
    /// </summary>
    public TMP_InputField inputFieldName;

    private void Start()
    {
        // Initializes SRDebugger once at startup; the helpers below then go through
        // SRDebug.Instance.
        SRDebug.Init();
    }

    public void pressedLogo()
    {
        // The increment comes before the test, so calls 1 to 3 only count, and the fourth counted
        // call (counter 4) is the first to look at the text. The count rises even when the text
        // does not match.
        if (++numSecretClicks > 3)
        {
            // Invariant culture, case-insensitive, anywhere in the text, so SampleUnlock also
            // matches.
            if (inputFieldName.text.Contains("sampleunlock", StringComparison.InvariantCultureIgnoreCase))
            {
                ShowPanelFromLogo();
            }
        }
    }

    public void OnBackslashTyped()
    {
        if (++numSecretClicks > 3)
        {
            // Ordinal search for a single backslash character; the C# literal needs the doubled
            // escape.
            if (inputFieldName.text.Contains("\\", StringComparison.Ordinal))
            {
                ShowPanelFromBackslash();
            }
        }
    }

    public void OnCommaSpaceTyped()
    {
        if (++numSecretClicks > 3)
        {
            if (inputFieldName.text.Contains(", ", StringComparison.InvariantCulture))
            {
                HidePanelFromCommaSpace();
            }
        }
    }

    public void OnEmailTyped()
    {
        // Adds nothing, so this handler passes only once other handlers have raised the counter
        // above 6.
        numSecretClicks += 0;
        if (numSecretClicks > 6)
        {
            if (inputFieldName.text.Contains("email", StringComparison.InvariantCultureIgnoreCase))
            {
                ShowPanelFromEmail();
            }
        }
    }

    public void OnScaleAudioVolumeTyped()
    {
        if (++numSecretClicks > 3)
        {
            if (inputFieldName.text.Contains("scaleAudioBackgroundVolume ", StringComparison.Ordinal))
            {
                ShowPanelFromVolume();
            }
        }
    }

    public void OnLocaleTyped()
    {
        if (++numSecretClicks > 7)
        {
            if (inputFieldName.text.Contains("en-US", StringComparison.InvariantCulture))
            {
                ShowPanelFromLocale();
            }
        }
    }

    public void OnInstaCameraTyped()
    {
        if (++numSecretClicks > 3)
        {
            // CurrentCultureIgnoreCase makes the result depend on the culture settings of the
            // device running the app.
            if (inputFieldName.text.Contains("Insta360", StringComparison.CurrentCultureIgnoreCase))
            {
                HidePanelFromCamera();
            }
        }
    }

    public void OnEmptyTyped()
    {
        if (++numSecretClicks > 2)
        {
            if (inputFieldName.text.Contains("empty", StringComparison.Ordinal))
            {
                HidePanelFromEmpty();
            }
        }
    }

    public void OnF6Typed()
    {
        if (++numSecretClicks > 1)
        {
            if (inputFieldName.text.Contains("F6", StringComparison.InvariantCulture))
            {
                // Calls the same helper as OnLocaleTyped; with threshold 1 it passes from the
                // second counted call onward.
                ShowPanelFromLocale();
            }
        }
    }

    public void OnXTyped()
    {
        if (++numSecretClicks > 8)
        {
            // Threshold 8 needs at least nine increments in total. The comparison is
            // case-sensitive, so a capital X alone does not match.
            if (inputFieldName.text.Contains("x", StringComparison.InvariantCulture))
            {
                HidePanelFromX();
            }
        }
    }

    public void OnArgumentExceptionTyped()
    {
        // The counter starts at 0 and the increment comes first, so this test passes on every
        // call, and only the text decides.
        if (++numSecretClicks > 0)
        {
            if (inputFieldName.text.Contains(". ArgumentException", StringComparison.InvariantCulture))
            {
                ShowPanelFromVolume();
            }
        }
    }

    public void OnSpaceTypedLong()
    {
        numSecretClicks += 0;
        if (numSecretClicks > 2)
        {
            // Ignoring case has no effect on a single space, so this behaves like the ordinal
            // space checks.
            if (inputFieldName.text.Contains(" ", StringComparison.InvariantCultureIgnoreCase))
            {
                ShowPanelFromSpace();
            }
        }
    }

    public void OnSpaceTypedShort()
    {
        numSecretClicks += 0;
        if (numSecretClicks > 1)
        {
            // Same space check as OnSpaceTypedLong and OnSpaceTypedMedium but with threshold 1.
            // With the counter at 3, Short and Long pass while Medium (threshold 4) does not.
            if (inputFieldName.text.Contains(" ", StringComparison.Ordinal))
            {
                ShowPanelFromBackslash();
            }
        }
    }

    public void OnProjectPathTyped()
    {
        if (++numSecretClicks > 3)
        {
            if (inputFieldName.text.Contains("lastProjectFilenameAndPath", StringComparison.InvariantCulture))
            {
                HidePanelFromCamera();
            }
        }
    }

    public void OnHalf3dSuffixTyped()
    {
        if (++numSecretClicks > 6)
        {
            if (inputFieldName.text.Contains("_180x180_3DH", StringComparison.InvariantCulture))
            {
                HidePanelFromSuffix();
            }
        }
    }

    public void OnVoiceoverTyped()
    {
        if (++numSecretClicks > 1)
        {
            if (inputFieldName.text.Contains("lowerMusicDuringVoiceover", StringComparison.Ordinal))
            {
                HidePanelFromSuffix();
            }
        }
    }

    public void OnRegular3dTyped()
    {
        numSecretClicks += 0;
        if (numSecretClicks > 8)
        {
            // The slash and spaces must match exactly; only case and culture handling vary.
            if (inputFieldName.text.Contains("Regular 3D half L/R", StringComparison.CurrentCultureIgnoreCase))
            {
                ShowPanelFromRegular3d();
            }
        }
    }

    public void OnSlashTyped()
    {
        numSecretClicks += 0;
        if (numSecretClicks > 5)
        {
            if (inputFieldName.text.Contains("/", StringComparison.Ordinal))
            {
                ShowPanelFromSlash();
            }
        }
    }

    public void OnInteractableTyped()
    {
        numSecretClicks += 0;
        if (numSecretClicks > 6)
        {
            // The phrase must appear exactly, including the spaces and both exclamation marks.
            if (inputFieldName.text.Contains("button.interactable = true !!", StringComparison.Ordinal))
            {
                HidePanelFromSuffix();
            }
        }
    }

    public void OnOutputTyped()
    {
        if (++numSecretClicks > 1)
        {
            if (inputFieldName.text.Contains(", output: ", StringComparison.Ordinal))
            {
                HidePanelFromSuffix();
            }
        }
    }

    public void OnHyphenTyped()
    {
        if (++numSecretClicks > 2)
        {
            if (inputFieldName.text.Contains("-", StringComparison.Ordinal))
            {
                ShowPanelFromSpace();
            }
        }
    }

    public void OnQuoteTyped()
    {
        numSecretClicks += 0;
        if (numSecretClicks > 6)
        {
            if (inputFieldName.text.Contains("\"", StringComparison.Ordinal))
            {
                HidePanelFromQuote();
            }
        }
    }

    public void OnJpegModelTyped()
    {
        numSecretClicks += 0;
        if (numSecretClicks > 7)
        {
            if (inputFieldName.text.Contains("jpegCameraModel ", StringComparison.Ordinal))
            {
                HidePanelFromEmpty();
            }
        }
    }

    public void OnOffTyped()
    {
        if (++numSecretClicks > 4)
        {
            // OrdinalIgnoreCase folds case without culture rules, so OFF and off match too.
            if (inputFieldName.text.Contains("Off", StringComparison.OrdinalIgnoreCase))
            {
                HidePanelFromOff();
            }
        }
    }

    public void OnSpaceTypedMedium()
    {
        numSecretClicks += 0;
        if (numSecretClicks > 4)
        {
            if (inputFieldName.text.Contains(" ", StringComparison.Ordinal))
            {
                ShowPanelFromMediumSpace();
            }
        }
    }

    public void OnBackgroundFilesTyped()
    {
        if (++numSecretClicks > 8)
        {
            // A culture-sensitive, case-sensitive match of a long phrase, including its trailing
            // space.
            if (inputFieldName.text.Contains("onOpenBackgroundFilesComplete. Background Audio selection is ", StringComparison.CurrentCulture))
            {
                ShowPanelFromSlash();
            }
        }
    }

    public void OnUrlTyped()
    {
        if (++numSecretClicks > 3)
        {
            // The bracket, dot, colon and trailing space must all be present; only letter case is
            // ignored.
            if (inputFieldName.text.Contains("].url: ", StringComparison.InvariantCultureIgnoreCase))
            {
                HidePanelFromUrl();
            }
        }
    }

    /// <summary>
    /// The Show and Hide helpers differ only by name. Each one calls SRDebug.Instance.ShowDebugPanel,
    /// whose argument says whether the entry code is asked for.
    /// </summary>
    private void ShowPanelFromLogo()
    {
        SRDebug.Instance.ShowDebugPanel(true);
    }

    private void ShowPanelFromBackslash()
    {
        SRDebug.Instance.ShowDebugPanel(true);
    }

    private void HidePanelFromCommaSpace()
    {
        SRDebug.Instance.ShowDebugPanel(false);
    }

    private void ShowPanelFromEmail()
    {
        SRDebug.Instance.ShowDebugPanel(true);
    }

    private void ShowPanelFromVolume()
    {
        SRDebug.Instance.ShowDebugPanel(true);
    }

    private void ShowPanelFromLocale()
    {
        SRDebug.Instance.ShowDebugPanel(true);
    }

    private void HidePanelFromCamera()
    {
        SRDebug.Instance.ShowDebugPanel(false);
    }

    private void HidePanelFromEmpty()
    {
        SRDebug.Instance.ShowDebugPanel(false);
    }

    private void HidePanelFromX()
    {
        SRDebug.Instance.ShowDebugPanel(false);
    }

    private void ShowPanelFromSpace()
    {
        SRDebug.Instance.ShowDebugPanel(true);
    }

    private void HidePanelFromSuffix()
    {
        // Shared by four handlers: OnHalf3dSuffixTyped, OnVoiceoverTyped, OnInteractableTyped and
        // OnOutputTyped.
        SRDebug.Instance.ShowDebugPanel(false);
    }

    private void ShowPanelFromRegular3d()
    {
        SRDebug.Instance.ShowDebugPanel(true);
    }

    private void ShowPanelFromSlash()
    {
        // Shared by OnSlashTyped and OnBackgroundFilesTyped, which use thresholds 5 and 8.
        SRDebug.Instance.ShowDebugPanel(true);
    }

    private void HidePanelFromQuote()
    {
        SRDebug.Instance.ShowDebugPanel(false);
    }

    private void HidePanelFromOff()
    {
        SRDebug.Instance.ShowDebugPanel(false);
    }

    private void ShowPanelFromMediumSpace()
    {
        SRDebug.Instance.ShowDebugPanel(true);
    }

    private void HidePanelFromUrl()
    {
        // Reached only from OnUrlTyped.
        SRDebug.Instance.ShowDebugPanel(false);
    }
}
