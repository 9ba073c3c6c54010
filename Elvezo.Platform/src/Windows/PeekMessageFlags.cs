using System;

namespace Elvezo.Platform.Windows {
	[Serializable]
	public enum PeekMessageFlags
	{
		/// <summary>
		/// NoRemove is zero, so leaving out Remove keeps the message in the queue.
		/// </summary>
		NoRemove = 0x00000000,/// Messages are not removed from the queue.
		Remove   = 0x00000001,/// Messages are removed from the queue after processing by PeekMessage. 
		NoYeild  = 0x00000002 /// Prevents the system from releasing any thread that is waiting for the caller to go idle.
	}
}
