/*
 * Typed wrapper over BindingCollection holding IDocument values. Every add, insert and set goes
 * through OnValidate, which rejects other types with ArgumentException.
 */
using System;
using Elvezo.ComponentModel;

namespace Ralnevio.Jacar.Documents
{
	/// <summary>
	/// Bindable list of documents.
	/// </summary>
	[Serializable]
	public class DocumentCollection : BindingCollection, IDocumentCollection
	{
		public void Insert(int index, IDocument value)
		{
			List.Insert(index, value);
		}

		public void Remove(IDocument value)
		{
			List.Remove(value);
		}

		public bool Contains(IDocument value)
		{
			return List.Contains(value);
		}

		public int IndexOf(IDocument value)
		{
			return List.IndexOf(value);
		}

		public int Add(IDocument value)
		{
			return List.Add(value);
		}

		public void AddRange(IDocumentCollection values)
		{
			// Adds one at a time, so each document is validated and appended in the order it is
			// enumerated.
			foreach (IDocument value in values) Add(value);
		}

		public IDocument this[int index]
		{
			get { return (IDocument) List[index]; }
			// The setter goes through List too, so a replacement is validated like an addition.
			set { List[index] = value; }
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is IDocument)) throw new ArgumentException("value", "value");
		}
	}
}
