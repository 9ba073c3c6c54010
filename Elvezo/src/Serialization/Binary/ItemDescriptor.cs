using System;
using System.Collections.Generic;

namespace Elvezo.Serialization.Binary {
    /// <summary>
    /// One-byte tag written before each serialized item; the numeric values are part of the stored
    /// format, so they must not change.
    /// </summary>
    [Serializable]
    enum ItemDescriptor : byte {
        // Dictionaries and Arrays include typeIndex prefix (definitions as per below)
        Null        = 0,
        Array       = 1,
        Dictionary  = 2,
        ValueType   = 3,   // Fields including typeIndex prefix.
        ReferenceType = 4, // Fields and references including typeIndex prefix.
        Primitive = 5, // Primitive value prefix with encoding type.
        Type = 6, // Indicates new type placeholder. Includes full definition description. Treated like a primitive value.
    }
}
