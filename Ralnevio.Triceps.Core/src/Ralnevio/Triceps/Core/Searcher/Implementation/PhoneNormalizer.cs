/*
 * Normalizes phone-type contact values into bare comparable strings and compares them; other
 * contact types are only trimmed. GetNormalizedValue rejects blank input and dispatches on the
 * contact type, and NormalizePhoneNumber does the stripping, the leading-digit drop and the
 * optional variant list.
 */
namespace Ralnevio.Triceps.Core.Searcher.Implementation
{
	using System.Linq;
	using Ralnevio.Triceps.Core.Entities;
	using Ralnevio.Triceps.Core.Searcher.Operations;

	public class PhoneNormalizer : IPhoneNormalizer
	{

		private static readonly byte[] _needNormTypes = new byte[] { (byte)ContactType.CellPhone, (byte)ContactType.Phone }; // ContactTypes.Mobile (2), ContactTypes.Phone (1),
		private static readonly char[] _excludeChars = new[] { ' ', '.', ',', ';', '-', '(', ')', '#', '+' };

		#region implement IPhoneNormalizer

		public bool IsNormalizedPhonesAreEqual(byte contactType, string contactPhone, string inputPhone)
		{
			// Equality needs a phone type and two non-empty normalized values; e.g. "+7 (912)
			// 345-67-89" and "8-912-345-67-89" both reduce to "9123456789" and match.
			if (!IsContactPhone(contactType))
				return false;

			var contact = GetNormalizedValue(contactType, contactPhone, false);
			if (string.IsNullOrEmpty(contact))
				return false;

			var input = GetNormalizedValue(contactType, inputPhone, false);
			if (string.IsNullOrEmpty(input))
				return false;

			return contact == input;

		}

		string IPhoneNormalizer.GetNormalizedValue(byte contactType, string value, bool isPrefixed)
		{
			return GetNormalizedValue(contactType, value, isPrefixed);
		}

		#endregion
		public static string GetNormalizedValue(string value)
		{
			// Passes contact type 1, so the number is stripped only if 1 is one of the types in
			// _needNormTypes.
			return GetNormalizedValue(1, value);
		}

		public static string GetNormalizedValue(byte contactType, string value, bool isPrefixed = false)
		{
			if (string.IsNullOrWhiteSpace(value))
				return string.Empty;

			value = value.Trim();

			return IsContactPhone(contactType) ? NormalizePhoneNumber(value, isPrefixed) : value;
		}

		/// <summary>
		/// Normalizes a number string for the "dial" URI schema, declared in RFC4694 (http://tools.ietf.org/html/rfc4694)
		/// For further reading about the dial URI schema, see
		/// http://cr.openmobilealliance.org/ProdReqArchive.aspx?Path=../Archive/OMA-RD-RCS/V1_0-20090721-A/&Type=Archive
		/// </summary>
		public string NormalizeForDial(string dialNumber)
		{
			if (string.IsNullOrEmpty(dialNumber))
				return string.Empty;
			// Keeps only digits and '+', unlike NormalizePhoneNumber, which removes '+'; "+7 (912)
			// 345" gives "+7912345".
			return new string(dialNumber.Where(c => char.IsDigit(c) || c == '+').ToArray());
		}

		bool IPhoneNormalizer.IsContactPhone(byte contactType)
		{
			return IsContactPhone(contactType);
		}

		public static bool IsContactPhone(byte contactType)
		{
			return _needNormTypes.Contains(contactType);
		}

		public static string NormalizePhoneNumber(string value, bool isPrefixed = false)
		{
			// Removes only the listed punctuation and '+'; letters and other characters stay. The
			// value must be non-null, which GetNormalizedValue ensures.
			var res = new string(value.Where(t => !_excludeChars.Contains(t)).ToArray());
			
			// удаляем префикс первой цифры при числе цифр равной 11
			if (res.Length == 11 && (res[0] == '7' || res[0] == '8'))
				res = res.Substring(1);

			// With the flag the result is one space-separated string of variants, e.g.
			// "9123456789" becomes "89123456789 +79123456789 +389123456789 +3759123456789
			// +9989123456789".
			if (isPrefixed)
			{
				// формируем префиксы
				res = "8" + res + " +7" + res + " +38" + res + " +375" + res + " +998" + res;
			}

			return res;
		}
	}
}
