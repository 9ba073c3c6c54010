/*
 * Rates conversation steps. The numbers don't follow the quality order, so Normal is 0 and VeryBad
 * is 3.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum ConversationStepRate
    {
        VeryBad = 3,
        Bad = 4,
        Normal = 0,
        Good = 1,
        VeryGood = 2
    }
}
