/*
 * Pairs an integer device id with the User it belongs to.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.MessageService
{
    public class UserDevice
    {
        public int Id { get; set; }
        public User User { get; set; }
    }
}
