namespace Elvezo.Platform.Serial {
	/// <summary>Stop bits</summary>
	public enum StopBits {
		/// <summary>1 stop bit.</summary>
		One = 1,
		/// <summary>1.5 stop bits.</summary>
		OnePointFive = 3,
		/// <summary>2 stop bit.</summary>
		Two = 2
	}
}
