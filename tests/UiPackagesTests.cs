using System;
using System.Diagnostics;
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

// Issue 8: the UI packages (menu strip, colour picker, calendar, Modern UI Pack) and the window and input helpers.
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
            "mouse down 890 390", "mouse up 890 390", "mouse down 1070 390", "mouse up 1070 390", "click ColorPicker.Confirm",
            "show GrayOutButtons.environmentEffectColor");

        Assert.Contains("environmentEffectColor: color RGBA(1.000, 1.000, 1.000, 1.000)\n", output);
        Assert.Contains("environmentEffectColor: color RGBA(0.200, 0.400, 1.000, 1.000)", output);
        Assert.Equal(new Color(0.2f, 0.4f, 1f), ImageSelector.currentlySelected.Single().imageEnvironmentEffectColor);
        Assert.Empty(app.Find<ColorSwatch>().colors);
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
        Screen.SetResolution(1000, 600, false);
        app.Run("frames 1");

        Assert.Contains("WindowsManager.debugTextMesh: Display 1 1920 1080", output);
        Assert.Contains("WindowsManager.WasFullScreen: True\nWindowsManager.WasFullScreen: False", output.Replace("\r", ""));
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
    }

    // Job 5: IdleDetection holds frames back only after ten seconds without input; a key press ends it.
    [Fact]
    public void IdleDetectionSlowsFramesOnlyWhenIdle()
    {
        using var app = new App();
        new GameObject("Idle").AddComponent<IdleDetection>();
        Player.Frames(601);
        var clock = Stopwatch.StartNew();
        Player.Frames(4);
        long idle = clock.ElapsedMilliseconds;
        Input.SetKey(KeyCode.Space, true);
        Player.Frames(1);
        Input.SetKey(KeyCode.Space, false);
        clock.Restart();
        Player.Frames(4);

        Assert.True(idle >= 125 * 4, "idle frames took " + idle + " ms");
        Assert.True(clock.ElapsedMilliseconds < 125 * 4, "frames after a key took " + clock.ElapsedMilliseconds + " ms");
    }

    // Job 5: the input helpers: Tab and Shift+Tab through the CSV fields, password show and hide, the file-name
    // validator, and the number corrector.
    [Fact]
    public void InputHelpersNavigateMaskValidateAndCorrect()
    {
        using var app = new App();
        TMP_InputField[] fields = app.Find<InputFieldNavigation>().inputFields;
        app.Run("key Tab", "key Tab");
        GameObject second = EventSystem.current.currentSelectedGameObject;
        app.Run("key Tab shift", "key Tab shift");
        GameObject last = EventSystem.current.currentSelectedGameObject;
        var form = new GameObject("Form", typeof(RectTransform));
        form.SetActive(false);
        var password = Make("Password", form.transform, typeof(TMP_InputField), typeof(PasswordToggle)).GetComponent<PasswordToggle>();
        (password.inputField, password.showButton, password.hideButton) = (password.GetComponent<TMP_InputField>(), Make("Show", form.transform), Make("Hide", form.transform));
        password.inputField.textComponent = Make("Text", password.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        var fileName = Make("FileName", form.transform, typeof(TMP_InputField), typeof(SetupInputFieldValidator)).GetComponent<SetupInputFieldValidator>();
        fileName.inputField = fileName.GetComponent<TMP_InputField>();
        var degrees = Make("Degrees", form.transform, typeof(TMP_InputField), typeof(InputFieldCorrector)).GetComponent<InputFieldCorrector>();
        degrees.GetComponent<TMP_InputField>().onEndEdit.AddListener(_ => degrees.CorrectField());
        form.SetActive(true);
        app.Run("frames 1");

        password.inputField.TypeText("secret");
        password.HidePassword();
        string hidden = password.inputField.textComponent.text;
        password.ShowPassword();
        fileName.inputField.TypeText("my:gallery?*/1");
        degrees.GetComponent<TMP_InputField>().TypeText("250");

        Assert.Equal(fields.Where(f => f.interactable).ElementAt(1).gameObject, second);
        Assert.Equal(fields[^1].gameObject, last);
        Assert.Equal(("******", "secret", true, false), (hidden, password.inputField.textComponent.text, password.showButton.activeSelf, password.hideButton.activeSelf));
        Assert.Equal("mygallery1", fileName.inputField.text);
        Assert.Equal("180", degrees.GetComponent<TMP_InputField>().text);
    }

    // Job 5: the timeline scroll helpers and the slider helpers.
    [Fact]
    public void ScrollAndSliderHelpersMoveTheirBars()
    {
        using var app = new App();
        var root = new GameObject("Timeline", typeof(RectTransform));
        root.SetActive(false);
        var scroll = Make("Scroll View", root.transform, typeof(ScrollRect), typeof(AutoScroll), typeof(ScrollRectToggler), typeof(ScrollbarController)).GetComponent<ScrollRect>();
        scroll.content = Make("Content", scroll.transform).GetComponent<RectTransform>();
        scroll.content.sizeDelta = new Vector2(1000f, 100f);
        scroll.horizontalScrollbar = Make("Scrollbar", root.transform, typeof(Scrollbar)).GetComponent<Scrollbar>();
        var auto = scroll.GetComponent<AutoScroll>();
        (auto.autoScrollSpeed, auto.origTimeToAutoScroll, auto.origTimeToReturnToStart) = (1f, 0.5f, 0.5f);
        scroll.GetComponent<ScrollbarController>().timelineContent = scroll.content;
        var trigger = Make("Thumb", scroll.content, typeof(EventTrigger)).GetComponent<EventTrigger>();
        var arrows = Make("Arrows", root.transform, typeof(SliderArrowButton), typeof(ScrollableListController));
        var arrow = arrows.GetComponent<SliderArrowButton>();
        var list = arrows.GetComponent<ScrollableListController>();
        (arrow.slider, arrow.incrementValue, list.slider, list.scrollrect, list.incrementValue) = (Make("Bar", root.transform, typeof(Scrollbar)).GetComponent<Scrollbar>(), 0.3f, arrow.slider, scroll, 600f);
        list.slider = arrow.slider;
        var volume = Make("Volume", root.transform, typeof(Slider)).GetComponent<Slider>();
        var label = Make("Value", root.transform, typeof(TextMeshProUGUI), typeof(ShowSliderValue)).GetComponent<ShowSliderValue>();
        label.slider = volume;
        root.SetActive(true);

        Player.Frames(20);
        float waiting = scroll.horizontalScrollbar.value;
        for (int i = 0; i < 200 && scroll.horizontalScrollbar.value > 0f; i++) Player.Frames(1);
        Player.Frames(25);
        float atStart = scroll.horizontalScrollbar.value;
        Player.Frames(10);
        float back = scroll.horizontalScrollbar.value;
        Input.mouseScrollDelta = new Vector2(0f, 1f);
        Player.Frames(1);
        bool triggerWhileWheel = trigger.enabled;
        Input.mouseScrollDelta = Vector2.zero;
        Player.Frames(1);
        scroll.GetComponent<ScrollRectToggler>().BeginDragging();
        scroll.GetComponent<ScrollRectToggler>().TurnOnScrollRect();
        scroll.GetComponent<ScrollRectToggler>().TurnOffScrollRect();
        scroll.GetComponent<ScrollRectToggler>().TurnOnScrollRect();
        bool onWhileDragging = scroll.enabled;
        scroll.GetComponent<ScrollRectToggler>().EndDragging();
        scroll.GetComponent<ScrollRectToggler>().TurnOnScrollRect();
        arrow.IncrementSlider();
        arrow.IncrementSlider();
        arrow.DecrementSlider();
        float stepped = arrow.slider.value;
        ImageSelector.draggingThumbnails = true;
        list.MoveRight();
        Player.Frames(60);
        list.StopMoving();
        ImageSelector.draggingThumbnails = false;
        volume.value = 0.25f;

        Assert.Equal((0.5f, 0f), (waiting, atStart));
        Assert.InRange(back, 0.8f, 0.99f);
        Assert.False(triggerWhileWheel);
        Assert.True(trigger.enabled);
        Assert.False(onWhileDragging);
        Assert.True(scroll.enabled);
        Assert.Equal(0.3f, stepped, 3);
        Assert.Equal(0.9f, arrow.slider.value, 2);
        Assert.Equal("0.3", label.GetComponent<TextMeshProUGUI>().text);
    }

    // Job 5: DebugLogToScreen shows the latest log lines on its text; ExpandableMenu opens its panel and a click
    // outside closes it.
    [Fact]
    public void DebugLogShowsLogAndExpandableMenuClosesOnOutsideClick()
    {
        using var app = new App();
        var log = new GameObject("Log", typeof(RectTransform), typeof(TextMeshProUGUI), typeof(DebugLogToScreen));
        var menu = new GameObject("FileButton", typeof(RectTransform), typeof(Image), typeof(Button), typeof(ExpandableMenu)).GetComponent<ExpandableMenu>();
        menu.fileMenuPanel = Make("FilePanel", menu.transform);
        menu.fileMenuPanel.SetActive(false);
        app.Run("frames 1");

        UnityEngine.Debug.Log("hello screen");
        app.Run("frames 2");
        string shown = log.GetComponent<TextMeshProUGUI>().text;
        menu.ToggleFileMenu();
        app.Run("mouse down 10 10", "mouse up 10 10");
        bool openAfterInsideClick = menu.fileMenuPanel.activeSelf;
        app.Run("mouse down 400 300", "mouse up 400 300");

        Assert.EndsWith("[Log] : hello screen", shown);
        Assert.True(openAfterInsideClick);
        Assert.False(menu.fileMenuPanel.activeSelf);
        Assert.False(menu.isFileMenuOpen);
    }
}
