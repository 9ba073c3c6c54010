namespace Elvezo.Platform.Gdi {
	/// <summary>
	/// Structs default to sequential layout, so this field order is the order native code reads.
	/// </summary>
	public struct WindowsBrush
	{
		/// <summary>Style of the brush.</summary>
		public uint Style;
		/// <summary>Color, if brush has one.</summary>
		public uint Color;
		/// <summary>Hatch data.</summary>
		public uint Hatch;
	}
}
