/*
 * Access-right bits for files, directories and pipes; several names share one value because the
 * same bit means different things for each kind of object.
 */
using System;

namespace Elvezo.Platform.IO {
	[Serializable]
	[Flags]
	public enum FileAccessRights {
		ReadData		= 0x00000001,
		ListDirectory	 = 0x00000001,
		WriteData		= 0x00000002,
		AddFile		  = 0x00000002,
		AppendData	   = 0x00000004,
		AddSubdirectory  = 0x00000004,
		CreatePipeInstance= 0x00000004,
		ReadAttributes   = 0x00000080,
		ReadExtendedAttrbiutes  = 0x00000008,
		WriteAttributes  = 0x00000100,
		WriteExtendedAttrbiutes = 0x00000010,
		Execute		  = 0x00000020,
		Traverse		 = 0x00000020,
		DeleteChild	  = 0x00000040,
		All			  = 0x01F01FF,
		/// <summary>
		/// 0x80000000 is outside int range, so it is cast unchecked into a negative value.
		/// </summary>
		GenericRead	  = unchecked((int)0x80000000),
		GenericWrite	 = 0x40000000,
		GenericExecute   = 0x20000000,
		GenericAll	   = 0x10000000
	}
}
