/*
 * Entity linking a product to a campaign for a date window, with each reference held both as a
 * lazily loaded object and as its EntityID. Each object property and its ID property share one
 * pair of fields. Setting the object copies its ID, setting the ID drops the cached object so the
 * next read loads it through EntityDomain, and both raise the change event under the object's
 * name. IsCurrent is derived from the two dates, with a year-1900 end date treated as open-ended.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityDefaultProperty("Product")]
	[EntityReplication(400), EntitySkipRefresh]
	[EntityCollection(typeof(CampaignItemCollection))]
	[EntityNonParameter]
	public class CampaignItem : EntitySecureBase
	{
		// Fields.
		private Product _product;
		/// <summary>
		/// A null ID with a null _product makes the Product getter return null without any domain
		/// lookup.
		/// </summary>
		private EntityID _productID = EntityID.Null;
		private Campaign _campaign;
		private EntityID _campaignID = EntityID.Null;
		/// <summary>
		/// Both dates start at 1900-01-01, the same date named in MapNullValue on their properties,
		/// so an untouched date keeps that marker value.
		/// </summary>
		private DateTime _startDate = new DateTime(1900, 01, 01);
		private DateTime _endDate = new DateTime(1900, 01, 01);

		// Constructor.
		public CampaignItem(IEntityDomain entityDomain) : base(entityDomain) {}
		// Properties.
		
		#region Product
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public Product Product
		{
			get {
				if (_product == null && !_productID.IsNull)
					_product = EntityDomain.GetProduct(_productID);
				return _product;
			}
			set {
				// Skips the update when value is the same reference. It also skips when nothing is
				// cached and value carries the non-null ID already stored, so no change event
				// fires. In that case value is not cached, and the getter still loads the product
				// through EntityDomain.
				if (_product == value || (_product == null && value != null && _productID == value.ID && !value.ID.IsNull))
					return;
				_product = value;
				if (_product != null)
					_productID = _product.ID;
				else
					_productID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Product"));
			}
		}
		[EntityExclude]
		public EntityID ProductID
		{
			get {
				// A cached object takes priority over the stored ID, so the field is refreshed
				// from it before returning.
				if (_product != null)
					_productID = _product.ID;
				return _productID;
			}
			set {
				if (_productID == value)
					return;
				_productID = value;
				// Clearing the cached object forces the Product getter to load the entity for the
				// new ID; the event is named Product, not ProductID.
				_product = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Product"));
			}
		}
		#endregion

		#region Campaign
		[EntityPropertyReplication(ReplicationDirection.None)]
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public Campaign Campaign
		{
			get {
				if (_campaign == null && !_campaignID.IsNull)
					_campaign = EntityDomain.GetCampaign(_campaignID);
				return _campaign;
			}
			set {
				if (_campaign == value || (_campaign == null && value != null && _campaignID == value.ID && !value.ID.IsNull))
					return;
				_campaign = value;
				if (_campaign != null)
					_campaignID = _campaign.ID;
				else
					_campaignID = EntityID.Null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Campaign"));
			}
		}
		[EntityExclude]
		public EntityID CampaignID
		{
			get {
				if (_campaign != null)
					_campaignID = _campaign.ID;
				return _campaignID;
			}
			set {
				if (_campaignID == value)
					return;
				_campaignID = value;
				_campaign = null;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Campaign"));
			}
		}
		#endregion
		#region StartDate
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public DateTime StartDate 
		{
			get { return _startDate; }
			set {
				if (_startDate == value)
					return;
				_startDate = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("StartDate"));
			}
		}
		#endregion
		#region EndDate
		[EntityPropertyDefault(EntityPropertyDefaultStyle.SimpleData)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database | EntityPropertyVisibilityStyle.Normal | EntityPropertyVisibilityStyle.Protocol)]
		public DateTime EndDate 
		{
			get { return _endDate; }
			set {
				if (_endDate == value)
					return;
				_endDate = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("EndDate"));
			}
		}
		#endregion
		#region IsCurrent
		[EntityPropertyReplication(ReplicationDirection.None)]
		[MapIgnore]
		[EntityDispositionSkip]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Database)]
		public bool IsCurrent
		{
			// With default dates, StartDate 1900-01-01 is before now and EndDate has year 1900, so
			// a new item counts as current. A start date of tomorrow, or an end date of yesterday,
			// makes it false.
			get { return StartDate <= DateTime.Now && (EndDate >= DateTime.Now || EndDate.Year == 1900); }
		}
		#endregion
	}
}
