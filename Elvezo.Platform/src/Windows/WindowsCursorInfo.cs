using System.Runtime.InteropServices;

namespace Elvezo.Platform.Windows
{
    /// <summary>
	/// Holds information for cursor. [API structure]
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct WindowsCursorInfo
    {
        /// <summary>
        /// Set cbSize to the size of this struct before calling GetCursorInfo, or the call fails.
        /// </summary>
        public int cbSize;

        public int flags;

        /// <summary>
        /// nint keeps the handle pointer-sized in both 32-bit and 64-bit processes.
        /// </summary>
        public nint hCursor;

        public WindowsPoint ptScreenPos;
    }
}
