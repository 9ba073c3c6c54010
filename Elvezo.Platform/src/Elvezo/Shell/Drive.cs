using System.Collections.Generic;
using System.IO;

namespace Elvezo.Shell
{
    /// <summary>
    /// Drive lookup through System.IO.DriveInfo, so it needs no Win32 call.
    /// </summary>
    public static class Drive
    {
        /// <summary>
        /// Returns the root names of the drives whose type bit is set in types, in the order
        /// DriveInfo lists them. The bit of a drive is 1 shifted left by its DriveType, whose codes
        /// equal RawDriveType.
        /// </summary>
        public static string[] GetDrives(DriveTypes types)
        {
            List<string> drives = new List<string>();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                DriveTypes bit = (DriveTypes)(1 << (int)drive.DriveType);
                if ((types & bit) != 0)
                    drives.Add(drive.Name);
            }
            return drives.ToArray();
        }
    }
}
