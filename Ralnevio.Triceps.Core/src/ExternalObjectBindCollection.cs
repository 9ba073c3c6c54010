/*
 * Typed wrapper over the entity collection base that holds ExternalObjectBind items. Each member
 * casts to or forwards to the inner List, and the OnValidate override keeps every other object
 * type out.
 */
namespace Ralnevio.Triceps.Core.Entities
{
	using System;

	using Ralnevio.Jacar.Entity;

	public class ExternalObjectBindCollection : EntityCollection
	{
		public ExternalObjectBindCollection(CollectionState state) : base(state)
		{
		}

		public ExternalObjectBindCollection()
		{
		}

		public void Insert (int index, ExternalObjectBind value)
		{
			this.List.Insert (index, value);
		}
        
		public int Add (ExternalObjectBind value) 
		{
			return this.List.Add (value);
		}

		public void Remove(ExternalObjectBind value) 
		{
			this.List.Remove (value);
		}


		public ExternalObjectBind this[int index]
		{
			get
			{
				return (ExternalObjectBind)this.List[index];
			}
			set
			{
				this.List[index] = value;
			}
		}

		public int IndexOf(ExternalObjectBind value) 
		{
			return this.List.IndexOf(value);
		}

		public bool Contains(ExternalObjectBind value) 
		{
			return this.List.Contains(value);
		}

		/// <summary>
		/// Base checks run first; any value that then is not an ExternalObjectBind, null included,
		/// gets an ArgumentException.
		/// </summary>
		protected override void OnValidate(object value)
		{
			base.OnValidate (value);

			if (!(value is ExternalObjectBind))
				throw new ArgumentException("value should be ExternalObjectBind for this collection", "value");
		}
	}
}
