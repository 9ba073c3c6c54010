/*
 * Draws a button item as a hyperlink: the focus rectangle replaces the usual background, and the
 * text is drawn on one line, underlined while the item is tracked. Text placement starts from the
 * item rectangle minus its margins and is pushed along the layout axis by textShift, which leaves
 * room for the image.
 */
using System.Drawing;
using System.Drawing.Text;

namespace Elvezo.Windows.Forms
{
    public class LinkButtonItem : ButtonItem
    {
        public LinkButtonItem()
        {
        }

        public LinkButtonItem(string text, Image image)
            : base(text, image)
        {
        }

        public LinkButtonItem(Image image)
            : base(image)
        {
        }

        public LinkButtonItem(string text)
            : base(text)
        {
        }

        protected override void DrawText(LayoutArgs args, int textShift)
        {
            string text = this.Text;
            Rectangle paint = LayoutPaint.ExcludeMargins(args.Rectangle, LayoutPaint.GetMargins(args));
            if (args.DisplayStyle != DisplayStyle.Image && text != null && text.Length > 0)
            {
                StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
                if (args.LayoutStyle == LayoutStyle.Vertical)
                    format.FormatFlags |= StringFormatFlags.DirectionVertical;
                format.Alignment = StringAlignment.Near;
                format.HotkeyPrefix = HotkeyPrefix.Show;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                Rectangle layout;
                // Horizontal and stack layouts shift along x, and vertical layouts along y; for
                // example, paint Left 4, Width 100 and textShift 20 give a layout starting at x 24
                // that is 80 wide.
                if (args.LayoutStyle == LayoutStyle.Horizontal || args.LayoutStyle == LayoutStyle.Stack)
                    layout = new Rectangle(paint.Left + textShift, paint.Top, paint.Width - textShift, paint.Height);
                else
                    layout = new Rectangle(paint.Left, paint.Top + textShift, paint.Width, paint.Height - textShift);

                // Transparent and null act as unset, so the colour and font passed in args are
                // used instead.
                Color foreColor = (this.ForeColor == Color.Transparent) ? args.ForeColor : this.ForeColor;
                Font font = (this.Font == null) ? args.Font : this.Font;
                if ((args.ItemState & ItemState.Tracked) == ItemState.Tracked)
                    font = new Font(font,FontStyle.Underline);
                using (Brush brush = new SolidBrush(foreColor))
                    args.Graphics.DrawString(text, font, brush, layout, format);
            }
        }

        /// <summary>
        /// Draws nothing unless the item has focus, so hover and pressed states show no background.
        /// </summary>
        protected override void DrawBackground(LayoutArgs args)
        {
            if ((args.ItemState & ItemState.Focused) == ItemState.Focused)
                LayoutPaint.DrawCommandRect(args);
        }
    }
}
