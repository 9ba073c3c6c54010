namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Entry of a <see cref="PopupMenu"/>. The text "-" makes a separator line.
	/// </summary>
	public class MenuCommand
	{
		private readonly string _text;
		private readonly MenuCommandEventHandler _handler;
		private bool _enabled = true;

		public MenuCommand(string text)
		{
			_text = text;
		}

		/// <summary>
		/// The handler is called after the menu has closed, when this command was chosen.
		/// </summary>
		public MenuCommand(string text, MenuCommandEventHandler handler)
		{
			_text = text;
			_handler = handler;
		}

		public string Text
		{
			get { return _text; }
		}

		/// <summary>
		/// A disabled command is shown greyed and cannot be chosen.
		/// </summary>
		public bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		internal bool IsSeparator
		{
			get { return _text == "-"; }
		}

		internal void PerformClick()
		{
			if (_handler != null)
				_handler(this, new MenuCommandEventArgs());
		}
	}
}
