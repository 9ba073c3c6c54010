/*
 * Loads, stores and queries one entity type in SQL Server through stored procedures whose names
 * follow ep_<TypeName>_<action>. The constructor creates a SqlExpressionCompiler and registers six
 * named queries as delegates, so callers reach these methods by name. Condition objects are bound
 * to the type and compiled into text for ep_<Type>_query. Raw text goes to the query procedure's
 * special form or to ep_<Type>_query_e, with single quotes doubled first. Refresh reloads every
 * entity whose Version is above MaxVersion. Before that, InitializeMaxVersion runs once and reads
 * EntitySkipRefreshAttribute to decide whether this type is refreshed at all.
 */
using System;

using Elvezo.Collections;

using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using Ralnevio.Jacar.Data.SqlServer;

namespace Ralnevio.Triceps.Core.Entities
{
	public class TricepsEntitySource: EntityDatabaseSource
	{
		/// <summary>
		/// Created in the constructor and used only by Query to turn a bound Condition into
		/// procedure text.
		/// </summary>
		private IConditionCompiler _queryCompiler;

		/// <summary>
		/// These delegate types fix a signature for each method handed to RegisterNamedQuery.
		/// </summary>
		private delegate IEntityCollection ConditionCommand(Condition condition);
		private delegate IEntityCollection SelectCommand(string query);
		private delegate IEntity LockEntityQuery(IEntity entity, bool state);
		private delegate User LockUserQuery(IEntity entity);
		private delegate IEntityCollection ReplicationListCommand();

		/// <summary>
		/// Same as the full constructor with checkVersion set to true.
		/// </summary>
		public TricepsEntitySource(EntityDomainSourced domain, IDatabase database, Type entityType, EntityCachePolicy cachePolicy)
			: this(domain, database, entityType, cachePolicy, true)
		{
		}

		/// <summary>
		/// Set by InitializeMaxVersion; Refresh calls that method only while this is false.
		/// </summary>
		private bool _initialized = false;
		/// <summary>
		/// Copied from EntitySkipRefreshAttribute; when true, InitializeMaxVersion loads nothing
		/// and Refresh stops after initialisation.
		/// </summary>
		private bool _skipRefresh = false;

		public TricepsEntitySource(EntityDomainSourced domain, IDatabase database, Type entityType, EntityCachePolicy cachePolicy
			, bool checkVersion)
			: base(domain, database, entityType, cachePolicy, checkVersion)
		{
			_queryCompiler = new SqlExpressionCompiler();

			// The registered names do not match the method names: "Query" maps to InjectQuery (the
			// _query_e procedure), "Condition" maps to Query, and "Select" maps to Select.
			RegisterNamedQuery("Query", new SelectCommand(InjectQuery));
			RegisterNamedQuery("Condition", new ConditionCommand(Query));
			RegisterNamedQuery("Select", new SelectCommand(Select));
			RegisterNamedQuery("LockEntity", new LockEntityQuery(LockEntity));
			RegisterNamedQuery("GetLocker", new LockUserQuery(GetLocker));
			RegisterNamedQuery("ReplicationList", new ReplicationListCommand(GetReplicationList));
		}

		/// <summary>
		/// Uses a new TricepsEntityCachePolicy and, through the next constructor, checkVersion
		/// true.
		/// </summary>
		public TricepsEntitySource(EntityDomainSourced domain
			, IDatabase database, Type entityType)
			: this(domain, database, entityType, new TricepsEntityCachePolicy())
		{
		}

		protected override string StoredProcedureLoad
		{
			get
			{
				// The doubled braces survive string.Format as a literal {0} for a later
				// substitution. For a type named Price the result is "ep_Price_get {0}".
				return string.Format("ep_{0}_get {{0}}", base.Type.Name);
			}
		}

		protected override string StoredProcedureLoadUuid
		{
			get
			{
				// The later argument is placed inside single quotes, so it is passed as a string
				// literal.
				return string.Format("ep_{0}_get_uuid '{{0}}'", base.Type.Name);
			}
		}

		protected override string StoredProcedureStore
		{
			get
			{
				return string.Format("ep_{0}_store", base.Type.Name);
			}
		}

        protected override string StoredProcedureStoreReplication
        {
            get
            {
                return string.Format("ep_{0}_store_repl", base.Type.Name);
            }
        }

        protected override string StoredProcedureDelete
		{
			get
			{
				// Keeps a {0} slot for the entity identifier, filled by the caller of this
				// template.
				return string.Format("ep_{0}_delete {{0}}", base.Type.Name);
			}
		}

		protected override string StoredProcedureList
		{
			get
			{
				return string.Format("ep_{0}_list", base.Type.Name);
			}
		}

		protected string StoredProcedureGetMaxVersion
		{
			get
			{
				// Calls the list procedure with -1. InitializeMaxVersion runs it and reads none of
				// the returned rows.
				return string.Format("ep_{0}_list -1", base.Type.Name);
			}
		}

		protected override string StoredProcedureReplicationList
		{
			get
			{
				return string.Format("ep_{0}_list_replication", base.Type.Name);
			}
		}

		protected string StoredProcedureQuery
		{
			get
			{
				return string.Format("ep_{0}_query '{{0}}'", base.Type.Name);
			}
		}

		protected string StoredProcedureQuerySpecial
		{
			get
			{
				// Same procedure as StoredProcedureQuery with a second argument of 1; Select uses
				// this form.
				return string.Format("ep_{0}_query '{{0}}', 1", base.Type.Name);
			}
		}

		protected string StoredProcedureQueryE
		{
			get
			{
				// Targets the separate ep_<Type>_query_e procedure; used by InjectQuery.
				return string.Format("ep_{0}_query_e '{{0}}'", base.Type.Name);
			}
		}

		public IEntityCollection Select(string query)
		{
		// A null query is refused before any collection is created or the database is called.
		if (query == null)
			{
				throw new ArgumentNullException("query");
			}
			// A fresh typed collection is filled by LoadList and returned to the caller.
			EntityCollection typedCollection = base.CreateTypedCollection();
			// The text is embedded in a quoted procedure argument ('{0}'), so its quotes are doubled.
			base.Database.LoadList(typedCollection, base.Type, this.StoredProcedureQuerySpecial, new object[] { query.Replace("'", "''") });
			return typedCollection;
		}

		public IEntityCollection InjectQuery(string query)
		{
			if (query == null)
			{
				throw new ArgumentNullException("query");
			}
			EntityCollection typedCollection = base.CreateTypedCollection();
			// Quotes are doubled for the same reason as in Select, because the template wraps the
			// argument in '{0}'.
			base.Database.LoadList(typedCollection, base.Type, this.StoredProcedureQueryE, new object[] { query.Replace("'", "''") });
			return typedCollection;
		}

		public IEntityCollection Query(Condition condition)
		{
			if (condition == null)
			{
				throw new ArgumentNullException("condition");
			}
			EntityCollection typedCollection = base.CreateTypedCollection();
			// Binding must come before Compile so the expression is tied to this entity type. The
			// compiled text then fills the quoted slot in ep_<Type>_query.
			ExpressionBinder.Bind(condition.Expression, base.Type);
			base.Database.LoadList(typedCollection, base.Type, this.StoredProcedureQuery, new object[] { _queryCompiler.Compile(condition) });
			return typedCollection;
		}

		private IEntityCollection GetReplicationList()
		{
			EntityCollection typedCollection = base.CreateTypedCollection();
			// The replication list procedure takes no arguments.
			base.Database.LoadList(typedCollection, base.Type, this.StoredProcedureReplicationList);
			return typedCollection;
		}

		private IEntity LockEntity(IEntity entity, bool state)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}
			EntityDescriptor descriptor = EntityDescriptor.GetDescriptor(entity);
			// Passes the entity's descriptor name, its ID value, and 1 to lock or 0 to unlock. The
			// same entity instance is returned unchanged.
			base.Database.ExecuteScalar("exec sp_LockEntity '{0}', {1}, {2}"
				, new object[] { descriptor.Name, entity.ID.Value, state ? 1 : 0 });
			return entity;
		}

		private User GetLocker(IEntity entity)
		{
			if (entity == null)
			{
				throw new ArgumentNullException("entity");
			}
			EntityDescriptor descriptor = EntityDescriptor.GetDescriptor(entity);
			// Asks the database for the User tied to this entity's lock and loads it as a User.
			return (User)base.Database.Load(typeof(User), "exec sp_Lock_getUser '{0}', {1}"
				, new object[] { descriptor.Name, entity.ID.Value });
		}

		public void InitializeMaxVersion()
		{
			#region Exclude from update
			// Passing true also searches inherited attributes, so a subtype picks up a base
			// class's setting.
			object[] attributes = base.Type.GetCustomAttributes(typeof(EntitySkipRefreshAttribute), true);
			if (attributes.Length > 0)
			{
				// Only the first attribute found is used.
				var skip = (EntitySkipRefreshAttribute)attributes[0];
				_skipRefresh = skip.Skip;				
			}			
			#endregion

			// Init max version
			if (!_skipRefresh)
			{
				EntityCollection _maxCollection = base.CreateTypedCollection();
				base.Database.LoadList(
					_maxCollection, base.Type
					, StoredProcedureGetMaxVersion);
			}

			// Set even when loading was skipped, so Refresh does not call this method again.
			_initialized = true;
		}
		
		/// <summary>
		/// Checks run in this order. While MaxVersion is still Int64.MinValue, Refresh returns
		/// before initialising anything. The first real call runs InitializeMaxVersion. A type
		/// marked to skip refresh then stops. Otherwise, for example with MaxVersion 120, the text
		/// "Version &gt; 120" is passed to ep_&lt;Type&gt;_query, and each returned entity is
		/// reloaded with Reload(true).
		/// </summary>
		public override void Refresh()
		{
			// skip refresh if MaxVersion wasn't set by check. Data not loaded yet
			if (MaxVersion == Int64.MinValue)
				return;

			// Set MaxVersion to actual state
			if (!_initialized)
				InitializeMaxVersion();

			//skip refresh for Entity Types without Version Column
			if (_skipRefresh)
				return;

			#region Refresh all
			EntityCollection refreshCollection = CreateTypedCollection();
			Database.LoadList(refreshCollection, Type
				, StoredProcedureQuery, new object[] { 
				string.Format("Version > {0}",MaxVersion) });

			foreach (IEntity entity in refreshCollection)
			{
				entity.Reload(true);
			}
			#endregion

		}
	}
}
