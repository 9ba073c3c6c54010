/*
 * Plural kinds: replacement (0) and supply analysis (1), as the inline comments mark.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
	public enum PluralType
	{
		Replacement = 0, //Замена
		SupplyAnalizis = 1, //Анализ поставок
	}
}
