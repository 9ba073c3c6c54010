using System;

namespace Elvezo.Platform.Shell {
	[Serializable]
	public enum ShellFileInfoFlags {
		SHGFI_ATTRIBUTES = 0x000000800,     // get attributes
		SHGFI_ATTR_SPECIFIED = 0x000020000, // get attributes specified in dwAttributes
		SHGFI_DISPLAYNAME = 0x000000200,    // get display name
		SHGFI_EXETYPE = 0x000002000,        // return exe type
		SHGFI_ICON = 0x000000100,           // get icon
		SHGFI_ICONLOCATION = 0x000001000,   // get icon location
		/// <summary>
		/// SHGFI_LARGEICON is zero, so large icons are the default whenever SHGFI_SMALLICON is not
		/// set; a bitwise AND test for it never succeeds.
		/// </summary>
		SHGFI_LARGEICON = 0x000000000,      // get large icon
		SHGFI_LINKOVERLAY = 0x000008000,    // put a link overlay on icon
		SHGFI_OPENICON = 0x000000002,       // get open icon
		SHGFI_PIDL = 0x000000008,           // pszPath is a pidl
		SHGFI_SELECTED = 0x000010000,       // show icon in selected state
		SHGFI_SHELLICONSIZE = 0x000000004,  // get shell size icon
		SHGFI_SMALLICON = 0x000000001,      // get small icon
		SHGFI_SYSICONINDEX = 0x000004000,   // get system icon index
		SHGFI_TYPENAME = 0x000000400,       // get type name
		SHGFI_USEFILEATTRIBUTES = 0x000000010       // use passed dwFileAttribute
	}
}
