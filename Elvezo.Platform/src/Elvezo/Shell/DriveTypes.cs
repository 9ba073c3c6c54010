/*
 * Windows drive kinds as bit flags, each being 1 shifted left by the matching RawDriveType value,
 * e.g. Fixed 3 gives 0x8.
 */
using System;

namespace Elvezo.Shell
{
    [Flags]
    [Serializable]
    public enum DriveTypes : int
    {
		Unknown = 0x0001,
		NotRootDir = 0x0002,
		Removable = 0x0004,
		Fixed = 0x0008,
		Remote = 0x0010,
		CDRom = 0x0020,
		RamDisk = 0x0040
	}
}
