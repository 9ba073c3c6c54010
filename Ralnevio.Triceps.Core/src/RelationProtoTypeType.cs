/*
 * Relation prototype kinds, plus a callback deciding whether a prototype is visible for a
 * dictionary item.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public delegate bool RelationProtoTypeIsVisibleCallback(RelationProtoTypesDictionaryItem item, RelationProtoType protoType);
    public enum RelationProtoTypeType
    {
        Relation,
        CreateBasedOn
    }
}
