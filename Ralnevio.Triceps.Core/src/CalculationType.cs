using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Automatic is 0 and is the default for an uninitialised field.
	/// </summary>
	public enum CalculationType
	{
		Automatic = 0, //Автоматический
		PriceAndTax = 1, //Цена и Налог
		Total = 2 //Итог
	}
}
