/*
 * A status-bar progress indicator whose fill width follows Value against Maximum, painted with a
 * solid FillColor or two tiled texture images. Setters raise change notifications, and Value
 * throttles its notification and bar refresh to about one per 300 ms so rapid updates stay cheap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Elvezo.ComponentModel;

namespace Elvezo.Windows.Forms
{
	public class ProgressItem : StatusItem, IProgress
	{
		#region [ .ctor ]

		public ProgressItem() : base() { }

		#endregion

		#region [ properties ]

		private int _minimum = 1;
		public int Minimum
		{
			get { return _minimum; }
			set
			{
				_minimum = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Minimum" ) );
			}
		}

		private int _maximum = 100;
		public int Maximum
		{
			get { return _maximum; }
			set
			{
				_maximum = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "Maximum" ) );
			}
		}

		private int _current = 0;
		public int Value
		{
			get { return _current; }
			set
			{
				if ( _current == value ) return;
				_current = value;
				// Notifies and refreshes only when over 300 ms have passed since the last
				// notification or the value reaches Maximum; e.g. last notify at tick 1000, a set
				// at 1200 only stores the value, one at 1400 notifies and redraws.
				if ( Environment.TickCount - _tickcount > 300 || value == _maximum )
				{
					OnPropertyChanged( new PropertyChangedEventArgs( "Value" ) );
					_tickcount = Environment.TickCount;
					if ( LayoutBar != null ) {
						//refresh bar (progress will be redrawn)
						LayoutBar.Refresh( );
					}
				}
			}
		}

		private readonly int _ownerThreadId = Thread.CurrentThread.ManagedThreadId;
		/// <summary>
		/// True when called from a thread other than the one that constructed this item.
		/// </summary>
		public bool InvokeRequired { get { return Thread.CurrentThread.ManagedThreadId != _ownerThreadId; } }

		private Color _fillColor;
		public Color FillColor
		{
			get { return _fillColor; }
			set
			{
				_fillColor = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "FillColor" ) );
			}
		}

		private Image _fillPattern = null;
		public Image FillPattern
		{
			get { return _fillPattern; }
			set
			{
				_fillPattern = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "FillPattern" ) );
			}
		}

		private bool _usePattern = false;
		[DefaultValue(false)]
		public bool UsePattern { get { return _usePattern; } set { _usePattern = value; OnPropertyChanged( new PropertyChangedEventArgs( "UsePattern" ) ); } }

		private Image _progressPattern = null;
		public Image ProgressPattern
		{
			get { return _progressPattern; }
			set
			{
				_progressPattern = value;
				OnPropertyChanged( new PropertyChangedEventArgs( "ProgressPattern" ) );
			}
		}

		#endregion

		#region [ methods ]

		private int _tickcount = 0;

		#endregion

		#region [ overrides ]

		public override void DrawItem( LayoutArgs args )
		{
			//draw background
			using ( SolidBrush backBrush = new SolidBrush( args.BackColor ) )
				args.Graphics.FillRectangle( backBrush, args.Rectangle );

			Rectangle dRect = args.Rectangle;

			if ( DrawBorder )
			{
				//draw border
				switch ( args.VisualStyle )
				{
					case VisualStyle.Office2000:
						LayoutPaint.DrawBorder( args.Graphics, dRect, args.BackColor, ButtonBorderStyle.Inset, args );
						break;
					case VisualStyle.OfficeXP:
						// OfficeXP draws a solid border inside the margins, then shrinks the area
						// again so the fill sits within it; Office2000 insets the border on the
						// full rectangle and fills all of it.
						dRect = LayoutPaint.ExcludeMargins( dRect, LayoutPaint.GetMargins( args ) );
						LayoutPaint.DrawBorder( args.Graphics, dRect, args.BackColor, ButtonBorderStyle.Solid, args );
						//get client rect
						dRect = LayoutPaint.ExcludeMargins( dRect, new IndentSize( 2, 2, 1, 1 ) );
						break;
				}
			}

			//check values
			if ( _current >= _minimum && _current <= _maximum && _maximum != 0 )
			{
				//compute size of fill rect.
				int fillSize = (int) ( ( (double) _current / _maximum ) * dRect.Width );
				// Fill width is Value/Maximum of the area, e.g. Value 25, Maximum 100, width 200
				// gives 50 px; values outside Minimum..Maximum leave only background and border.
				Rectangle rect = new Rectangle( dRect.Left, dRect.Top, fillSize, dRect.Height );
				// The pattern path tiles FillPattern over the whole area, then ProgressPattern
				// over the filled part, and draws no text or image; the solid path fills only the
				// progress part, then draws image and text.
				if ( UsePattern && _fillPattern != null && _progressPattern != null )
				{
					Rectangle fillRect = new Rectangle( dRect.Left, dRect.Top, dRect.Width, dRect.Height );
					//paint rest
					using ( TextureBrush fillBrush = new TextureBrush( _fillPattern ) )
					{
						args.Graphics.FillRectangle( fillBrush, fillRect );
					}
					//paint progress bar
					using ( TextureBrush progressBrush = new TextureBrush( _progressPattern ) )
					{
						args.Graphics.FillRectangle( progressBrush, rect );
					}
				}
				else
				{
					//no pattern
					using ( SolidBrush fillBrush = new SolidBrush( _fillColor ) )
					{
						args.Graphics.FillRectangle( fillBrush, rect );
					}
					DrawText( args, DrawImage( args ) );
				}
			}
		}

		#endregion
	}
}
