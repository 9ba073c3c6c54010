/*
 * Converts a value to a fixed result type with Convert.ChangeType, and carries the source type and
 * cost that CastManager uses to file and rank the caster. Only the result type drives the
 * conversion. Conversion failures come back as an ErrorObject holding the exception message
 * instead of being thrown.
 */
using System;

namespace Ralnevio.Jacar.Expressions.Evaluator
{
	/// <summary>
	/// Useful Cast implementation.
	/// </summary>
	public class CasterBase : AbstractCaster
	{
		private Type _sourceType;
		private Type _resultType;
		private CastCost _castCost; 

		/// <summary>
		/// Constructor.
		/// </summary>
		public CasterBase( Type sourceType, Type resultType, CastCost castCost )
		{
			// Both types are required because CastManager keys its registration table by them.
			if ( resultType == null )
				throw new ArgumentNullException( "resultType", "resultType can't be null");

			if ( sourceType == null )
				throw new ArgumentNullException( "sourceType", "sourceType can't be null");

			_sourceType = sourceType;
			_resultType = resultType;
			_castCost = castCost;
		}

		#region	ICaster members

		public override object Cast(object sourceObject)
		{
			try
			{
				return System.Convert.ChangeType(sourceObject, _resultType);
			}
			catch (Exception ex)
			{
				return new ErrorObject(ex.Message);
			}
		}

		public override int CastCost
		{
			// The enum is exposed as an int so that GetShortestCaster and Evaluator.Prepare can
			// compare and add costs numerically.
			get { return (int)_castCost; }
		}

		public override Type ResultType
		{
			get { return _resultType; }
		}

		public override Type SourceType
		{
			get { return _sourceType; }
		}

		#endregion

	}
}
