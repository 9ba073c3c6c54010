using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using Elvezo.ComponentModel;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Element of a <see cref="LayoutBar"/> that measures and paints its image and text. Every
	/// property change is raised as PropertyChanged; the item collection passes it on as a list
	/// change, and the bar then lays itself out again.
	/// </summary>
	/// <remarks>
	/// DisplayStyle.Image shows the image, or the text when the item has no image; Text shows the
	/// text, or the image when the item has no text; TextAndImage shows both, image first.
	/// </remarks>
	[Serializable]
	public class LayoutItem : IBindingObject
	{
		[NonSerialized]
		private LayoutBar _owner;
		[NonSerialized]
		private Control _host;
		[NonSerialized]
		private Stack<ItemState> _states;
		private Rectangle _clientRectangle;
		private string _text;
		private Image _image;
		private string _description;
		private bool _enabled = true;
		private bool _visible = true;
		private bool _focusable;
		private object _tag;
		private Font _font;
		private Color _foreColor = Color.Transparent;
		private string _group;

		public LayoutItem()
		{
		}

		public LayoutItem(string text)
		{
			_text = text;
		}

		public LayoutItem(Image image)
		{
			_image = image;
		}

		public LayoutItem(string text, Image image)
		{
			_text = text;
			_image = image;
		}

		#region Properties

		[Category("Appearance"), DefaultValue(null)]
		public string Text
		{
			get { return _text; }
			set
			{
				if (_text == value)
					return;
				_text = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Text"));
			}
		}

		[Category("Appearance"), DefaultValue(null)]
		public Image Image
		{
			get { return _image; }
			set
			{
				if (_image == value)
					return;
				_image = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Image"));
			}
		}

		/// <summary>
		/// Shown by the bar as the tooltip; the text is shown when this is empty.
		/// </summary>
		[Category("Appearance"), DefaultValue(null)]
		public string Description
		{
			get { return _description; }
			set
			{
				if (_description == value)
					return;
				_description = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Description"));
			}
		}

		/// <summary>
		/// A disabled item is painted grey and the bar neither tracks nor clicks it.
		/// </summary>
		[Category("Behavior"), DefaultValue(true)]
		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Enabled"));
			}
		}

		/// <summary>
		/// A hidden item takes no space in the bar, except in design mode.
		/// </summary>
		[Category("Behavior"), DefaultValue(true)]
		public bool Visible
		{
			get { return _visible; }
			set
			{
				if (_visible == value)
					return;
				_visible = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Visible"));
			}
		}

		/// <summary>
		/// Whether the bar can make this item its FocusedItem.
		/// </summary>
		[Category("Behavior"), DefaultValue(false)]
		public bool Focusable
		{
			get { return _focusable; }
			set
			{
				if (_focusable == value)
					return;
				_focusable = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Focusable"));
			}
		}

		/// <summary>
		/// User data; changing it raises no PropertyChanged.
		/// </summary>
		[Category("Data"), DefaultValue(null)]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>
		/// Null means the bar's font.
		/// </summary>
		[Category("Appearance"), DefaultValue(null)]
		public Font Font
		{
			get { return _font; }
			set
			{
				if (_font == value)
					return;
				_font = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Font"));
			}
		}

		/// <summary>
		/// Transparent means the bar's fore colour.
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(Color), "Transparent")]
		public Color ForeColor
		{
			get { return _foreColor; }
			set
			{
				if (_foreColor == value)
					return;
				_foreColor = value;
				OnPropertyChanged(new PropertyChangedEventArgs("ForeColor"));
			}
		}

		/// <summary>
		/// Free-form group name; the bar does not use it.
		/// </summary>
		[Category("Behavior"), DefaultValue(null)]
		public string Group
		{
			get { return _group; }
			set
			{
				if (_group == value)
					return;
				_group = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Group"));
			}
		}

		/// <summary>
		/// The bar whose Items collection holds this item; null for an item held elsewhere, such
		/// as in a CategoryItem's subitems.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LayoutBar LayoutBar
		{
			get { return _owner; }
		}

		/// <summary>
		/// The owning bar or, for an item without one such as a subitem, the control that last
		/// painted it (the bar it is shown in).
		/// </summary>
		internal Control Host
		{
			get { return _owner != null ? _owner : _host; }
		}

		/// <summary>
		/// The rectangle the bar gave the item at its last layout, in bar client coordinates.
		/// </summary>
		internal Rectangle ClientRectangle
		{
			get { return _clientRectangle; }
		}

		#endregion

		#region Bar hooks

		internal void SetOwner(LayoutBar owner)
		{
			_owner = owner;
		}

		internal void SetClientRectangle(Rectangle rect)
		{
			_clientRectangle = rect;
		}

		/// <summary>
		/// Width and height of the content (image, gap, text and margins), then stretched across
		/// the bar: to its height in a horizontal layout, to its width otherwise.
		/// </summary>
		public virtual Size MeasureItem(LayoutArgs args)
		{
			return FitToBar(MeasureContent(args), args);
		}

		/// <summary>
		/// Paints the state background, the image and then the text after it.
		/// </summary>
		public virtual void DrawItem(LayoutArgs args)
		{
			args = WithPushedState(args);
			LayoutPaint.DrawCommandRect(args);
			DrawText(args, DrawImage(args));
		}

		/// <summary>
		/// Items the bar lays out right after this one, indented; null for none.
		/// </summary>
		public virtual LayoutItemCollection GetSubitems(LayoutArgs args)
		{
			return null;
		}

		public virtual Cursor GetCursor(LayoutArgs args, ItemState state)
		{
			return Cursors.Default;
		}

		/// <summary>
		/// Called by the bar when the mouse is released over the item it was pressed on, or when
		/// Return is released on the focused item; the coordinates are relative to the item. The
		/// base item does nothing.
		/// </summary>
		public virtual void PerformClick(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Adds a state to the one the bar paints with (the bar pushes Tracked | Selected while
		/// Return is held) until PopState. Pushing the state already on top is ignored, so key
		/// auto-repeat, which sends many KeyDowns and one KeyUp, cannot leave the item pressed.
		/// </summary>
		public void PushState(ItemState state)
		{
			if (_states == null)
				_states = new Stack<ItemState>();
			if (_states.Count > 0 && _states.Peek() == state)
				return;
			_states.Push(state);
			InvalidateHost();
		}

		/// <summary>
		/// Removes the last pushed state; does nothing when none is pushed.
		/// </summary>
		public void PopState()
		{
			if (_states == null || _states.Count == 0)
				return;
			_states.Pop();
			InvalidateHost();
		}

		#endregion

		#region Painting

		/// <summary>
		/// Draws the image unless the display style hides it and returns how far the text must
		/// move along the layout direction to clear it (image extent plus gap), or 0. The image is
		/// centred across the bar; an image shown without text is also centred along it.
		/// </summary>
		protected virtual int DrawImage(LayoutArgs args)
		{
			if (!ShowsImage(args))
				return 0;

			Rectangle rect = args.Rectangle;
			Rectangle paint = LayoutPaint.ExcludeMargins(rect, LayoutPaint.GetMargins(args));
			bool imageOnly = !ShowsText(args);
			int x, y, shift;

			if (args.LayoutStyle == LayoutStyle.Vertical)
			{
				x = rect.Left + (rect.Width - _image.Width) / 2;
				y = imageOnly ? rect.Top + (rect.Height - _image.Height) / 2 : paint.Top;
				shift = _image.Height;
			}
			else
			{
				x = imageOnly ? rect.Left + (rect.Width - _image.Width) / 2 : paint.Left;
				y = rect.Top + (rect.Height - _image.Height) / 2;
				shift = _image.Width;
			}

			LayoutArgs imageArgs = args;
			if (!_enabled && !args.ParentDisabled)
			{
				imageArgs = new LayoutArgs(args);
				imageArgs.ParentDisabled = true;
			}
			LayoutPaint.DrawImage(_image, x, y, imageArgs);

			return shift + LayoutPaint.GetImageTextGap(args);
		}

		/// <summary>
		/// Draws the text on one line inside the margins, after textShift pixels along the layout
		/// direction, vertically centred, aligned by args.Alignment and cut with an ellipsis; '&amp;'
		/// marks a mnemonic. Grey when the item or the bar is disabled.
		/// </summary>
		protected virtual void DrawText(LayoutArgs args, int textShift)
		{
			if (!ShowsText(args))
				return;

			Rectangle paint = LayoutPaint.ExcludeMargins(args.Rectangle, LayoutPaint.GetMargins(args));
			RectangleF layout;
			if (args.LayoutStyle == LayoutStyle.Vertical)
				layout = new RectangleF(paint.Left, paint.Top + textShift, paint.Width, paint.Height - textShift);
			else
				layout = new RectangleF(paint.Left + textShift, paint.Top, paint.Width - textShift, paint.Height);

			if (layout.Width <= 0 || layout.Height <= 0)
				return;

			Color color;
			if (!_enabled || args.ParentDisabled)
				color = SystemColors.GrayText;
			else
				color = _foreColor == Color.Transparent ? args.ForeColor : _foreColor;

			using (StringFormat format = CreateStringFormat(args))
			using (SolidBrush brush = new SolidBrush(color))
			{
				format.Alignment = args.Alignment;
				args.Graphics.DrawString(_text, GetFont(args), brush, layout, format);
			}
		}

		#endregion

		#region Measuring helpers

		/// <summary>
		/// Content size without stretching: in a vertical layout the image sits above the text,
		/// which runs top to bottom (measured already turned), otherwise to its left.
		/// </summary>
		internal Size MeasureContent(LayoutArgs args)
		{
			IndentSize margins = LayoutPaint.GetMargins(args);
			bool showImage = ShowsImage(args);
			bool showText = ShowsText(args);

			Size image = showImage ? _image.Size : Size.Empty;
			Size text = Size.Empty;
			if (showText)
			{
				using (StringFormat format = CreateStringFormat(args))
				{
					SizeF measured = args.Graphics.MeasureString(_text, GetFont(args), PointF.Empty, format);
					text = new Size((int)Math.Ceiling(measured.Width), (int)Math.Ceiling(measured.Height));
				}
			}
			int gap = showImage && showText ? LayoutPaint.GetImageTextGap(args) : 0;

			if (args.LayoutStyle == LayoutStyle.Vertical)
				return new Size(Math.Max(image.Width, text.Width) + margins.HSpace,
					image.Height + gap + text.Height + margins.VSpace);

			return new Size(image.Width + gap + text.Width + margins.HSpace,
				Math.Max(image.Height, text.Height) + margins.VSpace);
		}

		/// <summary>
		/// Replaces the extent across the layout direction with the bar's: the height in a
		/// horizontal layout, the width in vertical and stack layouts.
		/// </summary>
		internal static Size FitToBar(Size size, LayoutArgs args)
		{
			if (args.LayoutStyle == LayoutStyle.Horizontal)
				return new Size(size.Width, args.Rectangle.Height);
			return new Size(args.Rectangle.Width, size.Height);
		}

		/// <summary>
		/// Remembers the painting control for PushState and ScreenRectangle, and returns args with
		/// the pushed state added, as a copy so the bar's shared args stay unchanged.
		/// </summary>
		internal LayoutArgs WithPushedState(LayoutArgs args)
		{
			_host = args.Control;
			if (_states == null || _states.Count == 0)
				return args;

			LayoutArgs pushed = new LayoutArgs(args);
			pushed.ItemState |= _states.Peek();
			return pushed;
		}

		private bool ShowsImage(LayoutArgs args)
		{
			if (_image == null)
				return false;
			if (args.DisplayStyle == DisplayStyle.Image || args.DisplayStyle == DisplayStyle.TextAndImage)
				return true;
			return string.IsNullOrEmpty(_text);
		}

		private bool ShowsText(LayoutArgs args)
		{
			if (string.IsNullOrEmpty(_text))
				return false;
			return args.DisplayStyle != DisplayStyle.Image || _image == null;
		}

		private Font GetFont(LayoutArgs args)
		{
			return _font != null ? _font : args.Font;
		}

		private static StringFormat CreateStringFormat(LayoutArgs args)
		{
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			if (args.LayoutStyle == LayoutStyle.Vertical)
				format.FormatFlags |= StringFormatFlags.DirectionVertical;
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Center;
			format.HotkeyPrefix = HotkeyPrefix.Show;
			format.Trimming = StringTrimming.EllipsisCharacter;
			return format;
		}

		private void InvalidateHost()
		{
			Control host = Host;
			if (host != null && !host.IsDisposed)
				host.Invalidate();
		}

		#endregion

		#region Notification

		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, e);
		}

		#endregion
	}
}
