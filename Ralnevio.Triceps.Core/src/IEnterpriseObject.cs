/*
 * Contract for objects tied to a settable owning Enterprise.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public interface IEnterpriseObject
    {
        Enterprise Enterprise { get; set; }
    }
}
