using System;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// A command bar entry that runs a handler when clicked; Click is raised with the button as
	/// sender.
	/// </summary>
	public class CommandBarButton : CommandBarItem
	{
		public CommandBarButton()
			: this(null, null)
		{
		}

		public CommandBarButton(string text)
			: this(text, null)
		{
		}

		public CommandBarButton(string text, EventHandler click)
			: base(new ToolStripMenuItem(text))
		{
			ToolStripItem.Click += new EventHandler(ToolStripItemClick);
			if (click != null)
				Click += click;
		}

		public event EventHandler Click;

		/// <summary>
		/// Clicks the button as the user would: nothing happens while it is disabled.
		/// </summary>
		public void PerformClick()
		{
			if (Enabled)
				OnClick(EventArgs.Empty);
		}

		protected virtual void OnClick(EventArgs e)
		{
			EventHandler handler = Click;
			if (handler != null)
				handler(this, e);
		}

		private void ToolStripItemClick(object sender, EventArgs e)
		{
			OnClick(e);
		}
	}
}
