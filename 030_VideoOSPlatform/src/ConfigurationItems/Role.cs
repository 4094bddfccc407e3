using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Represents a single role, with its claims, users, log-on flags, profiles and permission
    /// methods.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Role : IConfigurationItem
    {
        /// <summary>
        /// Wraps a role item that has already been fetched.
        /// </summary>
        public Role(ServerId serverId, ConfigurationItem role)
            : base(serverId, role)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Role"/> class.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="path">The path.</param>
        public Role(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Builds the role from a fully qualified item id.
        /// </summary>
        public Role(FQID fqid)
            : base(fqid)
        {
        }


        /// <summary>
        /// Gets the claim folder that contains the claims for this role
        /// </summary>
        /// <value>The claim folder.</value>
        public ClaimFolder ClaimFolder
        {
            get
            {
                // Fetches the children on each read and returns the first claim folder it finds.
                ConfigurationItem[] children = Wrapper.Children();
                foreach (ConfigurationItem configurationItem in children)
                {
                    if (configurationItem.ItemType == "ClaimFolder")
                    {
                        return new ClaimFolder(ServerId, configurationItem);
                    }
                }
                // Null when the role has no child of type "ClaimFolder".
                return null;
            }
        }

        /// <summary>
        /// Gets the user folder that contains the users and/or groups that are assigned this role
        /// </summary>
        /// <value>The user folder.</value>
        public UserFolder UserFolder
        {
            get
            {
                // Returns the first child of type "UserFolder"; any later ones are ignored.
                ConfigurationItem[] children = Wrapper.Children();
                foreach (ConfigurationItem configurationItem in children)
                {
                    if (configurationItem.ItemType == "UserFolder")
                    {
                        return new UserFolder(ServerId, configurationItem);
                    }
                }
                // Null when no user folder child exists, so callers must check for it.
                return null;
            }
        }

        /// <summary>
        /// Gets the id.
        /// </summary>
        /// <value>The id.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// Gets the role type values.
        /// </summary>
        /// <value>The role type values.</value>
        public Dictionary<string, string> RoleTypeValues
        {
            get
            {
                // Maps the allowed RoleType values to their display text, as provided by the
                // server.
                return Wrapper.GetEnumValues("RoleType");
            }
        }

        /// <summary>
        /// Gets the type of the role.
        /// </summary>
        /// <value>The type of the role.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RoleType
        {
            get
            {
                // Read-only; the raw server string is returned.
                return Wrapper.GetPropertyValue("RoleType");
            }
        }

        /// <summary>
        /// Gets the last modified.
        /// </summary>
        /// <value>The last modified.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime value;
                string propertyValue = Wrapper.GetPropertyValue("LastModified");
                // Uses the current culture to parse, so how a given string is read depends on the
                // machine's regional settings.
                if (DateTime.TryParse(propertyValue, out value))
                {
                    return value;
                }
                // DateTime.MinValue marks a missing or unparsable timestamp.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [dual authorization required].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [dual authorization required]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool DualAuthorizationRequired
        {
            get
            {
                // Boolean flags are stored as strings; any value other than "True" or "False"
                // reads as false.
                string propertyValue = Wrapper.GetPropertyValue("DualAuthorizationRequired");
                bool value = false;
                if (bool.TryParse(propertyValue, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                // bool.ToString gives "True" or "False", which round-trips through bool.TryParse.
                Wrapper.SetPropertyValue("DualAuthorizationRequired", value.ToString());
                // The dirty flag is what queues the change for saving.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [make users anonymous during PTZ session].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [make users anonymous during PTZ session]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool MakeUsersAnonymousDuringPTZSession
        {
            get
            {
                // Unparsable or missing values read as false.
                string propertyValue = Wrapper.GetPropertyValue("MakeUsersAnonymousDuringPTZSession");
                bool value = false;
                if (bool.TryParse(propertyValue, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                // Stored as "True" or "False" and marked dirty so it is saved.
                Wrapper.SetPropertyValue("MakeUsersAnonymousDuringPTZSession", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow mobile client log on].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow mobile client log on]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AllowMobileClientLogOn
        {
            get
            {
                // Missing or unparsable values read as false, which means mobile log-on is
                // reported as not allowed.
                string propertyValue = Wrapper.GetPropertyValue("AllowMobileClientLogOn");
                bool value = false;
                if (bool.TryParse(propertyValue, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                // Stored as "True" or "False" and marked dirty so it is saved.
                Wrapper.SetPropertyValue("AllowMobileClientLogOn", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow smart client log on].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow smart client log on]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AllowSmartClientLogOn
        {
            get
            {
                // Missing or unparsable values read as false.
                string propertyValue = Wrapper.GetPropertyValue("AllowSmartClientLogOn");
                bool value = false;
                if (bool.TryParse(propertyValue, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                // Stored as "True" or "False" and marked dirty so it is saved.
                Wrapper.SetPropertyValue("AllowSmartClientLogOn", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [allow web client log on].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [allow web client log on]; otherwise, <c>false</c>.
        /// </value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool AllowWebClientLogOn
        {
            get
            {
                // Missing or unparsable values read as false.
                string propertyValue = Wrapper.GetPropertyValue("AllowWebClientLogOn");
                bool value = false;
                if (bool.TryParse(propertyValue, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                // Stored as "True" or "False" and marked dirty so it is saved.
                Wrapper.SetPropertyValue("AllowWebClientLogOn", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets the client profile.
        /// </summary>
        /// <value>The client profile.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ClientProfile
        {
            get
            {
                // Read-only here; it is changed through SetClientProfile instead of a setter.
                return Wrapper.GetPropertyValue("ClientProfile");
            }
        }

        /// <summary>
        /// Gets or sets the role default time profile.
        /// </summary>
        /// <value>The role default time profile.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RoleDefaultTimeProfile
        {
            get
            {
                return Wrapper.GetPropertyValue("RoleDefaultTimeProfile");
            }
            set
            {
                // The value is stored as given, and nothing here checks that such a time profile
                // exists.
                Wrapper.SetPropertyValue("RoleDefaultTimeProfile", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Gets or sets the role client log on time profile.
        /// </summary>
        /// <value>The role client log on time profile.</value>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string RoleClientLogOnTimeProfile
        {
            get
            {
                return Wrapper.GetPropertyValue("RoleClientLogOnTimeProfile");
            }
            set
            {
                // The value is stored as given and not checked here.
                Wrapper.SetPropertyValue("RoleClientLogOnTimeProfile", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Sets the client time profile.
        /// </summary>
        /// <param name="itemSelection">The item selection.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask SetClientTimeProfile(string itemSelection)
        {
            try
            {
                // Two-step call: get the parameter item, set the selection, then execute it.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper startTask = Wrapper.ExecuteMethod("SetClientTimeProfile");
                startTask.SetProperty("ItemSelection", itemSelection);
                // Executing on the filled item applies the change on the server.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = startTask.ExecuteMethod("SetClientTimeProfile");
                return new ServerTask(result);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "Role",
                                                "Unable to call method 'SetClientTimeProfile':" + e.Message);
            }
            // Null means an ArgumentException was logged.
            return null;
        }

        /// <summary>
        /// Gets a new instance of <see cref="SetClientTimeProfileServerTask"/> class.
        /// It is the complete version of SetClientTimeProfile
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public SetClientTimeProfileServerTask SetClientTimeProfile()
        {
            try
            {
                // Returns the unexecuted parameter item, which the caller fills in and runs
                // through the task.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper startTask = Wrapper.ExecuteMethod("SetClientTimeProfile");
                return new SetClientTimeProfileServerTask(startTask);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "Role",
                                                "Unable to call method 'SetClientTimeProfile':" + e.Message);
            }
            return null;
        }
        /// <summary>
        /// Gets the client time profile.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask GetClientTimeProfile()
        {
            try
            {
                // Takes no parameters, so the parameter item is executed straight away.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper endTask = Wrapper.ExecuteMethod("GetClientTimeProfile");
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = endTask.ExecuteMethod("GetClientTimeProfile");
                return new ServerTask(result);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "Role",
                                                "Unable to call method 'GetClientTimeProfile':" + e.Message);
            }
            // Null means an ArgumentException was logged.
            return null;
        }

        /// <summary>
        /// Sets the client profile.
        /// </summary>
        /// <param name="itemSelection">The item selection.</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask SetClientProfile(string itemSelection)
        {
            try
            {
                // Same two-step pattern as SetClientTimeProfile.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper startTask = Wrapper.ExecuteMethod("SetClientProfile");
                startTask.SetProperty("ItemSelection", itemSelection);
                // The second call applies the selected client profile.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = startTask.ExecuteMethod("SetClientProfile");
                return new ServerTask(result);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "Role",
                                                "Unable to call method 'SetClientProfile':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Gets a new instance of SetClientProfileServerTask class,
        /// which is the complete version of SetClientProfile
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public SetClientProfileServerTask SetClientProfile()
        {
            try
            {
                // Returns the unexecuted parameter item for the caller to fill in.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper startTask = Wrapper.ExecuteMethod("SetClientProfile");
                return new SetClientProfileServerTask(startTask);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "Role",
                                                "Unable to call method 'SetClientProfile':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Changes the overall security permissions.
        /// </summary>
        /// <param name="securityNamespace">The namespace of the overall security object</param>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangeOverallSecurityPermissions(string securityNamespace)
        {
            try
            {
                // The namespace chooses which overall security object the permissions apply to.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper startTask = Wrapper.ExecuteMethod("ChangeOverallSecurityPermissions");
                startTask.SetProperty("SecurityNamespace", securityNamespace);
                // Executing on the filled item submits the change.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = startTask.ExecuteMethod("ChangeOverallSecurityPermissions");
                return new ServerTask(result);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "Role",
                                                "Unable to call method 'ChangeOverallSecurityPermissions':" + e.Message);
            }
            return null;
        }

        /// <summary>
        /// Gets a new instance of ChangeOverallSecurityPermissionsServerTask which is the complete version of 
        /// ChangeOverallSecurityPermissions.
        /// </summary>
        /// <returns>A new instance of ChangeOverallSecurityPermissionsServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangeOverallSecurityPermissionsServerTask ChangeOverallSecurityPermissions()
        {
            try
            {
                // Returns the parameter item without executing it, so the caller sets the
                // namespace and permissions before running it.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper changedRole = Wrapper.ExecuteMethod("ChangeOverallSecurityPermissions");
                return new ChangeOverallSecurityPermissionsServerTask(changedRole);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false,
                                                "Role",
                                                "Unable to call method 'ChangeOverallSecurityPermissions':" + e.Message);
            }
            // Null means an ArgumentException was logged.
            return null;

        }
    }
}
