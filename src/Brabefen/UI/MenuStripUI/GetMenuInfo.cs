/*
 * Shows a menu strip item's name in one UI Text: every public handler copies data.name into
 * outputText, so whichever handler ran last decides what is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brabefen.UI.MenuStripUI
{
    public class GetMenuInfo : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned before any handler runs; if it is unset, each handler throws.
        /// </summary>
        public Text outputText;
        /// <summary>
        /// A null data argument throws here, as it does in every handler below.
        /// </summary>
        public void GetMenuClickInfo(MenuStripItemData data)
        {
            outputText.text = data.name;
        }
        void Update()
        {

        }
        public void ShowItemNameOnSelect(MenuStripItemData data)
        {
            outputText.text = data.name;
        }
        public void ShowItemNameOnHover(MenuStripItemData data)
        {
            outputText.text = data.name;
        }
        void Start()
        {

        }
        public void ShowItemNameOnOpen(MenuStripItemData data)
        {
            outputText.text = data.name;
        }
        public void ShowItemNameOnClose(MenuStripItemData data)
        {
            outputText.text = data.name;
        }
        public void ShowItemNameOnEnable(MenuStripItemData data)
        {
            outputText.text = data.name;
        }
        public void ShowItemNameOnDisable(MenuStripItemData data)
        {
            outputText.text = data.name;
        }
        public void ShowItemNameOnConfirm(MenuStripItemData data)
        {
            outputText.text = data.name;
        }
    }
}
