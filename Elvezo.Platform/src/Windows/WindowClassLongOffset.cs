/*
 * Negative indexes that select window class fields for the class long get and set calls. For
 * example, -12 reads the cursor handle and -26 reads the class style.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Serializable]
    public enum WindowClassLongOffset
    {
        MenuName = -8,
        BackgroundBrushHandle = -10, // 0xFFFFFFF6
        CursorHandle = -12, // 0xFFFFFFF4
        IconHandle = -14, // 0xFFFFFFF2
        ModuleHandle = -16, // 0xFFFFFFF0
        WindowExtraSize = -18, // 0xFFFFFFEE
        ClassExtraSize = -20, // 0xFFFFFFEC
        WindowProcedure = -24, // 0xFFFFFFE8
        Style = -26, // 0xFFFFFFE6
        Atom = -32, // 0xFFFFFFE0
    }
}
