/*
 * Notification icon record: the caller fills the window and icon handles, the Flags bits marking
 * which members to use, and the text fields. The text fields marshal inline as fixed arrays of
 * 128, 256 and 64 characters.
 */
using System;
using System.Runtime.InteropServices;

namespace Elvezo.Platform.Shell {
	public struct NotifyIconData {
        public uint StructureSize;
        public nint WindowHandle;
        public uint IconId;
        public NotifyDataFlags Flags;
        public uint CallbackMessage;
        public nint IconHandle;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string TipText;
        public NotifyIconState State;
        public NotifyIconState StateMask;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string InfoText;
        public uint Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string InfoTitle;
        public NotifyInfoStyle InfoStyle;
	}
}
