/*
 * Turns tab-indented, comma-separated menu text into a tree of MenuStripItemData. ParseLineMenu
 * reads one item per line and gets its depth from the leading tabs via GetIndentLevel. It then
 * applies the trailing options (flags, a shortcut or a sprite icon) and links the item under the
 * nearest earlier item one level shallower. Only level-zero items are returned; deeper items are
 * reached through childItems.
 */
using System.Collections.Generic;
using Brabefen.UI.MenuStripUI;
using UnityEngine;

public class MenuTextParser
{
    public static List<MenuStripItemData> ParseLineMenu(string text)
    {
        List<MenuStripItemData> rootItems = new List<MenuStripItemData>();
        // allItems keeps every accepted item in input order, so later lines can search backward
        // through it for their parent.
        List<MenuStripItemData> allItems = new List<MenuStripItemData>();
        // Removing carriage returns first lets Windows line endings split the same way as plain
        // "\n".
        text = text.Replace("\r", "");
        foreach (string line in text.Split("\n", System.StringSplitOptions.None))
        {
            string[] parts = line.Split(',');
            MenuStripItemData item = new MenuStripItemData();
            item.name = parts[0].Trim();
            // The level is read from the untrimmed first part, because trimming would remove the
            // tabs that encode depth.
            item.level = GetIndentLevel(parts[0]);
            // Blank or whitespace-only lines are dropped entirely; they neither become items nor
            // affect parent lookup.
            if (item.name.Trim() != "")
            {
                if (parts.Length >= 2)
                {
                    for (int s = 1; s < parts.Length; s++)
                    {
                        // Options are trimmed and lowercased, so "Open, bold" yields "bold".
                        parts[s] = parts[s].Trim();
                        string option = parts[s].ToLower();
                        switch (option)
                        {
                            case "split":
                                item.isSplit = true;
                                continue;
                            case "bold":
                                item.isBold = true;
                                continue;
                            case "disable":
                                item.isDisable = true;
                                continue;
                            default:
                                // An option containing '+' is treated as a shortcut. For example,
                                // "Ctrl+Shift+S" splits into ["Ctrl","Shift","S"], which sets
                                // Ctrl_Shift and the letter "S". A '+' option whose first key is
                                // not alt, shift or ctrl sets nothing.
                                if (parts[s].IndexOf('+') > -1)
                                {
                                    string[] keys = parts[s].Split('+', System.StringSplitOptions.None);
                                    switch (keys[0].ToLower())
                                    {
                                        case "alt":
                                            item.shortcutKey = MenuStripItemData.ShortcutModifier.Alt;
                                            item.shortcutLetter = keys[1];
                                            continue;
                                        case "shift":
                                            item.shortcutKey = MenuStripItemData.ShortcutModifier.Shift;
                                            item.shortcutLetter = keys[1];
                                            continue;
                                        case "ctrl":
                                            // The two-modifier forms read the letter from the
                                            // third part, while plain ctrl uses the second.
                                            if (keys[1].ToLower() == "alt")
                                            {
                                                item.shortcutKey = MenuStripItemData.ShortcutModifier.Ctrl_Alt;
                                                item.shortcutLetter = keys[2];
                                                continue;
                                            }
                                            if (keys[1].ToLower() == "shift")
                                            {
                                                item.shortcutKey = MenuStripItemData.ShortcutModifier.Ctrl_Shift;
                                                item.shortcutLetter = keys[2];
                                                continue;
                                            }
                                            item.shortcutKey = MenuStripItemData.ShortcutModifier.Ctrl;
                                            item.shortcutLetter = keys[1];
                                            continue;
                                    }
                                    continue;
                                }
                                // Any other option is taken as a Resources path for the icon,
                                // using the trimmed but not lowercased text, so the path keeps its
                                // case. A later icon option overwrites an earlier one.
                                item.icon = Resources.Load<Sprite>(parts[s]);
                                break;
                        }
                    }
                }
                if (item.level == 0)
                {
                    rootItems.Add(item);
                }
                else
                {
                    MenuStripItemData parent = null;
                    // Scanning backward finds the nearest earlier item one level up. For "File",
                    // "\tOpen", "\t\tRecent", "\tSave", Recent goes under Open and Save goes under
                    // File.
                    for (int index = allItems.Count - 1; index >= 0; index--)
                    {
                        if (allItems[index].level == item.level - 1)
                        {
                            parent = allItems[index];
                            break;
                        }
                    }
                    // If no such item exists, as with a two-tab line right after a root, the item
                    // is attached nowhere and is not returned. It is still added to allItems, so
                    // deeper lines can nest under it.
                    if (parent != null)
                    {
                        parent.childItems.Add(item);
                    }
                }

                allItems.Add(item);
            }
        }
        return rootItems;
    }

    private static int GetIndentLevel(string text)
    {
        int level = 0;
        // Only leading tab characters are counted; the first non-tab character, including a space,
        // ends the count, so "\t\tOpen" gives 2 and "  Open" gives 0.
        for (int index = 0; index < text.Length; index++)
        {
            if (text.Substring(index, 1) != "\t")
            {
                break;
            }
            level++;
        }
        return level;
    }
}
