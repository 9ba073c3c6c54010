/*
 * Holds the data for one entry in a PictureListView: text, image, check state, colours, opacity,
 * visibility and a tag. While the item is attached to a view, most setters call the view's
 * UpdateControl so it can refresh that entry. PictureListItemCollection drives SetParent and
 * ClearParent, which register and unregister the item with the view through AddControl and
 * RemoveControl.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elvezo.Windows.Forms
{
  public class PictureListItem
  {
    PictureListView parent;
    string text;
    Image image;
    bool checkState;
    Color backColor;
    Color foreColor;
    int opacity;
    object tag;
    bool _visible;
    bool loadRequested;

    /// <summary>
    /// Visible starts false, since it is not set here.
    /// </summary>
    public PictureListItem()
    {
      backColor = Color.White;
      foreColor = Color.Black;
      opacity = 255;
    }

    public PictureListView PictureListView
    {
      get { return parent; }
    }
      
    public string Text
    {
      get { return text; }
      set
      {
        // A null text throws; PictureListItemCollection.Add(string, Image) turns null into an
        // empty string before reaching here.
        if (value == null) throw new ArgumentNullException("value");
        text = value;
        if (parent != null) parent.UpdateControl(this);
      }
    }

    /// <summary>
    /// Tag is only stored; setting it never notifies the view.
    /// </summary>
    [DefaultValue(null), TypeConverter(typeof(StringConverter))]
    public object Tag
    {
      get 
      {
        return tag;
      }
      set
      {
        tag = value;
      }
    }

    public Image Image
    {
      get { return image; }
      set
      {
        // Image and Visible skip the refresh when the value is unchanged, while the other setters
        // refresh on every assignment.
        if (image == value) return;
        image = value;
        if (parent != null) parent.UpdateControl(this);
      }
    }

    public bool Checked
    {
      get
      {
        return checkState;
      }
      set
      {
        checkState = value;
        if (parent != null) parent.UpdateControl(this);
      }
    }

    public Color BackColor
    {
      get { return backColor; }
      set 
      { 
        backColor = value; 
        if (parent != null) parent.UpdateControl(this);
      }
    }

    public Color ForeColor
    {
      get { return foreColor; }
      set
      {
        foreColor = value;
        if (parent != null) parent.UpdateControl(this);
      }
    }



    public int Opacity
    {
      get { return opacity; }
      set
      {
        opacity = value;
        if (parent != null) parent.UpdateControl(this);
      }
    }


    
    public bool Visible 
    { 
      get
      {
        return _visible; 
      }
        set 
        { 
          if (_visible == value) return;
          _visible = value;
          if (parent != null) parent.UpdateControl(this);
        }
    }

    internal void SetParent(PictureListView parent)
    {
      if (parent == null)
        throw new ArgumentNullException("parent");

      // An item attached elsewhere is first removed from that view, so it is registered with at
      // most one view at a time.
      if (this.parent != null)
        ClearParent();

      this.parent = parent;
      this.parent.AddControl(this);
    }

    /// <summary>
    /// Must only be called while attached, since it calls RemoveControl on the parent directly.
    /// </summary>
    internal void ClearParent()
    {
      parent.RemoveControl(this);
      parent = null;
    }

    internal bool LoadRequested
    {
      get { return loadRequested; }
      set { loadRequested = value; }
    }
  }
}
