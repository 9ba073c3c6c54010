/*
 * Translation block for one enum field; its Title looks up "Title" under the field's own path.
 */
namespace Ralnevio.Jacar.Localization
{
	public class BlockEnumField : BlockBase
	{
		
		#region Construction and Destruction

		public BlockEnumField(ITranslationBlock parent, string path) 
			: base(parent, path)
		{	
		}

		#endregion


		#region Properties

		public string Title 
		{
			get 
			{
				// For a field path "Color.Red" this searches "Color.Red.Title" first, then falls
				// back up the parent chain.
				return TranslateKey("Title");
			}
		}

		#endregion
	}
}
