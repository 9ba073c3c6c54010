using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Template for exporting documents of one entity type; its saved versions are ExportTemplateHistory records.
	/// </summary>
	[EntityReplication(36)]
	[EntityCollection(typeof(ExportTemplateCollection))]
	[EntityDescription("Административные")]
	public class ExportTemplate : EntityAuditedBase
	{
		private string _entityType = "";
		private string _fileName = "";
		private int _order;
		private bool _isActive;

		protected ExportTemplate()
		{
		}

		public ExportTemplate(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Name of the entity type the template exports.
		/// </summary>
		[EntityDispositionLength(100)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string EntityType
		{
			get { return _entityType; }
			set
			{
				if (_entityType == value)
					return;
				_entityType = value;
				OnPropertyChanged(new PropertyChangedEventArgs("EntityType"));
			}
		}

		/// <summary>
		/// Template file name; also the template type ListExportTemplatesByTemplateType matches.
		/// </summary>
		[EntityDispositionLength(300)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public string FileName
		{
			get { return _fileName; }
			set
			{
				if (_fileName == value)
					return;
				_fileName = value;
				OnPropertyChanged(new PropertyChangedEventArgs("FileName"));
			}
		}

		/// <summary>
		/// Position of the template in lists; ExportTemplateCollection.Sort orders by it.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public int Order
		{
			get { return _order; }
			set
			{
				if (_order == value)
					return;
				_order = value;
				OnPropertyChanged(new PropertyChangedEventArgs("Order"));
			}
		}

		/// <summary>
		/// Only active templates are listed.
		/// </summary>
		[EntityDispositionDefault("0")]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public bool IsActive
		{
			get { return _isActive; }
			set
			{
				if (_isActive == value)
					return;
				_isActive = value;
				OnPropertyChanged(new PropertyChangedEventArgs("IsActive"));
			}
		}
	}
}
