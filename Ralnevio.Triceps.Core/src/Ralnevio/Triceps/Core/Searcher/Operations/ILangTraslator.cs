/*
 * Contract that turns one string into its translated form.
 */
namespace Ralnevio.Triceps.Core.Searcher.Operations
{
	public interface ILangTraslator
	{
		string Translate(string value);
	}
}
