using Ralnevio.Jacar.Locality;

namespace Ralnevio.Jacar.Windows
{
	/// <summary>
	/// Base for a desktop (Windows-UI) host application. Its signature is read from the
	/// configuration, as for a service host, and its locality service from the service manager.
	/// </summary>
	public abstract class WindowsApplication : Application
	{
		protected const string ApplicationConfig = "/application";

		/// <summary>
		/// The value of /application/signature, e.g. "Ralnevio.Triceps"; null when it is not configured.
		/// </summary>
		public static string Signature
		{
			get { return (string)Configuration.GetValue(ApplicationConfig + "/signature"); }
		}

		/// <summary>
		/// The registered <see cref="ILocalityService"/>; null when none is registered.
		/// </summary>
		public static ILocalityService LocalityService
		{
			get { return Services == null ? null : (ILocalityService)Services.GetService(typeof(ILocalityService)); }
		}
	}
}
