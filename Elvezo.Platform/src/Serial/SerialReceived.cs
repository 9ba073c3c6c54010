namespace Elvezo.Platform.Serial {
	/// <summary>Signals communication events like when data is available or EOF is received.</summary>
	public enum SerialReceived
	{
		/// <summary>Any characters were received and placed in the input buffer.</summary>
		ReceivedChars = 1,
		/// <summary>The EOF character was received and placed in the input buffer.</summary>
		EofReceived = 2
	}
}
