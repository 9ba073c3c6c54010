/*
 * Typed binding list of entities. It has switches for tracking adds, removes and replaces, a
 * Changes collection of the recorded changes, and a flag for whether it is still initializing.
 */
using System;
using System.ComponentModel;

namespace Ralnevio.Jacar.Entity
{
  public interface IEntityCollection : System.ComponentModel.IBindingList 
  {
    bool             IsInitialize { get; }

    bool             TrackingAll { get; set; }
    bool             TrackingAdd { get; set; }
    bool             TrackingRemove { get; set; }
    bool             TrackingReplace { get; set; }
    ChangeItemCollection   Changes { get; }
        
    new void         Insert(int index, IEntity value);
    void             Remove(IEntity value);
    bool             Contains(IEntity value);
    int              IndexOf(IEntity value);
    int              Add(IEntity value);
    new IEntity      this[int index] { get; set; }

    /// <summary>
    /// ElementType is a method rather than a property; it returns the type of entity the list
    /// holds.
    /// </summary>
    Type             ElementType();
  }
}
