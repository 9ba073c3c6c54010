using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Item states of a custom draw notification (CDIS_*).
    /// </summary>
    [Flags]
    public enum CustomDrawItemState
    {
        Selected = 0x0001,
        Grayed = 0x0002,
        Disabled = 0x0004,
        Checked = 0x0008,
        Focus = 0x0010,
        Default = 0x0020,
        Hot = 0x0040,
        Marked = 0x0080,
        Indeterminate = 0x0100
    }
}
