/*
 * Toolbar button style bits in one byte. BTNS_BUTTON is zero, so a plain button is the default
 * when no other bit is set.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Flags]
    public enum ToolbarButtonStyle : byte
    {
        BTNS_BUTTON = 0,
        BTNS_SEP = 1,
        BTNS_CHECK = 2,
        BTNS_GROUP = 4,
        /// <summary>
        /// Combines check and group: 2 | 4 = 6.
        /// </summary>
        BTNS_CHECKGROUP = 6,
        BTNS_DROPDOWN = 8,
        BTNS_AUTOSIZE = 16, // 0x10
        BTNS_NOPREFIX = 32, // 0x20
        BTNS_SHOWTEXT = 64, // 0x40
        BTNS_WHOLEDROPDOWN = 128, // 0x80
    }
}
