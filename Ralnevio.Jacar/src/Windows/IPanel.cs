namespace Ralnevio.Jacar.Windows
{
    using System;

    public interface IPanel: IWindow
    {
        /// <summary>
        /// Callers can check CanClose before Close, passing whether saving is allowed.
        /// </summary>
        void Close();

        bool CanClose(bool canSave);

        /// <summary>
        /// Выставляет фокус на контроле панели и возвращает true, если фокус был отдан контролу.
        /// Возвращает false, если никакой контрол на контроле панели не может получить фокус.
        /// </summary>
        /// <returns>true, если фокус был выставлен</returns>
        bool Activate();

        /// <summary>
        /// Called after the panel is recovered following an abnormal shutdown.
        /// </summary>
        void RestoredAfterCrush();

        event EventHandler Activated;

        event EventHandler Closed;
    }
}
