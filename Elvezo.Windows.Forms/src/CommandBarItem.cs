using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// An entry of a command bar menu. Each item is shown through a Windows Forms tool strip item
	/// (<see cref="ToolStripItem"/>), which a host puts on its MenuStrip or ToolStrip; the command
	/// bar item keeps its own Tag and visibility.
	/// </summary>
	[ToolboxItem(false), DesignTimeVisible(false)]
	public abstract class CommandBarItem : Component
	{
		private readonly ToolStripItem _toolStripItem;
		private bool _visible = true;
		private object _tag;

		protected CommandBarItem(ToolStripItem toolStripItem)
		{
			if (toolStripItem == null)
				throw new ArgumentNullException("toolStripItem");
			_toolStripItem = toolStripItem;
			// Lets a host go back from the strip item it sees to this item.
			_toolStripItem.Tag = this;
		}

		/// <summary>
		/// The Windows Forms item that shows this one.
		/// </summary>
		[Browsable(false)]
		public ToolStripItem ToolStripItem
		{
			get { return _toolStripItem; }
		}

		[DefaultValue(null)]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>
		/// Whether the item is meant to be shown. Unlike ToolStripItem.Visible it reads back what
		/// was set, also while the menu is closed.
		/// </summary>
		[DefaultValue(true)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				_visible = value;
				_toolStripItem.Available = value;
			}
		}

		public virtual string Text
		{
			get { return _toolStripItem.Text; }
			set { _toolStripItem.Text = value; }
		}

		public Image Image
		{
			get { return _toolStripItem.Image; }
			set { _toolStripItem.Image = value; }
		}

		[DefaultValue(true)]
		public bool Enabled
		{
			get { return _toolStripItem.Enabled; }
			set { _toolStripItem.Enabled = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_tag = null;
				_toolStripItem.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
