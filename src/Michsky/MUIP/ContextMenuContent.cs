/*
 * Builds a context menu from a serialized list of items when the user right-clicks, either through
 * a pointer click handler or, for 3D objects, through mouse-over checks. ProcessContent clears the
 * manager's item container, instantiates a button, separator or sub-menu prefab taken from the
 * ContextMenuManager for each entry, fills in its text and icon, then positions and opens the
 * menu. Awake must have found or been given a manager and item parent before ProcessContent runs.
 * A short realtime coroutine toggles the item container off and on after the items are added.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.EventSystems;

namespace Michsky.MUIP
{
    [AddComponentMenu("Modern UI Pack/Context Menu/Context Menu Content")]
    public class ContextMenuContent : MonoBehaviour
    {
        public enum ContextItemType { Button, Separator }

        [System.Serializable]
        public class ContextItem
        {
            [Space(-5), Header("Information")]
            public string itemText = "Item Text";
            public Sprite itemIcon;
            public ContextItemType contextItemType;

            [Header("Events")]
            public UnityEvent onClick;

            [Header("Sub Menu")]
            public List<SubMenuItem> subMenuItems = new List<SubMenuItem>();
        }

        [System.Serializable]
        public class SubMenuItem
        {
            public string itemText = "Item Text";
            public Sprite itemIcon;
            public ContextItemType contextItemType;
            public UnityEvent onClick;
        }

        public ContextMenuManager contextManager;
        public Transform itemParent;

        public bool useIn3D = false;

        /// <summary>
        /// Entries are instantiated in list order, so this order is the on-screen order.
        /// </summary>
        public List<ContextItem> contexItems = new List<ContextItem>();
        /// <summary>
        /// Scratch references reused for each item inside ProcessContent; they hold no state
        /// between calls.
        /// </summary>
        GameObject genericItemObj;
        Image itemIconObj;
        TextMeshProUGUI itemTextObj;
        Sprite itemIcon;
        string itemText;

        void Awake()
        {
            if (contextManager == null)
            {
                // Index 0 throws when no manager exists, and the chained transform access throws
                // when the "Content/Item List" child is absent; both are caught, logged, and Awake
                // returns without clearing children.
                try { contextManager = (ContextMenuManager)FindObjectsOfType(typeof(ContextMenuManager))[0]; itemParent = contextManager.transform.Find("Content/Item List").transform; }
                catch { Debug.LogError("<b>[Context Menu]</b> Context Manager is missing.", this); return; }
            }

            foreach (Transform item in itemParent) { Destroy(item.gameObject); }
        }

        public void ProcessContent()
        {
            // Removes items from any earlier opening so repeated right-clicks do not stack
            // duplicates.
            foreach (Transform item in itemParent) { Destroy(item.gameObject); }

            for (int i = 0; i < contexItems.Count; i++)
            {
                // Set when the prefab for this item's type is missing; that item is skipped and
                // the loop continues with the next one.
                bool mandatoryProcess = false;

                if (contexItems[i].contextItemType == ContextItemType.Button && contextManager.contextButton != null) { genericItemObj = contextManager.contextButton; }
                else if (contexItems[i].contextItemType == ContextItemType.Separator && contextManager.contextSeparator != null) { genericItemObj = contextManager.contextSeparator; }
                else { Debug.LogError("<b>[Context Menu]</b> At least one of the item presets is missing. You can assign a new variable in Resources (Context Menu) tab. All default presets can be found in <b>Modern UI Pack > Prefabs > Context Menu</b> folder.", this); mandatoryProcess = true; }

                if (mandatoryProcess == false)
                {
                    if (contexItems[i].subMenuItems.Count == 0)
                    {
                        // Separators take this path too but get no text, icon or click setup.
                        GameObject con = Instantiate(genericItemObj, new Vector3(0, 0, 0), Quaternion.identity);
                        con.transform.SetParent(itemParent, false);

                        if (contexItems[i].contextItemType == ContextItemType.Button)
                        {
                            itemTextObj = con.GetComponentInChildren<TextMeshProUGUI>();
                            itemText = contexItems[i].itemText;
                            itemTextObj.text = itemText;
                            Transform iconTemp = con.gameObject.transform.Find("Icon");
                            itemIconObj = iconTemp.GetComponent<Image>();
                            itemIcon = contexItems[i].itemIcon;
                            itemIconObj.sprite = itemIcon;

                            if (itemIcon == null)
                            {
                                // A missing sprite makes the icon fully transparent rather than
                                // removing it, so the icon keeps its layout space.
                                itemIconObj.color = new Color(0, 0, 0, 0);
                            }

                            Button conButton = con.GetComponent<Button>();
                            // The item's own event is added before Close, so it runs first and the
                            // menu closes after every button click.
                            conButton.onClick.AddListener(contexItems[i].onClick.Invoke);
                            conButton.onClick.AddListener(contextManager.Close);
                        }
                    }

                    else if (contextManager.contextSubMenu != null && contexItems[i].subMenuItems.Count != 0)
                    {
                        GameObject con = Instantiate(contextManager.contextSubMenu, new Vector3(0, 0, 0), Quaternion.identity);
                        con.transform.SetParent(itemParent, false);

                        ContextMenuSubMenu subMenu = con.GetComponent<ContextMenuSubMenu>();
                        subMenu.cmManager = contextManager;
                        subMenu.cmContent = this;
                        // The sub-menu receives this content and index i, so it can reach this
                        // entry in contexItems.
                        subMenu.subMenuIndex = i;

                        itemTextObj = con.GetComponentInChildren<TextMeshProUGUI>();
                        itemText = contexItems[i].itemText;
                        itemTextObj.text = itemText;
                        Transform iconTemp = con.gameObject.transform.Find("Icon");
                        itemIconObj = iconTemp.GetComponent<Image>();
                        itemIcon = contexItems[i].itemIcon;
                        itemIconObj.sprite = itemIcon;
                    }

                    // Stopping by name before restarting leaves only one pending toggle, started
                    // by the last processed item.
                    StopCoroutine("LMPFPNFGAHG");
                    StartCoroutine("LMPFPNFGAHG", 0.01f);
                }
            }

            // Positioning is done before Open.
            contextManager.SetContextMenuPosition();
            contextManager.Open();
        }

        public void OnPointerClickOld(PointerEventData eventData)
        {
            // Any click while the menu is open closes it; only a right click while closed builds
            // and opens it.
            if (contextManager.isOn)
            {
                contextManager.Close();
            }

            else
            {
                if (eventData.button == PointerEventData.InputButton.Right && contextManager.isOn == false)
                {
                    ProcessContent();
                }
            }
        }

        public void OnMouseOver()
        {
            // Mouse button 1 is the right button; GetMouseButtonDown is true only on the frame the
            // press begins, so holding it does not rebuild the menu.
            if (useIn3D && Input.GetMouseButtonDown(1)) { ProcessContent(); }
        }

        public void AddNewItem()
        {
            // New entries start as buttons with the default "Item Text" label and an empty
            // sub-menu list.
            ContextItem cm = new ContextItem();
            contexItems.Add(cm);
        }

        // Content does not animate when you change item parent
        IEnumerator LMPFPNFGAHG(float time)
        {
            // Realtime waiting keeps the delay working when Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(time);
            itemParent.gameObject.SetActive(false);
            itemParent.gameObject.SetActive(true);
        }
    }
}
