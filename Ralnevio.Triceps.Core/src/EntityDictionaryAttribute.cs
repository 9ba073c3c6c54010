/*
 * Attribute that names the dictionary an entity class belongs to, with an optional description.
 * One instance is allowed per class, and subclasses inherit it.
 */
using System;

namespace Ralnevio.Triceps.Core.Entities
{
  /// <summary>
  /// Specifies name of dictionary to which the entity belongs.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
  public class EntityDictionaryAttribute : Attribute
  {
    public readonly String Dictionary;
    public readonly String Description;

    /// <summary>
    /// Passes String.Empty, so Description is not null on this path; it can only be null if the
    /// two-argument form receives null.
    /// </summary>
    public EntityDictionaryAttribute(String dictionary) : this(dictionary, String.Empty)
    {
    }

    public EntityDictionaryAttribute(String dictionary, String description)
    {
      Dictionary = dictionary;
      Description = description;
    }

  }
}
