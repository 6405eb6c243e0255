/*
 * Shows one window at a time from a list of UI windows, each paired with an optional button, by
 * playing In and Out animator states on the windows and pressed or normal states on the buttons.
 * Awake calls InitializeWindows when the list is not empty. InitializeWindows shows the entry at
 * currentWindowIndex, wires each ButtonManager click to OpenPanel with that entry's name and, with
 * cullWindows, deactivates the others. NextWindow, PrevWindow and OpenWindow move
 * currentWindowIndex and targetWindowID together, restart the OPDNLGIMNIG coroutine that
 * deactivates hidden windows after animationTime, and report the new index through onWindowChange.
 * The Show/Hide methods and OnEnable reuse the animators cached by the last switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Michsky.MUIP
{
    public class WindowManager : MonoBehaviour
    {
        // Resources
        public int currentWindowIndex = 0;
        /// <summary>
        /// Index found by the name lookup in OpenWindow. If no entry matches, it keeps the value
        /// from the previous lookup, which starts at 0.
        /// </summary>
        int newWindowID;
        /// <summary>
        /// Index of the entry whose button is shown pressed. NextWindow and PrevWindow read its
        /// button before moving it along with currentWindowIndex.
        /// </summary>
        int targetWindowID;
        /// <summary>
        /// Becomes true only at the end of InitializeWindows, and OnEnable replays the In states
        /// only when it is set.
        /// </summary>
        bool overrideSwitch;
        public WindowChangeEvent onWindowChange;
        GameObject currentWindow;
        GameObject nextWindow;
        GameObject currentObj;
        GameObject targetObj;
        Animator currentWindowAnimator;
        /// <summary>
        /// Stays null until the first switch to another window. The Show/Hide methods and OnEnable
        /// use it when set and fall back to currentWindowAnimator otherwise.
        /// </summary>
        Animator nextWindowAnimator;
        Animator currentObjAnimator;
        Animator targetObjAnimator;
        /// <summary>
        /// Delay before hidden windows are deactivated. It is set in InitializeWindows, so it is 0
        /// until then.
        /// </summary>
        float animationTime = 0f;
        /// <summary>
        /// These four strings are state names passed to Animator.Play, so window and button
        /// animators need states with these names.
        /// </summary>
        string animationIn = "In";
        string animationOut = "Out";
        string hoverToPressed = "Hover to Pressed";
        string pressedToNormal = "Pressed to Normal";
        public bool altMode = false;

        void Awake()
        {
            // With an empty list there is no entry to show, and InitializeWindows indexes
            // windows[currentWindowIndex] directly.
            if (windows.Count == 0) { return; }
            InitializeWindows();
        }

        /// <summary>
        /// List order defines the indices used by every navigation method and by onWindowChange.
        /// </summary>
        public List<WindowItem> windows = new List<WindowItem>();
        public bool cullWindows = true;
        public bool initializeButtons = true;

        // Window Item
        [Serializable]
        public class WindowItem
        {
            /// <summary>
            /// Key used by OpenWindow and by the click listeners. When names repeat, the first
            /// matching entry is the one opened.
            /// </summary>
            public string windowName = "My Window";
            public GameObject windowObject;
            public GameObject buttonObject;
            /// <summary>
            /// When set, it becomes EventSystem.current.firstSelectedGameObject each time this
            /// entry is switched to.
            /// </summary>
            public GameObject firstSelected;
        }

        // Change Notifier
        [Serializable]
        public class WindowChangeEvent : UnityEvent<int> { }

        // Next Window
        public void NextWindow()
        {
            // Moves only when a later entry exists. With 4 windows, index 2 advances to 3, but
            // index 3 does nothing.
            if (currentWindowIndex <= windows.Count - 2)
            {
                // Stops a pending deactivation so that it restarts below with a fresh delay
                // instead of cutting short the window now playing Out.
                if (cullWindows) { StopCoroutine("OPDNLGIMNIG"); }
                currentWindow = windows[currentWindowIndex].windowObject;
                currentWindow.gameObject.SetActive(true);

                if (windows[targetWindowID].buttonObject != null)
                {
                    currentObj = windows[targetWindowID].buttonObject;
                    // Button of the following entry, read before targetWindowID is incremented
                    // below.
                    targetObj = windows[targetWindowID + 1].buttonObject;
                    currentObjAnimator = currentObj.GetComponent<Animator>();
                    currentObjAnimator.Play(pressedToNormal);
                }

                currentWindowAnimator = currentWindow.GetComponent<Animator>();
                currentWindowAnimator.Play(animationOut);
                // The outgoing animator is captured before the index changes. The incoming window
                // is then looked up at the new index.
                currentWindowIndex++;
                targetWindowID++;

                nextWindow = windows[currentWindowIndex].windowObject;
                nextWindow.gameObject.SetActive(true);
                nextWindowAnimator = nextWindow.GetComponent<Animator>();
                nextWindowAnimator.Play(animationIn);

                // With culling, the restarted coroutine later deactivates every other window,
                // including the one playing Out.
                if (cullWindows) { StartCoroutine("OPDNLGIMNIG"); }
                if (windows[currentWindowIndex].firstSelected != null) { EventSystem.current.firstSelectedGameObject = windows[currentWindowIndex].firstSelected; }
                if (targetObj != null)
                {
                    targetObjAnimator = targetObj.GetComponent<Animator>();
                    targetObjAnimator.Play(hoverToPressed);
                }

                onWindowChange.Invoke(currentWindowIndex);
            }
        }

        // Previous Window
        public void PrevWindow()
        {
            // Moves only when an earlier entry exists, so index 0 does nothing.
            if (currentWindowIndex >= 1)
            {
                if (cullWindows) { StopCoroutine("OPDNLGIMNIG"); }
                currentWindow = windows[currentWindowIndex].windowObject;
                currentWindow.gameObject.SetActive(true);

                if (windows[targetWindowID].buttonObject != null)
                {
                    currentObj = windows[targetWindowID].buttonObject;
                    targetObj = windows[targetWindowID - 1].buttonObject;
                    currentObjAnimator = currentObj.GetComponent<Animator>();
                    currentObjAnimator.Play(pressedToNormal);
                }

                currentWindowAnimator = currentWindow.GetComponent<Animator>();
                currentWindowAnimator.Play(animationOut);
                currentWindowIndex--;
                targetWindowID--;

                nextWindow = windows[currentWindowIndex].windowObject;
                nextWindow.gameObject.SetActive(true);
                nextWindowAnimator = nextWindow.GetComponent<Animator>();
                nextWindowAnimator.Play(animationIn);

                if (cullWindows) { StartCoroutine("OPDNLGIMNIG"); }
                if (windows[currentWindowIndex].firstSelected != null) { EventSystem.current.firstSelectedGameObject = windows[currentWindowIndex].firstSelected; }
                if (targetObj != null)
                {
                    targetObjAnimator = targetObj.GetComponent<Animator>();
                    targetObjAnimator.Play(hoverToPressed);
                }

                onWindowChange.Invoke(currentWindowIndex);
            }
        }

        // Open Window
        public void OpenWindow(string targetName)
        {
            for (int i = 0; i < windows.Count; i++)
            {
                // The first entry with a matching name wins.
                if (windows[i].windowName == targetName) { newWindowID = i; break; }
            }

            // Opening the window already shown does nothing and fires no onWindowChange event.
            if (newWindowID != currentWindowIndex)
            {
                if (cullWindows) { StopCoroutine("OPDNLGIMNIG"); }
                currentWindow = windows[currentWindowIndex].windowObject;
                // currentObj is replaced only when this entry has a button. Otherwise it keeps the
                // button from an earlier switch, which is then played back to normal below.
                if (windows[currentWindowIndex].buttonObject != null) { currentObj = windows[currentWindowIndex].buttonObject; }
                currentWindowIndex = newWindowID;
                nextWindow = windows[currentWindowIndex].windowObject;
                nextWindow.SetActive(true);
                currentWindowAnimator = currentWindow.GetComponent<Animator>();
                nextWindowAnimator = nextWindow.GetComponent<Animator>();
                currentWindowAnimator.Play(animationOut);
                nextWindowAnimator.Play(animationIn);

                if (cullWindows) { StartCoroutine("OPDNLGIMNIG"); }
                // Keeps targetWindowID equal to the new index so NextWindow and PrevWindow
                // continue from this entry.
                targetWindowID = newWindowID;
                if (windows[currentWindowIndex].firstSelected != null) { EventSystem.current.firstSelectedGameObject = windows[currentWindowIndex].firstSelected; }

                if (windows[targetWindowID].buttonObject != null)
                {
                    targetObj = windows[targetWindowID].buttonObject;
                    currentObjAnimator = currentObj.GetComponent<Animator>();
                    targetObjAnimator = targetObj.GetComponent<Animator>();
                    currentObjAnimator.Play(pressedToNormal);
                    targetObjAnimator.Play(hoverToPressed);
                }

                onWindowChange.Invoke(currentWindowIndex);
            }
        }

        // Open Window by Name
        public void OpenPanel(string targetName) { OpenWindow(targetName); }

        // Show current window
        public void ShowCurrentWindow()
        {
            if (nextWindowAnimator == null) { currentWindowAnimator.Play(animationIn); }
            else { nextWindowAnimator.Play(animationIn); }
        }

        // Hide current window
        public void HideCurrentWindow()
        {
            if (nextWindowAnimator == null) { currentWindowAnimator.Play(animationOut); }
            else { nextWindowAnimator.Play(animationOut); }
        }

        // Show current button
        public void ShowCurrentButton()
        {
            if (targetObjAnimator == null) { currentObjAnimator.Play(hoverToPressed); }
            else { targetObjAnimator.Play(hoverToPressed); }
        }

        // Hide current button
        public void HideCurrentButton()
        {
            if (targetObjAnimator == null) { currentObjAnimator.Play(pressedToNormal); }
            else { targetObjAnimator.Play(pressedToNormal); }
        }

        // Open First Tab
        public void OpenFirstTab()
        {
            // Away from the first entry, this plays the current window Out, moves to index 0 and
            // fires onWindowChange. At index 0 it only replays the In and pressed states, without
            // the event. No culling coroutine is started here, so the window being hidden stays
            // active after its Out state.
            if (currentWindowIndex != 0)
            {
                currentWindow = windows[currentWindowIndex].windowObject;
                currentWindowAnimator = currentWindow.GetComponent<Animator>();
                currentWindowAnimator.Play(animationOut);

                if (windows[currentWindowIndex].buttonObject != null)
                {
                    currentObj = windows[currentWindowIndex].buttonObject;
                    currentObjAnimator = currentObj.GetComponent<Animator>();
                    currentObjAnimator.Play(pressedToNormal);
                }

                currentWindowIndex = 0;
                targetWindowID = 0;
                currentWindow = windows[currentWindowIndex].windowObject;
                currentWindow.SetActive(true);
                currentWindowAnimator = currentWindow.GetComponent<Animator>();
                currentWindowAnimator.Play(animationIn);
                if (windows[currentWindowIndex].firstSelected != null) { EventSystem.current.firstSelectedGameObject = windows[currentWindowIndex].firstSelected; }

                if (windows[targetWindowID].buttonObject != null)
                {
                    currentObj = windows[targetWindowID].buttonObject;
                    currentObjAnimator = currentObj.GetComponent<Animator>();
                    currentObjAnimator.Play(hoverToPressed);
                }

                onWindowChange.Invoke(currentWindowIndex);
            }
            else if (currentWindowIndex == 0)
            {
                currentWindow = windows[currentWindowIndex].windowObject;
                currentWindowAnimator = currentWindow.GetComponent<Animator>();
                currentWindowAnimator.Play(animationIn);
                if (windows[currentWindowIndex].firstSelected != null) { EventSystem.current.firstSelectedGameObject = windows[currentWindowIndex].firstSelected; }

                if (windows[targetWindowID].buttonObject != null)
                {
                    currentObj = windows[targetWindowID].buttonObject;
                    currentObjAnimator = currentObj.GetComponent<Animator>();
                    currentObjAnimator.Play(hoverToPressed);
                }
            }
        }

        // Open Window by Index
        public void OpenWindowByIndex(int targetWindowID)
        {
            // Resolves the index to its entry's name and opens by that name, so with duplicate
            // names the first entry bearing it opens. With an empty list the loop never runs and
            // nothing happens.
            for (int i = 0; i < windows.Count; i++)
            {
                if (windows[i].windowName == windows[targetWindowID].windowName)
                {
                    OpenWindow(windows[targetWindowID].windowName);
                    return;
                }
            }
        }

        // Add New Item
        public void AddNewItem()
        {
            WindowItem newItem = new WindowItem();
            // Cloning needs a last entry that has a window. Otherwise a blank item with the
            // default name is added.
            if (windows.Count != 0 && windows[windows.Count - 1].windowObject != null)
            {
                int originID = windows.Count - 1;
                // Clones the child at index originID of the last window's parent, which need not
                // be that window itself. With three windows, originID is 2 and the copy is named
                // New Window 2.
                GameObject windowObj = Instantiate(windows[originID].windowObject.transform.parent.GetChild(originID).gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                windowObj.transform.SetParent(windows[originID].windowObject.transform.parent, false);
                windowObj.name = "New Window " + originID;
                newItem.windowName = "New Window " + originID;
                newItem.windowObject = windowObj;

                if (windows[originID].buttonObject != null)
                {
                    // Buttons are cloned the same way, taking the child at index originID of the
                    // last button's parent.
                    GameObject buttonObj = Instantiate(windows[originID].buttonObject.transform.parent.GetChild(originID).gameObject, new Vector3(0, 0, 0), Quaternion.identity);
                    buttonObj.transform.SetParent(windows[originID].buttonObject.transform.parent, false);
                    buttonObj.name = "New Window " + originID;
                    newItem.buttonObject = buttonObj;
                }
            }

            windows.Add(newItem);
        }

        // Adjust Window
        void OnEnable()
        {
            // Awake runs before the first OnEnable, so after initialization this replays the In
            // state of the last shown window, and its button's pressed state, each time the object
            // is enabled.
            if (overrideSwitch && nextWindowAnimator == null)
            {
                currentWindowAnimator.Play(animationIn);
                if (currentObjAnimator != null) { currentObjAnimator.Play(hoverToPressed); }
            }
            else if (overrideSwitch && nextWindowAnimator != null)
            {
                nextWindowAnimator.Play(animationIn);
                if (targetObjAnimator != null) { targetObjAnimator.Play(hoverToPressed); }
            }
        }

        // Initialize Windows
        public void InitializeWindows()
        {
            if (windows[currentWindowIndex].firstSelected != null) { EventSystem.current.firstSelectedGameObject = windows[currentWindowIndex].firstSelected; }
            if (windows[currentWindowIndex].buttonObject != null)
            {
                currentObj = windows[currentWindowIndex].buttonObject;
                currentObjAnimator = currentObj.GetComponent<Animator>();
                currentObjAnimator.Play(hoverToPressed);
            }

            currentWindow = windows[currentWindowIndex].windowObject;
            currentWindowAnimator = currentWindow.GetComponent<Animator>();
            currentWindowAnimator.Play(animationIn);
            onWindowChange.Invoke(currentWindowIndex);

            // altMode uses a fixed 0.3 second delay. Otherwise the delay is the clip length
            // MUIPInternalTools reports for the current window's animator.
            if (altMode) { animationTime = 0.3f; }
            else { animationTime = MUIPInternalTools.GetAnimatorClipLength(currentWindowAnimator, MUIPInternalTools.windowManagerStateName); }
            overrideSwitch = true;

            for (int i = 0; i < windows.Count; i++)
            {
                // With culling, all other windows are deactivated at once, so each entry's
                // windowObject must be assigned.
                if (i != currentWindowIndex && cullWindows)
                { windows[i].windowObject.SetActive(false); }

                if (windows[i].buttonObject != null && initializeButtons)
                {
                    // Declared inside the loop so each listener captures its own entry's name
                    // rather than a shared value.
                    string tempName = windows[i].windowName;
                    ButtonManager tempButton = windows[i].buttonObject.GetComponent<ButtonManager>();

                    if (tempButton != null)
                    {
                        // Clearing first keeps repeated calls to InitializeWindows from stacking
                        // duplicate OpenPanel listeners.
                        tempButton.onClick.RemoveAllListeners();
                        tempButton.onClick.AddListener(() => OpenPanel(tempName));
                    }
                }
            }
        }

        /// <summary>
        /// Waits animationTime in real time, unaffected by Time.timeScale, so Out animations can
        /// finish. It then deactivates every window except the one at currentWindowIndex as that
        /// index stands when the wait ends.
        /// </summary>
        IEnumerator OPDNLGIMNIG()
        {
            yield return new WaitForSecondsRealtime(animationTime);

            for (int i = 0; i < windows.Count; i++)
            {
                if (i != currentWindowIndex) { windows[i].windowObject.SetActive(false); }
            }
        }
    }
}
