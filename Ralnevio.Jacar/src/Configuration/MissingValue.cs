/*
 * Marker object that stands in for a missing configuration value; the private constructor keeps
 * Empty the sole instance created.
 */
namespace Ralnevio.Jacar.Configuration
{
	public sealed class MissingValue
	{
		private MissingValue()
		{
		}

		public static MissingValue Empty = new MissingValue();
	}
}
