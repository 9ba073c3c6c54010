/*
 * Base for translation nodes addressed by dotted paths. A key is looked up as this block's path
 * plus the key, first in the translator cache, then in the reader, then by passing the bare key up
 * to the parent. Found translations are cached. Value and Description resolve through the parent.
 */
namespace Ralnevio.Jacar.Localization
{
	public abstract class BlockBase : ITranslationBlock
	{
		
		#region Fields

		private readonly ITranslationBlock _parent;
		private readonly string _path;
		private readonly string _name;
		private readonly string _description;

		#endregion

		
		#region Construction and Destruction

		protected BlockBase(ITranslationBlock parent, string path)
		{
			if (path == null)
				throw new System.ArgumentNullException("path");
			if (parent == null)
				throw new System.ArgumentNullException("parent");

			_path = path;
			_parent = parent;	
			// The name is the last path segment; "A.B.Ok" gives "Ok", and a path with no dot gives
			// the whole path because LastIndexOf returns -1.
			_name = _path.Substring(_path.LastIndexOf('.') + 1);
			_description = _name + ".Description";
		}

		#endregion

		
		#region Properties

		public virtual Translator Translator 
		{ 
			get {return Parent.Translator;}
		}

		public string Path 
		{
			get {return _path;}
		}

		public ITranslationBlock Parent 
		{
			get {return _parent;}
		}

		public string Name 
		{
			get {return _name;}
		}

		public string Value 
		{
			get {return Parent.TranslateKey(Name);}
		}

		public string Description 
		{
			get {return Parent.TranslateKey(_description);}
		}

		#endregion


		#region Methods

		public virtual string TranslateKey(string key)
		{
			if (key == null)
				throw new System.ArgumentNullException("key");
			
			// With Path "App.Strings" and key "Title", the search key is "App.Strings.Title".
			string searchKey = Combine(Path, key);
			string translation = string.Empty;

			if (this.Translator.Cache.ContainsKey(searchKey))
				return this.Translator.Cache[searchKey];

			if (this.Translator.Reader.Contains(searchKey))
				translation = this.Translator.Reader.Read(searchKey);
			else
				translation = Parent.TranslateKey(key);

			// An empty result returns the search key itself as a visible placeholder; it is not
			// cached, so later calls repeat the lookup.
			if (translation == string.Empty)
				return searchKey;
			
			this.Translator.Cache.Add(searchKey, translation);
			return translation;
		}

		protected virtual string Combine(string basePath, string name) 
		{ 
			return basePath + "." + name;
		}
		
		#endregion
	}
}
