/*
 * A separator drawn as one or two thin lines across the item, sized from the layout margins.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	public class SeparatorItem : LayoutItem
	{
		public SeparatorItem() : base() { }

		public override Size MeasureItem( LayoutArgs args )
		{
			IndentSize margins = LayoutPaint.GetMargins( args );

			// Thickness is the margin space plus one pixel for OfficeXP and plus two otherwise; in
			// horizontal layout the separator is a vertical line spanning the full height, in
			// vertical layout a horizontal one spanning the full width.
			if ( args.VisualStyle == VisualStyle.OfficeXP )
			{
				if ( args.LayoutStyle == LayoutStyle.Horizontal )
					return new Size( margins.HSpace + 1, args.Rectangle.Height );
				return new Size( args.Rectangle.Width, margins.VSpace + 1 );
			}

			if ( args.LayoutStyle == LayoutStyle.Horizontal )
				return new Size( margins.HSpace + 2, args.Rectangle.Height );
			return new Size( args.Rectangle.Width, margins.VSpace + 2 );


		}

		public override void DrawItem( LayoutArgs args )
		{
			//compute item rectangle
			Rectangle rect = LayoutPaint.ExcludeMargins( args.Rectangle,
				LayoutPaint.GetMargins( args ) );

			if ( args.VisualStyle == VisualStyle.Office ||
				 args.VisualStyle == VisualStyle.OfficeXP )
			{
				//draw
				Color blackened = ControlHelper.GetBlackenedColor( 40, args.BackColor );
				// Office and OfficeXP draw one line in the back colour darkened by 40; styles
				// other than these and Office2000 draw nothing.
				using ( Pen p = new Pen( blackened ) )
				{
					if ( args.LayoutStyle == LayoutStyle.Horizontal )
						args.Graphics.DrawLine( p, rect.Left, rect.Top, rect.Left, rect.Bottom - 1 );
					else
						args.Graphics.DrawLine( p, rect.Left, rect.Top, rect.Right - 1, rect.Top );
				}
			}
			else if ( args.VisualStyle == VisualStyle.Office2000 )
			{
				//draw office style
				using ( Pen light = new Pen( ControlPaint.LightLight( args.BackColor ) ) )
				using ( Pen dark = new Pen( ControlPaint.Dark( args.BackColor ) ) )
				{
					// Office2000 pairs a dark line with a light one a pixel further on, giving an
					// etched look.
					if ( args.LayoutStyle == LayoutStyle.Horizontal )
					{
						args.Graphics.DrawLine( dark, rect.Left, rect.Top, rect.Left, rect.Bottom - 2 );
						args.Graphics.DrawLine( light, rect.Left + 1, rect.Top, rect.Left + 1, rect.Bottom - 2 );
					}
					else
					{
						args.Graphics.DrawLine( dark, rect.Left, rect.Top, rect.Right - 1, rect.Top );
						args.Graphics.DrawLine( light, rect.Left, rect.Top + 1, rect.Right - 1, rect.Top + 1 );
					}
				}
			}
		}
	}
}
