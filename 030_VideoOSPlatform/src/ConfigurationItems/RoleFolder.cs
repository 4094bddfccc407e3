using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Contains role folders and roles and implements methods for adding, copying and removing roles
    /// </summary>    
    [ExcludeFromCodeCoverage]
    public class RoleFolder : IConfigurationItem
    {
        /// <summary>
        /// Wraps a role folder item that has already been fetched.
        /// </summary>
        public RoleFolder(ServerId serverId, ConfigurationItem roleFolder)
            : base(serverId, roleFolder)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RoleFolder"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public RoleFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Builds the folder from a fully qualified item id.
        /// </summary>
        public RoleFolder(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Defaults to the role folder on the master site; EnvironmentManager must already be
        /// initialized.
        /// </summary>
        public RoleFolder() : base(EnvironmentManager.Instance.MasterSite.ServerId, "/RoleFolder")
        {
        }

        /// <summary>
        /// Gets the roles.
        /// </summary>
        /// <value>The roles.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<Role> Roles
        {
            get
            {
                // Fetches the children again on every read; only items of type "Role" are
                // returned.
                ConfigurationItem[] children = Wrapper.Children();
                List<Role> roles = new List<Role>();
                foreach (ConfigurationItem configurationItem in children)
                {
                    if (configurationItem.ItemType == "Role")
                    {
                        roles.Add(new Role(ServerId, configurationItem));
                    }
                }
                // A fresh list each time, and it is not connected to the server.
                return roles;
            }
        }

        /// <summary>
        /// Adds a new role
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="dualAuthorizationRequired">if set to <c>true</c> [dual authorization required].</param>
        /// <param name="makeUsersAnonymousDuringPTZSession">if set to <c>true</c> [make users anonymous during PTZ session].</param>
        /// <param name="allowMobileClientLogOn">if set to <c>true</c> [allow mobile client log on].</param>
        /// <param name="allowSmartClientLogOn">if set to <c>true</c> [allow smart client log on].</param>
        /// <param name="allowWebClientLogOn">if set to <c>true</c> [allow web client log on].</param>
        /// <param name="roleDefaultTimeProfile">The custom time profile to use as a default for this role.</param>
        /// <param name="roleClientLogOnTimeProfile">The custom time profile restricting client log on for this role.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddRole(string name, string description, bool dualAuthorizationRequired, bool makeUsersAnonymousDuringPTZSession, bool allowMobileClientLogOn, bool allowSmartClientLogOn, bool allowWebClientLogOn, string roleDefaultTimeProfile, string roleClientLogOnTimeProfile)
        {
            try
            {
                // Two-step call: the first ExecuteMethod returns a parameter item, and the
                // properties are set on it before it is executed.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper create = Wrapper.ExecuteMethod("AddRole");
                create.SetProperty("Name", name);
                create.SetProperty("Description", description);
                // The booleans are sent as "True" or "False", the same form Role reads back.
                create.SetProperty("DualAuthorizationRequired", dualAuthorizationRequired.ToString());
                create.SetProperty("MakeUsersAnonymousDuringPTZSession", makeUsersAnonymousDuringPTZSession.ToString());
                create.SetProperty("AllowMobileClientLogOn", allowMobileClientLogOn.ToString());
                create.SetProperty("AllowSmartClientLogOn", allowSmartClientLogOn.ToString());
                create.SetProperty("AllowWebClientLogOn", allowWebClientLogOn.ToString());
                // Time profile values are passed through as given; null handling is left to
                // SetProperty.
                create.SetProperty("RoleDefaultTimeProfile", roleDefaultTimeProfile);
                create.SetProperty("RoleClientLogOnTimeProfile", roleClientLogOnTimeProfile);
         
                // Executing the filled item creates the role on the server.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper added = create.ExecuteMethod("AddRole");
                return new ServerTask(added);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "RoleFolder",
                                                "Unable to call method 'AddRole':" + e.Message);
            }
            // Null means an ArgumentException was logged; any other exception reaches the caller.
            return null;
        }

        /// <summary>
        /// Gets a new instance of AddRoleServerTask class
        /// It is the complete version of AddRole
        /// </summary>
        /// <returns>New instance of AddRoleServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddRoleServerTask AddRole()
        {
            try
            {
                // Returns the unexecuted parameter item so the caller can set every field itself.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper added = Wrapper.ExecuteMethod("AddRole");
                return new AddRoleServerTask(added);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "RoleFolder",
                                                "Unable to call method 'AddRole':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Removes a role
        /// </summary>
        /// <param name="itemSelection">The item selection.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveRole(string itemSelection)
        {
            try
            {
                // Two-step call; the selection names the role to remove.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper create = Wrapper.ExecuteMethod("RemoveRole");
                create.SetProperty("ItemSelection", itemSelection);

                // The removal happens only on this second call.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper removed = create.ExecuteMethod("RemoveRole");
                return new ServerTask(removed);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "RoleFolder",
                                                "Unable to call method 'RemoveRole':" + e.Message);
            }
            // Null means an ArgumentException was logged.
            return null;
        }

        /// <summary>
        /// Gets a new instance of RemoveRoleServerTask class, which is the complete version of RemoveRole
        /// </summary>
        /// <returns>New instance of RemoveRoleServerTask </returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveRoleServerTask RemoveRole()
        {
            try
            {
                // Returns the unexecuted parameter item for the caller to fill in and run.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper removed = Wrapper.ExecuteMethod("RemoveRole");
                return new RemoveRoleServerTask(removed);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "RoleFolder",
                                                "Unable to call method 'RemoveRole':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Copies a role.
        /// </summary>
        /// <param name="itemSelection">The item selection.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask CopyRole(string itemSelection, string name, string description)
        {
            try
            {
                // The selection names the source role, and the name and description apply to the
                // new copy.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper create = Wrapper.ExecuteMethod("CopyRole");
                create.SetProperty("ItemSelection", itemSelection);
                create.SetProperty("Name", name);
                create.SetProperty("Description", description);
                
                // Executing the filled item creates the copy.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper addedRole = create.ExecuteMethod("CopyRole");
                return new ServerTask(addedRole);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "RoleFolder",
                                                "Unable to call method 'CopyRole':" + e.Message);
            }
            // Null means an ArgumentException was logged.
            return null;
        }

        /// <summary>
        /// Gets a new instance of CopyRoleServerTask class, which is the complete version of CopyRole.
        /// </summary>
        /// <returns>New instance of <see cref="CopyRoleServerTask"/></returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public CopyRoleServerTask CopyRole()
        {
            try
            {
                // Returns the unexecuted parameter item for the caller to fill in and run.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper addedRole = Wrapper.ExecuteMethod("CopyRole");
                return new CopyRoleServerTask(addedRole);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "RoleFolder",
                                                "Unable to call method 'CopyRole':" + e.Message);
            }
            return null;
        }


        /// <summary>
        /// Adds a new role
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        /// <param name="dualAuthorizationRequired">if set to <c>true</c> [dual authorization required].</param>
        /// <param name="makeUsersAnonymousDuringPTZSession">if set to <c>true</c> [make users anonymous during PTZ session].</param>
        /// <param name="allowMobileClientLogOn">if set to <c>true</c> [allow mobile client log on].</param>
        /// <param name="allowSmartClientLogOn">if set to <c>true</c> [allow smart client log on].</param>
        /// <param name="allowWebClientLogOn">if set to <c>true</c> [allow web client log on].</param>
        public ServerTask AddRole(string name, string description, bool dualAuthorizationRequired, bool makeUsersAnonymousDuringPTZSession, bool allowMobileClientLogOn, bool allowSmartClientLogOn, bool allowWebClientLogOn)
        {
            // Same as the longer AddRole overload, but no time profile properties are set, so the
            // server decides them.
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper create = Wrapper.ExecuteMethod("AddRole");
                create.SetProperty("Name", name);
                create.SetProperty("Description", description);
                create.SetProperty("DualAuthorizationRequired", dualAuthorizationRequired.ToString());
                create.SetProperty("MakeUsersAnonymousDuringPTZSession", makeUsersAnonymousDuringPTZSession.ToString());
                create.SetProperty("AllowMobileClientLogOn", allowMobileClientLogOn.ToString());
                create.SetProperty("AllowSmartClientLogOn", allowSmartClientLogOn.ToString());
                create.SetProperty("AllowWebClientLogOn", allowWebClientLogOn.ToString());

                // Executing the filled item creates the role.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper added = create.ExecuteMethod("AddRole");
                return new ServerTask(added);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "RoleFolder",
                                                "Unable to call method 'AddRole':" + e.Message);
            }
            // Null means an ArgumentException was logged.
            return null;
        }
    }
}
