using System;
using System.Diagnostics;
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

    // Job 2: the picker opened from the effect colour, a hex colour kept with the swatch row's add button, cancel, then
    // the swatch picked, removed with the remove button and confirmed reaches the selected image.
    [Fact]
    public void ColourPickerSetsTheEffectColourOfTheSelectedImage()
    {
        using var app = new App();
        string output = app.Run("drop " + Png(app, Color.red), "wait", "select 0", "pick GrayOutButtons.sfxDropdown Hot Air Balloons",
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
