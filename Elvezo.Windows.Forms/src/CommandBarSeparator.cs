using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// A separating line between command bar entries.
	/// </summary>
	public class CommandBarSeparator : CommandBarItem
	{
		public CommandBarSeparator()
			: base(new ToolStripSeparator())
		{
		}
	}
}
