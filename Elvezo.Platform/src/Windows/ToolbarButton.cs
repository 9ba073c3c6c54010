/*
 * Managed form of the native TBBUTTON. A C# struct keeps its fields in declared order, and the
 * IntPtr fields take the process pointer size.
 */
using System;

namespace Elvezo.Platform.Windows
{
    /// <summary>
    /// Native TBBUTTON: one toolbar button.
    /// </summary>
    public struct ToolbarButton
    {
        public int iBitmap;
        public int idCommand;
        public byte fsState;
        public byte fsStyle;
        public byte bReserved1;
        public byte bReserved2;
        public IntPtr dwData;
        public IntPtr iString;
    }
}
