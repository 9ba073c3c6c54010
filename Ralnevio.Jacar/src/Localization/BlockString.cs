/*
 * Translation block for a single string entry. Its Title looks up the key "Title" under the
 * entry's path.
 */
namespace Ralnevio.Jacar.Localization
{
    public class BlockString : BlockBase
    {
        #region Construction and Destruction

        public BlockString(ITranslationBlock parent, string path) 
            : base(parent, path)
        {	
        }

        #endregion


        #region Properties

        public string Title 
        {
            get 
            {
                // Resolves the key "Path.Title" and falls back to the parent chain when the reader
                // has no entry for it.
                return TranslateKey("Title");
            }
        }

        #endregion
    }
}
