/*
 * Typed wrapper that keeps AbstractOperationType items in the inherited List: every member
 * forwards to List and casts on read, and the OnValidate override rejects any other object type
 * after the base check.
 */
using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities;

public class AbstractOperationTypeCollection : EntityCollection
{
	public AbstractOperationTypeCollection(CollectionState state)
		: base(state)
	{
		
	}
	
	public AbstractOperationTypeCollection() : base()
	{
		
	}

	public void Insert(int index, AbstractOperationType value)
	{
		List.Insert(index, value);
	}

	public int Add(AbstractOperationType value)
	{
		return List.Add(value);
	}

	public void Remove(AbstractOperationType value)
	{
		List.Remove(value);
	}

	public AbstractOperationType this[int index]
	{
		get
		{
			return (AbstractOperationType)List[index];
		}

		set
		{
			List[index] = value;
		}
	}

	public int IndexOf(AbstractOperationType value)
	{
		return List.IndexOf(value);
	}

	public bool Contains(AbstractOperationType value)
	{
		return List.Contains(value);
	}
	
	protected override void OnValidate(object value)
	{
		base.OnValidate(value);
		// Throws ArgumentException for wrong types, including null, so the indexer's cast on read
		// always holds.
		if (!(value is AbstractOperationType))
			throw new ArgumentException("value should be AbstractOperationType for this collection", "value");
	}
}
