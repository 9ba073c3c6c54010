/*
 * Extends the control locality for forms by falling back to the application-wide service manager
 * when neither the form nor its ancestors supply the service.
 */
using System.Windows.Forms;
using Ralnevio.Jacar.Locality;
using Ralnevio.Jacar.ServiceModel;

namespace Ralnevio.Jacar.Windows
{
  public class LocalityForm: LocalityControl
  {
    public LocalityForm(Form owner, LocalityService localityService)
      : base(owner, localityService)
    {
    }
    
    public override object GetService( ServiceName name )
    {
      object service = base.GetService(name);
      
      if ( service == null ) 
        service = Application.Services.GetService( name, new object[0] );

      return service;
    }

  }
}
