namespace Elvezo.Platform.Serial {
	/// <summary>Handles a communication error.</summary>
	public delegate void SerialErrorEventHandler(object sender, SerialErrorEventArgs e);
}
