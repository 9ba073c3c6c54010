/*
 * Internal service cost calculation ways, numbered 0–3, with Percent added last.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum ServiceInternalCostCalculationWay
    {
        NotDefined = 0,
        Fixed = 1,
        UseRatesPerHour = 2,
        Percent = 3
    }
}
