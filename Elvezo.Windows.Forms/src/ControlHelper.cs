using System;
using System.Drawing;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Colour helpers for painting controls.
	/// </summary>
	public static class ControlHelper
	{
		/// <summary>
		/// Subtracts amount from each of the red, green and blue channels, stopping at 0; alpha is
		/// kept. For example 40 turns (240, 240, 240) into (200, 200, 200).
		/// </summary>
		public static Color GetBlackenedColor(int amount, Color color)
		{
			return Color.FromArgb(color.A,
				Math.Max(0, color.R - amount),
				Math.Max(0, color.G - amount),
				Math.Max(0, color.B - amount));
		}
	}
}
