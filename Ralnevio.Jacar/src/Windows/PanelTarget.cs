/*
 * Where a panel is shown: embedded (0), floating (1) or modal (2).
 */
namespace Ralnevio.Jacar.Windows
{
    public enum PanelTarget
    {
        Embedded,
        Floating,
        Modal
    }
}
