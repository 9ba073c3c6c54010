/*
 * Entity for a work template: a name, a description, an entity type name, a condition expression
 * kept as text, an active flag and a lazily built list of child ConductTemplateItem entities.
 * Every scalar setter ignores an equal value and raises PropertyChanged with the property's name.
 * Items is built on first read and cached in _items. An unsaved or cloned template gets an empty
 * list; otherwise the domain is queried for items whose ConductTemplate is this template. Reload
 * drops the cache so the next Items read queries again, and ItemsLoaded reports whether a cache
 * exists.
 */
using System.Data;
using System.ComponentModel;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Data.Mapping;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities {
  /// <summary>
  /// Шаблон выполнения работ, по которому рассчитывается конечная стоимость.
  /// </summary>
  [EntityReplication(5)]
  [EntityDescription("Административные")]
  [EntityDispositionSoftDelete]
  [EntityNonParameter]
  [EntityJournal]
  [EntityDefaultProperty("Name")]
  [EntityCollection(typeof(ConductTemplateCollection))]
  [EntityHiddenType(typeof(ConductTemplate.ConductTemplateND))]  
  public class ConductTemplate : EntityAuditedBase {
    /// <summary>
    /// Placeholder subtype named by the EntityHiddenType attribute above. It carries the given ID
    /// and a fixed placeholder Name, and every other property keeps its default.
    /// </summary>
    internal class ConductTemplateND : ConductTemplate, IHiddenEntity {
      public ConductTemplateND(IEntityDomain entityDomain, EntityID id) : base(entityDomain) {
        this.ID = id;
        Name = " << Значение не доступно >> ";
      }
    }
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Entity)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
    public string Name {
      get { return _name; }
      set {
        // The early return on an equal value means PropertyChanged fires only on a real change.
        // Every setter in this class follows the same pattern.
        if (_name == value) return;
        _name = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Name"));
      }
    }    
    /// <summary>
    /// Starts as an empty string, while Description, EntityType and TermExpression start as null.
    /// </summary>
    private string _name = "";
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Entity)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
    public string Description {
      get { return _description; }
      set {
        if (_description == value) return;
        _description = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Description"));
      }
    }    
    private string _description;
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Entity)]
    public string EntityType {
      get { return _entityType; }
      set {
        if (_entityType == value) return;
        _entityType = value;
        OnPropertyChanged(new PropertyChangedEventArgs("EntityType"));
      }
    }    
    private string _entityType;
    /// <summary>
    /// Условие по выполнению работ.
    /// </summary>
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
    [EntityDispositionType("ntext", SqlDbType.NText)]
    public string TermExpression {
      // Held only as raw text; nothing in this class parses or evaluates it.
      get { return _termExpression; }
      set {
        if (_termExpression == value) return;
        _termExpression = value;
        OnPropertyChanged(new PropertyChangedEventArgs("TermExpression"));
      }
    }    
    private string _termExpression;
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.Entity)]
    [EntityPropertyDefault(EntityPropertyDefaultStyle.List)]
    [EntityDispositionDefault("0")]
    public bool IsActive {
      get { return _isActive; }
      set {
        if (_isActive == value) return;
        _isActive = value;
        OnPropertyChanged(new PropertyChangedEventArgs("IsActive"));
      }
    }    
    /// <summary>
    /// The field starts as false, in line with the "0" default declared on IsActive.
    /// </summary>
    private bool _isActive;
    /// <summary>
    /// Элементы шаблона.
    /// </summary>
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
    [MapIgnore, MapCollection]
    [EntityDispositionSkip]
    public ConductTemplateItemCollection Items {
      get {
        // Built once; later reads return the same instance until Reload sets _items back to null.
        if(_items == null) {
          // A template with a null ID or a clone gets an empty collection, so no query runs for
          // it.
          if (ID.IsNull || IsClone) _items = new ConductTemplateItemCollection();
          else {
            // The filter keeps only items whose ConductTemplate property equals this template.
            Condition termination = new Condition(Expression.Equal(Expression.Property("ConductTemplate"), Expression.Constant(this)));
            _items = (ConductTemplateItemCollection)EntityDomain.List(typeof(ConductTemplateItem), "Condition", termination);
          }
          // Runs for both the empty and the queried collection, so the two are set up the same
          // way.
          _items.TrackingAll = true;
          _items.SetRelation(typeof(ConductTemplateItem), "ConductTemplate", this);
        }
        return _items;
      }
    }    
    private ConductTemplateItemCollection _items;
    /// <summary>
    /// Элементы коллекции загружены.
    /// </summary>
    [MapIgnore, EntityPropertyReplication(ReplicationDirection.None)]
    [EntityDispositionSkip]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.None)]
    public bool ItemsLoaded {
      // True once Items has been read and Reload has not cleared it since; reading this never
      // triggers a load.
      get { return _items != null; }
    }
    public ConductTemplate(IEntityDomain entityDomain) : base(entityDomain) { }
    public override void Reload(bool onlyChilds) {
      base.Reload(onlyChilds);
      // Only an existing cache is dropped and announced, so listeners hear about Items only when a
      // value was actually cached. The next Items read rebuilds the collection.
      if (_items != null) {
        _items = null;
        OnPropertyChanged(new PropertyChangedEventArgs("Items"));
      }
    }
  }
}
