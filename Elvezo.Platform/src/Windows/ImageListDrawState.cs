namespace Elvezo.Platform.Windows {
	/// <summary>States of an image list.</summary>
	public enum ImageListDrawState {
		/// <summary>
		/// ILS_NORMAL is zero; the other states are separate bits that may be combined.
		/// </summary>
		ILS_NORMAL				   = 0x00000000, /// The normal state.
		ILS_GLOW					= 0x00000001, /// Gradually lightens the image by blending it with the highlight color. 
		ILS_SHADOW				  = 0x00000002, /// Gradually darkens the image by blending it with the system's default shadow color. 
		ILS_SATURATE				= 0x00000004, /// Allows full saturation of color on aplha blended images.
		ILS_ALPHA				   = 0x00000008  /// Allows the operation to be alphablended.
	};
}
