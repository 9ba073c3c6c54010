/*
 * Win32 GetWindow relation codes, set explicitly, so their listed order does not affect their
 * values.
 */
using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Specifies the windows' relation.
    /// </summary>
    [Serializable]
    public enum WindowsRelations : uint
    {
        Child = 5,
        EnabledPopup = 6,
        First = 0,
        Last = 1,
        Next = 2,
        Previous = 3,
        Owner = 4
    }
}
