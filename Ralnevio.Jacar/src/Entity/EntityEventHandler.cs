/*
 * Signature for entity events, carrying EntityEventArgs.
 */
namespace Ralnevio.Jacar.Entity
{
  public delegate void EntityEventHandler(object sender, EntityEventArgs e);
}
