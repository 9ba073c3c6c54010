/*
 * Signature of the handlers that receive PaintCellAdorementsEventArgs from the raising object.
 */
namespace Elvezo.Windows.Forms
{
    public delegate void PaintCellAdorementsEventHandler(object sender, PaintCellAdorementsEventArgs e);
}
