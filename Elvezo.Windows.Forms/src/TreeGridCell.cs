//---------------------------------------------------------------------------
#region Usings


using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

//---------------------------------------------------------------------------

namespace Elvezo.Windows.Forms
{
//---------------------------------------------------------------------------

public class TreeGridCell
{
	//-----------------------------------------------------------------------

    private TreeGridColumn _column;
    /// <summary>
    /// Stays null until SetRow is called, so Update does nothing before the cell is attached to a
    /// row.
    /// </summary>
    private TreeGridRow _row;

    private string _text;
    
    private Color _foreColor = Color.Transparent;
    private Color _backColor = Color.Transparent;
    
    private Font _font = null;
    private Image _image;

    private string _details;
    private string _toolTip;
    private string _imageToolTip;

    private SpanStyle _spanCells = SpanStyle.None;
    /// <summary>
    /// Cells start read-only. Unlike the other setters, changing this flag does not call Update, so
    /// the row is not refreshed for it.
    /// </summary>
    private bool _readonly = true;

    private object _tag;
    private object _dataValue;

    /// <summary>
    /// Stays false until SetImageAlignment is called, and nothing here sets it back to false.
    /// </summary>
    private bool _useCellAlignment = false;
    private StringAlignment _imageAlignment = StringAlignment.Near;
	
	//-----------------------------------------------------------------------

    public TreeGridCell(TreeGridColumn column)
    {
        _column = column;
        // Goes through the Text setter so a null text is stored as an empty string; the Update it
        // triggers does nothing yet because no row is set.
        Text = null;
    }

    public TreeGridCell(TreeGridColumn column, string text)
    {
        _column = column;
        Text = text;
    }

    public TreeGridCell(TreeGridColumn column, Image image)
    {
        // The image is stored straight into the field, so no Update is triggered; no row is
        // attached at this point anyway.
        _image = image;
        _column = column;
        Text = null;
    }

    public TreeGridCell(TreeGridColumn column, string text, Image image)
    {
        // Text is assigned before the column. This is harmless because Update only needs the
        // column once a row exists.
        Text = text;
        _image = image;
        _column = column;
    }

	//-----------------------------------------------------------------------

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TreeGridRow Row
    {
        get { return _row; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TreeGridColumn Column
    {
        get { return _column; }
    }

	//-----------------------------------------------------------------------

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool Readonly
    {
        get { return _readonly; }
        set
        {
            // Returns early when the value is unchanged, and otherwise only stores it.
            if (_readonly == value) return; _readonly = value;
        }
    }

	//-----------------------------------------------------------------------

    [DefaultValue(SpanStyle.None)]
    public SpanStyle SpanStyle
    {
        get { return _spanCells; }
        set { _spanCells = value; Update(); }
    }

    public string Text
    {
        get { return _text; }
        set
        {
            // Text is never null: assigning null stores "", and Text then returns "" rather than
            // null.
            if (value == null) value = "";
            _text = value; Update();
        }
    }

    public Color ForeColor
    {
        get { return _foreColor; }
        set { _foreColor = value; Update(); }
    }

    public Color BackColor
    {
        get { return _backColor; }
        set { _backColor = value; Update(); }
    }

    public string Details
    {
        get { return _details; }
        set { _details = value; Update(); }
    }

    public string ToolTip
    {
        get { return _toolTip; }
        set { _toolTip = value; Update(); }
    }

    public string ImageToolTip
    {
        get { return _imageToolTip; }
        set { _imageToolTip = value; Update(); }
    }

    public Image Image
    {
        get { return _image; }
        set { _image = value; Update(); }
    }
    
    //-----------------------------------------------------------------------

    public bool UseCellAlignment { get { return _useCellAlignment; } }

    public void SetImageAlignment(StringAlignment alignment)
    {
        // The only way to change the image alignment. It also turns UseCellAlignment on
        // permanently, so StringAlignment.Near set here still counts as an explicit choice.
        _useCellAlignment = true; _imageAlignment = alignment; Update();
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [DefaultValue(StringAlignment.Near)]
    public StringAlignment ImageAlignment
    {
        // Read-only. Change it through SetImageAlignment so the UseCellAlignment flag and the row
        // refresh stay in step.
        get { return _imageAlignment; }
    }

    public Font Font
    {
        get { return _font; }
        set { _font = value; Update(); }
    }

    //-----------------------------------------------------------------------

    private void Update()
    {
        // Each visible property setter routes here. The owning row is told which column changed,
        // so only this cell's column is refreshed.
        if (_row != null) _row.Update(_column);
    }

	//-----------------------------------------------------------------------

    internal void SetRow(TreeGridRow row)
    {
        // Only stores the row and does not refresh it, so later property changes are the first to
        // reach the row.
        _row = row;
    }

	//-----------------------------------------------------------------------

    public object DataValue
    {
        get { return _dataValue; }
        // DataValue and Tag do not call Update, so changing them does not refresh the row.
        set { _dataValue = value;  }
    }

    public object Tag
    {
        get { return _tag; }
        set { _tag = value; }
    }

	//-----------------------------------------------------------------------
}
}
