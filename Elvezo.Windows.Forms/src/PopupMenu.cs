using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Context menu built from <see cref="MenuCommand"/> entries and shown modally at a screen
	/// point.
	/// </summary>
	public class PopupMenu
	{
		private readonly MenuCommandCollection _commands = new MenuCommandCollection();

		public MenuCommandCollection MenuCommands
		{
			get { return _commands; }
		}

		/// <summary>
		/// Shows the commands in a ContextMenuStrip at the screen point and pumps messages until
		/// the menu closes. The chosen command's handler then runs, after the menu is gone, and
		/// the command is returned; null when the menu was dismissed without a choice.
		/// </summary>
		public MenuCommand TrackPopup(Point screenPosition)
		{
			MenuCommand chosen = null;
			bool closed = false;

			using (ContextMenuStrip strip = new ContextMenuStrip())
			{
				foreach (MenuCommand command in _commands)
				{
					if (command.IsSeparator)
					{
						strip.Items.Add(new ToolStripSeparator());
						continue;
					}

					MenuCommand entry = command;
					ToolStripMenuItem item = new ToolStripMenuItem(command.Text);
					item.Enabled = command.Enabled;
					// The item's Click (not the strip's ItemClicked) is raised for mouse, keyboard
					// and PerformClick alike, also under Mono.
					item.Click += delegate { chosen = entry; };
					strip.Items.Add(item);
				}

				strip.Closed += delegate { closed = true; };

				strip.Show(screenPosition);

				// The short sleep keeps the wait from spinning while no message arrives.
				while (!closed && strip.Visible)
				{
					Application.DoEvents();
					if (!closed)
						Thread.Sleep(10);
				}
			}

			if (chosen != null)
				chosen.PerformClick();
			return chosen;
		}
	}
}
