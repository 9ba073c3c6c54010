using System;

using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	/// <summary>
	/// Represents a collection of <see cref="ExportTemplateHistory"/> entities.
	/// </summary>
	/// <remarks>
	/// A collection of <see cref="ExportTemplateHistory"/> entities.
	/// <para>You will obtain an instance of this class when calling the
	/// GetExportTemplateHistories method of the <see cref="IEntityDomain"/> interface.</para>
	/// </remarks>
	/// <seealso cref="EntityCollection"/>
  public class ExportTemplateHistoryCollection : EntityCollection
  {
  	/// <summary>
  	/// Initializes a new instance of the ExportTemplateHistoryCollection class. This constructor is for internal use only.
  	/// </summary>
  	/// <param name="state">State of the collection</param>
    public ExportTemplateHistoryCollection(CollectionState state) : base( state){ }

  	/// <summary>
  	/// Initializes a new instance of the ExportTemplateHistoryCollection class with empty list of entities.
  	/// </summary>
  	/// <remarks>
  	/// Use this constructor to create an empty collection that will be populated later on.
  	/// </remarks>
    public ExportTemplateHistoryCollection() : base( ) { }

  	/// <summary>
  	/// Inserts a <see cref="ExportTemplateHistory"/> object into the collection at the specified position.
  	/// </summary>
  	/// <param name="index">The zero-based index at which the item should be inserted</param>
  	/// <param name="value">ExportTemplateHistory</param>
    public void Insert( int index, ExportTemplateHistory value )
    {
	    // Typed wrappers over the untyped List; OnValidate still rejects non-ExportTemplateHistory
	    // values added through the untyped interfaces.
	    List.Insert( index, value );
    }
    
  	/// <summary>
  	/// Adds a <see cref="ExportTemplateHistory"/> object to the collection. The position is set automatically.
  	/// </summary>
  	/// <param name="value">ExportTemplateHistory</param>
  	/// <returns>An <see cref="int"/> representing the zero-based position at which the item was added</returns>
    public int Add( ExportTemplateHistory value )
    {
	    return List.Add( value );
    }
    
  	/// <summary>
  	/// Removes a <see cref="ExportTemplateHistory"/> object from the collection
  	/// </summary>
  	/// <param name="value">ExportTemplateHistory</param>
    public void Remove( ExportTemplateHistory value )
    {
	    List.Remove( value );
    }

  	/// <summary>
  	/// Gets or sets a <see cref="ExportTemplateHistory"/> object at the specified position.
  	/// </summary>
    public ExportTemplateHistory this[ int index ]
    {
      get
      {
        // Throws InvalidCastException if the list ever holds another type.
        return (ExportTemplateHistory)List[index];
      }      
      set
      {
        List[index] = value;
      }
    }
    
  	/// <summary>
  	/// Returns the position of the specified <see cref="ExportTemplateHistory"/> object within the collection.
  	/// </summary>
  	/// <param name="value">ExportTemplateHistory</param>
  	/// <returns>An <see cref="int"/> representing the position of the specified <see cref="ExportTemplateHistory"/> object within this collection</returns>
    public int IndexOf( ExportTemplateHistory value )
    {
	    return List.IndexOf( value );
    }
    
  	/// <summary>
  	/// Checks if the collection contains a <see cref="ExportTemplateHistory"/> object
  	/// </summary>
  	/// <param name="value">ExportTemplateHistory</param>
  	/// <returns>True if the collection contains the specified object; otherwise, false</returns>
    public bool Contains( ExportTemplateHistory value )
    {
	    return List.Contains( value );
    }

  	/// <summary>
  	/// Called before the specified object is added to the collection.
  	/// </summary>
  	/// <param name="value">Collection member</param>
    protected override void OnValidate( object value )
    {
	    // Runs for every insert and set, so null values are rejected as well, because null is not
	    // ExportTemplateHistory.
	    base.OnValidate (value);
      if ( !(value is ExportTemplateHistory ) )
        throw new ArgumentException( "value should be ExportTemplateHistory for this collection", "value" );
    }
  }
}
