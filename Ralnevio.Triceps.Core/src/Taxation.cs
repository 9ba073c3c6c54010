/*
 * Tax handling: none, tax included inside, or tax added outside.
 */
using Ralnevio.Jacar.Entity;
using Ralnevio.Utils;

namespace Ralnevio.Triceps.Core.Entities
{
	public enum Taxation
	{
		None = 0x00,
		TaxInside = 0x01,
		TaxOutside = 0x02
	}
}
