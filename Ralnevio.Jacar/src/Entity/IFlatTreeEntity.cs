using Elvezo.ComponentModel;

namespace Ralnevio.Jacar.Entity
{
    /// <summary>
    /// Элемент дерева, который хранится в плоском виде.
    /// </summary>
    public interface IFlatTreeEntity: IEntity, IBindingObject
    {
        /// <summary>
        /// Уникальный идентификатор.
        /// </summary>
        string UnicIdentifier { get; }
        /// <summary>
        /// Уникальный идентификатор родителя.
        /// </summary>
        string ParentUnicIdentifier { get; }
    }
}
