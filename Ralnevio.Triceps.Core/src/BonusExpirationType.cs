using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Never is 0, so a default-initialised bonus does not expire. UpToDate and Period each need an
    /// accompanying date or duration.
    /// </summary>
    public enum BonusExpirationType
    {
        /// <summary>
        /// Бессрочно.
        /// </summary>
        Never = 0,
        /// <summary>
        /// По ближайшую дату.
        /// </summary>
        UpToDate = 1,
        /// <summary>
        /// По истечении ...
        /// </summary>
        Period = 2
    }
}
