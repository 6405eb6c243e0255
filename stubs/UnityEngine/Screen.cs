// Stand-in for Unity's Screen, Display, DisplayInfo, Resolution, FullScreenMode, Cursor, QualitySettings,
// Physics and GUIUtility. One fixed 1920x1080 display; the window starts at 1920x1080 and SetResolution changes
// the reported size. The clipboard (GUIUtility.systemCopyBuffer) is kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FullScreenMode { ExclusiveFullScreen = 0, FullScreenWindow = 1, MaximizedWindow = 2, Windowed = 3 }

    public struct Resolution
    {
        public int width, height;
    }

    public struct DisplayInfo
    {
        public string name;
        public int width, height;
    }

    public class Display
    {
        public const int SystemWidth = 1920, SystemHeight = 1080;
    }

    public static class Screen
    {
        private static int w = Display.SystemWidth, h = Display.SystemHeight;
        private static FullScreenMode mode = FullScreenMode.Windowed;
        private static Vector2Int windowPosition = Vector2Int.zero;
        private static readonly DisplayInfo display = new DisplayInfo { name = "Display 1", width = Display.SystemWidth, height = Display.SystemHeight };

        public static int width => w;
        public static int height => h;
        public static bool fullScreen
        {
            get => mode != FullScreenMode.Windowed;
            set => mode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed;
        }
        public static Resolution currentResolution => new Resolution { width = Display.SystemWidth, height = Display.SystemHeight };
        public static Vector2Int mainWindowPosition => windowPosition;

        public static void SetResolution(int width, int height, bool fullscreen) =>
            SetResolution(width, height, fullscreen ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed);
        public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
        {
            w = width;
            h = height;
            mode = fullscreenMode;
        }

        // A fresh start of the program: the full-size window, windowed, at the origin.
        internal static void Reset() => (w, h, mode, windowPosition) = (Display.SystemWidth, Display.SystemHeight, FullScreenMode.Windowed, Vector2Int.zero);

        public static void GetDisplayLayout(List<DisplayInfo> displayLayout)
        {
            displayLayout.Clear();
            displayLayout.Add(display);
        }

        public static AsyncOperation MoveMainWindowTo(ref DisplayInfo display, Vector2Int position)
        {
            windowPosition = position;
            var done = new AsyncOperation();
            // The move is already complete when it is returned here, whereas Unity's operation
            // finishes later.
            done.Complete();
            return done;
        }
    }

    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        /// <summary>
        /// The empty body leaves the cursor unchanged, unlike Unity, which shows the texture as the
        /// cursor.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The level stays 5 in this stub, unlike Unity, where it follows the quality level in use.
        /// </summary>
        private static int level = 5;
        public static int vSyncCount { get; set; } = 1;
        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
    }

    public static class Physics
    {
        public static bool autoSimulation { get; set; } = true;
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = "";
    }
}
