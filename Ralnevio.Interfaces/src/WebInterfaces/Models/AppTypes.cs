/*
 * Client app kinds that ActionTypeHelper.IsActionFor checks actions against.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models
{
	public enum AppTypes
	{
		TriMobile,

		Garage,

		Megafon,

		AndromedaInner,

        PrometeusControl,
        
        Messaging
    }
}
