/*
 * Tests of the per-image settings panel, driven through App's typed commands and judged by the
 * lines that "show" commands print. A test imports two PNGs with Import, sets controls, and writes
 * the project with Save while its first App is still alive. Reopen then starts a fresh App, opens
 * that project, and reads the controls back. All tests share the temporary folder: the project
 * file, the generated pictures and sounds, and the gallery folder beside the project all live
 * there. The first App must be disposed before Reopen creates the next one, which is why the save
 * step sits inside a using block.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The per-image settings panel. Each control edits the selected images, Save project writes it and
// Open project brings it back into the panel.
public class SettingsPanelTests : IDisposable
{
    /// <summary>
    /// Per-test scratch folder; xUnit builds a new instance of the class for each test, so no test
    /// sees another's files.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory("panel").FullName;
    string Project => Path.Combine(folder, "gallery.ixvatixGallery");

    /// <summary>
    /// Recursive delete, so the gallery subfolder written next to the project goes too.
    /// </summary>
    public void Dispose() => Directory.Delete(folder, true);

    // Imports two small generated images (red, green); the first is selected.
    string[] Import(App app)
    {
        // Both pictures are 64 by 32 and the same red (200, 30, 30), which the colour and
        // resolution checks below depend on.
        string[] paths = { Png("a.png"), Png("b.png") };
        // The paths are separated by one space inside a single command line. "wait" lets loading
        // finish before "select 0" picks the first thumbnail.
        app.Run("drop " + paths[0] + " " + paths[1], "wait", "select 0");
        return paths;
    }

    string Png(string name)
    {
        string path = Path.Combine(folder, name);
        File.WriteAllBytes(path, App.Picture(64, 32, png: true));
        return path;
    }

    /// <summary>
    /// The line after the menu command answers the save dialog with the project path; "wait" lets
    /// the write finish before the App is disposed.
    /// </summary>
    string Save(App app) => app.Run("menu Save project", Project, "wait");

    // Opens the saved project in a fresh program, selects the second image and then the first, and runs the lines.
    string Reopen(params string[] lines)
    {
        // A new App resets the engine and the project's statics, so only what the project file
        // holds can reach the panel.
        using var app = new App();
        // The selection ends on image 0 but arrives there by switching from image 1, so the panel
        // is filled by a selection change. The caller's lines run after that.
        return app.Run(new[] { "menu Open project", Project, "wait", "select 1", "select 0" }.Concat(lines).ToArray());
    }

    /// <summary>
    /// Shows("a", "b") gives "show GrayOutButtons.a\nshow GrayOutButtons.b". Callers split it on
    /// '\n' again to pass separate lines to Reopen.
    /// </summary>
    static string Shows(params string[] fields) => string.Join("\n", fields.Select(f => "show GrayOutButtons." + f));

    [Fact]
    public void EveryControlComesBackAfterSaveAndOpen()
    {
        // Changing the format several times sets the options of each format in turn. The later
        // formats leave the earlier controls greyed but keep their values, as the "[disabled]"
        // lines in shown expect.
        string[] set =
        {
            "pick GrayOutButtons.imageFormatDropdown Cylindrical 3D Panorama L/R", "type GrayOutButtons.panoramaHorizontalDegreesInputField 200",
            "toggle GrayOutButtons.swapLRToggle on", "pick GrayOutButtons.imageFormatDropdown Regular 3D L/R", "slide GrayOutButtons.cinemaWallSlider 1.5",
            "pick GrayOutButtons.imageFormatDropdown VR360 mono equirect.", "slide GrayOutButtons.startRotationSlider 90", "show GrayOutButtons.startRotationValue",
            "type GrayOutButtons.nameInputField Alpha", "type GrayOutButtons.descriptionInputField one\\ntwo",
            "type GrayOutButtons.minimumAge 12", "type GrayOutButtons.imageAutoswitchInputField 7.5",
            "toggle GrayOutButtons.ambientBackgroundForLovFovToggle off", "toggle GrayOutButtons.allowMoreAliasingToggle on",
            "toggle GrayOutButtons.showExifInformationToggle off", "toggle GrayOutButtons.showGpsToggleButton off",
            "toggle GrayOutButtons.showDateToggle off", "toggle GrayOutButtons.showTimeToggle off", "toggle GrayOutButtons.showOnlyYearToggle on",
            "toggle GrayOutButtons.lowerMusicDuringVoiceOver on", "toggle GrayOutButtons.DisableSoundForSwitchingImages on",
            "pick GrayOutButtons.acrophobiaDropdown Medium", "pick GrayOutButtons.claustrophobiaDropdown High", "pick GrayOutButtons.sfxDropdown Snow",
            // Copyright goes to both selected images.
            "select 1 ctrl", "type GrayOutButtons.copyrightInputField Jane Doe", "toggle GrayOutButtons.copyrightToggleButton on", "select 0",
        };
        // Each entry is a control name and the value it must print; "[disabled]" marks a control
        // greyed out under the final VR360 format.
        string[] shown =
        {
            "imageFormatDropdown: VR360 mono equirect.", "panoramaHorizontalDegreesInputField: 200 [disabled]", "swapLRToggle: on [disabled]",
            "cinemaWallSlider: 1.5 [disabled]", "startRotationSlider: 90", "nameInputField: Alpha",
            "descriptionInputField: one\ntwo", "minimumAge: 12", "imageAutoswitchInputField: 7.5", "ambientBackgroundForLovFovToggle: off",
            "allowMoreAliasingToggle: on", "showExifInformationToggle: off", "showGpsToggleButton: off [disabled]", "showDateToggle: off", "showTimeToggle: off",
            "showOnlyYearToggle: on", "lowerMusicDuringVoiceOver: on", "DisableSoundForSwitchingImages: on", "acrophobiaDropdown: Medium",
            "claustrophobiaDropdown: High", "sfxDropdown: Snow", "copyrightInputField: Jane Doe", "copyrightToggleButton: on",
        };
        // One joined string, so Contains passes only if the shows print exactly these lines,
        // contiguous and in this order.
        string expected = string.Join("\n", shown.Select(line => "GrayOutButtons." + line));
        // The text before the first colon is the field, e.g. "minimumAge: 12" becomes "show
        // GrayOutButtons.minimumAge". This needs no field name to contain a colon.
        string[] shows = shown.Select(line => "show GrayOutButtons." + line.Split(':')[0]).ToArray();
        using (var app = new App())
        {
            Import(app);
            // The slider's value label is printed with two decimals and a degree sign while the
            // settings are made.
            Assert.Contains("GrayOutButtons.startRotationValue: 90.00°", app.Run(set));
            // The values are checked before saving as well, so a failure after Reopen points at
            // saving or opening rather than at editing.
            Assert.Contains(expected, app.Run(shows));
            Save(app);
        }

        Assert.Contains(expected, Reopen(shows));
        Assert.Contains("GrayOutButtons.copyrightInputField: Jane Doe", Reopen("select 1", "show GrayOutButtons.copyrightInputField"));
    }

    [Fact]
    public void TopBottomFormatIsShownAgainAndGreysTheControls()
    {
        using (var app = new App())
        {
            Import(app);
            app.Run("pick GrayOutButtons.imageFormatDropdown Regular 3D half T/B");
            Save(app);
        }

        // The format controls after a top/bottom format is reopened; the joined Shows string is
        // split back into lines for Reopen.
        string output = Reopen(Shows("imageFormatDropdown", "swapLRToggle", "cinemaWallSlider", "startRotationSlider").Split('\n'));
        Assert.Contains("imageFormatDropdown: Regular 3D half T/B\n", output);
        Assert.Contains("swapLRToggle: off\n", output);
        Assert.Contains("cinemaWallSlider: 0\n", output);
        // Under this format the start-rotation slider is greyed, while the swap toggle and cinema
        // wall slider print their values without "[disabled]".
        Assert.Contains("startRotationSlider: 0 [disabled]", output);
    }

    [Fact]
    public void EffectColourOfEveryBalloonEffectIsKept()
    {
        using (var app = new App())
        {
            Import(app);
            // The colour picker reads disabled under the default effect and enabled once a balloon
            // effect is picked. The hex FF3300 is confirmed for image 0, and image 1's colour
            // comes from the eyedropper instead.
            string output = app.Run("show GrayOutButtons.colorPicker", "pick GrayOutButtons.sfxDropdown Hot Air Balloons & Birds",
                "show GrayOutButtons.colorPicker", "click GrayOutButtons.colorPicker", "type ColorPicker.hexInput FF3300", "click ColorPicker.Confirm",
                // The eyedropper reads the pixel under the mouse: the second image's red, shown in the main view.
                "select 1", "pick GrayOutButtons.sfxDropdown Hot Air Balloons only Ego", "click GrayOutButtons.eyeDropper",
                "mouse down 400 300", "mouse up 400 300");
            Assert.Contains("GrayOutButtons.colorPicker: disabled\n", output);
            Assert.Contains("GrayOutButtons.colorPicker: enabled\n", output);
            Save(app);
        }

        string reopened = Reopen("show GrayOutButtons.sfxDropdown", "show GrayOutButtons.environmentEffectColor",
            "select 1", "show GrayOutButtons.sfxDropdown", "show GrayOutButtons.environmentEffectColor");
        // FF3300 traced: FF is 255/255 = 1.000, 33 is 51/255 = 0.200, 00 is 0.
        Assert.Contains("sfxDropdown: Hot Air Balloons & Birds\nGrayOutButtons.environmentEffectColor: color RGBA(1.000, 0.200, 0.000, 1.000)", reopened);
        // 200/255 = 0.784 and 30/255 = 0.118: the red of App.Picture, read by the eyedropper from
        // the main view.
        Assert.Contains("sfxDropdown: Hot Air Balloons only Ego\nGrayOutButtons.environmentEffectColor: color RGBA(0.784, 0.118, 0.118, 1.000)", reopened);
    }

    [Fact]
    public void GpsWithDecimalsIsCopiedPastedOpenedAndKept()
    {
        // Typed (at the end for both images) on a system whose decimal separator is a comma: the fields hold dot text all the same.
        var culture = CultureInfo.CurrentCulture;
        // Under de-DE a comma is the decimal separator. The finally block restores the culture
        // after the App has been disposed, even when an assertion fails.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using var app = new App();
            Import(app);
            string output = app.Run("type GrayOutButtons.LatitudeInputField 52.5", "type GrayOutButtons.LongitudeInputField -0.125",
                "type GrayOutButtons.altitudeInputField 35.70", "click GrayOutButtons.openInBrowser", "click GPSPasteManager.copyButton",
                "select 1", "click GPSPasteManager.pasteButton", "type GrayOutButtons.altitudeInputField 12.25",
                "select 0", "select 1 ctrl", "type GrayOutButtons.LatitudeInputField 52.5", "type GrayOutButtons.LongitudeInputField -0.125");
            // Latitude 52.5 becomes N52.500000 and longitude -0.125 becomes W0.125000: the sign
            // turns into a hemisphere letter and the number keeps a dot despite the culture.
            Assert.Contains("OpenURL: https://www.google.com/maps?q=N52.500000,W0.125000", output);
            Save(app);
        }
        finally { CultureInfo.CurrentCulture = culture; }

        // Reads the three GPS fields for image 0, then selects image 1 and reads them again.
        string reopened = Reopen(Shows("LatitudeInputField", "LongitudeInputField", "altitudeInputField").Split('\n')
            .Concat(new[] { "select 1" }).Concat(Shows("LatitudeInputField", "LongitudeInputField", "altitudeInputField").Split('\n')).ToArray());
        // Altitude typed as 35.70 comes back as 35.7, while latitude and longitude come back with
        // six decimals.
        Assert.Contains("LatitudeInputField: 52.500000\nGrayOutButtons.LongitudeInputField: -0.125000\nGrayOutButtons.altitudeInputField: 35.7\n", reopened);
        // Image 1 got its position by paste and by retyping with both images selected, but its own
        // altitude, 12.25.
        Assert.Contains("LatitudeInputField: 52.500000\nGrayOutButtons.LongitudeInputField: -0.125000\nGrayOutButtons.altitudeInputField: 12.25\n", reopened);
    }

    [Fact]
    public void AudioClipsPlayWithTheirLengthAndAMissingFileIsFlagged()
    {
        // Three seconds at 8 kHz, 16-bit mono: 8000 × 3 × 2 = 48000 data bytes, which the panel
        // prints as 00:03.
        string wav = Wav("tone.wav", seconds: 3);
        using (var app = new App())
        {
            Import(app);
            string output = app.Run("click GrayOutButtons.backgroundBrowseButton", wav, "wait", "show GrayOutButtons.backgroundTotalLengthText",
                "click GrayOutButtons.backgroundPlayButton", "frames 70", "show AudioPlaybackManager.backgroundElapsedText",
                "click GrayOutButtons.backgroundStopButton", "toggle GrayOutButtons.backgroundLoopButton off", "slide GrayOutButtons.backgroundVolumeSlider 0.5",
                "click GrayOutButtons.voiceoverBrowseButton", wav, "wait", "show GrayOutButtons.voiceoverTotalLengthText",
                "toggle GrayOutButtons.voiceoverLoopButton on", "slide GrayOutButtons.voiceoverVolumeSlider 0.25",
                "select 1", "pick GrayOutButtons.builtInSounds Rain", "wait", "show GrayOutButtons.backgroundAudioPath");
            Assert.Contains("GrayOutButtons.backgroundTotalLengthText: 00:03", output);
            Assert.Contains("AudioPlaybackManager.backgroundElapsedText: 00:01", output);
            Assert.Contains("GrayOutButtons.voiceoverTotalLengthText: 00:03", output);
            // Picking a built-in sound replaces the background path with a resource path.
            Assert.Contains("GrayOutButtons.backgroundAudioPath: Assets/Resources/backgroundAudio/Rain.mp3", output);
            Save(app);
        }
        // The file is gone before the project is reopened, so the saved path now names a missing
        // file.
        File.Delete(wav);

        string reopened = Reopen(Shows("backgroundAudioPath", "backgroundLoopButton", "backgroundVolumeSlider", "backgroundAudioInvalidFile",
            "voiceoverLoopButton", "voiceoverVolumeSlider").Split('\n').Concat(new[] { "select 1", "show GrayOutButtons.builtInSounds" }).ToArray());
        // The deleted file's path is still printed, with image 0's loop setting right after it.
        Assert.Contains($"backgroundAudioPath: {wav}\nGrayOutButtons.backgroundLoopButton: off", reopened);
        Assert.Contains("backgroundVolumeSlider: 0.5", reopened);
        Assert.Contains("voiceoverLoopButton: on", reopened);
        Assert.Contains("voiceoverVolumeSlider: 0.25", reopened);
        Assert.Contains("builtInSounds: Rain", reopened);
    }

    [Fact]
    public void SoundShorterThanOneKilobyteLoads()
    {
        string wav = Path.Combine(folder, "click.wav");
        // App.Wav(0.05f) gives (int)(8000 × 0.05) × 2 = 800 data bytes plus a 44-byte header, 844
        // bytes in all, under one kilobyte.
        File.WriteAllBytes(wav, App.Wav(0.05f));
        using var app = new App();
        Import(app);
        app.Run("click GrayOutButtons.backgroundBrowseButton", wav, "frames 30");
        // Player.Timeline's first child is image 0's thumbnail; a loaded clip there shows the
        // small file was read within the 30 frames.
        Assert.NotNull(Player.Timeline.GetChild(0).GetComponent<ImageBlueCat>().audioBackgroundClip);
    }

    [Fact]
    public void PhobiaRectanglesDrawnWithTheMouseSurviveSwitchingAndReopening()
    {
        var culture = CultureInfo.CurrentCulture;
        // Rectangles are drawn with the mouse under a comma-decimal culture, so saving and reading
        // their sizes must not depend on the separator.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            using var app = new App();
            Import(app);
            app.Run("click PhobiaRect.CreatingDrawableRectangle Arachnophobia", "mouse down 700 400", "mouse drag 800 450", "mouse up 800 450",
                "click PhobiaRect.CreatingDrawableRectangle Cynophobia", "mouse down 600 300", "mouse up 650 350",
                "click PhobiaRect.DeleteRectangle Cynophobia",
                // The other image leaves the arachnophobia dropdown at High; coming back must keep this image's rectangle.
                "select 1", "pick GrayOutButtons.arachnophobiaDropdown High", "select 0");
            Save(app);
        }
        finally { CultureInfo.CurrentCulture = culture; }

        using (var app = new App())
        {
            string output = app.Run("menu Open project", Project, "wait", "select 1", "select 0", "show GrayOutButtons.arachnophobiaDropdown");
            // Image 0's dropdown reads Off after reopening, although image 1 was set to High.
            Assert.Contains("GrayOutButtons.arachnophobiaDropdown: Off", output);
            // Only the arachnophobia rectangle remains, because the cynophobia one was deleted
            // before saving.
            PhobiaElement drawn = Assert.Single(LocalGallery.currentImageBlueCat.phobiaElements);
            Assert.Equal("arachnophobia", drawn.fileName);
            // The drag ran from x 700 to 800: 100 pixels, stored as 100/1500 ≈ 0.067 and compared
            // to three decimals.
            Assert.Equal(100f / 1500f, drawn.rectDetails.width, 3);
            // Exactly one rectangle is shown on screen, and its Image is drawn.
            Assert.True(Assert.Single(PhobiaRect.currentActiveRects).GetComponent<Image>().enabled);
        }
    }

    [Fact]
    public void HoverPanelShowsTheThumbnailsInfoAndSideButtonsWork()
    {
        using var app = new App();
        Import(app);
        string output = app.Run("pick GrayOutButtons.sfxDropdown Rain", "show RightSideHoverButtons.hoverPanel", "click RightSideHoverButtons.OnPointerEnter", "wait",
            "show RightSideHoverButtons.hoverPanel", "show RightSideToggleButtons.content", "click RightSideToggleButtons.ToggleMenu",
            "show RightSideToggleButtons.content", "click InfoHoverButtons.OnPointerEnter", "wait", "show InfoHoverButtons.hoverPanel",
            "click InfoHoverButtons.OnPointerExit", "show InfoHoverButtons.hoverPanel");

        // The hover panel is hidden until the pointer enters; (.*\n)* allows any lines between the
        // two states.
        Assert.Matches("RightSideHoverButtons.hoverPanel: hidden\n(.*\n)*RightSideHoverButtons.hoverPanel: shown", output);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("RightSideToggleButtons.content: hidden\nRightSideToggleButtons.content: shown", output);
        Assert.Contains("InfoHoverButtons.hoverPanel: shown\nInfoHoverButtons.hoverPanel: hidden", output);
        var hover = Player.Timeline.GetChild(0).GetComponent<RightSideHoverButtons>();
        // 64 × 32 comes from Png; the position is the first thumbnail's.
        Assert.Equal("64 × 32px, Pos: 1", hover.hoverPanel.transform.Find("Resolution/Number").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal("Active", hover.hoverPanel.transform.Find("Status/Text").GetComponent<TMPro.TextMeshProUGUI>().text);
        // After Rain is picked the special-effect icon is white; the GPS icon stays gray for a PNG
        // with no position.
        Assert.Equal(Color.white, hover.hoverPanel.transform.Find("Effects/Special effect/Icon").GetComponent<Image>().color);
        Assert.Equal(Color.gray, hover.hoverPanel.transform.Find("Effects/GPS/Icon").GetComponent<Image>().color);
        Assert.True(hover.vr360Format.enabled || hover.automaticFormat.enabled);
    }

    [Fact]
    public void CalendarDateIsAppliedResetToExifClearedAndKept()
    {
        string jpeg = Path.Combine(folder, "a.jpg");
        File.WriteAllBytes(jpeg, App.Picture(64, 32, exif: true));
        using (var app = new App())
        {
            // The day typed into the calendar, then its hour hand dragged from half past nine to half past ten.
            Vector3 clock = app.Find<Paroxe.SuperCalendar.Calendar>().transform.position;
            // FormattableString.Invariant keeps dots in the coordinates whatever the culture. The
            // drag from just above the clock's centre moves the hour hand from 9:30 to 10:30.
            app.Run("drop " + jpeg + " " + Png("b.png"), "wait", "select 0", "type Calendar.m_DateTimeInput 2019-11-12 09:30", "frames 120",
                FormattableString.Invariant($"mouse down {clock.x} {clock.y + 10}"), FormattableString.Invariant($"mouse drag {clock.x - 14} {clock.y + 14}"),
                FormattableString.Invariant($"mouse up {clock.x - 14} {clock.y + 14}"));
            // The calendar's date reaches image 1 only through the apply button; the default
            // button then gives image 0 its EXIF time again.
            string output = app.Run("show GrayOutButtons.showTimeAndDate", "select 1 ctrl", "click GrayOutButtons.calendarApplyButton",
                "show GrayOutButtons.showTimeAndDate", "select 0", "click GrayOutButtons.calendarDefaultTimeAndDateButton", "show GrayOutButtons.showTimeAndDate",
                "select 1", "toggle GrayOutButtons.showTimeToggle off", "toggle GrayOutButtons.showOnlyYearToggle on");
            // 2021-07-14 09:05:33 is the DateTimeOriginal that App.Picture writes with exif. The
            // middle line is the applied 10:30 date.
            Assert.Matches("showTimeAndDate: 2021-07-14 09:05:33\n(.*\n)*GrayOutButtons.showTimeAndDate: 2019-11-12 10:30:00\n(.*\n)*GrayOutButtons.showTimeAndDate: 2021-07-14 09:05:33\n", output);
            Save(app);
            // The calendar's bottom holder is as high as the day grid (six rows of 30) with its panel's padding.
            Assert.Equal(180f + 23f - 3f, ((RectTransform)app.Find<Paroxe.SuperCalendar.Internal.CalendarBottomTransform>().transform).sizeDelta.y);
        }
        // The project writes per-image files into a gallery folder beside it; Single requires
        // exactly one for b.png. "\r" is removed so the check works with either line ending.
        Assert.Contains("captureTimeHour 10\ncaptureTimeDay 12\ncaptureTimeMonth 11\ncaptureTimeYear 2019",
            File.ReadAllText(Directory.GetFiles(Path.Combine(folder, "gallery"), "*b.png.caldeVel").Single()).Replace("\r", ""));

        string reopened = Reopen(Shows("showTimeAndDate", "calendarClearButton").Split('\n').Append("select 1")
            .Concat(Shows("showTimeAndDate", "showTimeToggle", "showOnlyYearToggle").Split('\n'))
            .Concat(new[] { "click GrayOutButtons.calendarClearButton", "frames 1" }).Concat(Shows("showTimeAndDate", "calendarClearButton").Split('\n')).ToArray());
        // Image 0 shows its EXIF date with clearing enabled, and image 1 keeps its applied date
        // and toggles. After one frame, clearing leaves an empty hidden date and greys the clear
        // button.
        Assert.Matches("showTimeAndDate: 2021-07-14 09:05:33\nGrayOutButtons.calendarClearButton: enabled\n(.*\n)*GrayOutButtons.showTimeAndDate: 2019-11-12 10:30:00\n"
            + "GrayOutButtons.showTimeToggle: off\nGrayOutButtons.showOnlyYearToggle: on\n(.*\n)*GrayOutButtons.showTimeAndDate:  \\[hidden]\nGrayOutButtons.calendarClearButton: disabled", reopened);
    }

    /// <summary>
    /// Writes a silent WAV of whole seconds into the test folder and returns its path.
    /// </summary>
    string Wav(string name, int seconds)
    {
        string path = Path.Combine(folder, name);
        File.WriteAllBytes(path, App.Wav(seconds));
        return path;
    }
}
