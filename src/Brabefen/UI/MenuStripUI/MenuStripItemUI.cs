/*
 * Drives one row of a pop-up menu: Initialization binds the row to its owning MenuStripUI and its
 * MenuStripItemData, applies the theme's colours and layout, and builds a hidden child menu when
 * the data has child items. Pointer enter highlights the row and shows that child menu to the
 * row's right. Pointer exit restores the row unless it owns a child menu. A press, or the item's
 * keyboard shortcut polled every frame, raises the shared OnMenuClick event with the item data and
 * then tells the owning menu to close its child menus. Both theme and item data are read through
 * menuStripUI and itemData, so Initialization must run before any refresh or pointer handling.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

namespace Brabefen.UI.MenuStripUI
{
    /// <summary>
    /// 菜单条目
    /// </summary>
    public class MenuStripItemUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
    {
        //菜单图标
        public Image icon;
        //菜单名称
        public TextMeshProUGUI text;
        //菜单快捷键提示
        public TextMeshProUGUI textShortcut;
        //菜单选中框
        public Image selector;
        //菜单边框
        public RectTransform border;
        //菜单分割线
        public RectTransform split1;
        /// <summary>
        /// Used only together with split1: the divider code runs only when both are assigned, and
        /// then it colours and sizes both as the two rows of one line.
        /// </summary>
        public RectTransform split2;
        //菜单子菜单提示
        public Image arrow;
        //指定菜单UI主体
        public MenuStripUI menuStripUI;
        //指定菜单数据
        public MenuStripItemData itemData;
        //自身面板
        private RectTransform panel;
        //子菜单
        private MenuStripUI subMenu;

        private void Start()
        {
        }

        /// <summary>
        /// Unity calls Update only while this component is enabled and its GameObject is active, so
        /// only rows on a visible menu poll for their shortcut.
        /// </summary>
        private void Update()
        {
            // Can run in frames before Initialization, which is why the shortcut check tests
            // itemData for null first.
            MenuShortcutKeyDetection();
        }

        #region 菜单初始化
        /// <summary>
        /// 通用菜单初始化配置
        /// </summary>
        public void Initialization(MenuStripUI menu, MenuStripItemData item)
        {
            //获取自身面板
            panel = GetComponent<RectTransform>();
            //指定菜单UI
            menuStripUI = menu;
            //指定菜单数据
            itemData = item;

            //刷新边框颜色
            RefreshBorderColor();
            //刷新图标、菜单名称和快捷键显示
            UpdateMenuIconNameAndShortcut();
            //刷新菜单状态
            UpdateMenuState();
            //创建子菜单
            OpenChildMenu();

        }
        #endregion

        #region 菜单通用状态刷新
        /// <summary>
        /// 状态刷新
        /// </summary>
        public void UpdateMenuState()
        {
            //更新鼠标状态颜色
            if (itemData.isDisable)
            {
                //禁用状态下文字颜色
                if (text != null)
                {
                    // The disabled colour is applied to text, shortcut, icon and arrow alike, so a
                    // disabled row's icon is tinted rather than shown in its own colours.
                    text.color = menuStripUI.theme.itemTheme.disableTextColor;
                }

                if (textShortcut != null)
                {
                    textShortcut.color = menuStripUI.theme.itemTheme.disableTextColor;
                }
                //禁用状态下图标颜色
                if (icon != null)
                {
                    icon.color = menuStripUI.theme.itemTheme.disableTextColor;
                }
                //禁用状态下箭头颜色
                if (arrow != null)
                {
                    arrow.color = menuStripUI.theme.itemTheme.disableTextColor;
                }

            }
            else
            {
                //文字颜色
                if (text != null)
                {
                    text.color = menuStripUI.theme.itemTheme.normalTextColor;
                }
                //配置的快捷键文字颜色
                if (textShortcut != null)
                {
                    textShortcut.color = menuStripUI.theme.itemTheme.normalTextColor;
                }
                //箭头颜色
                if (arrow != null)
                {
                    arrow.color = menuStripUI.theme.itemTheme.normalTextColor;
                }
                //图标颜色组件高亮
                if (icon != null)
                {
                    // Unity multiplies an Image's sprite by its colour, so white shows the icon in
                    // its own colours and undoes any earlier disabled tint.
                    icon.color = Color.white;
                }
            }
        }
        #endregion
        #region 通用菜单刷新边框颜色
        /// <summary>
        /// 刷新边框颜色
        /// </summary>
        public void RefreshBorderColor()
        {
            //获取菜单边框颜色
            Color color = menuStripUI.theme.itemTheme.itemBorderColor;
            //如果不显示边框则隐藏组件本身并且将边框颜色透明化
            if (!menuStripUI.theme.itemTheme.isShowItemBorder)
            {
                // border is dereferenced without a null check here, so it must be assigned before
                // Initialization runs.
                border.gameObject.SetActive(false);
                // With the border hidden its child images still get recoloured, here to fully
                // transparent black, so they stay invisible even if the border object is turned on
                // again later.
                color = new Color(0, 0, 0, 0);
            }
            //循环子组件设置边框颜色
            for (int i = 0; i < border.childCount; i = i + 1)
            {
                // Only direct children of border are tinted, and a child without an Image is
                // skipped.
                Image image = border.GetChild(i).GetComponent<Image>();
                if (image != null)
                {
                    image.color = color;
                }
            }
        }
        #endregion
        #region 通用菜单刷新图标、菜单名称和快捷键
        /// <summary>
        /// 刷新图标、菜单名称、快捷键
        /// </summary>
        public void UpdateMenuIconNameAndShortcut()
        {
            /*图标显示*/

            //如果设置的图标不为null并且设置的菜单图标也不为null并且设置显示图标
            if (icon != null && itemData.icon != null && menuStripUI.theme.isShowIcon)
            {
                //显示图标
                icon.gameObject.SetActive(true);
                //设置图标图片
                icon.sprite = itemData.icon;
            }
            else if (icon != null)
            {
                //否则隐藏图标
                icon.gameObject.SetActive(false);
            }

            /*箭头图标显示*/

            if (arrow != null)
            {
                //如果设置的箭头图标不为null
                if (menuStripUI.theme.itemTheme.arrowIcon != null)
                {
                    //如果当前项有下级菜单的话
                    if (itemData.childItems != null && itemData.childItems.Count > 0)
                    {
                        //设置下级菜单箭头图标
                        arrow.sprite = menuStripUI.theme.itemTheme.arrowIcon;
                        //设置箭头颜色
                        arrow.color = menuStripUI.theme.itemTheme.normalTextColor;
                    }
                    else
                    {
                        //否则的话不显示图标
                        arrow.gameObject.SetActive(false);
                    }
                }
                else
                {
                    //否则的话不显示图标
                    arrow.gameObject.SetActive(false);
                }

            }


            /*标题的显示*/

            if (text != null)
            {
                //赋值菜单名称
                text.text = itemData.name;
                //赋值菜单名称
                text.color = menuStripUI.theme.itemTheme.normalTextColor;
                //设置是否显示为粗体，如果设置的字体没有粗体的话则会显示成默认字体
                if (itemData.isBold)
                {
                    // Bold is only ever turned on here; a row that is re-initialised with isBold
                    // false keeps whatever style it already had.
                    text.fontStyle = FontStyles.Bold;
                }
                //获取文字UI
                RectTransform rect = text.GetComponent<RectTransform>();

                //如果显示图标的话则需要给文字UI一个偏移量
                if (menuStripUI.theme.isShowIcon)
                {
                    // The x offset adds the theme's left space and the icon bar width to half the
                    // panel width; for a 200-wide panel, textLeftSpace 8 and iconBarWidth 24, x is
                    // 100 + 8 + 24 = 132 and y is minus half the panel height.
                    rect.localPosition = new Vector3(panel.rect.width / 2 + menuStripUI.theme.itemTheme.textLeftSpace + menuStripUI.theme.iconBarWidth, panel.rect.height / -2, 0);
                }
                else
                {
                    // Same placement without the icon bar term: with the numbers above, x is 100 +
                    // 8 = 108.
                    rect.localPosition = new Vector3(panel.rect.width / 2 + menuStripUI.theme.itemTheme.textLeftSpace, panel.rect.height / -2, 0);
                }
            }

            /*快捷键显示*/

            if (textShortcut != null)
            {
                //如果快捷键为空的话则隐藏
                if (itemData.shortcutKey == MenuStripItemData.ShortcutModifier.None || itemData.shortcutLetter == "")
                {
                    // Either an unset modifier or an empty letter hides the hint, matching the
                    // cases where MenuShortcutKeyDetection returns without listening.
                    textShortcut.gameObject.SetActive(false);
                }
                else
                {
                    //快捷键替换字符
                    string key = itemData.shortcutKey.ToString().Replace("_", "+");
                    // Underscores in the modifier's enum name become plus signs and the letter is
                    // upper-cased, so Ctrl_Shift with letter "s" displays as "Ctrl+Shift+S".
                    textShortcut.text = key + "+" + itemData.shortcutLetter.ToUpper();
                }

            }

            /*菜单分割线*/

            if (split1 != null && split2 != null)
            {
                if (itemData.isSplit == false)
                {
                    split1.gameObject.SetActive(false);
                    split2.gameObject.SetActive(false);
                }
                else
                {
                    split1.gameObject.SetActive(true);
                    split2.gameObject.SetActive(true);
                    // The splits are expected to carry an Image; GetComponent returning null here
                    // would throw.
                    split1.GetComponent<Image>().color = menuStripUI.theme.itemTheme.splitColor1;
                    split2.GetComponent<Image>().color = menuStripUI.theme.itemTheme.splitColor2;
                    // rowOffset 0 and 1 put the two splits on adjacent rows, so splitColor1 and
                    // splitColor2 show as one two-tone divider.
                    RefreshSplitPanelSize(split1, 0);
                    RefreshSplitPanelSize(split2, 1);
                }
            }
            //给选择框设置指定颜色
            if (selector != null)
            {
                // The row starts in its normal background; OnPointerEnter and RestoreNormalState
                // later switch it between enter and normal colours.
                selector.color = menuStripUI.theme.itemTheme.normalBackground;
            }
            if (border != null)
            {
                // Leaves the border hidden after initialisation, even when the theme shows
                // borders; OnPointerEnter turns it on while the row is hovered.
                border.gameObject.SetActive(false);
            }
        }
        #endregion
        #region 菜单通用分割线布局刷新
        /// <summary>
        /// 刷新菜单分割线尺寸
        /// </summary>
        void RefreshSplitPanelSize(RectTransform split, float rowOffset)
        {
            //菜单布局
            if (menuStripUI.theme.isShowIcon) //如果当前菜单显示图标
            {
                // The divider spans the panel minus 4 pixels and the icon bar, one pixel high; a
                // 200-wide panel with a 24-wide icon bar gives 200 - 4 - 24 = 172.
                split.sizeDelta = new Vector2(panel.rect.width - 4 - menuStripUI.theme.iconBarWidth, 1);

                // rowOffset is 0 or 1, so the two dividers sit on adjacent pixel rows. This lets
                // splitColor1 and splitColor2 form a two-tone line half an item height below the
                // panel centre.
                split.localPosition = new Vector3(panel.rect.width - 2, panel.rect.height / -2 - menuStripUI.theme.itemTheme.itemHeight / 2 + rowOffset, 0);
            }
            else //如果当前菜单不显示图标
            {
                split.sizeDelta = new Vector2(panel.rect.width - 4, 1);

                // For a panel and item height of 24 the y position is -12 - 12 + rowOffset, i.e.
                // -24 for the first split and -23 for the second.
                split.localPosition = new Vector3(panel.rect.width - 2, panel.rect.height / -2 - menuStripUI.theme.itemTheme.itemHeight / 2 + rowOffset, 0);
            }
        }
        #endregion
        #region 菜单快捷键检测
        /// <summary>
        /// 菜单快捷键检测
        /// </summary>
        void MenuShortcutKeyDetection()
        {
            //如果当前菜单禁用则返回
            if (itemData == null)
            {
                // itemData is null until Initialization, so this early return keeps Update from
                // failing in the frames before it.
                return;
            }

            if (itemData.isDisable) 
            {
                return;
            }

            //如果快捷键未设置则返回
            if (itemData.shortcutKey == MenuStripItemData.ShortcutModifier.None)
            {
                return;
            }

            //如果未设置快捷键则返回
            if (itemData.shortcutLetter == "")
            {
                return;
            }

            // Set by the switch only when every modifier the item needs is held; modifier enum
            // values not listed in the switch leave it false.
            bool shortcutKey = false;

            //检测快捷键
            switch (itemData.shortcutKey)
            {
                case MenuStripItemData.ShortcutModifier.Alt:
                    //如果检测到了Alt键
                    if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
                    {
                        shortcutKey = true;
                    }
                    break;
                case MenuStripItemData.ShortcutModifier.Shift:
                    //如果检测到了Shift键
                    if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                    {
                        shortcutKey = true;
                    }
                    break;
                case MenuStripItemData.ShortcutModifier.Ctrl:
                    //如果检测到了Ctrl键
                    if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                    {
                        shortcutKey = true;
                    }
                    break;
                case MenuStripItemData.ShortcutModifier.Ctrl_Shift:
                    //如果检测到了Ctrl和Shift
                    if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                    {
                        if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                        {
                            shortcutKey = true;
                        }
                    }
                    break;
                case MenuStripItemData.ShortcutModifier.Ctrl_Alt:
                    //如果检测到了Ctrl和Alt
                    if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
                    {
                        if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
                        {
                            shortcutKey = true;
                        }
                    }
                    break;
            }

            // A modifier held beyond the item's own makes another shortcut: a Ctrl+S item ignores Ctrl+Shift+S.
            int heldModifiers = ((Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt)) ? 1 : 0)
                + ((Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift)) ? 1 : 0)
                + ((Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl)) ? 1 : 0);
            // The allowed count is 2 for the two-key modifiers and 1 otherwise; holding Ctrl,
            // Shift and Alt gives 3, which exceeds 2, so a Ctrl+Shift item does not fire.
            if (heldModifiers > (itemData.shortcutKey == MenuStripItemData.ShortcutModifier.Ctrl_Alt || itemData.shortcutKey == MenuStripItemData.ShortcutModifier.Ctrl_Shift ? 2 : 1))
            {
                shortcutKey = false;
            }

            // Modifiers are read as held keys, but the letter uses GetKeyDown, so the item fires
            // once on the frame the letter goes down and does not repeat while it is held.
            if (shortcutKey)
            {
                //如果快捷键符合判定
                if (shortcutKey == true)
                {
                    //如果检测到快捷键字母按下
                    if (Input.GetKeyDown((KeyCode)Convert.ToChar(itemData.shortcutLetter.ToLower().Substring(0, 1))))
                    {
                        //调用菜单项点击方法
                        if (MenuStripEventSystem.instance != null)
                        {
                            // Only the first character of shortcutLetter is used; it is
                            // lower-cased because Unity's letter KeyCode values equal the
                            // lowercase character codes, so "S" is cast to KeyCode.S.
                            MenuStripEventSystem.instance.OnMenuClick.Invoke(itemData);
                        }
                        //关闭右键菜单
                        menuStripUI.CloseChildMenu(true);
                    }

                }
            }
        }
        #endregion
        #region 子菜单展开
        /// <summary>
        /// 子菜单展开
        /// </summary>
        /// <returns>展开后是否有子菜单</returns>
        bool OpenChildMenu()
        {
            //如果菜单不存在子菜单，则返回false
            if (itemData.childItems == null)
            {
                // Leaf rows keep subMenu null, which is what OnPointerEnter and OnPointerExit test
                // to tell leaves from rows that open a child menu.
                return false;
            }
            //如果菜单不存在子菜单，则返回false
            if (itemData.childItems.Count == 0)
            {
                return false;
            }
            //拷贝菜单模板
            GameObject itemClone = Instantiate(menuStripUI.menuTemplate, menuStripUI.canvasTransform);
            //获取克隆出来的菜单组件
            subMenu = itemClone.GetComponent<MenuStripUI>();
            //如果克隆出来的菜单获取组件失败则返回false
            if (subMenu == null)
            {
                // The clone already exists when this returns false, since Instantiate ran before
                // the component check.
                return false;
            }
            //通用菜单配置
            subMenu.theme = menuStripUI.theme;
            // The child shares the parent's theme object and the very list from
            // itemData.childItems, and records the owning menu as its parent.
            subMenu.parentMenuStripUI = menuStripUI;
            subMenu.items = itemData.childItems;
            // The child menu is built once, eagerly during Initialization, and then kept hidden;
            // OnPointerEnter only repositions and shows it.
            subMenu.gameObject.SetActive(false);

            return true;
        }
        #endregion

        #region 子菜单关闭
        /// <summary>
        /// 关闭子菜单
        /// </summary>
        public void CloseChildMenu()
        {
            // Does nothing for leaf rows; for a row with a child menu it first resets this row's
            // highlight, then closes nested menus before closing the child itself.
            if (subMenu != null)
            {
                //恢复当前菜单条目的显示
                RestoreNormalState();
                //关闭子菜单的所有子菜单并关闭子菜单
                subMenu.CloseChildMenu(false);
                // The child menu object is closed, not destroyed, so the same instance can be
                // shown again on the next hover.
                subMenu.CloseMenu();
            }
        }

        /// <summary>
        /// 恢复菜单条目的普通状态显示
        /// </summary>
        private void RestoreNormalState()
        {
            //更改菜单名称选中框颜色
            if (selector != null)
            {
                // The same colour reset as in OnPointerDown, without raising the click event.
                selector.color = menuStripUI.theme.itemTheme.normalBackground;
            }
            //更改菜单名称颜色
            if (text != null)
            {
                text.color = menuStripUI.theme.itemTheme.normalTextColor;
                if (textShortcut != null) textShortcut.color = menuStripUI.theme.itemTheme.normalTextColor;
            }
            //更改菜单箭头颜色
            if (arrow != null)
            {
                arrow.color = menuStripUI.theme.itemTheme.normalTextColor;
            }

            //隐藏菜单边框显示
            if (border != null)
            {
                border.gameObject.SetActive(false);
            }
        }
        #endregion

        #region 鼠标检测
        /// <summary>
        /// 鼠标进入检测
        /// </summary>
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            //如果当前菜单禁用则返回
            if (itemData == null)
            {
                // Hover does nothing before Initialization or for disabled rows, so disabled rows
                // never highlight or open their child menu.
                return;
            }
            if (itemData.isDisable)
            {
                return;
            }

            //关闭父菜单的所有子菜单的显示，不关闭菜单，因为菜单是共用的
            menuStripUI.CloseChildMenu(false);

            //更改菜单选择框颜色
            if (selector != null)
            {
                // The close call above runs before this highlight and before this row's own child
                // menu is shown, so the new highlight and menu come after it.
                selector.color = menuStripUI.theme.itemTheme.enterBackground;
            }
            //更改当前文字颜色
            if (text != null)
            {
                text.color = menuStripUI.theme.itemTheme.enterTextColor;
                if (textShortcut != null) textShortcut.color = menuStripUI.theme.itemTheme.enterTextColor;
            }
            //更改当前菜单箭头颜色
            if (arrow != null)
            {
                arrow.color = menuStripUI.theme.itemTheme.enterTextColor;
            }

            //显示当前菜单边框
            if (border != null)
            {
                border.gameObject.SetActive(true);
            }

            //刷新子菜单显示
            if (subMenu != null)
            {
                // The child menu is placed at this row's world position shifted right by the row's
                // rect width, so it opens beside the hovered row.
                subMenu.GetComponent<RectTransform>().position = panel.position + new Vector3(panel.rect.width, 0, 0);//设置子菜单位置在当前条目右侧
                subMenu.ShowMenu();//将菜单设置为显示状态
            }

        }
        /// <summary>
        /// 鼠标退出检测
        /// </summary>
        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            //如果当前菜单禁用则返回
            if (itemData == null)
            {
                return;
            }
            if (itemData.isDisable)
            {
                return;
            }


            //如果存在子菜单则返回
            if (subMenu != null) 
            {
                return;
            }

            // Only leaf rows reset on exit; a row with a child menu stays highlighted while the
            // pointer moves into that menu, and is reset through CloseChildMenu instead.
            RestoreNormalState();
        }
        #endregion
        #region 点击检测
        /// <summary>
        /// 菜单条目点击检测
        /// </summary>
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            //如果菜单禁用则返回
            if (itemData.isDisable)
            {
                // Unlike the hover handlers this does not test itemData for null, so it relies on
                // Initialization having run before the row can be pressed.
                return;
            }

            //更改菜单选中框颜色
            if (selector != null)
            {
                selector.color = menuStripUI.theme.itemTheme.normalBackground;
            }
            //更改菜单名称颜色
            if (text != null)
            {
                text.color = menuStripUI.theme.itemTheme.normalTextColor;
                if (textShortcut != null) textShortcut.color = menuStripUI.theme.itemTheme.normalTextColor;
            }
            //隐藏菜单边框显示
            if (border != null)
            {
                border.gameObject.SetActive(false);
            }

            //如果菜单管理类不为null则调用执行菜单点击事件
            if (MenuStripEventSystem.instance != null)
            {
                // A press raises the click event for any enabled row, including rows that own a
                // child menu.
                MenuStripEventSystem.instance.OnMenuClick.Invoke(itemData);
            }
            //关闭右键菜单的显示
            menuStripUI.CloseChildMenu(true);
        }
        #endregion
    }
}
