/*
 * Abstract base for document domains that build on an IEntityDomain. Subclasses supply the name,
 * description, URI resolution, creation and host support. The base stores the required entity
 * domain, forwards Delete, Reload and Save to the document after a null check, and parses a URI's
 * query string into a StringDictionary.
 */
using System;
using System.Collections.Specialized;

using Ralnevio.Jacar.Documents;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core
{
	/// <summary>
	/// Base class for domain implementations
	/// </summary>
	/// <remarks>
	/// Этот домен предназначен для создания объектов IDocument базового домена
	/// </remarks>
	public abstract class EntityDocumentDomain : IDocumentDomain
	{
		private readonly IEntityDomain _entityDomain;

		#region IDocumentDomain Members

		public abstract string Name {
			get;
		}

		public abstract string Description {
			get;
		}

		public abstract IDocumentCollection Resolve(Uri uri, DocumentOpenFlags openFlags);
		public abstract IDocument Create(Uri uri, IDocumentTemplate template);
		public abstract bool IsSupported(string host);

		#endregion

		protected EntityDocumentDomain(IEntityDomain entityDomain)
		{
			// A domain cannot exist without an entity domain. The field is readonly, so the
			// reference never changes afterwards.
			if (entityDomain == null) throw new ArgumentNullException("entityDomain");

			_entityDomain = entityDomain;
		}

		public IEntityDomain EntityDomain
		{
			get { return _entityDomain; }
		}

		public void Delete(IDocument document)
		{
			if (document == null) throw new ArgumentNullException("document");

			document.Delete();
		}

		public void Reload(IDocument document)
		{
			if (document == null) throw new ArgumentNullException("document");
			document.Reload();
		}

		public void Save(IDocument document)
		{
			if (document == null) throw new ArgumentNullException("document");
			document.Save();
		}

		/// <summary>
		/// Возвращает набор параметров, заданных в пути документа.
		/// </summary>
		/// <param name="uri">УРЛ, с которым работает домен.</param>
		/// <returns>Список параметров, разобранных из пути.</returns>
		protected virtual StringDictionary ExtractParameters(Uri uri)
		{
			if (uri == null) throw new ArgumentNullException("uri");

			StringDictionary parameters = new StringDictionary();

			string query = uri.Query;
			// Uri.Query includes the leading '?', which is stripped here.
			if (query.Length > 0 && query[0] == '?') query = query.Substring(1);

			string[] pairs = query.Split('&');
			foreach (string pair in pairs)
			{
				// Splits on every '='. For "a=b=c" the key is "a" and the value "b", and "c" is
				// dropped. For "flag" the value stays null.
				string[] keyValue = pair.Split('=');
				if (keyValue.Length == 0) continue;

				string key = null;
				string value = null;
				if (keyValue.Length > 0) key = System.Web.HttpUtility.UrlDecode(keyValue[0]);
				if (keyValue.Length > 1) value = System.Web.HttpUtility.UrlDecode(keyValue[1]);
				// StringDictionary keys are case-insensitive, and Add throws on a repeated key. So
				// "?x=1&X=2" raises ArgumentException instead of keeping either value.
				parameters.Add(key, value);
			}

			return parameters;
		}
	}
}
