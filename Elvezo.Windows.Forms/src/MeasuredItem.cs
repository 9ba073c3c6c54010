using System.Drawing;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Position and size the bar computed for one item during layout. A class, so the bar can
	/// change Point and Size while it walks its list of measured items.
	/// </summary>
	public class MeasuredItem
	{
		private readonly LayoutItem _item;

		public MeasuredItem(LayoutItem item)
		{
			_item = item;
		}

		public LayoutItem Item
		{
			get { return _item; }
		}

		public Point Point { get; set; }

		/// <summary>
		/// A zero or negative width or height is a share of the free space, not pixels, until the
		/// bar resolves it.
		/// </summary>
		public Size Size { get; set; }

		public Rectangle Rectangle
		{
			get { return new Rectangle(Point, Size); }
		}
	}
}
