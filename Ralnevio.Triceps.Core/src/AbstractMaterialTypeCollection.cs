using System;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Коллекция типов абстрактных материалов
    /// </summary>
    public class AbstractMaterialTypeCollection : Ralnevio.Jacar.Entity.EntityCollection
    {
        /// <summary>
        /// Конструктор класса
        /// </summary>
        public AbstractMaterialTypeCollection(Ralnevio.Jacar.Entity.CollectionState state) : base(state) { }

        /// <summary>
        /// Конструктор класса
        /// </summary>
        public AbstractMaterialTypeCollection() : base() { }

        /// <summary>
        /// Вставить объект в коллекцию по заданному индексу
        /// </summary>
        /// <param name="index">Заданый индекс</param>
        /// <param name="value">Вставляемый объект</param>
        public void Insert(int index, AbstractMaterialType value)
        {
            // Insert, Add, Remove and the indexer setter all pass through OnValidate, so a value
            // of the wrong type raises an ArgumentException before the list changes.
            List.Insert(index, value);
        }

        /// <summary>
        /// Добавить объект в коллекцию
        /// </summary>
        /// <param name="value">Добавляемый объект</param>
        public int Add(AbstractMaterialType value)
        {
            // The returned value is the index at which the item was placed. Duplicates are not
            // checked, so the same type can be added twice.
            return (List.Add(value));
        }

        /// <summary>
        /// Удалить объект из коллекции
        /// </summary>
        /// <param name="value">Удаляемый объект</param>
        public void Remove(AbstractMaterialType value)
        {
            // Removing an item that is not in the list leaves the list unchanged.
            List.Remove(value);
        }

        /// <summary>
        /// Индексатор
        /// </summary>
        public AbstractMaterialType this[int index]
        {
            get
            {
                // A negative index or one past the end throws ArgumentOutOfRangeException from the
                // underlying list.
                return (AbstractMaterialType)List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Возвращает индекс заданого объекта
        /// </summary>
        public int IndexOf(AbstractMaterialType value)
        {
            // IndexOf returns -1 when the value is absent.
            return List.IndexOf(value);
        }

        /// <summary>
        /// Определяет принадлежность объекта к текущей коллекции
        /// </summary>
        /// <param name="value">Заданный объект</param>
        /// <returns>TRUE - если объект принадлежит коллекции</returns>
        public bool Contains(AbstractMaterialType value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// OnValidate Перегружен для того чтобы 
        /// обеспечить только принятие объектов типа AbstractMaterialType 
        /// </summary>
        protected override void OnValidate(Object value)
        {
            // Base validation runs first. The type check then rejects null as well as foreign
            // types, because null is not an AbstractMaterialType.
            base.OnValidate(value);

            if (!(value is AbstractMaterialType))
                throw new ArgumentException("value should be AbstractMaterialType for this collection", "value");
        }
    }
}
