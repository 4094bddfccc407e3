using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Handles retrieving identity information from a Gemini local role.
    /// </summary>
    internal class RoleAccessor : IdentityAccessor
    {
        /// <summary>
        /// Object constructor
        /// </summary>
        /// <param name="sid"></param>
        public RoleAccessor(string sid)
            : base(sid, null, null, AccountType.SidTypeUnknown)
        { }

        /// <summary>
        /// Query identity for role
        /// </summary>
        public override Identity QueryIdentity(IGeminiRequestContext requestContext, bool includeMembers)
        {
            using (IRoleComponent roleComponent = requestContext.CreateRoleComponent())
            {
                string roleSid = this._sid;
                Role r = roleComponent.QueryRoleById(roleSid);
                // An unknown role id yields null instead of an exception.
                if (r == null)
                {
                    return null;
                }

                //We have a role - represent it as a role identity
                Identity id = new Identity();
                id.Type = IdentityType.Role;
                id.Sid = roleSid.ToString();
                id.AccountName = String.Empty;
                id.DisplayName = r.Name;
                id.Domain = String.Empty;
                id.DistinguishedName = String.Empty;
                id.Description = r.Description;

                if (includeMembers)
                {
                    // Deleted members are included so that references to removed accounts stay
                    // visible in the list.
                    string[] members = roleComponent.QueryRoleMembersWithDeleted(roleSid, true);
                    id.Members = new String[members.Length];
                    members.CopyTo(id.Members, 0);
                }

                return id;
            }
        }
    }
}
