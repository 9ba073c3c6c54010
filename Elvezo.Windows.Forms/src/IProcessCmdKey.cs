using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Layout item that handles keyboard shortcuts; <see cref="LayoutBar.ProcessShortcuts"/> asks
	/// each enabled, visible top-level item in turn.
	/// </summary>
	public interface IProcessCmdKey
	{
		/// <summary>
		/// Returns true when the keys were handled, which stops the search.
		/// </summary>
		bool ProcessCmdKey(Keys keys);
	}
}
