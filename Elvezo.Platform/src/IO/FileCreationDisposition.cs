using System;

namespace Elvezo.Platform.IO {
	/// <summary>
	/// No member has the value zero, so a default-initialised value matches none of these.
	/// </summary>
	[Serializable]
	public enum FileCreationDisposition {
		/// <summary>Creates a new file. Function fails if specified file exists.</summary>
		CreateNew   = 1,
		/// <summary>Creates a new file. If file exists will be overwritten.</summary>
		CreateAlways = 2,
		/// <summary>Opens a file. Function fails if file does not exist.</summary>
		OpenExisting = 3,
		/// <summary>Opens a file, always.</summary>
		OpenAlways   = 4,
		/// <summary>Opens a file and truncates it to zero length. File must already exist.</summary>
		TruncateExisting = 5
	}
}
