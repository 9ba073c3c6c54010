/*
 * Mouse tracking request bits. Cancel is the top bit, 0x80000000, which exceeds the int range and
 * so needs the unsigned underlying type.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Serializable]
    public enum TrackerEventFlags : uint
    {
        Hover = 1,
        Leave = 2,
        Query = 1073741824, // 0x40000000
        Cancel = 2147483648, // 0x80000000
        NonClient = 16, // 0x00000010
    }
}
