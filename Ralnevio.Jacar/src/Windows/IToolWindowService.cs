namespace Ralnevio.Jacar.Windows
{
    /// <summary>
    /// Предоставляет сервис по управлению панелями инструментов
    /// </summary>
    public interface IToolWindowService
    {
        /// <summary>
        /// Получает коллекцию панелей инструментов зарегистрированных в системе
        /// </summary>
        /// <value>Коллекция панелей инструментов</value>
        IToolWindowCollection ToolWindows { get; }

        /// <summary>
        /// Добавляет новую панель инструментов в сервис
        /// </summary>
        /// <param name="window">Панель инструментов</param>
        void Add(IToolWindow window);

        /// <summary>
        /// Удаляет панель инструментов из сервиса
        /// </summary>
        /// <param name="window">Панель инструментов</param>
        void Remove(IToolWindow window);
    }
}
