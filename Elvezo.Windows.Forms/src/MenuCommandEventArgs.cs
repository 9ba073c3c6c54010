using System;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Data of a <see cref="MenuCommandEventHandler"/> call; the command itself is the sender.
	/// </summary>
	public class MenuCommandEventArgs : EventArgs
	{
	}
}
