using System.ComponentModel;

namespace Ralnevio.PluginInterfaces.KKM
{
    /// <summary>
    /// признак предмета расчета. в подсказке - как печатать товар
    /// </summary>
    public enum PrintProductItemAs
    {
        /// <summary>
        /// товар
        /// </summary>
        [Description("товар")]
        Product = 1,

        /// <summary>
        /// услуга
        /// </summary>
        [Description("услуга")]
        Service = 2,

    }
}
