/*
 * Keeps the player window at least minWidth by minHeight and remembers the last windowed size, so
 * leaving full screen can restore it. Start records the current size and mode, re-applies them
 * through ApplyFullScreenSettings, and lists the connected displays in the debug text. Each frame,
 * Update raises a too-small width and then height, moves the window back to where it was, and
 * refreshes the remembered size only while windowed. ToggleWindowMode reads and writes that same
 * remembered size when it switches modes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

public class WindowsManager : MonoBehaviour {

    [SerializeField]
    private int minWidth = 1280;
    [SerializeField]
    private int minHeight = 720;
    /// <summary>
    /// Last windowed size. Update stores it only when not full screen, and ToggleWindowMode
    /// restores it on leaving full screen.
    /// </summary>
    private int LastWidth, LastHeight;
    /// <summary>
    /// Full-screen state seen on the previous frame, so a mode change with no size change still
    /// triggers a new snapshot.
    /// </summary>
    private bool WasFullScreen;

    public TextMeshProUGUI debugTextMesh;


    // Start is called before the first frame update
    void Start() {
        // Set before ApplyFullScreenSettings runs, because that method re-applies these fields as
        // the resolution and mode.
        LastWidth = Screen.width;
        LastHeight = Screen.height;
        WasFullScreen = Screen.fullScreen;

        ApplyFullScreenSettings();

        List<DisplayInfo> displays = new List<DisplayInfo>();
        Screen.GetDisplayLayout(displays);

        debugTextMesh.text = "";
        for (int i = 0; i < displays.Count; i++)
        {
            debugTextMesh.text += displays[i].name + " " + displays[i].width + " " + displays[i].height + "\n";
        }
    }

    // Update is called once per frame
    private void Update() {
        int width = Screen.width;
        int height = Screen.height;
        Vector2Int screenPos = Screen.mainWindowPosition;
        List<DisplayInfo> displays = new List<DisplayInfo>();

        Screen.GetDisplayLayout(displays);
        // Width and height are checked separately, and the height branch reuses the already
        // clamped width. A 1000x600 window therefore becomes 1280x600 and then 1280x720.
        if (width < minWidth)
        {
            debugTextMesh.text = "WindowsManager.Update: Screen width before change: " + width + " Min width " + minWidth + " screenPos: " + screenPos + "\n";
            width = Mathf.Max(width, minWidth);
            Screen.SetResolution(width, height, Screen.fullScreen);
            debugTextMesh.text += "WindowsManager.Update: Screen Width after change" + width + " screenPos after: " + Screen.mainWindowPosition;
            if (displays.Count > 0)
            {
                var display = displays[0];
                // SetResolution can shift the window, so it is moved back to its position from
                // before the change on the first listed display.
                Screen.MoveMainWindowTo(ref display, screenPos);
            }
        }
        if (height < minHeight)
        {
            debugTextMesh.text = "WindowsManager.Update: Screen height before change: " + height + " Min height " + minHeight + " screenPos: " + screenPos + "\n";
            height = Mathf.Max(height, minHeight);
            Screen.SetResolution(width, height, Screen.fullScreen);
            debugTextMesh.text += "WindowsManager.Update: Screen height before change: " + height + " Min height " + minHeight + " screenPos: " + screenPos;
            if (displays.Count > 0)
            {
                var display = displays[0];
                Screen.MoveMainWindowTo(ref display, screenPos);
            }
        }

        // The size is taken only while windowed: it is what ToggleWindowMode restores when leaving
        // full screen.
        if (width != LastWidth || height != LastHeight || WasFullScreen != Screen.fullScreen)
        {
            // In full screen the size is the display's, and storing it would overwrite the
            // windowed size.
            if (!Screen.fullScreen)
            {
                LastWidth = width;
                LastHeight = height;
            }
            WasFullScreen = Screen.fullScreen;
        }
    }

    public void ToggleWindowMode()
    {
        // Applied before the switch, so the switch's own SetResolution is the last one this frame.
        ApplyFullScreenSettings();
        if (Screen.fullScreen)
        {
            Screen.fullScreen = false;
            Screen.SetResolution(LastWidth, LastHeight, false);
        }
        else
        {
            // Stored again at the switch, so the restore uses the size at that moment even if
            // Update has not yet seen it.
            LastWidth = Screen.width;
            LastHeight = Screen.height;
            Screen.fullScreen = true;
            // currentResolution gives the display's current mode, so full screen fills the
            // monitor.
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
    }

    public void CloseWindow()
    {
        Application.Quit();
    }

    public void MinimizeWindow()
    {
    }

    private void ApplyFullScreenSettings()
    {
        // Found by reflection, so the call runs only when Screen exposes a public static method
        // with this name and is skipped otherwise.
        MethodInfo showCursor = typeof(Screen).GetMethod("SetShowCursorDuringFullScreen", BindingFlags.Static | BindingFlags.Public);
        if (showCursor != null)
        {
            showCursor.Invoke(null, new object[] { false });
        }
        // The explicit (int, int, bool) signature selects one SetResolution overload, which
        // re-applies the remembered size and mode.
        MethodInfo setResolution = typeof(Screen).GetMethod("SetResolution", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(int), typeof(int), typeof(bool) }, null);
        if (setResolution != null)
        {
            setResolution.Invoke(null, new object[] { LastWidth, LastHeight, WasFullScreen });
        }
    }
}
