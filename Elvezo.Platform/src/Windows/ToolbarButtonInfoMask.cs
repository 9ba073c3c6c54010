/*
 * Bits for toolbar button info that mark which fields are valid. They combine with OR; for
 * example, TBIF_TEXT | TBIF_STATE is 6.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Flags]
    public enum ToolbarButtonInfoMask
    {
        TBIF_IMAGE = 1,
        TBIF_TEXT = 2,
        TBIF_STATE = 4,
        TBIF_STYLE = 8,
        TBIF_COMMAND = 32, // 0x00000020
        TBIF_SIZE = 64, // 0x00000040
    }
}
