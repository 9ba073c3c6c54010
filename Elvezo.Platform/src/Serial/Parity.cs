namespace Elvezo.Platform.Serial {
	/// <summary>Parity checking</summary>
	public enum Parity {
		/// <summary>No parity checking.</summary>
		None = 0,
		/// <summary>The sum of ones in the data is odd.</summary>
		Odd = 1,
		/// <summary>The sum of ones in the data is even.</summary>
		Even = 2,
		/// <summary>The mark parity bit is always 1.</summary>
		Mark = 3,
		/// <summary>The space parity bit is always 0.</summary>
		Space = 4
	}
}
