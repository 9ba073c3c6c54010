namespace Elvezo.Platform.Windows {
	/// <summary>Style of image list item to be drawn on screen.</summary>
	public enum ImageListDrawStyle {
		ILD_NORMAL		   = 0x00000000,	/// Normal item.
		ILD_TRANSPARENT	  = 0x00000001,	/// Item is drawn using background blending.
		ILD_MASK			= 0x00000010,	/// Item is drawn using mask.
		ILD_IMAGE		   = 0x00000020,	/// Item is drawn using image.
		ILD_ROP			 = 0x00000040,	/// Reserved.
		ILD_BLEND25		 = 0x00000002,	/// Blending factor 25%.
		ILD_BLEND50		 = 0x00000004,	/// Blending factor 50%.
		ILD_PRESERVEALPHA	= 0x00001000,	/// Reserved.
		ILD_SCALE		   = 0x00002000,	/// Scale up.
		ILD_DPISCALE		= 0x00004000,	/// Scale accordingly to DPI.
		/// <summary>
		/// ILD_BLEND, ILD_FOCUS and ILD_SELECTED share values with others, so ToString may show any
		/// name with the same value.
		/// </summary>
		ILD_BLEND			= ILD_BLEND50,	/// Blending factor 50%.
		ILD_FOCUS			= ILD_BLEND25,	/// Blending factor 25%.
		ILD_SELECTED		= ILD_BLEND50,	/// Blending factor 50%.
		/// <summary>
		/// Bits 8 to 11 hold an overlay index shifted left by 8, e.g. overlay 2 is 0x0200.
		/// </summary>
		ILD_OVERLAYMASK	 = 0x00000F00
	}
}
