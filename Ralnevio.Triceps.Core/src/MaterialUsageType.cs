/*
 * Ways a material is used, numbered 0–3. NotDefined is the zero default, and Custom marks
 * user-defined usage.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
	public enum MaterialUsageType
	{
		NotDefined = 0, //Неопределено
		Product = 1, //Продукт
		PluralProduct = 2, //Множественный продукт
		Custom = 3 //Пользовательский
	}
}
