using System;

namespace Ralnevio.Jacar.Expressions.Evaluator
{
	/// <summary>
	/// Caster interface
	/// </summary>
	public abstract class AbstractCaster
	{
		/// <summary>
		/// Make cast
		/// </summary>
		/// <param name="sourceObject"> Object to cast</param>
		/// <returns> Cast result </returns>
		public abstract object Cast( object sourceObject );

		/// <summary>
		/// Lower is cheaper; casters are ranked by this value when several targets are possible,
		/// and zero ends the search early.
		/// </summary>
		public abstract int CastCost { get; }

		public abstract Type ResultType { get; }

		/// <summary>
		/// Lookup walks the base types of an operand, so a caster registered for a base type also
		/// serves derived types.
		/// </summary>
		public abstract Type SourceType { get; }
	}
}
