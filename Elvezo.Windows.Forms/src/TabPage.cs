namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// A page of the Elvezo <see cref="TabControl"/>.
	/// </summary>
	public class TabPage : System.Windows.Forms.TabPage
	{
		public TabPage()
		{
		}

		public TabPage(string text)
			: base(text)
		{
		}
	}
}
