using System;
using System.ComponentModel;

using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Replication bookkeeping of one site on this database, kept by the site procedures the
	/// replicator calls (fn_GetSiteUploadVersion, sp_SetSiteUploadVersion,
	/// sp_SetSiteDownloadDateTime). Its table also holds PackageInProcess and
	/// UploadPackageInProcess (TricepsSqlBuilder.BuildTable), the Uuids of the packages in flight
	/// set by sp_SetSiteDownloadPackage and sp_SetSiteUploadPackage; they are not properties.
	/// </summary>
	[EntityReplication(1000)]
	[EntityNonParameter]
	public class SiteReplicationInfo : TricepsEntityBase
	{
		private Site _site = null;
		private EntityID _siteID = EntityID.Null;
		private long _uploadVersion = 0;
		private DateTime _downloadDateTime = new DateTime(1900, 1, 1);

		protected SiteReplicationInfo()
		{
		}

		public SiteReplicationInfo(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		/// <summary>
		/// Site the bookkeeping belongs to.
		/// </summary>
		[MapIgnore]
		[EntityDispositionNull(false)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		public Site Site
		{
			get
			{
				if (_site == null && !_siteID.IsNull)
					_site = EntityDomain.GetSite(_siteID);
				return _site;
			}
			set
			{
				if (_site == value || (_site == null && value != null && _siteID == value.ID && !value.ID.IsNull))
					return;
				_site = value;
				if (_site != null)
					_siteID = _site.ID;
				else
					_siteID = EntityID.Null;
				OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}

		[EntityExclude]
		public EntityID SiteID
		{
			get
			{
				if (_site != null)
					_siteID = _site.ID;
				return _siteID;
			}
			set
			{
				if (_siteID == value)
					return;
				_siteID = value;
				_site = null;
				OnPropertyChanged(new PropertyChangedEventArgs("Site"));
			}
		}

		/// <summary>
		/// Database version up to which rows have been sent to the site; set by
		/// sp_SetSiteUploadVersion and read by fn_GetSiteUploadVersion.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[EntityDispositionDefault("0")]
		public long UploadVersion
		{
			get { return _uploadVersion; }
			set
			{
				if (_uploadVersion == value) return;
				_uploadVersion = value;
				OnPropertyChanged(new PropertyChangedEventArgs("UploadVersion"));
			}
		}

		/// <summary>
		/// When a package from the site was last taken in; set by sp_SetSiteDownloadDateTime.
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
		[MapNullValue("01/01/1900", typeof(DateTime))]
		public DateTime DownloadDateTime
		{
			get { return _downloadDateTime; }
			set
			{
				if (_downloadDateTime == value) return;
				_downloadDateTime = value;
				OnPropertyChanged(new PropertyChangedEventArgs("DownloadDateTime"));
			}
		}
	}
}
