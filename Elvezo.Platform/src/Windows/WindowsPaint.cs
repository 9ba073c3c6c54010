/*
 * Win32 PAINTSTRUCT layout filled by BeginPaint, so the field order and sizes must stay as they
 * are.
 */
using System.Runtime.InteropServices;

namespace Elvezo.Platform.Windows
{
	/// <summary>
	/// Holds informaton to paint in a window.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct WindowsPaint
    {
        public nint DC;

        /// <summary>
        /// Marshalled by default as a 4-byte Win32 BOOL.
        /// </summary>
        public bool EraseBackground;

        public WindowsRect PaintRectangle;

        public int fRestore;

        public int fIncUpdate;

        /// <summary>
        /// The four 8-byte reserved fields together span the structure's 32 reserved bytes.
        /// </summary>
        public long Reserved1;

        public long Reserved2;

        public long Reserved3;

        public long Reserved4;
    }
}
