/*
 * A topic with an integer id and parent id, a name, a state string, creation and change times, and
 * a responsible User.
 */
using System;

namespace Ralnevio.Interfaces.WebInterfaces.Models.MessageService
{
    public class Topic
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string Name { get; set; }
        public string State { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime LastChangeDate { get; set; }
        public User ResponsibleUser { get; set; }
    }
}
