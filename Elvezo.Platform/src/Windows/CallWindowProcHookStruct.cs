// \Elvezo.Platform\Windows\.Code\Windows\CallWindowProcHookStruct.cs
using System;

namespace Elvezo.Platform.Windows {
	// Windows version of C structure for a call
		public struct CallWindowProcHookStruct
		{
		/// <summary>The LPARAM value associated with the message.</summary>
		public int lParam;
		/// <summary>The WPARAM value associated with the message.</summary>
		public int wParam;
		/// <summary>The message being sent.</summary>
		public int Message;
		/// <summary>The handle of the window to receive the message.</summary>
		public IntPtr Handle; 
	}
}
