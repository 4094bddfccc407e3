using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
    /// <summary>
    /// A Group Object residing in the Security Data Model (see SecurityDataset and SecurityManager.
    /// </summary>
    public class Group : Principal
    {
        UserMembers _UserMemberships;

        /// <summary>
        /// Creation of a Group as a projection into a SecurityDataset
        /// </summary>
        /// <param name="manager">Owning SecurityManager</param>
        /// <param name="row">Database row to serve as data store</param>
        public Group(SecurityManager manager, SecurityDataset.SecurityPrincipalsRow row)
            : base(manager, row)
        {
        }

        /// <summary>
        /// Users associated with this Group
        /// </summary>
        public UserMembers Users
        {
            get
            {
                // Cached after first use; contents stay live because the collection re-queries the
                // dataset.
                if (_UserMemberships == null)
                {
                    _UserMemberships = new Shared.ActiveDirectory.UserMembers(_manager, this);
                }

                return _UserMemberships;
            }
        }
    }
}
