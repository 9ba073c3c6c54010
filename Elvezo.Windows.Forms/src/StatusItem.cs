/*
 * A status-bar panel that fills its background, optionally draws an inset or solid border
 * depending on visual style, then draws image and text with a chosen alignment. Its extent along
 * the bar comes from Width, while the other dimension comes from the base measurement.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	public class StatusItem : LayoutItem
	{
		public StatusItem() : base() { }

		public override Size MeasureItem( LayoutArgs args )
		{
			//compute size
			Size sz = base.MeasureItem( args );

			//compute width
			switch ( args.LayoutStyle )
			{
				// Width sets the horizontal size in horizontal layout and the height in vertical
				// layout; other layout styles keep the base size.
				case LayoutStyle.Horizontal: sz.Width = _width; break;
				case LayoutStyle.Vertical: sz.Height = _width; break;
			}

			return sz;
		}

		public override void DrawItem( LayoutArgs args )
		{
			//draw background
			using ( SolidBrush backBrush = new SolidBrush( args.BackColor ) )
				args.Graphics.FillRectangle( backBrush, args.Rectangle );

			//compute rectangle accounting for margins
			if ( _border )
			{
				Rectangle dRect = args.Rectangle;
				switch ( args.VisualStyle )
				{
					case VisualStyle.Office2000:
						LayoutPaint.DrawBorder( args.Graphics, dRect, args.BackColor, ButtonBorderStyle.Inset, args );
						break;
					case VisualStyle.OfficeXP:
						dRect = LayoutPaint.ExcludeMargins( args.Rectangle, LayoutPaint.GetMargins( args ) );
						LayoutPaint.DrawBorder( args.Graphics, dRect, args.BackColor, ButtonBorderStyle.Solid, args );
						break;
				}
			}

			//draw image
			LayoutArgs newArgs = new LayoutArgs( args );
			// Changes go to a new LayoutArgs built from args, so the content draws in the normal
			// state with this item's alignment.
			newArgs.ItemState = ItemState.Normal;
			//set alignment
			newArgs.Alignment = Alignment;
			DrawText( newArgs, DrawImage( newArgs ) );
		}

		private bool _border = true;
		[DefaultValue(true)]
		[Category("Appearance")]
		public bool DrawBorder { get { return _border; } set { _border = value; OnPropertyChanged( new PropertyChangedEventArgs( "Border" ) ); } }

		/// <summary>
		/// Setting the same alignment again raises no change event.
		/// </summary>
		private StringAlignment _alignment = StringAlignment.Near;
		[DefaultValue(StringAlignment.Near)]
		public StringAlignment Alignment { get { return _alignment; } set { if ( _alignment == value ) return; _alignment = value; OnPropertyChanged( new PropertyChangedEventArgs( "Alignment" ) ); } }

		private int _width;
		public int Width { get { return _width; } set { _width = value; OnPropertyChanged( new PropertyChangedEventArgs( "Width" ) ); } }
	}
}
