/*
 * A toolbar button that, when clicked and holding menu commands, opens a lazily created popup menu
 * just below its bottom-left corner on screen.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	[DesignTimeVisible(false), DefaultProperty("Text"), ToolboxItem(false)]
	public class MenuButtonItem : ButtonItem
	{
		private PopupMenu _menu = null;

		public MenuButtonItem() : base() { }

		public MenuButtonItem( string text, Image image ) : base( text, image ) { }

		public MenuButtonItem( Image image ) : base( image ) { }

		public MenuButtonItem( string text ) : base( text ) { }

		public PopupMenu Popup { get { if ( _menu == null )
			_menu = new PopupMenu(); return _menu; } }

		public MenuCommandCollection Items { get { return Popup.MenuCommands; } }

		protected override void OnClick( EventArgs e )
		{
			// Counted before the base click runs, so only commands present at click time decide
			// whether the menu opens; reading Items also creates the popup.
			bool hadMenuHandlers = Items.Count > 0;

			base.OnClick( e );

			if ( !hadMenuHandlers ) return;

			if ( e is MouseEventArgs ) { if ( ((MouseEventArgs)e).Clicks > 1 ) return; }

			Rectangle elementBounds = ScreenRectangle;

			//show menu
			Popup.TrackPopup( new Point( elementBounds.Left, elementBounds.Bottom ) );
		}
	}
}
