/*
 * Wraps an entity in a document that edits a separate editable copy. Edit reloads a stored entity
 * when no copy exists, checks CanEdit and creates the copy. Property changes on the copy are
 * re-raised by the document, and changes on the wrapped entity are re-raised only while there is
 * no copy. Save commits the copy's changes, drops the copy, stores the entity and passes the
 * dropped copy to OnSave, while CancelEdit and Reload just drop it. CheckConditions evaluates the
 * added expressions against the document and returns the first failing message. The transaction
 * methods remember whether the entity was new so that a rollback can clear its ID and Uuid again.
 */
using System;
using System.Collections;
using System.ComponentModel;
using Ralnevio.Jacar.Documents;
using Ralnevio.Jacar.Entity;
using Ralnevio.Jacar.Expressions;

namespace Ralnevio.Triceps.Core.Entities
{
  public abstract class EntityDocumentBase : DocumentBase, IDisposable
  {
    /// <summary>
    /// Decribe una condición de un documento
    /// </summary>
    protected struct DocumentCondition
    {
      public readonly Expression Expression;
      public readonly string Message;
      /// <summary>
      /// The value the expression must evaluate to for the condition to hold; when it does not,
      /// CheckConditions returns Message.
      /// </summary>
      public readonly object Result;

      public DocumentCondition(Expression expression, string message, object result)
      {
        Expression = expression;
        Message = message;
        Result = result;
      }
    }

    protected void AddCondition(DocumentCondition condition)
    {
      // The list is created lazily, so a document with no conditions keeps null, and
      // CheckConditions returns null for it.
      if (_conditions == null) _conditions = new ArrayList();
      _conditions.Add(condition);
    }

    public void AddCondition(Expression expression, string message, object result)
    {
      AddCondition(new DocumentCondition(expression, message, result));
    }

    public string CheckConditions(string operation)
    {
      if (_conditions == null) return null;
      object o;
      foreach (DocumentCondition condition in _conditions)
      {
        // Conditions are checked in the order they were added, with the document itself as the
        // evaluation context, and the first mismatch wins.
        o = condition.Expression.Evaluate(this, null);
        // Reference equality is tried first and then Object.Equals, so two boxed 5 values, or null
        // and null, count as a match.
        if (o != condition.Result && !Object.Equals(o, condition.Result))
        {
          return condition.Message;
        }
      }
      return null;
    }

    private ArrayList _conditions;
    private bool _disposed = false;
    private bool _wasNew = true;

    protected EntityDocumentBase(IDocumentDomain domain, IEntity entity)
      : base(domain)
    {
      _entity = entity;
      // The delegates are kept in fields so the same instances can be detached later in Dispose
      // and in the EditableCopy setter.
      _entityChangedHandler = new PropertyChangedEventHandler(EntityChanged);
      _editableChangedHandler = new PropertyChangedEventHandler(EditableChanged);
      _entity.PropertyChanged += _entityChangedHandler;
      _editableCopy = null;
      _descriptor = EntityDescriptor.GetDescriptor(_entity);
    }

    public void Dispose()
    {
      if (!_disposed)
      {
        if (_entity != null)
          _entity.PropertyChanged -= _entityChangedHandler;
        if (EditableCopy != null)
          EditableCopy.PropertyChanged -= _editableChangedHandler;
        _disposed = true;
      }
    }

    private void EditableChanged(object sender, PropertyChangedEventArgs e)
    {
      OnPropertyChanged(e);
    }

    private void EntityChanged(object sender, PropertyChangedEventArgs e)
    {
      // While a copy exists, Entity returns the copy, so changes raised by the wrapped entity are
      // not forwarded.
      if (EditableCopy == null) OnPropertyChanged(e);
    }

    private readonly IEntity _entity;
    private IEntity _editableCopy;
    private EntityDescriptor _descriptor;
    private bool _commiting;
    private PropertyChangedEventHandler _entityChangedHandler;
    private PropertyChangedEventHandler _editableChangedHandler;

    /// <summary>
    /// Descriptor de la entidad anclada al documento
    /// </summary>
    public EntityDescriptor Descriptor
    {
      get
      {
        return _descriptor;
      }
    }

    public object GetPropertyValue(string name)
    {
      return Descriptor.GetPropertyValue(name, _entity);
    }

    public override bool Edit()
    {
      // A stored entity (non-null ID) is reloaded before a fresh edit so the copy starts from
      // current data; a new entity is not reloaded.
      if (EditableCopy == null && !(_entity).ID.IsNull)
        Reload();

      if (!CanEdit()) return false;
      if (EditableCopy == null)
      {
        IEntity c = _entity.GetEditableCopy();
        // The copy is marked unmodified so that IsModified reports only changes made after Edit.
        c.IsModified = false;
        EditableCopy = c;
      }
      return true;
    }

    public override void CancelEdit()
    {
      EditableCopy = null;
    }

    public override bool CanEdit()
    {
      return !Entity.IsDeleted && !(Entity is IHiddenEntity);
    }

    public override bool CanDelete()
    {
      return true;
    }

    public override bool Delete()
    {
      try
      {
        _commiting = true;
        (Entity).Delete();
        return true;
      }
      catch (Exception)
      {
        // Any exception from Delete is swallowed and reported as false.
        return false;
      }
      finally
      {
        _commiting = false;
      }
    }

    public void BeginTransaction()
    {
      _wasNew = IsNew;
    }

    public void CommitTransaction()
    {
      _wasNew = false;
    }

    public void RollBackTransaction()
    {
      // Only a rollback of a transaction begun on a new entity resets ID to Null and Uuid to
      // empty, so IsNew is true again after a failed first save; CommitTransaction prevents this.
      if (_wasNew)
      {
        Entity.ID = EntityID.Null;
        Entity.Uuid = Guid.Empty;
      }
    }

    public override void Reload()
    {
      EditableCopy = null;
      _entity.Reload(false);
      // "All" is raised as the property name to signal that every property may have changed.
      OnPropertyChanged(new PropertyChangedEventArgs("All"));
    }

    public virtual void FillAssociatedEntities(EntityCollection collection)
    {

    }

    public override void Save()
    {
      OnSaving();
      try
      {
        // A stored entity is reloaded before the copy's CommitChange runs.
        if (_entity.ID != EntityID.Null)
          _entity.Reload(false);
        _commiting = true;
        if (EditableCopy != null)
          EditableCopy.CommitChange();
      }
      finally
      {
        _commiting = false;
      }
      // The copy is captured before EditableCopy is cleared so OnSave still receives it; it is
      // null when Save runs without a prior Edit.
      IEntity editable = EditableCopy;
      EditableCopy = null;
      _entity.Store();
      OnSave(editable);
      base.UpdateActions();
    }

    protected virtual void OnSave(IEntity editableCopy)
    {
    }

    protected virtual void OnSaving()
    {
    }

    protected IEntity Original
    {
      get
      {
        return _entity;
      }
    }

    public IEntity Entity
    {
      get
      {
        // Reads go to the copy while editing, otherwise to the wrapped entity; Original always
        // returns the wrapped one.
        if (EditableCopy != null)
          return EditableCopy;
        return _entity;
      }
    }

    public TricepsEntityBase TricepsEntity
    {
      get
      {
        // The cast throws InvalidCastException when the entity is not a TricepsEntityBase.
        return (TricepsEntityBase)Entity;
      }
    }

    public CustomValueCollection CustomProperties
    {
      get
      {
        return TricepsEntity.CustomValues;
      }
    }

    public override bool IsNew
    {
      // IsNew and IsDeleted read the wrapped entity, not the copy.
      get { return _entity.ID == EntityID.Null; }
    }

    public override bool IsModified
    {
      get { return EditableCopy != null && EditableCopy.IsModified; }
    }

    public override bool IsDeleted
    {
      get { return _entity.IsDeleted; }
    }

    public override bool IsEditing
    {
      get { return EditableCopy != null; }
    }

    public override bool ReadOnly
    {
      get
      {
        return !IsEditing;
      }
    }

    protected virtual IEntity EditableCopy
    {
      get
      {
        return _editableCopy;
      }
      set
      {
        // Assigning the current copy again does nothing; otherwise the handler moves from the old
        // copy to the new one and "EditableCopy" is raised, which is how IsEditing and ReadOnly
        // change.
        if (_editableCopy == value)
          return;
        if (_editableCopy != null)
          _editableCopy.PropertyChanged -= _editableChangedHandler;
        _editableCopy = value;
        if (_editableCopy != null)
          _editableCopy.PropertyChanged += _editableChangedHandler;
        OnPropertyChanged(new PropertyChangedEventArgs("EditableCopy"));
      }
    }

    public TricepsEntityBase Create(Type entityType)
    {
      if (Entity == null)
        return null;
      return (TricepsEntityBase)Entity.EntityDomain.Create(entityType);
    }
  }
}
