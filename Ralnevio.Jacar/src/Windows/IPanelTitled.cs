/*
 * Lets a panel add its own items to a title menu item collection.
 */
using System.Windows.Forms;

namespace Ralnevio.Jacar.Windows
{
    public interface IPanelTitled
    {
        void GetTitleMenuItems(Menu.MenuItemCollection menuItems);
    }
}
