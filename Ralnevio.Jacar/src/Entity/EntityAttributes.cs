using System;
using Ralnevio.Interfaces.ReplicatorInterfaces;

namespace Ralnevio.Jacar.Entity
{
	/// <summary>
	/// The entity's name and whether it is shown; a null name keeps the class name.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class EntityAttribute : Attribute
	{
		private readonly bool _visible;

		public EntityAttribute(bool visible)
		{
			_visible = visible;
		}

		public string Name { get; set; }

		public bool Visible
		{
			get { return _visible; }
		}
	}

	/// <summary>
	/// The property is no entity property: the descriptor leaves it out.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class EntityExcludeAttribute : Attribute
	{
	}

	/// <summary>
	/// The property is shown by default, in the given places; without an argument, in all.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
	public class EntityPropertyDefaultAttribute : Attribute
	{
		private readonly EntityPropertyDefaultStyle _style;

		public EntityPropertyDefaultAttribute() : this(EntityPropertyDefaultStyle.All)
		{
		}

		public EntityPropertyDefaultAttribute(EntityPropertyDefaultStyle style)
		{
			_style = style;
		}

		public EntityPropertyDefaultStyle Style
		{
			get { return _style; }
		}
	}

	/// <summary>
	/// The typed collection that lists the entity.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class EntityCollectionAttribute : Attribute
	{
		private readonly Type _type;

		public EntityCollectionAttribute(Type type)
		{
			_type = type;
		}

		public Type Type
		{
			get { return _type; }
		}
	}

	/// <summary>
	/// The entity or property cannot be a query parameter.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class EntityNonParameterAttribute : Attribute
	{
	}

	/// <summary>
	/// Whether changes of the entity are journaled; without an argument they are.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class EntityJournalAttribute : Attribute
	{
		private readonly bool _journal;

		public EntityJournalAttribute() : this(true)
		{
		}

		public EntityJournalAttribute(bool journal)
		{
			_journal = journal;
		}

		public bool Journal
		{
			get { return _journal; }
		}
	}

	/// <summary>
	/// The column header of the property in the journal.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class EntityJournalHeaderAttribute : Attribute
	{
		private readonly string _header;

		public EntityJournalHeaderAttribute(string header)
		{
			_header = header;
		}

		public string Header
		{
			get { return _header; }
		}
	}

	/// <summary>
	/// The hidden class (an IHiddenEntity) the domain creates in place of the entity when the
	/// entity it references cannot be loaded.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public class EntityHiddenTypeAttribute : Attribute
	{
		private readonly Type _type;

		public EntityHiddenTypeAttribute(Type type)
		{
			_type = type;
		}

		public Type Type
		{
			get { return _type; }
		}
	}

	/// <summary>
	/// The entity is replicated only after the types it depends on; requiredToBeTransferredClass
	/// null means the entity class itself.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class ReplicationDependencyAttribute : Attribute, IReplicationDependencyAttribute
	{
		private readonly Type _requiredToBeTransferredClass;
		private readonly Type[] _dependsOnTypes;

		public ReplicationDependencyAttribute(Type requiredToBeTransferredClass, params Type[] dependsOnTypes)
		{
			_requiredToBeTransferredClass = requiredToBeTransferredClass;
			_dependsOnTypes = dependsOnTypes;
		}

		public Type[] DependsOnTypes
		{
			get { return _dependsOnTypes; }
		}

		public Type RequiredToBeTransferredClass
		{
			get { return _requiredToBeTransferredClass; }
		}
	}
}
