/*
 * Document that is bindable and carries a security group. It can report whether that group may
 * change.
 */
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Documents;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public interface ISecureDocument : IDocument, IBindingObject, ISecureEntity
    {
        bool AllowChangeSecurityGroup();
    }
}
