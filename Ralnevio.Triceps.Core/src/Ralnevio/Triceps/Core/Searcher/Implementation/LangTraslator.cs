/*
 * Swaps text typed in the wrong keyboard layout between Cyrillic and Latin by position in parallel
 * character tables, so "ghbdtn" becomes "привет" and back; characters outside the tables pass
 * through.
 */
namespace Ralnevio.Triceps.Core.Searcher.Implementation
{
	using System;
	using System.Text;
	using Ralnevio.Triceps.Core.Searcher.Operations;

	public class LangTraslator : ILangTraslator
	{

		private const string RuLoChars = "йцукенгшщзхъфывапролджэячсмитьбюе";
		private const string RuHiChars = "ЙЦУКЕНГШЩЗХЪФЫВАПРОЛДЖЭЯЧСМИТЬБЮЕ";
		private const string EnLoChars = @"qwertyuiop[]asdfghjkl;'zxcvbnm,.`";
		private const string EnHiChars = @"QWERTYUIOP{}ASDFGHJKL:""ZXCVBNM<>~";

		public string Translate(string value)
		{
			// Null, empty and whitespace-only input is returned unchanged.
			if (string.IsNullOrWhiteSpace(value))
				return value;
			// Ё and ё become Е and е first, so they map like those letters; each remaining
			// character appends exactly one, which keeps the output within the builder's fixed
			// maximum capacity.
			value = value.Replace("Ё", "Е").Replace("ё", "е");

			var newStr = new StringBuilder(value.Length, value.Length);

			for (var i = 0; i < value.Length; i++)
			{
				try
				{
					var c = value[i];
					if (c.Equals(@"\"))
						newStr.Append(@"\");
					else
					{
						// Lowercase Cyrillic is checked first, then lowercase Latin, then both
						// uppercase tables.
						var pos = RuLoChars.IndexOf(c);
						if (pos != -1 && EnLoChars.Length > pos)
							newStr.Append(EnLoChars[pos]);
						else
						{
							pos = EnLoChars.IndexOf(c);
							if (pos != -1 && RuLoChars.Length > pos)
								newStr.Append(RuLoChars[pos]);
							else
							{
								pos = RuHiChars.IndexOf(c);
								if (pos != -1 && EnHiChars.Length > pos)
									newStr.Append(EnHiChars[pos]);
								else
								{
									pos = EnHiChars.IndexOf(c);
									if (pos != -1 && RuHiChars.Length > pos)
										newStr.Append(RuHiChars[pos]);
									else
										newStr.Append(c);
								}
							}
						}
					}
				}
				catch (Exception)
				{
					return value;
				}
			}
			return newStr.ToString();
		}
	}
}
