/*
 * Collection block whose indexer makes a new BlockEnum at Path plus "." plus the name, on every
 * access.
 */
namespace Ralnevio.Jacar.Localization
{
	public class BlockEnumCollection : BlockCollectionBase
	{
		#region Construction and Destruction

		public BlockEnumCollection(ITranslationBlock parent, string path)
			: base(parent, path)
		{
		}

		#endregion


		#region Properties

		public BlockEnum this[string enumName]
		{
			get { return new BlockEnum(this, Combine(Path, enumName)); }
		}

		#endregion
	}
}
