using System;

namespace Elvezo.Platform.Shell {
	[Serializable]
	[Flags]
	public enum NotifyDataFlags {
		/// <summary>
		/// Each flag marks which NotifyIconData fields are valid for the call.
		/// </summary>
		CallbackMessage = 0x00000001,
		Icon = 0x00000002,
		Tip = 0x00000004,
		IconState = 0x00000008,				 // Shell32.dll version 6.0 and later
		Info = 0x00000010,					  // Shell32.dll version 5.0 and later
	}
}
