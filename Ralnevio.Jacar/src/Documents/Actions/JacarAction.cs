using System;
using System.Drawing;

namespace Ralnevio.Jacar.Documents.Actions
{
	/// <summary>
	/// A user command offered by a document or panel: the text and image it is shown with, the
	/// handler it runs, and optional sub-actions. A panel turns it into a menu item
	/// (PanelBase.GetToolStripAction); a separator action becomes a separating line.
	/// </summary>
	public class JacarAction
	{
		private readonly ActionsCollection _items = new ActionsCollection();

		public JacarAction()
		{
			Enabled = true;
			Visible = true;
			ShowInMenu = true;
		}

		public JacarAction(string text, EventHandler handler)
			: this(text, null, handler)
		{
		}

		public JacarAction(string text, Image image, EventHandler handler)
			: this()
		{
			Text = text;
			Image = image;
			Handler = handler;
		}

		/// <summary>
		/// A separating line between actions.
		/// </summary>
		public static JacarAction CreateSeparator()
		{
			return new JacarAction { Separator = true };
		}

		/// <summary>
		/// Runs when the action is chosen; the sender is the item that shows the action.
		/// </summary>
		public EventHandler Handler { get; set; }

		public string Text { get; set; }

		public Image Image { get; set; }

		public bool Enabled { get; set; }

		public bool Visible { get; set; }

		/// <summary>
		/// False keeps a sub-action out of its parent's menu.
		/// </summary>
		public bool ShowInMenu { get; set; }

		/// <summary>
		/// True makes the action a separating line; its other members are then ignored.
		/// </summary>
		public bool Separator { get; set; }

		/// <summary>
		/// Sub-actions (JacarAction); an enabled action with sub-actions is shown as a submenu.
		/// </summary>
		public ActionsCollection Items
		{
			get { return _items; }
		}

		public override string ToString()
		{
			return Separator ? "-" : Text;
		}
	}
}
