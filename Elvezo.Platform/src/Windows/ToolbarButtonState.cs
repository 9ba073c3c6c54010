/*
 * Toolbar button state bits packed into one byte. All eight bits are used, so any combination
 * fits; for example, enabled and checked together are 4 | 1 = 5.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Flags]
    public enum ToolbarButtonState : byte
    {
        TBSTATE_CHECKED = 1,
        TBSTATE_PRESSED = 2,
        TBSTATE_ENABLED = 4,
        TBSTATE_HIDDEN = 8,
        TBSTATE_INDETERMINATE = 16, // 0x10
        TBSTATE_WRAP = 32, // 0x20
        TBSTATE_ELLIPSES = 64, // 0x40
        TBSTATE_MARKED = 128, // 0x80
    }
}
