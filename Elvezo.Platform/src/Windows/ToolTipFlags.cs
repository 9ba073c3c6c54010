/*
 * Bit values of the Win32 tool tip TTF_ flags; [Flags] lets them be combined with | and printed as
 * a list of names.
 */
using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Tool tip flags (TTF_*).
    /// </summary>
    [Flags]
    public enum ToolTipFlags
    {
        IdIsHwnd = 0x0001,
        CenterTip = 0x0002,
        RtlReading = 0x0004,
        Subclass = 0x0010,
        Track = 0x0020,
        Absolute = 0x0080,
        Transparent = 0x0100,
        DiSetItem = 0x8000
    }
}
