
namespace Ralnevio.Triceps.Core.Entities
{
    /// <summary>
    /// Атрибут классов, объекты которых не могут находиться или вычисляться в состоянии сайта.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class NoSiteStateAttribute : System.Attribute
    {
        /// <summary>
        /// Состояние, в котором не может быть сайт
        /// </summary>
        public readonly string NoSiteState;

        /// <summary>
        /// Инициализируем экземпляр
        /// </summary>
        public NoSiteStateAttribute(string noSiteState)
        {
            // Because AllowMultiple is true, a class can carry several of these, one for each
            // state it excludes.
            NoSiteState = noSiteState;
        }
    }

}
