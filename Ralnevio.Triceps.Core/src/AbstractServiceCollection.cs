/*
 * Typed list of AbstractService entities built on EntityCollection. Each typed member forwards to
 * the inner List, and the indexer casts on read. OnValidate adds a type check on top of the base
 * validation.
 */
using Ralnevio.Jacar.Entity;
using System;

namespace Ralnevio.Triceps.Core.Entities {
  public class AbstractServiceCollection : EntityCollection {
    public AbstractServiceCollection(CollectionState state) : base(state) {}
    public AbstractServiceCollection() {}
    public void Insert(int index, AbstractService value) { List.Insert(index, value); }
    public int Add(AbstractService value) { return List.Add(value); }
    public void Remove(AbstractService value) { List.Remove(value); }
    public AbstractService this[int index] {
      get { return (AbstractService)List[index]; }
      set { List[index] = value; }
    }
    public int IndexOf(AbstractService value) { return List.IndexOf(value); }
    public bool Contains(AbstractService value) { return List.Contains(value); }
    /// <summary>
    /// Base validation runs first. Then any value that is not an AbstractService, null included
    /// since null fails the is test, is rejected with ArgumentException.
    /// </summary>
    protected override void OnValidate(object value) {
      base.OnValidate(value);
      if (!(value is AbstractService)) throw new ArgumentException("value should be AbstractService for this collection", "value");
    }
  }
}
