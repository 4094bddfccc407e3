/*
 * Describes a user or group through its SID and local SID, names, domain and distinguished name.
 * MemberOf and Members hold the group links, Username and Password hold the credentials, and
 * AllSids and Roles are read-only.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.UserAuthenticationCache.User
{
    public interface IUser
    {
        string Name { get; set; }
        string Sid { get; set; }
        string LocalSid { get; set; }
        string[] AllSids { get; }
        IReadOnlyCollection<Guid> Roles { get; }
        string Location { get; set; }
        bool Deleted { get; set; }
        string Description { get; set; }
        string DisplayName { get; set; }
        string DistinguishedName { get; set; }
        string[] MemberOf { get; set; }
        string[] Members { get; set; }
        UserType Type { get; set; }
        string AccountName { get; }
        string Domain { get; }
        Guid Guid { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        Guid SystemId { get; set; }
    }
}
