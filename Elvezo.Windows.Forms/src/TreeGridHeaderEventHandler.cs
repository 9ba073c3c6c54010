/*
 * Signature of the handlers that receive TreeGridHeaderEventArgs from the raising object.
 */
namespace Elvezo.Windows.Forms
{
    public delegate void TreeGridHeaderEventHandler(object sender, TreeGridHeaderEventArgs e);
}
