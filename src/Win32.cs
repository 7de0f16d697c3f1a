/*
 * Starts the screensaver at once by sending the desktop window the system command SC_SCREENSAVE,
 * the same request Windows makes when the idle timeout expires.
 */
using System;
using System.Runtime.InteropServices;

namespace WhileAwayWpf
{
    class Win32
    {
        [DllImport("user32.dll")]
        static extern IntPtr GetDesktopWindow();
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern int SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);
        const int WM_SYSCOMMAND = 0x112;
        const int SC_SCREENSAVE = 0xF140;

        public static void ActivateScreensaver()
        {
            IntPtr hWnd = GetDesktopWindow();
            SendMessage(hWnd, WM_SYSCOMMAND, SC_SCREENSAVE, 0);
        }
    }
}
