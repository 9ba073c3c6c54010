using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Flags of SetWindowPos.
    /// </summary>
    [Serializable]
    [Flags]
    public enum SetWindowPosFlags
    {
        /// <summary>Keeps the current size; cx and cy are ignored.</summary>
        NOSIZE = 0x0001,
        /// <summary>Does not activate the window.</summary>
        NOACTIVATE = 0x0010,
    }
}
