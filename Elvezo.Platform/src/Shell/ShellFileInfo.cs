// \Elvezo.Platform\Windows\.Code\Shell\ShellFileInfo.cs
using System;
using System.Runtime.InteropServices;

namespace Elvezo.Platform.Shell {
	/// <summary>
	/// File information record: icon handle and index, attributes, then display and type names. The
	/// names marshal inline as fixed arrays of 260 and 80 characters.
	/// </summary>
	public struct ShellFileInfo {
        public nint hIcon;
        public int iIcon;
        public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
	}

}
