namespace Elvezo.Platform.Serial {
	/// <summary>Communication errors</summary>
	public enum SerialErrors {
		/// <summary>The hardware detected a framing error.</summary>
		Frame = 0x8,
		/// <summary>A character-buffer overrun has occurred. The next character is  lost.</summary>
		Overrun = 0x2,
		/// <summary>An input buffer overflow has occurred. There is either no room in the input buffer, or a character was received after the end-of-file (EOF) character.</summary>
		RxOver = 0x1,
		/// <summary>The hardware detected a parity error.</summary>
		RxParity = 0x4,
		/// <summary>An output buffer overflow has occurred. There is no room in the output buffer, while trying to add a character.</summary>
		TxFull = 0x100,
	}
}
