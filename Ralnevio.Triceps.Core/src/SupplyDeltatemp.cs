/*
 * Defines the obsolete SupplyDelta entity, which pairs an integer Delta and a DateTime with
 * references to a SupplyItem and a User, and a typed SupplyChangeItemCollection. Each reference is
 * held as a lazily loaded object paired with its EntityID. The ID getters resync from a cached
 * object, and the ID setters drop the cache. The object getters then reload it through
 * EntityDomain on the next read.
 */
using System;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;

namespace Ralnevio.Triceps.Core.Entities {
  [EntityCollection(typeof(SupplyDeltaCollection)), EntityNonParameter, EntityDispositionSoftDelete, EntitySkipRefresh]
  [Obsolete]
  public class SupplyDelta : EntitySecureBase {
    /// <summary>
    /// Cached SupplyItem; it stays null until first read or assignment, with _supplyItemID as the
    /// key used for loading.
    /// </summary>
    private SupplyItem _supplyItem;
    private EntityID _supplyItemID = EntityID.Null;
    [MapIgnore, EntityDispositionNull(false), EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.SingleQuery), EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
    public SupplyItem SupplyItem {
      get {
        // Loads only when nothing is cached and an ID is set, so an EntityID.Null reference
        // returns null without a domain call.
        if (this._supplyItem == null && !this._supplyItemID.IsNull)
          this._supplyItem = EntityDomain.GetSupplyItem(this._supplyItemID);
        return _supplyItem;
      }
      set {
        // Skips the change when the same instance is given, or when nothing is loaded yet and the
        // new item's non-null ID equals the stored one. Example: with _supplyItemID 5 and no
        // cached object, assigning an item whose ID is 5 raises no event and caches nothing, so
        // the next read still loads ID 5 from EntityDomain.
        if ((this._supplyItem == value) ||
        (this._supplyItem == null && value != null && this._supplyItemID == value.ID && !value.ID.IsNull))
          return;
        this._supplyItem = value;
        if (this._supplyItem != null) this._supplyItemID = this._supplyItem.ID;
        else this._supplyItemID = EntityID.Null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplyItem"));
      }
    }
    [EntityExclude]
    public EntityID SupplyItemID {
      // Copies the cached object's ID first, so the returned ID matches a cached object whenever
      // one is present.
      get { if (this._supplyItem != null) this._supplyItemID = this._supplyItem.ID; return this._supplyItemID; }
      set {
        if (this._supplyItemID == value) return;
        this._supplyItemID = value;
        // Drops the cached object so the next SupplyItem read loads the entity for the new ID; the
        // event is raised under the name SupplyItem, not SupplyItemID.
        this._supplyItem = null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SupplyItem"));
      }
    }

    public SupplyDelta(IEntityDomain entityDomain) : base(entityDomain) { }

    private User _user;
    private EntityID _userID = EntityID.Null;
    /// <summary>
    /// Same lazy object-and-ID pattern as SupplyItem; the disposition default is a database
    /// function expression rather than a value set in this class.
    /// </summary>
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.SingleQuery), EntityDispositionDefault("dbo.fn_User_currentID()"), EntityDispositionNull(false), MapIgnore]
    public User User {
      get {
        if (this._user == null && !this._userID.IsNull) this._user = EntityDomain.GetUser(this._userID);
        return _user;
      }
      set {
        if ((this._user == value) ||
        (this._user == null && value != null && this._userID == value.ID && !value.ID.IsNull))
          return;
        this._user = value;
        if (this._user != null) this._userID = this._user.ID;
        else this._userID = EntityID.Null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("User"));
      }
    }
    [EntityExclude]
    public EntityID UserID {
      get { if (this._user != null) this._userID = this._user.ID; return this._userID; }
      set {
        if (this._userID == value) return;
        this._userID = value;
        this._user = null;
        OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("User"));
      }
    }

    private int _delta = 0;
    [EntityPropertyDefault(EntityPropertyDefaultStyle.List), EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.SingleQuery)]
    public int Delta {
      get { return this._delta; }
      set { this._delta = value; }
    }

    /// <summary>
    /// Starts at 1 January 1900 in memory; the getdate() disposition default is the SQL Server
    /// current date and time expression.
    /// </summary>
    private DateTime _dateTime = new DateTime(1900, 1, 1);
    [EntityDispositionDefault("getdate()")]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.List), EntityDispositionIndex, EntityPropertyVisibility(EntityPropertyVisibilityStyle.List | EntityPropertyVisibilityStyle.Form | EntityPropertyVisibilityStyle.SingleQuery)]
    public DateTime DateTime {
      get { return this._dateTime; }
      set { this._dateTime = value; }
    }
  }
  #region SupplyChangeItemCollection

  /// <summary>
  /// Typed list wrapper like the other entity collections; OnValidate throws ArgumentException for
  /// null or any value that is not a SupplyChangeItem.
  /// </summary>
  public class SupplyChangeItemCollection : EntityCollection {
    public SupplyChangeItemCollection(CollectionState state) : base(state) { }
    public SupplyChangeItemCollection() { }
    public void Insert(int index, SupplyChangeItem value) {
      this.List.Insert(index, value);
    }

    public int Add(SupplyChangeItem value) {
      return this.List.Add(value);
    }

    public void Remove(SupplyChangeItem value) {
      this.List.Remove(value);
    }

    public SupplyChangeItem this[int index] {
      get {
        return (SupplyChangeItem)this.List[index];
      }
      set {
        this.List[index] = value;
      }
    }

    public int IndexOf(SupplyChangeItem value) {
      return this.List.IndexOf(value);
    }

    public bool Contains(SupplyChangeItem value) {
      return base.List.Contains(value);
    }

    protected override void OnValidate(object value) {
      base.OnValidate(value);
      if (!(value is SupplyChangeItem))
        throw new ArgumentException("value should be SupplyChangeItem for this collection", "value");
    }
  }
  #endregion
}
