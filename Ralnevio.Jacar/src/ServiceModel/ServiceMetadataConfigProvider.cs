using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;

using Ralnevio.Jacar.Configuration;

namespace Ralnevio.Jacar.ServiceModel
{
	/// <summary>
	/// Provides metadata configuration provider for selfdescribing assemblies.
	/// </summary>
	/// <remarks>
	/// Builds a configuration tree with a static settings, that describes services,
	/// implemented with the current assembly. 
	/// </remarks>
	public class ServiceMetadataConfigProvider : ReadOnlyConfigurationProviderBase, IConfigurationEnumerable
	{
		private System.Reflection.Assembly _assembly;
		private XmlConfigProvider _cache;

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceMetadataConfigProvider"/> class.
		/// </summary>
		/// <param name="asm">The <see cref="System.Reflection.Assembly"/> that describes
		/// services.</param>
		public ServiceMetadataConfigProvider(System.Reflection.Assembly asm)
		{
			this._assembly = asm;
			// With no cache path the metadata is built in memory and never saved.
			CreateCache(null);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceMetadataConfigProvider"/> class.
		/// </summary>
		/// <param name="asm">The <see cref="System.Reflection.Assembly"/> that describes
		/// services.</param>
		/// <param name="cachePath">Cache files path.</param>
		/// <remarks>
		/// Saves cache file to <b>cachePath</b> folder. Looks for cache file there first.
		/// </remarks>
		public ServiceMetadataConfigProvider(System.Reflection.Assembly asm, string cachePath)
		{
			this._assembly = asm;

			// Look for cache file first
			string s = Path.Combine(cachePath, asm.GetName().Name + ".metacache");
			if (File.Exists(s))
			{
				try
				{
					using (FileStream fs = new FileStream(s, FileMode.Open,
						FileAccess.Read, FileShare.Read))
					{
						XmlDocument doc = new XmlDocument();
						doc.Load(fs);
						XmlAttribute verAttr = doc.DocumentElement.Attributes["version"];
						if (verAttr != null)
						{
							string ver = verAttr.Value;
							// The cache is reused only when its version equals the assembly
							// version exactly. Otherwise it is rebuilt.
							if (new Version(ver).Equals(asm.GetName().Version))
							{
								// The stream is closed before the provider reopens the same file.
								fs.Close();
								_cache = new XmlConfigProvider(s);
								return;
							}
						}
					}
				}
				catch (Exception)
				{
				}
			}

			CreateCache(s);
		}

		#region IConfigurationProvider Members

		public override bool CanRead(string path)
		{
			return this._cache.CanRead(path);
		}

		public override object GetValue(string path, MissingValueResult missingValueResult)
		{
			return this._cache.GetValue(path, missingValueResult);
		}

		public IEnumerator GetEnumerator(string path)
		{
			return _cache.GetEnumerator(path);
		}

		#endregion

		private void CreateCache(string cacheFile)
		{
			// First instantiate a cache file
			XmlDocument cache = new XmlDocument();
			cache.LoadXml("<services/>");

			// Set version attribute
			XmlAttribute versionAttr = cache.CreateAttribute("version");
			versionAttr.Value = _assembly.GetName().Version.ToString();
			// Append with immediate root node
			cache.DocumentElement.Attributes.Append(versionAttr);

			// Iterate through all classes with services
			foreach (Type t in _assembly.GetTypes())
			{
				// Only concrete classes can be instantiated, so only they are described.
				if (t.IsClass && !t.IsAbstract)
				{
					ServiceAttribute[] sa = (ServiceAttribute[])
						Attribute.GetCustomAttributes(t, typeof(ServiceAttribute));
					foreach (ServiceAttribute a in sa)
						AddService(cache, t, a.ServiceName);
				}
			}

			// Save cache to stream or file
			try
			{
				if (cacheFile != null)
				{
					cache.Save(cacheFile);
					_cache = new XmlConfigProvider(cacheFile);
					return;
				}
			}
			catch (Exception)
			{
			}

			// With no file, or a file that cannot be written, the provider reads the document
			// from memory.
			MemoryStream ms = new MemoryStream();
			cache.Save(ms);
			ms.Position = 0;
			_cache = new XmlConfigProvider(ms, true);
		}

		private void AddService(XmlDocument doc, Type implementation, ServiceName name)
		{
			// Create service node
			XmlElement node;

			// The node name becomes an XML element name, so it must be a valid XML name.
			if (name.Name != null)
				node = doc.CreateElement(name.Name);
			else
				node = doc.CreateElement(name.Type.FullName);

			SetNodeValue(node, name.Type);

			AddFactoryData(node, implementation);
			AddDependsData(node, implementation);
			AddManualData(node, implementation);

			doc.DocumentElement.AppendChild(node);
		}

		private static void AddDependsData(XmlElement node, Type type)
		{
			ServiceDependsOnAttribute[] depAttr = (ServiceDependsOnAttribute[])
			Attribute.GetCustomAttributes(type, typeof(ServiceDependsOnAttribute));

			if (depAttr.Length == 0)
				return;

			XmlDocument doc = node.OwnerDocument;
			XmlElement depsNode = doc.CreateElement("depends");
			for (int i = 0; i < depAttr.Length; i++)
			{
				// Example: the third dependency becomes service_002. The fixed width keeps the
				// names in order when sorted.
				XmlElement t = doc.CreateElement("service_" + i.ToString("000",
					CultureInfo.InvariantCulture));
				SetNodeValue(t, depAttr[i].Type);
				depsNode.AppendChild(t);
			}

			node.AppendChild(depsNode);
		}

		private static void AddManualData(XmlElement node, Type type)
		{
			ServiceManualAttribute manualAttr = (ServiceManualAttribute)
			Attribute.GetCustomAttribute(type, typeof(ServiceManualAttribute));

			if (manualAttr != null)
			{
				XmlDocument doc = node.OwnerDocument;
				XmlElement manNode = doc.CreateElement("manual");
				SetNodeValue(manNode, true);
				node.AppendChild(manNode);
			}
		}

		private static void AddFactoryData(XmlElement node, Type type)
		{
			ServiceFactoryAttribute factAttr = (ServiceFactoryAttribute)
			Attribute.GetCustomAttribute(type, typeof(ServiceFactoryAttribute));

			// With no factory attribute, a simple factory is used.
			if (factAttr == null)
				factAttr = new ServiceFactoryAttribute(typeof(SimpleServiceFactory));

			XmlDocument doc = node.OwnerDocument;

			// Add factory type node
			XmlElement f = doc.CreateElement("factory");
			SetNodeValue(f, factAttr.Type);
			node.AppendChild(f);

			// Add shared factory GUID node
			XmlElement sf = doc.CreateElement("sharefactory");
			// The type GUID is the share key, so every service attribute on one class shares one
			// factory.
			SetNodeValue(sf, type.GUID.ToString());
			node.AppendChild(sf);

			// Add param_000 elem as service type
			XmlElement p = doc.CreateElement("param_" + 0.ToString("000",
				CultureInfo.InvariantCulture));
			// param_000 is always the implementation type, the first constructor argument of the
			// factory.
			SetNodeValue(p, type);
			f.AppendChild(p);

			// Add factory arguments
			object[] args = factAttr.Arguments;
			if (args != null)
			{
				for (int i = 0; i < args.Length; i++)
				{
					// Attribute arguments start at param_001. This format call uses the current
					// culture, unlike param_000.
					XmlElement t = doc.CreateElement("param_" + (i + 1).ToString("000"));
					SetNodeValue(t, args[i]);
					f.AppendChild(t);
				}
			}
		}

		private static void SetNodeValue(XmlElement paramNode, object value)
		{
			XmlDocument doc = paramNode.OwnerDocument;
			XmlAttribute attr;

			if (value != null)
			{
				string s = XmlConfigProvider.SerializeTypeName(value.GetType());

				attr = doc.CreateAttribute("type");
				attr.Value = s;
				paramNode.Attributes.Append(attr);

				attr = doc.CreateAttribute("value");
				// A Type value is written as the full name plus the assembly's short name, without
				// version or culture.
				if (s == "type")
				{
					Type t = (Type) value;
					attr.Value = (t.FullName + "," + t.Assembly.GetName().Name);
				}
				else
					attr.Value = TypeDescriptor.GetConverter(value.GetType()).
						ConvertToInvariantString(value);
				paramNode.Attributes.Append(attr);
			}
			else
			{
				// Null is written as type object with no value attribute.
				attr = doc.CreateAttribute("type");
				attr.Value = "object";
				paramNode.Attributes.Append(attr);
			}
		}
	}
}
