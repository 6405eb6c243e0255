// The example scene (started with `--example`, see README.md): the UI package parts that the main scene (src/Scene.cs)
// does not use, each placed once in the plainest layout its code expects, on the package stand-ins in
// stubs/UIPackages. Everything lies under an inactive "Canvas" root that is activated at the end, so Awake, OnEnable
// and Start run with every field set. The parts the mouse reaches sit at fixed screen points, given as Place(x, y).
using System.Collections.Generic;
using Brabefen.UI.MenuStripUI;
using ColorPickerUtil.Demo;
using Michsky.MUIP;
using Paroxe.SuperCalendar;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Scene;

public static class Widgets
{
    public static void Load()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        var root = new GameObject("Canvas", typeof(RectTransform));
        root.SetActive(false);
        root.AddComponent<Canvas>();
        Transform r = root.transform;

        // Window manager: a tab button opens its window; the change event selects the demo element and its title.
        var demo = Add<DemoElementSwayParent>("Demo Elements", r);
        var title = Make("Title", r, typeof(Animator));
        SetPrivate(demo, "titleAnimator", title.GetComponent<Animator>());
        SetPrivate(demo, "elementTitle", Add<TextMeshProUGUI>("Text", title.transform));
        SetPrivate(demo, "elementTitleHelper", Add<TextMeshProUGUI>("Helper", title.transform));
        var windows = Add<WindowManager>("Window Manager", r);
        windows.onWindowChange = new WindowManager.WindowChangeEvent();
        windows.onWindowChange.AddListener(demo.SetWindowManagerButton);
        foreach (string name in new[] { "General", "Advanced" })
        {
            Add<DemoElementSway>(name, demo.transform);
            var tab = Place(Make(name + " Tab", r, typeof(Image), typeof(Animator), typeof(ButtonManager), typeof(WindowManagerButton)), 100 + 120 * windows.windows.Count, 980);
            windows.windows.Add(new WindowManager.WindowItem { windowName = name, windowObject = Make(name, windows.transform, typeof(Animator)), buttonObject = tab });
        }

        // Tooltip: hovering the hint shows its description in the "Tooltip Rect" that TooltipContent finds by name.
        var tooltip = Make("Tooltip", r, typeof(Animator), typeof(TooltipManager));
        Add<TextMeshProUGUI>("Description", Make("Tooltip Rect", tooltip.transform).transform);
        Place(Make("Hint", r, typeof(Image), typeof(TooltipContent)), 100, 800).GetComponent<TooltipContent>().description = "Opens the gallery";
        Place(Make("Icon", r, typeof(Image), typeof(Animator), typeof(AnimatedIconHandler)), 220, 800).GetComponent<AnimatedIconHandler>().playType = AnimatedIconHandler.PlayTrigger.Hover;

        // Notifications, hidden and waiting; the Notify button starts the stacking, which opens one after another.
        var stacking = Add<NotificationStacking>("Notifications", r);
        foreach (string name in new[] { "Notification 1", "Notification 2" })
        {
            var note = Make(name, stacking.transform, typeof(Animator), typeof(NotificationManager)).GetComponent<NotificationManager>();
            note.notificationAnimator = note.GetComponent<Animator>();
            note.notificationAnimator.Play("Wait");
            note.gameObject.SetActive(false);
            stacking.notifications.Add(note);
        }
        Place(Make("Notify", r, typeof(Image), typeof(Button)), 100, 620).GetComponent<Button>().onClick.AddListener(() => stacking.enableUpdating = true);

        // A slider and the input field that shows and sets its value.
        var slider = Make("Slider", r, typeof(Slider), typeof(SliderManager));
        slider.GetComponent<Slider>().maxValue = 10f;
        SetPrivate(Make("Slider Input", r, typeof(TMP_InputField), typeof(CustomInputField), typeof(SliderInput)).GetComponent<SliderInput>(), "sliderManager", slider.GetComponent<SliderManager>());

        // The theme asset ("MUIP Manager") that the selector and the context menu load; its selector colour.
        Resources.Load<UIManager>("MUIP Manager").selectorColor = new Color(1f, 0.5f, 0f);
        var selector = Add<UIManagerHSelector>("Selector", r);
        SetPrivate(selector, "images", new List<GameObject> { Make("Background", selector.transform, typeof(Image)) });

        // Context menu: the content builds its items from the button preset into "Content/Item List", at the mouse.
        var context = Add<ContextMenuManager>("Context Menu", r);
        var menu = Make("Content", context.transform, typeof(Image), typeof(CanvasGroup));
        Make("Item List", menu.transform);
        (menu.GetComponent<CanvasGroup>().alpha, menu.GetComponent<CanvasGroup>().blocksRaycasts) = (0f, false);
        SetPrivate(context.gameObject.AddComponent<UIManagerContextMenu>(), "backgroundImage", menu.GetComponent<Image>());
        var presets = Make("Presets", r);
        presets.SetActive(false);
        context.contextButton = Make("Button", presets.transform, typeof(Image), typeof(Button));
        Add<TextMeshProUGUI>("Text", context.contextButton.transform);
        Add<Image>("Icon", context.contextButton.transform);
        var copy = new ContextMenuContent.ContextItem { itemText = "Copy", onClick = new UnityEvent() };
        copy.onClick.AddListener(() => Debug.Log("Context menu: Copy"));
        Add<ContextMenuContent>("Context Area", r).contexItems.Add(copy);

        // A list item of three cells; two show its row values.
        var item = Add<ListViewItem>("List Item", r);
        var cells = new List<ListViewRow>();
        foreach (string name in new[] { "Name", "Size", "Date" })
        {
            var cell = Make(name, item.transform, typeof(LayoutElement), typeof(ListViewRow)).GetComponent<ListViewRow>();
            (cell.iconImage, cell.textObject, cell.layoutElement) = (Add<Image>("Icon", cell.transform), Add<TextMeshProUGUI>("Text", cell.transform), cell.GetComponent<LayoutElement>());
            cells.Add(cell);
        }
        (item.FirstRow, item.SecondRow, item.ThirdRow, item.rowCount) = (cells[0], cells[1], cells[2], ListView.RowCountMode.Two);
        item.row0Ref = new ListView.ListRow { rowText = "photo.jpg", usePreferredWidth = true, preferredWidth = 200f };
        item.row1Ref = new ListView.ListRow { rowText = "2.4 MB" };

        // A window dragged within the screen, and the colour picker demo's floating window held by its title bar.
        var window = Place(Make("Window", r, typeof(Image), typeof(WindowDragger)), 400, 300);
        window.GetComponent<WindowDragger>().dragObject = window.GetComponent<RectTransform>();
        var floating = Place(Make("Floating Window", r), 700, 300);
        SetPrivate(Make("Title Bar", floating.transform, typeof(Image), typeof(FloatingWindow)).GetComponent<FloatingWindow>(), "target", floating.transform);

        // Right-click pop-up menu: the menu strip system builds it from menuData; a clicked item's name shows in GetMenuInfo.
        var templates = Make("Templates", r);
        templates.SetActive(false);
        var menuItem = Add<MenuStripItemUI>("MenuItem", templates.transform);
        (menuItem.selector, menuItem.icon, menuItem.text, menuItem.textShortcut) = (Add<Image>("Selector", menuItem.transform), Add<Image>("Icon", menuItem.transform),
            Add<TextMeshProUGUI>("Text", menuItem.transform), Add<TextMeshProUGUI>("Shortcut", menuItem.transform));
        (menuItem.border, menuItem.split1, menuItem.split2) = (Rect("Border", menuItem.transform), Add<Image>("Split1", menuItem.transform).rectTransform, Add<Image>("Split2", menuItem.transform).rectTransform);
        var strip = Make("Menu", templates.transform, typeof(CanvasGroup), typeof(MenuStripUI)).GetComponent<MenuStripUI>();
        (strip.border, strip.content, strip.itemText) = (Rect("Border", strip.transform), Rect("Content", strip.transform), "");
        var menus = Add<MenuStripEventSystem>("MenuStripEventSystem", r);
        (menus.canvasTransform, menus.theme, menus.menuTemplate, menus.menuItemTemplate) = (root.GetComponent<RectTransform>(), ScriptableObject.CreateInstance<MenuStripTheme>(), strip.gameObject, menuItem.gameObject);
        menus.menuData = new[] { new MenuStripData { key = "edit", itemText = "Cut\nCopy\nPaste" } };
        Add<RightPopMenu>("Pop-up Area", r).menuName = "edit";
        var info = Add<GetMenuInfo>("Menu Info", r);
        info.outputText = Add<Text>("Text", info.transform);
        menus.OnMenuClick.AddListener(info.GetMenuClickInfo);

        // Calendar example: each change of the calendar's date is logged and replaced by 2 May 2020.
        var calendar = Add<Calendar>("Calendar", r);
        calendar.m_DateTimeInput = Add<TMP_InputField>("Date", calendar.transform);
        var example = calendar.gameObject.AddComponent<CalendarEventExample>();
        SetPrivate(example, "m_Calendar", calendar);
        calendar.MJCBFCPELMF += _ => example.OnCalendarDateTimeChanged();

        root.SetActive(true);
    }

    static RectTransform Rect(string name, Transform parent) => Make(name, parent).GetComponent<RectTransform>();

    // Anchored at the screen's lower-left corner, so (x, y) is the screen point of its centre.
    static GameObject Place(GameObject go, float x, float y)
    {
        var rect = go.GetComponent<RectTransform>();
        (rect.anchorMin, rect.anchorMax, rect.anchoredPosition) = (Vector2.zero, Vector2.zero, new Vector2(x, y));
        return go;
    }
}
