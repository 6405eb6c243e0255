using System;
using System.Linq;
using Brabefen.UI.MenuStripUI;
using Michsky.MUIP;
using UnityEngine;
using Xunit;

// The UI package parts that only the example scene (examples/Widgets.cs) uses, driven there by typed commands.
public class ExampleSceneTests
{
    // A tab opens its window and culls the other; the change event selects the demo element and its title; the other
    // tab plays its hover state.
    [Fact]
    public void TabOpensItsWindowAndTheDemoTitleFollows()
    {
        using var app = new App(Widgets.Load);
        string output = app.Run("mouse down 220 980", "mouse up 220 980", "show WindowManager.currentWindowIndex", "show DemoElementSwayParent.elementTitle",
            "show DemoElementSwayParent.elementTitleHelper", "mouse move 100 980", "show WindowManagerButton.buttonAnimator");
        WindowManager manager = app.Find<WindowManager>();

        Assert.Contains("WindowManager.currentWindowIndex: 1\nDemoElementSwayParent.elementTitle: Advanced\nDemoElementSwayParent.elementTitleHelper: General\n"
            + "WindowManagerButton.buttonAnimator: General Tab: Normal to Hover", output);
        Assert.Equal((false, true), (manager.windows[0].windowObject.activeSelf, manager.windows[1].windowObject.activeSelf));
        Assert.True(manager.windows[1].buttonObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Hover to Pressed"));
        Assert.Equal(new[] { false, true }, UnityEngine.Object.FindObjectsOfType<DemoElementSway>().OrderBy(e => e.transform.GetSiblingIndex()).Select(e => e.wmSelected));
    }

    // Hovering the hint shows the tooltip with its description, leaving hides it; the icon plays In and Out likewise.
    [Fact]
    public void HoverShowsTheTooltipAndAnimatesTheIcon()
    {
        using var app = new App(Widgets.Load);
        string output = app.Run("mouse move 100 800", "show TooltipContent.descriptionText", "show TooltipContent.tooltipAnimator",
            "mouse move 220 800", "show TooltipContent.tooltipAnimator", "show AnimatedIconHandler.iconAnimator",
            "mouse move 300 700", "show AnimatedIconHandler.iconAnimator");

        Assert.Contains("TooltipContent.descriptionText: Opens the gallery\nTooltipContent.tooltipAnimator: Tooltip: In\nTooltipContent.tooltipAnimator: Tooltip: Out\n"
            + "AnimatedIconHandler.iconAnimator: Icon: In\nAnimatedIconHandler.iconAnimator: Icon: Out", output);
    }

    // The dragged window follows the drag and stops at the screen's edge; the floating window follows the mouse
    // while its title bar is held.
    [Fact]
    public void WindowsFollowTheMouse()
    {
        using var app = new App(Widgets.Load);
        string output = app.Run("mouse down 400 300", "mouse drag 410 300", "mouse drag 600 400", "mouse up 600 400", "show WindowDragger.dragObject",
            "mouse down 590 400", "mouse drag 600 400", "mouse drag 3000 400", "mouse up 3000 400", "show WindowDragger.dragObject",
            "mouse down 700 300", "mouse drag 800 350", "mouse up 800 350", "mouse move 900 900", "show FloatingWindow.target");

        Assert.Contains("WindowDragger.dragObject: at (590.00, 400.00, 0.00)\nWindowDragger.dragObject: at (1870.00, 400.00, 0.00)\n"
            + "FloatingWindow.target: at (800.00, 350.00, 0.00)", output);
    }

    // Notify opens the first waiting notification; the next opens only after the first is gone.
    [Fact]
    public void NotificationsOpenOneAfterAnother()
    {
        using var app = new App(Widgets.Load);
        string output = app.Run("mouse down 100 620", "mouse up 100 620", "show NotificationManager.notificationAnimator", "frames 250",
            "show NotificationManager.notificationAnimator");

        Assert.Contains("notificationAnimator: Notification 1: In\nNotificationManager.notificationAnimator: Notification 2: In", output);
        Assert.True(app.Find<NotificationStacking>().notifications[0] == null);
    }

    // The input field shows the slider's value; a typed value moves the slider.
    [Fact]
    public void SliderAndItsInputFieldAgree()
    {
        using var app = new App(Widgets.Load);
        string output = app.Run("slide SliderManager.mainSlider 3", "show CustomInputField.inputText", "type CustomInputField.inputText 7.5",
            "show SliderManager.mainSlider");

        Assert.Contains("CustomInputField.inputText: 3.0\nSliderManager.mainSlider: 7.5", output);
    }

    // The selector's image takes the theme's selector colour, the context menu its background colour.
    [Fact]
    public void SelectorAndContextMenuTakeTheTheme()
    {
        using var app = new App(Widgets.Load);
        string output = app.Run("show UIManagerHSelector.images", "show UIManagerContextMenu.backgroundImage");

        Assert.Contains("UIManagerHSelector.images: color RGBA(1.000, 0.500, 0.000, 1.000)\nUIManagerContextMenu.backgroundImage: color RGBA(0.120, 0.120, 0.120, 1.000)", output);
    }

    // The context menu opens at the mouse with its item; clicking the item runs it and closes the menu.
    [Fact]
    public void ContextMenuItemRunsAndClosesTheMenu()
    {
        using var app = new App(Widgets.Load);
        string output = app.Run("mouse move 1500 800", "click ContextMenuContent.ProcessContent", "show ContextMenuManager.isOn",
            "mouse down 1500 800", "mouse up 1500 800", "show ContextMenuManager.isOn");

        Assert.Contains("ContextMenuManager.isOn: True\nContext menu: Copy\nContextMenuManager.isOn: False", output);
    }

    // A right-click opens the pop-up menu at the mouse; its clicked item's name shows in GetMenuInfo and the menu closes.
    [Fact]
    public void RightClickOpensPopUpMenuWhoseItemShowsInMenuInfo()
    {
        using var app = new App(Widgets.Load);
        app.Run("mouse down 1500 500 right", "mouse up 1500 500 right");
        MenuStripItemUI paste = UnityEngine.Object.FindObjectsOfType<MenuStripItemUI>().First(i => i.itemData.name == "Paste");
        Vector3 at = paste.menuStripUI.transform.position;
        string output = app.Run("menu Paste", "show GetMenuInfo.outputText");

        Assert.Equal(new Vector3(1500, 500, 0), at);
        Assert.Contains("GetMenuInfo.outputText: Paste", output);
        Assert.False(paste.gameObject.activeInHierarchy);
    }

    // The list item shows its two rows' values in the first two cells and hides the third.
    [Fact]
    public void ListItemShowsItsRowValues()
    {
        using var app = new App(Widgets.Load);
        string output = app.Run("click ListViewItem.PassReferences", "show ListViewRow.textObject");
        ListViewItem item = app.Find<ListViewItem>();

        Assert.Contains("ListViewRow.textObject: photo.jpg", output);
        Assert.Equal(("2.4 MB", 200f, -1f), (item.SecondRow.textObject.text, item.FirstRow.layoutElement.preferredWidth, item.SecondRow.layoutElement.preferredWidth));
        Assert.Equal((true, true, false, false), (item.FirstRow.gameObject.activeSelf, item.SecondRow.gameObject.activeSelf, item.ThirdRow.gameObject.activeSelf,
            item.FirstRow.iconImage.gameObject.activeSelf));
    }

    // The calendar example logs the calendar's new date and sets it to 2 May 2020.
    [Fact]
    public void CalendarExampleLogsTheNewDateAndSetsTheSecondOfMay2020()
    {
        using var app = new App(Widgets.Load);
        string output = app.Run("type Calendar.m_DateTimeInput 2024-05-17 09:30", "show Calendar.m_DateTimeInput");

        Assert.Contains(new DateTime(2024, 5, 17, 9, 30, 0) + "\n", output);
        Assert.Contains("Calendar.m_DateTimeInput: 2020-05-02 00:00:00", output);
    }
}
