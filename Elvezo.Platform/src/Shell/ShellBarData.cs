// \Elvezo.Platform\Windows\.Code\Shell\ShellBarData.cs
using System;

using Elvezo.Platform.Windows;

namespace Elvezo.Platform.Shell {
		/// <summary>
		/// Appbar message record laid out in declared field order: cbSize, window handle, callback
		/// message, edge, rectangle and lParam.
		/// </summary>
		public struct ShellBarData
		{
		public int cbSize;
		public IntPtr hWnd;
		public int uCallbackMessage;
		public ShellBarPosition uEdge;
		public WindowsRect rc;
		public int lParam;
	}
}
