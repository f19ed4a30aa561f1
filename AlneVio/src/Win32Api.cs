/*
 * Exposes user32's ReleaseCapture and SendMessage as static methods. They load only where user32
 * exists.
 */
using System;
using System.Runtime.InteropServices;

namespace AlneVio
{
    /// <summary>
    /// user32调用，只能在Windows上使用
    /// </summary>
    public class Win32Api
    {
        [DllImport("user32")]
        public static extern bool ReleaseCapture();

        [DllImport("user32")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
    }
}
