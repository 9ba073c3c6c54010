using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Values are explicit because they are persisted. Keep the numbers when reordering.
    /// </summary>
    public enum BonusAppliesAllowedTypes
    {
        /// <summary>
        /// Продукт.
        /// </summary>
        Product = 0,
        /// <summary>
        /// Группа продуктов.
        /// </summary>
        ProductGroup = 1,
        /// <summary>
        /// Услуга.
        /// </summary>
        Service = 2,
        /// <summary>
        /// Шаблонная услуга.
        /// </summary>
        AbstractService = 3
    }
}
