using System.ComponentModel;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// A drop-down menu of command bar items. Put its <see cref="CommandBarItem.ToolStripItem"/> on
	/// a MenuStrip (or into another menu) to show it; items added to <see cref="Items"/> appear in
	/// its drop-down in the same order.
	/// </summary>
	public class CommandBarMenu : CommandBarItem
	{
		private readonly CommandBarItemCollection _items;
		private string _group = "";

		public CommandBarMenu()
			: this(null)
		{
		}

		public CommandBarMenu(string text)
			: base(new ToolStripMenuItem(text))
		{
			_items = new CommandBarItemCollection(this);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public CommandBarItemCollection Items
		{
			get { return _items; }
		}

		/// <summary>
		/// The group of actions the menu shows; a panel fills it with its toolbar buttons of the
		/// same Group.
		/// </summary>
		[DefaultValue("")]
		public string Group
		{
			get { return _group; }
			set { _group = value; }
		}

		internal ToolStripItemCollection DropDownItems
		{
			get { return ((ToolStripMenuItem)ToolStripItem).DropDownItems; }
		}
	}
}
