/*
 * Serializable pair of a property name and its type, filled either from an entity property
 * descriptor or from explicit values; both stay null with the parameterless constructor and cannot
 * change afterwards.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Replicator.Core
{
	/// <summary>
	/// Popisuje informace o properties entity.
	/// </summary>
	[Serializable]
	public class PackagePropertyInfo
	{
		private string _propertyName=null;
		private Type _propertyType=null;

		public PackagePropertyInfo()
		{
		}

		/// <param name="propertyDescriptor"></param>
		public PackagePropertyInfo(EntityPropertyDescriptor propertyDescriptor)
		{
			// Name and type are read once, when constructed.
			_propertyName=propertyDescriptor.Name;
			_propertyType=propertyDescriptor.PropertyType;
		}

		/// <param name="propertyName"></param>
		/// <param name="propertyType"></param>
		public PackagePropertyInfo(string propertyName,Type propertyType)
		{
			_propertyName=propertyName;
			_propertyType=propertyType;
		}

		public string PropertyName
		{
			get {return _propertyName;}
		}

		public Type PropertyType
		{
			get {return _propertyType;}
		}
	}
}
