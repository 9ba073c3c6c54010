using System;
using Ralnevio.Jacar.Localization;

namespace Ralnevio.Jacar.Localization
{
	/// <summary>
	/// Блок-коллекция (содержит вложенные коллекции блоков).
	/// </summary>
	public abstract class BlockCollectionBase : BlockBase
	{
        /// <summary>
        /// The base constructor runs before these checks, so it receives the values unchecked.
        /// </summary>
        protected BlockCollectionBase(ITranslationBlock parent, string path)
            :base(parent, path)
        {
            if (path == null) throw new ArgumentNullException("path");
            if (parent == null) throw new ArgumentNullException("parent");
        }

        /// <summary>
        /// Перевести ключ.
        /// </summary>
        /// <param name="key">Ключ.</param>
        /// <returns>Строка представляющая собой перевод ключа.</returns>
        /// <exception cref="System.ArgumentNullException"><c>System.ArgumentNullException</c>.</exception>
        public override string TranslateKey(string key)
        {
            if (key == null) throw new ArgumentNullException("key");

            // A key is looked up under this block's full path first.
            string path = Combine(Path, key);

            if (Translator.Reader.Contains(path))
                return Translator.Reader.Read(path);


            //ищем в базовых "коллекциях" блока (вдруг ключ нашелся внутри)
            ITranslationBlock baseBlock = Parent;
            // Skips enclosing collection blocks up to the first parent that is not a collection.
            while (baseBlock != null)
            {
                if (!(baseBlock is BlockCollectionBase)) break;
                baseBlock = baseBlock.Parent; 
            }
            // Retries under that parent with this block's name as a prefix; if every parent is a
            // collection, baseBlock is null here and the call throws.
            return baseBlock.TranslateKey(Combine(Name, key));
        }
	}
}
