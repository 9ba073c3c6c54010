/*
 * Contract for entities carrying a settable security group.
 */
using Elvezo.ComponentModel;
using Ralnevio.Jacar.Entity;

namespace Ralnevio.Triceps.Core.Entities
{
    public interface ISecureEntity 
    {
        SecurityGroup SecurityGroup { get; set; }
    }
}
