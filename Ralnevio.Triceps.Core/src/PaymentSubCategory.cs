/*
 * Dictionary value for payment sub-categories that carries two flags: whether payments may be made
 * from the sub-category and whether obligations may be assigned from it. Each flag setter returns
 * on an unchanged value and otherwise raises PropertyChanged. The nested PaymentSubCategoryND,
 * which the EntityHiddenType attribute names, builds a hidden entity that keeps a given ID and
 * shows a fixed "value not available" name.
 */
using System.ComponentModel;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Под-категории платежа
    /// </summary>
    [EntityCollection(typeof(PaymentSubCategoryCollection))]
	[EntityDescription("Административные")]
	[EntityReplication(90)]
	[EntityHiddenType(typeof(PaymentSubCategoryND))]
	[EntityDefaultProperty("Name")]
	[EntityDictionary(" Под-Категория платежа")]
	public class PaymentSubCategory : AbstractDictionaryValue
	{
		public PaymentSubCategory(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		private bool _isForPayment;

		/// <summary>
		/// Возможна ли выплата из данной под-категории
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionType("tinyint")]
		[EntityDispositionNull(false)]
		[EntityDispositionDefault("1")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NewDomain)]
		[EntityDispositionIndex()]
		public bool IsForPayment
		{
			get
			{
				return this._isForPayment;
			}
			set
			{
				if (this._isForPayment == value)
					return;
				this._isForPayment = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsForPayment)));
			}
		}

		private bool _isForObligation;

		/// <summary>
		/// Возможно ли назначать обязательства из данной под-категории
		/// </summary>
		[EntityPropertyVisibility(EntityPropertyVisibilityStyle.Editable | EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Search)]
		[EntityDispositionType("tinyint")]
		[EntityDispositionNull(false)]
		[EntityDispositionDefault("0")]
		[EntityPropertyDefault(EntityPropertyDefaultStyle.NewDomain)]
		[EntityDispositionIndex()]
		public bool IsForObligation
		{
			get
			{
				return this._isForObligation;
			}
			set
			{
				if (this._isForObligation == value)
					return;
				this._isForObligation = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsForObligation)));
			}
		}



		internal class PaymentSubCategoryND : PaymentSubCategory, IHiddenEntity
		{
			/// <summary>
			/// The ID comes from the caller rather than being generated, so the hidden object
			/// carries the same ID as the record that could not be shown.
			/// </summary>
			public PaymentSubCategoryND(IEntityDomain entityDomain, EntityID id) : base(entityDomain)
			{
				ID = id;
				Name = " << Значение не доступно >> ";
			}
		}
	}
}
