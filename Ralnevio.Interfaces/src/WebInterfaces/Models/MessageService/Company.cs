/*
 * A company with an integer id and a name, referenced by User.
 */
namespace Ralnevio.Interfaces.WebInterfaces.Models.MessageService
{
    public  class Company
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
