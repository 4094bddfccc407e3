/*
 * Builds, on the caller's thread, the list of users reachable through the configured server's
 * roles and reports it through the inherited FireUpdatedEvent. Update reads the role folder and
 * recurses through each role into its user items. It converts each user item to an Identity and
 * filters the result, and any exception is reported in place of the list. Close has nothing to
 * release because no work outlives Update.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.Management.Common;
using VideoOS.Event.PlatformPlugin.Shared;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    public class DRARIVELOwnerUpdateManager : OwnerUpdateManager
    {       
        public DRARIVELOwnerUpdateManager()
        { }

        private List<Identity> GetAllUsers()
        {
            return FilterUsers(GetUsersOnMaster());
        }

        /// <summary>
        /// Keeps one identity per SID, the first one seen. Drops entries lacking a SID or an
        /// account name, accounts whose name ends in '$', and the one fixed SID listed. Example:
        /// two entries sharing a SID plus one named 'HOST$' leave a single identity.
        /// </summary>
        private List<Identity> FilterUsers(HashSet<Identity> users)
        {
            Dictionary<string, Identity> result = new Dictionary<string, Identity>();
            foreach (Identity user in users)
            {
                if (user != null && 
                    user.Sid != null && 
                    user.AccountName != null &&
                    !result.ContainsKey(user.Sid) &&
                    !user.AccountName.ToLower().EndsWith("$") &&
                    !user.Sid.Equals("S-1-5-20"))
                    result.Add(user.Sid, user);
            }
            return new List<Identity>(result.Values);
        }

        /// <summary>
        /// Role items are expanded through their children, and non-folder user items become
        /// identities. Other kinds are ignored.
        /// </summary>
        private void GetUsers(Item role, HashSet<Identity> identities)
        {
            if(role.FQID.Kind == Kind.Role)
            {
                var children = role.GetChildren();

                if (children != null)
                    foreach (var child in children)
                        GetUsers(child, identities);
            }
            else if (role.FQID.FolderType == FolderType.No &&
                role.FQID.Kind == Kind.User)
            {
                var id = UserToIdentity(role);
                if (id != null)
                    identities.Add(id);
            }
        }

        /// <summary>
        /// An abort while reading the role tree returns whatever users were gathered so far. Other
        /// exceptions propagate to Update.
        /// </summary>
        protected HashSet<Identity> GetUsersOnMaster()
        {
            HashSet<Identity> users = new HashSet<Identity>();
            try
            {
                Item roleItem = Configuration.Instance.GetItem(new FQID(Configuration.Instance.ServerFQID.ServerId, FolderType.SubFolder, Kind.Role));
                if (roleItem != null)
                {
                    if (roleItem.HasChildren == HasChildren.Yes || roleItem.HasChildren == HasChildren.LazyLoaded)
                    {
                        List<Item> children = roleItem.GetChildren();
                        if (children != null)
                            foreach (Item child in children)
                                GetUsers(child, users);
                    }
                }
            }
            catch (System.Threading.ThreadAbortException)
            { }
            return users;
        }

        /// <summary>
        /// Splits DomainAccountName at backslashes: 'DOMAIN\account' gives Domain 'DOMAIN' and
        /// AccountName 'account'. A name with no backslash gives an empty Domain. When
        /// DomainAccountName is empty, neither field is assigned here. Unrecognised Type values map
        /// to Basic.
        /// </summary>
        private Identity UserToIdentity(Item user)
        {
            Identity id = new Identity();
            id.Sid = user.Properties["SID"];
            string dnAccountName = user.Properties["DomainAccountName"];
            if (!string.IsNullOrEmpty(dnAccountName))
            {
                string[] parts = dnAccountName.Split(@"\".ToCharArray());
                if (parts.Length > 1)
                {
                    id.Domain = parts[0];
                    id.AccountName = parts[1];
                }
                else
                {
                    id.Domain = "";
                    id.AccountName = parts.Length > 0 ? parts[0] : "";
                }
            }
            id.DisplayName = user.Name;
            id.Deleted = false;
            string type = user.Properties["Type"];
            switch (type)
            {
                case "WindowsGroup":
                    id.Type = IdentityType.WindowsGroup;
                    break;
                case "WindowsUser":
                    id.Type = IdentityType.WindowsUser;
                    break;
                case "Role":
                    id.Type = IdentityType.Role;
                    break;
                default:
                    id.Type = IdentityType.Basic;
                    break;
            }
            return id;
        }

        public override void Close()
        { }

        public override void Update(Item[] items)
        {
            try
            {
                var users = GetAllUsers();
                FireUpdatedEvent(users, null);
            }
            catch (Exception exc)
            {
                FireUpdatedEvent(null, exc);
            }
        }
    }
}
