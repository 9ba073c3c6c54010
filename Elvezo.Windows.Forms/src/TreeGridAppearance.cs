using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Base class to handle all visual appearance of the tree grid.
	/// </summary>
	public abstract class TreeGridAppearance: TreeGridBase
	{

		/// <summary>
		/// Various colors
		/// </summary>
		private BorderStyle _borderStyle = BorderStyle.Fixed3D;
		/// <summary>
		/// Each initial colour here must match the DefaultValue attribute on its property, so the
		/// designer can tell when a value has been changed.
		/// </summary>
		private Color _gridColor = Color.LightGray;
		private Color _activeForeColor = SystemColors.HighlightText;
		private Color _activeForeColorNoFocus = SystemColors.ControlText;
		private Color _activeBackColor = SystemColors.Highlight;
		private Color _activeBackColorNoFocus = SystemColors.Control;
		private Color _selectedForeColor = SystemColors.ControlText;
		private Color _selectedForeColorNoFocus = SystemColors.ControlText;
		private Color _selectedDetailsColor = SystemColors.HighlightText;
		private Color _selectedBackColor = SystemColors.Highlight;
		private Color _selectedHeaderColor = Color.FromArgb(182, 189, 210);
		private Color _selectedBackColorNoFocus = SystemColors.Control;
		private Color _headerForeColor = Color.Black;
		private Color _headerBackColor = SystemColors.Control;
		private Color _footerForeColor = Color.Black;
		private Color _footerBackColor = SystemColors.Control;
		private Color _detailsColor = Color.Gray;
		private Font _detailsFont = null;

		// Alternate background color and whether it has been set explicitly
		private Color _alternateBackColor;
		/// <summary>
		/// This flag is needed because any Color, including the current BackColor, is a valid
		/// explicit choice. Without it, "not set" could not be told apart from a chosen colour.
		/// </summary>
		private bool _alternateBackColorSet;

		/// <summary>
		/// Images used for expanded/collapsed boxes
		/// </summary>
		private ImageList _treeImageList;

		/// <summary>
		/// Various brushes that are needed to draw the control.  These are set up once in
		/// CreateHandle
		/// </summary>
		protected Brush BackBrush;
		protected Brush ForeBrush;
		protected Brush DetailsBrush;
		protected Brush ActiveForeBrush;
		protected Brush ActiveForeBrushNoFocus;
		protected Brush ActiveBackBrush;
		protected Brush ActiveBackBrushNoFocus;
		protected Brush SelectedBackBrush;
		protected Brush SelectedHeaderBrush;
		protected Brush SelectedBackBrushNoFocus;
		protected Brush SelectedForeBrush;
		protected Brush SelectedForeBrushNoFocus;
		protected Brush SelectedDetailsBrush;
		protected Brush HeaderForeBrush;
		protected Brush HeaderInverseForeBrush;
		protected Brush HeaderBackBrush;
		protected Brush HeaderInverseBackBrush;
		protected Brush FooterForeBrush;
		protected Brush FooterBackBrush;
		protected Brush AlternateBackBrush;

		/// <summary>
		/// Various pens used to draw the lines
		/// </summary>
		protected Pen GridPen;
		protected Pen HeaderLeftPen;
		protected Pen HeaderRightPen;
		protected Pen BlackBracketPen;
		protected Pen WhiteBracketPen;
		protected Pen FooterLeftPen;
		protected Pen FooterRightPen;

		/// <summary>
		/// Lines
		/// </summary>
		private bool _horizontalLines;
		private bool _verticalLines;
		private bool _fullLines;

		/// <summary>
		/// Column headers
		/// </summary>
		private ColumnHeaderDisplay _columnHeaders;

		/// <summary>
		/// Indent for each sub item
		/// </summary>
		private int _indent;

		/// <summary>
		/// Lines in the tree view
		/// </summary>
		private bool _treeLines;
		private bool _treeLinesRoot = true;

		/// <summary>
		/// ColumnFooter
		/// </summary>
		private ColumnFooterDisplay _columnFooters;

		/// <summary>
		/// Bits in the style value of CreateParams
		/// </summary>
		const int WS_BORDER = 0x00800000;
		const int WS_EX_CLIENTEDGE = 0x00000200;

		/// <summary>
		/// Construct a TreeGrid
		/// </summary>
		protected TreeGridAppearance()
		{
			// turn off standard painting
			SetStyle(ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.UserMouse
				| ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

			// Default values
			_horizontalLines = true;
			_verticalLines = true;
			_fullLines = true;
			_columnHeaders = ColumnHeaderDisplay.Display;
			_columnFooters = ColumnFooterDisplay.Hidden;
			_indent = 10;
		}

		protected override void Dispose(bool disposing)
		{
			// Dispose things
			if (disposing)
			{
				// The brushes and pens are only created in CreateHandle, so before a handle exists
				// they are still null and must not be touched.
				if (IsHandleCreated)
				{
					ActiveBackBrush.Dispose();
					ActiveBackBrushNoFocus.Dispose();
					ActiveForeBrush.Dispose();
					ActiveForeBrushNoFocus.Dispose();
					SelectedBackBrush.Dispose();
					SelectedBackBrushNoFocus.Dispose();
					SelectedHeaderBrush.Dispose();
					SelectedForeBrush.Dispose();
					SelectedForeBrushNoFocus.Dispose();
					HeaderBackBrush.Dispose();
					HeaderInverseBackBrush.Dispose();
					HeaderForeBrush.Dispose();
					HeaderInverseForeBrush.Dispose();
					BackBrush.Dispose();
					ForeBrush.Dispose();
					GridPen.Dispose();
					HeaderRightPen.Dispose();
					HeaderLeftPen.Dispose();
					BlackBracketPen.Dispose();
					WhiteBracketPen.Dispose();
					AlternateBackBrush.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Reimplement creation parameters to handle the border style
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;

				// In the designer the base window style bits are kept unchanged, so the border is
				// only translated at run time.
				if (!Designer.IsDesignMode(this) && !DesignMode)
				{
					int style = createParams.Style;
					int styleEx = createParams.ExStyle;
					BorderStyleToWindowStyle(ref style, ref styleEx);
					createParams.Style = style;
					createParams.ExStyle = styleEx;
				}

				return createParams;
			}
		}

		/// <summary>
		/// Translate the border style into window style bits
		/// </summary>
		private void BorderStyleToWindowStyle(ref int style, ref int exStyle)
		{
			// Both border bits are cleared first so that a style change cannot leave an old bit
			// behind. For example, going from Fixed3D to FixedSingle would otherwise keep
			// WS_EX_CLIENTEDGE and draw two borders.
			style &= ~WS_BORDER;
			exStyle &= ~WS_EX_CLIENTEDGE;

			// BorderStyle.None leaves both bits cleared, which gives a window with no border.
			switch (_borderStyle)
			{
				case BorderStyle.Fixed3D:
					exStyle |= WS_EX_CLIENTEDGE;
					break;
				case BorderStyle.FixedSingle:
					style |= WS_BORDER;
					break;
				case BorderStyle.None:
					break;
			}
		}

		/// <summary>
		/// An OnCreateHandle function to create all the brushes and pens needed to render
		/// </summary>
		protected override void CreateHandle()
		{
			// No drawing objects are allocated for a control that is already being torn down.
			if (IsDisposed || Disposing)
				return;

			// Brushes and pens are built only on the first handle creation. A RecreateHandle call,
			// such as the one made by the BorderStyle setter, keeps the existing objects. This is
			// why each colour setter has to replace its own brush while a handle exists.
			if (!RecreatingHandle)
			{
				ActiveForeBrushNoFocus = new SolidBrush(_activeForeColorNoFocus);
				ActiveForeBrush = new SolidBrush(_activeForeColor);
				ActiveBackBrush = new SolidBrush(_activeBackColor);
				ActiveBackBrushNoFocus = new SolidBrush(_activeBackColorNoFocus);
				SelectedHeaderBrush = new SolidBrush(_selectedHeaderColor);
				SelectedBackBrush = new SolidBrush(_selectedBackColor);
				SelectedBackBrushNoFocus = new SolidBrush(_selectedBackColorNoFocus);
				SelectedForeBrushNoFocus = new SolidBrush(_selectedForeColorNoFocus);
				SelectedForeBrush = new SolidBrush(_selectedForeColor);
				SelectedDetailsBrush = new SolidBrush(_selectedDetailsColor);

				// When no alternate colour has been chosen, alternate rows are painted with the
				// plain background, so every row looks the same.
				if (_alternateBackColorSet)
					AlternateBackBrush = new SolidBrush(_alternateBackColor);
				else
					AlternateBackBrush = new SolidBrush(BackColor);

				HeaderBackBrush = new SolidBrush(_headerBackColor);
				// The inverse header and bracket colours are fixed here and are not tied to any
				// property.
				HeaderInverseBackBrush = new SolidBrush(Color.FromArgb(255, 43, 47, 55));
				HeaderForeBrush = new SolidBrush(_headerForeColor);
				HeaderInverseForeBrush = new SolidBrush(Color.White);
				FooterBackBrush = new SolidBrush(_footerBackColor);
				FooterForeBrush = new SolidBrush(_footerForeColor);
				BackBrush = new SolidBrush(BackColor);
				ForeBrush = new SolidBrush(ForeColor);
				DetailsBrush = new SolidBrush(_detailsColor);
				GridPen = new Pen(_gridColor);
				// The header and footer edge pens are shaded from the grid colour as it is when
				// the handle is created. DarkDark gives the shadow edge and LightLight gives the
				// highlight edge.
				HeaderLeftPen = new Pen(ControlPaint.DarkDark(_gridColor));
				HeaderRightPen = new Pen(ControlPaint.LightLight(_gridColor));
				FooterLeftPen = new Pen(ControlPaint.DarkDark(_gridColor));
				FooterRightPen = new Pen(ControlPaint.LightLight(_gridColor));
				BlackBracketPen = new Pen(Color.Black);
				WhiteBracketPen = new Pen(Color.White);
			}
			base.CreateHandle();
		}

		#region Properties
		/// <summary>
		/// Border to place around control
		/// </summary>
		[Category("Appearance"), Description("Border style of the control"),
		DefaultValue(BorderStyle.Fixed3D)]
		public BorderStyle BorderStyle
		{
			get { return _borderStyle; }
			set
			{
				// Returning early on an unchanged value avoids recreating the window handle, which
				// is costly.
				if (_borderStyle == value)
					return;
				_borderStyle = value;

				// border style requires recreation of the control
				RecreateHandle();
			}
		}

		/// <summary>
		/// Color to use for the foreground
		/// </summary>
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set
			{
				base.ForeColor = value;
				// Before the handle exists, only the stored colour changes. CreateHandle then
				// builds the brush from whatever colour is current at that time.
				if (IsHandleCreated)
				{
					ForeBrush.Dispose();
					// This reads base.ForeColor rather than the assigned value, so an empty colour
					// resolves to the inherited one, as the getter reports it.
					ForeBrush = new SolidBrush(base.ForeColor);
				}
			}
		}

		/// <summary>
		/// Color to use when rendering the details text
		/// </summary>
		[DefaultValue(typeof(Color), "Gray")]
		public Color DetailsColor
		{
			get { return _detailsColor; }
			set
			{
				_detailsColor = value;
				if (IsHandleCreated)
				{
					DetailsBrush.Dispose();
					DetailsBrush = new SolidBrush(_detailsColor);
				}
			}
		}

		/// <summary>
		/// Color to use when rendering the details text
		/// </summary>
		[DefaultValue(typeof(Color), "HighlightText")]
		public Color SelectedDetailsColor
		{
			get { return _selectedDetailsColor; }
			set
			{
				_selectedDetailsColor = value;
				if (IsHandleCreated)
				{
					SelectedDetailsBrush.Dispose();
					SelectedDetailsBrush = new SolidBrush(_selectedDetailsColor);
				}
			}
		}

		/// <summary>
		/// Color to use for the background
		/// </summary>
		public override Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
				if (IsHandleCreated)
				{
					BackBrush.Dispose();
					// The BackColor getter is used so the brush matches the colour the control
					// actually reports.
					BackBrush = new SolidBrush(BackColor);

					// The alternate brush follows the background only while no alternate colour
					// has been set explicitly.
					if (!_alternateBackColorSet)
					{
						AlternateBackBrush.Dispose();
						AlternateBackBrush = new SolidBrush(value);
					}
				}
			}
		}

		/// <summary>
		/// Color to use for the background of the header
		/// </summary>
		[DefaultValue(typeof(Color), "Control")]
		public Color HeaderBackColor
		{
			get { return _headerBackColor; }
			set
			{
				_headerBackColor = value;
				if (IsHandleCreated)
				{
					HeaderBackBrush.Dispose();
					HeaderBackBrush = new SolidBrush(_headerBackColor);
				}
			}
		}

		/// <summary>
		/// Color to use for the text of the header
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
		public Color HeaderForeColor
		{
			get { return _headerForeColor; }
			set
			{
				_headerForeColor = value;
				if (IsHandleCreated)
				{
					HeaderForeBrush.Dispose();
					HeaderForeBrush = new SolidBrush(_headerForeColor);
				}
			}
		}

		/// <summary>
		/// Color to use for the background of the footer
		/// </summary>
		[DefaultValue(typeof(Color), "Control")]
		public Color FooterBackColor
		{
			get { return _footerBackColor; }
			set
			{
				_footerBackColor = value;
				if (IsHandleCreated)
				{
					FooterBackBrush.Dispose();
					FooterBackBrush = new SolidBrush(_footerBackColor);
				}
			}
		}

		/// <summary>
		/// Color to use for the text of the footer
		/// </summary>
		[DefaultValue(typeof(Color), "Black")]
		public Color FooterForeColor
		{
			get { return _footerForeColor; }
			set
			{
				_footerForeColor = value;
				if (IsHandleCreated)
				{
					FooterForeBrush.Dispose();
					FooterForeBrush = new SolidBrush(_footerForeColor);
				}
			}
		}

		/// <summary>
		/// Text color with no focus
		/// </summary>
		[DefaultValue(typeof(Color), "ControlText")]
		public Color ActiveForeColorNoFocus
		{
			get { return _activeForeColorNoFocus; }
			set
			{
				_activeForeColorNoFocus = value;
				if (IsHandleCreated)
				{
					ActiveForeBrushNoFocus.Dispose();
					ActiveForeBrushNoFocus = new SolidBrush(_activeForeColorNoFocus);
				}
			}
		}

		/// <summary>
		/// Text color with focus
		/// </summary>
		[DefaultValue(typeof(Color), "HighlightText")]
		public Color ActiveForeColor
		{
			get { return _activeForeColor; }
			set
			{
				_activeForeColor = value;
				if (IsHandleCreated)
				{
					ActiveForeBrush.Dispose();
					ActiveForeBrush = new SolidBrush(_activeForeColor);
				}
			}
		}

		/// <summary>
		/// Background with focus
		/// </summary>
		[DefaultValue(typeof(Color), "Highlight")]
		public Color ActiveBackColor
		{
			get { return _activeBackColor; }
			set
			{
				_activeBackColor = value;
				if (IsHandleCreated)
				{
					ActiveBackBrush.Dispose();
					ActiveBackBrush = new SolidBrush(_activeBackColor);
				}
			}
		}

		/// <summary>
		/// Background without focus
		/// </summary>
		[DefaultValue(typeof(Color), "Control")]
		public Color ActivedBackColorNoFocus
		{
			get { return _activeBackColorNoFocus; }
			set
			{
				_activeBackColorNoFocus = value;
				if (IsHandleCreated)
				{
					ActiveBackBrushNoFocus.Dispose();
					ActiveBackBrushNoFocus = new SolidBrush(_activeBackColorNoFocus);
				}
			}
		}

		/// <summary>
		/// Background when selected with focus
		/// </summary>
		[DefaultValue(typeof(Color), "Highlight")]
		public Color SelectedBackColor
		{
			get { return _selectedBackColor; }
			set
			{
				_selectedBackColor = value;
				if (IsHandleCreated)
				{
					SelectedBackBrush.Dispose();
					SelectedBackBrush = new SolidBrush(_selectedBackColor);
				}
			}
		}

		/// <summary>
		/// Background of the header when active and selected
		/// </summary>
		[DefaultValue(typeof(Color), "182;189;210")]
		public Color SelectedHeaderColor
		{
			get { return _selectedHeaderColor; }
			set
			{
				_selectedHeaderColor = value;
				if (IsHandleCreated)
				{
					SelectedHeaderBrush.Dispose();
					SelectedHeaderBrush = new SolidBrush(_selectedHeaderColor);
				}
			}
		}

		/// <summary>
		/// Background when selected without focus
		/// </summary>
		[DefaultValue(typeof(Color), "Control")]
		public Color SelectedBackColorNoFocus
		{
			get { return _selectedBackColorNoFocus; }
			set
			{
				_selectedBackColorNoFocus = value;
				if (IsHandleCreated)
				{
					SelectedBackBrushNoFocus.Dispose();
					SelectedBackBrushNoFocus = new SolidBrush(_selectedBackColorNoFocus);
				}
			}
		}

		/// <summary>
		/// Text when selected without focus
		/// </summary>
		[DefaultValue(typeof(Color), "ControlText")]
		public Color SelectedForeColorNoFocus
		{
			get { return _selectedForeColorNoFocus; }
			set
			{
				_selectedForeColorNoFocus = value;
				if (IsHandleCreated)
				{
					SelectedForeBrushNoFocus.Dispose();
					SelectedForeBrushNoFocus = new SolidBrush(_selectedForeColorNoFocus);
				}
			}
		}

		/// <summary>
		/// Text when selected with focus
		/// </summary>
		[DefaultValue(typeof(Color), "ControlText")]
		public Color SelectedForeColor
		{
			get { return _selectedForeColor; }
			set
			{
				_selectedForeColor = value;
				if (IsHandleCreated)
				{
					SelectedForeBrush.Dispose();
					SelectedForeBrush = new SolidBrush(_selectedForeColor);
				}
			}
		}

		/// <summary>
		/// Font to use for the details
		/// </summary>
		[Category("Appearance"), DefaultValue(null)]
		public Font DetailsFont
		{
			get { return _detailsFont; }
			set
			{
				_detailsFont = value;
				// A font change does not move any rows or columns, so a repaint is enough.
				Invalidate();
			}
		}

		/// <summary>
		/// Alternating background color, falls back to the background color when not set
		/// </summary>
		[Category("Appearance")]
		public Color AlternateBackColor
		{
			get
			{
				// When the alternate colour is unset, this returns the live BackColor, so it
				// follows later background changes.
				if (_alternateBackColorSet)
					return _alternateBackColor;
				else
					return BackColor;
			}
			set
			{
				_alternateBackColor = value;
				// Once this flag is set, later BackColor changes no longer update the alternate
				// brush.
				_alternateBackColorSet = true;

				// A null brush means the handle has not been created yet. CreateHandle will then
				// build the brush from _alternateBackColor.
				if (AlternateBackBrush != null)
					AlternateBackBrush = new SolidBrush(_alternateBackColor);

				Invalidate();
			}
		}

		// Whether the internal field needs to be serialized
		private bool ShouldSerializeAlternateBackColor()
		{
			return _alternateBackColorSet;
		}

		// Reset back to the default value
		private void ResetAlternateBackColor()
		{
			// After a reset, the getter returns BackColor again.
			_alternateBackColorSet = false;
		}

		/// <summary>
		/// Color to use for the lines between cells
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(Color), "LightGray")]
		public Color GridLineColor
		{
			get { return _gridColor; }
			set
			{
				_gridColor = value;
				// A null pen means the handle has not been created yet. CreateHandle will then
				// build the pen from _gridColor.
				if (GridPen != null)
					GridPen = new Pen(_gridColor);
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or sets the collection of images that are found in tree nodes.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(null)
		]
		public ImageList TreeImageList
		{
			get
			{
				return _treeImageList;
			}
			set
			{
				_treeImageList = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Turns on or off vertical lines
		/// </summary>
		[Category("Appearance"), DefaultValue(true)]
		public bool GridLinesVertical
		{
			get { return _verticalLines; }
			set
			{
				_verticalLines = value;
				// A line setting goes through Recalculate rather than a plain repaint.
				Recalculate();
			}
		}

		/// <summary>
		/// Turns on or off tree lines
		/// </summary>
		[Category("Appearance"), DefaultValue(false)]
		public bool TreeLines
		{
			get { return _treeLines; }
			set
			{
				_treeLines = value;
				Recalculate();
			}
		}

		/// <summary>
		/// Turns on or off tree lines out to the root
		/// </summary>
		[Category("Appearance"), DefaultValue(true)]
		public bool TreeLinesRoot
		{
			get { return _treeLinesRoot; }
			set
			{
				_treeLinesRoot = value;
				Recalculate();
			}
		}

		/// <summary>
		/// Turns on or off grid lines across the full width
		/// </summary>
		[Category("Appearance"), DefaultValue(true)]
		public bool GridLinesFill
		{
			get { return _fullLines; }
			set
			{
				_fullLines = value;
				Recalculate();
			}
		}

		/// <summary>
		/// Turns on or off horizontal lines
		/// </summary>
		[Category("Appearance"), DefaultValue(true)]
		public bool GridLinesHorizontal
		{
			get { return _horizontalLines; }
			set
			{
				_horizontalLines = value;
				Recalculate();
			}
		}

		/// <summary>
		/// Displays or hides header
		/// </summary>
		[Category("Appearance"), DefaultValue(ColumnHeaderDisplay.Display)]
		public ColumnHeaderDisplay ColumnHeaders
		{
			get { return _columnHeaders; }
			set
			{
				// An unchanged value skips Recalculate.
				if (_columnHeaders == value)
					return;
				_columnHeaders = value;
				Recalculate();
			}
		}

		/// <summary>
		/// Displays or hides footer
		/// </summary>
		[Category("Appearance"), DefaultValue(ColumnFooterDisplay.Hidden)]
		public ColumnFooterDisplay ColumnFooters
		{
			get { return _columnFooters; }
			set
			{
				if (_columnFooters == value)
					return;
				_columnFooters = value;
				Recalculate();
			}
		}

		/// <summary>
		/// How much to indent each sub item
		/// </summary>
		[Category("Appearance"), DefaultValue(10)]
		public int Indent
		{
			get { return _indent; }
			set
			{
				_indent = value;
				// Only a repaint is requested here, not a Recalculate.
				Invalidate();
			}
		}

		/// <summary>
		/// Returns the size needed for the header
		/// </summary>
		protected override int HeaderSize
		{
			get
			{
				// A visible header takes exactly one row of height, and DisplayNoTopBorder counts
				// as visible. Any other setting reserves no space. For example, a RowHeight of 20
				// gives a header of 20, or 0 when hidden.
				if (ColumnHeaders == ColumnHeaderDisplay.Display ||
					ColumnHeaders == ColumnHeaderDisplay.DisplayNoTopBorder)
					return RowHeight;
				else
					return 0;
			}
		}

		/// <summary>
		/// Returns the size needed for the footer
		/// </summary>
		protected override int FooterSize
		{
			get
			{
				// A visible footer likewise takes one RowHeight, and DisplayNoBottomBorder counts
				// as visible. Hidden reserves 0.
				if (ColumnFooters == ColumnFooterDisplay.Display ||
					ColumnFooters == ColumnFooterDisplay.DisplayNoBottomBorder)
					return RowHeight;
				else
					return 0;
			}
		}

		#endregion
	}
}
