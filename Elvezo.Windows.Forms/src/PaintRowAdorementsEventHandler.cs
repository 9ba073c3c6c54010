/*
 * Signature of the handlers that receive PaintRowAdorementsEventArgs from the raising object.
 */
namespace Elvezo.Windows.Forms
{
    public delegate void PaintRowAdorementsEventHandler(object sender, PaintRowAdorementsEventArgs e);
}
