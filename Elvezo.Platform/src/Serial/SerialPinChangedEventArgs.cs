using System;

namespace Elvezo.Platform.Serial {
	/// <summary>Arguments of the SerialPinChangedEventHandler event.</summary>
	public class SerialPinChangedEventArgs : EventArgs {
	}
}
