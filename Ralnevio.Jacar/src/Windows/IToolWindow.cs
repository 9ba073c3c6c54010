/*
 * An IWindow that also has a Name.
 */
using System.Windows.Forms;

namespace Ralnevio.Jacar.Windows
{
    public interface IToolWindow: IWindow
    {
        string Name { get; }
    }
}
