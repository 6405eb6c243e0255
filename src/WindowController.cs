/*
 * Drives the Win32 window of the Unity player through user32 calls: it changes the frame style,
 * changes how the window is shown, and moves or resizes it. Every public method looks up its
 * target afresh with GetActiveWindow, so the result depends on which window is active for the
 * calling thread at that moment. Style-writing methods store a value with SetWindowLong and then
 * set the shared static WindowVisible flag. Move methods read the current outer rectangle and
 * reposition relative to its top-left corner. Several methods only delegate to ApplyStyleHidden or
 * ApplyStyleVisibleC.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class WindowController {
    /// <summary>
    /// The final argument chooses whether the window is repainted after it is moved or resized.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "MoveWindow")]
    static extern bool MoveWindowNative(System.IntPtr hwnd, int x, int y, int width, int height, bool repaint);

    [DllImport("user32.dll", EntryPoint = "ShowWindow")]
    static extern bool ShowWindowNative(System.IntPtr hwnd, int command);

    /// <summary>
    /// Every caller discards the return value, so WindowVisible is updated whatever the call
    /// returns.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
    static extern int SetWindowLong(System.IntPtr hwnd, int index, uint value);

    /// <summary>
    /// This returns a null handle when the calling thread has no active window, and every method
    /// passes that handle straight on.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetActiveWindow")]
    static extern System.IntPtr GetActiveWindow();

    /// <summary>
    /// The struct must keep RECT's layout, which is four ints in Left, Top, Right, Bottom order,
    /// because the native call fills it by position.
    /// </summary>
    [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
    static extern bool GetWindowRect(System.IntPtr hwnd, out WindowRect rect);
    /// <summary>
    /// Index -16 selects the window style value that SetWindowLong overwrites.
    /// </summary>
    const int GWL_STYLE = -16;
    const int SW_MINIMIZE = 6;
    const int SW_MAXIMIZE = 3;
    const int SW_RESTORE = 9;
    const uint WS_VISIBLE = 0x10000000;
    const uint WS_POPUP = 0x80000000;
    const uint WS_BORDER = 0x00800000;
    const uint WS_OVERLAPPED = 0x00000000;
    const uint WS_CAPTION = 0x00C00000;
    const uint WS_SYSMENU = 0x00080000;
    const uint WS_THICKFRAME = 0x00040000;
    const uint WS_MINIMIZEBOX = 0x00020000;
    const uint WS_MAXIMIZEBOX = 0x00010000;
    /// <summary>
    /// Together these flags give a standard framed window with a title bar, system menu, sizing
    /// border, and minimize and maximize boxes.
    /// </summary>
    const uint WS_OVERLAPPEDWINDOW = WS_OVERLAPPED | WS_CAPTION | WS_SYSMENU | WS_THICKFRAME | WS_MINIMIZEBOX | WS_MAXIMIZEBOX;
    /// <summary>
    /// This flag holds only what the last style method wrote. Nothing here reads it back from the
    /// OS, and the move and show methods leave it untouched.
    /// </summary>
    public static bool WindowVisible = true;
    struct WindowRect {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
    /// <summary>
    /// This delegates to ApplyStyleVisibleC, so it writes the framed style and sets WindowVisible
    /// to true.
    /// </summary>
    public static void ShowFrameDefault() {
        ApplyStyleVisibleC();
    }

    public static void EnableFrameStyleA() {
        SetWindowLong(GetActiveWindow(), -41, 86u);
        WindowVisible = true;
    }

    /// <summary>
    /// Take offset (10.7, 5) with the window's top-left corner at (100, 200). The casts truncate
    /// 10.7 to 10, giving x=110 and y=195. Because screen y grows downward, a positive offset.y
    /// moves the window up. Width and height replace the current size rather than keeping it.
    /// </summary>
    public static void MoveWindowOffset(Vector2 offset, int width, int height) {
        System.IntPtr hwnd = GetActiveWindow();
        WindowRect rect;
        GetWindowRect(hwnd, out rect);
        int x = rect.Left + (int)offset.x;
        int y = rect.Top - (int)offset.y;
        MoveWindowNative(hwnd, x, y, width, height, false);
    }

    /// <summary>
    /// This follows the same arithmetic as MoveWindowOffset, but it asks the native call to repaint
    /// after the move.
    /// </summary>
    public static void MoveWindowOffsetRepaint(Vector2 offset, int width, int height) {
        System.IntPtr hwnd = GetActiveWindow();
        WindowRect rect;
        GetWindowRect(hwnd, out rect);
        int x = rect.Left + (int)offset.x;
        int y = rect.Top - (int)offset.y;
        MoveWindowNative(hwnd, x, y, width, height, true);
    }

    /// <summary>
    /// The command value 44 is passed unchanged to ShowWindow.
    /// </summary>
    public static void ShowWindowCommand44() {
        ShowWindowNative(GetActiveWindow(), 44);
    }

    /// <summary>
    /// Command 1 is SW_SHOWNORMAL.
    /// </summary>
    public static void ShowWindowNormal() {
        ShowWindowNative(GetActiveWindow(), 1);
    }

    public static void ApplyStyleVisibleB() {
        SetWindowLong(GetActiveWindow(), -106, 0xFFFFFFAF);
        WindowVisible = true;
    }

    /// <summary>
    /// Writing WS_POPUP with WS_VISIBLE drops the caption, border, system menu and sizing frame.
    /// WindowVisible becomes false even though the written style keeps WS_VISIBLE set.
    /// </summary>
    public static void ApplyStyleHidden() {
        SetWindowLong(GetActiveWindow(), GWL_STYLE, WS_POPUP | WS_VISIBLE);
        WindowVisible = false;
    }

    /// <summary>
    /// This minimizes the window and leaves WindowVisible unchanged.
    /// </summary>
    public static void MinimizeWindow() {
        ShowWindowNative(GetActiveWindow(), SW_MINIMIZE);
    }

    public static void MaximizeWindow() {
        ShowWindowNative(GetActiveWindow(), SW_MAXIMIZE);
    }

    public static void ApplyStyleHiddenB() {
        // WS_OVERLAPPED is zero, so the value written is 128+32+2 = 162.
        SetWindowLong(GetActiveWindow(), -54, WS_OVERLAPPED + (uint)(128 + 32 + 2));
        WindowVisible = false;
    }

    public static void ApplyStyleHiddenC() {
        SetWindowLong(GetActiveWindow(), 2, 0xFFFFFFBB);
        WindowVisible = false;
    }

    /// <summary>
    /// Command 2 is SW_SHOWMINIMIZED.
    /// </summary>
    public static void MinimizeNoActivate() {
        ShowWindowNative(GetActiveWindow(), 2);
    }

    /// <summary>
    /// This delegates to ApplyStyleHidden.
    /// </summary>
    public static void HideFrame() {
        ApplyStyleHidden();
    }

    public static void MoveWindowAtOrigin(Vector2 offset, int width, int height) {
        System.IntPtr hwnd = GetActiveWindow();
        WindowRect rect;
        GetWindowRect(hwnd, out rect);
        int x = rect.Left + (int)offset.x;
        int y = rect.Top - (int)offset.y;
        MoveWindowNative(hwnd, x, y, width, height, false);
    }

    /// <summary>
    /// Command 8 is SW_SHOWNA.
    /// </summary>
    public static void ShowNoActivateCommand() {
        ShowWindowNative(GetActiveWindow(), 8);
    }

    public static void ShowFrame() {
        ApplyStyleVisibleC();
    }

    public static void MoveWindowAtOriginRepaint(Vector2 offset, int width, int height) {
        System.IntPtr hwnd = GetActiveWindow();
        WindowRect rect;
        GetWindowRect(hwnd, out rect);
        int x = rect.Left + (int)offset.x;
        int y = rect.Top - (int)offset.y;
        MoveWindowNative(hwnd, x, y, width, height, true);
    }

    /// <summary>
    /// Command 4 is SW_SHOWNOACTIVATE.
    /// </summary>
    public static void ShowInactive() {
        ShowWindowNative(GetActiveWindow(), 4);
    }

    public static void ApplyStyleHiddenD() {
        SetWindowLong(GetActiveWindow(), -111, 0xFFFFFF63);
        WindowVisible = false;
    }

    /// <summary>
    /// This delegates to ApplyStyleHidden, so the window ends up with the borderless popup style.
    /// </summary>
    public static void ResetFrame() {
        ApplyStyleHidden();
    }

    public static void ApplyStyleHiddenE() {
        SetWindowLong(GetActiveWindow(), -41, 0xFFFFFFC9);
        WindowVisible = false;
    }

    public static void MoveWindowBounded(Vector2 offset, int width, int height) {
        System.IntPtr hwnd = GetActiveWindow();
        WindowRect rect;
        GetWindowRect(hwnd, out rect);
        int x = rect.Left + (int)offset.x;
        int y = rect.Top - (int)offset.y;
        MoveWindowNative(hwnd, x, y, width, height, false);
    }

    /// <summary>
    /// SW_RESTORE brings a minimized or maximized window back to its earlier size and position.
    /// </summary>
    public static void RestoreWindow() {
        ShowWindowNative(GetActiveWindow(), SW_RESTORE);
    }

    public static void MaximizeWindowB() {
        ShowWindowNative(GetActiveWindow(), SW_MAXIMIZE);
    }

    /// <summary>
    /// ShowFrame, ShowFrameDefault and RestoreFrame all route here; this is the framed counterpart
    /// to ApplyStyleHidden.
    /// </summary>
    public static void ApplyStyleVisibleC() {
        SetWindowLong(GetActiveWindow(), GWL_STYLE, WS_VISIBLE | WS_OVERLAPPEDWINDOW);
        WindowVisible = true;
    }

    public static void ApplyStyleVisibleD() {
        SetWindowLong(GetActiveWindow(), -43, 0xFFFFFFDA);
        WindowVisible = true;
    }

    public static void MaximizeWindowC() {
        ShowWindowNative(GetActiveWindow(), SW_MAXIMIZE);
    }

    public static void ShowWindowNormalB() {
        ShowWindowNative(GetActiveWindow(), 1);
    }

    /// <summary>
    /// This repaints after moving and uses the same offset arithmetic as MoveWindowOffset.
    /// </summary>
    public static void MoveWindowBoundedRepaint(Vector2 offset, int width, int height) {
        System.IntPtr hwnd = GetActiveWindow();
        WindowRect rect;
        GetWindowRect(hwnd, out rect);
        int x = rect.Left + (int)offset.x;
        int y = rect.Top - (int)offset.y;
        MoveWindowNative(hwnd, x, y, width, height, true);
    }

    public static void ShowNoActivateCommandB() {
        ShowWindowNative(GetActiveWindow(), 8);
    }

    public static void MaximizeWindowD() {
        ShowWindowNative(GetActiveWindow(), SW_MAXIMIZE);
    }

    public static void ApplyStyleHiddenF() {
        // WS_OVERLAPPED is zero, so the value written is 32+16+4+2+1 = 55.
        SetWindowLong(GetActiveWindow(), -40, WS_OVERLAPPED + (uint)(32 + 16 + 4 + 2 + 1));
        WindowVisible = false;
    }

    public static void ShowNoActivateCommandC() {
        ShowWindowNative(GetActiveWindow(), 8);
    }

    public static void MoveWindowRepaintAlt(Vector2 offset, int width, int height) {
        System.IntPtr hwnd = GetActiveWindow();
        WindowRect rect;
        GetWindowRect(hwnd, out rect);
        int x = rect.Left + (int)offset.x;
        int y = rect.Top - (int)offset.y;
        MoveWindowNative(hwnd, x, y, width, height, true);
    }

    public static void ApplyStyleVisibleE() {
        SetWindowLong(GetActiveWindow(), -82, 0xFFFFFFCF);
        WindowVisible = true;
    }

    /// <summary>
    /// Command 0 is SW_HIDE. It hides the window without changing WindowVisible.
    /// </summary>
    public static void HideWindowCommand() {
        ShowWindowNative(GetActiveWindow(), 0);
    }

    public static void MaximizeWindowE() {
        ShowWindowNative(GetActiveWindow(), SW_MAXIMIZE);
    }

    public static void MoveWindowPlain(Vector2 offset, int width, int height) {
        System.IntPtr hwnd = GetActiveWindow();
        WindowRect rect;
        GetWindowRect(hwnd, out rect);
        int x = rect.Left + (int)offset.x;
        int y = rect.Top - (int)offset.y;
        MoveWindowNative(hwnd, x, y, width, height, false);
    }

    /// <summary>
    /// This delegates to ApplyStyleHidden.
    /// </summary>
    public static void HideFrameB() {
        ApplyStyleHidden();
    }

    /// <summary>
    /// The negative command value -119 is passed unchanged to ShowWindow.
    /// </summary>
    public static void ShowWindowCommandNeg() {
        ShowWindowNative(GetActiveWindow(), -119);
    }

    /// <summary>
    /// This delegates to ApplyStyleVisibleC.
    /// </summary>
    public static void RestoreFrame() {
        ApplyStyleVisibleC();
    }

    public static void HideWindowCommandB() {
        ShowWindowNative(GetActiveWindow(), 0);
    }

    public static void ApplyStyleHiddenH() {
        SetWindowLong(GetActiveWindow(), -22, 0xFFFFFFD0);
        WindowVisible = false;
    }

    public static void MinimizeWindowB() {
        ShowWindowNative(GetActiveWindow(), SW_MINIMIZE);
    }

    /// <summary>
    /// The command value 57 is passed unchanged to ShowWindow.
    /// </summary>
    public static void ShowWindowCommand57() {
        ShowWindowNative(GetActiveWindow(), 57);
    }

    public static void ApplyStyleVisibleF() {
        SetWindowLong(GetActiveWindow(), -37, 0xFFFFFF8A);
        WindowVisible = true;
    }

    public static void MinimizeWindowC() {
        // This uses the same SW_MINIMIZE call as MinimizeWindow and MinimizeWindowB.
        ShowWindowNative(GetActiveWindow(), SW_MINIMIZE);
    }
}
