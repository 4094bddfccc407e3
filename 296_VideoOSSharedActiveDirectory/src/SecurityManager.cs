using VideoOS.Shared.ActiveDirectory.DataSet;
using System;
using System.Collections;
using System.Data;
using System.Runtime.CompilerServices;

namespace VideoOS.Shared.ActiveDirectory
{
    /// <summary>
    /// Primary data model for the security functionality (Security Data Model). See SecurityDataset.
    /// </summary>
    public class SecurityManager
    {
        /// <summary>
        /// DataChanged event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Data.DataRowChangeEventArgs"/> instance containing the event data.</param>
        public delegate void DataChangedEventHandler(object sender, DataRowChangeEventArgs e);

        /// <summary>
        /// DataSaved event
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public delegate void DataSavedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Internal security dataset instance
        /// </summary>
        protected SecurityDataset _securitydataset;
        private Users _users;
        private Groups _groups;
        private Roles _roles;
        private SecurityAttributes _securityAttributes;
        private ActiveDirectorySyncronizationItems _ADSyncItems;
        /// <summary>
        /// Fixed ID of the built-in administrator role; AdministratorRole returns null if that role
        /// is absent or disabled.
        /// </summary>
        Guid AdministratorRoleID = new Guid("1f30d14b-ba91-4e8a-8838-eda17931f8fc");

        /// <summary>
        /// Creation with a dataset available.
        /// </summary>
        /// <param name="securityDataset">Existing SecurityDataset</param>
        public SecurityManager(SecurityDataset securityDataset)
        {
            _securitydataset = securityDataset;
            SecurityManager_Init();
        }

        /// <summary>
        /// Get and Set the security dataset. Setting will force a reinitialization.
        /// </summary>
        public SecurityDataset Dataset
        {
            get { return _securitydataset; }
            // Replacing the dataset rebuilds every collection, so objects taken from the old
            // collections still point at the old dataset.
            set
            {
                _securitydataset = value;
                SecurityManager_Init();
            }
        }

        /// <summary>
        /// Reset the internals to a NULL state.
        /// </summary>
        protected void SecurityManager_Init()
        {
            _users = new Users(this);
            _groups = new Groups(this);
            _roles = new Roles(this);
            _securityAttributes = new SecurityAttributes(this);
            _ADSyncItems = new ActiveDirectorySyncronizationItems(this);
        }

        /// <summary>
        /// Check to see if any changes have been made to the underlying data.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return _securitydataset.HasChanges();
            }
        }

        public Role AdministratorRole
        {
            get
            {
                return Roles[AdministratorRoleID];
            }
        }

        /// <summary>
        /// Check if a user is a member of the administrator role.
        /// </summary>
        /// <param name="user">User to be examined</param>
        /// <returns>true of the user is a member of the administrator role</returns>
        public bool IsAdministrator(User user)
        {
            if (user == null)
            {
                return false;
            }

            // Role membership here includes users who belong through a member group.
            return user.RoleMemberships.Contains(this.AdministratorRole);
        }

        /// <summary>
        /// Determines whether the specified user is allowed. 
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="securityAttributeName">Name of the security attribute.</param>
        /// <returns>
        ///     <c>true</c> if the specified user is allowed; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAllowed(User user, string securityAttributeName)
        {
            // An unknown attribute name gives null from the lookup, which the overload below
            // treats as not allowed.
            SecurityAttribute attr = SecurityAttributes[securityAttributeName];
            return this.IsAllowed(user, attr);
        }

        /// <summary>
        /// Determines whether the specified user is allowed. 
        /// For this to be true requires that the user is in a role that has been mapped
        /// to having that attribute (or the user is in the administrator role).
        /// </summary>
        /// <param name="user">The user.</param>
        /// <param name="attribute">Security attribute to be examined based on the user.</param>
        /// <returns>
        ///     <c>true</c> if the specified user is allowed; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAllowed(User user, SecurityAttribute attribute)
        {
            // A null user or attribute is denied rather than raising an error.
            if (attribute == null || user == null)
            {
                return false;
            }

            // Administrators pass every attribute check without a role mapping.
            if (IsAdministrator(user))
            {
                return true;
            }

            foreach (Role role in user.RoleMemberships.Values)
            {
                if (role.ApplicationSecurity.Contains(attribute))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Get the available SecurityAttributes
        /// </summary>
        public SecurityAttributes SecurityAttributes
        {
            get { return _securityAttributes; }
        }

        /// <summary>
        /// Get the available Users
        /// </summary>
        public Users Users
        {
            get { return _users; }
        }

        /// <summary>
        /// Get the available Groups
        /// </summary>
        public Groups Groups
        {
            get { return _groups; }
        }

        /// <summary>
        /// Get the available Roles
        /// </summary>
        public Roles Roles
        {
            get { return _roles; }
        }

        /// <summary>
        /// Generate an ArrayList of names for groups associated with a user
        /// </summary>
        /// <param name="userSID">User security identifier to look for</param>
        /// <returns>an ArrayList of groups associated with the userSID</returns>
        public ArrayList GroupsForUser(string userSID)
        {
            ArrayList ret = new ArrayList();
            User user = _users[userSID];
            if (user != null)
            {
                foreach (Group group in _groups.Values)
                {
                    if (group.Users.Contains(user))
                    {
                        ret.Add(group.SID);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Active Directory Synchronization Items in this SecurityDataset (and SecurityManager)
        /// </summary>
        public ActiveDirectorySyncronizationItems ActiveDirectorySyncronizationItems
        {
            get { return _ADSyncItems; }
        }

        #region DataChanged

        private DataChangedEventHandler _dataChangedHandlers;
        private DataSavedEventHandler _dataSavedHandlers;


        /// <summary>
        /// Register for a DataChangedEvent.
        /// </summary>
        public event DataChangedEventHandler DataChangedEvent
        {
            // Synchronized accessors lock this instance so handlers can be added and removed from
            // several threads.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _dataChangedHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _dataChangedHandlers -= value;
            }
        }

        /// <summary>
        /// Register for a DataSavedEvent.
        /// </summary>
        public event DataSavedEventHandler DataSavedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _dataSavedHandlers += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _dataSavedHandlers -= value;
            }
        }

        /// <summary>
        /// Internally used for when the data has changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Data.DataRowChangeEventArgs"/> instance containing the event data.</param>
        public void DataChanged(object sender, DataRowChangeEventArgs e)
        {
            // Any change other than a rollback marks the model dirty; a rollback alone clears it.
            isDirty = (e.Action != DataRowAction.Rollback);
            if (_dataChangedHandlers != null)
            {
                _dataChangedHandlers(sender, e);
            }
        }

        /// <summary>
        /// Internally used when the data has been saved.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        public void DataSaved(object sender, EventArgs e)
        {
            // Saving clears the dirty flag before listeners are told.
            isDirty = false;
            if (_dataSavedHandlers != null)
            {
                _dataSavedHandlers(sender, e);
            }
        }

        /// <summary>
        /// Check to see if there are changes pending to store to the underlying datbase.
        /// </summary>
        public bool IsDirty
        {
            get { return isDirty; }
        }
        private bool isDirty;

        #endregion
    }
}
