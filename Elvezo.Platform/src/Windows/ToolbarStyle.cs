/*
 * Toolbar window style bits from 256 to 32768, combined with OR into the window style. For
 * example, TBSTYLE_FLAT | TBSTYLE_LIST gives 6144.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Flags]
    public enum ToolbarStyle
    {
        TBSTYLE_TOOLTIPS = 256, // 0x00000100
        TBSTYLE_WRAPABLE = 512, // 0x00000200
        TBSTYLE_ALTDRAG = 1024, // 0x00000400
        TBSTYLE_FLAT = 2048, // 0x00000800
        TBSTYLE_LIST = 4096, // 0x00001000
        TBSTYLE_CUSTOMERASE = 8192, // 0x00002000
        TBSTYLE_REGISTERDROP = 16384, // 0x00004000
        TBSTYLE_TRANSPARENT = 32768, // 0x00008000
    }
}
