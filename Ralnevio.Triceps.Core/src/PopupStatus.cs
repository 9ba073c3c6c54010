/*
 * Popup lifecycle: new, postponed, or viewed, numbered 0–2.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum PopupStatus
    {
        New,
        Postponed,
        Viewed
    }
}
