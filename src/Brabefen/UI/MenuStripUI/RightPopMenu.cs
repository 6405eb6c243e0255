/*
 * Asks the shared menu event system to show the menu named menuName at the cursor position.
 */
using UnityEngine;


namespace Brabefen.UI.MenuStripUI
{
    public class RightPopMenu : MonoBehaviour
    {
        public string menuName;

        void Update()
        {
            // 鼠标右键
            if (Input.GetMouseButton(1))
            {
                Vector3 mousePos = Input.mousePosition;
                // Runs on every frame the right button is held; skipped when no instance exists.
                if (MenuStripEventSystem.instance != null)
                    MenuStripEventSystem.instance.ShowMenu(menuName, mousePos);
                // 弹出菜单
            }
        }

        void Start()
        {

        }
    }
}
