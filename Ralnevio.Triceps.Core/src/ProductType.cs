/*
 * Product kinds numbered 0–4: product, service, material, tools, and root assets, as the inline
 * comments mark.
 */
using Ralnevio.Utils;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Data.Mapping;
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;

namespace Ralnevio.Triceps.Core.Entities
{
	public enum ProductType
	{
		Product = 0, //Товар
		Service = 1, //Услуга
		Material = 2, //Материал
		Tools = 3, //Инструменты
		RootAssets = 4, //Закреплённые активы
	}
}
