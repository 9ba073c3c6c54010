/*
 * Negative indexes into fixed window fields for the window long calls. Style at -16 and StyleEx at
 * -20 read the two style words.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Serializable]
    public enum WindowLongOffset
    {
        WindowProcedure = -4, // 0xFFFFFFFC
        ModuleHandle = -6, // 0xFFFFFFFA
        ParentWindowHandle = -8, // 0xFFFFFFF8
        Id = -12, // 0xFFFFFFF4
        Style = -16, // 0xFFFFFFF0
        StyleEx = -20, // 0xFFFFFFEC
        UserData = -21, // 0xFFFFFFEB
    }
}
