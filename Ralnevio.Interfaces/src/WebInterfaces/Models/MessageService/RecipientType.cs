/*
 * String constants that name the two recipient kinds, user and company.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.MessageService
{
    public static class RecipientType
    {
        public const string User = "user";
        public const string Company = "company";
    }
}
