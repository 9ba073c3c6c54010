/*
 * Window show commands numbered 0 to 11. They are also used as the show state field of
 * WindowPlacement.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Serializable]
    public enum ShowWindowStyle : short
    {
        Hide = 0,
        ShowNormal = 1,
        ShowMinimized = 2,
        ShowMaximized = 3,
        ShowNoActivate = 4,
        Show = 5,
        Minimize = 6,
        ShowMinimizedNoActivate = 7,
        ShowNormalNoActivate = 8,
        Restore = 9,
        ShowDefault = 10,
        ForceMinimize = 11,
    }
}
