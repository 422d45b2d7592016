/*
 * Declares user32 and gdi32 entry points with no logic of their own, so callers own every handle
 * involved. CreateRoundRectRgn returns a GDI region handle that stays allocated until DeleteObject
 * releases it.
 */
using System;
using System.Runtime.InteropServices;

namespace LorlaTor
{
    /// <summary>
    /// The user32 and gdi32 calls the borderless windows make: dragging, DPI awareness and rounded
    /// regions.
    /// </summary>
    public static class Win32
    {
        /// <summary>
        /// Native code fills this struct by position, so the fields must stay in the order left,
        /// top, right, bottom. Right and bottom are edge coordinates, not a width and a height.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        [DllImport("user32.dll")]
        public static extern bool SetProcessDPIAware();

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, uint msg, uint wParam, uint lParam);

        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(IntPtr hWnd, ref RECT rect);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateRoundRectRgn(int left, int top, int right, int bottom, int widthEllipse, int heightEllipse);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr handle);
    }
}
