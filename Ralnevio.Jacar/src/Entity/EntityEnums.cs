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
    /// The entity is being created and has not been stored yet.
    /// </summary>
    BeingNew           = 0x0080,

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
    Display     = Column | Group | Sort,
    Hidden      = 0x0020,

    // Names the entities use. Those that hide a property carry only the Hidden bit, which the
    // translation builder's (style & 7) == 0 test reads as a system property; the others show it
    // as Display does.
    List                        = Display,
    View                        = Display,
    Filter                      = Display,
    Detail                      = Display,
    Search                      = Display,
    Edit                        = Display,
    Visible                     = Display,
    Editable                    = Display,
    Normal                      = Display,
    Grid                        = Display,
    Create                      = Display,
    Browse                      = Display,
    Unchangeable                = Display,
    Form                        = Display,
    Change                      = Display,
    Required                    = Display,
    Database                    = Hidden,
    TextDataSource              = Display,
    Common                      = Display,
    EditForm                    = Display,
    Protocol                    = Hidden,
    Details                     = Display,
    ServiceVisible              = Display,
    HiddenEditor                = Hidden,
    Editor                      = Display,
    DetailsHidden               = Hidden,
    CommonHidden                = Hidden,
    ReadOnlyInAllViews          = Display,
    HiddenAll                   = Hidden,
    DefaultValueStyle           = Display,
    DefaultValueCaptionStyle    = Display,
    VisibleInAllViews           = Display,
    ItemRequired                = Display,
    IsChild                     = Display,
    Defaults                    = Display,
    AllowNull                   = Display,
    Update                      = Display,
    ShowAll                     = Display,
    New                         = Display,
    Join                        = Display,
    EditAndList                 = Display,
    Browsable                   = Display,
    WorkFlow                    = Display,
    UserVisible                 = Display,
    PropertyGridDisplayed       = Display,
    ListItemString              = Display,
    HiddenOnNonNullReference    = Hidden,
    FormsAndViews               = Display,
    AddString                   = Display,
    Sortable                    = Display,
    Searchable                  = Display,
    Pick                        = Display,
    Internal                    = Hidden,
    Find                        = Display,
    DefaultCollection           = Display,
    ListValue                   = Display,
    InputForm                   = Display,
    QueryWrite                  = Display,
    Journal                     = Hidden,
    Default                     = Display,
    Plausible                   = Display,
    Nested                      = Display,
    Flat                        = Display,
    Summary                     = Display,
    Print                       = Display,
    Multiple                    = Display,
    Collection                  = Display,
    VisibleForServerService     = Display,
    VisibleForServer            = Display,
    VisibleForClient            = Display,
    UserDefined                 = Display,
    FormUpdate                  = Display,
    Entity                      = Display,
    Data                        = Display,
    Bound                       = Display,
    VisibleFirst                = Display,
    SearchList                  = Display,
    Readonly                    = Display,
    HiddenSystem                = Hidden,
    FilterSimple                = Display,
    DefaultProperty             = Display,
    Baned                       = Hidden,
    VisibleAlways               = Display,
    SpecSheet                   = Display,
    SearchForm                  = Display,
    General                     = Display,
    Finder                      = Display,
    ColumnGrid                  = Display,
    SingleQuery                 = Display,
    FormView                    = Display,
    ReadOnly                    = Display,
    QuickView                   = Display,
    Miscellaneous               = Display,
    Major                       = Display,
    MainView                    = Display,
    Inspector                   = Display,
    EditableEntityGrid          = Display,
    Browser                     = Display,
    Export                      = Display,
    AllForms                    = Display,
    Select                      = Display,
    ShownBinding                = Display,
    OnPersist                   = Display,
    Minimal                     = Display,
    Label                       = Display,
    InView                      = Display,
    InValidation                = Display,
    InDisposition               = Display,
    EditFirst                   = Display,
    CollectionRow               = Display,
    VisibleInListView           = Display,
    VisibleInDetailView         = Display,
    Security                    = Hidden,
    Rating                      = Display,
    Other                       = Display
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
    All         = Column | Group | Sort | Total,

    // Names the entities use: each marks a property shown by default, so each carries Column.
    Default                     = Column,
    Insert                      = Column,
    List                        = Column,
    Required                    = Column,
    Create                      = Column,
    Editable                    = Column,
    NonZero                     = Column,
    SimpleData                  = Column,
    AllowNew                    = Column,
    WhenNull                    = Column,
    Unique                      = Column,
    CurrentDateTime             = Column,
    Creation                    = Column,
    Visible                     = Column,
    NotNull                     = Column,
    DefaultValue                = Column,
    CategoryMaster              = Column,
    Always                      = Column,
    AllowDisplay                = Column,
    NewDomain                   = Column,
    Allow                       = Column,
    Show                        = Column,
    Nullable                    = Column,
    Move                        = Column,
    Key                         = Column,
    Copy                        = Column,
    Set                         = Column,
    Normal                      = Column,
    New                         = Column,
    Major                       = Column,
    DefaultBrowsable            = Column,
    DatabaseCurrentDate         = Column,
    Addition                    = Column,
    Warning                     = Column,
    Stateful                    = Column,
    Identifier                  = Column,
    Filter                      = Column,
    Custom                      = Column,
    Caption                     = Column,
    Auto                        = Column,
    TextBox                     = Column,
    FirstRow                    = Column,
    Edit                        = Column,
    AllEntities                 = Column,
    Add                         = Column,
    Tag                         = Column,
    PreCreate                   = Column,
    Lazy                        = Column,
    Journal                     = Column,
    Dynamic                     = Column,
    ColumnGrid                  = Column,
    Value                       = Column,
    OnViewInsert                = Column,
    Filtered                    = Column,
    DetailUser                  = Column,
    Constructor                 = Column,
    Zero                        = Column,
    Text                        = Column,
    Tabular                     = Column,
    Search                      = Column,
    Parent                      = Column,
    Outside                     = Column,
    Now                         = Column,
    MasteredProperty            = Column,
    MasteredObject              = Column,
    Mandatory                   = Column,
    GeneralAssembledReportGrid  = Column,
    Development                 = Column,
    Description                 = Column,
    Current                     = Column,
    ClearStringNull             = Column,
    AutomaticOnly               = Column
  }
}
