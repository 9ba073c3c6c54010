/*
 * Bindable entity that records who signed it, when, and signature info. Sign takes a user and
 * returns a TricepsEntityBase.
 */
using System;
using Ralnevio.Jacar.Entity;
using Elvezo.ComponentModel;

namespace Ralnevio.Triceps.Core.Entities
{
    using Ralnevio.Jacar.Data.Mapping;

    public interface ISignedEntity : IEntity, IBindingObject
    {
        User SignedBy { get; }

        string SignatureInfo { get; }

        DateTime SignedDateTime { get; }

        TricepsEntityBase Sign(User user);
    }
}
