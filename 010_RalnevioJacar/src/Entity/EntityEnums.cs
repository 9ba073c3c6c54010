using System;

namespace Ralnevio.Jacar.Entity
{
  /// <summary>
  /// Kind of change recorded for an item of a tracked collection.
  /// </summary>
  public enum ChangeType
  {
    ItemAdded,
    ItemChanged,
    ItemDeleted,
  }

  /// <summary>
  /// What deleting a referenced entity does to its dependents.
  /// </summary>
  public enum ConstraintDeleteAction
  {
    None,
    DeleteCascade,
    DeleteNoAction
  }
  
  /// <summary>
  /// The state of an entity object.
  /// </summary>
  [Flags]
  public enum EntityState
  {
    /// <summary>
    /// No or unknown state.
    /// </summary>
    None               = 0x0000,
    /// <summary>
    /// The entity has been marked as modified.
    /// </summary>
    Modified           = 0x0001,
    /// <summary>
    /// The entity is currently initializing and not available for reading.
    /// </summary>
    Initializing       = 0x0002,
    /// <summary>
    /// The entity has been marked for deletion.
    /// </summary>
    Deleted            = 0x0004,
    /// <summary>
    /// The entity is checkout and available for editing.
    /// </summary>
    Edit               = 0x0008,
    /// <summary>
    /// The entity has been cloned or is derived from a complete entity object.
    /// </summary>
    Clone              = 0x0010,
    /// <summary>
    /// The entity can only be read.
    /// </summary>
    Readonly           = 0x0020,
    /// <summary>
    /// Waiting for a pending or queued modification to run.
    /// </summary>
    PendingModified    = 0x0040,

    /// <summary>
    /// Combined mask: a deleted entity or a clone is not to be saved; test with a bitwise and.
    /// </summary>
    CannotSave         =  Deleted | Clone
  }

  /// <summary>
  /// Bit set; Initialize marks a collection being filled, while it does not track changes.
  /// </summary>
  [Flags]
  public enum CollectionState
  {
    /// <summary>
    /// The collection is not in an initialized state.
    /// </summary>
    Nothing           = 0x00,
    /// <summary>
    /// Currently collection is being initialized and will not keep track
    /// of changes to the collection.
    /// </summary>
    Initialize        = 0x01,
    /// <summary>
    /// Track all actions to the collection.
    /// </summary>
    TrackAll          = 0x02 | 0x04 | 0x08,
    /// <summary>
    /// Track add-element actions to the collection.
    /// </summary>
    TrackAdd          = 0x02,
    /// <summary>
    /// Track remove-element actions from the collection.
    /// </summary>
    TrackRemove       = 0x04,
    /// <summary>
    /// Track element replace in the collection.
    /// </summary>
    TrackReplace      = 0x08,
    /// <summary>
    /// The collection is readonly.
    /// </summary>
    ReadOnly          = 0x20
  }

  /// <summary>
  /// Where an entity property may appear; All sets every bit, Display only Column, Group and Sort.
  /// </summary>
  [Flags]
  public enum EntityPropertyVisibilityStyle
  {
    None        = 0x0000,
    Column      = 0x0001,
    Group       = 0x0002,
    Sort        = 0x0004,
    Total       = 0x0008,
    Expansion   = 0x0010,
    All         = Column | Group | Sort | Total | Expansion,
    Display     = Column | Group | Sort
  }

  /// <summary>
  /// Where a property appears by default; All leaves out Expansion, unlike the visibility style.
  /// </summary>
  [Flags]
  public enum EntityPropertyDefaultStyle
  {
    None        = 0x0000,
    Column      = 0x0001,
    Group       = 0x0002,
    Sort        = 0x0004,
    Total       = 0x0008,
    Expansion   = 0x0010,
    All         = Column | Group | Sort | Total
  }
}
