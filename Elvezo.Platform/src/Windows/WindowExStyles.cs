using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Extended window style bits (CreateParams.ExStyle).
    /// </summary>
    [Serializable]
    [Flags]
    public enum WindowExStyles
    {
        /// <summary>The window stays above all windows that are not topmost.</summary>
        WS_EX_TOPMOST = 0x00000008,
        /// <summary>A click does not activate the window, and it gets no taskbar button by default.</summary>
        WS_EX_NOACTIVATE = 0x08000000,
    }
}
