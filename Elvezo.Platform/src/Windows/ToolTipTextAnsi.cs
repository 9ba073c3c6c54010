/*
 * Tooltip text notification data: the header, a text pointer, an inline 80-character buffer, a
 * resource instance and flags.
 */
using System.Runtime.InteropServices;

namespace Elvezo.Platform.Windows
{
    public struct ToolTipTextAnsi
    {
        public NotifyMessage hdr;
        public nint lpszText;
        /// <summary>
        /// SizeConst 80 makes the marshaler lay szText out as a fixed 80-character array inside the
        /// struct rather than as a pointer.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szText;
        public nint hinst;
        public ToolTipFlags uFlags;
    }
}
