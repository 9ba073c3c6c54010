using System.ComponentModel;

namespace Ralnevio.PluginInterfaces.KKM
{
    /// <summary>
    /// тип системы обложения (СНО)
    /// ФЗ-420, статья 1.2. Пункт 16 
    /// </summary>
    public enum SNOType
    {
        /// <summary>
        /// None is 0, the default for an unset field; ChequeSection(int) sets Envd instead, so new
        /// sections are not None.
        /// </summary>
        [Description("(нет)")]
        None = 0,

        /// <summary>
        /// ЕНВД
        /// </summary>
        [Description("ЕНВД")]
        Envd = 1,

        /// <summary>
        /// УСН-6
        /// </summary>
        [Description("УСН-6")]
        Usn6 = 2,
        /// <summary>
        /// УСН-15
        /// </summary>
        [Description("УСН-15")]
        Usn15 = 3,

        /// <summary>
        /// патент
        /// </summary>
        [Description("Патент")]
        Patent = 4,

        /// <summary>
        /// основная
        /// </summary>
        [Description("ОСНО")]
        Osno = 5,

    }
}
