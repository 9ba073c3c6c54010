namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Определяет, когда устанапливать дату работ
    /// </summary>
    public enum EnumSetAssignmentDateWhen : byte
    {
        /// <summary>
        /// При завершении работ
        /// </summary>
        AssignmentCompleted = 0,

        /// <summary>
        /// При выполнении работ
        /// </summary>
        AssignmentExecuted,
    }
}
