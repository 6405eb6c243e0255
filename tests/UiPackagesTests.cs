using System;
using System.Linq;
using Brabefen.UI.MenuStripUI;
using ColorPickerUtil;
using Paroxe.SuperCalendar;
using Paroxe.SuperCalendar.Internal;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The UI packages (menu strip, colour picker, calendar, Modern UI Pack) and the window and input helpers.
// Widgets that no scene object holds are built here with their real components, as a scene would hold them.
public class UiPackagesTests
{
    static string Png(App app) => app.File("a.png", App.Picture(64, 32, png: true));

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    static void Pointer<T>(Component target, ExecuteEvents.EventFunction<T> handler, Vector2 position = default) where T : IEventSystemHandler =>
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current) { position = position, pressPosition = position }, handler);

    static void Near(Color expected, Color actual) =>
        Assert.True(Mathf.Abs(expected.r - actual.r) < 0.02f && Mathf.Abs(expected.g - actual.g) < 0.02f && Mathf.Abs(expected.b - actual.b) < 0.02f,
            "expected " + expected + ", got " + actual);

    // Job 1: "Close project" and "Export..." follow the timeline; a greyed item ignores its click.
    [Fact]
    public void MenuGreysCloseProjectAndExportWithTheTimeline()
    {
        using var app = new App();
        string empty = app.Run("menu Export...", "menu Close project");
        string withImage = app.Run("drop " + Png(app), "wait", "menu Close project", "menu Export...", "show MenuHandler.exportScreen");

        Assert.DoesNotContain("GetMenuClickInfoFile: Export...", empty);
        Assert.Contains("GetMenuClickInfoFile: Close project", empty);
        Assert.Contains("GetMenuClickInfoFile: Export...", withImage);
        Assert.Contains("MenuHandler.exportScreen: shown", withImage);
        Assert.DoesNotContain("GetMenuClickInfoFile: Close project", withImage);
        MenuStripItemUI close = app.Find<MenuStripEventSystem>().menuUIs.SelectMany(m => m.GetComponentsInChildren<MenuStripItemUI>(true))
            .First(i => i.itemData.name == "Close project");
        Assert.Equal(close.menuStripUI.theme.itemTheme.disableTextColor, close.text.color);
    }

    // Job 2: the picker opened from the effect colour, a hex colour kept with the swatch row's add button, cancel, then
    // the swatch picked, removed with the remove button and confirmed reaches the selected image.
    [Fact]
    public void ColourPickerSetsTheEffectColourOfTheSelectedImage()
    {
        using var app = new App();
        string output = app.Run("drop " + Png(app), "wait", "select 0", "pick GrayOutButtons.sfxDropdown Hot Air Balloons",
            "click GrayOutButtons.colorPicker", "type ColorPicker.hexInput 3366ff", "mouse down 850 390", "mouse up 850 390", "click ColorPicker.Cancel",
            "show GrayOutButtons.environmentEffectColor", "click GrayOutButtons.colorPicker", "type ColorPicker.hexInput 00ff00",
            "mouse down 850 390", "mouse up 850 390", "type ColorPicker.hexInput 123456", "mouse down 850 390", "mouse up 850 390",
            "type ColorPicker.hexInput ffffff", "mouse down 930 390", "mouse up 930 390", "show ColorPicker.hexInput",
            "mouse down 890 390", "mouse up 890 390", "mouse down 1070 390", "mouse up 1070 390", "click ColorPicker.Confirm",
            "show GrayOutButtons.environmentEffectColor");

        Assert.Contains("environmentEffectColor: color RGBA(1.000, 1.000, 1.000, 1.000)\n", output);
        Assert.Contains("ColorPicker.hexInput: 123456", output);
        Assert.Contains("environmentEffectColor: color RGBA(0.200, 0.400, 1.000, 1.000)", output);
        Assert.Equal(new Color(0.2f, 0.4f, 1f), ImageSelector.currentlySelected.Single().imageEnvironmentEffectColor);
        Assert.Equal(new[] { Color.green, new Color(0x12 / 255f, 0x34 / 255f, 0x56 / 255f) }, app.Find<ColorSwatch>().colors);
        Assert.False(app.Find<ColorPicker>().gameObject.activeSelf);
    }

    // Job 2: a press in the pick area sets the two channels the mode sweeps: HSV (saturation, value), RGB (blue, green),
    // Lab (a, b around the bar's lightness).
    [Fact]
    public void PickAreaPicksInHsvRgbAndLab()
    {
        using var app = new App();
        ColorPicker picker = app.Find<ColorPicker>();
        picker.gameObject.SetActive(true);
        Vector2 centre = picker.pickArea.transform.position;
        Color Pick(ColorPicker.PickerMode mode, Color seed, Vector2 at)
        {
            (picker.mode, picker.BKNCLINHAPB) = (mode, seed);
            Vector2 p = centre + (at - new Vector2(0.5f, 0.5f)) * 200f;
            app.Run(FormattableString.Invariant($"mouse down {p.x} {p.y}"), FormattableString.Invariant($"mouse up {p.x} {p.y}"));
            return picker.newColorImage.color;
        }

        Near(new Color(0.75f, 0.1875f, 0.1875f), Pick(ColorPicker.PickerMode.HSV_H, Color.red, new Vector2(0.75f, 0.75f)));
        Near(new Color(1f, 0.75f, 0.25f), Pick(ColorPicker.PickerMode.RGB_R, Color.red, new Vector2(0.25f, 0.75f)));
        Near(new Color(0.5f, 0.5f, 0.5f), Pick(ColorPicker.PickerMode.Lab_L, new Color(0.5f, 0.5f, 0.5f), new Vector2(128f / 255f, 128f / 255f)));
    }

    // Job 5: WindowsManager lists the displays, keeps the minimum window size and toggles full screen both ways.
    [Fact]
    public void WindowsManagerListsDisplaysKeepsMinimumSizeAndTogglesMode()
    {
        using var app = new App();
        string output = app.Run("show WindowsManager.debugTextMesh", "click WindowsManager.ToggleWindowMode", "show WindowsManager.WasFullScreen",
            "click WindowsManager.ToggleWindowMode", "show WindowsManager.WasFullScreen");
        // A window smaller than the screen gets its size back on leaving full screen.
        Screen.SetResolution(1400, 900, false);
        app.Run("frames 1", "click WindowsManager.ToggleWindowMode", "click WindowsManager.ToggleWindowMode");
        Assert.Equal((1400, 900, false), (Screen.width, Screen.height, Screen.fullScreen));
        Screen.SetResolution(1000, 600, false);
        app.Run("frames 1");

        Assert.Contains("WindowsManager.debugTextMesh: Display 1 1920 1080", output);
        Assert.Contains("WindowsManager.WasFullScreen: True\nWindowsManager.WasFullScreen: False", output.Replace("\r", ""));
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
    }

    // Job 5: IdleDetection on the scene's root slows the frames once there was no input for ten seconds; each typed
    // command is input. The slowdown itself shows only on the wall clock, so this reads the idle time it goes by.
    [Fact]
    public void IdleDetectionCountsEachTypedCommandAsInput()
    {
        using var app = new App();
        var lastInput = typeof(IdleDetection).GetField("lastActivityTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        float Idle() => Time.time - (float)lastInput.GetValue(app.Find<IdleDetection>());
        app.Run("frames 300", "frames 300");
        float afterCommands = Idle();
        Player.Frames(300);
        float afterTenSeconds = Idle();
        Player.Execute("mouse move 5 5");
        Player.Frames(1);

        Assert.InRange(afterCommands, 5f, 5.2f);
        Assert.True(afterTenSeconds > 10f);
        Assert.InRange(Idle(), 0f, 0.1f);
    }

    // Job 5: the scene's input helpers: Tab and Shift+Tab through the fields, the CSV password in stars until its
    // button shows it, the image name kept to file-name characters, the panorama degrees corrected into range, and
    // the cinema wall slider's label.
    [Fact]
    public void InputHelpersNavigateMaskValidateCorrectAndLabel()
    {
        using var app = new App();
        app.Run("key Tab");
        GameObject first = EventSystem.current.currentSelectedGameObject;
        app.Run("key Tab", "key Tab shift");
        GameObject back = EventSystem.current.currentSelectedGameObject;
        string output = app.Run("drop " + Png(app), "wait", "select 0", "type CsvManager.passwordInputField secret",
            "show CsvManager.passwordInputField", "click PasswordToggle.hideButton", "show CsvManager.passwordInputField",
            "click PasswordToggle.showButton", "show CsvManager.passwordInputField", "type GrayOutButtons.nameInputField my:gallery?*/1",
            "pick GrayOutButtons.imageFormatDropdown Cylindrical 2D Panorama", "type GrayOutButtons.panoramaHorizontalDegreesInputField 500",
            "slide GrayOutButtons.cinemaWallSlider 2.5", "show GrayOutButtons.nameInputField",
            "show GrayOutButtons.panoramaHorizontalDegreesInputField", "show GrayOutButtons.sliderValue");

        Assert.Contains(first, app.Find<InputFieldNavigation>().inputFields.Select(f => f.gameObject));
        Assert.Equal(first, back);
        Assert.Contains("passwordInputField: ******\nCsvManager.passwordInputField: secret\nCsvManager.passwordInputField: ******\n", output);
        Assert.Contains("nameInputField: mygallery1\nGrayOutButtons.panoramaHorizontalDegreesInputField: 360\nGrayOutButtons.sliderValue: 2.5\n", output);
        Assert.Equal(360f, LocalGallery.currentImageBlueCat.cylinderPanoramaHorizontalDegrees);
    }

    // Job 5: the timeline's scroll view: dragging it scrolls and holds the auto-scroll, the arrows step the bar, a
    // thumbnail dragged onto an arrow scrolls on and draws on top meanwhile, the wheel holds the thumbnails'
    // triggers, and left alone the timeline runs back to its start and over again from its end.
    [Fact]
    public void TimelineScrollsByDragArrowsWheelAndByItself()
    {
        using var app = new App();
        const string bar = "show ScrollableListController.slider";
        string pictures = string.Join(" ", Enumerable.Range(0, 14).Select(i => app.File(i + ".png", App.Picture(32, 16, true))));
        app.Run("drop " + pictures, "wait");
        string dragged = app.Run("mouse down 1700 27", "mouse drag 210 27", bar, "mouse drag 510 27", "frames 300", bar, "mouse up 510 27",
            "mouse down 1720 70", "mouse up 1720 70", bar, "mouse down 200 70", "mouse up 200 70", "mouse down 200 70", "mouse up 200 70", bar);
        GameObject thumb = Player.Timeline.GetChild(6).gameObject;
        app.Run("mouse down " + (int)thumb.transform.position.x + " 80", "mouse drag 1720 80", "frames 60");
        (bool maskable, bool scrollRect) = (thumb.GetComponentInChildren<RawImage>().maskable, thumb.GetComponent<ScrollRect>().enabled);
        string moved = app.Run(bar, "mouse up 1720 80", "mouse move 900 500");
        Player.Execute("mouse scroll 900 80 1");
        bool triggerDuringWheel = Player.Timeline.GetChild(0).GetComponent<EventTrigger>().enabled;
        string[] byItself = Values(app.Run(Enumerable.Repeat(new[] { "frames 17", bar }, 24).SelectMany(command => command).ToArray()));

        Assert.Equal(new[] { "1", "0.595", "0.695", "0.495" }, Values(dragged));
        Assert.True(float.Parse(Values(moved)[0]) > 0.6f);
        Assert.Equal((false, false), (maskable, scrollRect));
        Assert.Equal((true, true), (thumb.GetComponentInChildren<RawImage>().maskable, thumb.GetComponent<ScrollRect>().enabled));
        Assert.False(triggerDuringWheel);
        Assert.True(Player.Timeline.GetChild(0).GetComponent<EventTrigger>().enabled);
        Assert.Contains(byItself.SkipWhile(value => value != "0"), value => float.Parse(value) > 0.5f);
    }

    static string[] Values(string output) =>
        output.Split('\n').Where(l => l.StartsWith("ScrollableListController.slider: ")).Select(l => l.Split(": ")[1].Trim()).ToArray();

    // Job 5: the on-screen log shows the latest log lines.
    [Fact]
    public void OnScreenLogShowsTheLatestLogLines()
    {
        using var app = new App();
        string output = app.Run("menu About", "show DebugLogToScreen.m_TextMeshPro");

        Assert.EndsWith("\n [Log] : GetMenuClickInfoFile: About ixvatixGenerator...\n", output.Replace("\r", ""));
    }
}
