/*
 * Builds a menu bar at startup. For each MenuBarData entry it makes a bar item, and if the entry
 * has item data or item text, it also makes a hidden menu strip under the canvas. Update then lays
 * the bar items out left to right, once, as soon as their widths are known. CloseAllMenu closes
 * every strip that was created.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Brabefen.UI.MenuStripUI
{
    public class MenuBarUI : MonoBehaviour
    {
        public RectTransform canvasTransform;
        public MenuStripTheme theme;
        [Header("Template")]
        public GameObject menuTemplate;
        public GameObject menuItemTemplate;
        public GameObject menuBarItemTemplate;
        [Header("Binding")]
        public Image background;
        public RectTransform content;
        public MenuBarData[] menuBarData;
        public float textSpace = 12f;
        public void CloseAllMenu()
        {
            foreach (var item in menuBarData)
            {
                // Entries that got no strip in RevertGeneration keep a null menuStripUI, so they
                // are skipped.
                if (item.menuStripUI != null)
                    item.menuStripUI.CloseMenu();
            }
        }

        public void Start()
        {
            menuBarRectTransform = GetComponent<RectTransform>();
            background.color = theme.menuBarBackground;
            RevertGeneration();
        }
       

        private RectTransform menuBarRectTransform;
        public bool isOrderBarItem;

 


        private void OrderBarItem()
        {
            if (isOrderBarItem) return;

            float p = textSpace;
            for (int i = 0; i < menuBarData.Length; i++)
            {
                var rectTransform = menuBarData[i].menuBarUI.GetComponent<RectTransform>();

                // Layout may not have sized the items yet. Returning without setting
                // isOrderBarItem makes Update try the whole pass again next frame.
                if (rectTransform.rect.width <= 0f)
                {
                    return;
                }
                // X starts at the bar's left edge plus the running offset. With a bar 800 wide,
                // textSpace 12 and items 40 and 60 wide, the first x is -400+12=-388 and the
                // second is -400+64=-336.
                rectTransform.localPosition = new Vector3(menuBarRectTransform.rect.width / -2f + p, menuBarRectTransform.rect.height - rectTransform.rect.height / 2f, 0f);
                p += rectTransform.rect.width + textSpace;
            }

            isOrderBarItem = true;
        }


        private void Update()
        {
            OrderBarItem();
        }

        private void RevertGeneration()
        {
            foreach (var gd in menuBarData)
            {
                var o = GameObject.Instantiate(menuBarItemTemplate, content);
                var t = o.GetComponent<TextMeshProUGUI>();

                var u = o.GetComponent<MenuBarItemUI>();
                u.menuBarData = gd;
                u.theme = theme;
                u.menuBarUI = this;
                gd.menuBarUI = o;
                if (t != null)
                {
                    t.text = gd.name;
                    t.color = theme.menuBarTextColor;
                }

                if ((gd.itemData != null && gd.itemData.Count > 0) || !string.IsNullOrEmpty(gd.itemText))
                {
                    var g = GameObject.Instantiate(menuTemplate, canvasTransform);
                    var s = g.GetComponent<MenuStripUI>();
                    
                    if (s != null)
                    {
                        s.theme = theme;
                        s.menuTemplate = menuTemplate;
                        s.menuItemTemplate = menuItemTemplate;
                        s.canvasTransform = canvasTransform;
                        // Sub-items come from gd.itemText.
                        s.items = MenuTextParser.ParseLineMenu(gd.itemText);
                    }
                    gd.menuBarUI = o;
                    gd.menuStripUI = s;
                    // The strip starts hidden. It is registered with the event system only if an
                    // instance exists at this point.
                    g.SetActive(false);
                    if (MenuStripEventSystem.instance != null)
                    {
                        MenuStripEventSystem.instance.menuUIs.Add(s);
                    }
                }
            }
        }
    }
}
