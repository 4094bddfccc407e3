/*
 * Wraps a configuration folder that adds and removes credentials for detected devices by invoking
 * server methods by name through the inherited Wrapper. There are two ways to call it. The
 * one-step overloads write their arguments onto the wrapper returned by a first ExecuteMethod
 * call, execute that wrapper, and wrap the result in a ServerTask. The parameterless overloads
 * return a typed task whose properties the caller fills before calling Execute. Only
 * ArgumentException is caught; it is logged and the method returns null, while other exceptions
 * propagate to the caller.
 */
using System;
using System.Security;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The class represents an VideoOS.AddOn.Link AddOn.DetectedDeviceCredentialsFolder Configuration Item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DetectedDeviceCredentialsFolder : IConfigurationItem
    {
        #region Public constructors section
        /// <summary>
        /// All three constructors pass straight to the base class: one takes an already fetched
        /// item, one a server and path, and one an FQID.
        /// </summary>
        public DetectedDeviceCredentialsFolder(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem detectedDeviceCredentialsFolder)
            : base(serverId, detectedDeviceCredentialsFolder)
        {
        }
        public DetectedDeviceCredentialsFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }
        public DetectedDeviceCredentialsFolder(FQID fqid)
            : base(fqid)
        {
        }
        #endregion

        #region Public methods section
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDetectedDeviceCredential(string userName, SecureString password)
        {
            // Only ArgumentException is handled here, so callers must check for a null result, and
            // any other exception reaches them unchanged.
            try
            {
                // The wrapper returned by this first call is used as the parameter set: UserName
                // and Password are written to it before it is itself executed.
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod("AddDetectedDeviceCredential"); parameters.SetProperty("UserName", userName);
                // This is the SecureString form; it differs from the string overload further down
                // only in the password type passed to SetProperty.
                parameters.SetProperty("Password", password);
                // Executing the filled parameter wrapper produces the result wrapper that the
                // returned ServerTask holds.
                ConfigurationApiItemWrapper wrapper = parameters.ExecuteMethod("AddDetectedDeviceCredential");
                return new ServerTask(wrapper);
            }
            catch (ArgumentException ex)
            {
                // The log entry names the method and carries the exception text; control then
                // falls through to the null return.
                EnvironmentManager.Instance.Log(false, "DetectedDeviceCredentialsFolder", "Unable to call method 'AddDetectedDeviceCredential':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Returns the parameter wrapper inside a typed task instead of executing it, so the caller
        /// can set UserName with either Password or SecurePassword and then call Execute.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddDetectedDeviceCredentialServerTask AddDetectedDeviceCredential()
        {
            try
            {
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod("AddDetectedDeviceCredential");
                return new AddDetectedDeviceCredentialServerTask(parameters);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "DetectedDeviceCredentialsFolder", "Unable to call method 'AddDetectedDeviceCredential':" + ex.Message);
            }
            return null;
        }
        /// <summary>
        /// ItemSelection is passed as a raw string;
        /// RemoveDetectedDeviceCredentialServerTask.ItemSelectionValues lists the values the server
        /// offers for it.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask RemoveDetectedDeviceCredential(string itemSelection)
        {
            try
            {
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod("RemoveDetectedDeviceCredential"); parameters.SetProperty("ItemSelection", itemSelection);
                ConfigurationApiItemWrapper wrapper = parameters.ExecuteMethod("RemoveDetectedDeviceCredential");
                return new ServerTask(wrapper);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "DetectedDeviceCredentialsFolder", "Unable to call method 'RemoveDetectedDeviceCredential':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Two-step form of the removal: set ItemSelection on the returned task, then call Execute.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public RemoveDetectedDeviceCredentialServerTask RemoveDetectedDeviceCredential()
        {
            try
            {
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod("RemoveDetectedDeviceCredential");
                return new RemoveDetectedDeviceCredentialServerTask(parameters);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "DetectedDeviceCredentialsFolder", "Unable to call method 'RemoveDetectedDeviceCredential':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Plain-string password overload; the steps and the null-on-ArgumentException behaviour
        /// match the SecureString version.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddDetectedDeviceCredential(string userName, string password)
        {
            try
            {
                ConfigurationApiItemWrapper parameters = Wrapper.ExecuteMethod("AddDetectedDeviceCredential"); parameters.SetProperty("UserName", userName);
                parameters.SetProperty("Password", password);
                ConfigurationApiItemWrapper wrapper = parameters.ExecuteMethod("AddDetectedDeviceCredential");
                return new ServerTask(wrapper);
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "DetectedDeviceCredentialsFolder", "Unable to call method 'AddDetectedDeviceCredential':" + ex.Message);
            }
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Built only inside this assembly from a parameter wrapper, so every property reads from and
    /// writes to that same wrapper.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddDetectedDeviceCredentialServerTask : ServerTask
    {
        internal AddDetectedDeviceCredentialServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Runs the method on this task's own wrapper, so it uses whatever values the property
        /// setters have written; the result comes back as a new ServerTask.
        /// </summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("AddDetectedDeviceCredential"));
        }

        /// <summary>
        /// Hardware Credential id
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id { get { return Wrapper.GetPropertyValue("Id"); } }
        /// <summary>
        /// UserName to use when logging into device
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string UserName
        {
            get { return Wrapper.GetPropertyValue("UserName"); }
            // Each write also sets IsDirty so the wrapper is flagged as changed.
            set { Wrapper.SetPropertyValue("UserName", value); Wrapper.IsDirty = true; }
        }
        /// <summary>
        /// Password to use when logging into device
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public SecureString SecurePassword
        {
            // SecurePassword and Password both map to the single "Password" property, so setting
            // one replaces a value set through the other.
            get { return Wrapper.GetPropertySecureValue("Password"); }
            set { Wrapper.SetPropertyValue("Password", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Password to use when logging into device
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Password
        {
            get { return Wrapper.GetPropertyValue("Password"); }
            set { Wrapper.SetPropertyValue("Password", value); Wrapper.IsDirty = true; }
        }
    }
    [ExcludeFromCodeCoverage]
    public class RemoveDetectedDeviceCredentialServerTask : ServerTask
    {
        /// <summary>
        /// Same pattern as the add task: created internally around the parameter wrapper returned
        /// by the parameterless RemoveDetectedDeviceCredential.
        /// </summary>
        internal RemoveDetectedDeviceCredentialServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        public ServerTask Execute()
        {
            // Executes the removal with the ItemSelection currently held in this task's wrapper.
            return new ServerTask(Wrapper.ExecuteMethod("RemoveDetectedDeviceCredential"));
        }

        /// <summary>
        /// Gets the array of possible ItemSelection values to use
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> ItemSelectionValues
        {
            // The dictionary comes from the wrapper's enum values for "ItemSelection"; choose from
            // these before setting ItemSelection.
            get { return Wrapper.GetEnumValues("ItemSelection"); }
        }

        /// <summary>
        /// Gets or sets the ItemSelection value to use, use ItemSelectionValues dictionary to get list of possible values
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ItemSelection
        {
            get { return Wrapper.GetPropertyValue("ItemSelection"); }
            // The value is stored as given and the wrapper is marked dirty.
            set { Wrapper.SetPropertyValue("ItemSelection", value); Wrapper.IsDirty = true; }
        }
    }

}
