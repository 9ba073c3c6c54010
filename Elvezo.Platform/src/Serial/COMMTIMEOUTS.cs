namespace Elvezo.Platform.Serial {
	// == COMMTIMEOUTS =========================================================
	// Description: Max timeout of the communication of 
	//				the serial communication
	// =========================================================================
	internal struct COMMTIMEOUTS
	{
		/// <summary>
		/// Field order mirrors the native structure; reordering breaks the marshalling of all five
		/// timeouts.
		/// </summary>
		public int ReadIntervalTimeout;
		/// <summary>
		/// Total read timeout is multiplier times bytes requested plus constant, e.g. 10 × 50 + 100
		/// = 600 ms.
		/// </summary>
		public int ReadTotalTimeoutMultiplier;
		public int ReadTotalTimeoutConstant;
		public int WriteTotalTimeoutMultiplier;
		public int WriteTotalTimeoutConstant;
	}
}
