using System.ComponentModel;

namespace Ralnevio.PluginInterfaces.KKM
{
    /// <summary>
    /// NotDefined is 0, so an unset ChequeType field reads as NotDefined rather than as a refund or
    /// receipt.
    /// </summary>
    public enum ChequeType
    {
        /// <summary>
        /// не определен
        /// </summary>
        [Description("Не определён")]
        NotDefined = 0,

        /// <summary>
        /// возврат
        /// </summary>
        [Description("Возврат")]
        Refund = 1,

        /// <summary>
        /// приход
        /// </summary>
        [Description("Приход")]
        Receipt = 2,
    }
}
