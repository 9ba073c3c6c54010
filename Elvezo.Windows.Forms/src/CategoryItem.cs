/*
 * Models a collapsible layout item that owns child items and reports child-list, Expanded and
 * ExpandedImageList changes through OnPropertyChanged. GetSubitems exposes the children only while
 * expanded in stack layout. MeasureItem sizes the item and also stores the toggle-glyph rectangle,
 * which DrawItem paints and PerformClick hit-tests, so that rectangle is only as current as the
 * last measurement. A left double-click anywhere, or a left single-click on the glyph, flips
 * Expanded.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Elvezo.Windows.Forms
{
	[TypeConverter("Elvezo.Windows.Forms.Design.LayoutItemConverter,Elvezo.Windows.Forms.Design")]
	[System.Serializable, DesignTimeVisible(false), DefaultProperty("Text"), ToolboxItem(false)]
	public class CategoryItem : LayoutItem
	{
		public CategoryItem() { InternalConstruct(); }

		public CategoryItem(string text, Image image) : base(text, image) { InternalConstruct(); }

		public CategoryItem(Image image) : base(image) { InternalConstruct(); }

		public CategoryItem(string text) : base(text) { InternalConstruct(); }

		/// <summary>
		/// Every constructor calls this, so each item starts expanded and has its collection hooked
		/// so that any list change is raised as an "Items" property change.
		/// </summary>
		private void InternalConstruct()
		{
			_expanded = true;
			_items = new LayoutItemCollection();
			_items.ListChanged += ItemsChanged;
		}

		private LayoutItemCollection _items;
		private bool _expanded;
		private ImageList _expandedImageList;
		/// <summary>
		/// Glyph bounds relative to the item's origin, set only by MeasureItem; DrawItem adds
		/// args.Rectangle's offset before painting.
		/// </summary>
		private Rectangle _expandedImageRect;

		/// <summary>
		/// Get child items.
		/// </summary>
		[System.ComponentModel.Editor("Elvezo.Windows.Forms.Design.LayoutItemCollectionEditor,Elvezo.Windows.Forms.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Details")]
		public LayoutItemCollection Items { get { return _items; } }

		/// <summary>
		/// Get or set expanded  state.
		/// </summary>
		[Category("Behavior"), DefaultValue(true), Description("Expanded state")]
		public virtual bool Expanded
		{
			get { return _expanded; }

			set
			{
				// Assigning the current value raises no change notification.
				if (_expanded != value)
				{
					_expanded = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Expanded"));
				}
			}
		}

		/// <summary>
		/// Get or set expanded state image list.
		/// </summary>
		[Category("Appearance"), DefaultValue(null), Description("Expanded state image list")]
		public virtual ImageList ExpandedImageList
		{
			get { return _expandedImageList; }

			set
			{
				if (_expandedImageList != value)
				{
					_expandedImageList = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ExpandedImageList"));
				}
			}
		}

		public event System.EventHandler Click;

		protected virtual void OnClick(System.EventArgs e)
		{ if (Click != null) Click(this, e); }


		public event System.EventHandler RightClick;

		protected virtual void OnRightClick(System.EventArgs e)
		{ if (RightClick != null) RightClick(this, e); }


		/// <summary>
		/// Only left double-clicks, left single-clicks and right single-clicks have an effect;
		/// other buttons and click counts are ignored. The glyph test compares e.X and e.Y directly
		/// against the stored rectangle, with no offset.
		/// </summary>
		public override void PerformClick(MouseEventArgs e)
		{
			if (e.Clicks == 2 && e.Button == MouseButtons.Left)
				Expanded = !Expanded;
			else if (e.Clicks == 1 && e.Button == MouseButtons.Left)
			{
				if (_expandedImageList != null && _expandedImageRect.Contains(e.X, e.Y))
				{
					Expanded = !Expanded;
				}
				else
					OnClick(e);
			}
			else if (e.Clicks == 1 && e.Button == MouseButtons.Right)
				OnRightClick(e);
		}

		public override System.Windows.Forms.Cursor GetCursor(LayoutArgs args, ItemState state)
		{
			return System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Returning null hides the children when collapsed and in every layout style except Stack.
		/// </summary>
		public override LayoutItemCollection GetSubitems(LayoutArgs args)
		{
			if (_expanded && args.LayoutStyle == LayoutStyle.Stack)
				return _items;
			return null;
		}

		public override System.Drawing.Size MeasureItem(LayoutArgs args)
		{
			string text = Text;
			Image image = Image;
			IndentSize margins = LayoutPaint.GetMargins(args);
			// The gap only applies when text and image are shown together.
			int imageTextGap = args.DisplayStyle == DisplayStyle.TextAndImage ? LayoutPaint.GetImageTextGap(args) : 0;

			StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap);
			if (args.LayoutStyle == LayoutStyle.Vertical)
				stringFormat.FormatFlags |= StringFormatFlags.DirectionVertical;
			stringFormat.Alignment = StringAlignment.Near;
			stringFormat.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			stringFormat.LineAlignment = StringAlignment.Center;
			stringFormat.Trimming = StringTrimming.EllipsisCharacter;

			SizeF size;
			if (args.DisplayStyle == DisplayStyle.Image)
				size = new SizeF(0, 0);
			else
				size = args.Graphics.MeasureString(text, args.Font, args.Rectangle.Width, stringFormat);

			// The gap is added to both the image's width and its height.
			Size imageSize = (image == null || args.DisplayStyle == DisplayStyle.TextOnly) ? new Size(0, 0) : new Size(image.Size.Width + imageTextGap, image.Size.Height + imageTextGap);

			Size lsize;

			switch (args.LayoutStyle)
			{
				case LayoutStyle.Stack:
					// Stack uses the full width and the taller of text and image. For example,
					// text 15.2 high and a 16-pixel image with a gap of 4 give 20 >= 15.2, so the
					// height is 20 plus VSpace.
					if (imageSize.Height < size.Height)
						lsize = new Size(args.Rectangle.Width, (int)System.Math.Ceiling(size.Height) + margins.VSpace);
					else
						lsize = new Size(args.Rectangle.Width, imageSize.Height + margins.VSpace);
					break;

				case LayoutStyle.Vertical:
					// Vertical stacks text and image, so their heights add up.
					lsize = new Size(args.Rectangle.Width, (int)System.Math.Ceiling(size.Height) + margins.VSpace + imageSize.Height);
					break;

				case LayoutStyle.Horizontal:
				default:
					// Horizontal and any unknown style place text and image side by side, adding
					// their widths and keeping the rectangle's height.
					lsize = new Size((int)System.Math.Ceiling(size.Width) + margins.HSpace + imageSize.Width, args.Rectangle.Height);
					break;
			}

			// The glyph sits 3 pixels from the right edge and 5 from the bottom. A 200x24 item
			// with 16x16 images gives a rectangle at (181, 3), 16 by 16.
			if (_expandedImageList != null)
				_expandedImageRect = new Rectangle(lsize.Width - _expandedImageList.ImageSize.Width - 3,
					lsize.Height - _expandedImageList.ImageSize.Height - 5, _expandedImageList.ImageSize.Width, _expandedImageList.ImageSize.Height);
			else
				_expandedImageRect = new Rectangle(0, 0, 0, 0);

			return lsize;
		}

		public override void DrawItem(LayoutArgs args)
		{
			LayoutPaint.DrawCommandRect(args);
			DrawText(args, DrawImage(args));
			// The glyph is drawn last so it paints over the item. It uses image index 1 when
			// expanded and 0 when collapsed, so the list needs at least two images.
			if (_expandedImageList != null)
				_expandedImageList.Draw(args.Graphics, _expandedImageRect.Left + args.Rectangle.Left,
					_expandedImageRect.Top + args.Rectangle.Top, Expanded ? 1 : 0);
		}

		private void ItemsChanged(object sender, System.ComponentModel.ListChangedEventArgs e)
		{
			OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Items"));
		}
	}
}
