/*
 * Adds ToolWindowFrame objects to a host and removes them.
 */
namespace Ralnevio.Jacar.Windows
{
    public interface IToolFrameHost
    {
        void AddToolFrame(ToolWindowFrame frame);
        void RemoveToolFrame(ToolWindowFrame frame);
    }
}
