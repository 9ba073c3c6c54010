namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Control that places its children by the zones of a <see cref="LayoutProvider"/>.
	/// </summary>
	public interface ILayoutPanel
	{
		/// <summary>
		/// May be null while no provider is assigned.
		/// </summary>
		LayoutProvider LayoutProvider { get; }

		/// <summary>
		/// Returns the first zone with the given name in depth-first order, or null.
		/// </summary>
		LayoutZone FindZone(string name);
	}
}
