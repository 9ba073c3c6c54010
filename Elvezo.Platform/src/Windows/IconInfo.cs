using System;

namespace Elvezo.Platform.Windows {
	/// <summary>Information about an icon or a cursor.</summary>
		public struct IconInfo
		{
		/// <summary>If <c>true</c>, indicates that this is an icon, 
		/// otherwise, it is a cursor.</summary>
		public int fIcon;
		/// <summary>X-axis of hotspot for a cursor.</summary>
		public int xHotspot;
		/// <summary>Y-axis of hotspot for a cursor.</summary>
		public int yHotspot;
		/// <summary>Handle to icon or cursor bitmask.</summary>
		public IntPtr hbmMask;
		/// <summary>Handle to icon or cursor color bitmap.</summary>
		public IntPtr hbmColor;
	}
}
