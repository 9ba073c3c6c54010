using System;
using System.Runtime.InteropServices;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Windows hook calls. Windows only.
    /// </summary>
    public static class WindowsHook
    {
        /// <summary>
        /// Hook callback. It must return the result of CallNextHookEx unless it swallows the event.
        /// The caller keeps the delegate alive for as long as the hook is installed.
        /// </summary>
        public delegate IntPtr HookProcedure(int code, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Installs the hook. Module zero with a thread id hooks that thread only. Returns the hook
        /// handle, or zero on failure.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr SetWindowsHookEx(HookType hookType, HookProcedure procedure, IntPtr module, int threadId);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool UnhookWindowsHookEx(IntPtr hook);

        [DllImport("user32.dll")]
        public static extern IntPtr CallNextHookEx(IntPtr hook, int code, IntPtr wParam, IntPtr lParam);
    }
}
