namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Определяет, что пересчитывать при изменении <see cref="EntityPartitionBase.HourPrice"/>
    /// </summary>
    public enum EnumOnTotalChangeCalculationType : byte
    {
        /// <summary>
        /// Использовать новую цену, при этом пересчитать количество
        /// </summary>
        ChangeHourPrice = 0,

        /// <summary>
        /// Пересчитать цену
        /// </summary>
        ChangeHourQuantity,
    }
}
