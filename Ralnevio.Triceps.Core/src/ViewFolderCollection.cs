/*
 * Typed list of ViewFolder items built over TricepsEntityCollection's List, with typed insert,
 * add, remove, lookup and indexer methods. OnValidate rejects any value that is not a ViewFolder
 * with an ArgumentException.
 */
using System;
using Ralnevio.Jacar.Entity;   

namespace Ralnevio.Triceps.Core.Entities 
{
	public class ViewFolderCollection : TricepsEntityCollection
	{		
    public ViewFolderCollection()
		{
		}
		
    public void Insert(int index, ViewFolder value) 
		{
      base.List.Insert(index, value);
    }
    
    public int Add(ViewFolder value) 
		{
      return base.List.Add(value);
    }
    
    public void Remove(ViewFolder value) 
		{
      base.List.Remove(value);
    }

		/// <summary>
		/// Hides the base indexer so that reads come back typed as ViewFolder.
		/// </summary>
		new public ViewFolder this[int index] 
		{
			get 
			{
        return ((ViewFolder)(List[index]));
			}
			set 
			{
        List[index] = value;
			}
		}
    
    public int IndexOf(RelationProtoType value) 
		{
      return base.List.IndexOf(value);
    }
    
    public bool Contains(ViewFolder value) 
		{
      return base.List.Contains(value);
    }
    
    protected override void OnValidate(object value) 
		{
      base.OnValidate (value);

      if (!(value is ViewFolder))
        throw new ArgumentException("value should be ViewFolder for this collection", "value");
    }
    
    public void AddRange(ViewFolderCollection collection) 
		{
      foreach (RelationProtoType item  in collection)
        base.Add(item);
    }
  }
}
