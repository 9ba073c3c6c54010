// \Elvezo.Platform\Windows\.Code\Windows\MouseHookStruct.cs
using System;

namespace Elvezo.Platform.Windows {
	// Windows version of C structure for a call
		public struct MouseHookStruct
		{
		/// <summary>Position of the cursor, in screen coordinates.</summary>
		public WindowsPoint Point;
		/// <summary>Window handle to the window that will receive the mouse message.</summary>
		public IntPtr Handle;
		/// <summary>Hit-test code.</summary>
		public HitTestCode HitTestCode;
		/// <summary>Extra information, associated with the message.</summary>
		public int ExtraInfo; 
	}
}
