/*
 * Collection block whose indexer makes a new BlockEnumField at this path plus the field name, on
 * every access.
 */
namespace Ralnevio.Jacar.Localization
{
	public class BlockEnumFieldCollection : BlockCollectionBase
	{
		#region Construction and Destruction

		public BlockEnumFieldCollection(ITranslationBlock parent, string path) 
			: base(parent, path)
		{
		}

		#endregion


		#region Properties

		public BlockEnumField this[string fieldName]
		{
			get { return new BlockEnumField(this, Combine(Path, fieldName)); }
		}
		#endregion
	}
}
