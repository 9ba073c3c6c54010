namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Handler of a chosen <see cref="MenuCommand"/>; sender is the command.
	/// </summary>
	public delegate void MenuCommandEventHandler(object sender, MenuCommandEventArgs e);
}
