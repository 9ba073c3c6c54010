using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Special insert-after handles of SetWindowPos.
    /// </summary>
    public static class WindowPosition
    {
        /// <summary>HWND_TOPMOST: places the window above all windows that are not topmost, and keeps it there.</summary>
        public static readonly IntPtr HandleTopmost = new IntPtr(-1);
    }
}
