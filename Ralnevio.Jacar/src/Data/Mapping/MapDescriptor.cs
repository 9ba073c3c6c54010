using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Ralnevio.Jacar.Data.Mapping
{
	/// <summary>
	/// The mapped members of a type: one per public instance read/write property without
	/// MapIgnoreAttribute. Descriptors are built once per type and shared.
	/// </summary>
	public class MapDescriptor : IEnumerable<BaseMemberMapper>
	{
		private static readonly Hashtable _descriptors = Hashtable.Synchronized(new Hashtable());

		private readonly Type _type;
		private readonly List<BaseMemberMapper> _members = new List<BaseMemberMapper>();
		private readonly Dictionary<string, BaseMemberMapper> _membersByName =
			new Dictionary<string, BaseMemberMapper>(StringComparer.OrdinalIgnoreCase);

		private MapDescriptor(Type type)
		{
			_type = type;

			// A property hidden with "new" is listed once, by its most derived declaration.
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (property.GetIndexParameters().Length > 0) continue;
				if (property.GetGetMethod() == null || property.GetSetMethod() == null) continue;
				if (Attribute.IsDefined(property, typeof(MapIgnoreAttribute), true)) continue;

				BaseMemberMapper existing;
				if (_membersByName.TryGetValue(property.Name, out existing))
				{
					if (!property.DeclaringType.IsSubclassOf(existing.Property.DeclaringType)) continue;
					BaseMemberMapper replacement = new BaseMemberMapper(property, existing.Order);
					_members[existing.Order] = replacement;
					_membersByName[property.Name] = replacement;
					continue;
				}

				BaseMemberMapper member = new BaseMemberMapper(property, _members.Count);
				_members.Add(member);
				_membersByName.Add(property.Name, member);
			}
		}

		/// <summary>
		/// Returns the shared descriptor of the type, building it on first use.
		/// </summary>
		public static MapDescriptor GetDescriptor(Type type)
		{
			if (type == null) throw new ArgumentNullException("type");

			MapDescriptor descriptor = (MapDescriptor) _descriptors[type];
			if (descriptor == null)
			{
				descriptor = new MapDescriptor(type);
				_descriptors[type] = descriptor;
			}
			return descriptor;
		}

		public Type Type
		{
			get { return _type; }
		}

		public int Count
		{
			get { return _members.Count; }
		}

		/// <summary>
		/// The member of the name, compared without case; null when there is none.
		/// </summary>
		public BaseMemberMapper this[string name]
		{
			get
			{
				if (name == null) throw new ArgumentNullException("name");

				BaseMemberMapper member;
				return _membersByName.TryGetValue(name, out member) ? member : null;
			}
		}

		public IEnumerator<BaseMemberMapper> GetEnumerator()
		{
			return _members.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
