namespace Elvezo.Platform.Serial {
	/// <summary>Handles received data.</summary>
	public delegate void SerialReceivedEventHandler(object sender, SerialReceivedEventArgs e);
}
