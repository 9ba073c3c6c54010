//---------------------------------------------------------------------------

#region Usings

using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

//---------------------------------------------------------------------------

namespace Elvezo.Windows.Forms
{
//---------------------------------------------------------------------------

[Serializable]
[DesignTimeVisible(false)]
[ToolboxItem(false)]
[DefaultProperty("Text")]
[TypeConverter("Elvezo.Windows.Forms.Design.TreeGridColumnConverter,Elvezo.Windows.Forms.Design")]
public class TreeGridColumn : Component
{
	//-----------------------------------------------------------------------

	private TreeGridBase _grid;
	
	/// <summary>
	/// Header caption text. It stays null until Title is set, because neither the constructor nor a
	/// DefaultValue gives it a starting value.
	/// </summary>
	private string _title;

    /// <summary>
    /// The constructor sets this to 100, matching the DefaultValue(100) on Width, so the designer
    /// writes nothing for a column whose width was never changed.
    /// </summary>
    private int _width;
	/// <summary>
	/// The column's index as set inside the assembly through Position. It starts at 0 until the
	/// grid or collection assigns one.
	/// </summary>
	private int _position;

    private bool _isTreeColumn;
	
	private bool _showDetails;
	private bool _springMode;

	/// <summary>
	/// The constructor sets this to true, but ResetDataBound sets it to false. A designer reset
	/// therefore does not bring it back to the value a new column starts with.
	/// </summary>
	private bool _dataBound;

	/// <summary>
	/// Backing field for TextProperty. It is null by default, matching that property's
	/// DefaultValue(null).
	/// </summary>
	private string _bindProperty;
	private string _bindDetailsProperty;

    private object _tag;

    private Color _backColor = Color.Transparent;
    /// <summary>
    /// Starts at Highlight, but it is read and written through SelectedHeaderColor, not through
    /// SelectedBackColor.
    /// </summary>
    private Color _selectedBackColor = SystemColors.Highlight;
	
	private Font _font;
	private Image _image;
	
	/// <summary>
	/// Starts at 16 and is what the base MeasureCell returns, so a column that does not override
	/// measuring always asks for this width.
	/// </summary>
	private int _minWidth;
	
	private bool _customDraw;
	
	private string _footer;

	/// <summary>
	/// Each column creates its own IndentSize here, so Padding reads back non-null until someone
	/// assigns null to it.
	/// </summary>
	private IndentSize _padding = new IndentSize();
	
	/// <summary>
	/// Starts as an empty string rather than null. Together with the null check in the ColumnName
	/// setter, this keeps the name non-null for the whole life of the column.
	/// </summary>
	private string _columnName = "";
	
	private bool _sizable = true;
	private bool _fixedColumn = false;

	private StringAlignment _alignment = StringAlignment.Near;
	
	/// <summary>
	/// DrawCell passes this flag to the background step and uses it for the text step, so it
	/// decides whether this column's cells are drawn as selected.
	/// </summary>
	private bool _selected = false;

	private Color _selectedHeaderColor = SystemColors.Highlight;
	
	private StringAlignment _imageAlignment = StringAlignment.Near;

	private bool _readonly = true;

    private bool _moving = false;

	//-----------------------------------------------------------------------

    public TreeGridColumn()
	{
		// These starting values of 100 and 16 match the DefaultValue attributes on Width and
		// MinWidth.
		_width = 100;
		_minWidth = 16;
	   
	    // DataBound starts true, so ShouldSerializeDataBound writes it only after it has been
	    // turned off.
	    _dataBound = true;

		// Sets the same value the field initializer already gave, so a new column is always
		// sizable.
		_sizable = true;
	}

	//-----------------------------------------------------------------------
	
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Readonly
    {
        get { return _readonly; }
        set
        {
            // Unlike most setters in this class, Readonly does not call ColumnChanged, so the grid
            // is not told when it changes.
            if (_readonly == value) return; _readonly = value;
        }
    }	
    
	//-----------------------------------------------------------------------
		
	[DefaultValue(false)]
	public bool CustomDraw
	{
		get { return _customDraw; }
		// A plain store, so the grid gets no notification when CustomDraw changes.
		set { _customDraw = value; }
	}
	
	//-----------------------------------------------------------------------
		
    public virtual int MeasureCell(Graphics g, TreeGridRow row, 
	    TreeGridCell cell, int level)
	{
	    // The base measure ignores content and returns MinWidth; derived columns can override it
	    // to size by content.
	    return MinWidth;
	}

	//-----------------------------------------------------------------------
		
	public virtual void DrawCell(Graphics g, Rectangle boundingBox, 
		TreeGridRow row, TreeGridCell cell, 
		int level, bool selectedRow, bool selectedColumn)
	{
	    // Each step returns the width it used; the box is shifted right and narrowed by that much,
	    // so background, tree, image and text are laid out left to right in this order.
	    int shift = DrawCellBackground(g, boundingBox, cell, selectedRow, _selected);
	    // Worked example: start with a box at X 10 and width 120, where the background uses 0 and
	    // the tree uses 18. After the tree step the box is at X 28 with width 102. Nothing clamps
	    // the width at zero.
	    boundingBox.Offset(shift, 0); boundingBox.Width -= shift;
	    shift = DrawCellTree(g, boundingBox, row, level);
	    boundingBox.Offset(shift, 0); boundingBox.Width -= shift;
	    // The image step runs after the tree shift, so the image is placed to the right of
	    // whatever width the tree step used.
	    shift = DrawCellImage(g, boundingBox, cell);
	    boundingBox.Offset(shift, 0); boundingBox.Width -= shift;
	    // Text is drawn as selected when either the row or this column is selected.
	    DrawCellText(g, boundingBox, cell, row, selectedRow || _selected);
	}

	//-----------------------------------------------------------------------
	
	public virtual int DrawCellImage(Graphics g, Rectangle box, TreeGridCell cell)
	{
	    // These draw helpers hand off to the grid, so they throw NullReferenceException on a
	    // column not yet added to a grid.
	    return _grid.DrawCellImage(g, box, cell);
	}

	//-----------------------------------------------------------------------
	
	public virtual int DrawCellText(
	    Graphics g, Rectangle boundingBox, 
		TreeGridCell cell, 
		TreeGridRow row, bool selectedRow)
	{
	    // Passes this column and a final false to the grid. The grid decides what that flag means,
	    // and its return value goes back to DrawCell's caller unused.
	    return _grid.DrawCellText(g, boundingBox, cell, row, this, selectedRow, false);
	}
		
	//-----------------------------------------------------------------------
		
	public virtual int DrawCellTree(Graphics g, Rectangle boundingBox, 
		TreeGridRow row, int level)
	{
	   // Returns the width the grid reports for the tree part, and DrawCell uses that width as the
	   // next shift.
	   return _grid.DrawCellTree(g, boundingBox, this, row, level);
	}
	
	//-----------------------------------------------------------------------
	
	public virtual int DrawCellBackground(Graphics g, Rectangle boundingBox, TreeGridCell cell, bool selectedRow, bool selectedColumn)
	{
	    // The selectedColumn argument is not passed on; the grid always gets false here.
	    return _grid.DrawCellBackground(g, boundingBox, cell, this, selectedRow, false);
	}
	
	//-----------------------------------------------------------------------

    [Obsolete("Use TextProperty instead")]
    public bool DataBound
    {
        get { return _dataBound; }
        set
        {
            // Only the field is stored; switching DataBound sends no ColumnChanged to the grid.
            _dataBound = value;
        }
    }
    
    /// <summary>
    /// The designer's reset target. It sets the field to false, unlike the true the constructor
    /// starts with.
    /// </summary>
    private void ResetDataBound()
    {
        _dataBound = false;
    }
    
    /// <summary>
    /// DataBound is written by the designer only when it has been turned off and TextProperty is
    /// empty.
    /// </summary>
    private bool ShouldSerializeDataBound()
    {
        // A non-empty TextProperty takes over from DataBound, so nothing is written for it.
        if (TextProperty != null && TextProperty.Length > 0) return false;
        // With TextProperty empty, DataBound is written only when it is false, because true is the
        // value a new column already has.
        return !_dataBound;
    }
    
	//-----------------------------------------------------------------------

    [Browsable(true)]
    [DefaultValue(null)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string TextProperty
    {
        get { return _bindProperty; }
        set
        {
            // Setters return early on an unchanged value so the grid is told about real changes
            // only.
            if (_bindProperty == value) return;
            // The field is set before the grid is told, so ColumnChanged already sees the new
            // value.
            _bindProperty = value;
            if (_grid != null) _grid.ColumnChanged(this);
        }
    }

	//-----------------------------------------------------------------------
	
    [Browsable(true)]
    [DefaultValue(null)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public bool Moving
    {
        get { return _moving; }
        set
        {
            if (_moving == value) return;
            // Moving starts false. A real change is reported to the grid, the same way as the
            // layout properties.
            _moving = value;
            if (_grid != null) _grid.ColumnChanged(this);
        }
    }

	//-----------------------------------------------------------------------
	
    [Browsable(true)]
    [DefaultValue(null)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    public string DetailsProperty
    {
        get { return _bindDetailsProperty; }
        set
        {
            if (_bindDetailsProperty == value) return;
            // The obsolete DetailsName also reads and writes this field through DetailsProperty.
            _bindDetailsProperty = value;
            if (_grid != null) _grid.ColumnChanged(this);
        }
    }
	
	//-----------------------------------------------------------------------
	
    [Browsable(true)]
    [DefaultValue(null)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [TypeConverter(typeof(StringConverter))]
	public object Tag
	{
	    // Tag is not reported to the grid. Its StringConverter lets the designer edit it as text.
	    get { return _tag; }
	    set { _tag = value; }
	}

	//-----------------------------------------------------------------------

    [Browsable(true)]
    [DefaultValue(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public bool Sizable
	{
		get { return _sizable; }
		// A plain store with no grid notification, and the same holds for FixedColumn below.
		set { _sizable = value; }
	}
	//-----------------------------------------------------------------------
	
    [Browsable(true)]
    [DefaultValue(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public bool FixedColumn
	{
		get { return _fixedColumn; }
		set { _fixedColumn = value; }
	}
	
	//-----------------------------------------------------------------------
	
    [Browsable(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public string Title
	{
		get { return _title; }
		set
		{
		    // Strings compare by value with ==, so assigning an equal title does not notify the
		    // grid.
		    if (_title == value) return; _title = value;
			if (_grid != null) _grid.ColumnChanged(this);
		}
	}

	//-----------------------------------------------------------------------

    [Browsable(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public string Footer
	{
		get { return _footer; }
		// Footer follows the same steps as Title: compare, store, then notify the grid if one is
		// attached.
		set { if (_footer == value) return; _footer = value; if (_grid != null) _grid.ColumnChanged(this); }
	}
	
	//-----------------------------------------------------------------------

    [DefaultValue("")]
    [Browsable(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public string ColumnName
	{
		get { return _columnName; }
		set
		{
		    // ColumnName is never null, because the name lookups in the collection compare against
		    // it.
		    if (value == null) throw new ArgumentNullException("value");
		    // After the null check, an equal name returns without notifying, so the grid is told
		    // only about real renames.
		    if (_columnName == value) return; _columnName = value;
			if (_grid != null) _grid.ColumnChanged(this);
		}
	}
	
	//-----------------------------------------------------------------------
	
	[Obsolete("Use DetailsProperty instead")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string DetailsName
	{
		get { return DetailsProperty; }
		// Forwards to DetailsProperty, so the obsolete name gets the same early return and the
		// same grid notification.
		set { DetailsProperty = value; }
	}
	
	//-----------------------------------------------------------------------

    [Browsable(true)]
    [DefaultValue(null)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public Font Font
	{
	    get { return _font;	}
	    set
	    {
	        // Compared with ==, so assigning a different Font object, even one that looks the
	        // same, is stored and reported to the grid.
	        if (_font == value) return; _font = value;
			if (_grid != null) _grid.ColumnChanged(this);
	    }
	}
	
	//-----------------------------------------------------------------------
    
    [Browsable(true)]
    [DefaultValue(null)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public Image Image
	{
		get { return _image; }
		set
		{
		    // Image does not define ==, so this is a reference check. Assigning the same instance
		    // again does nothing.
		    if (_image == value) return;
		    _image = value;
			if (_grid != null) _grid.ColumnChanged(this);
		}
	}
		
	//-----------------------------------------------------------------------
	
    [Browsable(true)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(StringAlignment.Near)]
	public StringAlignment ImageAlignment
	{
		get { return _imageAlignment; }
		set
	    {
	        if (_imageAlignment == value) return;
	        _imageAlignment = value;
			if (_grid != null) _grid.ColumnChanged(this);
		}
	}
	
	//-----------------------------------------------------------------------

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(false)]
	public bool IsTreeColumn
	{
		// This class never reads the flag itself; it only reports each change to the grid.
		get { return _isTreeColumn; }
		set
		{
		    if (_isTreeColumn == value) return;
		    _isTreeColumn = value;
			if (_grid != null) _grid.ColumnChanged(this);
		}
	}
	
	//-----------------------------------------------------------------------

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(false)]
	public bool ShowDetails
	{
		get { return _showDetails; }
		set
		{
		    if (_showDetails == value) return;
		    _showDetails = value;
			if (_grid != null) _grid.ColumnChanged(this);
		}
	}

	//-----------------------------------------------------------------------
		
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(false)]
	public bool SpringMode
	{
		get { return _springMode; }
		set
		{
		    if (_springMode == value) return;
		    // SpringMode is stored and reported to the grid, but nothing in this class reads it.
		    _springMode = value;
			if (_grid != null) _grid.ColumnChanged(this);
		}
	}

	//-----------------------------------------------------------------------
	
	public void Autosize()
	{
	    // Throws NullReferenceException on a column not attached to a grid.
	    this.TreeGrid.AutosizeColumn(this);
	}
	
    /// <summary>
    /// The DefaultValue of 100 matches the constructor, so the designer writes Width only after it
    /// changes.
    /// </summary>
    [Browsable(true)]
    [DefaultValue(100)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public int Width
	{
		get { return _width; }
		set
		{
		    if (_width == value) return;
			// The value is stored as given; the setter does not check it against MinWidth or
			// against zero.
			_width = value;
		    if (_grid != null) _grid.ColumnChanged(this);
		}
	}

	//-----------------------------------------------------------------------

    [Browsable(true)]
    [DefaultValue(typeof(IndentSize), "0; 0; 0; 0")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public IndentSize Padding
	{
		get { return _padding; }
		set {
		    if (_padding == value) return;
		    _padding = value;
		    if (_grid != null) _grid.ColumnChanged(this);
		}
	}
	
	//-----------------------------------------------------------------------
	
    [Browsable(true)]
    [DefaultValue(16)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
	public int MinWidth
	{
		get { return _minWidth; }
		set
		{
		    if (_minWidth == value) return;
			// Changing MinWidth does not adjust Width, even when the current Width is below the
			// new minimum.
			_minWidth = value;
		    if (_grid != null) _grid.ColumnChanged(this);
		}
	}
	
	//-----------------------------------------------------------------------

    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(StringAlignment.Near)]
	public StringAlignment Alignment
	{
		get { return _alignment; }
		set
		{
	        if (_alignment == value) return;
	        _alignment = value;
			if (_grid != null) _grid.ColumnChanged(this);
		}
	}
	
	//-----------------------------------------------------------------------
	
	public int GetPosition()
	{
	    // Reads the internal Position, so outside code can see the index but cannot change it.
	    return Position;
	}
	
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	internal int Position
	{
	    // Only the assembly can set Position; GetPosition is the public way to read it.
	    get { return _position; }
	    set
	    {
	        // Assigning the same position does nothing; a new position is reported to the grid.
	        if (_position == value) return;
	        _position = value;
			if (_grid != null) _grid.ColumnChanged(this);
		}
	}
		
	//-----------------------------------------------------------------------
	
	internal void SetGrid(TreeGridBase grid)
	{
		// Detaching calls ColumnRemoving on the current grid, so it expects the column to be
		// attached; a column with no grid throws here.
		if (grid == null)
		{
		    // The old grid is told while _grid still points at it, and only after that is the
		    // field cleared.
		    _grid.ColumnRemoving(this);
		    _grid = null;
		}
		else
		{
            // A column joins at most one grid: it is removed from the old grid before ColumnAdded
            // on the new one.
            if (_grid != null) _grid.ColumnRemoving(this);
		    // _grid is set before ColumnAdded runs, so TreeGrid already returns the new grid
		    // during that call.
		    _grid = grid; _grid.ColumnAdded(this);
		}
	}
	
	//-----------------------------------------------------------------------
	
    [DefaultValue(typeof(Color), "Transparent")]
	public Color BackColor
	{
		get { return _backColor; }
		// Starts as Transparent, matching its DefaultValue, and uses the same early return and
		// grid notification as the other colour setters.
		set { if (_backColor == value) return; _backColor = value; if (_grid != null) _grid.ColumnChanged(this); }
	}
	
	//-----------------------------------------------------------------------

    [DefaultValue(typeof(Color), "Highlight")]
	public Color SelectedBackColor
	{
		// SelectedBackColor reads and writes the header colour field and SelectedHeaderColor uses
		// the back colour field; both start at Highlight.
		get { return _selectedHeaderColor; }
		set { if (_selectedHeaderColor == value) return; _selectedHeaderColor = value; if (_grid != null) _grid.ColumnChanged(this); }
	}
	
	//-----------------------------------------------------------------------

    [DefaultValue(typeof(Color), "Highlight")]
	public Color SelectedHeaderColor
	{
		get { return _selectedBackColor; }
		set { if (_selectedBackColor == value) return; _selectedBackColor = value; if (_grid != null) _grid.ColumnChanged(this); }
	}
	
	//-----------------------------------------------------------------------
		
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TreeGridBase TreeGrid
    {
        // Null until SetGrid attaches the column. The draw helpers and Autosize call through this
        // value.
        get { return _grid; }
    }

	//-----------------------------------------------------------------------
		
	public event TreeGridRowEventHandler RowClick;
	
	/// <summary>
	/// Public entry point so the grid can raise RowClick from outside the column.
	/// </summary>
	public void PerformClick(TreeGridRowEventArgs e)
	{
	    // Forwards to the virtual OnRowClick, so a derived column can react to the click before or
	    // instead of the handlers.
	    OnRowClick(e);
	}
	
	protected virtual void OnRowClick(TreeGridRowEventArgs e)
	{
	    // The event is raised only when handlers are attached; with none, the click has no effect.
	    if (RowClick != null) RowClick(this, e);
	}

	//-----------------------------------------------------------------------

	public bool Selected
	{
		get { return _selected; }
		// A real change is reported to the grid. DrawCell reads this flag for background and text
		// on every cell of the column.
		set { if (_selected == value) return; _selected = value; if (_grid != null) _grid.ColumnChanged(this); }
	}
	
	//-----------------------------------------------------------------------
}

//---------------------------------------------------------------------------
}
