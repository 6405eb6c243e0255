/*
 * Declares Win32 interop for subclassing a window. A replacement window procedure rewrites the
 * minimum tracking size in WM_GETMINMAXINFO from _offsetX and _offsetY, and passes every other
 * message to the previous procedure. A wrapper picks the pointer-sized or the 32-bit SetWindowLong
 * entry point based on process bitness.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public static class WindowSubclassHelper
{
    /// <summary>
    /// Field order mirrors the Win32 MINMAXINFO layout of five POINTs, which PtrToStructure and
    /// StructureToPtr depend on.
    /// </summary>
    private struct MinMaxInfo
    {
        public PointInt Reserved;
        public PointInt MaxSize;
        public PointInt MaxPosition;
        public PointInt MinTrackSize;
        public PointInt MaxTrackSize;
    }

    private delegate IntPtr WindowProcDelegate(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

    private struct PointInt
    {
        public int X;
        public int Y;
    }

    private const int UnsetValue = -1;
    /// <summary>
    /// Sent to a window when its size or position is about to change, with lParam pointing at a
    /// MINMAXINFO.
    /// </summary>
    private const uint WM_GETMINMAXINFO = 36u;
    /// <summary>
    /// Index that SetWindowLong uses to replace a window's procedure.
    /// </summary>
    private const int GWLP_WNDPROC = -4;
    private static int _offsetX;
    private static int _offsetY;
    private static bool APP_FOCUSED;
    private static HandleRef windowHandle;
    private static IntPtr oldWndProc;
    private static IntPtr NewWndProc;
    private static WindowProcDelegate windowProcDelegate;

    [DllImport("user32.dll")]
    private static extern IntPtr GetActiveWindow();

    [DllImport("user32.dll")]
    private static extern IntPtr CallWindowProcA(IntPtr prevWndProc, IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll")]
    private static extern IntPtr DefWindowProcA(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll")]
    private static extern int SetWindowLong(HandleRef hwnd, int index, int dwNewLong);

    [DllImport("user32.dll")]
    private static extern IntPtr SetWindowLongPtr(HandleRef hwnd, int index, IntPtr dwNewLong);

    public static void SetMinTrackSize(int minWidth, int minHeight)
    {
    }

    public static void ResetWindowState()
    {
    }

    private static IntPtr WindowProc(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam)
    {
        // enforce the minimum track size when the window is resized
        if (msg != WM_GETMINMAXINFO)
        {
            return CallWindowProcA(oldWndProc, hwnd, msg, wParam, lParam);
        }
        // Copies the native structure into managed memory, overwrites only MinTrackSize, then
        // writes it back in place; false means the old native block holds nothing that needs
        // freeing.
        MinMaxInfo minMaxInfo = (MinMaxInfo)Marshal.PtrToStructure(lParam, typeof(MinMaxInfo));
        minMaxInfo.MinTrackSize = new PointInt { X = _offsetX, Y = _offsetY };
        Marshal.StructureToPtr(minMaxInfo, lParam, false);
        return DefWindowProcA(hwnd, msg, wParam, lParam);
    }

    private static IntPtr SetWindowLongWrapper(HandleRef hwnd, int index, IntPtr dwNewLong)
    {
        // An 8-byte IntPtr means a 64-bit process, where SetWindowLongPtr is the pointer-wide
        // entry point; in a 32-bit process, ToInt32 fits the whole pointer.
        if (IntPtr.Size == 8)
        {
            return SetWindowLongPtr(hwnd, index, dwNewLong);
        }
        return new IntPtr(SetWindowLong(hwnd, index, dwNewLong.ToInt32()));
    }
}
