using System;

namespace Ralnevio.Jacar.Entity
{
    /// <summary>
    /// Defines the attribute that determines a method for a property to be displayed in a presentation scenario.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class EntityPropertyVisibilityAttribute : Attribute
    {
        /// <summary>
        /// Several of these attributes may sit on one property, so a property can carry more than
        /// one style.
        /// </summary>
        private readonly EntityPropertyVisibilityStyle _style;

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityPropertyVisibilityAttribute"/> class.
        /// </summary>
        /// <param name="style">The style to use to display the property.</param>
        public EntityPropertyVisibilityAttribute(EntityPropertyVisibilityStyle style)
        {
            _style = style;
        }

        /// <summary>
        /// Gets the Style information for the property.
        /// </summary>
        /// <returns> Any of the Style values.</returns>
        public EntityPropertyVisibilityStyle Style { get { return _style; } }
    }
}
