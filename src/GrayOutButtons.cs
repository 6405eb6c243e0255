/*
 * Keeps a settings panel and the ImageBlueCat objects behind a timeline of thumbnails in step, and
 * enables or greys each control according to what the current image and the timeline allow. Values
 * flow three ways. Listeners registered in Start call a ChangeSelected method that writes the
 * control's value into every image in ImageSelector.currentlySelected. Update copies the panel
 * into LocalGallery.currentImageBlueCat each frame and refreshes interactable states.
 * UpdateImageBlueCatAfterImageSwitch loads the current image's values back into the panel. Paired
 * converters translate dropdown captions to ImageFormat and ImageEnvironment names and back, and
 * Start must run first because it sets buttonBlue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ColorPickerUtil;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using static FileHelper;
using static PhobiaRect;
using static ImageBlueCat;

/// TimelineContent is highly variable and requires editing.
/// When adding a new one, make sure to adjust Start(), Update()
/// Quite a few implicit dependencies besides

public class GrayOutButtons : MonoBehaviour
{
    /// <summary>
    /// Parent of the thumbnail objects. CheckForActiveThumbnails scans its direct children, and a
    /// parent with no child holding an interactable button greys out the audio browse, GPS,
    /// calendar and apply-to-all controls every frame.
    /// </summary>
    public   GameObject timelineContent;

    /// <summary>
    /// The controls in this group are switched between white or blue (usable) and gray (not usable)
    /// by SelectImageFormatForImage, according to the format the current image ends up with.
    /// </summary>
    [Header("Image format")]
    public Slider cinemaWallSlider;
    public TextMeshProUGUI sliderValue;
    public Image cinemaWallSliderBackground;
    public TextMeshProUGUI cinemaWallOffsetText;
    public Toggle copyrightToggleButton;
    public TextMeshProUGUI showCopyrightTextTittle;
    public TMP_InputField copyrightInputField;
    public TextMeshProUGUI copyrightText;
    public TextMeshProUGUI panoramaHorizontalDegreesTittle;
    public TextMeshProUGUI panoramaHorizontalDegreesText;
    public TMP_InputField panoramaHorizontalDegreesInputField;
    public TextMeshProUGUI startRotationTittle;
    public TextMeshProUGUI startRotationText;
    public TextMeshProUGUI startRotationValue;
    public Slider startRotationSlider;
    /// <summary>
    /// Its option captions must equal the strings used in GameObjectNameConvertToImageBlueCat and
    /// ImageBlueCatConvertToGameObjectName character for character, because both directions match
    /// by caption text and an unmatched caption is passed through unchanged.
    /// </summary>
    public TMP_Dropdown imageFormatDropdown;
    public TMP_InputField descriptionInputField;
    public TMP_InputField nameInputField;
    public TMP_InputField imageAutoswitchInputField;
    public Toggle ambientBackgroundForLovFovToggle;
    public Toggle showExifInformationToggle;
    public Toggle allowMoreAliasingToggle;
    /// <summary>
    /// Read with Parsers.parseInt both by ChangeSelectedMinimumAge for the selection and by
    /// UpdateImageBlueCat for the current image, each starting from 0.
    /// </summary>
    public TMP_InputField minimumAge;
    public GameObject startRotationLine;
    public Button applyCopyrightToAllButton;
    public Toggle swapLRToggle;
    public TextMeshProUGUI swapLRText;

    [Header("Location")]
    public Toggle showGpsToggleButton;
    public TextMeshProUGUI showGpsInTheAppTitle;
    public TMP_InputField LatitudeInputField;
    public TextMeshProUGUI LatitudeText;
    public TextMeshProUGUI LongitudeText;
    public TMP_InputField LongitudeInputField;
    public TextMeshProUGUI altitudeTittle;
    public TMP_InputField altitudeInputField;
    public TextMeshProUGUI altitudeText;
    public Button openInBrowser;
    public Button applyGPSToAllButton;
    public Button resetGpsToImageMetadata;

    [Header("Special effects")]
    public Button colorPicker;
    public Button eyeDropper;
    public Image eyeDropperIcon;
    public TextMeshProUGUI environmentEffectText;
    /// <summary>
    /// Captions are turned into ImageEnvironment names by GameObjectNameConvertToImageEnvironment.
    /// A caption with no special case there is handed to SetImageEnvironment as it stands, so it
    /// must already equal an enum name.
    /// </summary>
    public TMP_Dropdown sfxDropdown;
    public Image environmentEffectColor;

    [Header("Audio")]
    public Button backgroundCloseButton;
    public Button backgroundPlayButton;
    public Button backgroundStopButton;
    public Toggle backgroundLoopButton;
    public Image backgroundVolumeIcon;
    public Slider backgroundVolumeSlider;
    public Image backgroundVolumeSliderFillImage;
    public Slider backgroundTimelineSlider;
    public TMP_InputField backgroundAudioPath;
    public Button backgroundBrowseButton;
    public TextMeshProUGUI backgroundAudioInvalidFile;
    /// <summary>
    /// Each option except "None" names a clip under relativePathToStandardClips. "None" is never
    /// turned into a path; BuiltInAudioSelection treats it as clearing the background audio.
    /// </summary>
    public TMP_Dropdown builtInSounds;
    /// <summary>
    /// Prefix for built-in clips: a caption T becomes Assets/Resources/backgroundAudio/T.mp3.
    /// Background paths starting with "Assets" are exempt from the File.Exists check that drives
    /// the invalid-file label.
    /// </summary>
    private const string relativePathToStandardClips = "Assets/Resources/backgroundAudio/";
    public SoundLoader soundLoader;
    public AudioPlaybackManager audioPlaybackManager;
    public Button applyBackgroundAudioToAll;
    public Button voiceoverCloseButton;
    public Button voiceoverPlayButton;
    public Button voiceoverStopButton;
    public Toggle voiceoverLoopButton;
    public Image voiceoverVolumeIcon;
    public Slider voiceoverVolumeSlider;
    public Image voiceoverVolumeSliderFillImage;
    public Slider voiceoverTimelineSlider;
    public TMP_InputField voiceoverAudioPath;
    public Button voiceoverBrowseButton;
    public TextMeshProUGUI voiceoverAudioInvalidFile;
    public TextMeshProUGUI backgroundTotalLengthText;
    public TextMeshProUGUI voiceoverTotalLengthText;
    public Toggle DisableSoundForSwitchingImages;
    public Toggle lowerMusicDuringVoiceOver;


    [Header("Calendar")]
    public Button calendarApplyButton;
    public Button calendarClearButton;
    public Button calendarDefaultTimeAndDateButton;
    /// <summary>
    /// Its enabled flag also serves as state. ShowTimeAndDate enables it only for a non-empty date
    /// string, and HandleCalendarButtons lets Clear be used only while it is enabled.
    /// </summary>
    public Text showTimeAndDate;
    /// <summary>
    /// Source of the DateTime that ApplyCalendarTimeAndDate copies into the capture-time fields of
    /// every selected image.
    /// </summary>
    public Paroxe.SuperCalendar.Calendar calendar;
    public Toggle showDateToggle;
    public Toggle showTimeToggle;
    public Toggle showOnlyYearToggle;

    [Header("Phobias")]
    public PhobiaRect phobiaRectManager;
    public TMP_Dropdown acrophobiaDropdown;
    public TMP_Dropdown arachnophobiaDropdown;
    public TMP_Dropdown carnophobiaDropdown;
    public TMP_Dropdown entomophobiaDropdown;
    public TMP_Dropdown cynophobiaDropdown;
    public TMP_Dropdown claustrophobiaDropdown;
    public TMP_Dropdown hematophobiaDropdown;
    /// <summary>
    /// Set once in Start from an HTML hex string. Until then it holds the default Color, so the
    /// enabled colours drawn by Update and SelectImageFormatForImage depend on Start having run
    /// first.
    /// </summary>
    private Color buttonBlue;
    private int numCharacters =5;
    // Need a HashSet so that we don't have duplicate dropdowns
    public HashSet<TMP_Dropdown> phobiaDropdowns = new HashSet<TMP_Dropdown>();
    /// <summary>
    /// The export controls below are switched by HandleExportScreen depending on whether
    /// projectManager already has a project file path.
    /// </summary>
    [Header("Other")]
    public ProjectManager projectManager;
    public Image exportStatusImage;
    public Button exportToProjectButton;
    public TextMeshProUGUI exportStatusText;
    public Button exportCsvButton;
    public Button exportToDropbox;
    public GameObject exportToDropboxStatus;
    public GameObject noteForSavingTheProject;

    /// <summary>
    /// Returns true as soon as one direct child of timelineContent has an interactable Button.
    /// GetComponentInChildren returns only the first Button found in that child and its
    /// descendants, so later buttons in the same child are not looked at. An empty timeline gives
    /// false. Update calls this several times per frame, and each call walks the children again.
    /// </summary>
    public bool CheckForActiveThumbnails()
    {
        foreach (Transform child in timelineContent.transform)
        {
            Button buttonClicked = child.GetComponentInChildren<Button>();

            if (buttonClicked != null && buttonClicked.interactable)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Writes the altitude text into the z component of both vectors of every selected image. The
    /// two vectors keep latitude and longitude in opposite order, but both keep altitude in z.
    /// </summary>
    public void ChangeSelectedGPSAltitude()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            // Empty or non-numeric text, such as a lone "-" while typing, throws in the first
            // float.Parse before either vector is assigned. The empty catch then leaves that image
            // unchanged and moves on to the next one.
            try
            {
                // Read as invariant, as the field is filled, whatever the system's culture.
                imageBlueCat.gpsLatLongAltitude = new Vector3(imageBlueCat.gpsLatLongAltitude.x,imageBlueCat.gpsLatLongAltitude.y,
                                                                float.Parse(altitudeInputField.text, CultureInfo.InvariantCulture));
                imageBlueCat.gpsLongLatAltitude  = new Vector3(imageBlueCat.gpsLongLatAltitude.x,
                                                                imageBlueCat.gpsLongLatAltitude.y,
                                                                float.Parse(altitudeInputField.text, CultureInfo.InvariantCulture));
            }
            catch
            {
                
            }
        }
    }

    /// <summary>
    /// Spreads the minimum age to the whole selection. age starts at 0 for each image, and whatever
    /// Parsers.parseInt leaves in it is what gets stored.
    /// </summary>
    public void ChangeSelectedMinimumAge()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            int age = 0;
            Parsers.parseInt(minimumAge.text, ref age, true);
            imageBlueCat.minimumAgeRequiredToWatch = age;
        }
    }

    /// <summary>
    /// The stored flag is the inverse of the toggle: toggle on means the ambient background is
    /// shown, so disabledBackgroundForLowFov must be false.
    /// </summary>
    public void ChangeSelectedAmbientBackground()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            // Equal values mean the stored flag disagrees with the toggle. For example, toggle on
            // with flag true sets the flag to false, while toggle on with flag false is already
            // consistent and is skipped.
            if (imageBlueCat.disabledBackgroundForLowFov == ambientBackgroundForLovFovToggle.isOn)
            {
                imageBlueCat.disabledBackgroundForLowFov = !ambientBackgroundForLovFovToggle.isOn;
            }
        }
    }

    /// <summary>
    /// Copies the slider value into every selected image as it is, with no clamping here; only the
    /// slider's own range bounds it.
    /// </summary>
    public void ChangeSelectedStartRotation()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.startRotationOffsetFor360 = startRotationSlider.value;
        }
    }
    
    /// <summary>
    /// Converts the caption at the given index to an ImageFormat name and lets the image set its
    /// format. It then enables or greys the panel from the format the image ends up with, not from
    /// the caption. Flat images use the cinema wall offset, cylinders use horizontal degrees,
    /// listed 360 formats use the start rotation, and swap L/R is offered only for the stereo flat
    /// and cylinder layouts. The index must lie within options.
    /// </summary>
    public void SelectImageFormatForImage(ImageBlueCat imageBlueCat, int tmp_dropdown_formatValue) {
        string text = imageFormatDropdown.options[tmp_dropdown_formatValue].text;
        // Example: "Regular 3D half T/B" becomes "Regular_3D_top_down_half", which lands in the
        // first case group below.
        text = GameObjectNameConvertToImageBlueCat(text);
        imageBlueCat.SetImageFormat(text);
        // Switching on imageFormat rather than the text means whatever SetImageFormat made of the
        // name, including "Unknown" from "Automatic", decides the layout. Formats not listed, such
        // as all VR180 ones and the anaglyph, fall to default and grey every control.
        switch (imageBlueCat.imageFormat) {
	        case ImageFormat.Regular_3D:
	        case ImageFormat.Regular_3D_half:
	        case ImageFormat.Regular_3D_top_down:
	        case ImageFormat.Regular_3D_top_down_half:
		        cinemaWallSlider.interactable = true;
		        sliderValue.color = Color.white;
		        cinemaWallOffsetText.color = Color.white;
		        cinemaWallSliderBackground.color = buttonBlue;
		        panoramaHorizontalDegreesTittle.color = Color.gray;
		        panoramaHorizontalDegreesText.color = Color.gray;
		        panoramaHorizontalDegreesInputField.interactable = false;
		        startRotationText.color = Color.gray;
		        startRotationTittle.color = Color.gray;
		        startRotationValue.color = Color.gray;
		        startRotationSlider.interactable = false;
		        // The slider's fill bar is an Image on fillRect. Its colour is set here separately
		        // from the slider's interactable flag, so both must be changed together in every
		        // case.
		        startRotationSlider.fillRect.GetComponent<Image>().color = Color.grey;
		        // The four flat 3D layouts carry two views, so swapping left and right is offered.
		        swapLRToggle.interactable = true;
		        swapLRText.color = Color.white;
		        
		        break;
	        
	        // Flat 2D uses the same settings as the 3D group except swap L/R, which needs two
	        // views and stays off.
	        case ImageFormat.Regular_mono:
		        cinemaWallSlider.interactable = true;
		        sliderValue.color = Color.white;
		        cinemaWallOffsetText.color = Color.white;
		        cinemaWallSliderBackground.color = buttonBlue;
		        panoramaHorizontalDegreesTittle.color = Color.gray;
		        panoramaHorizontalDegreesText.color = Color.gray;
		        panoramaHorizontalDegreesInputField.interactable = false;
		        startRotationText.color = Color.gray;
		        startRotationTittle.color = Color.gray;
		        startRotationValue.color = Color.gray;
		        startRotationSlider.interactable = false;
		        startRotationSlider.fillRect.GetComponent<Image>().color = Color.grey;
		        swapLRToggle.interactable = false;
		        swapLRText.color = Color.gray;
		        break;
	        
	        // Stereo cylindrical panoramas: horizontal degrees editable, wall offset and start
	        // rotation off, swap L/R on.
	        case ImageFormat.Cylinder_stereo_left_right:
	        case ImageFormat.Cylinder_stereo_left_right_half:
	        case ImageFormat.Cylinder_stereo_top_down:
	        case ImageFormat.Cylinder_stereo_top_down_half: 
		        panoramaHorizontalDegreesTittle.color = Color.white;
		        panoramaHorizontalDegreesText.color = Color.white;
		        panoramaHorizontalDegreesInputField.interactable = true;
		        startRotationText.color = Color.gray;
		        startRotationTittle.color = Color.gray;
		        startRotationValue.color = Color.gray;
		        startRotationSlider.interactable = false;
		        startRotationSlider.fillRect.GetComponent<Image>().color = Color.grey;
		        cinemaWallSlider.interactable = false;
		        sliderValue.color = Color.gray;
		        cinemaWallOffsetText.color = Color.gray;
		        cinemaWallSliderBackground.color = Color.gray;
		        swapLRToggle.interactable = true;
		        swapLRText.color = Color.white;
		        break;
	        
	        // Mono cylinder: same as the stereo cylinder group, but with swap L/R off.
	        case ImageFormat.Cylinder_mono:
		        panoramaHorizontalDegreesTittle.color = Color.white;
		        panoramaHorizontalDegreesText.color = Color.white;
		        panoramaHorizontalDegreesInputField.interactable = true;
		        startRotationText.color = Color.gray;
		        startRotationTittle.color = Color.gray;
		        startRotationValue.color = Color.gray;
		        startRotationSlider.interactable = false;
		        startRotationSlider.fillRect.GetComponent<Image>().color = Color.grey;
		        cinemaWallSlider.interactable = false;
		        sliderValue.color = Color.gray;
		        cinemaWallOffsetText.color = Color.gray;
		        cinemaWallSliderBackground.color = Color.gray;
		        swapLRToggle.interactable = false;
		        swapLRText.color = Color.gray;
		        break;
	        
	        // Only the start rotation slider is enabled for these 360 formats, with its fill in
	        // buttonBlue. Swap L/R stays off here even for the stereo 360 layouts.
	        case ImageFormat.VR_360_mono:
	        case ImageFormat.VR_360_mono_fisheye_left_right:
	        case ImageFormat.VR_360_mono_fisheye_top_down:
	        case ImageFormat.VR_360_stereo_left_right:
	        case ImageFormat.VR_360_stereo_top_down:
	        case ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right:
		        startRotationText.color = Color.white;
		        startRotationTittle.color = Color.white;
		        startRotationValue.color = Color.white;
		        startRotationSlider.interactable = true;
		        startRotationSlider.fillRect.GetComponent<Image>().color = buttonBlue;
		        cinemaWallSlider.interactable = false;
		        sliderValue.color = Color.gray;
		        cinemaWallOffsetText.color = Color.gray;
		        cinemaWallSliderBackground.color = Color.gray;
		        panoramaHorizontalDegreesTittle.color = Color.gray;
		        panoramaHorizontalDegreesText.color = Color.gray;
		        panoramaHorizontalDegreesInputField.interactable = false;
		        swapLRToggle.interactable = false;
		        swapLRText.color = Color.gray;
		        break;
	        
	        // Reached by every format not listed above; everything is greyed, including swap L/R.
	        default:
		        swapLRToggle.interactable = false;
		        swapLRText.color = Color.gray;
		        startRotationText.color = Color.gray;
		        startRotationTittle.color = Color.gray;
		        startRotationValue.color = Color.gray;
		        startRotationSlider.interactable = false;
		        startRotationSlider.fillRect.GetComponent<Image>().color = Color.gray;
		        cinemaWallSlider.interactable = false;
		        sliderValue.color = Color.gray;
		        cinemaWallOffsetText.color = Color.gray;
		        cinemaWallSliderBackground.color = Color.gray;
		        panoramaHorizontalDegreesTittle.color = Color.gray;
		        panoramaHorizontalDegreesText.color = Color.gray;
		        panoramaHorizontalDegreesInputField.interactable = false;
		        break;
        }
    }

    /// <summary>
    /// Listener registered in Start. The float argument is ignored because
    /// ChangeSelectedStartRotation reads the slider itself; the other On handlers follow the same
    /// pattern.
    /// </summary>
    private void OnStartRotationChanged(float arg0) {
        ChangeSelectedStartRotation();
    }

    /// <summary>
    /// Runs every frame in this order: audio button states, calendar button states, then
    /// UpdateImageBlueCat copying the panel into the current image, and finally the GPS control
    /// states. Nothing here waits for a user event, so control states follow thumbnail changes and
    /// typed text within one frame.
    /// </summary>
    public void  Update()
    {
        HandleBackgroundAudioButtons();	
		HandleVoiceoverAudioButtons();	
		HandleCalendarButtons();
        UpdateImageBlueCat();
        HandleGps();
    }

    private void OnAllowMoreAliasingChanged(bool arg0) {
        ChangeMoreAliasingAllowed();
    }

    /// <summary>
    /// Apply needs an active thumbnail. Reset-to-default needs a current image with a non-empty
    /// jpegDateTime, the EXIF date that DefaultTimeAndDate reads back. Both are written only while
    /// their ButtonPauser flag allows, so another component can hold them fixed; Clear is written
    /// every frame regardless.
    /// </summary>
    private void HandleCalendarButtons()
    {
	    bool hasActiveThumbnails = CheckForActiveThumbnails();
	    if (ButtonPauser.applyTimeAndDateButtonIsAllowedToBeInteractable)
	    {
		    calendarApplyButton.interactable = hasActiveThumbnails;
	    }
	    // Clear is usable only while the date label is shown and a thumbnail is active. Once
	    // ShowTimeAndDate hides the label because the date string is empty, Clear greys out on the
	    // next frame.
	    calendarClearButton.interactable = !showTimeAndDate.enabled || !CheckForActiveThumbnails() ? false : true;
	    if (ButtonPauser.resetTimeAndDateButtonIsAllowedToBeInteractable)
	    {
		    calendarDefaultTimeAndDateButton.interactable = LocalGallery.currentImageBlueCat != null
				    &&!string.IsNullOrEmpty(LocalGallery.currentImageBlueCat.jpegDateTime);
	    }
    }

    /// <summary>
    /// Copies the lower-music toggle into every selected image.
    /// </summary>
    public void ChangeLowerMusicDuringVoiceover()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.lowerMusicDuringVoiceover = lowerMusicDuringVoiceOver.isOn;
        }
    }

    public void ChangeSelectedCopyrightName()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.copyright = copyrightInputField.text;
        }
    }

    private void OnVoiceoverLoopChanged(bool arg0) {
        ChangeSelectedVoiceOverAudioLoop();
    }

    private void OnVoiceoverVolumeChanged(float arg0) {
        ChangeSelectedVoiceOverAudioVolume();
    }

    /// <summary>
    /// Acrophobia has its own three-level handler (off, medium, high). The other phobias go through
    /// ChangeFearOffHighSettings, which has two levels.
    /// </summary>
    private void OnAcrophobiaChanged(int arg0) {
        ChangeAcrophobiaOffMediumHighSettings("acrophobia");
    }

    private void OnAmbientBackgroundChanged(bool arg0) {
        ChangeSelectedAmbientBackground();
    }
    
    /// <summary>
    /// Each selected image gets the dropdown's current index. SelectImageFormatForImage also sets
    /// the panel's enabled state on every call, so the state left behind is the one from the last
    /// image iterated.
    /// </summary>
    public void ChangeSelectedImageFormats()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            SelectImageFormatForImage(imageBlueCat, imageFormatDropdown.value);
        }
    }

    private void OnLowerMusicDuringVoiceoverChanged(bool arg0) {
        ChangeLowerMusicDuringVoiceover();
    }
    
    /// <summary>
    /// Builds the same built-in path as BuiltInAudioSelection for every selected image but loads no
    /// clip, and "None" leaves existing audio untouched here. Writing backgroundAudioPath.text
    /// raises its listener, which copies that path to the selection once more.
    /// </summary>
    public void ChangeSelectedBackgroundBuiltInSound()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            if (builtInSounds.options[builtInSounds.value].text != "None")
            {
                imageBlueCat.audioBackgroundFile = relativePathToStandardClips + 
                        builtInSounds.options[builtInSounds.value].text + ".mp3";
                backgroundAudioPath.text = imageBlueCat.audioBackgroundFile;
            }
        }
    }

    private void OnDescriptionChanged(string arg0) {
        ChangeSelectedDescriptions();
    }

    /// <summary>
    /// Dropdown entry point that affects only the current image, not the selection. It returns
    /// without touching the panel when no image is current.
    /// </summary>
    public void ImageFormatSelection(int tmp_dropdown_formatValue)
    {
        ImageBlueCat imageBlueCat = LocalGallery.currentImageBlueCat;
        if (imageBlueCat == null)
        {
            return;
        }
        SelectImageFormatForImage(imageBlueCat, tmp_dropdown_formatValue);
    }

    /// <summary>
    /// Playback controls depend only on whether the path field has text, not on whether the file
    /// exists; CheckForValidBackgroundAudioFile handles the invalid-file label. The browse buttons
    /// for both tracks and the built-in list depend on active thumbnails instead.
    /// </summary>
    private void HandleBackgroundAudioButtons() {
        bool isAudioAvail;

        isAudioAvail = !string.IsNullOrEmpty(backgroundAudioPath.text);
        bool hasActiveThumbnails = CheckForActiveThumbnails();

        // Enable or disable the remove audio button
        backgroundCloseButton.interactable = isAudioAvail;
        backgroundPlayButton.interactable = isAudioAvail;
        backgroundPlayButton.interactable = isAudioAvail;
        backgroundLoopButton.interactable = isAudioAvail;
        backgroundVolumeSlider.interactable = isAudioAvail;
        backgroundTimelineSlider.interactable = isAudioAvail;

        if (isAudioAvail) {
            // Enable background audio icons 
            backgroundVolumeSliderFillImage.color = buttonBlue;
            // A volume of exactly 0 greys the speaker icon while the slider stays usable. A value
            // such as 0.01 keeps it blue.
            backgroundVolumeIcon.color = backgroundVolumeSlider.value == 0 ? Color.gray : buttonBlue;
        }
        else {
            backgroundVolumeIcon.color = Color.gray;
            backgroundVolumeSliderFillImage.color = Color.gray;
        }

        // Either an empty timeline or one without an interactable thumbnail disables browsing. The
        // voice-over browse button is switched here as well, not in HandleVoiceoverAudioButtons.
        if (timelineContent.transform.childCount == 0 || !hasActiveThumbnails) {
            // Timelinecontent is empty. Cannot export at this moment so we disable the apply to all button
            backgroundBrowseButton.interactable = false;
            voiceoverBrowseButton.interactable = false;
            builtInSounds.interactable = false;
            if (ButtonPauser.applyAudioToAllButtonIsAllowedToBeInteractable)
            {
                applyBackgroundAudioToAll.interactable = false;
            }
        }
        else  {
            // the are more than 0 images in the timeline content
            backgroundBrowseButton.interactable = true;
            voiceoverBrowseButton.interactable = true;
            builtInSounds.interactable = true;
            if (ButtonPauser.applyAudioToAllButtonIsAllowedToBeInteractable)
            {
                applyBackgroundAudioToAll.interactable = true;
            }
        }
    }

	/// <summary>
	/// Counts every child whether or not it holds an interactable button. It can therefore be true
	/// while CheckForActiveThumbnails is false.
	/// </summary>
	public bool IsTimelineContentNotEmpty()
    {
        return timelineContent.transform.childCount > 0;
    }

    /// <summary>
    /// Copies the voice-over path text into every selected image without loading or checking the
    /// file.
    /// </summary>
    public void ChangeSelectedVoiceOverAudio()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.audioVoiceOverFile = voiceoverAudioPath.text;
        }
    }

    /// <summary>
    /// Exact, case-sensitive mapping from dropdown caption to ImageFormat name, the inverse of
    /// ImageBlueCatConvertToGameObjectName; a caption added to one must be added to both. An
    /// unmatched caption is returned unchanged, so a caption that already equals an enum name still
    /// works. Example: "Automatic" gives "Unknown".
    /// </summary>
    private string GameObjectNameConvertToImageBlueCat(string gameObjectName)
    {
        if (gameObjectName.Equals("Automatic"))
        {
            return ImageFormat.Unknown.ToString();
        }
        if (gameObjectName.Equals("Regular 2D"))
        {
            return ImageFormat.Regular_mono.ToString();
        }
        if (gameObjectName.Equals("VR180 Stereo L/R equirect."))
        {
            return ImageFormat.VR_180_stereo_left_right.ToString();
        }
        if (gameObjectName.Equals("VR360 mono equirect."))
        {
            return ImageFormat.VR_360_mono.ToString();
        }
        if (gameObjectName.Equals("VR180 mono equirect."))
        {
            return ImageFormat.VR_180_mono.ToString();
        }
        if (gameObjectName.Equals("VR180 mono fisheye"))
        {
            return ImageFormat.VR_180_mono_fisheye.ToString();
        }
        if (gameObjectName.Equals("VR180 stereo T/B equirect."))
        {
            return ImageFormat.VR_180_stereo_top_down.ToString();
        }
        if (gameObjectName.Equals("VR180 stereo L/R fisheye"))
        {
            return ImageFormat.VR_180_stereo_fisheye_left_right.ToString();
        }
        // This caption has two spaces before "fisheye". The dropdown option and the reverse
        // mapping use the same spacing, so they still match.
        if (gameObjectName.Equals("VR180 stereo T/B  fisheye"))
        {
            return ImageFormat.VR_180_stereo_fisheye_top_down.ToString();
        }
        if (gameObjectName.Equals("VR180 stereo from .vr.jpg"))
        {
            return ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right.ToString();
        }
        if (gameObjectName.Equals("VR180 stereo L/R Canon 5.2mm lens"))
        {
            return ImageFormat.VR_180_stereo_left_right_canon52.ToString();
        }
        if (gameObjectName.Equals("VR360 mono L/R fisheye"))
        {
            return ImageFormat.VR_360_mono_fisheye_left_right.ToString();
        }
        if (gameObjectName.Equals("VR360 mono T/B fisheye"))
        {
            return ImageFormat.VR_360_mono_fisheye_top_down.ToString();
        }
        if (gameObjectName.Equals("VR360 stereo L/R equirect."))
        {
            return ImageFormat.VR_360_stereo_left_right.ToString();
        }
        if (gameObjectName.Equals("VR360 stereo T/B equirect."))
        {
            return ImageFormat.VR_360_stereo_top_down.ToString();
        }
        if (gameObjectName.Equals("VR360 stereo from .vr.jpg"))
        {
            return ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right.ToString();
        }
        if (gameObjectName.Equals("Regular 3D L/R"))
        {
            return ImageFormat.Regular_3D.ToString();
        }
        if (gameObjectName.Equals("Regular 3D half L/R"))
        {
            return ImageFormat.Regular_3D_half.ToString();
        }
        if (gameObjectName.Equals("Regular 3D T/B"))
        {
            return ImageFormat.Regular_3D_top_down.ToString();
        }
        if (gameObjectName.Equals("Regular 3D half T/B"))
        {
            return ImageFormat.Regular_3D_top_down_half.ToString();
        }
        if (gameObjectName.Equals("Regular 3D red/blue anaglyph"))
        {
            return ImageFormat.Regular_3D_anaglyph.ToString();
        }
        if (gameObjectName.Equals("Cylindrical 2D Panorama"))
        {
            return ImageFormat.Cylinder_mono.ToString();
        }
        if (gameObjectName.Equals("Cylindrical 3D Panorama L/R"))
        {
            return ImageFormat.Cylinder_stereo_left_right.ToString();
        }
        if (gameObjectName.Equals("Cylindrical 3D Panorama half L/R"))
        {
            return ImageFormat.Cylinder_stereo_left_right_half.ToString();
        }
        if (gameObjectName.Equals("Cylindrical 3D Panorama T/B"))
        {
            return ImageFormat.Cylinder_stereo_top_down.ToString();
        }
        if (gameObjectName.Equals("Cylindrical 3D Panorama half T/B"))
        {
            return ImageFormat.Cylinder_stereo_top_down_half.ToString();
        }
        return gameObjectName;
    }

    private void OnImageAutoswitchChanged(string arg0) {
        ChangeSelectedImageAutoSwitch();
    }
    
    /// <summary>
    /// Mirrors HandleBackgroundAudioButtons for the voice-over track but performs no thumbnail
    /// check. Its browse button is switched in the background method.
    /// </summary>
    private void HandleVoiceoverAudioButtons()
    {
        bool isAudioAvail;

        isAudioAvail = !string.IsNullOrEmpty(voiceoverAudioPath.text);

        // Enable or disable the remove audio button
        voiceoverCloseButton.interactable = isAudioAvail;
        voiceoverPlayButton.interactable = isAudioAvail;
        voiceoverPlayButton.interactable = isAudioAvail;
        voiceoverLoopButton.interactable = isAudioAvail;
        voiceoverVolumeSlider.interactable= isAudioAvail;
        voiceoverTimelineSlider.interactable = isAudioAvail;

        if (isAudioAvail) {
            // Enable voice over audio icons 
            voiceoverVolumeSliderFillImage.color = buttonBlue;
            voiceoverVolumeIcon.color = voiceoverVolumeSlider.value == 0 ? Color.gray : buttonBlue;
        }
        else {
            voiceoverVolumeSliderFillImage.color = Color.gray;
            voiceoverVolumeIcon.color = Color.gray;
        }
    }

    /// <summary>
    /// Maps the acrophobia dropdown index to an intensity for each selected image. Index 0 removes
    /// every element named phobiaName, 1 sets the first match to medium or adds one, 2 does the
    /// same with high, and any other index changes nothing. Since SetFearOffHighAndRectangle
    /// selects options by caption, the dropdown must list Off, Medium, High in that order for a
    /// saved level to come back at the same index.
    /// </summary>
    public void ChangeAcrophobiaOffMediumHighSettings(string phobiaName)
	{
		if (ImageSelector.currentlySelected.Count < 1)
		{
			return;
		}

		foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
		{
			// The index is read from acrophobiaDropdown on every pass.
			int dropdownValue = acrophobiaDropdown.value;
			switch (dropdownValue)
			{
				case 0:
					// Only fileName is compared, so elements carrying a rectangle are removed
					// along with level-only ones.
					imageBlueCat.phobiaElements.RemoveAll(element => element.fileName == phobiaName);
					break;
				case 1:
					var mediumPhobiaElement = imageBlueCat.phobiaElements.Find(element => element.fileName == phobiaName);
					if (mediumPhobiaElement != null)
					{
						mediumPhobiaElement.phobiaIntensity = PhobiaElement.IntensityLevel.medium;
					}
					else
					{
						// New elements get their level as a string, "medium" here and "high"
						// below, while existing ones are set through the IntensityLevel enum.
						PhobiaElement newElement = new PhobiaElement(phobiaName,"medium");
						imageBlueCat.phobiaElements.Add(newElement);
					}
					break;
				case 2:
					var highPhobiaElement = imageBlueCat.phobiaElements.Find(element => element.fileName == phobiaName);
					if (highPhobiaElement != null)
					{
						highPhobiaElement.phobiaIntensity = PhobiaElement.IntensityLevel.high;
					}
					else
					{
						PhobiaElement newElement = new PhobiaElement(phobiaName,"high");
						imageBlueCat.phobiaElements.Add(newElement);
					}
					break;
			}
		}
	}

    /// <summary>
    /// Puts the panel into its no-image state: image-format, GPS, effect and audio controls
    /// disabled or grey, swap L/R off and show GPS on. It then registers every listener and fills
    /// phobiaDropdowns. The isOn values are set before the listeners are added, so these changes
    /// reach no image.
    /// </summary>
    public void Start()
    {
        // The bool result of TryParseHtmlString is ignored. Unity runs Start before the first
        // Update, so buttonBlue is ready when Update first uses it.
        ColorUtility.TryParseHtmlString("#407EC9", out buttonBlue);
        panoramaHorizontalDegreesTittle.color = Color.gray;
        panoramaHorizontalDegreesText.color = Color.gray;
        panoramaHorizontalDegreesInputField.interactable = false;
        startRotationText.color = Color.gray;
        startRotationTittle.color = Color.gray;
        startRotationValue.color = Color.gray;
        startRotationSlider.interactable = false;
        startRotationSlider.fillRect.GetComponent<Image>().color = Color.grey;
        startRotationLine.SetActive(false);
        cinemaWallSlider.interactable = false;
        sliderValue.color = Color.gray;
        cinemaWallSliderBackground.color = Color.gray;
        cinemaWallOffsetText.color = Color.gray;
        swapLRToggle.interactable = false;
        swapLRText.color = Color.gray;
        swapLRToggle.isOn = false;
        showCopyrightTextTittle.color = Color.gray;
            
        // Set before the GPS listener is registered further down, so no image's showGPS receives
        // this true.
        showGpsToggleButton.isOn = true;
        showGpsToggleButton.interactable = false;
        showGpsInTheAppTitle.color = Color.gray;
        LatitudeInputField.interactable = false;
        LongitudeInputField.interactable = false;
        altitudeInputField.interactable = false;
        resetGpsToImageMetadata.interactable = false;
        openInBrowser.interactable = false;
        applyGPSToAllButton.interactable = false;
        applyCopyrightToAllButton.interactable = false;
        
        colorPicker.interactable = false;
        eyeDropper.interactable = false;
        environmentEffectText.color = Color.gray;
        eyeDropperIcon.color = Color.gray;
		
		backgroundCloseButton.interactable = false;
		backgroundPlayButton.interactable = false;
		backgroundPlayButton.interactable = false;
		backgroundLoopButton.interactable = false;
		backgroundVolumeIcon.color = Color.gray;
		backgroundVolumeSlider.interactable = false;
		backgroundTimelineSlider.interactable = false;
		backgroundVolumeSliderFillImage.color = Color.gray;
		backgroundBrowseButton.interactable = false;
		backgroundAudioInvalidFile.enabled = false;
		builtInSounds.interactable = false;
		applyBackgroundAudioToAll.interactable = false;

		voiceoverCloseButton.interactable = false;
		voiceoverPlayButton.interactable = false;
		voiceoverPlayButton.interactable = false;
		voiceoverLoopButton.interactable = false;
		voiceoverVolumeIcon.color = Color.gray;
		voiceoverVolumeSlider.interactable = false;
		voiceoverTimelineSlider.interactable = false;
		voiceoverVolumeSliderFillImage.color = Color.gray;
		voiceoverBrowseButton.interactable = false;
		voiceoverAudioInvalidFile.enabled = false;

		calendarDefaultTimeAndDateButton.interactable = false;

		// An empty folder path from DropboxManager disables export to Dropbox and marks its status
		// red. A non-empty path leaves the scene's own setup in place.
		if (DropboxManager.GetDropboxFolderPath() == "")
		{
			exportToDropbox.interactable = false;
			// GetComponentInChildren also searches the status object itself and returns the first
			// match, so the scene's object order decides which Image and which text are changed.
			exportToDropboxStatus.transform.GetComponentInChildren<Image>().color = Color.red;
			exportToDropboxStatus.transform.GetComponentInChildren<TextMeshProUGUI>().text = "Dropbox folder not found";
		}
		
        // Listeners during Start() to only trigger if the user manually changes these values
        nameInputField.onValueChanged.AddListener(OnNameChanged);
        descriptionInputField.onValueChanged.AddListener(OnDescriptionChanged);
        imageFormatDropdown.onValueChanged.AddListener(OnImageFormatChanged);
        imageAutoswitchInputField.onValueChanged.AddListener(OnImageAutoswitchChanged);
        panoramaHorizontalDegreesInputField.onValueChanged.AddListener(OnPanoramaHorizontalDegreesChanged);
        ambientBackgroundForLovFovToggle.onValueChanged.AddListener(OnAmbientBackgroundChanged);
        allowMoreAliasingToggle.onValueChanged.AddListener(OnAllowMoreAliasingChanged);
        showExifInformationToggle.onValueChanged.AddListener(OnShowExifChanged);
        startRotationSlider.onValueChanged.AddListener(OnStartRotationChanged);
        minimumAge.onValueChanged.AddListener(OnMinimumAgeChanged);
        cinemaWallSlider.onValueChanged.AddListener(OnCinemaWallOffsetChanged);
        swapLRToggle.onValueChanged.AddListener(OnSwapLRChanged);
        copyrightToggleButton.onValueChanged.AddListener(OnShowCopyrightChanged);
        copyrightInputField.onValueChanged.AddListener(OnCopyrightNameChanged);
        // GPS
        showGpsToggleButton.onValueChanged.AddListener(OnShowGpsChanged);
        LatitudeInputField.onValueChanged.AddListener(OnLatitudeChanged);
        LongitudeInputField.onValueChanged.AddListener(OnLongitudeChanged);
        altitudeInputField.onValueChanged.AddListener(OnAltitudeChanged);
        
        // Special Effects
        sfxDropdown.onValueChanged.AddListener(OnSfxChanged);
        // The effect colour reaches the selection through the swatch's ColorPickingButton
        // onEndPick event rather than through a control value.
        environmentEffectColor.gameObject.GetComponent<ColorPickingButton>().onEndPick.AddListener(OnSfxColorPicked);
        
        // Audio
        backgroundAudioPath.onValueChanged.AddListener(OnBackgroundAudioPathChanged);
        voiceoverAudioPath.onValueChanged.AddListener(OnVoiceoverAudioPathChanged);
        backgroundVolumeSlider.onValueChanged.AddListener(OnBackgroundVolumeChanged);
        backgroundLoopButton.onValueChanged.AddListener(OnBackgroundLoopChanged);
        voiceoverVolumeSlider.onValueChanged.AddListener(OnVoiceoverVolumeChanged);
        voiceoverLoopButton.onValueChanged.AddListener(OnVoiceoverLoopChanged);
        lowerMusicDuringVoiceOver.onValueChanged.AddListener(OnLowerMusicDuringVoiceoverChanged);
        DisableSoundForSwitchingImages.onValueChanged.AddListener(OnDisableSoundForSwitchingImagesChanged);

        // Timeformat
        showDateToggle.onValueChanged.AddListener(OnShowDateChanged);
        showTimeToggle.onValueChanged.AddListener(OnShowTimeChanged);
        showOnlyYearToggle.onValueChanged.AddListener(OnShowOnlyYearChanged);
		
		// Phobias
		acrophobiaDropdown.onValueChanged.AddListener(OnAcrophobiaChanged);
		arachnophobiaDropdown.onValueChanged.AddListener(OnArachnophobiaChanged);
		carnophobiaDropdown.onValueChanged.AddListener(OnCarnophobiaChanged);
		claustrophobiaDropdown.onValueChanged.AddListener(OnClaustrophobiaChanged);
		cynophobiaDropdown.onValueChanged.AddListener(OnCynophobiaChanged);
		entomophobiaDropdown.onValueChanged.AddListener(OnEntomophobiaChanged);
		hematophobiaDropdown.onValueChanged.AddListener(OnHematophobiaChanged);

		// Filled after the listeners are registered. A dropdown assigned to two of these fields is
		// stored only once in the set.
		phobiaDropdowns.Add(acrophobiaDropdown);
		phobiaDropdowns.Add(arachnophobiaDropdown);
		phobiaDropdowns.Add(carnophobiaDropdown);
		phobiaDropdowns.Add(claustrophobiaDropdown);
		phobiaDropdowns.Add(cynophobiaDropdown);
		phobiaDropdowns.Add(entomophobiaDropdown);
		phobiaDropdowns.Add(hematophobiaDropdown);
    }
    
    private void OnBackgroundVolumeChanged(float arg0) {
        ChangeSelectedBackgroundAudioVolume();
    }

    /// <summary>
    /// Copies the swap L/R toggle into every selected image, even when the toggle is greyed for the
    /// current format.
    /// </summary>
    public void ChangeSelectedSwapLR()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.swapLeftRight = swapLRToggle.isOn;
        }

    }

    /// <summary>
    /// Parses the field once per selected image into seconds, starting from 0 each time and storing
    /// whatever Parsers.parseFloat leaves.
    /// </summary>
    public void ChangeSelectedImageAutoSwitch()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
	        float parsedValue = 0f;
			Parsers.parseFloat(imageAutoswitchInputField.text, ref parsedValue, "imageAutoswitchInputField");
			imageBlueCat.autoSwitchToNextImageSeconds = parsedValue;
        }
    }

    private void OnCinemaWallOffsetChanged(float arg0) {
        ChangeSelectedWallOffset();
    }

    private void OnPanoramaHorizontalDegreesChanged(string arg0) {
        ChangeSelectedPanoHorizontalDegrees();
    }

    private void OnCopyrightNameChanged(string arg0) {
        ChangeSelectedCopyrightName();
    }

    /// <summary>
    /// Two-level version used by every phobia except acrophobia. Index 0 removes all elements named
    /// phobiaName, and index 1 sets the first match to high or adds a new high element; any other
    /// index changes nothing. Restoring by caption means these dropdowns need Off first and High
    /// second, and a stored level whose caption is missing, such as medium, is shown as index 0.
    /// </summary>
    public void ChangeFearOffHighSettings(string phobiaName, TMP_Dropdown phobiaDropdown)
    {
	    if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }

        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
	        int dropdownValue = phobiaDropdown.value;
	        switch (dropdownValue)
	        {
		        case 0:
			        imageBlueCat.phobiaElements.RemoveAll(element => element.fileName == phobiaName);
			        break;
		        case 1:
			        var arachnophobiaPhobiaElement = imageBlueCat.phobiaElements.Find(element => element.fileName == phobiaName);
			        if (arachnophobiaPhobiaElement != null)
			        {
				        arachnophobiaPhobiaElement.phobiaIntensity = PhobiaElement.IntensityLevel.high;
			        }
			        else
			        {
				        PhobiaElement newElement = new PhobiaElement(phobiaName,"high");
				        imageBlueCat.phobiaElements.Add(newElement);
			        }
			        break;
	        }
        }
    }

    /// <summary>
    /// Parses the horizontal degrees field once per selected image, starting from 0 each time.
    /// </summary>
    public void ChangeSelectedPanoHorizontalDegrees()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
	        float parsedValue = 0f;
			Parsers.parseFloat(panoramaHorizontalDegreesInputField.text, ref parsedValue, "panoramaHorizontalDegreesInputField");
			imageBlueCat.cylinderPanoramaHorizontalDegrees = parsedValue;
        }
    }

    /// <summary>
    /// Longitude is y of gpsLatLongAltitude and x of gpsLongLatAltitude. Both vectors are rebuilt
    /// for each selected image so that they keep the same coordinate.
    /// </summary>
    public void ChangeSelectedGPSLong()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            // Text that is not an invariant-culture number, such as an empty field, throws before
            // either vector changes, so the image keeps its old longitude and only a log line is
            // written.
            try
            {
                imageBlueCat.gpsLatLongAltitude = new Vector3(imageBlueCat.gpsLatLongAltitude.x,
                                                                float.Parse(LongitudeInputField.text, CultureInfo.InvariantCulture),
                                                                imageBlueCat.gpsLatLongAltitude.z);
                imageBlueCat.gpsLongLatAltitude = new Vector3(float.Parse(LongitudeInputField.text, CultureInfo.InvariantCulture),
                                                                imageBlueCat.gpsLongLatAltitude.y,
                                                                imageBlueCat.gpsLongLatAltitude.z);
            }
            catch
            {
                Debug.Log("Parsing Longitude failed");
            }
        }
    }

    private void OnBackgroundAudioPathChanged(string arg0) {
        ChangeSelectedBackgroundAudio();
    }

    public void ChangeSelectedShowCopyrightToggle()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }

        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.showCopyright = copyrightToggleButton.isOn;
        }
    }

    /// <summary>
    /// Loads the current image's stored settings into every panel control after a switch, and
    /// returns early when no image is current. Assigning a control's text, value or isOn raises its
    /// listener whenever the value changes, so most assignments here also write the loaded value to
    /// every selected image. Only the phobia reset uses SetValueWithoutNotify.
    /// </summary>
    public void UpdateImageBlueCatAfterImageSwitch()
    {

        Debug.Log("Now in UpdateImageBlueCatAfterImageSwitch");

        // Get the ImageBlueCat of the image who is selected, store it in the current project
        ImageBlueCat currentImageBlueCat = LocalGallery.currentImageBlueCat;
        if (currentImageBlueCat == null)
        {
            return;
        }
        ImageEnvironment imageEnvironment = currentImageBlueCat.imageEnvironment;

        // Convert imageEnvironment to string
        string imageEnvironmentString = imageEnvironment.ToString();

        // Further convert the imageEnvironmentString from Unity syntax to more readable syntax
        imageEnvironmentString = ImageEnvironmentConvertToGameObjectName(imageEnvironmentString);

        // Adjust the dropdown for SFX, based in the imageEnvironmentString
        for (int i = 0; i < sfxDropdown.options.Count; i++)
        {
            // Selects the first option whose caption equals the converted name; for example,
            // HotAirBalloonsBirds becomes "Hot Air Balloons & Birds". If no option matches, the
            // dropdown keeps its previous index.
            if (sfxDropdown.options[i].text.Equals(imageEnvironmentString))
            {
                sfxDropdown.value = i;
                break;
            }
        }
		
        // Handle The phobia dropdowns
		CleanRectList();
		// Acrophobia and claustrophobia pass PhobiaType.None. The type is used only when an
		// element has a rectangle to draw.
		SetFearOffHighAndRectangle("acrophobia", acrophobiaDropdown, PhobiaType.None);
		SetFearOffHighAndRectangle("arachnophobia", arachnophobiaDropdown, PhobiaType.Arachnophobia);
		SetFearOffHighAndRectangle("carnophobia", carnophobiaDropdown, PhobiaType.Carnophobia);
		SetFearOffHighAndRectangle("claustrophobia", claustrophobiaDropdown, PhobiaType.None);
		SetFearOffHighAndRectangle("cynophobia", cynophobiaDropdown, PhobiaType.Cynophobia);
		SetFearOffHighAndRectangle("entomophobia", entomophobiaDropdown, PhobiaType.Entomophobia);
		SetFearOffHighAndRectangle("hematophobia", hematophobiaDropdown, PhobiaType.Hematophobia);
		
        // Get the imageFormat in string style (not Unity style but better readable)
        ImageFormat imageFormat = currentImageBlueCat.imageFormat;
        string imageFormatString = imageFormat.ToString();

        imageFormatString = ImageBlueCatConvertToGameObjectName(imageFormatString);

        // With the string imageFormatString we can adjust the dropdown for imageFormat accordingly.
        for (int i = 0; i < imageFormatDropdown.options.Count; i++)
        {
	        Debug.Log("UpdateImageBlueCatAfterImageSwitch. options[" + i + "]: " + imageFormatDropdown.options[i].text);
            // Same caption lookup as for effects, using ImageBlueCatConvertToGameObjectName; with
            // no match the format dropdown keeps its old index.
            if (imageFormatDropdown.options[i].text.Equals(imageFormatString))
            {
                imageFormatDropdown.value = i;
                break;
            }
        }

        // If the ImageName is not there, change nameInputField.text to some parsing of imageURL
        if (string.IsNullOrEmpty(currentImageBlueCat.imageName) &&
            !string.IsNullOrEmpty(currentImageBlueCat.imageURL))
        {
            // Without a stored name, the file name of imageURL minus its extension is shown; a URL
            // ending in /pics/pier.jpg shows "pier". That text then reaches imageName through the
            // listener and through UpdateImageBlueCat.
            try
            {
                nameInputField.text = Path.GetFileNameWithoutExtension(currentImageBlueCat.imageURL);
            }
            catch (Exception e)
            {
                Debug.Log("GrayOutButtons exception: " + e.Message);
            }
        }
        else
        {
            nameInputField.text = currentImageBlueCat.imageName;
        }

        descriptionInputField.text = currentImageBlueCat.description;

        copyrightInputField.text = currentImageBlueCat.copyright;
        copyrightToggleButton.isOn = currentImageBlueCat.showCopyright;

        // Invariant-culture text here is the same form UpdateImageBlueCat compares against each
        // frame, so an unchanged field is not parsed again.
        imageAutoswitchInputField.text = currentImageBlueCat.autoSwitchToNextImageSeconds.ToString(CultureInfo.InvariantCulture);

        panoramaHorizontalDegreesInputField.text = currentImageBlueCat.cylinderPanoramaHorizontalDegrees.ToString(CultureInfo.InvariantCulture);

        // The toggle shows the inverse of the stored disabled flag.
        ambientBackgroundForLovFovToggle.isOn = !currentImageBlueCat.disabledBackgroundForLowFov;
        allowMoreAliasingToggle.isOn = currentImageBlueCat.allowMoreAliasing;
		showExifInformationToggle.isOn = currentImageBlueCat.showExif;

        // The label gets the bare number. UpdateImageBlueCat removes "°" before parsing, so a
        // label containing the sign is read as well.
        startRotationValue.text = currentImageBlueCat.startRotationOffsetFor360.ToString(CultureInfo.InvariantCulture);
        startRotationSlider.value = currentImageBlueCat.startRotationOffsetFor360;

		minimumAge.text = currentImageBlueCat.minimumAgeRequiredToWatch.ToString(CultureInfo.InvariantCulture);

        cinemaWallSlider.value = currentImageBlueCat.cinemaWallOffset;
        showGpsToggleButton.isOn = currentImageBlueCat.showGPS;
        // F6 writes six decimals, so 4.5 becomes "4.500000". HandleGps treats exactly "0.000000"
        // as no coordinate, and UpdateImageBlueCat compares against the same format.
        LongitudeInputField.text = currentImageBlueCat.gpsLongLatAltitude.x.ToString("F6", CultureInfo.InvariantCulture);
        LatitudeInputField.text = currentImageBlueCat.gpsLongLatAltitude.y.ToString("F6", CultureInfo.InvariantCulture);
        altitudeInputField.text = currentImageBlueCat.gpsLongLatAltitude.z.ToString(CultureInfo.InvariantCulture);

        environmentEffectColor.color = currentImageBlueCat.imageEnvironmentEffectColor;
        backgroundAudioPath.text = currentImageBlueCat.audioBackgroundFile;
        voiceoverAudioPath.text = currentImageBlueCat.audioVoiceOverFile;
        backgroundLoopButton.isOn = currentImageBlueCat.loopAudioBackground;
        voiceoverLoopButton.isOn = currentImageBlueCat.loopAudioVoiceOver;
        DisableSoundForSwitchingImages.isOn = currentImageBlueCat.disableImageSwitchSound;
        lowerMusicDuringVoiceOver.isOn = currentImageBlueCat.lowerMusicDuringVoiceover;

        backgroundVolumeSlider.value = currentImageBlueCat.scaleAudioBackgroundVolume;
        voiceoverVolumeSlider.value = currentImageBlueCat.scaleAudioVoiceOverVolume;
        // An empty path, or the literal "empty", resets the built-in list to its first option.
        // Otherwise UpdateImageBlueCat later selects the matching option when the path is a
        // resource file.
        if (string.IsNullOrEmpty(currentImageBlueCat.audioBackgroundFile) || currentImageBlueCat.audioBackgroundFile.Equals("empty"))
        {
            builtInSounds.value = 0;
        }

        // Deal with valid an invalid file urls for the audio files
        if (!string.IsNullOrEmpty(currentImageBlueCat.audioBackgroundFile) &&
            !currentImageBlueCat.audioBackgroundFile.Equals("empty")) {
            // check if the selected file exists at the given path!    (does not apply for standard clips)
            if (!File.Exists(currentImageBlueCat.audioBackgroundFile) &&
                !currentImageBlueCat.audioBackgroundFile.StartsWith("Assets")) {
				Debug.Log("Background audio file " + currentImageBlueCat.audioBackgroundFile + " does not exist!");
                backgroundAudioInvalidFile.enabled = true;
            }
            else {
                backgroundAudioInvalidFile.enabled = false;
            }
        }
        else {
            backgroundAudioInvalidFile.enabled = false;
        }
        //  voiceoverAudio
        if (!string.IsNullOrEmpty(currentImageBlueCat.audioVoiceOverFile) &&
            !currentImageBlueCat.audioVoiceOverFile.Equals("empty")) {
            // check if the selected file exists at the given path!    (does not apply for standard clips)
            if (!File.Exists(currentImageBlueCat.audioVoiceOverFile)) {
				Debug.Log("Voice-over audio file " + currentImageBlueCat.audioVoiceOverFile + " does not exist!");
                voiceoverAudioInvalidFile.enabled = true;
            }
            else {
                voiceoverAudioInvalidFile.enabled = false;
            }
        }
        else {
            voiceoverAudioInvalidFile.enabled = false;
        }

        showTimeToggle.isOn = currentImageBlueCat.showTime;
        showDateToggle.isOn = currentImageBlueCat.showDate;
        showOnlyYearToggle.isOn = currentImageBlueCat.showOnlyYear;
        swapLRToggle.isOn = currentImageBlueCat.swapLeftRight;
        // The date label is refreshed last, after the date toggles have been loaded.
        ShowTimeAndDate();
    }

    /// <summary>
    /// Copies the calendar's JPHDLBABMLB date, year through second, into every selected image. With
    /// an empty selection nothing is written, but the label is still refreshed from the current
    /// image.
    /// </summary>
    public void ApplyCalendarTimeAndDate()
    {
        DateTime dateTime = calendar.JPHDLBABMLB;
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.captureTimeYear = dateTime.Year;
            imageBlueCat.captureTimeMonth = dateTime.Month;
            imageBlueCat.captureTimeDay = dateTime.Day;
            imageBlueCat.captureTimeHour = dateTime.Hour;
            imageBlueCat.captureTimeMinute = dateTime.Minute;
            imageBlueCat.captureTimeSecond = dateTime.Second;
        }
        ShowTimeAndDate();
    }

    public void ClearTimeAndDate()
    {
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            // -1 in all six fields marks the capture time as unset.
            imageBlueCat.captureTimeYear = imageBlueCat.captureTimeMonth = imageBlueCat.captureTimeDay = -1;
            imageBlueCat.captureTimeHour = imageBlueCat.captureTimeMinute = imageBlueCat.captureTimeSecond = -1;
        }
        ShowTimeAndDate();
    }

    /// <summary>
    /// Takes the capture time again from the image's own EXIF dates. handleJpegDateAndTime keeps
    /// a date that is already set, so the fields are cleared first.
    /// </summary>
    public void DefaultTimeAndDate()
    {
        ClearTimeAndDate();
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            MetadataInspector.handleJpegDateAndTime(imageBlueCat);
        }
        ShowTimeAndDate();
    }

    /// <summary>
    /// Shows the date string of the current image rather than of the whole selection, and hides the
    /// label when that string is empty. HandleCalendarButtons reads this enabled state to decide on
    /// Clear.
    /// </summary>
    private void ShowTimeAndDate()
    {
        showTimeAndDate.text = LocalGallery.currentImageBlueCat.getDateString();
        showTimeAndDate.enabled = showTimeAndDate.text != "";
    }
    
    /// <summary>
    /// Voice-over counterpart of ChangeSelectedBackgroundBuiltInSound. It uses the same built-in
    /// list and path prefix, skips "None" and loads no clip.
    /// </summary>
    public void ChangeSelectedVoiceOverBuiltInSound()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            if (builtInSounds.options[builtInSounds.value].text != "None")
            {
                imageBlueCat.audioVoiceOverFile = relativePathToStandardClips + 
                    builtInSounds.options[builtInSounds.value].text + ".mp3";
                voiceoverAudioPath.text = imageBlueCat.audioVoiceOverFile;
            }
        }
    }

    /// <summary>
    /// Copies the cinema wall offset slider into every selected image, whatever the current format.
    /// </summary>
    public void ChangeSelectedWallOffset()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.cinemaWallOffset = cinemaWallSlider.value;
        }
    }

    public void ChangeSelectedShowDateToggle()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.showDate = showDateToggle.isOn;
        }
    }

    private void OnClaustrophobiaChanged(int arg0) {
        ChangeFearOffHighSettings("claustrophobia", claustrophobiaDropdown);
    }

    private void OnVoiceoverAudioPathChanged(string arg0) {
        ChangeSelectedVoiceOverAudio();
    }

    public void UpdateImageBlueCat() {
        ImageBlueCat currentImageBlueCat = LocalGallery.currentImageBlueCat;
        if (currentImageBlueCat == null)
        {
            return;
        }


        if (!currentImageBlueCat.imageName.Equals(nameInputField.text))
        {
            currentImageBlueCat.imageName = nameInputField.text;
        }

        if (!currentImageBlueCat.description.Equals(descriptionInputField.text))
        {
            currentImageBlueCat.description = descriptionInputField.text;
        }

        if (!currentImageBlueCat.copyright.Equals(copyrightInputField.text))
        {
            currentImageBlueCat.copyright = copyrightInputField.text;
        }

        if (currentImageBlueCat.copyright == "" || copyrightInputField.text.Length < numCharacters)
        {
            copyrightToggleButton.interactable = false;
            showCopyrightTextTittle.color = Color.gray;
        }
        else
        {
            copyrightToggleButton.interactable = true;
            showCopyrightTextTittle.color = Color.white;
        }
        if (ButtonPauser.applyCopyRightToAllButtonIsAllowedToBeInteractable)
        {
            applyCopyrightToAllButton.interactable = CheckForActiveThumbnails();
        }

        // Copied even while the toggle is not interactable, so a disabled toggle still decides
        // showCopyright.
        currentImageBlueCat.showCopyright = copyrightToggleButton.isOn;

        // A stored 5 prints "5", so a field reading "5" is skipped. A field reading "5.5" differs
        // and is parsed and stored.
        if (!currentImageBlueCat.autoSwitchToNextImageSeconds.ToString(CultureInfo.InvariantCulture).Equals(imageAutoswitchInputField.text))
        {
	        float parsedValue = 0f;
			Parsers.parseFloat(imageAutoswitchInputField.text, ref parsedValue, "UpdateImageBlueCat autoSwitchToNextImageSeconds");
			currentImageBlueCat.autoSwitchToNextImageSeconds = parsedValue;
        }

        if (!currentImageBlueCat.cylinderPanoramaHorizontalDegrees.ToString(CultureInfo.InvariantCulture).Equals(panoramaHorizontalDegreesInputField.text))
        {
	        float parsedValue = 0f;
			Parsers.parseFloat(panoramaHorizontalDegreesInputField.text, ref parsedValue, "UpdateImageBlueCat cylinderPanoramaHorizontalDegrees");
			currentImageBlueCat.cylinderPanoramaHorizontalDegrees = parsedValue;
        }

        currentImageBlueCat.disabledBackgroundForLowFov = !ambientBackgroundForLovFovToggle.isOn;
        currentImageBlueCat.showExif = showExifInformationToggle.isOn;
        currentImageBlueCat.allowMoreAliasing = allowMoreAliasingToggle.isOn;

        // A stored 90 prints "90". A label reading "90°" never equals that string, so it is parsed
        // every frame and yields 90 again once the sign is removed.
        if (!currentImageBlueCat.startRotationOffsetFor360.ToString(CultureInfo.InvariantCulture).Equals(startRotationValue.text))
        {
	        float parsedValue = 0f;
			Parsers.parseFloat(startRotationValue.text.Replace("°",""), ref parsedValue, "UpdateImageBlueCat startRotationOffsetFor360");
			currentImageBlueCat.startRotationOffsetFor360 = parsedValue;
			
        }
        if (!currentImageBlueCat.minimumAgeRequiredToWatch.ToString(CultureInfo.InvariantCulture).Equals(minimumAge.text))
        {
        	int parsedInt = 0;
			Parsers.parseInt(minimumAge.text, ref parsedInt, true);
			currentImageBlueCat.minimumAgeRequiredToWatch = parsedInt;
        }
        
        if (currentImageBlueCat.cinemaWallOffset != cinemaWallSlider.value)
        {
            currentImageBlueCat.cinemaWallOffset = cinemaWallSlider.value;
        }

        if (ButtonPauser.resetGPSButtonIsAllowedToBeInteractable)
        {
	        // Reset and apply-to-all for GPS are enabled only when both x and y of
	        // gpsLatLongAltitude are non-zero. Latitude 0 with longitude 10 disables both buttons.
	        resetGpsToImageMetadata.interactable = !(currentImageBlueCat.gpsLatLongAltitude.x == 0 || currentImageBlueCat.gpsLatLongAltitude.y == 0) ? true : false;
        }

        if (ButtonPauser.applyGPSToAllButtonIsAllowedToBeInteractable)
        {
	        applyGPSToAllButton.interactable = !(currentImageBlueCat.gpsLatLongAltitude.x == 0 || currentImageBlueCat.gpsLatLongAltitude.y == 0) ? true : false;
        }
        
        currentImageBlueCat.showGPS = showGpsToggleButton.isOn;

        // The stored longitude in F6 form is compared with the field. Differing text is parsed and
        // written both to x of gpsLongLatAltitude and to y of gpsLatLongAltitude, the same pairing
        // ChangeSelectedGPSLong uses.
        if (!currentImageBlueCat.gpsLongLatAltitude.x.ToString("F6", CultureInfo.InvariantCulture).Equals(LongitudeInputField.text))
        {
	        float parsedValue = 0f;
			Parsers.parseFloat(LongitudeInputField.text, ref parsedValue, "UpdateImageBlueCat gpsLongLatAltitude");
	        currentImageBlueCat.gpsLongLatAltitude.x = parsedValue;
            currentImageBlueCat.gpsLatLongAltitude.y = parsedValue;
        }

        // Latitude follows the same pattern: y of gpsLongLatAltitude and x of gpsLatLongAltitude.
        if (!currentImageBlueCat.gpsLongLatAltitude.y.ToString("F6", CultureInfo.InvariantCulture).Equals(LatitudeInputField.text))
        {
	        float parsedValue = 0f;
			Parsers.parseFloat(LatitudeInputField.text, ref parsedValue, "UpdateImageBlueCat gpsLongLatAltitude");
	        currentImageBlueCat.gpsLongLatAltitude.y = parsedValue;
            currentImageBlueCat.gpsLatLongAltitude.x = parsedValue;
        }

        // Altitude is compared without F6 formatting, matching how the switch method writes it,
        // and is stored here only in gpsLongLatAltitude.
        if (!currentImageBlueCat.gpsLongLatAltitude.z.ToString(CultureInfo.InvariantCulture).Equals(altitudeInputField.text))
        {
        	float parsedValue = 0f;
			Parsers.parseFloat(altitudeInputField.text, ref parsedValue, "UpdateImageBlueCat gpsLongLatAltitude");
			currentImageBlueCat.gpsLongLatAltitude.z = parsedValue;

        }

        if (currentImageBlueCat.imageEnvironmentEffectColor != environmentEffectColor.color)
        {
            currentImageBlueCat.imageEnvironmentEffectColor = environmentEffectColor.color;
        }
        if (!currentImageBlueCat.audioBackgroundFile.Equals(backgroundAudioPath.text))
        {
            currentImageBlueCat.audioBackgroundFile = backgroundAudioPath.text;
        }
        if (!currentImageBlueCat.audioVoiceOverFile.Equals(voiceoverAudioPath.text))
        {
            currentImageBlueCat.audioVoiceOverFile = voiceoverAudioPath.text;
        }

        currentImageBlueCat.loopAudioBackground = backgroundLoopButton.isOn;
        currentImageBlueCat.loopAudioVoiceOver = voiceoverLoopButton.isOn;
        currentImageBlueCat.disableImageSwitchSound = DisableSoundForSwitchingImages.isOn;

        if (currentImageBlueCat.scaleAudioBackgroundVolume != backgroundVolumeSlider.value)
        {
            currentImageBlueCat.scaleAudioBackgroundVolume = backgroundVolumeSlider.value;
        }
        if (currentImageBlueCat.scaleAudioVoiceOverVolume != voiceoverVolumeSlider.value)
        {
            currentImageBlueCat.scaleAudioVoiceOverVolume = voiceoverVolumeSlider.value;
        }

        // For a resource path, the option whose caption equals the file name without extension is
        // selected, so ".../T.mp3" selects "T". With no match the list keeps its index.
        if ( FileHelper.isResourceFile(currentImageBlueCat.audioBackgroundFile) ) {
            string fileName = Path.GetFileNameWithoutExtension(currentImageBlueCat.audioBackgroundFile);
            for (int i = 0; i < builtInSounds.options.Count; i++)
            {
                if (builtInSounds.options[i].text.Equals(fileName))
                {
                    builtInSounds.value = i;
                    break;
                }
            }
        }

        // Length labels show the loaded clip's length through AudioPlaybackManager.FormatTime, or
        // "00:00" while no clip is loaded. The text is reassigned only when it changes.
        if (currentImageBlueCat.audioBackgroundClip != null)
        {
            string totalLengthBackground = AudioPlaybackManager.FormatTime(currentImageBlueCat.audioBackgroundClip.length);
            if (totalLengthBackground != backgroundTotalLengthText.text)
            {
                backgroundTotalLengthText.text = totalLengthBackground;
            }
        }
        else
        {
            backgroundTotalLengthText.text = "00:00";
        }

        if (currentImageBlueCat.audioVoiceOverClip != null)
        {
            string totalLengthVoiceover = AudioPlaybackManager.FormatTime(currentImageBlueCat.audioVoiceOverClip.length);
            if (totalLengthVoiceover != voiceoverTotalLengthText.text)
            {
                voiceoverTotalLengthText.text = totalLengthVoiceover;
            }
        }
        else
        {
            voiceoverTotalLengthText.text = "00:00";
        }

        // Date toggles and swap L/R are copied every frame, so the current image always reflects
        // the panel.
        currentImageBlueCat.showDate = showDateToggle.isOn;
        currentImageBlueCat.showTime = showTimeToggle.isOn;
        currentImageBlueCat.showOnlyYear = showOnlyYearToggle.isOn;
        currentImageBlueCat.swapLeftRight = swapLRToggle.isOn;
        
    }

    private void OnAltitudeChanged(string arg0) {
        ChangeSelectedGPSAltitude();
    }
    
    private void OnSwapLRChanged(bool arg0) {
        ChangeSelectedSwapLR();
    }

    /// <summary>
    /// Dropdown entry point for the current image only. It converts the caption, lets the image set
    /// its environment, then enables the colour picker and eyedropper only for the five
    /// hot-air-balloon environments and greys them for any other. Returns without changes when no
    /// image is current.
    /// </summary>
    public void SpecialEffectsDisableButton(int sfxEffectValue)
    {
        ImageBlueCat currentImageBlueCat = LocalGallery.currentImageBlueCat;
        if (currentImageBlueCat == null)
        {
            return;
        }
        string sfxEffect = sfxDropdown.options[sfxEffectValue].text;
        sfxEffect = GameObjectNameConvertToImageEnvironment(sfxEffect);
        currentImageBlueCat.SetImageEnvironment(sfxEffect);

        switch (currentImageBlueCat.imageEnvironment)
        {
            case (ImageEnvironment.HotAirBalloons):
            case (ImageEnvironment.HotAirBalloonsBirds):
            case (ImageEnvironment.HotAirBalloonsBirdsEgo):
            case (ImageEnvironment.HotAirBalloonsEgo):
            case (ImageEnvironment.HotAirBalloonsOnlyEgo):
                {
                    colorPicker.interactable = true;
                    eyeDropper.interactable = true;
                    environmentEffectText.color = Color.white;
                    eyeDropperIcon.color = buttonBlue;
                    break;
                }
            default:
                {
                    colorPicker.interactable = false;
                    eyeDropper.interactable = false;
                    environmentEffectText.color = Color.gray;
                    eyeDropperIcon.color = Color.gray;
                    break;
                }
        }
    }
	
	/// <summary>
	/// Format changes go to the whole selection, and ChangeSelectedImageFormats also re-applies the
	/// panel's enabled state.
	/// </summary>
	private void OnImageFormatChanged(int arg0) {
        ChangeSelectedImageFormats(); // Image format
    }

    private void OnShowGpsChanged(bool arg0) {
        // toggle show gps button changed
        ChangeSelectedShowGPSToggle();
    }

    private void OnLongitudeChanged(string arg0) {
        ChangeSelectedGPSLong();
    }

    private void OnShowDateChanged(bool arg0) {
        ChangeSelectedShowDateToggle();
    }

    /// <summary>
    /// Inverse of GameObjectNameConvertToImageEnvironment for the nine environments whose caption
    /// differs from the enum name; for example, Unknown becomes "None". Any other name passes
    /// through, so its caption must equal the enum name.
    /// </summary>
    private string ImageEnvironmentConvertToGameObjectName(string imageEnvironmentName) {
        if (imageEnvironmentName.Equals(ImageEnvironment.StPatricksDay.ToString()))
        {
            return "St. Patrick's Day";
        }
        if (imageEnvironmentName.Equals(ImageEnvironment.HotAirBalloons.ToString()))
        {
            return "Hot Air Balloons";
        }
        if (imageEnvironmentName.Equals(ImageEnvironment.MeadowNoButterflies.ToString()))
        {
            return "Meadow no Butterflies";
        }
        if (imageEnvironmentName.Equals(ImageEnvironment.Unknown.ToString()))
        {
            return "None";
        }
        if (imageEnvironmentName.Equals(ImageEnvironment.HotAirBalloonsBirds.ToString()))
        {
            return "Hot Air Balloons & Birds";
        }
        if (imageEnvironmentName.Equals(ImageEnvironment.HotAirBalloonsEgo.ToString()))
        {
            return "Hot Air Balloons & Ego";
        }
        if (imageEnvironmentName.Equals(ImageEnvironment.HotAirBalloonsBirdsEgo.ToString()))
        {
            return "Hot Air Balloons & Birds & Ego";
        }
        if (imageEnvironmentName.Equals(ImageEnvironment.UnderwaterNoAnimals.ToString()))
        {
            return "Underwater no Animals";
        }
        if (imageEnvironmentName.Equals(ImageEnvironment.HotAirBalloonsOnlyEgo.ToString()))
        {
            return "Hot Air Balloons only Ego";
        }
        return imageEnvironmentName;
    }

	private void OnShowOnlyYearChanged(bool arg0) {
        ChangeSelectedShowOnlyYearToggle();
    }

    /// <summary>
    /// Shows the invalid-file label when the current image's background path is set, is not
    /// "empty", does not start with "Assets", and File.Exists cannot find it. File.Exists resolves
    /// a relative path against the process working directory.
    /// </summary>
    public void CheckForValidBackgroundAudioFile() {
        ImageBlueCat currentImageBlueCat = LocalGallery.currentImageBlueCat;
        if (currentImageBlueCat == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(currentImageBlueCat.audioBackgroundFile) && 
            !currentImageBlueCat.audioBackgroundFile.Equals("empty")) {
            if (!File.Exists(currentImageBlueCat.audioBackgroundFile) && 
                !currentImageBlueCat.audioBackgroundFile.StartsWith("Assets")) {
                backgroundAudioInvalidFile.enabled = true;
            }
            else {
                backgroundAudioInvalidFile.enabled = false;
            }
        }
        else {
            backgroundAudioInvalidFile.enabled = false;
        }
    }

    /// <summary>
    /// Copies the path text only. No clip is loaded and no invalid-file check runs here.
    /// </summary>
    public void ChangeSelectedBackgroundAudio()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.audioBackgroundFile = backgroundAudioPath.text;
        }
    }

    /// <summary>
    /// Latitude is x of gpsLatLongAltitude and y of gpsLongLatAltitude. A parse failure leaves both
    /// vectors as they were and only logs.
    /// </summary>
    public void ChangeSelectedGPSLat()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            try
            {
                imageBlueCat.gpsLatLongAltitude = new Vector3(float.Parse(LatitudeInputField.text, CultureInfo.InvariantCulture),imageBlueCat.gpsLatLongAltitude.y, 
                                                                imageBlueCat.gpsLatLongAltitude.z);
                imageBlueCat.gpsLongLatAltitude = new Vector3(imageBlueCat.gpsLongLatAltitude.x,
                                                                float.Parse(LatitudeInputField.text, CultureInfo.InvariantCulture),
                                                                imageBlueCat.gpsLongLatAltitude.z);
            }
            catch
            {
                Debug.Log("Parsing Latitude failed");
            }
        }
    }

    /// <summary>
    /// Handles the built-in list for the current image only. "None" clears the path, file and clip
    /// and stops playback. Any other caption T becomes relativePathToStandardClips + T + ".mp3",
    /// and that path is also written to the field, whose listener copies it to every selected
    /// image.
    /// </summary>
    public void BuiltInAudioSelection(int tmp_dropdown_audioValue)
    {
        string selectedSound = builtInSounds.options[tmp_dropdown_audioValue].text;
        ImageBlueCat currentImageBlueCat = LocalGallery.currentImageBlueCat;
        if (currentImageBlueCat == null)
        {
            return;
        }
        if (selectedSound == "None")
        {
            // if this "clip" is selected, we need to clear the background audio
            backgroundAudioPath.text = "";
            currentImageBlueCat.audioBackgroundFile = string.Empty;
            currentImageBlueCat.audioBackgroundClip = null;
            audioPlaybackManager.BackgroundAudioStop();
            return;
        }
        currentImageBlueCat.audioBackgroundFile = relativePathToStandardClips + selectedSound + ".mp3";
        backgroundAudioPath.text = currentImageBlueCat.audioBackgroundFile;
        // The load runs as a coroutine on this MonoBehaviour, so BackgroundAudioStop is called
        // right after the load starts, not after it finishes. Deactivating or destroying this
        // object stops an unfinished load.
        StartCoroutine(soundLoader.loadClip(currentImageBlueCat.audioBackgroundFile, currentImageBlueCat, backgroundAudio: true));
        audioPlaybackManager.BackgroundAudioStop();
    }

    public void ChangeSelectedVoiceOverAudioLoop()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.loopAudioVoiceOver = voiceoverLoopButton.isOn;
        }
    }

    /// <summary>
    /// Writes disableImageSwitchSound from the DisableSoundForSwitchingImages toggle for every
    /// selected image.
    /// </summary>
    public void ChangeSelectedUIClickSoundDisabling()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.disableImageSwitchSound = DisableSoundForSwitchingImages.isOn;
        }
    }

    public void ChangeSelectedShowOnlyYearToggle()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.showOnlyYear = showOnlyYearToggle.isOn;
        }
    }

    private void OnShowTimeChanged(bool arg0) {
        ChangeSelectedShowTimeToggle();
    }

    private void OnDisableSoundForSwitchingImagesChanged(bool arg0) {
        ChangeSelectedUIClickSoundDisabling();
    }

    private void OnCarnophobiaChanged(int arg0) {
        ChangeFearOffHighSettings("carnophobia", carnophobiaDropdown);
    }

    /// <summary>
    /// Project export and CSV export are enabled only when projectManager has a project file path.
    /// A null or empty path shows a red status, the text "Save the project first" and the saving
    /// note.
    /// </summary>
    public void HandleExportScreen() {
        if (string.IsNullOrEmpty(projectManager.projectFileNameAndPath)) {
            exportStatusImage.color = Color.red;
            exportToProjectButton.interactable = false;
            exportStatusText.text = "Save the project first";
            exportCsvButton.interactable = false;
            noteForSavingTheProject.SetActive(true);
        }
        else {
            exportStatusImage.color = Color.green;
            exportToProjectButton.interactable = true;
            exportStatusText.text = "One click export";
            exportCsvButton.interactable = true;
            noteForSavingTheProject.SetActive(false);
        }
    }

    /// <summary>
    /// Voice-over counterpart of CheckForValidBackgroundAudioFile without the "Assets" exemption:
    /// any set path other than "empty" that File.Exists cannot find shows the label.
    /// </summary>
    public void CheckForValidVoiceOverFile() {
        ImageBlueCat currentImageBlueCat = LocalGallery.currentImageBlueCat;
        if (currentImageBlueCat == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(currentImageBlueCat.audioVoiceOverFile) && 
            !currentImageBlueCat.audioVoiceOverFile.Equals("empty")) {
            if (!File.Exists(currentImageBlueCat.audioVoiceOverFile)) {
                voiceoverAudioInvalidFile.enabled = true;
            }
            else {
                voiceoverAudioInvalidFile.enabled = false;
            }
        }
        else {
            voiceoverAudioInvalidFile.enabled = false;
        }
    }

    /// <summary>
    /// Inverse of GameObjectNameConvertToImageBlueCat. The returned caption must match a dropdown
    /// option exactly for UpdateImageBlueCatAfterImageSwitch to select it. Example:
    /// VR_360_stereo_top_down gives "VR360 stereo T/B equirect.", and an unlisted name is returned
    /// unchanged.
    /// </summary>
    private string ImageBlueCatConvertToGameObjectName(string imageFormatName) {
        if (imageFormatName.Equals(ImageFormat.Unknown.ToString()))
        {
            return "Automatic";
        }
        if (imageFormatName.Equals(ImageFormat.Regular_mono.ToString()))
        {
            return "Regular 2D";
        }
        if (imageFormatName.Equals(ImageFormat.VR_180_stereo_left_right.ToString()))
        {
            return "VR180 Stereo L/R equirect.";
        }
        if (imageFormatName.Equals(ImageFormat.VR_360_mono.ToString()))
        {
            return "VR360 mono equirect.";
        }
        if (imageFormatName.Equals(ImageFormat.VR_180_mono.ToString()))
        {
            return "VR180 mono equirect.";
        }
        if (imageFormatName.Equals(ImageFormat.VR_180_mono_fisheye.ToString()))
        {
            return "VR180 mono fisheye";
        }
        if (imageFormatName.Equals(ImageFormat.VR_180_stereo_top_down.ToString()))
        {
            return "VR180 stereo T/B equirect.";
        }
        if (imageFormatName.Equals(ImageFormat.VR_180_stereo_fisheye_left_right.ToString()))
        {
            return "VR180 stereo L/R fisheye";
        }
        if (imageFormatName.Equals(ImageFormat.VR_180_stereo_fisheye_top_down.ToString()))
        {
            return "VR180 stereo T/B  fisheye";
        }
        if (imageFormatName.Equals(ImageFormat.VR_180_stereo_VR_DOT_JPG_left_right.ToString()))
        {
            return "VR180 stereo from .vr.jpg";
        }
        if (imageFormatName.Equals(ImageFormat.VR_180_stereo_left_right_canon52.ToString()))
        {
            return "VR180 stereo L/R Canon 5.2mm lens";
        }
        if (imageFormatName.Equals(ImageFormat.VR_360_mono_fisheye_left_right.ToString()))
        {
            return "VR360 mono L/R fisheye";
        }
        if (imageFormatName.Equals(ImageFormat.VR_360_mono_fisheye_top_down.ToString()))
        {
            return "VR360 mono T/B fisheye";
        }
        if (imageFormatName.Equals(ImageFormat.VR_360_stereo_left_right.ToString()))
        {
            return "VR360 stereo L/R equirect.";
        }
        if (imageFormatName.Equals(ImageFormat.VR_360_stereo_top_down.ToString()))
        {
            return "VR360 stereo T/B equirect.";
        }
        if (imageFormatName.Equals(ImageFormat.VR_360_stereo_VR_DOT_JPG_left_right.ToString()))
        {
            return "VR360 stereo from .vr.jpg";
        }
        if (imageFormatName.Equals(ImageFormat.Regular_3D.ToString()))
        {
            return "Regular 3D L/R";
        }
        if (imageFormatName.Equals(ImageFormat.Regular_3D_half.ToString()))
        {
            return "Regular 3D half L/R";
        }
        if (imageFormatName.Equals(ImageFormat.Regular_3D_top_down.ToString()))
        {
            return "Regular 3D T/B";
        }
        if (imageFormatName.Equals(ImageFormat.Regular_3D_top_down_half.ToString()))
        {
            return "Regular 3D half T/B";
        }
        if (imageFormatName.Equals(ImageFormat.Regular_3D_anaglyph.ToString()))
        {
            return "Regular 3D red/blue anaglyph";
        }
        if (imageFormatName.Equals(ImageFormat.Cylinder_mono.ToString()))
        {
            return "Cylindrical 2D Panorama";
        }
        if (imageFormatName.Equals(ImageFormat.Cylinder_stereo_left_right.ToString()))
        {
            return "Cylindrical 3D Panorama L/R";
        }
        if (imageFormatName.Equals(ImageFormat.Cylinder_stereo_left_right_half.ToString()))
        {
            return "Cylindrical 3D Panorama half L/R";
        }
        if (imageFormatName.Equals(ImageFormat.Cylinder_stereo_top_down.ToString()))
        {
            return "Cylindrical 3D Panorama T/B";
        }
        if (imageFormatName.Equals(ImageFormat.Cylinder_stereo_top_down_half.ToString()))
        {
            return "Cylindrical 3D Panorama half T/B";
        }
        return imageFormatName;		
	}

    private void OnSfxChanged(int arg0) {
        ChangeSelectedSFX();
    }

    private void OnSfxColorPicked(Color arg0) {
        ChangeSelectedSFXColor();
    }

    /// <summary>
    /// Copies the description text into every selected image.
    /// </summary>
    public void ChangeSelectedDescriptions()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.description = descriptionInputField.text;
        }
    }

    public void ChangeSelectedBackgroundAudioVolume()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.scaleAudioBackgroundVolume = backgroundVolumeSlider.value;
        }
    }

    /// <summary>
    /// Converts the current caption once per image and lets each image set its environment. Unlike
    /// SpecialEffectsDisableButton, it does not touch the colour controls.
    /// </summary>
    public void ChangeSelectedSFX()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            string sfxEffect = GameObjectNameConvertToImageEnvironment(sfxDropdown.options[sfxDropdown.value].text);
            imageBlueCat.SetImageEnvironment(sfxEffect);
        }
    }

    private void OnNameChanged(string arg0) {
        ChangeSelectedNames();
    }

    /// <summary>
    /// Copies the swatch colour into every selected image.
    /// </summary>
    public void ChangeSelectedSFXColor()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.imageEnvironmentEffectColor = environmentEffectColor.color;
        }
    }

    /// <summary>
    /// Writes only the EXIF GPS values into the three fields. The field listeners then push them to
    /// every selected image, and UpdateImageBlueCat pushes them to the current one. Latitude and
    /// longitude use F6 like the rest of the panel.
    /// </summary>
    public void ResetGpsToImageMetadata()
    {
        LongitudeInputField.text = LocalGallery.currentImageBlueCat.jpegGPSLongitude.ToString("F6", CultureInfo.InvariantCulture);
        LatitudeInputField.text = LocalGallery.currentImageBlueCat.jpegGPSLatitude.ToString("F6", CultureInfo.InvariantCulture);
        altitudeInputField.text = LocalGallery.currentImageBlueCat.jpegGPSAltitude.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Copies the EXIF toggle into every selected image.
    /// </summary>
    public void ChangeSelectedShowEXIF()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.showExif = showExifInformationToggle.isOn;
        }
    }

    /// <summary>
    /// Copies the background loop toggle into every selected image.
    /// </summary>
    public void ChangeSelectedBackgroundAudioLoop()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.loopAudioBackground = backgroundLoopButton.isOn;
        }
    }

    private void OnArachnophobiaChanged(int arg0) {
        ChangeFearOffHighSettings("arachnophobia", arachnophobiaDropdown);
    }

    private void OnShowExifChanged(bool arg0) {
        ChangeSelectedShowEXIF();
    }

    private void OnCynophobiaChanged(int arg0) {
        ChangeFearOffHighSettings("cynophobia", cynophobiaDropdown);
    }

    /// <summary>
    /// Copies the name text into every selected image, so a multi-selection ends up with identical
    /// names.
    /// </summary>
    public void ChangeSelectedNames()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.imageName = nameInputField.text;
        }
    }

    /// <summary>
    /// Copies the aliasing toggle into every selected image.
    /// </summary>
    public void ChangeMoreAliasingAllowed()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.allowMoreAliasing = allowMoreAliasingToggle.isOn;
        }
    }

    private void OnShowCopyrightChanged(bool arg0) {
        ChangeSelectedShowCopyrightToggle();
    }

    /// <summary>
    /// Restores one phobia for the current image. It finds every element whose fileName equals
    /// fearName, ignoring case, and silently resets the dropdown to index 0. Level-only elements
    /// (Rect.zero) then select the option captioned with their intensity, while every other element
    /// has its rectangle drawn by phobiaRectManager. With several level elements, the last one
    /// processed decides the shown option.
    /// </summary>
    private void SetFearOffHighAndRectangle(string fearName, TMP_Dropdown phobiaDropdown, PhobiaRect.PhobiaType phobiaType)
    {
        Debug.Log("setFearOffHighAndRectangle for " + fearName + " with dropdown: " + phobiaDropdown.gameObject.name);

        ImageBlueCat currentImageBlueCat = LocalGallery.currentImageBlueCat;
        if (currentImageBlueCat == null)
        {
            return;
        }

        List<PhobiaElement> foundPhobiaElements = currentImageBlueCat.phobiaElements.FindAll(element =>
            string.Equals(element.fileName, fearName, StringComparison.OrdinalIgnoreCase));

        Debug.Log("setFearOffHighAndRectangle. Found imageBlueCat. foundPhobiaElements: " + foundPhobiaElements.Count);

        // Reset without firing the listener, which would remove this image's elements (rectangles too).
        phobiaDropdown.SetValueWithoutNotify(0);

        foreach (var element in foundPhobiaElements) {
            Debug.Log("setFearOffHighAndRectangle. Looking at phobiaElement: " + element.fileName + " rect: " +
                      element.rectDetails + " intensity: " + element.phobiaIntensity);
            // Rect.zero marks an element that carries only a level. Any other rect is an area on
            // the image.
            if (element.rectDetails.Equals(Rect.zero))
            {
                Debug.Log("setFearOffHighAndRectangle. phobiaElement area equals rect zero for " + element.fileName);
                string targetText;
                switch (element.phobiaIntensity)
                {
                    case PhobiaElement.IntensityLevel.unknown:
                        targetText = "Off";
                        break;
                    case PhobiaElement.IntensityLevel.low:
                        targetText = "Low";
                        break;
                    case PhobiaElement.IntensityLevel.medium:
                        targetText = "Medium";
                        break;
                    case PhobiaElement.IntensityLevel.high:
                        targetText = "High";
                        break;
                    default:
                        targetText = "Off";
                        break;
                }
                Debug.Log("setFearOffHighAndRectangle. targetText: " + targetText + " for " + element.fileName);
                int foundElementIndex = phobiaDropdown.options.FindIndex(option =>
                    option.text.Equals(targetText, StringComparison.OrdinalIgnoreCase));
                Debug.Log("setFearOffHighAndRectangle. index: " + foundElementIndex + " for " + element.fileName);
                // A caption the dropdown lacks, such as "Low" in a two-level dropdown, falls back
                // to index 0.
                if (foundElementIndex < 0)
                {
                    foundElementIndex = 0;
                }

                // This assignment raises the dropdown's listener, which writes the level to every
                // selected image. For example, "Medium" at index 1 of the acrophobia dropdown
                // writes medium back.
                phobiaDropdown.value = foundElementIndex;
                phobiaDropdown.RefreshShownValue(); //need to refresh the dropdown since it won't refresh when you are modifying options
            }
            else
            {
                phobiaRectManager.CreatingFinshedRectangle(phobiaType, element.rectDetails.x,
                    element.rectDetails.y, element.rectDetails.width, element.rectDetails.height);
            }
        }
    }

    /// <summary>
    /// Copies the show-GPS toggle into every selected image.
    /// </summary>
    public void ChangeSelectedShowGPSToggle()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.showGPS = showGpsToggleButton.isOn;
        }
    }

    private void OnLatitudeChanged(string arg0) {
        ChangeSelectedGPSLat();
    }

    /// <summary>
    /// Runs every frame after UpdateImageBlueCat. Without active thumbnails, the GPS inputs and
    /// show toggle are disabled, the title is greyed and openInBrowser keeps its last state.
    /// Otherwise coordinates count as missing only when latitude and longitude text are each empty
    /// or exactly "0.000000".
    /// </summary>
    public void HandleGps()
    {
        showGpsToggleButton.interactable = CheckForActiveThumbnails();
        LatitudeInputField.interactable = CheckForActiveThumbnails();
        LongitudeInputField.interactable = CheckForActiveThumbnails();
        altitudeInputField.interactable = CheckForActiveThumbnails();

        if (!CheckForActiveThumbnails())
        {
            showGpsInTheAppTitle.color = Color.gray;
            showGpsToggleButton.interactable = false;
            return;
        }

        // Example: "0.000000" with "" counts as missing, while "0.000000" with "2.000000" does
        // not. A typed "0" is not the F6 form and also counts as present.
        bool noGpsCoordinates = (LatitudeInputField.text == "0.000000" || LatitudeInputField.text == "") &&
                                (LongitudeInputField.text == "0.000000" || LongitudeInputField.text == "");
        showGpsInTheAppTitle.color = noGpsCoordinates ? Color.gray : Color.white;
        showGpsToggleButton.interactable = !noGpsCoordinates;

        if (noGpsCoordinates && CheckForActiveThumbnails())
        {
            openInBrowser.interactable = false;
        }
        else
        {
            openInBrowser.interactable = true;
        }
    }

    /// <summary>
    /// Maps a caption to an ImageEnvironment name, the inverse of
    /// ImageEnvironmentConvertToGameObjectName; for example, "None" gives "Unknown". Unmatched
    /// captions pass through unchanged to SetImageEnvironment.
    /// </summary>
    private string GameObjectNameConvertToImageEnvironment(string gameObjectName)
    {
        if (gameObjectName.Equals("St. Patrick's Day"))
        {
            return ImageEnvironment.StPatricksDay.ToString();
        }
        if (gameObjectName.Equals("Hot Air Balloons"))
        {
            return ImageEnvironment.HotAirBalloons.ToString();
        }
        if (gameObjectName.Equals("Meadow no Butterflies"))
        {
            return ImageEnvironment.MeadowNoButterflies.ToString();
        }
        if (gameObjectName.Equals("None"))
        {
            return ImageEnvironment.Unknown.ToString();
        }
        if (gameObjectName.Equals("Hot Air Balloons & Birds"))
        {
            return ImageEnvironment.HotAirBalloonsBirds.ToString();
        }
        if (gameObjectName.Equals("Hot Air Balloons & Ego"))
        {
            return ImageEnvironment.HotAirBalloonsEgo.ToString();
        }
        if (gameObjectName.Equals("Hot Air Balloons & Birds & Ego"))
        {
            return ImageEnvironment.HotAirBalloonsBirdsEgo.ToString();
        }
        if (gameObjectName.Equals("Underwater no Animals"))
        {
            return ImageEnvironment.UnderwaterNoAnimals.ToString();
        }
        if (gameObjectName.Equals("Hot Air Balloons only Ego"))
        {
            return ImageEnvironment.HotAirBalloonsOnlyEgo.ToString();
        }
        return gameObjectName;
    }

    /// <summary>
    /// Copies the voice-over volume slider into every selected image.
    /// </summary>
    public void ChangeSelectedVoiceOverAudioVolume()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.scaleAudioVoiceOverVolume = voiceoverVolumeSlider.value;
        }
    }

    private void OnMinimumAgeChanged(string arg0) {
        ChangeSelectedMinimumAge();
    }

    private void OnEntomophobiaChanged(int arg0) {
        ChangeFearOffHighSettings("entomophobia", entomophobiaDropdown);
    }

    private void OnHematophobiaChanged(int arg0) {
        ChangeFearOffHighSettings("hematophobia", hematophobiaDropdown);
    }

    private void OnBackgroundLoopChanged(bool arg0) {
        ChangeSelectedBackgroundAudioLoop();
    }

    /// <summary>
    /// Copies the show-time toggle into every selected image.
    /// </summary>
    public void ChangeSelectedShowTimeToggle()
    {
        if (ImageSelector.currentlySelected.Count < 1)
        {
            return;
        }
        foreach (ImageBlueCat imageBlueCat in ImageSelector.currentlySelected)
        {
            imageBlueCat.showTime = showTimeToggle.isOn;
        }
    }
}
