namespace Elvezo.Platform.Serial {
	/// <summary>Signals the changed output pin/lead.</summary>
	public enum SerialPinChanges {
		/// <summary>A line break was detected on input.</summary>
		Break = 0x40,
		/// <summary>The CD (receive line signal detect) signal changed state.</summary>
		CDChanged = 0x20,
		/// <summary>The CTS (clear-to-send) signal changed state.</summary>
		CtsChanged = 0x8,
		/// <summary>The DSR (data-set-ready) signal changed state.</summary>
		DsrChanged = 0x10,
		/// <summary>The ring indicator state has been trailing edge detected.</summary>
		Ring = 0x100,
	}
}
