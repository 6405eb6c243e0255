/*
 * Implements one top-level menu bar entry that opens its dropdown strip below itself when pressed.
 * While a shared click flag is set, hovering another entry closes the open strips and shows that
 * entry's strip instead. Two static flags are shared by every instance: the click toggle and
 * whether the pointer is over any entry. Start caches the components that the pointer handlers
 * use.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Brabefen.UI.MenuStripUI {
    public class MenuBarItemUI : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
        public MenuBarData menuBarData;
        public MenuStripTheme theme;
        public MenuBarUI    menuBarUI;

        RectTransform  panelTransform;
        TextMeshProUGUI textComponent;

        /// <summary>
        /// Flipped on each click, so a second click on an entry clears it and closes every strip.
        /// </summary>
        public static bool clickedMenuActive;
        public static bool hoveringOnMenu;

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData) {
            clickedMenuActive = !clickedMenuActive;
            if (clickedMenuActive == false && MenuStripEventSystem.instance != null)
                MenuStripEventSystem.instance.CloseAllMenu();
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
            ShowMenuStrip();
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) {
            if (MenuStripEventSystem.instance != null) MenuStripEventSystem.instance.CloseAllMenu();
            if (menuBarUI != null) menuBarUI.CloseAllMenu();
            // Hover opens a strip only after a click has set the flag.
            if (clickedMenuActive) ShowMenuStrip();
            textComponent.color = theme.menuBarSelectedTextColor;
            hoveringOnMenu      = true;
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) {
            textComponent.color = theme.menuBarTextColor;
            hoveringOnMenu      = false;
        }

        void Start() {
            panelTransform = GetComponent<RectTransform>();
            textComponent  = GetComponent<TextMeshProUGUI>();
        }

        void Update() {
            if (Input.GetMouseButtonDown(0) && clickedMenuActive) {
                // A press while the pointer is off every entry clears the flag.
                if (hoveringOnMenu == false) clickedMenuActive = false;
                if (MenuStripEventSystem.instance != null) MenuStripEventSystem.instance.CloseAllMenu();
            }
        }

        void ShowMenuStrip() {
            if (menuBarData != null && menuBarData.menuStripUI != null) {
                // Moves the strip down by this panel's rect height, e.g. an item at y=500 with
                // height 30 puts the strip at y=470.
                menuBarData.menuStripUI.GetComponent<RectTransform>().position = panelTransform.position - new Vector3(0, panelTransform.rect.height, 0);
                menuBarData.menuStripUI.ShowMenu();
            }
        }
    }
}
