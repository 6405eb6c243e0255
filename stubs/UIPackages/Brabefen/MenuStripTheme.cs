// Stands in for the MenuStripTheme asset of the Brabefen MenuStripUI package: the colours, sizes and animation
// that MenuBarUI, MenuStripUI and MenuStripItemUI (src/Brabefen) read. The defaults give a plain light menu.
using System;
using UnityEngine;

namespace Brabefen.UI.MenuStripUI
{
    public class MenuStripTheme : ScriptableObject
    {
        public enum MenuAnimation { None, Fade, Scroll, FadeAndScroll }
        // TopToBottom first: MenuStripUI leaves its direction at the default for top-level menus.
        public enum MenuDirection { TopToBottom, LeftToRight }

        [Header("Menu bar")]
        public Color menuBarBackground = new Color(0.94f, 0.94f, 0.94f, 1f);
        public Color menuBarTextColor = new Color(0.1f, 0.1f, 0.1f, 1f);
        public Color menuBarSelectedTextColor = new Color(0f, 0.47f, 0.84f, 1f);

        [Header("Menu")]
        public MenuAnimation menuAnimation = MenuAnimation.None;
        public float animationSpeed = 6f;
        public Color menuBackground = new Color(0.98f, 0.98f, 0.98f, 1f);
        public float menuWidth = 180f;
        public bool isShowIcon = true;
        public float iconBarWidth = 25f;
        public Color iconBarColor = new Color(0.92f, 0.92f, 0.92f, 1f);
        public bool isShadow = true;
        public Color shadowColor = new Color(0f, 0f, 0f, 0.3f);
        public bool isShowBorder = true;
        public Color borderColor = new Color(0.6f, 0.6f, 0.6f, 1f);

        public MenuStripItemTheme itemTheme = new MenuStripItemTheme();
    }

    /// <summary>Look of one menu entry (theme.itemTheme).</summary>
    [Serializable]
    public class MenuStripItemTheme
    {
        public float itemHeight = 30f;
        public float textLeftSpace = 8f;
        public Color normalBackground = new Color(0f, 0f, 0f, 0f);
        public Color normalTextColor = new Color(0.1f, 0.1f, 0.1f, 1f);
        public Color enterBackground = new Color(0.8f, 0.9f, 1f, 1f);
        public Color enterTextColor = new Color(0f, 0f, 0f, 1f);
        public Color disableTextColor = new Color(0.6f, 0.6f, 0.6f, 1f);
        public Color itemBorderColor = new Color(0.6f, 0.8f, 1f, 1f);
        public Color splitColor1 = new Color(0.8f, 0.8f, 0.8f, 1f);
        public Color splitColor2 = new Color(1f, 1f, 1f, 1f);
        public Sprite arrowIcon;
        public bool isShowItemBorder = true;
    }
}
