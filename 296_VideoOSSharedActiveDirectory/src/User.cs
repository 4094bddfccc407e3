using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
    /// <summary>
    /// A User Object residing in the Security Data Model (see SecurityDataset and SecurityManager.
    /// </summary>
    public class User : Principal
    {
        private GroupMembers _GroupMemberships;
        private RoleMembers _RoleMemberships;

        /// <summary>
        /// Creation of a User as a projection into a SecurityDataset
        /// </summary>
        /// <param name="manager">Owning SecurityManager</param>
        /// <param name="row">Database row to serve as data store</param>
        public User(SecurityManager manager, SecurityDataset.SecurityPrincipalsRow row) : base(manager, row) { }

        /// <summary>
        /// Groups associated with this User
        /// </summary>
        public GroupMembers GroupMemberships
        {
            get
            {
                if (_GroupMemberships == null)
                {
                    _GroupMemberships = new Shared.ActiveDirectory.GroupMembers(_manager, this);
                }
                return _GroupMemberships;
            }
        }

        /// <summary>
        /// Roles associated with this User
        /// </summary>
        public RoleMembers RoleMemberships
        {
            get
            {
                if (_RoleMemberships == null)
                {
                    _RoleMemberships = new Shared.ActiveDirectory.RoleMembers(_manager, this);
                }
                return _RoleMemberships;
            }
        }
    }
}
