/*
 * Holds one replicated row as an ordered list of property values, plus optional child collections.
 * AddProperty appends values, records where ReplVersion and ReplModified sit, takes the first Uuid
 * seen and keeps the highest Version; child collections also raise DbVersion. Clean drops the
 * values.
 */
using System;
using System.Collections;

namespace Ralnevio.Triceps.Replicator.Core
{
	[Serializable]
	public class PackageEntity
	{
		private ArrayList _properies;
		private ArrayList _childEntyties;
		private Guid _uuid = Guid.Empty;
		private long _dbVersion = 0;
		private int _replModifiedIndex = -1;
		private Guid _replVersion = Guid.Empty;
		private int _replVersionIndex = -1;

		public PackageEntity()
		{
		}

		/// <param name="copacity"></param>
		public PackageEntity(int copacity)
		{
			_properies = new ArrayList(copacity);
		}

		public Guid Uuid
		{
			get {return _uuid;}
		}

		public ArrayList Properties
		{
			get {return _properies;}
		}

		public ArrayList ChildEntyties
		{
			get {return _childEntyties;}
		}

		public Guid ReplVersion
		{
			// Uses the cached value once set; otherwise parses the stored ReplVersion property as
			// a Guid string.
			get {return _replVersion==Guid.Empty?new Guid(Convert.ToString(_properies[_replVersionIndex])):_replVersion;}
			set 
			{
				_properies[_replVersionIndex]=value;
				_replVersion=value;
			}
		}

		public int ReplModified{
			// Reads 0 after Clean, when the list is null.
			get {return _properies==null?0:Convert.ToInt32(_properies[_replModifiedIndex]);}
			set {_properies[_replModifiedIndex]=value;}
		}

		public long DbVersion
		{
			get {return _dbVersion;}
		}

		/// <param name="index"></param>
		/// <param name="propertyName"></param>
		/// <param name="propertyValue"></param>
		public void AddProperty(int index,string propertyName,object propertyValue)
		{
			if (_uuid==Guid.Empty && propertyName=="Uuid")
				_uuid=new Guid(Convert.ToString(propertyValue));

			if (propertyName=="ReplVersion")
				_replVersionIndex=_properies.Count;

			if (propertyName=="ReplModified")
				_replModifiedIndex=_properies.Count;

			if (propertyName=="Version")
				_dbVersion=Math.Max(_dbVersion,Convert.ToInt64(propertyValue));

			// DBNull is stored as null; Password values are cast to byte[] and anything else
			// throws InvalidCastException.
			if (propertyValue is System.DBNull)
				_properies.Add(null);
			else
				if (propertyName=="Password")
					_properies.Add((byte[])propertyValue);
				else
					_properies.Add(propertyValue);
		}

		/// <param name="childsEntyties"></param>
		public void AddChildEntyties(PackageChildEntityCollection childsEntyties)
		{
			if (_childEntyties==null)
				_childEntyties=new ArrayList();
			_dbVersion=Math.Max(_dbVersion,childsEntyties.DbVersion);
			_childEntyties.Add(childsEntyties);
		}

		public void Clean()
		{
			_properies=null;
		}
	}
}
