/*
 * Scroll bar window style bits. Several names alias the same value, so what an alignment bit means
 * depends on the orientation and size-box bits.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Flags]
    public enum ScrollBarStyles : uint
    {
        /// <summary>
        /// This value is zero, so horizontal is the default and cannot be detected with a bitwise
        /// AND.
        /// </summary>
        SBS_HORZ = 0,
        SBS_VERT = 1,
        SBS_TOPALIGN = 2,
        SBS_LEFTALIGN = 2,
        SBS_BOTTOMALIGN = 4,
        SBS_RIGHTALIGN = 4,
        SBS_SIZEBOXTOPLEFTALIGN = 2,
        SBS_SIZEBOXBOTTOMRIGHTALIGN = 4,
        SBS_SIZEBOX = 8,
        SBS_SIZEGRIP = 16, // 0x00000010
    }
}
