/*
 * Builds one hidden pop-up menu per entry in menuData when the scene starts and then opens them by
 * key. Each menu is a clone of menuTemplate that receives the shared theme, templates and canvas,
 * plus items parsed from its entry's text. The entry keeps a link to its menu, which ShowMenu
 * later uses to position and open it. A transform recorded by SetMenuTransform lets ShowMenu(key)
 * place the menu just below that element.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

namespace Brabefen.UI.MenuStripUI
{
    public class MenuStripEventSystem : MonoBehaviour
    {
        [HideInInspector]
        public static MenuStripEventSystem instance;

        public RectTransform canvasTransform;

        [Header("Make Menus")]
        public MenuStripTheme theme;
        public GameObject menuTemplate;
        public GameObject menuItemTemplate;
        public MenuStripData[] menuData;

        [HideInInspector]
        public List<MenuStripUI> menuUIs = new List<MenuStripUI>();

        RectTransform m_LastClickPosition;

        [Serializable]
        public class MenuStripEvent : UnityEvent<MenuStripItemData>
        { }

        [SerializeField]
        private MenuStripEvent m_OnMenuClick = new MenuStripEvent();

        public MenuStripEvent OnMenuClick
        {
            get { return m_OnMenuClick; }
            set { m_OnMenuClick = value; }
        }

        void MakeMenu()
        {
            // If any required input is missing, no menus are built and menuUIs stays empty.
            if (menuData == null) return;
            if (menuData.Length == 0) return;
            if (theme == null) return;
            if (menuTemplate == null) return;
            if (menuItemTemplate == null) return;
            if (canvasTransform == null) return;

            // もとになるメニューからクローン
            foreach (var data in menuData)
            {

                var g_menu = Instantiate(menuTemplate, canvasTransform);
                var menu = g_menu.GetComponent<MenuStripUI>();

                if (menu != null)
                {
                    menu.theme = theme;
                    menu.menuTemplate = menuTemplate;
                    menu.menuItemTemplate = menuItemTemplate;
                    menu.canvasTransform = canvasTransform;
                    // Item text is turned into menu items by MenuTextParser, one entry's text per
                    // cloned menu.
                    menu.items = MenuTextParser.ParseLineMenu(data.itemText);
                }

                data.menuUI = menu;
                // Clones start hidden and stay so until ShowMenu is called for their key.
                g_menu.SetActive(false);
                menuUIs.Add(menu);
            }
        }

        void Start()
        {
            // The static instance is assigned before menus are built, in Start rather than Awake.
            instance = this;
            MakeMenu();
        }

        public void CloseAllMenu()
        {
            foreach (var menu in menuUIs)
            {
                if (!menu.isClose)
                {
                    menu.CloseMenu();
                }
            }
        }

        public void ShowMenu(string key, Vector3 pos)
        {
            foreach (var data in menuData)
            {
                // The first entry whose key matches is shown; an unknown key does nothing.
                if (data.key == key)
                {
                    data.menuUI.gameObject.GetComponent<RectTransform>().position = pos;
                    data.menuUI.ShowMenu();
                    return;
                }
            }
        }

        public void SetMenuTransform(RectTransform rectTransform)
        {
            this.m_LastClickPosition = rectTransform;
        }

        public void ShowMenu(string key)
        {
            // Uses the transform from the last SetMenuTransform call; if none was set, nothing is
            // shown.
            this.ShowMenu(key, m_LastClickPosition);
        }

        public void ShowMenu(string key, RectTransform rectTransform)
        {
            if (rectTransform == null) return;
            // Places the menu one rect height below the element, e.g. position y 300 with height
            // 40 gives y 260.
            var pos = rectTransform.position - new Vector3(0, rectTransform.rect.height, 0);
            ShowMenu(key, pos);
        }
    }
}
