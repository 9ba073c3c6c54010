/*
 * Drive kind codes numbered 0 to 6, as returned by the Win32 GetDriveType call.
 */
using System;

namespace Elvezo.Shell
{
    [Serializable]
    public enum RawDriveType : int
    {
		Unknown = 0,
		NotRootDir = 1,
		Removable = 2,
		Fixed = 3,
		Remote = 4,
		CDRom = 5,
		RamDisk = 6
	}
}
