/*
 * Extended toolbar style bits held in one byte, sent with TB_SETEXTENDEDSTYLE and combined with
 * OR.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Flags]
    public enum ToolbarStyleEx : byte
    {
        TBSTYLE_EX_DRAWDDARROWS = 1,
        TBSTYLE_EX_MIXEDBUTTONS = 8,
        TBSTYLE_EX_HIDECLIPPEDBUTTONS = 16, // 0x10
        TBSTYLE_EX_DOUBLEBUFFER = 128, // 0x80
    }
}
