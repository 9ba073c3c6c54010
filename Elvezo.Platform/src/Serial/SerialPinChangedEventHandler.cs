namespace Elvezo.Platform.Serial {
	/// <summary>Handles a change of a pin/lead.</summary>
	public delegate void SerialPinChangedEventHandler(object sender, SerialPinChangedEventArgs e);
}
