using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Thumbnail toolbar item, displays thumbnail picture under button's text.
	/// </summary>
	public class ThumbnailItem : ButtonItem
	{
		/// <summary>
		/// Initializes an instance of ThumbnailItem class.
		/// </summary>
		public ThumbnailItem() : base() { }

		/// <summary>
		/// Initializes an instance of ThumbnailItem class.
		/// </summary>
		/// <param name="text">Item text</param>
		/// <param name="image">Item image</param>
		public ThumbnailItem( string text, Image image ) : base( text, image ) { }

		/// <summary>
		/// Initializes an instance of ThumbnailItem class.
		/// </summary>
		/// <param name="image">Item image</param>
		public ThumbnailItem( Image image ) : base( image ) { }

		/// <summary>
		/// Initializes an instance of ThumbnailItem class.
		/// </summary>
		/// <param name="text">Item text</param>
		public ThumbnailItem( string text ) : base( text ) { }

		private Image _thumbnail = null;
		/// <summary>
		/// Image to display under button's text.
		/// </summary>
		[Description("Thumbnail image for item"), DefaultValue(null), Category("Appearance")]
		public virtual Image Thumbnail { get { return _thumbnail; } set { if ( _thumbnail != value ) { _thumbnail = value; OnPropertyChanged( new PropertyChangedEventArgs( "Thumbnail" ) ); } } }

		private Size _imageSize = new Size();
		/// <summary>
		/// Allows control over size of thumbanil picture.
		/// 
		/// If the thumbnail image is smaller then the imageSize, the image will be centered, 
		/// both vertically and horizontally.
		/// 
		/// You should make sure that size of array item is large enough to fit both text and thumbnail.
		/// </summary>
		[Description("Thumbnail size"), DefaultValue(null), Category("Appearance")]
		public virtual Size ImageSize { get { return _imageSize; } set { if ( _imageSize != value ) { _imageSize = value; OnPropertyChanged( new PropertyChangedEventArgs( "ImageSize" ) ); } } }

		protected override Size GetItemSize( LayoutArgs args )
		{
			//get base item size
			Size itemSz = base.GetItemSize( args );
			// Without a thumbnail the size is exactly the base button size.
			if ( _thumbnail == null ) return itemSz;

			//compute item size
			itemSz.Height += LayoutPaint.GetImageTextGap( args ) + _imageSize.Height;

			return itemSz;
		}

		protected override int DrawImage( LayoutArgs args )
		{
			Rectangle dRect = LayoutPaint.ExcludeMargins( args.Rectangle,
				LayoutPaint.GetMargins( args ) );

			int imgTextShift = 0;

			// The image sits at the content's top-left. The returned shift is the image extent
			// along the layout direction plus the gap, or 0 when only text is shown or there is no
			// image.
			if ( args.DisplayStyle != DisplayStyle.Text && Image != null )
			{
				int x = dRect.Left;
				int y = dRect.Top;

				if ( args.LayoutStyle == LayoutStyle.Horizontal ||
					 args.LayoutStyle == LayoutStyle.Stack )
					imgTextShift += Image.Width;
				else
					imgTextShift += Image.Height;

				imgTextShift += LayoutPaint.GetImageTextGap( args );

				//draw image
				LayoutPaint.DrawImage( Image, x, y, args );
			}

			return imgTextShift;
		}

		protected override void DrawText( LayoutArgs args, int textShift )
		{
			Rectangle dRect = LayoutPaint.ExcludeMargins( args.Rectangle,
				LayoutPaint.GetMargins( args ) );

			//check requirements
			if ( args.DisplayStyle != DisplayStyle.Image && Text != null && Text.Length > 0 )
			{
				//set draw format
				StringFormat sf = new StringFormat( StringFormatFlags.NoWrap );

				if ( args.LayoutStyle == LayoutStyle.Vertical ) sf.FormatFlags |= StringFormatFlags.DirectionVertical;

				// The caption is centred across and aligned to the top, so the thumbnail can go
				// below it. '&' shows as an underlined hotkey.
				sf.Alignment = StringAlignment.Center;
				sf.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
				sf.LineAlignment = StringAlignment.Near;
				sf.Trimming = StringTrimming.EllipsisCharacter;

				RectangleF textRect;
				// The text area starts after the image shift, left to right in horizontal or stack
				// layout, top to bottom otherwise.
				if ( args.LayoutStyle == LayoutStyle.Horizontal || args.LayoutStyle == LayoutStyle.Stack )
					textRect = new RectangleF( dRect.Left + (float) textShift, dRect.Top, dRect.Width - (float) textShift, dRect.Height );
				else
					textRect = new RectangleF( dRect.Left, dRect.Top + (float) textShift, dRect.Width, dRect.Height - (float) textShift );

				// Transparent means the item uses the colour supplied by the layout.
				Color color = ForeColor == Color.Transparent ? args.ForeColor : ForeColor;
				Font font = args.Font;
				using ( SolidBrush sb = new SolidBrush( color ) )
				{
					args.Graphics.DrawString( Text, font, sb, textRect, sf );
				}
			}
		}

		public override void DrawItem( LayoutArgs args )
		{
			//draw base
			base.DrawItem( args );

			//check thumbnail
			if ( _thumbnail == null ) return;

			//draw thumbnail
			Size itemSz = base.GetItemSize( args );

			// The thumbnail is centred across the full item width and clamped to 0 when wider. For
			// example, width 60 with a 40 px thumbnail gives 10.
			int shiftX = ( args.Rectangle.Width - _thumbnail.Width ) / 2;
			if ( shiftX < 0 ) shiftX = 0;

			//compute vertical shift
			int shiftY = ( _imageSize.Height - _thumbnail.Height ) / 2;
			if ( shiftY < 0 ) shiftY = 0;

			//add base item shift
			shiftY += itemSz.Height + LayoutPaint.GetImageTextGap( args );

			//draw image
			args.Graphics.DrawImageUnscaled( _thumbnail, args.Rectangle.Left + shiftX, args.Rectangle.Top + shiftY, _imageSize.Width, _imageSize.Height );
		}
	}
}
