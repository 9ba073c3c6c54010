// \Elvezo.Platform\Windows\.Code\Shell\ShellFileInfo.cs
using System;

namespace Elvezo.Platform.Shell {
	/// <summary>
	/// When hIcon is filled in, the caller owns that icon handle and must destroy it.
	/// </summary>
	public struct ShellFileInfo {
        public nint hIcon;
        public int iIcon;
        public uint dwAttributes;
        public string szDisplayName;
        public string szTypeName;
	}

}
