namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// The Elvezo tab control: the Windows Forms one under the Elvezo name, so settings code
	/// (Jacar's WindowSettings) can tell tab controls whose pages it saves.
	/// </summary>
	public class TabControl : System.Windows.Forms.TabControl
	{
	}
}
