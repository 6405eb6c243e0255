/*
 * A themed popup menu for Unity UI. It turns a multi-line text into item data through
 * MenuTextParser, creates one item row per entry stacked downward inside content, and colors the
 * background, shadow, icon bar and border from a MenuStripTheme. Each frame it registers itself
 * once with MenuStripEventSystem and greys or restores the "Close project" and "Export..." rows
 * from static flags on ThumbnailButtons and ExportButton. It then advances the open or close
 * animation that ShowMenu and CloseMenu request. Submenus link upward through parentMenuStripUI,
 * which CloseChildMenu follows when closing a whole chain.
 */
namespace Brabefen.UI.MenuStripUI
{
    using Brabefen.Areas.ThumbnailArea;
    using System;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Only RectTransform is required here, but Start, ShowMenu and CloseMenu also fetch a
    /// CanvasGroup from the same object and set its alpha.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class MenuStripUI : MonoBehaviour
    {
        public RectTransform canvasTransform;
        /// <summary>
        /// Supplies widths, heights, colors, animation mode and speed, and is read from Start
        /// onward, so it must be assigned before the menu starts.
        /// </summary>
        public MenuStripTheme theme;
        public GameObject menuTemplate;
        /// <summary>
        /// Instantiated once per item; a row is initialized only if the prefab carries a
        /// MenuStripItemUI.
        /// </summary>
        public GameObject menuItemTemplate;
        public Image imageBackground;
        public Shadow backgroundShadow;
        public RectTransform border;
        public Image imageIconBar;
        public RectTransform content;
        /// <summary>
        /// Parsed by MenuTextParser.ParseLineMenu, and in Start only for a menu without a parent.
        /// </summary>
        [Multiline(20)]
        public string itemText;
        /// <summary>
        /// Not serialized, so for a submenu Start keeps whatever list was assigned to it before
        /// Start runs.
        /// </summary>
        [NonSerialized]
        [HideInInspector]
        public List<MenuStripItemData> items = new List<MenuStripItemData>();
        /// <summary>
        /// Built in step with items, so entry i belongs to items[i]; a row whose prefab lacks
        /// MenuStripItemUI is still added as null.
        /// </summary>
        List<MenuStripItemUI> itemUIs = new List<MenuStripItemUI>();
        RectTransform rectTransform;
        CanvasGroup canvasGroup;
        /// <summary>
        /// True only while an open or close animation is running; CreateAnimations returns at once
        /// when it is false.
        /// </summary>
        bool isShowMenu;
        /// <summary>
        /// Animation progress, kept between 0 and 1; it drives alpha and scale.
        /// </summary>
        float progressValue;
        /// <summary>
        /// Direction of the running animation: true while opening, false while closing.
        /// </summary>
        bool isIn;
        [HideInInspector]
        public MenuStripUI parentMenuStripUI;
        /// <summary>
        /// Registration waits for Update because MenuStripEventSystem.instance may not exist yet
        /// when this menu starts.
        /// </summary>
        bool hasAddedMenu;
        /// <summary>
        /// True while the "Close project" row is shown disabled, so each branch in Update applies
        /// its change once per flag flip instead of every frame.
        /// </summary>
        bool hasSearchedCloseProjectName = false;
        bool hasStarted;
        /// <summary>
        /// Keeps its default value for a root menu; Start switches submenus to LeftToRight.
        /// </summary>
        MenuStripTheme.MenuDirection animateDirection;
        [HideInInspector]
        public bool isClose = true;
        /// <summary>
        /// Same role as hasSearchedCloseProjectName, for the "Export..." row.
        /// </summary>
        bool hasSearchedR360ExportName;

        /// <summary>
        /// items is cleared first, so when parsing yields no entries items ends up null instead of
        /// keeping the previous list.
        /// </summary>
        public void parseItemText()
        {
            items = null;
            var test = MenuTextParser.ParseLineMenu(itemText);
            if (test.Count > 0) items = test;
        }

        public void Start()
        {
            // Start is public, so any second call, whether from Unity or from other code, returns
            // without rebuilding the rows.
            if (hasStarted) return;
            hasStarted = true;
            // Only a root menu parses its own text; an empty result leaves the existing items list
            // untouched.
            if (parentMenuStripUI == null)
            {
                List<MenuStripItemData> testForParsingAfterStart = MenuTextParser.ParseLineMenu(itemText);
                if (testForParsingAfterStart.Count > 0) items = testForParsingAfterStart;
            }

            rectTransform = GetComponent<RectTransform>();
            canvasGroup = GetComponent<CanvasGroup>();
            // Height starts at zero and is set from the item count by AddItemMenus, which reads
            // the width set here.
            rectTransform.sizeDelta = new Vector2(theme.menuWidth, 0);

            SetMenuLeftToRightStyleOne();
            SetItemBorder();
            AddItemMenus();

            // Set after the rows exist, so a submenu's Scroll animation stretches horizontally
            // rather than vertically.
            if (parentMenuStripUI != null) animateDirection = MenuStripTheme.MenuDirection.LeftToRight;
        }

        /// <summary>
        /// Destroy only takes effect at the end of the frame, so childCount stays stable during the
        /// loop; DetachChildren then empties content at once so the new rows are the only children.
        /// </summary>
        void DestoryItemMenus()
        {
            if (content.childCount > 0)
            {
                for (int i = 0; i < content.childCount; i++)
                {
                    Destroy(content.GetChild(i).gameObject);
                }

                content.DetachChildren();
            }

            itemUIs.Clear();
        }

        public void AddItemMenus()
        {
            DestoryItemMenus();

            // Height equals the row count times the item height; for example, 5 items at 24 units
            // each give a height of 120.
            rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, items.Count * theme.itemTheme.itemHeight);

            for (int i = 0; i < items.Count; i++)
            {
                GameObject itemTemp = Instantiate(menuItemTemplate, content);
                RectTransform itemRect = itemTemp.GetComponent<RectTransform>();
                itemRect.anchorMin = new Vector2(0, 1);
                itemRect.anchorMax = new Vector2(0, 1);
                itemRect.pivot = new Vector2(0, 1);
                itemRect.sizeDelta = new Vector2(rectTransform.rect.width, theme.itemTheme.itemHeight);
                // With a top-left pivot, row i sits at x = -width/2 and y = height/2 - i *
                // itemHeight; for width 200 and height 120 with 24-unit rows, rows 0, 1 and 2 land
                // at (-100, 60), (-100, 36) and (-100, 12).
                itemRect.localPosition = new Vector3(rectTransform.rect.width / -2f, rectTransform.rect.height / 2f - 1f * Convert.ToSingle(i) * theme.itemTheme.itemHeight, 0);
                var item = itemTemp.GetComponent<MenuStripItemUI>();
                // The row receives this menu as its owner along with its data; the list entry is
                // added even when the component is missing.
                if (item != null) item.Initialization(this, items[i]);
                itemUIs.Add(item);
            }
        }

        /// <summary>
        /// Runs every Update. Opening adds deltaTime * animationSpeed to the progress each frame,
        /// so a speed of 4 completes in about a quarter second, and Fade, Scroll and FadeAndScroll
        /// each map that progress onto alpha and/or one scale axis.
        /// </summary>
        void CreateAnimations()
        {
            if (!isShowMenu) return;
            if (isIn)
            {
                progressValue += Time.deltaTime * theme.animationSpeed;

                if (progressValue >= 1f)
                {
                    progressValue = 1f;
                    // The frame that reaches 1 still falls through to the switch below, so the
                    // final alpha or scale is applied at exactly 1.
                    isShowMenu = false;
                    isClose = false;
                }

                MenuStripTheme.MenuAnimation menuAnimationTemp = theme.menuAnimation;
                MenuStripTheme.MenuDirection currentAnimateDirection;
                switch (menuAnimationTemp)
                {
                    case MenuStripTheme.MenuAnimation.None:

                        break;

                    case MenuStripTheme.MenuAnimation.Fade:

                        canvasGroup.alpha = progressValue;

                        break;

                    case MenuStripTheme.MenuAnimation.Scroll:

                        canvasGroup.alpha = 1f;
                        currentAnimateDirection = animateDirection;
                        switch (currentAnimateDirection)
                        {
                            case MenuStripTheme.MenuDirection.TopToBottom:

                                rectTransform.localScale = new Vector3(1f, progressValue, 1f);

                                break;

                            case MenuStripTheme.MenuDirection.LeftToRight:

                                rectTransform.localScale = new Vector3(progressValue, 1f, 1f);

                                break;
                        }

                        break;

                    case MenuStripTheme.MenuAnimation.FadeAndScroll:

                        canvasGroup.alpha = progressValue;

                        switch (animateDirection)
                        {
                            case MenuStripTheme.MenuDirection.TopToBottom:

                                rectTransform.localScale = new Vector3(1f, progressValue, 1f);

                                break;

                            case MenuStripTheme.MenuDirection.LeftToRight:

                                rectTransform.localScale = new Vector3(progressValue, 1f, 1f);

                                break;
                        }

                        break;
                }
            }
            else
            {
                // Closing animates only alpha, for every mode other than None; any scale set while
                // opening is left as it is.
                progressValue -= Time.deltaTime * theme.animationSpeed;

                if (progressValue <= 0f)
                {
                    isShowMenu = false;
                    // Once the object is inactive, Update stops running, so the state is settled
                    // here; ShowMenu reactivates it.
                    gameObject.SetActive(false);
                    progressValue = 0f;
                }

                canvasGroup.alpha = progressValue;
            }
        }

        /// <summary>
        /// Each optional reference is skipped when unassigned. With icons turned off, the icon bar
        /// is hidden; otherwise it takes the theme color and width.
        /// </summary>
        void SetMenuLeftToRightStyleOne()
        {
            if (imageBackground != null) imageBackground.color = theme.menuBackground;
            if (backgroundShadow != null)
            {
                backgroundShadow.enabled = theme.isShadow;
                backgroundShadow.effectColor = theme.shadowColor;
            }

            if (imageIconBar != null)
            {
                if (!theme.isShowIcon)
                {
                    imageIconBar.gameObject.SetActive(false);
                }
                else
                {
                    imageIconBar.color = theme.iconBarColor;
                    imageIconBar.GetComponent<RectTransform>().sizeDelta = new Vector2(theme.iconBarWidth, 0);
                }
            }
        }

        /// <summary>
        /// With borders turned off, the whole border object is hidden; otherwise every direct child
        /// that has an Image gets the border color.
        /// </summary>
        void SetItemBorder()
        {
            if (theme.isShowBorder == false)
            {
                border.gameObject.SetActive(false);
                return;
            }

            for (int i = 0; i < border.childCount; i++)
            {
                Image borderImage = border.GetChild(i).GetComponent<Image>();

                if (borderImage != null)
                {
                    borderImage.color = theme.borderColor;
                }
            }
        }

        void Update()
        {
            // MenuStripEventSystem.instance is checked each frame until it exists; after that the
            // menu is added exactly once.
            if (hasAddedMenu == false && MenuStripEventSystem.instance != null)
            {
                MenuStripEventSystem.instance.menuUIs.Add(this);
                hasAddedMenu = true;
            }
            
            if (ThumbnailButtons.closeProjectShouldBeEnabled == false && hasSearchedCloseProjectName == false)
            {
                // Rows are matched by their displayed label, so any change to the "Close project"
                // text stops the match. Disabling greys the label, shortcut, icon and arrow with
                // the theme's disabled color.
                foreach (MenuStripItemUI item in itemUIs)
                {
                    if (item.text.text == "Close project")
                    {
                        item.itemData.isDisable = true;

                        if (item.text != null)
                        {
                            item.text.color = item.menuStripUI.theme.itemTheme.disableTextColor;
                        }

                        if (item.textShortcut != null)
                        {
                            item.textShortcut.color = item.menuStripUI.theme.itemTheme.disableTextColor;
                        }

                        if (item.icon != null)
                        {
                            item.icon.color = item.menuStripUI.theme.itemTheme.disableTextColor;
                        }

                        if (item.arrow != null)
                        {
                            item.arrow.color = item.menuStripUI.theme.itemTheme.disableTextColor;
                        }
                        
                        hasSearchedCloseProjectName = true;
                    }
                }
            }
            else if (ThumbnailButtons.closeProjectShouldBeEnabled == true && hasSearchedCloseProjectName == true)
            {
                // Restores the row once the flag turns true again; the icon goes back to white
                // rather than to a theme color.
                foreach (MenuStripItemUI item in itemUIs)
                {
                    if (item.text.text == "Close project")
                    {
                        item.itemData.isDisable = false;

                        if (item.text != null)
                        {
                            item.text.color = item.menuStripUI.theme.itemTheme.normalTextColor;
                        }

                        if (item.textShortcut != null)
                        {
                            item.textShortcut.color = item.menuStripUI.theme.itemTheme.normalTextColor;
                        }

                        if (item.arrow != null)
                        {
                            item.arrow.color = item.menuStripUI.theme.itemTheme.normalTextColor;
                        }

                        if (item.icon != null)
                        {
                            item.icon.color = Color.white;
                        }

                        hasSearchedCloseProjectName = false;
                    }
                }
            }

            if (ExportButton.shouldExportBeEnabled == false && hasSearchedR360ExportName == false)
            {
                // Same disable step for the row labelled exactly "Export...", driven by
                // ExportButton.shouldExportBeEnabled.
                foreach (MenuStripItemUI item in itemUIs)
                {
                    if (item.text.text == "Export...")
                    {
                        item.itemData.isDisable = true;

                        if (item.text != null)
                        {
                            item.text.color = item.menuStripUI.theme.itemTheme.disableTextColor;
                        }

                        if (item.textShortcut != null)
                        {
                            item.textShortcut.color = item.menuStripUI.theme.itemTheme.disableTextColor;
                        }

                        if (item.icon != null)
                        {
                            item.icon.color = item.menuStripUI.theme.itemTheme.disableTextColor;
                        }

                        if (item.arrow != null)
                        {
                            item.arrow.color = item.menuStripUI.theme.itemTheme.disableTextColor;
                        }
                        
                        hasSearchedR360ExportName = true;
                    }
                }
            }
            else if (ExportButton.shouldExportBeEnabled == true && hasSearchedR360ExportName == true)
            {
                // Re-enables the "Export..." row with the normal text color and a white icon.
                foreach (MenuStripItemUI item in itemUIs)
                {
                    if (item.text.text == "Export...")
                    {
                        item.itemData.isDisable = false;

                        if (item.text != null)
                        {
                            item.text.color = item.menuStripUI.theme.itemTheme.normalTextColor;
                        }

                        if (item.textShortcut != null)
                        {
                            item.textShortcut.color = item.menuStripUI.theme.itemTheme.normalTextColor;
                        }

                        if (item.arrow != null)
                        {
                            item.arrow.color = item.menuStripUI.theme.itemTheme.normalTextColor;
                        }

                        if (item.icon != null)
                        {
                            item.icon.color = Color.white;
                        }

                        hasSearchedR360ExportName = false;
                    }
                }
            }

            // Runs after the row states are updated, so an animation frame reflects any change
            // made this frame.
            CreateAnimations();
        }

        /// <summary>
        /// With isCloseAll, the call first climbs to the root, and each ancestor closes its rows'
        /// submenus and then itself before this menu does the same. Without it, only the submenus
        /// opened from this menu's rows close, and this menu stays open.
        /// </summary>
        public void CloseChildMenu(bool isCloseAll)
        {
            if (isCloseAll && parentMenuStripUI != null)
            {
                parentMenuStripUI.CloseChildMenu(isCloseAll);
            }

            foreach (var item in itemUIs)
            {
                item.CloseChildMenu();
            }

            if (isCloseAll)
            {
                CloseMenu();
            }
        }

        public void CloseMenu()
        {
            // Marked closed at once, even though a fade-out may continue over later frames.
            isClose = true;
            if (canvasGroup == null) canvasGroup = GetComponent<CanvasGroup>();
            if (theme.menuAnimation == MenuStripTheme.MenuAnimation.None)
            {
                gameObject.SetActive(false);
                // Alpha is reset so that the next immediate show is fully visible.
                canvasGroup.alpha = 1f;

                return;
            }

            // Progress is not reset, so closing during an opening animation fades out from the
            // current value.
            isShowMenu = true;
            isIn = false;
        }

        public void ShowMenu()
        {
            // Unlike CloseMenu, this leaves isClose true until the opening animation finishes.
            if (canvasGroup == null) canvasGroup = GetComponent<CanvasGroup>();
            if (theme.menuAnimation == MenuStripTheme.MenuAnimation.None)
            {
                isClose = false;
                gameObject.SetActive(true);
                canvasGroup.alpha = 1f;

                return;
            }

            gameObject.SetActive(true);
            // Alpha starts at 0 to avoid a fully visible frame before the first animation step;
            // progress continues from its current value, which is 0 after a completed close.
            canvasGroup.alpha = 0f;
            isShowMenu = true;
            isIn = true;
        }
    }
}
