using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Spacing and painting shared by the layout bar and its items, chosen by the visual style
	/// carried in the <see cref="LayoutArgs"/>.
	/// </summary>
	public static class LayoutPaint
	{
		/// <summary>
		/// Space between an item's edge and its image or text: 4 px at the sides and 3 px above
		/// and below, 6 px at the sides for Office2007.
		/// </summary>
		public static IndentSize GetMargins(LayoutArgs args)
		{
			if (args.VisualStyle == VisualStyle.Office2007)
				return new IndentSize(6, 3, 6, 3);
			return new IndentSize(4, 3, 4, 3);
		}

		/// <summary>
		/// Shrinks the rectangle by the margins. For (0, 0, 100, 20) and margins 4, 3, 4, 3 the
		/// result is (4, 3, 92, 14).
		/// </summary>
		public static Rectangle ExcludeMargins(Rectangle rect, IndentSize margins)
		{
			return new Rectangle(rect.Left + margins.Left, rect.Top + margins.Top,
				rect.Width - margins.HSpace, rect.Height - margins.VSpace);
		}

		/// <summary>
		/// Space between an item's image and its text.
		/// </summary>
		public static int GetImageTextGap(LayoutArgs args)
		{
			return 4;
		}

		/// <summary>
		/// Space the bar leaves between neighbouring items: 1 px between stacked rows, 2 px
		/// otherwise.
		/// </summary>
		public static int GetItemGap(LayoutArgs args)
		{
			return args.LayoutStyle == LayoutStyle.Stack ? 1 : 2;
		}

		/// <summary>
		/// Border the bar draws for BorderVisualStyle.VisualStyleDefault: raised for the 3D
		/// styles, none for the flat ones, and a solid frame for Office2007, which DrawBorder
		/// paints with the bar's "Bar" schema.
		/// </summary>
		public static ButtonBorderStyle GetDefaultBorderStyle(VisualStyle style)
		{
			switch (style)
			{
				case VisualStyle.Office2000:
				case VisualStyle.Normal:
					return ButtonBorderStyle.Outset;
				case VisualStyle.Office2007:
					return ButtonBorderStyle.Solid;
				default:
					return ButtonBorderStyle.None;
			}
		}

		/// <summary>
		/// In Office2007 with a schema in args, paints args.FillSchema (two gradient zones and
		/// inner edges) and args.BorderSchema (the outer edges) inside the rectangle; style and
		/// color are then not used. Otherwise Solid draws Graphics.DrawRectangle in a colour
		/// darkened from color, so the right and bottom lines fall on rect.Right and rect.Bottom;
		/// the other styles are drawn by ControlPaint inside the rectangle, derived from color.
		/// </summary>
		public static void DrawBorder(Graphics g, Rectangle rect, Color color, ButtonBorderStyle style, LayoutArgs args)
		{
			if (args != null && args.VisualStyle == VisualStyle.Office2007 && (args.FillSchema != null || args.BorderSchema != null))
			{
				if (args.FillSchema != null)
					FillSchemaZones(g, rect, args.FillSchema);
				if (args.BorderSchema != null)
					DrawSchemaEdges(g, rect, args.BorderSchema);
				return;
			}

			switch (style)
			{
				case ButtonBorderStyle.None:
					return;
				case ButtonBorderStyle.Solid:
					using (Pen pen = new Pen(ControlPaint.Dark(color)))
						g.DrawRectangle(pen, rect);
					return;
				default:
					ControlPaint.DrawBorder(g, rect, color, style);
					return;
			}
		}

		/// <summary>
		/// Paints the item background for args.ItemState over args.Rectangle; the Normal state
		/// paints nothing. Office2007 uses the bar's "Item" schemas for the state
		/// (LayoutBar.GetFillSchema/GetBorderSchema), so it paints only when args.Control is a
		/// LayoutBar and a schema is registered for that state. Office, OfficeXP and Professional
		/// fill a translucent highlight with a highlight frame, stronger while pressed (Tracked and
		/// Selected). Office2000 and Normal draw a raised edge when tracked, a sunken edge when
		/// selected and a focus rectangle when focused.
		/// </summary>
		public static void DrawCommandRect(LayoutArgs args)
		{
			ItemState state = args.ItemState;
			if (state == ItemState.Normal)
				return;

			Graphics g = args.Graphics;
			Rectangle rect = args.Rectangle;
			if (rect.Width <= 0 || rect.Height <= 0)
				return;

			switch (args.VisualStyle)
			{
				case VisualStyle.Office2007:
				{
					LayoutBar bar = args.Control as LayoutBar;
					if (bar == null)
						return;
					LayoutArgs schemaArgs = new LayoutArgs(args);
					schemaArgs.FillSchema = bar.GetFillSchema(state, "Item");
					schemaArgs.BorderSchema = bar.GetBorderSchema(state, "Item");
					DrawBorder(g, rect, args.BackColor, ButtonBorderStyle.None, schemaArgs);
					break;
				}

				case VisualStyle.Office:
				case VisualStyle.OfficeXP:
				case VisualStyle.Professional:
				{
					Color highlight = SystemColors.Highlight;
					const ItemState pressed = ItemState.Tracked | ItemState.Selected;
					int alpha;
					if ((state & pressed) == pressed)
						alpha = 110;
					else if ((state & pressed) != 0)
						alpha = 60;
					else
						alpha = 35;
					using (SolidBrush fill = new SolidBrush(Color.FromArgb(alpha, highlight)))
						g.FillRectangle(fill, rect);
					using (Pen frame = new Pen(highlight))
						g.DrawRectangle(frame, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
					break;
				}

				default:
				{
					if ((state & ItemState.Selected) != 0)
						ControlPaint.DrawBorder3D(g, rect, Border3DStyle.SunkenOuter);
					else if ((state & (ItemState.Tracked | ItemState.Highlited)) != 0)
						ControlPaint.DrawBorder3D(g, rect, Border3DStyle.RaisedInner);

					if ((state & ItemState.Focused) != 0 && rect.Width > 4 && rect.Height > 4)
						ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(rect, -2, -2));
					break;
				}
			}
		}

		/// <summary>
		/// Draws the image unscaled with its top-left corner at (x, y); greyed out when
		/// args.ParentDisabled is set.
		/// </summary>
		public static void DrawImage(Image image, int x, int y, LayoutArgs args)
		{
			if (image == null)
				return;

			if (args.ParentDisabled)
				ControlPaint.DrawImageDisabled(args.Graphics, image, x, y, args.BackColor);
			else
				args.Graphics.DrawImage(image, x, y, image.Width, image.Height);
		}

		/// <summary>
		/// Fills the rectangle one pixel inside its edge: the upper half with TopZoneBrush, the
		/// rest with BottomZoneBrush, then the fill schema's own edges. A gradient brush is
		/// rebuilt with its colours over each zone, because the registered brushes are defined on
		/// a fixed 20x9 sample rectangle.
		/// </summary>
		private static void FillSchemaZones(Graphics g, Rectangle rect, FillSchema schema)
		{
			Rectangle inner = Rectangle.Inflate(rect, -1, -1);
			if (inner.Width <= 0 || inner.Height <= 0)
				return;

			int topHeight = inner.Height / 2;
			FillZone(g, new Rectangle(inner.Left, inner.Top, inner.Width, topHeight), schema.TopZoneBrush);
			FillZone(g, new Rectangle(inner.Left, inner.Top + topHeight, inner.Width, inner.Height - topHeight), schema.BottomZoneBrush);
			DrawSchemaEdges(g, inner, schema);
		}

		private static void FillZone(Graphics g, Rectangle zone, Brush brush)
		{
			if (brush == null || zone.Width <= 0 || zone.Height <= 0)
				return;

			LinearGradientBrush sample = brush as LinearGradientBrush;
			if (sample == null)
			{
				g.FillRectangle(brush, zone);
				return;
			}

			Color[] colors = sample.LinearColors;
			// The gradient rectangle reaches one pixel past the zone at both ends, so rounding at
			// the last row never wraps back to the start colour.
			Rectangle gradient = new Rectangle(zone.Left, zone.Top - 1, zone.Width, zone.Height + 2);
			using (LinearGradientBrush fill = new LinearGradientBrush(gradient, colors[0], colors[1], LinearGradientMode.Vertical))
				g.FillRectangle(fill, zone);
		}

		/// <summary>
		/// Draws the four one-pixel edges just inside the rectangle, with the schema's pens or
		/// brushes as its DrawingStyle says; a null pen or brush leaves that edge out.
		/// </summary>
		private static void DrawSchemaEdges(Graphics g, Rectangle rect, BorderSchema schema)
		{
			if (rect.Width <= 0 || rect.Height <= 0)
				return;

			int left = rect.Left;
			int top = rect.Top;
			int right = rect.Right - 1;
			int bottom = rect.Bottom - 1;

			if (schema.DrawingStyle == DrawingStyle.Pen)
			{
				if (schema.TopBorderPen != null)
					g.DrawLine(schema.TopBorderPen, left, top, right, top);
				if (schema.BottomBorderPen != null)
					g.DrawLine(schema.BottomBorderPen, left, bottom, right, bottom);
				if (schema.LeftBorderPen != null)
					g.DrawLine(schema.LeftBorderPen, left, top, left, bottom);
				if (schema.RightBorderPen != null)
					g.DrawLine(schema.RightBorderPen, right, top, right, bottom);
			}
			else
			{
				if (schema.TopBorderBrush != null)
					g.FillRectangle(schema.TopBorderBrush, left, top, rect.Width, 1);
				if (schema.BottomBorderBrush != null)
					g.FillRectangle(schema.BottomBorderBrush, left, bottom, rect.Width, 1);
				if (schema.LeftBorderBrush != null)
					g.FillRectangle(schema.LeftBorderBrush, left, top, 1, rect.Height);
				if (schema.RightBorderBrush != null)
					g.FillRectangle(schema.RightBorderBrush, right, top, 1, rect.Height);
			}
		}
	}
}
