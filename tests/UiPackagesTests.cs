using System;
using System.Linq;
using Brabefen.UI.MenuStripUI;
using ColorPickerUtil;
using Michsky.MUIP;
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
    static string Png(App app, Color color)
    {
        var texture = new Texture2D(64, 32);
        texture.SetPixels(Enumerable.Repeat(color, 64 * 32).ToArray());
        return app.File("a.png", texture.EncodeToPNG());
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    static void Pointer<T>(Component target, ExecuteEvents.EventFunction<T> handler, Vector2 position = default) where T : IEventSystemHandler =>
        ExecuteEvents.Execute(target.gameObject, new PointerEventData(EventSystem.current) { position = position, pressPosition = position }, handler);

    static bool Is(Component animated, string state) => animated.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    static void Near(Color expected, Color actual) =>
        Assert.True(Mathf.Abs(expected.r - actual.r) < 0.02f && Mathf.Abs(expected.g - actual.g) < 0.02f && Mathf.Abs(expected.b - actual.b) < 0.02f,
            "expected " + expected + ", got " + actual);

    // Job 1: "Close project" and "Export..." follow the timeline; a greyed item ignores its click.
    [Fact]
    public void MenuGreysCloseProjectAndExportWithTheTimeline()
    {
        using var app = new App();
        string empty = app.Run("menu Export...", "menu Close project");
        string withImage = app.Run("drop " + Png(app, Color.red), "wait", "menu Close project", "menu Export...", "show MenuHandler.exportScreen");

        Assert.DoesNotContain("GetMenuClickInfoFile: Export...", empty);
        Assert.Contains("GetMenuClickInfoFile: Close project", empty);
        Assert.Contains("GetMenuClickInfoFile: Export...", withImage);
        Assert.Contains("MenuHandler.exportScreen: shown", withImage);
        Assert.DoesNotContain("GetMenuClickInfoFile: Close project", withImage);
        MenuStripItemUI close = app.Find<MenuStripEventSystem>().menuUIs.SelectMany(m => m.GetComponentsInChildren<MenuStripItemUI>(true))
            .First(i => i.itemData.name == "Close project");
        Assert.Equal(close.menuStripUI.theme.itemTheme.disableTextColor, close.text.color);
    }

    // Job 1: a right-click opens the pop-up menu built from MenuStripEventSystem.menuData; its item's shortcut clicks it.
    [Fact]
    public void RightClickOpensPopUpMenuWhoseShortcutClicksTheItem()
    {
        using var app = new App();
        app.Find<MenuStripEventSystem>().menuData = new[] { new MenuStripData { key = "image", itemText = "Report a bug...\nAbout ixvatixGenerator...,Ctrl+I" } };
        new GameObject("ImageArea").AddComponent<RightPopMenu>().menuName = "image";
        app.Run("mouse down 400 300 right", "mouse up 400 300 right");
        MenuStripItemUI about = UnityEngine.Object.FindObjectsOfType<MenuStripItemUI>().First(i => i.itemData.name.StartsWith("About"));
        string shortcut = about.textShortcut.text;
        string output = app.Run("key I", "show MenuHandler.aboutScreen", "key I ctrl", "show MenuHandler.aboutScreen");

        Assert.Equal("Ctrl+I", shortcut);
        Assert.Equal(new Vector3(400, 300, 0), about.menuStripUI.transform.position);
        Assert.Contains("MenuHandler.aboutScreen: hidden", output);
        Assert.EndsWith("MenuHandler.aboutScreen: shown", output.Trim());
        Assert.False(about.gameObject.activeInHierarchy);
    }

    // Job 2: the picker opened from the effect colour, a hex colour kept as a swatch, cancel, then a swatch confirmed
    // reaches the selected image.
    [Fact]
    public void ColourPickerSetsTheEffectColourOfTheSelectedImage()
    {
        using var app = new App();
        string output = app.Run("drop " + Png(app, Color.red), "wait", "select 0", "pick GrayOutButtons.sfxDropdown Hot Air Balloons",
            "click GrayOutButtons.colorPicker", "type ColorPicker.hexInput 3366ff", "click ColorSwatch.AddColor", "click ColorPicker.Cancel",
            "show GrayOutButtons.environmentEffectColor",
            "click GrayOutButtons.colorPicker", "type ColorPicker.hexInput 00ff00", "click ColorSwatchButton.OnClick", "click ColorPicker.Confirm",
            "show GrayOutButtons.environmentEffectColor");

        Assert.Contains("environmentEffectColor: color RGBA(1.000, 1.000, 1.000, 1.000)\n", output);
        Assert.Contains("environmentEffectColor: color RGBA(0.200, 0.400, 1.000, 1.000)", output);
        Assert.Equal(new Color(0.2f, 0.4f, 1f), ImageSelector.currentlySelected.Single().imageEnvironmentEffectColor);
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

    // Job 2: the eyedropper samples the image under the mouse on the next click.
    [Fact]
    public void EyedropperSamplesTheImageUnderTheMouse()
    {
        using var app = new App();
        app.Run("drop " + Png(app, new Color(0.2f, 0.6f, 0.4f)), "wait", "select 0", "pick GrayOutButtons.sfxDropdown Hot Air Balloons",
            "click GrayOutButtons.eyeDropper", "mouse drag 300 200", "mouse down 300 200", "mouse up 300 200");

        Near(new Color(0.2f, 0.6f, 0.4f), app.Find<GrayOutButtons>().environmentEffectColor.color);
        Near(new Color(0.2f, 0.6f, 0.4f), ImageSelector.currentlySelected.Single().imageEnvironmentEffectColor);
    }

    // Job 3: dragging the minute needle to three o'clock sets the minutes; the needle turns to the new time; the
    // bottom panels fade and scale in, jump when not animated, and the panel holder takes the day grid's height.
    [Fact]
    public void CalendarNeedleSetsTheTimeAndBottomPanelsShow()
    {
        using var app = new App();
        var root = new GameObject("Calendar", typeof(RectTransform));
        root.SetActive(false);
        Calendar calendar = root.AddComponent<Calendar>();
        CalendarNeedle needle = Make("Minute", root.transform).AddComponent<CalendarNeedle>();
        needle.m_NeedleType = CalendarNeedle.NeedleKind.Minute;
        calendar.m_Panels = new[] { "Days", "Months" }.Select(n => Make(n, root.transform, typeof(CanvasGroup)).AddComponent<CalendarBottomContent>()).ToArray();
        calendar.m_Panels[1].m_CalendarLayoutGroup = Make("Grid", calendar.m_Panels[1].transform).AddComponent<CalendarLayoutGroup>();
        var holder = Make("Bottom", root.transform).AddComponent<CalendarBottomTransform>();
        root.SetActive(true);
        calendar.JPHDLBABMLB = new DateTime(2024, 5, 17, 9, 30, 0);

        Vector2 threeOClock = (Vector2)needle.transform.position + new Vector2(50f, 0f);
        Pointer(needle, ExecuteEvents.beginDragHandler, threeOClock);
        Pointer(needle, ExecuteEvents.dragHandler, threeOClock);
        Pointer(needle, ExecuteEvents.endDragHandler, threeOClock);
        calendar.m_Panels[0].Show(false, 0f);
        app.Run("frames 10");
        float halfway = calendar.m_Panels[0].GetComponent<CanvasGroup>().alpha;
        app.Run("frames 120");
        calendar.JOJJIDAABOC = false;
        calendar.m_Panels[1].Hide(true, 0f);
        app.Run("frames 1");

        Assert.Equal(new DateTime(2024, 5, 17, 9, 15, 0), calendar.JPHDLBABMLB);
        Assert.Equal(270f, needle.transform.localRotation.eulerAngles.z, 0.5f);
        Assert.InRange(halfway, 0.1f, 0.99f);
        Assert.Equal((1f, Vector3.one), (calendar.m_Panels[0].GetComponent<CanvasGroup>().alpha, calendar.m_Panels[0].transform.localScale));
        Assert.Equal((0f, Vector3.one * 0.75f), (calendar.m_Panels[1].GetComponent<CanvasGroup>().alpha, calendar.m_Panels[1].transform.localScale));
        Assert.Equal(180f + 23f - 3f, ((RectTransform)holder.transform).sizeDelta.y);
    }

    // Job 4: a window manager with two windows: its tab buttons open their window, the other is culled; next and
    // previous step through them; a tab button plays its hover state.
    [Fact]
    public void WindowManagerTabsOpenTheirWindow()
    {
        using var app = new App();
        var root = new GameObject("Window Manager", typeof(RectTransform));
        root.SetActive(false);
        var manager = root.AddComponent<WindowManager>();
        foreach (string name in new[] { "General", "Advanced" })
            manager.windows.Add(new WindowManager.WindowItem { windowName = name, windowObject = Make(name, root.transform, typeof(Animator)),
                buttonObject = Make(name + " Button", root.transform, typeof(Animator), typeof(ButtonManager), typeof(WindowManagerButton)) });
        manager.onWindowChange = new WindowManager.WindowChangeEvent();
        root.SetActive(true);
        GameObject general = manager.windows[0].windowObject, advanced = manager.windows[1].windowObject;
        bool culledAtStart = !advanced.activeSelf;

        Pointer(manager.windows[1].buttonObject.transform, ExecuteEvents.pointerClickHandler);
        app.Run("frames 2");
        var afterClick = (manager.currentWindowIndex, general.activeSelf, advanced.activeSelf, Is(advanced.transform, "In"), Is(manager.windows[1].buttonObject.transform, "Hover to Pressed"));
        Pointer(manager.windows[0].buttonObject.transform, ExecuteEvents.pointerEnterHandler);
        bool hover = Is(manager.windows[0].buttonObject.transform, "Normal to Hover");
        manager.PrevWindow();
        app.Run("frames 2");

        Assert.True(culledAtStart);
        Assert.Equal((1, false, true, true, true), afterClick);
        Assert.True(hover);
        Assert.Equal((0, true, false), (manager.currentWindowIndex, general.activeSelf, advanced.activeSelf));
    }

    // Job 4: the other Modern UI Pack widgets with their managers: slider and input in sync, tooltip, context menu,
    // notification stacking, selector theme colours, list rows, animated icon and a dragged window.
    [Fact]
    public void ModernUiWidgetsWorkWithTheirManagers()
    {
        using var app = new App();
        var canvas = new GameObject("Widgets", typeof(RectTransform));
        canvas.SetActive(false);
        Transform c = canvas.transform;
        var slider = Make("Slider", c, typeof(Slider), typeof(SliderManager)).GetComponent<Slider>();
        (slider.maxValue, slider.value) = (10f, 2f);
        var sliderInput = Make("SliderInput", c, typeof(TMP_InputField), typeof(CustomInputField), typeof(SliderInput)).GetComponent<SliderInput>();
        typeof(SliderInput).GetField("sliderManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(sliderInput, slider.GetComponent<SliderManager>());
        sliderInput.GetComponent<CustomInputField>().inputText = sliderInput.GetComponent<TMP_InputField>();
        var tooltipManager = Make("Tooltip", c, typeof(Animator), typeof(TooltipManager)).GetComponent<TooltipManager>();
        var tooltipRect = Make("Tooltip Rect", tooltipManager.transform);
        Make("Description", tooltipRect.transform, typeof(TextMeshProUGUI));
        var tooltip = Make("Hint", c, typeof(TooltipContent)).GetComponent<TooltipContent>();
        tooltip.description = "Opens the file";
        var context = Make("Context Menu", c, typeof(ContextMenuManager)).GetComponent<ContextMenuManager>();
        var itemList = Make("Item List", Make("Content", context.transform).transform).transform;
        var presets = new GameObject("Presets");
        presets.SetActive(false);
        context.contextButton = Make("Button", presets.transform, typeof(Button));
        Make("Text", context.contextButton.transform, typeof(TextMeshProUGUI));
        Make("Icon", context.contextButton.transform, typeof(Image));
        var content = Make("Area", c, typeof(ContextMenuContent)).GetComponent<ContextMenuContent>();
        int clicked = 0;
        var copy = new ContextMenuContent.ContextItem { itemText = "Copy", onClick = new UnityEngine.Events.UnityEvent() };
        copy.onClick.AddListener(() => clicked++);
        content.contexItems.Add(copy);
        var stacking = Make("Stacking", c, typeof(NotificationStacking)).GetComponent<NotificationStacking>();
        for (int i = 0; i < 2; i++)
        {
            var note = Make("Note " + i, stacking.transform, typeof(Animator), typeof(NotificationManager)).GetComponent<NotificationManager>();
            (note.notificationAnimator, note.timer) = (note.GetComponent<Animator>(), 1f);
            note.notificationAnimator.Play("Wait");
            stacking.notifications.Add(note);
        }
        var selector = Make("Selector", c, typeof(UIManagerHSelector)).GetComponent<UIManagerHSelector>();
        var selectorImage = Make("Background", selector.transform, typeof(Image)).GetComponent<Image>();
        var images = typeof(UIManagerHSelector).GetField("images", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        ((System.Collections.Generic.List<GameObject>)images.GetValue(selector)).Add(selectorImage.gameObject);
        var row = Make("Row", c, typeof(ListViewRow)).GetComponent<ListViewRow>();
        (row.iconImage, row.textObject, row.layoutElement) = (Make("Icon", row.transform, typeof(Image)).GetComponent<Image>(),
            Make("Text", row.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>(), row.gameObject.AddComponent<LayoutElement>());
        var item = Make("Item", c, typeof(ListViewItem)).GetComponent<ListViewItem>();
        (item.FirstRow, item.SecondRow, item.ThirdRow, item.rowCount) = (row, row, row, ListView.RowCountMode.One);
        item.row0Ref = new ListView.ListRow { rowType = ListView.RowType.Text, rowText = "Name", usePreferredWidth = true, preferredWidth = 120f };
        var icon = Make("Icon", c, typeof(AnimatedIconHandler)).GetComponent<AnimatedIconHandler>();
        icon.playType = AnimatedIconHandler.PlayTrigger.Hover;
        var window = Make("Window", c, typeof(WindowDragger)).GetComponent<WindowDragger>();
        (window.dragArea, window.dragObject) = ((RectTransform)c, (RectTransform)window.transform);
        ((RectTransform)c).sizeDelta = new Vector2(1000f, 600f);
        canvas.SetActive(true);
        app.Run("frames 1");

        sliderInput.GetComponent<TMP_InputField>().TypeText("7.5");
        float fromInput = slider.value;
        slider.value = 3f;
        Pointer(tooltip, ExecuteEvents.pointerEnterHandler);
        bool tipIn = Is(tooltipManager, "In") && tooltipManager.allowUpdating;
        content.ProcessContent();
        app.Run("frames 1");
        ExecuteEvents.Execute(itemList.GetChild(0).gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        stacking.enableUpdating = true;
        app.Run("frames 1");
        bool firstIn = Is(stacking.notifications[0], "In");
        app.Run("frames 130");
        item.PassReferences();
        Pointer(icon, ExecuteEvents.pointerEnterHandler);
        Pointer(window, ExecuteEvents.beginDragHandler, new Vector2(960f, 540f));
        Pointer(window, ExecuteEvents.dragHandler, new Vector2(2000f, 590f));

        Assert.Equal((7.5f, "3.0"), (fromInput, sliderInput.GetComponent<TMP_InputField>().text));
        Assert.True(tipIn);
        Assert.Equal("Opens the file", tooltipRect.GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal((1, "Copy", false), (clicked, itemList.GetChild(0).GetComponentInChildren<TextMeshProUGUI>(true).text, context.isOn));
        Assert.True(firstIn);
        Assert.True(stacking.notifications[0] == null && Is(stacking.notifications[1], "In"));
        Assert.Equal(Color.white, selectorImage.color);
        Assert.Equal(("Name", 120f, false), (row.textObject.text, row.layoutElement.preferredWidth, row.iconImage.gameObject.activeSelf));
        Assert.True(Is(icon, "In"));
        Assert.Equal(new Vector3(450f, 50f, 0f), window.transform.localPosition);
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
        string output = app.Run("drop " + Png(app, Color.red), "wait", "select 0", "type CsvManager.passwordInputField secret",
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
        Player.Frames(1);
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
