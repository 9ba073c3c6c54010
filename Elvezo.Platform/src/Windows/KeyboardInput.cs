// \Elvezo.Platform\Windows\.Code\Windows\KeyboardInput.cs
using System;

namespace Elvezo.Platform.Windows {
		/// <summary>
		/// Structs default to sequential layout; field order and sizes must match the native
		/// layout, and IntPtr follows the process pointer size.
		/// </summary>
		public struct KeyboardInput
		{
		/// <summary>
		/// Type comes first, ahead of the key data, as the native input record expects. It is
		/// pointer-sized because the key data starts at the native union's pointer alignment.
		/// </summary>
		public IntPtr	Type;
		public ushort	VirtualKey;		// Virtual-key code. This member can be any one of the virtual-key codes 
										// that are defined in Winuser.h. If the dwFlags member specifies KEYEVENTF_UNICODE, 
										// wVk must be 0.
		public ushort	ScanCode;		// Hardware scan code for the key. If dwFlags specifies KEYEVENTF_UNICODE, 
										// wScan specifies a Unicode character which is to be sent to the foreground application.
		public uint	  Flags;		 // Specifies various aspects of a keystroke. This member can be certain 
										// combinations of the following values. 
		public uint	  Time;			// Time stamp for the event, in milliseconds. If this parameter is zero, 
										// the system will provide its own time stamp.
		public IntPtr ExtraInfo;		// Additional information associated with the keyboard message.
		private uint	Padding1;		// The native record is as long as its largest member, the mouse input,
		private uint	Padding2;		// which is 8 bytes longer than the keyboard input.
	}
}
