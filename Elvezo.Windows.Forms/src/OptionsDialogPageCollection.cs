using System;
using Elvezo.Collections;

namespace Elvezo.Windows.Forms
{
  /// <summary>
  /// Add keeps pages ordered by priority; Insert and the indexer place items as given and bypass
  /// that order.
  /// </summary>
  public class OptionsDialogPageCollection : TypedCollectionBase
  {
    public void Insert(int index,OptionsDialogPage value) {
      List.Insert(index,value);
    }

    public void Remove(OptionsDialogPage value) {
      List.Remove(value);
    }

    public bool Contains(OptionsDialogPage value) {
      return(List.Contains(value));
    }

    public int IndexOf(OptionsDialogPage value) {
      return(List.IndexOf(value));
    }

    /// <summary>
    /// Scans forward while the current page ranks lower, by CategoryPriority first and Priority
    /// within the same CategoryPriority, and inserts before the first page that does not. A page
    /// equal on both keys goes before the pages already there. With an empty list the page is
    /// appended at 0.
    /// </summary>
    public int Add(OptionsDialogPage value) {
      int i = 0;
      if (List.Count == 0) {
        return List.Add(value);
      } else {
        OptionsDialogPage p = (OptionsDialogPage)List[i];
        while ((p.CategoryPriority < value.CategoryPriority ||
                (p.CategoryPriority == value.CategoryPriority && p.Priority < value.Priority)) && i < List.Count) {
          i++;
          if (i < List.Count) {
            p = (OptionsDialogPage)List[i];
          }
        }
        List.Insert(i,value);
        return(i);
      }
    }

    public OptionsDialogPage this[int index] {
      get { return((OptionsDialogPage)List[index]); }
      set { List[index]=value; }
    }

    public void CopyTo(OptionsDialogPage[] array,int index) {
      List.CopyTo(array,index);
    }
    protected override void OnValidate(object value) {
      if (!(value is OptionsDialogPage)) throw new ArgumentException("Value should be instance of OptionsDialogPage","value");
    }
  }

}
