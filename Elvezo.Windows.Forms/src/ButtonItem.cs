using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Layout item that raises Click when it is clicked with the left button, when Return is
	/// released on it while it is focused, or through PerformClick.
	/// </summary>
	[Serializable]
	public class ButtonItem : LayoutItem
	{
		public ButtonItem()
		{
		}

		public ButtonItem(string text) : base(text)
		{
		}

		public ButtonItem(Image image) : base(image)
		{
		}

		public ButtonItem(string text, Image image) : base(text, image)
		{
		}

		[field: NonSerialized]
		public event EventHandler Click;

		protected virtual void OnClick(EventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		/// <summary>
		/// Clicks with buttons other than the left one are ignored.
		/// </summary>
		public override void PerformClick(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				PerformClick((EventArgs)e);
		}

		/// <summary>
		/// Raises Click unless the item is disabled; for callers outside the bar, such as a menu
		/// entry standing for this button.
		/// </summary>
		public void PerformClick(EventArgs e)
		{
			if (Enabled)
				OnClick(e);
		}

		/// <summary>
		/// The item's rectangle from the last layout in screen coordinates, converted through the
		/// bar that shows it; in bar coordinates while it has not been shown.
		/// </summary>
		public Rectangle ScreenRectangle
		{
			get
			{
				Control host = Host;
				if (host == null || !host.IsHandleCreated)
					return ClientRectangle;
				return host.RectangleToScreen(ClientRectangle);
			}
		}

		/// <summary>
		/// GetItemSize, stretched across the bar as in LayoutItem.MeasureItem.
		/// </summary>
		public override Size MeasureItem(LayoutArgs args)
		{
			return FitToBar(GetItemSize(args), args);
		}

		/// <summary>
		/// Size of the image, text and margins; subclasses add their own content.
		/// </summary>
		protected virtual Size GetItemSize(LayoutArgs args)
		{
			return MeasureContent(args);
		}

		/// <summary>
		/// Paints the background, the image and then the text after it.
		/// </summary>
		public override void DrawItem(LayoutArgs args)
		{
			args = WithPushedState(args);
			DrawBackground(args);
			DrawText(args, DrawImage(args));
		}

		/// <summary>
		/// Paints the state background (hover, pressed, focused).
		/// </summary>
		protected virtual void DrawBackground(LayoutArgs args)
		{
			LayoutPaint.DrawCommandRect(args);
		}
	}
}
