namespace Ralnevio.Jacar.Windows
{
    /// <summary>
    /// Layout control calls; each SuspendLayout should be matched by a ResumeLayout.
    /// </summary>
    public interface ILayoutControl
    {
        /// <summary>
        /// Временно приостанавливает логику отображения элемента управления, 
        /// до момента вызова <see cref="ResumeLayout()"/>.
        /// </summary>
        void SuspendLayout();

        /// <summary>
        /// Возобновляет логику отображения элемента управления.
        /// </summary>
        void ResumeLayout();

        /// <summary>
        /// Заставляет элемент управления пересчитать произвести расчет и выполнить разметку дочерних элементов управления.
        /// </summary>
        void PerformLayout();
    }
}
