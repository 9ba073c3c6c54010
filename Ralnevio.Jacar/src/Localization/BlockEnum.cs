/*
 * Translation block for an enum. It owns a child collection of field blocks and translates its
 * Title through the "Title" key relative to its own path.
 */
namespace Ralnevio.Jacar.Localization
{
    public class BlockEnum : BlockBase
    {
        private BlockEnumFieldCollection _enumFields;
        public BlockEnum(ITranslationBlock parent, string path)
            : base(parent, path)
        {
            // The field collection's path is this block's path with ".Fields" appended, so
            // "$.Status" gives "$.Status.Fields".
            _enumFields = new BlockEnumFieldCollection(this, path + ".Fields");
        }

        /// <summary>
        /// Fields.
        /// </summary>
        public BlockEnumFieldCollection Fields
        {
            get { return _enumFields; }
        }

        /// <summary>
        /// Заголовок.
        /// </summary>
        public string Title
        {
            get { return TranslateKey("Title"); }
        }

    }
}
