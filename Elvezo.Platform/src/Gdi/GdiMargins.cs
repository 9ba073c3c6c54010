/*
 * Four int margins marshaled in declared order: left, right, top, then bottom.
 */
using System.Runtime.InteropServices;

namespace Elvezo.Platform.Gdi {
	[StructLayout(LayoutKind.Sequential)]
		public struct GdiMargins
	{
		public int cxLeftWidth;
		public int cxRightWidth;
		public int cyTopHeight;
		public int cyBottomHeight;
	}
}
