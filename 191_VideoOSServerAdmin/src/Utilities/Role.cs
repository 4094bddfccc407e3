/*
 * Holds one role's fields as read from the database; Id stays a string and is parsed back into a
 * Guid when querying by id.
 */
using System;

namespace VideoOS.Server.Admin.Utilities
{
    /// <summary>
    /// Value class for roles.
    /// </summary>
    internal sealed class Role
    {
        internal string Id { get; set; }
        internal string Name { get; set; }
        internal string Description { get; set; }
        internal VideoOS.Management.Common.RoleType Type { get; set; }
        internal DateTime LastModified { get; set; }
    }
}
