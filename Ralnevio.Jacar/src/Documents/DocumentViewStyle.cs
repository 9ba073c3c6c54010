/*
 * Relation flags filter related documents (All = 1|2|4 = 7); view styles select a panel's mode.
 */
namespace Ralnevio.Jacar.Documents
{
  [System.Flags]
  public enum DocumentRelations
  {
    None        = 0x0000,
    Parent      = 0x0001,
    Child       = 0x0002,
    Link        = 0x0004,
    All         = 0x0007
  }

  public enum DocumentViewStyle
  {
    Default       = 0,
    Edit,
    View,
    Preview,
    Properties
  }
}
