/*
 * Importance levels from not important (0) to important (2).
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum ImportantType
    {
        NotImportant = 0,
        Normal = 1,
        Important = 2
    }
}
