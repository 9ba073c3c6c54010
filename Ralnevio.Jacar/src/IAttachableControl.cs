namespace Ralnevio.Jacar
{
  /// <summary>
  /// Implemented by controls that need notification when they are attached.
  /// </summary>
  public interface IAttachableControl
  {
    /// <summary>
    /// Called when the control is attached; the implementing control decides what work it does
    /// then.
    /// </summary>
    void OnAttach();
  }
}
