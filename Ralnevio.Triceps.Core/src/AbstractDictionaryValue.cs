/*
 * Abstract base for dictionary-style entities: it holds a name, a free-text comment and two flags,
 * and each setter stores the value and raises PropertyChanged only when the new value differs from
 * the old one. The class attributes mark it for soft delete, journaling and replication, with Name
 * as its default property.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    using System;
    using Ralnevio.Jacar.Entity;

	[EntityDispositionSoftDelete]
	[EntityDefaultProperty("Name")]
	[EntityJournal]
	[EntityReplication(-1)]
	public abstract class AbstractDictionaryValue : EntityAuditedBase
	{		
		/// <summary>
		/// Starts as an empty string, so Name is not null on a new instance; _comment, by contrast,
		/// starts as null.
		/// </summary>
		private string _name = "";
		private string _comment;
		private bool _isDefault;
		private bool _obsolete;
		
		protected AbstractDictionaryValue()
		{
		}
		
		public AbstractDictionaryValue(IEntityDomain entityDomain)
			: base(entityDomain)
		{
		}

		[EntityDispositionLength(300)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.Identifier)]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				// Equal values return early, so assigning the same name raises no change event.
				// The other three setters follow the same rule.
				if (_name == value)
					return;

				_name = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Name"));
			}
		}

		[EntityDispositionLength(4000)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		public string Comment
		{
			get
			{
				return _comment;
			}
			set
			{
				if (_comment == value)
					return;

				_comment = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Comment"));
			}
		}

		[EntityDispositionType("tinyint")]
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[EntityDispositionIndex]
		public bool IsDefault
		{
			get
			{
				return _isDefault;
			}
			set
			{
				if (_isDefault == value)
					return;

				_isDefault = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsDefault"));
			}
		}

		[EntityDispositionType("tinyint")]
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Common)]
		[EntityDispositionIndex]
		public bool Obsolete
		{
			get
			{
				return _obsolete;
			}
			set
			{
				if (_obsolete == value)
					return;

				_obsolete = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Obsolete"));
			}
		}
	}
}
