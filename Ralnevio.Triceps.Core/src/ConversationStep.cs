/*
 * Defines a conversation step entity with a name, code, free-text comment, step type, step rate
 * and ordering number. It is built on the audited entity base and bound to a domain through its
 * public constructor. Class attributes register the type with the entity framework, make Name its
 * default property and tie it to ConversationStepCollection. Every property setter follows the
 * same pattern: compare the new value with the stored field and return early when they are equal;
 * otherwise store it and raise a change notification carrying the property's name. Listeners
 * therefore hear only about real changes.
 */
using System;
using System.ComponentModel;

using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Type of  : ConversationStep
	/// ConversationStepCollection is declared to be a collection for this enttity (type).
	/// </summary>
	[Serializable()]
    [EntityReplication(54)]
    [EntityDictionary("Шаг переговоров")]
    [EntityDescription("Административные")]
    [EntityDefaultProperty("Name")]
	[EntityCollection(typeof(ConversationStepCollection))]
	public class ConversationStep : EntityAuditedBase       
	{
        #region Constructors

        /// <summary>
        /// Protected, so outside code must use the public constructor and supply a domain.
        /// </summary>
        protected ConversationStep() { }

        /// <summary>
        /// Creates a new <c>ConversationStep</c> instance.
        /// </summary>
        /// <param name="entityDomain">The <c>EntityDomain</c> this entity belongs.</param>
        public ConversationStep(IEntityDomain entityDomain)
        : base(entityDomain)
        {}

        #endregion

        #region Public properties

        private string _name;
        /// <summary>
        /// The <c>Name</c> for the entity <c>ConversationStep</c>.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browser|EntityPropertyVisibilityStyle.Inspector|EntityPropertyVisibilityStyle.View)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Add)]
        public string Name
        {
            get { return _name; }
            set
            {
                // String == compares ordinally and case-sensitively. Assigning "Step" over "Step"
                // raises nothing, while "step" over "Step" raises a Name change; null over null
                // also counts as equal.
                if (_name == value)
                    return;

                _name = value;
                // The string passed to PropertyChangedEventArgs must match the property name
                // exactly, because that name is what identifies the changed property to listeners.
                OnPropertyChanged( new PropertyChangedEventArgs("Name") );
            }
        }

        private string _code;
        /// <summary>
        /// The <c>Code</c> for the entity <c>ConversationStep</c>.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browser|EntityPropertyVisibilityStyle.Inspector|EntityPropertyVisibilityStyle.View)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Add)]
        public string Code
        {
            get { return _code; }
            set
            {
                if (_code == value)
                    return;

                _code = value;
                OnPropertyChanged( new PropertyChangedEventArgs("Code") );
            }
        }

        private string _comment;
        /// <summary>
        /// The <c>Comment</c> for the entity <c>ConversationStep</c>.
        /// </summary>
        [EntityDispositionLength(4000)]
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browser | EntityPropertyVisibilityStyle.Inspector | EntityPropertyVisibilityStyle.View)]
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment == value)
                    return;

                _comment = value;
                OnPropertyChanged( new PropertyChangedEventArgs("Comment") );
            }
        }

        /// <summary>
        /// Explicitly initialised to Start, so a new step reports Start until it is assigned.
        /// </summary>
        private ConversationStepType _stepType = ConversationStepType.Start;
        /// <summary>
        /// The <c>StepType</c> for the entity <c>ConversationStep</c>.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browser | EntityPropertyVisibilityStyle.Inspector | EntityPropertyVisibilityStyle.View)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Add)]
        public ConversationStepType StepType
        {
            get { return _stepType; }
            set
            {
                if (_stepType == value)
                    return;

                _stepType = value;
                OnPropertyChanged(new PropertyChangedEventArgs("StepType"));
            }
        }

        /// <summary>
        /// Explicitly initialised to Normal, so a new step reports Normal until it is assigned.
        /// </summary>
        private ConversationStepRate _stepRate = ConversationStepRate.Normal;
        /// <summary>
        /// The <c>StepRate</c> for the entity <c>ConversationStep</c>.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browser | EntityPropertyVisibilityStyle.Inspector | EntityPropertyVisibilityStyle.View)]
        [EntityPropertyDefault(EntityPropertyDefaultStyle.Add)]
        public ConversationStepRate StepRate
        {
            get { return _stepRate; }
            set
            {
                if (_stepRate == value)
                    return;

                _stepRate = value;
                OnPropertyChanged(new PropertyChangedEventArgs("StepRate"));
            }
        }

        /// <summary>
        /// Has no initialiser, so it defaults to 0. Unlike the other non-comment properties, Order
        /// carries no EntityPropertyDefault attribute.
        /// </summary>
        private int _order;
        /// <summary>
        /// The <c>Order</c> for the entity <c>ConversationStep</c>.
        /// </summary>
        [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Browser | EntityPropertyVisibilityStyle.Inspector | EntityPropertyVisibilityStyle.View)]
        public int Order
        {
            get { return _order; }
            set
            {
                // Assigning the current value, including 0 on a fresh step, raises no
                // notification.
                if (_order == value)
                    return;

                _order = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Order"));
            }
        }

        #endregion
    }
}
