//---------------------------------------------------------------------------

#region Usings

using System;


using Elvezo.Collections;
using Elvezo.Windows.Forms;

#endregion

//---------------------------------------------------------------------------

namespace Elvezo.Windows.Forms
{
//---------------------------------------------------------------------------

[Serializable]
public class TreeGridColumnCollection : NotifyCollection
{
	/// <summary>
	/// The grid that each column is attached to while it is in this collection.
	/// </summary>
	private TreeGridBase _grid;
	
	internal TreeGridColumnCollection(TreeGridBase parent)
	{
	    // Every column gets this grid on insert or replace, so a null parent is rejected up front.
	    if (parent == null) throw new ArgumentNullException("parent");
	    
		_grid = parent;
	}
	
	public void Insert(int index, TreeGridColumn value)
	{
	    // Null is rejected here before the base list is touched.
	    if (value == null) throw new ArgumentNullException("value");
	     
		List.Insert(index, value);
	}
	
	public void Remove(TreeGridColumn value)
	{
	    if (value == null) throw new ArgumentNullException("value");
	     
		List.Remove(value);
	}
	
	public int Add(TreeGridColumn value)
	{
	    if (value == null) throw new ArgumentNullException("value");
	     
		return List.Add(value);
	}
	
	public void AddRange(TreeGridColumn[] value)
	{
	    if (value == null) throw new ArgumentNullException("value");
	     
		// Each element is added one at a time through the base list, so every column gets the
		// insert hooks and is attached to the grid. Elements added before a failing one stay
		// added.
		foreach (TreeGridColumn c in value) List.Add(c);
	}
	
	public TreeGridColumn this[int index]
	{
		get { return (TreeGridColumn) List[index]; }
		set
		{
		    if (value == null) throw new ArgumentNullException("value");
		    List[index] = value;
		} 
	}

	public TreeGridColumn this[string name]
	{
		get 
		{
		    // A linear search that returns the first column whose ColumnName equals name, using
		    // case-sensitive ordinal string equality. It returns null when no column matches.
		    foreach (TreeGridColumn c in this) if (c.ColumnName == name) return c;
		    
		    return null;
		}
	}
	
	public int IndexOf(TreeGridColumn column)
	{
	    return List.IndexOf(column);
	}
	
	public bool Contains(string name)
	{
	    // Uses the same first-match, case-sensitive test as the name indexer.
	    foreach (TreeGridColumn c in this) if (c.ColumnName == name) return true;
	    
	    return false;
	}

	protected override void OnClear()
	{
	    // Detaches every column before the base clears the list, so no removed column keeps a
	    // reference to the grid.
	    foreach (TreeGridColumn c in InnerList) c.SetGrid(null);
	    
        base.OnClear();
    }
    
    protected override void OnInsertComplete(int index, object value)
    {
        TreeGridColumn c = (TreeGridColumn) value;
	        
        // Runs after the column is in the list, so it is attached to the grid only once the insert
        // has succeeded.
        c.SetGrid(_grid);
	    
	    base.OnInsertComplete(index, value);
    }
    
    protected override void OnRemove(int index, object value)
    {
        TreeGridColumn c = (TreeGridColumn) value;
	    
	    // Detaches the column before the base removes it from the list.
	    c.SetGrid(null);
	    
	    base.OnRemove(index, value);
    }
    
    protected override void OnSetComplete(int index, object oldValue, object newValue)
    {
        // Handles replacement through the index setter: the old column loses the grid and the new
        // one gains it.
        TreeGridColumn c = (TreeGridColumn) oldValue;
	        
        c.SetGrid(null);
        
        c = (TreeGridColumn) newValue;
	        
        c.SetGrid(_grid);
	    
	    base.OnSetComplete(index, oldValue, newValue);
    }

    protected override void OnValidate(object value)
	{
	    // Rejects any object that is not a TreeGridColumn, including items added through the
	    // untyped list interface.
	    if(!(value is TreeGridColumn))
		    throw new ArgumentException(value.GetType().Name + " is invalid type of object for TreeGridColumnCollection");
	    base.OnValidate(value);
	}

	//-----------------------------------------------------------------------
}

//---------------------------------------------------------------------------
}
