namespace Elvezo.Platform.Serial {
	/// <summary>Handshke protocall</summary>
	public enum Handshake {
		/// <summary>No handshake.</summary>
		None =	   0,
		/// <summary>The communication port uses XOn/XOff handshake.</summary>
		XOnXOff =	0x1,
		/// <summary>The port uses RTS handshake</summary>
		RequestToSend =  0x2,
		/// <summary>The port uses RTS and XOn/XOff handshake</summary>
		RequestToSendXOnXOff = 0x3
	}

}
