/*
 * Department is an entity holding a name, a comment and two flags. Each property keeps a private
 * field, and its setter returns early when the value is unchanged; otherwise it stores the value
 * and raises PropertyChanged under the property's own name. Attributes on the class and properties
 * supply the framework's metadata, such as collection type, default property, lengths, column
 * types and defaults. The class has no other logic beyond the base TricepsEntityBase built from
 * the given domain.
 */
using System;
using System.ComponentModel;
using Ralnevio.Utils;
using Ralnevio.Jacar.Data;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
	[EntityCollection(typeof (DepartmentCollection))]
	[EntityDefaultProperty("Name")]
	[EntityReplication(-3)]
	[EntityJournal()]
	[EntityDescription("Административные")]
  [EntityDispositionSoftDelete]
	public class Department : TricepsEntityBase
	{
		#region Constructors

    public Department(IEntityDomain entityDomain) : base(entityDomain)
		{
		}

		#endregion

		#region Name property
  
		/// <summary>
		/// Starts as an empty string, while Comment starts as null. A new Department therefore
		/// reports Name as "" before anything is assigned.
		/// </summary>
		private string _name = "";


		[EntityPropertyDefault(EntityPropertyDefaultStyle.Addition)]
		[EntityDispositionLength(300)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]

		public string Name
		{
			get
			{
        return _name;
			}
			set
			{
        // String == compares contents, so assigning an equal string raises no change notification.
        // Every setter in this class uses the same guard.
        if(_name == value) return;
        _name = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            
			}
		}

		#endregion

		#region Comment property
  
		private string _comment;


		[EntityDispositionLength(4000)]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    public string Comment
		{
			get
			{
				return _comment;
			}
			set
			{
        // Assigning null to a new Department is a no-op, because _comment already starts as null.
        if(_comment == value) return;
        _comment = value;
        OnPropertyChanged(new PropertyChangedEventArgs("Comment"));
            
			}
		}

		#endregion

		#region IsDefault property
  
		private bool _isDefault;


		/// <summary>
		/// Declared as tinyint with a default of "0", so false is the stored default for this flag.
		/// </summary>
		[EntityDispositionIndex()]
		[EntityDispositionType("tinyint")]
    [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
    [EntityDispositionDefault("0")]
    public bool IsDefault
		{
			get
			{
				return _isDefault;
			}
			set
			{
        if(_isDefault == value) return;
        _isDefault = value;
        OnPropertyChanged(new PropertyChangedEventArgs("IsDefault"));
            
			}
		}

		#endregion

		#region Obsolete property

		private bool _obsolete;


	  /// <summary>
	  /// Same shape as IsDefault: indexed, declared as tinyint with default "0", and notifying only
	  /// on a real change.
	  /// </summary>
	  [EntityDispositionIndex()]
	  [EntityDispositionType("tinyint")]
	  [EntityPropertyVisibility(EntityPropertyVisibilityStyle.All)]
	  [EntityDispositionDefault("0")]
	  public bool Obsolete
	  {
	    get
	    {
	      return _obsolete;
	    }
	    set
	    {
	      if(_obsolete == value) return;
	      _obsolete = value;
	      OnPropertyChanged(new PropertyChangedEventArgs("Obsolete"));
	    }
	  }

	  #endregion

	}
}
