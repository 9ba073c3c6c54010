using System;
using System.Collections;

namespace Ralnevio.Jacar.Expressions.Evaluator.Casters
{
	/// <summary>
	/// This caster represents a sequence of other casters.
	/// </summary>
	public class CastingSequence: AbstractCaster
	{
		/// <summary>
		/// This is the sum of the costs of every caster in the chain.
		/// </summary>
		int _cost;
		AbstractCaster[]	_casters;
		Type				_resultType;
		Type				_sourceType;
		/// <summary>
		/// Every element of the list must be an AbstractCaster, or ToArray throws
		/// InvalidCastException.
		/// </summary>
		public CastingSequence(ArrayList casters)
		{
			if (casters == null) 
				throw new ArgumentNullException("casters", "casters can't be null");
			_casters = (AbstractCaster[])casters.ToArray(typeof(AbstractCaster));
			Init();
		}
		/// <summary>
		/// The chain must be non-empty. An empty array makes _casters[0] throw
		/// IndexOutOfRangeException.
		/// </summary>
		private void Init()
		{
			AbstractCaster myCaster = null;
			IEnumerator enumerator = _casters.GetEnumerator();

			// The source type comes from the first caster and the result type from the last one.
			_sourceType = _casters[0].SourceType;
			enumerator.Reset();
			while (enumerator.MoveNext()) 
			{
				myCaster = enumerator.Current as AbstractCaster;
				// A null element throws NullReferenceException here. For example, costs 2, 0 and 3
				// give a total of 5.
				_cost += myCaster.CastCost;
			}
			_resultType = myCaster.ResultType;
			enumerator.Reset();
		}
		/// <summary>
		/// This stores the caller's array directly, so later changes to that array affect Cast but
		/// not the precomputed cost or types.
		/// </summary>
		public CastingSequence(params AbstractCaster[] casters)
		{
			if (casters == null) 
				throw new ArgumentNullException("casters", "casters can't be null");
			_casters = casters;
			Init();
		}

		public override object Cast(object sourceObject)
		{
			object result = sourceObject;
			// The casters run in order, each one receiving the previous caster's output.
			foreach (AbstractCaster c in _casters) 
			{
				result = c.Cast(result);
				// The chain stops at the first caster that returns the ErrorObject.Empty instance,
				// and that error is returned. The check is by reference, so other ErrorObject
				// instances keep flowing through the chain.
				if (result == ErrorObject.Empty) 
				{
					break;
				}
			}
			return result;
		}


		public override int CastCost
		{
			get { return _cost; }
		}

		public override Type ResultType
		{
			get { return _resultType; }
		}

		/// <summary>
		/// Source type of the <b>first</b> caster from the chain. Usually this property provides actual source type, but if the underlying
		/// is dummy caster then this property will <b>not provide the same</b> value as <see cref="AbstractCaster.ResultType"/> property.
		/// </summary>
		public override Type SourceType
		{
			get { return _sourceType; }
		}
	}
}
