/*
 * Defines a payment category dictionary entity with two boolean flags, each stored as a non-null,
 * indexed tinyint column. The class attributes tell the entity framework which collection type
 * holds these entities, which property serves as the default one, and which subclass stands in for
 * a hidden record. Each setter raises PropertyChanged only when the stored value really changes.
 * The nested subclass takes an existing ID and fills Name with fixed placeholder text.
 */
namespace Ralnevio.Triceps.Core.Entities {
    #region Using Directives

    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Jacar.Entity;

    #endregion

    [EntityDescription("Административные")]
    [EntityCollection(typeof(PaymentCategoryCollection))]
    [EntityReplication(90)]
    [EntityHiddenType(typeof(PaymentCategoryND))]
    [EntityDefaultProperty("Name")]
    public class PaymentCategory : AbstractDictionaryValue {
        public PaymentCategory(IEntityDomain entityDomain)
            : base(entityDomain) {
        }

        #region Properties

        /// <summary>
        /// The column default is "1", while the backing field still starts as false until the
        /// setter runs.
        /// </summary>
        [EntityPropertyDefault(EntityPropertyDefaultStyle.OnViewInsert)]
        [EntityDispositionNull(false)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.InView |
                                EntityPropertyVisibilityStyle.OnPersist |
                                EntityPropertyVisibilityStyle.InValidation)]
        [EntityDispositionDefault("1")]
        [EntityDispositionIndex]
        [EntityDispositionType("tinyint")]
        public bool IsForPayment {
            get { return _isForPayment; }
            set {
                // Comparing first avoids redundant notifications: assigning true twice in a row
                // raises only one PropertyChanged event.
                if (_isForPayment != value) {
                    _isForPayment = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsForPayment"));
                }
            }
        }

        /// <summary>
        /// Stored like IsForPayment, except that the column default is "0".
        /// </summary>
        [EntityDispositionDefault("0")]
        [EntityDispositionNull(false)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.OnViewInsert)]
        [EntityDispositionType("tinyint")]
        [EntityDispositionIndex]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.InView |
                                EntityPropertyVisibilityStyle.OnPersist |
                                EntityPropertyVisibilityStyle.InValidation)]
        public bool IsForObligation {
            get { return _isForObligation; }
            set {
                // Same guard as IsForPayment, so listeners see at most one event per real change.
                if (_isForObligation != value) {
                    _isForObligation = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsForObligation"));
                }
            }
        }

        #endregion

        #region Fields

        private bool _isForPayment;
        private bool _isForObligation;

        #endregion

        #region PaymentCategoryND

        /// <summary>
        /// This is the type named by the EntityHiddenType attribute, and it is marked with
        /// IHiddenEntity.
        /// </summary>
        internal class PaymentCategoryND : PaymentCategory, IHiddenEntity {
            public PaymentCategoryND(IEntityDomain entityDomain, EntityID id)
                : base(entityDomain) {
                // The base constructor runs first, so the ID is assigned afterwards and then the
                // placeholder Name is set.
                base.ID = id;
                Name = " << Значение не доступно >> ";
            }
        }

        #endregion
    }
}
