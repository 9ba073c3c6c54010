using System;

namespace Ralnevio.Jacar.Expressions.Evaluator.Casters
{
	/// <summary>
	/// This caster takes an object and does nothing in the cast.
	/// </summary>
	public class DummyCaster: AbstractCaster
	{
		/// <summary>
		/// This single type serves as both the source type and the result type.
		/// </summary>
		Type _type;
		public DummyCaster(Type type)
		{
			_type = type;
		}

		/// <summary>
		/// The object is returned unchanged, with no type check.
		/// </summary>
		public override object Cast(object sourceObject)
		{
			return sourceObject;
		}


		public override int CastCost
		{
			// A zero cost means adding this caster to a CastingSequence never raises the total
			// cost.
			get {return 0;}
		}

		public override Type ResultType
		{
			get {return _type;}
		}

		public override Type SourceType
		{
			get { return _type; }
		}
	}
}
