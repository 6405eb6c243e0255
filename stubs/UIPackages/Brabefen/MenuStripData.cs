// Stands in for the data types of the Brabefen MenuStripUI package (MenuStripItemData, MenuStripData) whose
// components are in src/Brabefen; written from their callers (MenuTextParser, MenuStripItemUI, MenuStripEventSystem).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Brabefen.UI.MenuStripUI
{
    /// <summary>One menu entry as MenuTextParser builds it from a line of menu text.</summary>
    [Serializable]
    public class MenuStripItemData
    {
        // Member names give the shortcut hint: ToString().Replace("_", "+") shows "Ctrl+Shift".
        public enum ShortcutModifier { None, Alt, Shift, Ctrl, Ctrl_Alt, Ctrl_Shift }

        public string name;
        public Sprite icon;
        public int level;
        public bool isSplit;
        public bool isBold;
        public bool isDisable;
        public ShortcutModifier shortcutKey;
        public string shortcutLetter = "";
        [NonSerialized]
        public List<MenuStripItemData> childItems = new List<MenuStripItemData>();
    }

    /// <summary>A pop-up menu that MenuStripEventSystem builds from itemText and opens by key.</summary>
    [Serializable]
    public class MenuStripData
    {
        public string key;
        [Multiline(20)]
        public string itemText;
        [HideInInspector]
        public MenuStripUI menuUI;
    }
}

// MenuStripUI.cs imports this namespace; nothing from it is used.
namespace Brabefen.Areas.ThumbnailArea { }
