/*
 * Signature of the handlers that receive TreeGridRowEventArgs from the raising object.
 */
namespace Elvezo.Windows.Forms
{
    public delegate void TreeGridRowEventHandler(object sender, TreeGridRowEventArgs e);
}
