/*
 * Contact reasons numbered 1–7, so the default value 0 names no reason.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum ReasonType
    {
        InfoRequest = 1,
        ClientCall = 2,
        Congratulations = 3,
        QualityControl = 4,
        Notification = 5,
        Reminder = 6,
        Advertisement = 7
    }
}
