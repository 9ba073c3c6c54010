/*
 * Flags for showing a popup menu. Several names equal zero, so they are defaults that take effect
 * whenever no other bit of their group is set.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Flags]
    public enum TrackMenuStyles : uint
    {
        TPM_LEFTBUTTON = 0,
        TPM_RIGHTBUTTON = 2,
        TPM_LEFTALIGN = 0,
        /// <summary>
        /// The alignment groups are horizontal 0, 4, 8 and vertical 0, 16, 32. For example,
        /// TPM_CENTERALIGN | TPM_VCENTERALIGN gives 20.
        /// </summary>
        TPM_CENTERALIGN = 4,
        TPM_RIGHTALIGN = 8,
        TPM_TOPALIGN = 0,
        TPM_VCENTERALIGN = 16, // 0x00000010
        TPM_BOTTOMALIGN = 32, // 0x00000020
        TPM_HORIZONTAL = 0,
        TPM_VERTICAL = 64, // 0x00000040
        TPM_NONOTIFY = 128, // 0x00000080
        /// <summary>
        /// With this bit set, the chosen item's command comes back as the call's result instead of
        /// being posted as a message.
        /// </summary>
        TPM_RETURNCMD = 256, // 0x00000100
        TPM_RECURSE = 1,
        TPM_HORPOSANIMATION = 1024, // 0x00000400
        TPM_HORNEGANIMATION = 2048, // 0x00000800
        TPM_VERPOSANIMATION = 4096, // 0x00001000
        TPM_VERNEGANIMATION = 8192, // 0x00002000
        TPM_NOANIMATION = 16384, // 0x00004000
        TPM_LAYOUTRTL = 32768, // 0x00008000
    }
}
