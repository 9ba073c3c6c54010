using System;

namespace Elvezo.Platform.Serial {
	/// <summary>Arguments of the SerialErrorEventHandler event.</summary>
	public class SerialErrorEventArgs : EventArgs {
	}
}
