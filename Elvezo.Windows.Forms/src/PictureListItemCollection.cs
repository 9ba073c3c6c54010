/*
 * Holds a PictureListView's items and ties each item's attachment to its membership. Inserting,
 * adding or setting an item attaches it to the owner view, and removing, replacing or clearing
 * detaches it. The typed members reject null, and OnValidate rejects any value that is not a
 * PictureListItem.
 */
using System;
using Elvezo.Collections;

namespace Elvezo.Windows.Forms
{
  public class PictureListItemCollection : NotifyCollection
  {
    private PictureListView _owner;

    public PictureListItemCollection(PictureListView owner)
    {
      if (owner == null) 
        throw new ArgumentNullException("owner");
      _owner = owner;
    }

    public void Insert(int index,PictureListItem value) 
    {
      if (value == null) 
        throw new ArgumentNullException("value");

      List.Insert(index,value);
    }

    public void Remove(PictureListItem value) 
    {
      if (value == null) 
        throw new ArgumentNullException("value");

      List.Remove(value);
    }

    public bool Contains(PictureListItem value) 
    {
      if (value == null) 
        throw new ArgumentNullException("value");
      return(List.Contains(value));
    }

    public int IndexOf(PictureListItem value) 
    {
      if (value == null) 
        throw new ArgumentNullException("value");
      return(List.IndexOf(value));
    }

    public int Add(PictureListItem value) 
    {
      if (value == null) 
        throw new ArgumentNullException("value");
      int res = List.Add(value);
      return res;
    }

    /// <summary>
    /// A null text becomes empty. Properties are set before Add, while the item has no parent, so
    /// they trigger no UpdateControl calls. The owner's BackColor is copied once here and not
    /// tracked afterwards.
    /// </summary>
    public PictureListItem Add(string text, System.Drawing.Image image)
    {
      if (text == null) 
        text = "";

      PictureListItem p = new PictureListItem();
      p.Image = image;
      p.Text = text;
      p.BackColor = _owner.BackColor;
      Add(p);
      return p;      
    }

    public PictureListItem this[int index] 
    {
      get 
      { 
        return((PictureListItem)List[index]); 
      }
      set 
      { 
        if (value == null) 
          throw new ArgumentNullException("value");
        List[index]=value; 
      }
    }


    /// <summary>
    /// Detaching runs between BeginUpdate and EndUpdate so the owner can handle the whole clear as
    /// one update. It runs before base.OnClear, while InnerList still holds the items.
    /// </summary>
    protected override void OnClear()
    {
      if (_owner != null) 
      {
        _owner.BeginUpdate();
        foreach (PictureListItem item in InnerList)
          item.ClearParent();
        _owner.EndUpdate();
      }

      base.OnClear();
    }

    /// <summary>
    /// Runs after the item is stored, so the owner sees the item attached only once it is in the
    /// list.
    /// </summary>
    protected override void OnInsertComplete(int index, object value)
    {
      if (_owner != null) 
      {
        ((PictureListItem)value).SetParent(_owner);
      }

      base.OnInsertComplete(index, value);
    }

    protected override void OnRemoveComplete(int index, object value)
    {
      if (_owner != null) 
      {
        ((PictureListItem)value).ClearParent();
      }

      base.OnRemoveComplete(index, value);
    }

    /// <summary>
    /// The old item is detached before the new one is attached. Assigning an item to its own slot
    /// therefore detaches it and then attaches it again.
    /// </summary>
    protected override void OnSetComplete(int index, object oldValue, object newValue)
    {
      if (_owner != null) 
      {
        ((PictureListItem)oldValue).ClearParent();
        ((PictureListItem)newValue).SetParent(_owner);
      }

      base.OnSetComplete(index, oldValue, newValue);
    }

    protected override void OnValidate(object value)
    {
      if (!(value is PictureListItem))
        throw new ArgumentException(value.GetType().Name + "is invalid type of object for PictureListItemCollection");
      
      base.OnValidate(value);
    }
    
    
  }
}
