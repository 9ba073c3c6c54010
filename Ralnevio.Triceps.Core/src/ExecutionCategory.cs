/*
 * Execution categories numbered 0–5; value 2 is skipped and has no member.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum ExecutionCategory
    {
        Roznica = 0,
        Internal = 1,
        OPT = 3,
        STO = 4,
        OptShop = 5
    }
}
