/*
 * Collection block whose indexer makes a new BlockString at this path plus the name, on every
 * access.
 */
namespace Ralnevio.Jacar.Localization
{
	public class BlockStringCollection : BlockCollectionBase
	{
		#region Construction and Destruction

		public BlockStringCollection(ITranslationBlock parent, string path) 
			: base(parent, path)
		{
		}

		#endregion


		#region Properties

		public BlockString this[string name]
		{
			get { return new BlockString(this, Combine(Path, name)); }
		}
		#endregion
	}
}
