/*
 * Bindable entity bound to a Site. MoveToSite takes a target site and returns a TricepsEntityBase.
 */
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public interface ISiteEntity : IEntity, IBindingObject

    {
        Site Site { get; set; }
        TricepsEntityBase MoveToSite(Site site);

    }
}
