namespace Ralnevio.Jacar.Configuration
{
	/// <summary>
	/// A provider mounted at a configuration path. When mount points overlap, the one with the lower
	/// Deriveness is asked first whether it may be overridden.
	/// </summary>
	public class ConfigurationMountPoint
	{
		private readonly string _path;
		private readonly IConfigurationProvider _provider;
		private readonly int _deriveness;

		/// <summary>
		/// Mounts with Deriveness 0.
		/// </summary>
		public ConfigurationMountPoint(string path, IConfigurationProvider provider)
			: this(path, provider, 0)
		{
		}

		public ConfigurationMountPoint(string path, IConfigurationProvider provider, int deriveness)
		{
			_path = path;
			_provider = provider;
			_deriveness = deriveness;
		}

		public string Path
		{
			get { return _path; }
		}

		public IConfigurationProvider Provider
		{
			get { return _provider; }
		}

		public int Deriveness
		{
			get { return _deriveness; }
		}
	}
}
