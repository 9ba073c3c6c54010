/*
 * Ranks conversion loss as an integer; SemanticAndPrecisionLost is 1 + 2 = 3, and Infinite is
 * int.MaxValue.
 */
namespace Ralnevio.Jacar.Expressions.Evaluator
{
    public enum CastCost
    {
        None = 0x00,
        PrecisionLost = 0x01,
        SemanticLost = 0x02,
        SemanticAndPrecisionLost = PrecisionLost + SemanticLost,
        Infinite = int.MaxValue
    }
}
