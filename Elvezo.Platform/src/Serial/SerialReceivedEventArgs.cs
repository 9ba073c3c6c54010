using System;

namespace Elvezo.Platform.Serial {
	/// <summary>Arguments of the SerialReceivedEventHandler event.</summary>
	public class SerialReceivedEventArgs : EventArgs {
	}
}
