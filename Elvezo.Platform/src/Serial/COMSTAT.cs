/*
 * Serial status: Flags holds the native bitfields packed into one 32-bit word, followed by the
 * input and output queue byte counts.
 */
using System;

namespace Elvezo.Platform.Serial {
	// == COMSTAT ==============================================================
	// Description: Communication status
	// =========================================================================
	internal struct COMSTAT
	{
		public UInt32 Flags;
		public UInt32 cbInQue;
		public UInt32 cbOutQue;
	}

}
