/*
 * Typed list of ServiceCondition entities built on EntityCollection. Each typed member forwards to
 * the inner List, and the indexer casts each element it returns. OnValidate adds a type check
 * after the base validation.
 */
using Ralnevio.Jacar.Entity;
using System;

namespace Ralnevio.Triceps.Core.Entities {
  public class ServiceConditionCollection : EntityCollection {
    public ServiceConditionCollection(CollectionState state) : base(state) {}
    public ServiceConditionCollection() {}
    public void Insert(int index, ServiceCondition value) { List.Insert(index, value); }
    public int Add(ServiceCondition value) { return List.Add(value); }
    public void Remove(ServiceCondition value) { List.Remove(value); }
    public ServiceCondition this[int index] {
      get { return (ServiceCondition)List[index]; }
      set { List[index] = value; }
    }
    public int IndexOf(ServiceCondition value) { return List.IndexOf(value); }
    public bool Contains(ServiceCondition value) { return List.Contains(value); }
    /// <summary>
    /// After base validation, any value that is not a ServiceCondition, null included, is rejected
    /// with ArgumentException.
    /// </summary>
    protected override void OnValidate(object value) {
      base.OnValidate(value);
      if (!(value is ServiceCondition)) throw new ArgumentException("value should be ServiceCondition for this collection", "value");
    }
  }
}
