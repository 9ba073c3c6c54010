/*
 * Resource identifiers of the standard Win32 system cursors, passed as the cursor name when
 * loading a shared system cursor.
 */
using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// API enum for cursors.
    /// </summary>
    [Serializable]
    public enum WindowsCursor : uint
    {
        Arrow = 32512,
        IBeam = 32513,
        Wait = 32514,
        Crosshair = 32515,
        UpArrow = 32516,
        /// <summary>
        /// Obsolete with error set to true, so any code naming Size or Icon fails to compile.
        /// </summary>
        [Obsolete("use SizeAll", true)]
        Size = 32640,
        [Obsolete("use Arrow", true)]
        Icon = 32641,
        SizeNWSE = 32642,
        SizeNESW = 32643,
        SizeWE = 32644,
        SizeNS = 32645,
        SizeAll = 32646,
        No = 32648,
        Hand = 32649,
        ApplicationStarting = 32650,
        Help = 32651
    }
}
