using Ralnevio.Triceps.Core.TricepsAsterisk.Models;

namespace TaCommon.Operations
{
    public interface ITricepsDatabase
    {
        /// <summary>
        /// Получить настройки АТС
        /// </summary>
        TaSettings GetTaSettings();
    }
}
