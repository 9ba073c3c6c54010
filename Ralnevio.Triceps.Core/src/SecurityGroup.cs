/*
 * Stores a named security group that serves as a template for user rights. It holds a comment, two
 * legacy text fields, and two child collections of default entities and allowed operations. The
 * child collections load lazily: a saved, non-cloned group asks the EntityDomain for rows whose
 * SecurityGroup equals this group, while a new group or a clone starts empty. Each string setter
 * ignores equal values and otherwise raises PropertyChanged under its own name. The nested
 * NonSecurityGroup builds an instance whose ID is set directly by the caller.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;
using TE = Ralnevio.Triceps.Core.Entities;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Entity Table:		Security group (template for user's rights).
	/// Name:				SecurityGroup
	/// Description:		Security group (template for user's rights).
	/// Schema:				triceps
	/// Version:	
	/// Replication Leading: Non-Replicate
	/// </summary>
	[EntityCollection(typeof(TE.SecurityGroupCollection))]
	[EntityDispositionSoftDelete()]
	[EntityReplication(-3)]
	[EntityDescription("Административные")]
	[EntityDefaultProperty("Name")]
	[EntityJournal()]
	public class SecurityGroup : TricepsEntityBase
	{
		#region SecurityGroup Constructors
		/// <summary>
		/// Protected parameterless constructor for derived types; it passes no domain to the base.
		/// </summary>
		protected SecurityGroup()
		{
		}

		public SecurityGroup(IEntityDomain entityDomain) :
			base(entityDomain)
		{
		}

		#endregion

		#region Data Members

		private TE.SecurityGroupDefaultEntityCollection _entitiesDefault;
		private TE.SecurityGroupAllowedOperationCollection _operationsAllowed;
		/// <summary>
		/// The string fields start as empty strings, so the getters of a new group return empty
		/// text rather than null.
		/// </summary>
		private string _name = @"";
		private string _comment = @"";
		private string _defaultEntities = @"";
		private string _allowedOperations = @"";

		#endregion

		#region SecurityGroup Properties

		[EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
		[EntityDispositionLength(300)]
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.VisibleForServer | EntityPropertyVisibilityStyle.VisibleForServerService | EntityPropertyVisibilityStyle.VisibleForClient)]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				if ( this._name == value )
					return;

				this._name = value;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Name"));
			}
		}
		
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Default)]
		[EntityDispositionLength(4000)]
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.VisibleForServer | EntityPropertyVisibilityStyle.VisibleForServerService | EntityPropertyVisibilityStyle.VisibleForClient)]
		public string Comment
		{
			get
			{
				return this._comment;
			}
			set
			{
				if ( this._comment == value )
					return;

				this._comment = value;
				this.OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
			}
		}

		/// <summary>
		/// Obsolete text column of up to 2000 characters; the EntitiesDefault collection keeps
		/// default entities as separate rows.
		/// </summary>
		[EntityDispositionLength(2000)]
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.VisibleForServer | EntityPropertyVisibilityStyle.VisibleForServerService | EntityPropertyVisibilityStyle.VisibleForClient)]
		[Obsolete()]
		public string DefaultEntities
		{
			get
			{
				return this._defaultEntities;
			}
			set
			{
				if (this._defaultEntities == value)
					return;

				this._defaultEntities = value;
				this.OnPropertyChanged(new PropertyChangedEventArgs("DefaultEntities"));
			}
		}

		/// <summary>
		/// Obsolete text column of up to 2000 characters; the OperationsAllowed collection keeps
		/// allowed operations as separate rows.
		/// </summary>
		[EntityDispositionLength(2000)]
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.VisibleForServer | EntityPropertyVisibilityStyle.VisibleForServerService | EntityPropertyVisibilityStyle.VisibleForClient)]
		[Obsolete()]
		public string AllowedOperations
		{
			get
			{
				return this._allowedOperations;
			}
			set
			{
				if (this._allowedOperations == value)
					return;

				this._allowedOperations = value;
				this.OnPropertyChanged(new PropertyChangedEventArgs("AllowedOperations"));
			}
		}

		[EntityDispositionSkip()]
		[Ralnevio.Jacar.Data.Mapping.MapCollection()]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.None)]
		public TE.SecurityGroupDefaultEntityCollection EntitiesDefault
		{
			get
			{
				if(this._entitiesDefault == null)
				{
					// Unsaved groups and clones get an empty collection instead of a query.
					if( this.ID.IsNull ||
						this.IsClone)
					{
						this._entitiesDefault = new TE.SecurityGroupDefaultEntityCollection();
					}
					else
					{
						// Lists the SecurityGroupDefaultEntity rows whose SecurityGroup equals
						// this group, and casts the result to the typed collection.
						this._entitiesDefault = (TE.SecurityGroupDefaultEntityCollection) this.EntityDomain.List(
							typeof(TE.SecurityGroupDefaultEntity),
							"Condition",
							new Condition(Expression.Equal(Expression.Property("SecurityGroup"), Expression.Constant(this))));
					}
					// Tracking and the relation are set on both branches, so items added later are
					// tracked and attached to this group through their SecurityGroup property.
					this._entitiesDefault.TrackingAll = true;
					this._entitiesDefault.SetRelation(typeof(Entities.SecurityGroupDefaultEntity), "SecurityGroup", this);
				}
				return this._entitiesDefault;
			}
		}

		[EntityDispositionSkip()]
		[Ralnevio.Jacar.Data.Mapping.MapCollection()]
		[Ralnevio.Jacar.Data.Mapping.MapIgnore()]
		[EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle.None)]
		public TE.SecurityGroupAllowedOperationCollection OperationsAllowed
		{
			get
			{
				if (this._operationsAllowed == null)
				{
					// Same lazy scheme as EntitiesDefault, applied to
					// SecurityGroupAllowedOperation rows.
					if (this.ID.IsNull || this.IsClone)
					{
						this._operationsAllowed = new TE.SecurityGroupAllowedOperationCollection();
					}
					else
					{
						this._operationsAllowed = (TE.SecurityGroupAllowedOperationCollection) this.EntityDomain.List(
							typeof(TE.SecurityGroupAllowedOperation),
							"Condition",
							new Condition(Expression.Equal(Expression.Property("SecurityGroup"), Expression.Constant(this))));
					}
					this._operationsAllowed.TrackingAll = true;
					this._operationsAllowed.SetRelation(typeof(Entities.SecurityGroupAllowedOperation), "SecurityGroup", this);
				}
				return this._operationsAllowed;
			}
		}

		/// <summary>
		/// A sealed subclass that yields a group object bound to a known ID without filling its
		/// fields; Name, Comment and the text fields stay empty until they are set.
		/// </summary>
		public sealed class NonSecurityGroup : SecurityGroup
		{
			#region SecurityGroup Constructors

			public NonSecurityGroup(IEntityDomain entityDomain, EntityID id) :
				base(entityDomain)
			{
				ID = id;
			}

			#endregion
		}
		#endregion
	}
}
