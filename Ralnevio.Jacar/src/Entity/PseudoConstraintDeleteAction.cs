/*
 * Actions a delete can take: cascade, set to null or set to default.
 */
namespace Ralnevio.Jacar.Entity
{
    public enum PseudoConstraintDeleteAction
    {
        DeleteCascade,
        DeleteSetNull,
        DeleteSetDefault
    }
}
