namespace VideoOS.Common.UserAuthentication
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Sid, LocalSid and MemberOf are normalised to upper case and Name to lower case by User.
    /// </summary>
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
        /// <summary>
        /// Gets a value indicating whether whether user is Administrator.
        /// </summary>
        /// <remarks>This property is a temporary solution based on 'Roles' property
        /// until permission check will be implemented.</remarks>
        bool IsAdministrator { get; }
    }
}
