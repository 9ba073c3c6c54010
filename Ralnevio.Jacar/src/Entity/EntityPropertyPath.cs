using System;
using System.Collections;
using System.Text;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// A chain of properties from a root entity type, such as Owner.Name from an order. The root
	/// path is empty.
	/// </summary>
	[Serializable]
	public class EntityPropertyPath
	{
		private readonly EntityDescriptor _rootDescriptor;
		private readonly ArrayList _propertyPath = new ArrayList();

		public EntityPropertyPath(EntityDescriptor root)
		{
			if (root == null) throw new ArgumentNullException("root");
			_rootDescriptor = root;
		}

		public EntityPropertyPath(EntityPropertyPath parent, EntityPropertyDescriptor property)
		{
			if (parent == null) throw new ArgumentNullException("parent");
			if (property == null) throw new ArgumentNullException("property");
			_rootDescriptor = parent._rootDescriptor;
			_propertyPath.AddRange(parent._propertyPath);
			_propertyPath.Add(property);
		}

		public EntityDescriptor RootDescriptor
		{
			get { return _rootDescriptor; }
		}

		/// <summary>
		/// The property descriptors from the root on.
		/// </summary>
		public IList PropertyPath
		{
			get { return ArrayList.ReadOnly(_propertyPath); }
		}

		/// <summary>
		/// The property names joined by dots.
		/// </summary>
		public string Path
		{
			get
			{
				StringBuilder path = new StringBuilder();
				foreach (EntityPropertyDescriptor property in _propertyPath)
				{
					if (path.Length > 0) path.Append('.');
					path.Append(property.Name);
				}
				return path.ToString();
			}
		}

		public override string ToString()
		{
			return Path;
		}
	}
}
