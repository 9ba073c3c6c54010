using System;
using System.Collections;

namespace Ralnevio.Triceps.Replicator.Core
{
	/// <summary>
	/// Datovy kontejner pro jednotlive zpravy o upload/download.
	/// </summary>
	[Serializable]
	public class Package
	{
		private PackageSourceType _sourceType;
		private PackageType _packageType;

		/// <summary>
		/// Both times start at construction, so EndDateTime equals creation time until End is
		/// called.
		/// </summary>
		private DateTime _beginDateTime=System.DateTime.Now;
		private DateTime _endDateTime=System.DateTime.Now;
		private long _dbVersion=0;

		/// <summary>
		/// Each package gets a fresh identity when it is created, and serialization carries it
		/// along.
		/// </summary>
		private Guid _uuid=Guid.NewGuid();
		private ArrayList _entities=new ArrayList();

		/// <summary>
		/// Vytvori package pro dany typ zdroje a typ packagu.
		/// </summary>
		/// <param name="sourceType">Typ zdroje</param>
		/// <param name="packageType">Typ packagu</param>
		public Package(PackageSourceType sourceType,PackageType packageType)
		{
			_sourceType=sourceType;
			_packageType=packageType;
		}

		/// <summary>
		/// Zahaji meneni package
		/// </summary>
		public void Begin()
		{
			_beginDateTime=DateTime.Now;
		}

		/// <summary>
		/// Ukonci cas vytvareni packagu.
		/// </summary>
		public void End()
		{
			_endDateTime=DateTime.Now;
		}

		/// <summary>
		/// Guid odpovidajici packagi.
		/// </summary>
		public Guid Uuid
		{
			get {return _uuid;}
		}

		/// <summary>
		/// Typ packagu
		/// </summary>
		public PackageType PackageType
		{
			get {return _packageType;}
		}

		/// <summary>
		/// Typ zdroje
		/// </summary>
		public PackageSourceType SourceType
		{
			get {return _sourceType;}
		}

		/// <summary>
		/// Datum a cas vytvoreni packagu.
		/// </summary>
		public DateTime BeginDateTime
		{
			get {return _beginDateTime;}
		}

		/// <summary>
		/// Datum a cas uzavreni packagu.
		/// </summary>
		public DateTime EndDateTime
		{
			get {return _endDateTime;}
		}

		/// <summary>
		/// Kontejner entit ve formatu PackageEntity
		/// </summary>
		public ArrayList Entities
		{
			get {return _entities;}
		}

		/// <summary>
		/// Nejvetsi verze v packagi.
		/// </summary>
		public long DbVersion
		{
			get {return _dbVersion;}
		}

		/// <summary>
		/// Prida do packagi kolekci entit
		/// </summary>
		/// <param name="entities"></param>
		public void AddEntityCollection(PackageEntityCollection entities)
		{
			// DbVersion only grows; it is the highest version of all added collections, for
			// example 3 and 7 give 7.
			_dbVersion=Math.Max(DbVersion,entities.DbVersion);
			Entities.Add(entities);
		}
	}
}
