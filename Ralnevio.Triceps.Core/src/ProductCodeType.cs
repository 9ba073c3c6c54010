/*
 * Defines a code-type entity with a name, a description and a CodeType value, and a typed
 * collection that holds only such entities. Type starts as CodeType.BarCodeEan13 and ToString
 * returns Name. The nested ProductCodeTypeND, which the EntityHiddenType attribute names, builds a
 * hidden entity that keeps a given ID under a fixed "value not available" name.
 * ProductCodeTypeCollection forwards every member to the inherited List and validates each value's
 * type.
 */
using System;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;


namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Тип штрих-кода
    /// </summary>
    [EntityHiddenType(typeof(ProductCodeTypeND))]
	[EntityCollection(typeof(ProductCodeTypeCollection))]
	[EntityDefaultProperty("Name")]
    [EntityReplication(2)]
    public class ProductCodeType : EntityAuditedBase
	{
		private string _name = "";

		/// <summary>
		/// Название 
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionLength(50)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NewDomain)]
		[EntityDispositionIndex()]
		public string Name
		{
			get
			{
				return this._name;
			}
			set
			{
				if (this._name == value)
					return;
				this._name = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
			}
		}

		private string _description = "";

		/// <summary>
		/// Описание
		/// </summary>
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NewDomain)]
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionLength(250)]
		[EntityDispositionIndex()]
		public string Description
		{
			get
			{
				return this._description;
			}
			set
			{
				if (this._description == value)
					return;
				this._description = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Description)));
			}
		}

		/// <summary>
		/// A new instance is an EAN-13 barcode type until Type is set.
		/// </summary>
		private CodeType _type = CodeType.BarCodeEan13;

		/// <summary>
		/// Тип кода
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NewDomain)]
		public CodeType Type
		{
			get
			{
				return this._type;
			}
			set
			{
				if (this._type == value)
					return;
				this._type = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Type)));
			}
		}



		public ProductCodeType(IEntityDomain entityDomain) : base(entityDomain)
		{
		}


		/// <summary>
		/// Returns Name, which starts as an empty string.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}

		internal class ProductCodeTypeND : ProductCodeType, IHiddenEntity
		{
			/// <summary>
			/// The given ID is kept as is, and only the Name is filled in; Description and Type
			/// keep their defaults.
			/// </summary>
			public ProductCodeTypeND(IEntityDomain entityDomain, EntityID id) : base(entityDomain)
			{
				ID = id;
				Name = " << Значение не доступно >> ";
			}
		}
	}

	/// <summary>
	/// Typed list over EntityCollection: the indexer casts each stored item to ProductCodeType on
	/// read.
	/// </summary>
	public class ProductCodeTypeCollection : EntityCollection
	{
        public ProductCodeTypeCollection()
        {
        }

        /// <summary>
        /// Passes the CollectionState straight to the base constructor; this class does not read it
        /// itself.
        /// </summary>
        public ProductCodeTypeCollection(CollectionState state) : base(state)
        {
        }

        public void Insert(int index, ProductCodeType value)
        {
            List.Insert(index, value);
        }

        public int Add(ProductCodeType value)
        {
            return List.Add(value);
        }

        public void Remove(ProductCodeType value)
        {
            List.Remove(value);
        }

        public ProductCodeType this[int index]
        {
            get
            {
                return (ProductCodeType) List[index];
            }
            set
            {
                List[index] = value;
            }
        }

        public int IndexOf(ProductCodeType value)
        {
            return List.IndexOf(value);
        }

        public bool Contains(ProductCodeType value)
        {
            return List.Contains(value);
        }

        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // Null also fails this test, so null values are refused along with items of any other
            // type.
            if (!(value is ProductCodeType))
            {
                throw new ArgumentException("value should be ProductCodeType for this collection", "value");
            }
        }
    }
}
