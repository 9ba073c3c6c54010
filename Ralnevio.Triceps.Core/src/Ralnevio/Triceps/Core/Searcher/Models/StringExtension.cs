/*
 * Chains non-empty values with a delimiter; the first value drops the delimiter's leading
 * whitespace, so "".AddVal(" ", "abc") gives "abc".
 */
namespace Ralnevio.Triceps.Core.Searcher.Models
{
	using System;

	public static class StringExtension
	{

		public static string AddVal(this string str, string delim, string value)
		{
			if (string.IsNullOrEmpty(value))
				return str;
			if (string.IsNullOrEmpty(str))
				return delim.TrimStart() + value;
			return str + delim + value;
		}
	}
}
