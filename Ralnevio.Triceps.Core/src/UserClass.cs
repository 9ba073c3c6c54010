/*
 * User classes by numeric code; value 2 has no member.
 */
namespace Ralnevio.Triceps.Core.Entities
{
    public enum UserClass
    {
        User = 0,
        Robot = 1,
        SecurityUser = 3,
        PowerUser = 4,
        Administrator = 5
    }
}
