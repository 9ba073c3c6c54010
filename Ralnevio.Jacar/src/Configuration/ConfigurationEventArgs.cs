using System;

namespace Ralnevio.Jacar.Configuration
{
	/// <summary>
	/// Tells which configuration path changed and how.
	/// </summary>
	public class ConfigurationEventArgs : EventArgs
	{
		private readonly string _path;
		private readonly ConfigurationEventKind _kind;

		public ConfigurationEventArgs(string path, ConfigurationEventKind kind)
		{
			_path = path;
			_kind = kind;
		}

		/// <summary>
		/// The changed path; relative to the provider when a provider returns it, absolute when the
		/// configuration service raises it.
		/// </summary>
		public string Path
		{
			get { return _path; }
		}

		public ConfigurationEventKind Kind
		{
			get { return _kind; }
		}
	}
}
