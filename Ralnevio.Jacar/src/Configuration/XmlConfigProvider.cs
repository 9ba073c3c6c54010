using System;
using System.ComponentModel;
using System.IO;
using System.Xml;

using Ralnevio.Interfaces.TracerInterfaces;

namespace Ralnevio.Jacar.Configuration
{
	/// <summary>
	/// Represents an <see cref="IConfigurationProvider"/> based on a xml stream.
	/// </summary>
	public class XmlConfigProvider : IConfigurationProvider, IConfigurationEnumerable, IDisposable
	{
		//provider info, filled in constructor
		private readonly bool _owned;
		private readonly Stream _stream;
		private readonly string _filePath;
		private readonly bool _rewrite = true;

		//other information filled in constructor
		private bool _fileCanWrite = false;

		//the internal document that contains all the information while running
		private XmlDocument _document = new XmlDocument();

		private bool _overridable = true;

		//caught exception when reading the configuration document
		private Exception _xmlLoadException = null;

		#region Constructor, Ctor,

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlConfigProvider"/> class from the specified <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">The underlying <see cref="Stream"/> for the provider.</param>
		/// <param name="owned">Whether the stream is owned by the provider and will be disposed with the provider.</param>
		public XmlConfigProvider(Stream stream, bool owned)
		{
			//fill provider info
			_owned = owned;
			_stream = stream;
			try
			{
				if (_stream.Length == 0)
					Document.LoadXml("<root/>");
				else
					Document.Load(_stream);
			}
			catch (Exception e)
			{
				// On failure an owned stream is closed and the stream is dropped, so CanWrite reports
				// false and Flush leaves it alone. The error is traced and kept rather than thrown.
				if (_owned) _stream.Close();
				_stream = null;
				_xmlLoadException = e;
				if (Application.Tracer != null) Application.Tracer.Trace(this, TracerEventKind.Error, string.Format("{0}{1}{2}", e.Message, Environment.NewLine, e.StackTrace));
				Document.LoadXml("<root/>");
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlConfigProvider"/> class from the specified <see cref="Stream"/>.
		/// </summary>
		/// <param name="stream">The underlying <see cref="Stream"/> for the provider.</param>
		public XmlConfigProvider(Stream stream) : this(stream, false) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlConfigProvider"/> class from the specified xml file.
		/// </summary>
		/// <param name="filePath">The path to the xml file.</param>
		public XmlConfigProvider(string filePath) : this(filePath, false) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="XmlConfigProvider"/> class from the specified xml file.
		/// </summary>
		/// <param name="filePath">The path to the xml file.</param>
		/// <param name="rewrite"></param>
		public XmlConfigProvider(string filePath, bool rewrite)
		{
			_filePath = filePath;
			_rewrite = rewrite;

			//get the document while knowing if document can be writed on or not
			bool corruptedContent = false;
			try
			{
				//clear read only attribute
				if (File.Exists(_filePath))
				{
					// A read-only file would make the ReadWrite open below fail, so the attribute
					// is cleared first.
					File.SetAttributes(_filePath, FileAttributes.Normal);
				}
				// OpenOrCreate creates a missing file, and its zero length then yields an empty
				// root. _fileCanWrite is set only once the ReadWrite open succeeds.
				using (FileStream fileStream = new FileStream(_filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
				{
					//set filecanwrite
					_fileCanWrite = true;

					//load the document
					if (fileStream.Length == 0)
						Document.LoadXml("<root/>");
					else
					{
						Document.Load(fileStream);
					}
				}
			}
			catch (Exception)
			{
				// Any failure here counts as corrupted content, including access errors raised
				// before parsing, so the file is moved aside and an empty root is used.
				corruptedContent = true;
			}

			if (corruptedContent)
			{
				try
				{
					// The copy sits beside the original with "Corrupted" prefixed to its name,
					// e.g. C:\app\settings.xml becomes C:\app\Corruptedsettings.xml. An older copy
					// is deleted first because File.Move fails when the destination exists.
					string destination = string.Format("{0}\\Corrupted{1}", Path.GetDirectoryName(_filePath), Path.GetFileName(_filePath));
					if (File.Exists(destination))
					{
						File.Delete(destination);
					}

					File.Move(_filePath, destination);
				}
				catch
				{
					//no throw
				}

				Document.LoadXml("<root/>");
			}

			if (_xmlLoadException != null)
			{
				if (rewrite)
				{
					if (Application.Tracer != null) Application.Tracer.Trace(this, TracerEventKind.Error, string.Format("{0}{1}{2}", _xmlLoadException.Message, Environment.NewLine, _xmlLoadException.StackTrace));
					//delete the exisiting incompatible file

					if (File.Exists(_filePath)) File.Delete(_filePath);

					Document.LoadXml("<root/>");
				}
				else
				{
					throw _xmlLoadException;
				}
			}
		}

		/// <summary>
		/// Only file-backed providers reload. Errors are swallowed.
		/// </summary>
		public void Reload()
		{
			if (_filePath != null)
			{

				try
				{
					using (FileStream fileStream = new FileStream(_filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
					{
						if (fileStream.Length == 0)
							Document.LoadXml("<root/>");
						else
							Document.Load(fileStream);
					}
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion

		#region IConfigurationProvider Members

		/// <summary>
		/// Releases all resources used by the provider.
		/// </summary>
		public void Dispose()
		{
			// A stream passed in without ownership is left open for the caller.
			if (_owned)
				if (_stream != null) _stream.Close();
		}

		/// <summary>
		/// Closes the stream whether or not it is owned.
		/// </summary>
		public void Clear()
		{
			if (_stream != null)
			{
				_stream.Close();
				_stream.Dispose();
			}
		}

		public void MakeEmpty()
		{
			Document.LoadXml("<root/>");
		}

		public bool Overridable
		{
			get { return _overridable; }
			set { _overridable = value; }
		}

		public XmlDocument Document
		{
			get
			{
				return _document;
			}
		}

		public string FilePath
		{
			get { return _filePath; }
		}

		/// <summary>
		/// Returns the xml node concerned by the specified path. If this node does not exist, null is returned.
		/// </summary>
		/// <param name="path">The path to the value/directory.</param>
		/// <returns>The node concerned by the path.</returns>
		XmlNode GetNode(string path)
		{
			if (path == "/") return Document.DocumentElement;
			else
			{
				// The normalized path starts with "/". Without it the path becomes an XPath
				// relative to the root element, e.g. "/a/b" becomes "a/b". An invalid expression
				// yields null.
				path = path.Remove(0, 1);
				try
				{
					return Document.DocumentElement?.SelectSingleNode(path);
				}
				catch
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Returns whether the <see cref="IConfigurationProvider"/> can read a value of directory
		/// stored at the specified path.
		/// <para>
		/// Note that <see cref="IConfigurationProvider"/> may that this value is readable but not
		/// a directory and vice-versa.
		/// </para>
		/// </summary>
		/// <param name="path">The path to read in provider.</param>
		public bool CanRead(string path)
		{
			path = ConfigurationService.NormalizePath(path);
			return GetNode(path) != null;
		}

		/// <summary>
		/// Returns whether the <see cref="IConfigurationProvider"/> can write a value or a directory
		/// to the specified path.
		/// </summary>
		/// <param name="path">The path to write in provider.</param>
		public bool CanWrite(string path)
		{
			path = ConfigurationService.NormalizePath(path);
			// The path is not used. The answer depends only on whether the file opened for writing
			// or the stream is still writable.
			return (_fileCanWrite || (_stream != null && _stream.CanWrite));
		}

		/// <summary>
		/// Returns whether the <see cref="IConfigurationProvider"/> can set existing object
		/// to the specified path.
		/// </summary>
		/// <param name="path">The path to the object to override in the provider.</param>
		/// <returns></returns>
		public bool CanOverride(string path)
		{
			path = ConfigurationService.NormalizePath(path);
			return _overridable;
		}

		public void Flush()
		{
			//update the underlying file
			if (_stream != null)
			{
				bool hasToBeUpdated = true;

				// A non-seekable stream cannot be read back for comparison, so it is always
				// rewritten.
				if (_stream.CanSeek)
				{
					try
					{
						XmlDocument testDocument = new XmlDocument();
						_stream.Position = 0;
						testDocument.Load(_stream);
						if (testDocument.InnerXml == Document.InnerXml)
						{
							hasToBeUpdated = false;
						}
					}
					catch (Exception)
					{

					}
				}

				if (hasToBeUpdated)
				{

					if (_stream.CanWrite)
					{
						// When settings are not saved at exit, the document is emptied before
						// being written.
						if (!ConfigurationService.SaveSettingsAtExit)
						{
							Document.RemoveAll();
						}

						_stream.Position = 0;
						// Truncating before saving means a shorter document leaves no trailing
						// bytes from the previous content.
						_stream.SetLength(0);
						Document.Save(_stream);
						_stream.Flush();
					}
				}

				// The stream is disposed after every Flush whatever _owned says, so Flush is the
				// last use of a stream-backed provider.
				_stream.Dispose();
			}
			else if (_fileCanWrite && _rewrite)
			{
				//verify that datas has to be saved
				bool hasToBeUpdated = false;
				// An empty or unparsable file fails to load and so counts as changed.
				using (FileStream fileStream = new FileStream(_filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
				{
					try
					{
						XmlDocument testDocument = new XmlDocument();
						testDocument.Load(fileStream);
						if (testDocument.InnerXml != Document.InnerXml)
						{
							hasToBeUpdated = true;
						}
					}
					catch (Exception)
					{
						hasToBeUpdated = true;
					}
				}

				//update the underlying file
				if (hasToBeUpdated)
				{
					// FileMode.Create truncates the file before the new content is written.
					using (FileStream fileStream = new FileStream(_filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
					{
						if (!ConfigurationService.SaveSettingsAtExit)
						{
							Document.RemoveAll();
						}

						Document.Save(fileStream);
					}
				}
			}
		}

		/// <summary>
		/// Creates each missing element along the path and returns the path of the first one
		/// created, with a trailing slash, or null if all existed. For "/a/b/c" where only "a"
		/// exists, the segments "", "a", "b", "c" give "/a/b/", because "b" is the first element
		/// created.
		/// </summary>
		string CreateNodeInternal(string path)
		{
			XmlNode documentElement = this.Document.DocumentElement;
			string[] segments = path.Split('/');

			string firstCreatedNodePath = null;
			string segmentTotal = "";

			foreach (string segment in segments)
			{
				segmentTotal += segment + "/";
				XmlNode node;
				// An empty segment, such as the one before a leading slash, stays on the current
				// node.
				if (segment.Length == 0)
					node = documentElement;
				else
					node = documentElement?.SelectSingleNode(segment);
				if (node == null)
				{
					node = Document.CreateElement(segment);
					if (documentElement == null)
					{
					}
					else
						documentElement.AppendChild(node);

					if (firstCreatedNodePath == null)
						firstCreatedNodePath = segmentTotal;
				}
				documentElement = node;
			}

			return firstCreatedNodePath;
		}

		/// <summary>
		/// Removes a value or a directory at the specified path
		/// </summary>
		/// <param name="path">The path to remove in the provider.</param>
		public bool RemoveNode(string path)
		{
			//initialize.
			path = ConfigurationService.NormalizePath(path);
			XmlNode node = GetNode(path);
			if (node != null)
			{
				// The root element is emptied rather than removed so the document always keeps a
				// root. RemoveAll also drops its attributes.
				if (node == Document.DocumentElement)
				{
					Document.DocumentElement.RemoveAll();
				}
				else
					node.ParentNode.RemoveChild(node);

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Sets a value in the provider.
		/// </summary>
		/// <param name="path">The path at which the value will be set in the provider.</param>
		/// <param name="value"></param>
		/// <returns>Configuration event arguments resulting from the operation.</returns>
		public ConfigurationEventArgs SetValue(string path, object value)
		{
			// Nothing is written when settings are not saved at exit, and callers get null instead
			// of event arguments.
			if (!ConfigurationService.SaveSettingsAtExit) return null;

			//initialize.
			ConfigurationEventKind eventKind = ConfigurationEventKind.ValueChanged;
			string pathChanged = path = ConfigurationService.NormalizePath(path);

			//if the node directly concerned by the path does not exist, create it an all it parent ones
			XmlNode node = GetNode(path);
			if (node == null)
			{
				string firstCreatedNodePath = CreateNodeInternal(path);
				node = GetNode(path);

				// Creating elements is reported as DescendantsChanged at the first created node,
				// not at the value's own path.
				if (firstCreatedNodePath != null)
				{
					eventKind = ConfigurationEventKind.DescendantsChanged;
					pathChanged = firstCreatedNodePath;
				}
			}

			bool hasBeenUpdated = false;

			//set type
			XmlAttribute attr = node.Attributes?["type"];
			if (attr == null)
			{
				attr = this._document.CreateAttribute("type");
				node.Attributes?.Append(attr);
			}
			if (value != null)
			{
				Type t = value.GetType();
				string type = SerializeTypeName(t);

				if (attr.Value != type)
				{
					hasBeenUpdated = true;
					attr.Value = type;
				}

				//set the content
				//if t is a type, we manually serialize the entire type with its assembly. 
				//Type converter return only the type name or sometimes it only adds the assembly
				attr = node.Attributes?["value"];
				if (attr == null)
				{
					attr = this._document.CreateAttribute("value");
					node.Attributes?.Append(attr);
				}
				// Type values are stored as full name plus simple assembly name, e.g.
				// "System.String,mscorlib", and read back with Type.GetType.
				if (type == "type")
				{
					Type v = (Type)value;
					string s = v.FullName + "," + v.Assembly.GetName().Name;
					if (attr.Value != s)
					{
						attr.Value = s;
						hasBeenUpdated = true;
					}
				}
				else
				{
					// Invariant culture keeps stored numbers independent of the machine locale,
					// e.g. 1.5 is always "1.5".
					string strValue = TypeDescriptor.GetConverter(t).ConvertToInvariantString(value);
					if (attr.Value != strValue)
					{
						attr.Value = strValue;
						hasBeenUpdated = true;
					}
				}
				//add value node
				node.Attributes.Append(attr);
			}
			else
			{
				// A null value is recorded only as type "object". GetValue returns null for that
				// type before looking at any value attribute.
				if (attr.Value != "object")
				{
					attr.Value = "object";
					hasBeenUpdated = true;
				}
			}

			if (hasBeenUpdated)
			{
				return new ConfigurationEventArgs(pathChanged, eventKind);
			}
			else
				return new ConfigurationEventArgs(path, ConfigurationEventKind.None);
		}

		/// <summary>
		/// Gets the corresponding value or null if the provider can write in the provider.
		/// </summary>
		/// <returns></returns>
		protected virtual object GetMissingValue(string path, MissingValueResult result)
		{
			switch (result)
			{
				case MissingValueResult.ReturnNull:
					return null;
				case MissingValueResult.ReturnMissingValue:
					return MissingValue.Empty;
				case MissingValueResult.ThrowException:
					throw new MissingValueException(path);
				default:
					throw new InvalidOperationException(LS.InvalidArgument);
			}
		}

		/// <summary>
		/// Gets the value set at the specified path.
		/// </summary>
		/// <param name="path">The path to the value to get in the provider.</param>
		/// <param name="missingValueResult">Determines the value to return if there is no value at the specified path.</param>
		/// <returns>The value.</returns>
		public object GetValue(string path, MissingValueResult missingValueResult)
		{
			path = ConfigurationService.NormalizePath(path);
			XmlNode node = GetNode(path);
			if (node == null)
				return GetMissingValue(path, missingValueResult);
			XmlAttribute attr = node.Attributes["type"];
			if (attr == null)
				return GetMissingValue(path, missingValueResult);
			// An unresolvable stored type name throws here rather than being treated as a missing
			// value.
			Type valueType = DeserializeTypeName(attr.Value);
			if (valueType == typeof(object))
				return null;
			attr = node.Attributes["value"];
			if (attr == null)
				return GetMissingValue(path, missingValueResult);

			string valueStr = attr.Value;

			// Stored names of the tracer service interface, whether from Ralnevio.Jacar or any
			// Ralnevio.Interfaces namespace, are all mapped to the TracerInterfaces name so they
			// resolve to one type.
			if (valueStr == "Ralnevio.Jacar.Tracer.ITracerService,Ralnevio.Jacar" || (valueStr.Contains("Ralnevio.Interfaces") && valueStr.Contains(".ITracerService,")))
			{
				valueStr = "Ralnevio.Interfaces.TracerInterfaces.ITracerService,Ralnevio.Interfaces";
			}

			if (valueType == typeof(Type))
				return Type.GetType(valueStr, true, true);
			else
			{
				TypeConverter converter = TypeDescriptor.GetConverter(valueType);
				return converter.ConvertFromInvariantString(valueStr);
			}
		}

		internal static string SerializeTypeName(Type type)
		{
			//a lot faster than switch type when tracer performance is important
			if (type == typeof(object))
				return "object";
			// A Type instance's runtime class is System.RuntimeType, so value.GetType() on a Type
			// lands here.
			if ((type == typeof(Type)) || type.FullName == "System.RuntimeType")
				return "type";
			if (type == typeof(string))
				return "string";
			if (type == typeof(int))
				return "int";
			if (type == typeof(short))
				return "short";
			if (type == typeof(double))
				return "double";
			if (type == typeof(float))
				return "float";
			if (type == typeof(long))
				return "long";
			if (type == typeof(bool))
				return "bool";
			if (type == typeof(char))
				return "char";
			// Types other than the short-named ones above are stored by assembly-qualified name.
			// DeserializeTypeName must keep the same short names.
			return type.AssemblyQualifiedName;
		}

		internal static Type DeserializeTypeName(string value)
		{
			switch (value)
			{
				case "object":
					return typeof(object);
				case "type":
					return typeof(Type);
				case "string":
					return typeof(String);
				case "int":
					return typeof(int);
				case "short":
					return typeof(short);
				case "long":
					return typeof(long);
				case "bool":
					return typeof(bool);
				case "float":
					return typeof(float);
				case "double":
					return typeof(double);
				case "char":
					return typeof(char);
				default:
					return Type.GetType(value, true);
			}
		}

		/// <summary>
		/// Returns an enumerator that iterates through the object. The objects 
		/// enumerated by the enumerator has to be of type string.
		/// </summary>
		/// <returns>The enumerator of the item.</returns>
		public System.Collections.IEnumerator GetEnumerator(string path)
		{
			//initialize.
			path = ConfigurationService.NormalizePath(path);

			return new XmlConfigProviderEnumerator(path, this);
		}

		#endregion

		/// <summary>
		/// Enumerates the names of the child nodes, as strings. Text nodes appear as "#text".
		/// </summary>
		class XmlConfigProviderEnumerator : System.Collections.IEnumerator
		{
			System.Collections.IEnumerator _enumerator;

			public XmlConfigProviderEnumerator(string path, XmlConfigProvider xmlConfigProvider)
			{
				//check all possibilites and build appropriate enumerator.
				if (path == null) throw new ArgumentNullException("path");

				XmlNode targetNode;
				if (path != "/")
				{
					path = path.Remove(0, 1);
					targetNode = xmlConfigProvider.Document.DocumentElement?.SelectSingleNode(path);
				}
				else
					targetNode = xmlConfigProvider.Document.DocumentElement;

				if (targetNode != null)
					_enumerator = targetNode.ChildNodes.GetEnumerator();
				else
					_enumerator = new XmlNode[0].GetEnumerator();
			}

			#region IEnumerator Members

			public object Current
			{
				get
				{
					if (_enumerator.Current == null)
						return null;
					else
						return ((XmlNode)_enumerator.Current).Name;
				}
			}

			public bool MoveNext()
			{
				return _enumerator.MoveNext();
			}

			public void Reset()
			{
				_enumerator.Reset();
			}

			#endregion
		}
	}
}
