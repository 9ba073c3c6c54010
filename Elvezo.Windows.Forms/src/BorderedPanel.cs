/*
 * Draws a panel whose background fill, caption text and border are all painted in
 * OnPaintBackground, so child controls paint over them. BorderSize is stored as DockPadding.All,
 * which keeps docked children inside the border, and SetClientSizeCore shrinks the requested
 * client size by the border on both sides. The fill brush, text brush and border pen are created
 * lazily. Each is rebuilt or updated when BackColor, ForeColor or BorderColor changes, and every
 * such change is followed by Invalidate.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
  public class BorderedPanel : Panel
  {
    /// <summary>
    /// Held per instance: a ForeColor change drops the brush, and the next paint recreates it
    /// with this panel's new colour.
    /// </summary>
    private SolidBrush _foreBrush;
    /// <summary>
    /// Fill brush built by GetBrush; a subclass can override GetBrush to paint a different
    /// background.
    /// </summary>
    private Brush _brush = null;
    private Pen _borderPen = null;
    private Color _borderColor = Color.Gray;

    public BorderedPanel()
    {
      ResizeRedraw = true;
      BorderSize = 1;
    }

    [DefaultValue(typeof(Color), "Gray")]
    public Color BorderColor 
    { 
      get { return _borderColor; }
      set 
      {
        if (_borderColor == value) return;
        _borderColor = value;
        // Reading BorderPen creates the pen if none exists yet, so the new colour applies whether
        // or not the panel has painted before.
        BorderPen.Color = _borderColor;      
        Invalidate();
      }
    }

    [DefaultValue(1)]
    public int BorderSize
    {
      get
      {
        // BorderSize has no field of its own: reads and writes go through DockPadding, so the
        // border width also pads docked children.
        return DockPadding.All;
      }
      set
      {
        DockPadding.All = value;
      }
    }

    protected Pen BorderPen
    {
      get
      {
        if (_borderPen == null)
          _borderPen = new Pen(BorderColor, 1);

        return _borderPen; 
      }
    }
    protected Brush Brush
    {
      get
      {
        if (_brush == null)
          _brush = GetBrush();

        return _brush; 
      }
    }
    protected void ResetBrush() 
    {
      _brush = null;
    }
    protected virtual Brush GetBrush()
    {
      return new SolidBrush(BackColor);
    }

    protected override void OnBackColorChanged(EventArgs e)
    {
      base.OnBackColorChanged(e);
      // The brush is rebuilt here, so the next paint already uses the new BackColor.
      _brush = GetBrush();
      Invalidate();
    }

    protected override void OnForeColorChanged(EventArgs e)
    {
      base.OnForeColorChanged(e);
      _foreBrush = null;
      Invalidate();
    }

    [Browsable(true), EditorBrowsable(EditorBrowsableState.Always), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), DefaultValue("")]
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        base.Text = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Border ring i is drawn at offset i with size Width-2i-1 by Height-2i-1; with Width 100 and
    /// BorderSize 2 the rings are 99 and 97 pixels wide, nested one pixel apart.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e)
    {
      e.Graphics.FillRectangle(Brush, e.ClipRectangle);

      // Draw text
      Rectangle rect = new Rectangle(0, 0, Width, Height);
      // Text is laid out 2 pixels in from each edge, whatever BorderSize is.
      rect.Inflate(-2, -2);
      if (_foreBrush == null) _foreBrush = new SolidBrush(ForeColor);
      if (Text != null) e.Graphics.DrawString(Text, Font, _foreBrush, rect);

      // Draw borders
      for(int i = 0; i < BorderSize; i++)
        e.Graphics.DrawRectangle(BorderPen, i, i, Width - i * 2 - 1, Height - i * 2 - 1);
    }

    protected override void SetClientSizeCore(int x, int y)
    {
      // With BorderSize 2, a request for a 100 by 50 client area passes 96 by 46 to the base.
      base.SetClientSizeCore(x - BorderSize * 2, y - BorderSize * 2);
    }
  }
}
