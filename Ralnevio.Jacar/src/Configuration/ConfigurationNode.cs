using System.Collections;

namespace Ralnevio.Jacar.Configuration
{
	/// <summary>
	/// A path in the application's configuration (<see cref="Application.Configuration"/>). The node
	/// holds only its path: every read and write goes to the configuration service at the time of
	/// the call, so a node stays valid across mounts and unmounts.
	/// </summary>
	public class ConfigurationNode
	{
		private readonly string _path;

		public ConfigurationNode(string path)
		{
			_path = ConfigurationService.NormalizePath(path);
		}

		/// <summary>
		/// The last segment of the path: "Port" for "/services/company1/Port", empty for "/".
		/// </summary>
		public string Name
		{
			get { return _path.Substring(_path.LastIndexOf('/') + 1); }
		}

		/// <summary>
		/// The value stored at this path; null when nothing is stored or no provider is mounted there.
		/// </summary>
		public object Value
		{
			get { return Application.Configuration.GetValue(_path); }
			set { Application.Configuration.SetValue(_path, value); }
		}

		/// <summary>
		/// Same as <see cref="Combine"/>.
		/// </summary>
		public ConfigurationNode this[string name]
		{
			get { return Combine(name); }
		}

		/// <summary>
		/// The child node with the given relative path, e.g. "factory" or "Placement/Left".
		/// </summary>
		public ConfigurationNode Combine(string name)
		{
			return new ConfigurationNode(Application.Configuration.Combine(_path, name));
		}

		/// <summary>
		/// The child nodes, in the order the mounted providers enumerate them (document order for
		/// xml providers), each name once.
		/// </summary>
		public IEnumerable Nodes
		{
			get
			{
				ArrayList nodes = new ArrayList();
				foreach (object name in Application.Configuration.Nodes(_path))
					nodes.Add(Combine((string)name));
				return nodes;
			}
		}
	}
}
