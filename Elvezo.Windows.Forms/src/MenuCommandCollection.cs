using System.Collections;

namespace Elvezo.Windows.Forms
{
	/// <summary>
	/// Ordered commands of a <see cref="PopupMenu"/>.
	/// </summary>
	public class MenuCommandCollection : CollectionBase
	{
		/// <summary>
		/// Returns the index of the added command.
		/// </summary>
		public int Add(MenuCommand command)
		{
			return List.Add(command);
		}

		public MenuCommand this[int index]
		{
			get { return (MenuCommand)List[index]; }
		}
	}
}
