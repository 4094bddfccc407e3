/*
 * Row shape of a stored event: timestamp, event, user name and remote address are all required,
 * while the id and name of the object concerned are optional.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.IdentityServer.Entities
{
    public class EventLog
    {
        [Key]
        public long Id { get; set; }
        [Required]
        public DateTimeOffset TimeStamp { get; set; }
        [Required]
        public string Event { get; set; }
        [Required]
        public string UserName { get; set; }
        [Required]
        public string RemoteIpAddress { get; set; }
        public string ObjectId { get; set; }
        public string ObjectName { get; set; }
    }
}
