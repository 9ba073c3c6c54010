/*
 * A user with an integer id, a name and a Company reference.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.MessageService
{
    public class User
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public Company Company { get; set; }
    }
}
