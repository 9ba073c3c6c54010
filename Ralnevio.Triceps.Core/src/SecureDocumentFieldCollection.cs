/*
 * Typed BindingCollection of ISecureDocumentField values; every member forwards to the underlying
 * List and the indexer casts on read.
 */
using Elvezo.ComponentModel;


namespace Ralnevio.Triceps.Core.Entities
{
	public class SecureDocumentFieldCollection : BindingCollection
	{
		public void Insert(int index, ISecureDocumentField value) {
			this.List.Insert(index, value);
		}

		public int Add(ISecureDocumentField value) {
			return this.List.Add(value);
		}

		/// <summary>
		/// Adds each element in order through Add. A null array throws from the foreach, and
		/// elements added before any failure stay in the list.
		/// </summary>
		public void AddRange(ISecureDocumentField[] values) {
		    foreach (ISecureDocumentField d in values)
				Add(d);
		}

		public void Remove(ISecureDocumentField value) {
			this.List.Remove(value);
		}

		public ISecureDocumentField this[int index] {
		  get {
		    return (ISecureDocumentField)this.List[index];
		  }
		  set {
		    this.List[index] = value;
		  }
		}

		public int IndexOf(ISecureDocumentField value) {
			return this.List.IndexOf(value);
		}
		  
		public bool Contains(ISecureDocumentField value) {
		  return this.List.Contains(value);
		}
	}
}
