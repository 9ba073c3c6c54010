/*
 * Indexes for the window long get and set calls. Negative values select fixed window fields, and
 * non-negative values are byte offsets into extra window memory.
 */
using System;

namespace Elvezo.Platform.Windows
{
    [Serializable]
    public enum SetWindowLongValues
    {
        ExtendedStyle = -20, // 0xFFFFFFEC
        Style = -16, // 0xFFFFFFF0
        WindowProcedure = -4, // 0xFFFFFFFC
        ApplicationInstanceHandle = -6, // 0xFFFFFFFA
        Identifier = -12, // 0xFFFFFFF4
        DialogProcedure = 4,
        DialogMessageResult = 0,
    }
}
