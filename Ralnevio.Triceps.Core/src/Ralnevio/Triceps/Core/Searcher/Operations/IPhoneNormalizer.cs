/*
 * Contract for normalizing and comparing phone numbers by contact type and preparing numbers for
 * dialing.
 */
namespace Ralnevio.Triceps.Core.Searcher.Operations
{
	public interface IPhoneNormalizer
	{
		bool IsNormalizedPhonesAreEqual(byte contactType, string contactPhone, string inputPhone);
		string GetNormalizedValue(byte contactType, string value, bool isPrefixed = false);
		string NormalizeForDial(string dialNumber);
		bool IsContactPhone(byte contactType);
	}
}
