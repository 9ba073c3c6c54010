/*
 * Typed wrapper around the untyped EntityCollection list for SecurityGroupAllowedOperation items:
 * each member forwards to the base List with the element type fixed, and the indexer casts on
 * read. OnValidate is the type gate behind these calls.
 */
using System;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities {
  #region SecurityGroupAllowedOperationCollection

  public class SecurityGroupAllowedOperationCollection : EntityCollection {
    public SecurityGroupAllowedOperationCollection(CollectionState state) : base(state) { }
    public SecurityGroupAllowedOperationCollection() { }
    public void Insert(int index, SecurityGroupAllowedOperation value) {
      this.List.Insert(index, value);
    }

    public int Add(SecurityGroupAllowedOperation value) {
      return this.List.Add(value);
    }

    public void Remove(SecurityGroupAllowedOperation value) {
      this.List.Remove(value);
    }

    public SecurityGroupAllowedOperation this[int index] {
      get {
        return (SecurityGroupAllowedOperation)this.List[index];
      }
      set {
        this.List[index] = value;
      }
    }

    public int IndexOf(SecurityGroupAllowedOperation value) {
      return this.List.IndexOf(value);
    }

    public bool Contains(SecurityGroupAllowedOperation value) {
      return base.List.Contains(value);
    }

    /// <summary>
    /// Runs the base checks first, then throws ArgumentException for any value that is not a
    /// SecurityGroupAllowedOperation; null fails too, since the is test returns false for null.
    /// </summary>
    protected override void OnValidate(object value) {
      base.OnValidate(value);
      if (!(value is SecurityGroupAllowedOperation))
        throw new ArgumentException("value should be SecurityGroupAllowedOperation for this collection", "value");
    }
  }
  #endregion
}
