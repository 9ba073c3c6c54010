using System;
using Elvezo.ComponentModel;

namespace Ralnevio.Jacar.Entity
{
  /// <summary>
  /// Represents a basic interface for an Entity class.
  /// </summary>
  public interface IEntity : Elvezo.ComponentModel.IBindingObject
  {
    /// <summary>
    /// The identity for the Entity.
    /// </summary>
    EntityID ID { get; set; }
    /// <summary>
    /// The Universal Unique Identity for the Entity.
    /// </summary>
    Guid Uuid { get; set; }
    /// <summary>
    /// The version for this entity.
    /// </summary>
    long Version { get; set; }

    /// <summary>
    /// Read-only entities are not to be changed.
    /// </summary>
    bool IsReadonly { get; set; }
    /// <summary>
    /// Gets or sets a value that controls whether the Entity object has been modified.
    /// </summary>
    bool IsModified { get; set; }
    /// <summary>
    /// Gets a value that determines if this entity is initializing.
    /// </summary>
    bool IsInitializing { get; }
    /// <summary>
    /// Gets or sets a value that controls weather this entity is deleted.
    /// </summary>
    bool IsDeleted { get; set; }
    /// <summary>
    /// Gets or sets a value that controls whether this entity is in edit mode.
    /// </summary>
    bool IsEdit { get; set; }
    /// <summary>
    /// Gets a value that determines if this entity is a clone (first generation) of another entity.
    /// </summary>
    bool IsClone { get; }
    /// <summary>
    /// Gets a value that represents the original entity of this entity.
    /// </summary>
    EntityBase Original { get; }
    /// <summary>
    /// Gets a value that determins if this entity object can be saved.
    /// </summary>
    bool CanSave { get; }
    /// <summary>
    /// Gets or sets a value that represents the <see cref="EntityState">state</see> for this entity.
    /// </summary>
    EntityState EntityState { get; set; }
    /// <summary>
    /// Gets the <see cref="IEntityDomain"/> this entity is associated with.
    /// </summary>
    IEntityDomain EntityDomain { get; }

    /// <summary>
    /// Returns a new mutable copy of this entity object.
    /// </summary>
    /// <returns>A new mutable copy of this entity object.</returns>
    IEntity GetEditableCopy();
    
    /// <summary>
    /// Saves the entity state.
    /// <para>This must be called in order to save the state of the entity.</para>
    /// </summary>
    void CommitChange();
    /// <summary>
    /// Saves the entity state.
    /// <para>This must be called in order to save the state of the entity even if there is a version conflict.</para>
    /// </summary>
    void CommitChange(bool ignoreVersionConflict);
    /// <summary>
    /// Saves the entity state.
    /// </summary>
    /// <remarks>
    /// <see cref="CommitChange"/>
    /// </remarks>
    void Store();
    
    /// <summary>
    /// Reloads (restores) this entity from its source.
    /// </summary>
    void Reload();

    /// <summary>
    /// onlyChilds limits the reload to the child entities.
    /// </summary>
    void Reload(bool onlyChilds);

    /// <summary>
    /// Delete this entity from the data source.
    /// <para>The actual data may not be deleted. Instead it might be marked as deleted.</para>
    /// </summary>
    void Delete();

    /// <summary>
    /// Informs entities depending on this one of its change.
    /// </summary>
    void NotifyDepentantEntityes();
  }
}
