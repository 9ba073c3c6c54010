/*
 * Stores one contact entry of an agent: a text value, its kind, a free comment and a primary flag,
 * plus a lazily loaded owner. The owner is kept as an Agent object and an EntityID. Reading Agent
 * loads it from EntityDomain once and caches it, while setting AgentID drops the cache. Every
 * setter returns early when the value is unchanged, so PropertyChanged fires only on real changes.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Контакт контрагента: телефон, e-mail, сайт и т.п. (вид задаёт Type).
	/// </summary>
	[EntityReplication(400)]
	[EntityCollection(typeof(ContactCollection))]
	[EntityDefaultProperty("Value")]
	public class Contact : EntitySecureBase
	{
		#region Constructors

		protected Contact()
		{
		}

		/// <summary>
		/// Creates new instance of type <see cref="Contact"/>
		/// </summary>
		/// <param name="entityDomain"><see cref="Ralnevio.Jacar.Entity.IEntityDomain">EntityDomain</see>, owner of the instance</param>
		public Contact(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Private Fields

		/// <summary>
		/// Owner cache, filled by the Agent getter from _agentID.
		/// </summary>
		private Agent _agent = null;
		private EntityID _agentID = EntityID.Null;
		/// <summary>
		/// Text fields start empty rather than null, but the setters do not reject a later null.
		/// </summary>
		private string _value = "";
		/// <summary>
		/// New contacts default to the Other kind and are not primary.
		/// </summary>
		private ContactType _type = ContactType.Other;
		private string _comment = "";
		private bool _primary = false;

		#endregion

		#region Public Properties

		/// <summary>
		/// Владелец контакта
		/// </summary>
		[MapIgnore]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionNull(false)]
		public Agent Agent
		{
			get
			{
				// A Null ID gives null without a lookup.
				if (_agent == null && !_agentID.IsNull)
					_agent = EntityDomain.GetAgent(_agentID);
				return _agent;
			}
			set
			{
				// Also skips when the owner is held by ID only and the new agent has that ID. For
				// example, with _agentID 12, assigning agent 12 raises no event, and the next read
				// loads agent 12 from EntityDomain. This check has no clone exception.
				if (_agent == value || (_agent == null && value != null && _agentID == value.ID && !value.ID.IsNull))
					return;
				_agent = value;
				if (_agent != null)
					_agentID = _agent.ID;
				else
					_agentID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

		[EntityExclude]
		public EntityID AgentID
		{
			get
			{
				// A loaded owner's ID overrides the stored one.
				if (_agent != null)
					_agentID = _agent.ID;
				return _agentID;
			}
			set
			{
				if (_agentID == value) return;
				_agentID = value;
				// Clearing the cache forces the next Agent read to load the new ID. The event
				// carries the name Agent, not AgentID.
				_agent = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Agent"));
			}
		}

		/// <summary>
		/// Значение: номер, адрес и т.п.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityPropertyDefault]
		[EntityDispositionLength(200)]
		public string Value
		{
			get { return _value; }
			set
			{
				// Plain string equality, so assigning an equal string raises nothing. The setter
				// only compares and stores.
				if (_value == value) return;
				_value = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Value"));
			}
		}

		/// <summary>
		/// Вид контакта
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		public ContactType Type
		{
			get { return _type; }
			set
			{
				if (_type == value) return;
				_type = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Type"));
			}
		}

		/// <summary>
		/// Комментарий
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionLength(4000)]
		public string Comment
		{
			get { return _comment; }
			set
			{
				if (_comment == value) return;
				_comment = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
			}
		}

		/// <summary>
		/// Основной контакт своего вида
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		public bool Primary
		{
			get { return _primary; }
			set
			{
				if (_primary == value) return;
				_primary = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Primary"));
			}
		}

		#endregion
	}
}
