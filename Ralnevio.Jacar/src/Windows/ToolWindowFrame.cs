using System;
using System.Windows.Forms;

namespace Ralnevio.Jacar.Windows
{
	/// <summary>
	/// A floating frame (PanelTarget.Floating) that shows one tool window; frames are registered
	/// with the main window through <see cref="IToolFrameHost"/>.
	/// </summary>
	public class ToolWindowFrame : Form
	{
		private readonly IToolWindow _toolWindow;

		public ToolWindowFrame(IToolWindow toolWindow)
		{
			if (toolWindow == null)
				throw new ArgumentNullException("toolWindow");
			_toolWindow = toolWindow;

			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ShowInTaskbar = false;
			Text = toolWindow.Text;

			Control control = toolWindow.GetControl();
			control.Dock = DockStyle.Fill;
			Controls.Add(control);
			toolWindow.TextChanged += new EventHandler(ToolWindowTextChanged);
		}

		public IToolWindow ToolWindow
		{
			get { return _toolWindow; }
		}

		private void ToolWindowTextChanged(object sender, EventArgs e)
		{
			Text = _toolWindow.Text;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_toolWindow.TextChanged -= new EventHandler(ToolWindowTextChanged);
			base.Dispose(disposing);
		}
	}
}
