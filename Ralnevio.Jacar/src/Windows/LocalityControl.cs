/*
 * Ties a locality to a Windows Forms control so that service lookups follow the control tree. The
 * locality listens for the control's parent changes and its disposal, raising the context-changing
 * and context-changed notifications for each. On disposal it also detaches its handlers and
 * removes itself from the locality service. A lookup it cannot answer itself goes to the nearest
 * ancestor control that has a locality.
 */
using System;
using System.Windows.Forms;
using Ralnevio.Jacar.Locality;
using Ralnevio.Jacar.ServiceModel;

namespace Ralnevio.Jacar.Windows
{
  public class LocalityControl: LocalityObject
  {
    public LocalityControl(Control owner, LocalityService localityService)
      : base(owner, localityService)
    {
      if ( owner == null )
        throw new ArgumentNullException("owner");
      
      if ( localityService == null )
        throw new ArgumentNullException("localityService");

      // Owner is read back as the base constructor stored it; the handlers stay attached until the
      // control is disposed.
      Control c = (Control)Owner;
      c.ParentChanged += new EventHandler(ParentChanged);
      c.Disposed += new EventHandler(Disposed);
    }
    

    private void Disposed(object sender, EventArgs e)
    {
      OnContextChanging(e);
      
      Control c = (Control)Owner;
      // Removing with a new delegate works because delegates compare equal by target and method.
      c.ParentChanged -= new EventHandler(ParentChanged);
      c.Disposed -= new EventHandler(Disposed);
      LocalityService.RemoveLocality(this);

      OnContextChanged(e);
    }

    private void ParentChanged(object sender, EventArgs e)
    {
      // A new parent can change which ancestor answers lookups, so listeners are notified before
      // and after even though nothing local changed.
      OnContextChanging(e);
      OnContextChanged(e);
    }

    public override object GetService( ServiceName name )
    {
      if ( name == null )
        throw new ArgumentNullException("name");

      object service = base.GetService(name);
      
      if ( service != null )
        return service;

      Control owner = (Control)Owner;
      
      if ( owner != null && !owner.IsDisposed )
      {
        // Stops at the first ancestor that has a locality and delegates to it, and that locality
        // may climb further; a disposed ancestor ends the walk, which then returns null.
        for ( Control current = owner.Parent; current != null && !current.IsDisposed; current = current.Parent )
        {
          LocalityObject locality = LocalityService.GetLocality(current);
          
          if ( locality != null )
            return locality.GetService(name);
        }
      }

      return null;
    }
  }
}
