/*
 * Placement flag bits for WindowPlacement.Flags, combined with OR; for example, 1 | 2 = 3.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Serializable]
    [Flags]
    public enum WindowPlacementFlags
    {
        SetMinimizedPosition = 1,
        RestoreToMaximized = 2,
        AsyncWindowPlacement = 4,
    }
}
