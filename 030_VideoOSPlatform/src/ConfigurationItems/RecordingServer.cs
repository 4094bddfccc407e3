#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The Recording Server consists of the required functionality for recording and retrieving
    /// video and audio from multiple sources via different communications platforms.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RecordingServer : IConfigurationItem
    {
        #region Public constructor --------------------------------------------

        /// <summary>
        /// Constructor for creation of a new RecordingServer item (this constructor)
        /// </summary>
        /// <param name="serverId">Server information for this child item</param>
        /// <param name="recordingServer">ConfigurationApi data wrapper for internal use only</param>
        public RecordingServer(ServerId serverId, ConfigurationItem recordingServer) :
            base(serverId, recordingServer)
        {
        }
        /// <summary>
        /// Internal Constructor for creation of a new RecordingServer item
        /// </summary>
        /// <param name="serverId">Server information for this child item</param>
        /// <param name="path">Internal: path information for the item</param>
        public RecordingServer(ServerId serverId, string path) :
            base(serverId, path)
        {
        }
        /// <summary>
        /// Constructor for known existing RecordingServer item inside a ServerId. The RecordingServer Fqid.ObjectId is expected to represent
        /// the identifier for this RecordingServer
        /// </summary>
        /// <param name="fqid">Fqid to the RecordingServer item. Fqid.ObjectId expected to be a Guid, Fqid.ParentId expected to be ServerFolderType.</param>
        public RecordingServer(FQID fqid) :
            base(fqid)
        {
        }
        #endregion

        #region Public properties and Methods

        /// <summary>
        /// Get a reference to HardwareDriverFolder of associated HardwareDriverFolder.
        /// </summary>
        public HardwareDriverFolder HardwareDriverFolder
        {
            // Each read fetches the children again and wraps the first one whose ItemType matches,
            // so two reads give two separate objects. Null means the server reported no child of
            // this type.
            get
            {
                ConfigurationItem[] items = Wrapper.Children();
                foreach (ConfigurationItem item in items)
                {
                    if (item.ItemType == "HardwareDriverFolder")
                    {
                        return new HardwareDriverFolder(ServerId, item);
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Get a reference to HardwareFolder of associated HardwareFolder.
        /// </summary>
        public HardwareFolder HardwareFolder
        {
            // Like HardwareDriverFolder: each read fetches the children again, wraps the first
            // "HardwareFolder" child, and returns null when there is none.
            get
            {
                ConfigurationItem[] items = Wrapper.Children();
                foreach (ConfigurationItem item in items)
                {
                    if (item.ItemType == "HardwareFolder")
                    {
                        return new HardwareFolder(ServerId, item);
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Get a reference to RecordingServerFailoverFolder of associated RecordingServerFailoverFolder.
        /// </summary>
        public RecordingServerFailoverFolder RecordingServerFailoverFolder
        {
            // Each read fetches the children again and wraps the first
            // "RecordingServerFailoverFolder" child. Null when the server has no failover folder
            // under this item.
            get
            {
                ConfigurationItem[] items = Wrapper.Children();
                foreach (ConfigurationItem item in items)
                {
                    if (item.ItemType == "RecordingServerFailoverFolder")
                    {
                        return new RecordingServerFailoverFolder(ServerId, item);
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Get a reference to RecordingServerMulticastFolder of associated RecordingServerMulticastFolder.
        /// </summary>
        public RecordingServerMulticastFolder RecordingServerMulticastFolder
        {
            // Each read fetches the children again and wraps the first
            // "RecordingServerMulticastFolder" child, or returns null.
            get
            {
                ConfigurationItem[] items = Wrapper.Children();
                foreach (ConfigurationItem item in items)
                {
                    if (item.ItemType == "RecordingServerMulticastFolder")
                    {
                        return new RecordingServerMulticastFolder(ServerId, item);
                    }
                }
                return null;
            }
        }
        /// <summary>
        /// Get a reference to StorageFolder of associated StorageFolder.
        /// </summary>
        public StorageFolder StorageFolder
        {
            // Each read fetches the children again and wraps the first "StorageFolder" child, or
            // returns null.
            get
            {
                ConfigurationItem[] items = Wrapper.Children();
                foreach (ConfigurationItem item in items)
                {
                    if (item.ItemType == "StorageFolder")
                    {
                        return new StorageFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Enabled/disabled property for this item - technically part of the EnableProperty interface, but only visible for supported item types.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return Wrapper.ConfigurationItem.EnableProperty.Enabled;
            }
            // The change only sets the dirty flag here, so it reaches the server only when the
            // item is saved.
            set
            {
                Wrapper.ConfigurationItem.EnableProperty.Enabled = value;
                Wrapper.IsDirty = true;
            }
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id { get => Wrapper.GetPropertyValue("Id"); }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            // A missing or unparsable value gives DateTime.MinValue rather than an exception.
            // Callers should treat MinValue as "unknown". The parse uses the current culture.
            get
            {
                DateTime dateTime;
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out dateTime))
                {
                    return dateTime;
                }
                return DateTime.MinValue;

            }
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public int SynchronizationTime
        {
            // A stored "0", an empty value and an unparsable value all read back as 0, so 0 cannot
            // tell "unset" from a real zero.
            get
            {
                string sValue = Wrapper.GetPropertyValue("SynchronizationTime");
                int value = 0;
                if (int.TryParse(sValue, out value))
                {
                    return value;
                }
                return 0;
            }
            set
            {
                // Written with the invariant culture so the stored digits do not depend on the
                // client's regional settings.
                Wrapper.SetPropertyValue("SynchronizationTime", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string TimeZoneName { get => Wrapper.GetPropertyValue("TimeZoneName"); }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string HostName { get => Wrapper.GetPropertyValue("HostName"); }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public int PortNumber
        {
            // This is read-only here. An unparsable or missing value reads as 0, which is not a
            // usable port, so check for it before connecting.
            get
            {
                string sValue = Wrapper.GetPropertyValue("PortNumber");
                int value = 0;
                if (int.TryParse(sValue, out value))
                {
                    return value;
                }
                return 0;
            }
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string WebServerUri { get => Wrapper.GetPropertyValue("WebServerUri"); }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string ActiveWebServerUri { get => Wrapper.GetPropertyValue("ActiveWebServerUri"); }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public bool PublicAccessEnabled
        {
            // bool.TryParse ignores case, so "True" and "true" both read as true. Anything else,
            // including an empty value, reads as false.
            get
            {
                string sValue = Wrapper.GetPropertyValue("PublicAccessEnabled");
                bool value = false;
                if (bool.TryParse(sValue, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                // bool.ToString writes "True" or "False", which the getter parses back.
                Wrapper.SetPropertyValue("PublicAccessEnabled", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string PublicWebserverHostName
        {
            get => Wrapper.GetPropertyValue("PublicWebserverHostName");
            set
            {
                Wrapper.SetPropertyValue("PublicWebserverHostName", value);
                Wrapper.IsDirty = true;
            }

        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public int PublicWebserverPort
        {
            // An unparsable or missing value reads as 0. The setter does no range check, so any
            // int is stored as given.
            get
            {
                string sValue = Wrapper.GetPropertyValue("PublicWebserverPort");
                int value = 0;
                if (int.TryParse(sValue, out value))
                {
                    return value;
                }
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("PublicWebserverPort", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string MulticastServerAddress
        {
            get => Wrapper.GetPropertyValue("MulticastServerAddress");
            set
            {
                Wrapper.SetPropertyValue("MulticastServerAddress", value);
                Wrapper.IsDirty = true;
            }

        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public bool ShutdownOnStorageFailure
        {
            // An absent or unparsable value reads as false, the same as an explicit "False".
            get
            {
                string sValue = Wrapper.GetPropertyValue("ShutdownOnStorageFailure");
                bool value = false;
                if (bool.TryParse(sValue, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("ShutdownOnStorageFailure", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
        /// <param name="hardwareAddress">String value</param>
        /// <param name="hardwareDriverPath">String value</param>
        /// <param name="userName">String value</param>
        /// <param name="password">SecureString value</param>
        /// <param name="customData">String value</param>
        /// <returns>ServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddHardware(string hardwareAddress, string hardwareDriverPath, string userName, System.Security.SecureString password, string customData)
        {
            // ExecuteMethod on the item returns a parameter wrapper. The properties are set on it,
            // and the second ExecuteMethod on that wrapper starts the task. The two calls must
            // stay in this order.
            try
            {
                ConfigurationApiItemWrapper paramsWrapper = Wrapper.ExecuteMethod("AddHardware");
                paramsWrapper.SetProperty("HardwareAddress", hardwareAddress);
                paramsWrapper.SetProperty("HardwareDriverPath", hardwareDriverPath);
                paramsWrapper.SetProperty("UserName", userName);
                paramsWrapper.SetProperty("Password", password);
                paramsWrapper.SetProperty("CustomData", customData);
                // Only ArgumentException is caught and logged, and then the method returns null.
                // Any other exception reaches the caller.
                return new ServerTask(paramsWrapper.ExecuteMethod("AddHardware"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'AddHardware':" + ex.Message);
            }
            return null;
        }

        /// <returns>AddHardwareServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public AddHardwareServerTask AddHardware()
        {
            // Returns the unstarted parameter wrapper, so the caller fills in the properties and
            // then calls Execute. Null after a logged ArgumentException.
            try
            {
                return new AddHardwareServerTask(Wrapper.ExecuteMethod("AddHardware"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'AddHardware':" + ex.Message);
            }
            return null;
        }

        /// <returns>ClassCollectionServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask GetOtherDevicesWithMediaOnRecorder()
        {
            try
            {
                // The method takes no parameters, so the parameter wrapper is executed straight
                // away.
                return new ClassCollectionServerTask(Wrapper.ExecuteMethod("GetOtherDevicesWithMediaOnRecorder").ExecuteMethod("GetOtherDevicesWithMediaOnRecorder"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'GetOtherDevicesWithMediaOnRecorder':" + ex.Message);
            }
            return null;
        }

        /// <param name="hardwareAddress">String value</param>
        /// <param name="hardwareDriverIds">String value</param>
        /// <param name="userName">String value</param>
        /// <param name="password">SecureString value</param>
        /// <param name="useDefaultCredentials">Bool value</param>
        /// <returns>ClassCollectionServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask HardwareScan(string hardwareAddress, string hardwareDriverIds, string userName, System.Security.SecureString password, bool useDefaultCredentials)
        {
            // This follows the same two-step pattern as AddHardware: fetch the parameter wrapper,
            // set the properties, then execute it.
            try
            {
                ConfigurationApiItemWrapper paramsWrapper = Wrapper.ExecuteMethod("HardwareScan");
                paramsWrapper.SetProperty("HardwareAddress", hardwareAddress);
                paramsWrapper.SetProperty("HardwareDriverIds", hardwareDriverIds);
                paramsWrapper.SetProperty("UserName", userName);
                paramsWrapper.SetProperty("Password", password);
                // The bool is sent as "True" or "False" text, like every other property value.
                paramsWrapper.SetProperty("UseDefaultCredentials", useDefaultCredentials.ToString());
                return new ClassCollectionServerTask(paramsWrapper.ExecuteMethod("HardwareScan"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'HardwareScan':" + ex.Message);
            }
            return null;
        }

        /// <returns>HardwareScanServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public HardwareScanServerTask HardwareScan()
        {
            // Returns the unstarted parameter wrapper. The caller sets the properties and calls
            // Execute on it.
            try
            {
                return new HardwareScanServerTask(Wrapper.ExecuteMethod("HardwareScan"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'HardwareScan':" + ex.Message);
            }
            return null;
        }

        /// <param name="primaryUserName">String value</param>
        /// <param name="primaryPassword">String value</param>
        /// <param name="secondaryUserName">String value</param>
        /// <param name="secondaryPassword">String value</param>
        /// <param name="tertiaryUserName">String value</param>
        /// <param name="tertiaryPassword">String value</param>
        /// <param name="useDefaultCredentials">Bool value</param>
        /// <param name="useSecurePort">Bool value</param>
        /// <returns>ClassCollectionServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask HardwareScanExpress(string primaryUserName, string primaryPassword, string secondaryUserName, string secondaryPassword, string tertiaryUserName, string tertiaryPassword, bool useDefaultCredentials, bool useSecurePort)
        {
            try
            {
                // All three credential pairs are sent together. Null arguments are passed on to
                // SetProperty as they are.
                ConfigurationApiItemWrapper paramsWrapper = Wrapper.ExecuteMethod("HardwareScanExpress");
                paramsWrapper.SetProperty("PrimaryUserName", primaryUserName);
                paramsWrapper.SetProperty("PrimaryPassword", primaryPassword);
                paramsWrapper.SetProperty("SecondaryUserName", secondaryUserName);
                paramsWrapper.SetProperty("SecondaryPassword", secondaryPassword);
                paramsWrapper.SetProperty("TertiaryUserName", tertiaryUserName);
                paramsWrapper.SetProperty("TertiaryPassword", tertiaryPassword);
                paramsWrapper.SetProperty("UseDefaultCredentials", useDefaultCredentials.ToString());
                // Every property must be set before the second ExecuteMethod. Properties set after
                // that call are not part of the started task.
                paramsWrapper.SetProperty("UseSecurePort", useSecurePort.ToString());
                return new ClassCollectionServerTask(paramsWrapper.ExecuteMethod("HardwareScanExpress"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'HardwareScanExpress':" + ex.Message);
            }
            return null;
        }

        /// <returns>HardwareScanExpressServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public HardwareScanExpressServerTask HardwareScanExpress()
        {
            // Returns the unstarted parameter wrapper for the caller to fill in before it runs the
            // task.
            try
            {
                return new HardwareScanExpressServerTask(Wrapper.ExecuteMethod("HardwareScanExpress"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'HardwareScanExpress':" + ex.Message);
            }
            return null;
        }

        /// <returns>ClassCollectionServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ClassCollectionServerTask LoadTasks()
        {
            try
            {
                // No parameters are needed, so the wrapper is executed immediately. Returns null
                // after a logged ArgumentException.
                return new ClassCollectionServerTask(Wrapper.ExecuteMethod("LoadTasks").ExecuteMethod("LoadTasks"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'LoadTasks':" + ex.Message);
            }
            return null;
        }



        /// <summary>
        /// Add Hardware to Recording Server. Will throw DRARIVELException if the operation is not possible.
        /// </summary>
        /// <param name="hardwareAddress">Address/ip to link video source server to.</param>
        /// <param name="hardwareDriverPath">The path (returned from GetDriverList) to the driver to communicate with the video source server.</param>
        /// <param name="userName">The user name to access the video source server (if anonymous accesss set username to empty string).</param>
        /// <param name="password">The password to be used to access the video source.</param>
        /// <returns>IDisposable object containing information about the operation.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddHardware(string hardwareAddress, string hardwareDriverPath, string userName, string password)
        {
            // This overload never sets CustomData, so the server gets no value for it.
            try
            {
                // The parameters must be set on this wrapper before the second ExecuteMethod,
                // which starts the task.
                ConfigurationApiItemWrapper paramsWrapper = Wrapper.ExecuteMethod("AddHardware");
                paramsWrapper.SetProperty("HardwareAddress", hardwareAddress);
                paramsWrapper.SetProperty("HardwareDriverPath", hardwareDriverPath);
                paramsWrapper.SetProperty("UserName", userName);
                paramsWrapper.SetProperty("Password", password);
                return new ServerTask(paramsWrapper.ExecuteMethod("AddHardware"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'AddHardware':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Add Hardware to Recording Server. Will throw DRARIVELException if the operation is not possible.
        /// </summary>
        /// <param name="hardwareAddress">Address/ip to link video source server to.</param>
        /// <param name="hardwareDriverPath">The path (returned from GetDriverList) to the driver to communicate with the video source server.</param>
        /// <param name="userName">The user name to access the video source server (if anonymous accesss set username to empty string).</param>
        /// <param name="password">The password to be used to access the video source.</param>
        /// <returns>IDisposable object containing information about the operation.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask AddHardware(string hardwareAddress, string hardwareDriverPath, string userName, System.Security.SecureString password)
        {
            try
            {
                // This is the same as the plain-string overload, but the password is given as a
                // SecureString.
                ConfigurationApiItemWrapper paramsWrapper = Wrapper.ExecuteMethod("AddHardware");
                paramsWrapper.SetProperty("HardwareAddress", hardwareAddress);
                paramsWrapper.SetProperty("HardwareDriverPath", hardwareDriverPath);
                paramsWrapper.SetProperty("UserName", userName);
                paramsWrapper.SetProperty("Password", password);
                return new ServerTask(paramsWrapper.ExecuteMethod("AddHardware"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'AddHardware':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Add Hardware to Recording Server. Will throw DRARIVELException if the operation is not possible.
        /// </summary>
        /// <param name="hardwareScanResult">From the result of a HardwareScanServerTask execution, containing the list of drivers reported.</param>
        /// <param name="customData">Optional information passed on to the driver in question, specifying how to add the hardware.</param>
        /// <returns>ServerTask.</returns>
        public ServerTask AddHardware(ChildTaskDetail hardwareScanResult, string customData = null)
        {
            // Fails fast with a DRARIVEL exception instead of letting a null lead to a
            // NullReferenceException in GetProperty.
            if (hardwareScanResult == null)
                throw new ArgumentNullDRARIVELException(nameof(hardwareScanResult));

            string hardwareAddress = hardwareScanResult.GetProperty("HardwareAddress");
            string hardwareDriverPath = hardwareScanResult.GetProperty("HardwareDriverPath");
            string userName = hardwareScanResult.GetProperty("UserName");
            string password = hardwareScanResult.GetProperty("Password");

            // All four values are required. An empty string passes this check; only a missing
            // property (null) is rejected.
            if (hardwareAddress == null || hardwareDriverPath == null || userName == null || password == null)
                throw new ArgumentDRARIVELException("One or more required properties missing in the provided hardwareScanResult. It must be the result of a hardware scan task.");

            try
            {
                ConfigurationApiItemWrapper paramsWrapper = Wrapper.ExecuteMethod("AddHardware");
                paramsWrapper.SetProperty("HardwareAddress", hardwareAddress);
                paramsWrapper.SetProperty("HardwareDriverPath", hardwareDriverPath);
                paramsWrapper.SetProperty("UserName", userName);
                paramsWrapper.SetProperty("Password", password);

                // A null or empty customData leaves the CustomData property unset rather than
                // sending an empty value.
                if (!string.IsNullOrEmpty(customData))
                    paramsWrapper.SetProperty("CustomData", customData);

                return new ServerTask(paramsWrapper.ExecuteMethod("AddHardware"));
            }
            catch (ArgumentException ex)
            {
                // The argument checks above throw to the caller. Only ArgumentException raised
                // during the server call is logged and turned into null.
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'AddHardware':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Scan a subnet looking for hardware (cameras / microphones / encoders etc.). Uses  the List of Hardware Sources - see GetHardwareList(). Does not configure the Recording Server.  Will throw DRARIVELException if the operation is not possible.
        /// </summary>
        /// <param name="hardwareAddress">Address/ip to link video source server to.</param>
        /// <param name="hardwareDriverIds">Collection of ids for the drivers to use (separated by the ; sign)</param>
        /// <param name="userName">The user name to access the video source server (if anonymous access set username to empty string).</param>
        /// <param name="password">The password to be used to access the video source.</param>
        /// <param name="useDefaultCredentials">Specify whether to use default credentials when creating/scanning hardware, but not specifying username and password.</param>
        /// <returns>IDisposable object containing information about the operation.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask HardwareScan(string hardwareAddress, string hardwareDriverIds, string userName, string password, bool useDefaultCredentials)
        {
            try
            {
                // Returns a plain ServerTask, unlike the SecureString overload, which returns a
                // ClassCollectionServerTask.
                ConfigurationApiItemWrapper paramsWrapper = Wrapper.ExecuteMethod("HardwareScan");
                paramsWrapper.SetProperty("HardwareAddress", hardwareAddress);
                paramsWrapper.SetProperty("HardwareDriverIds", hardwareDriverIds);
                paramsWrapper.SetProperty("UserName", userName);
                paramsWrapper.SetProperty("Password", password);
                paramsWrapper.SetProperty("UseDefaultCredentials", useDefaultCredentials.ToString());
                return new ServerTask(paramsWrapper.ExecuteMethod("HardwareScan"));
            }
            catch (ArgumentException ex)
            {
                EnvironmentManager.Instance.Log(false, "RecordingServer", "Unable to call method 'HardwareScan':" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Scan a subnet for hardware by simultaneously supplying username/password combinations. Uses  the List of Hardware Sources - see GetHardwareList(). Does not configure the Recording Server. Will throw DRARIVELException if the operation is not possible.
        /// </summary>
        /// <param name="primaryUserName">The user name to access the video source server (if anonymous access set username to empty string).</param>
        /// <param name="primaryPassword">The password to be used to access the video source.</param>
        /// <param name="secondaryUserName">The secondary user name to access the video source server (if anonymous access set username to empty string).</param>
        /// <param name="secondaryPassword">The secondary password to be used to access the video source.</param>
        /// <param name="tertiaryUserName">The tertiary user name to access the video source server (if anonymous access set username to empty string).</param>
        /// <param name="tertiaryPassword">The tertiary password to be used to access the video source.</param>
        /// <param name="useDefaultCredentials">Specify whether to use default credentials when creating/scanning hardware, but not specifying username and password.</param>
        /// <returns>ServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate"), SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask HardwareScanExpress(string primaryUserName, string primaryPassword, string secondaryUserName, string secondaryPassword, string tertiaryUserName, string tertiaryPassword, bool useDefaultCredentials)
        {
            // Keeps the older seven-argument call working by always passing useSecurePort as
            // false.
            return HardwareScanExpress(primaryUserName, primaryPassword, secondaryUserName, secondaryPassword, tertiaryUserName, tertiaryPassword, useDefaultCredentials, false);
        }

        #endregion
    }
    /// <summary>
    /// The AddHardwareServerTask task provides method and properties
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddHardwareServerTask : ServerTask
    {
        /// <summary>
        /// Built only inside this assembly, from a parameter wrapper that has not been executed
        /// yet.
        /// </summary>
        internal AddHardwareServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        { }

        /// <returns>ServerTask</returns>
        public ServerTask Execute()
        {
            // Starts the task with whatever properties have been set on this wrapper so far.
            return new ServerTask(Wrapper.ExecuteMethod("AddHardware"));
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string HardwareAddress
        {
            get => Wrapper.GetPropertyValue("HardwareAddress");
            set
            {
                Wrapper.SetPropertyValue("HardwareAddress", value);
                Wrapper.IsDirty = true;
            }

        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string HardwareDriverPath
        {
            get => Wrapper.GetPropertyValue("HardwareDriverPath");
            set
            {
                Wrapper.SetPropertyValue("HardwareDriverPath", value);
                Wrapper.IsDirty = true;
            }

        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string UserName
        {
            get => Wrapper.GetPropertyValue("UserName");
            set
            {
                Wrapper.SetPropertyValue("UserName", value);
                Wrapper.IsDirty = true;
            }

        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public System.Security.SecureString SecurePassword
        {
            // This shares the "Password" property with Password, so setting either one replaces
            // the value the other returns.
            get => Wrapper.GetPropertySecureValue("Password");
            set
            {
                Wrapper.SetPropertyValue("Password", value);
                Wrapper.IsDirty = true;
            }

        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Password
        {
            // This is the same stored value as SecurePassword, exposed as plain text.
            get => Wrapper.GetPropertyValue("Password");
            set
            {
                Wrapper.SetPropertyValue("Password", value);
                Wrapper.IsDirty = true;
            }

        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string CustomData
        {
            // The value is passed through as it is. An empty string is stored here, unlike in
            // AddHardware(ChildTaskDetail), which skips it.
            get => Wrapper.GetPropertyValue("CustomData");
            set
            {
                Wrapper.SetPropertyValue("CustomData", value);
                Wrapper.IsDirty = true;
            }

        }

    }
    /// <summary>
    /// The HardwareScanServerTask task provides method and properties
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HardwareScanServerTask : ClassCollectionServerTask
    {
        /// <summary>
        /// Built only inside this assembly, from an unexecuted HardwareScan parameter wrapper.
        /// </summary>
        internal HardwareScanServerTask(ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        { }

        /// <returns>ServerTask</returns>
        public ServerTask Execute()
        {
            // Runs the scan with the properties set on this wrapper so far.
            return new ServerTask(Wrapper.ExecuteMethod("HardwareScan"));
        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string HardwareAddress
        {
            get => Wrapper.GetPropertyValue("HardwareAddress");
            set
            {
                Wrapper.SetPropertyValue("HardwareAddress", value);
                Wrapper.IsDirty = true;
            }

        }

        [SuppressMessage("Microsoft.Usage", "CA2227: CollectionPropertiesShouldBeReadOnly"), SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public Collection<string> HardwareDriverIds
        {
            // The collection is rebuilt from the stored separated string on every read. To store a
            // change, assign a whole collection back.
            get => ConfigurationApiUtil.SeparatorStringToCollection(Wrapper.GetPropertyValue("HardwareDriverIds"));
            set
            {
                // The collection is joined into one separated string before it is stored.
                Wrapper.SetPropertyValue("HardwareDriverIds", ConfigurationApiUtil.ToSeparatorString(value));
                Wrapper.IsDirty = true;
            }
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string UserName
        {
            get => Wrapper.GetPropertyValue("UserName");
            set
            {
                Wrapper.SetPropertyValue("UserName", value);
                Wrapper.IsDirty = true;
            }

        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public System.Security.SecureString SecurePassword
        {
            // This shares the "Password" property with Password, so the last one set wins.
            get => Wrapper.GetPropertySecureValue("Password");
            set
            {
                Wrapper.SetPropertyValue("Password", value);
                Wrapper.IsDirty = true;
            }

        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Password
        {
            get => Wrapper.GetPropertyValue("Password");
            set
            {
                Wrapper.SetPropertyValue("Password", value);
                Wrapper.IsDirty = true;
            }

        }

        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public bool UseDefaultCredentials
        {
            get
            {
                // Anything other than a parsable "true" or "false" reads as false.
                string sValue = Wrapper.GetPropertyValue("UseDefaultCredentials");
                bool value = false;
                if (bool.TryParse(sValue, out value))
                {
                    return value;
                }
                return false;
            }
            set
            {
                Wrapper.SetPropertyValue("UseDefaultCredentials", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

    }
    /// <summary>
    /// The RecordingServerFailover item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RecordingServerFailover : IConfigurationItem
    {
        /// <summary>
        /// Constructor for creation of a new RecordingServerFailover item (this constructor)
        /// </summary>
        /// <param name="serverId">Server information for this child item</param>
        /// <param name="recordingServerFailover">ConfigurationApi data wrapper for internal use only</param>
        public RecordingServerFailover(ServerId serverId, ConfigurationItem recordingServerFailover) :
            base(serverId, recordingServerFailover)
        {
        }
        /// <summary>
        /// Internal Constructor for creation of a new RecordingServerFailover item
        /// </summary>
        /// <param name="serverId">Server information for this child item</param>
        /// <param name="path">Internal: path information for the item</param>
        public RecordingServerFailover(ServerId serverId, string path) :
            base(serverId, path)
        {
        }
        /// <summary>
        /// Constructor for known existing RecordingServerFailover item inside a ServerId. The RecordingServerFailover Fqid.ObjectId is expected to represent
        /// the identifier for this RecordingServerFailover
        /// </summary>
        /// <param name="fqid">Fqid to the RecordingServerFailover item. Fqid.ObjectId expected to be a Guid, Fqid.ParentId expected to be ChildsFolderType.</param>
        public RecordingServerFailover(FQID fqid) :
            base(fqid)
        {
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id { get => Wrapper.GetPropertyValue("Id"); }

        /// <summary>
        /// The allowed values for PrimaryFailoverGroup come from the server's enum list. Pick
        /// PrimaryFailoverGroup from these entries.
        /// </summary>
        public Dictionary<string, string> PrimaryFailoverGroupValues { get => Wrapper.GetEnumValues("PrimaryFailoverGroup"); }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string PrimaryFailoverGroup
        {
            get => Wrapper.GetPropertyValue("PrimaryFailoverGroup");
            set
            {
                Wrapper.SetPropertyValue("PrimaryFailoverGroup", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// The allowed values for SecondaryFailoverGroup come from the server's enum list.
        /// </summary>
        public Dictionary<string, string> SecondaryFailoverGroupValues { get => Wrapper.GetEnumValues("SecondaryFailoverGroup"); }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string SecondaryFailoverGroup
        {
            get => Wrapper.GetPropertyValue("SecondaryFailoverGroup");
            set
            {
                Wrapper.SetPropertyValue("SecondaryFailoverGroup", value);
                Wrapper.IsDirty = true;
            }

        }

        /// <summary>
        /// The allowed values for HotStandby come from the server's enum list.
        /// </summary>
        public Dictionary<string, string> HotStandbyValues { get => Wrapper.GetEnumValues("HotStandby"); }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public string HotStandby
        {
            get => Wrapper.GetPropertyValue("HotStandby");
            set
            {
                Wrapper.SetPropertyValue("HotStandby", value);
                Wrapper.IsDirty = true;
            }

        }


        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]

        public int FailoverPort
        {
            get
            {
                // A missing or unparsable value reads as 0. The value is written back using the
                // invariant culture.
                string sValue = Wrapper.GetPropertyValue("FailoverPort");
                int value = 0;
                if (int.TryParse(sValue, out value))
                {
                    return value;
                }
                return 0;
            }
            set
            {
                Wrapper.SetPropertyValue("FailoverPort", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }
    }
    /// <summary>
    /// The RecordingServerFailoverFolder item
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RecordingServerFailoverFolder : IConfigurationItem
    {
        /// <summary>
        /// Constructor for creation of a new RecordingServerFailoverFolder item (this constructor)
        /// </summary>
        /// <param name="serverId">Server information for this child item</param>
        /// <param name="recordingServerFailoverFolder">ConfigurationApi data wrapper for internal use only</param>
        public RecordingServerFailoverFolder(ServerId serverId, ConfigurationItem recordingServerFailoverFolder) :
            base(serverId, recordingServerFailoverFolder)
        {
        }
        /// <summary>
        /// Internal Constructor for creation of a new RecordingServerFailoverFolder item
        /// </summary>
        /// <param name="serverId">Server information for this child item</param>
        /// <param name="path">Internal: path information for the item</param>
        public RecordingServerFailoverFolder(ServerId serverId, string path) :
            base(serverId, path)
        {
        }
        /// <summary>
        /// Constructor for known existing RecordingServerFailoverFolder item inside a ServerId. The RecordingServerFailoverFolder Fqid.ObjectId is expected to represent
        /// the identifier for this RecordingServerFailoverFolder
        /// </summary>
        /// <param name="fqid">Fqid to the RecordingServerFailoverFolder item. Fqid.ObjectId expected to be a Guid, Fqid.ParentId expected to be ServerFolderType.</param>
        public RecordingServerFailoverFolder(FQID fqid) :
            base(fqid)
        {
        }
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<RecordingServerFailover> RecordingServerFailovers
        {
            get
            {
                // Collects every child of type "RecordingServerFailover" and skips any others. If
                // there are none, the result is an empty list rather than null.
                ConfigurationItem[] items = Wrapper.Children();
                List<RecordingServerFailover> accessRequestLinkResult = new List<RecordingServerFailover>();
                foreach (ConfigurationItem item in items)
                {
                    if (item.ItemType == "RecordingServerFailover")
                    {
                        accessRequestLinkResult.Add(new RecordingServerFailover(ServerId, item));
                    }
                }
                return accessRequestLinkResult;
            }
        }
    }
}
