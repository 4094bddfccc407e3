using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Item definition for Hardware.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Hardware : IConfigurationItem
    {
        /// <summary>
        /// Create instance of <see cref="Hardware"/>
        /// </summary>
        /// <param name="serverId">A ServerId instance for the server where this item reside.</param>
        /// <param name="hardware">The underlying ConfigurationItem object, created by the caller.</param>
        public Hardware(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem hardware) : base(serverId, hardware)
        { }

        /// <summary>
        /// Create instance of <see cref="Hardware"/>
        /// </summary>
        /// <param name="serverId">A ServerId instance for the server where this item reside.</param>
        /// <param name="path">The unique path to this item - that is "ItemType/ItemId".</param>
        public Hardware(ServerId serverId, string path) : base(serverId, path)
        { }

        /// <summary>
        /// Create instance of <see cref="Hardware"/>
        /// </summary>
        /// <param name="fqid">Must be set and point to an existing item.</param>
        public Hardware(FQID fqid) : base(fqid)
        { }

        /// <summary>
        /// <see cref="Hardware"/> Child <see cref="CameraFolder"/>
        /// </summary>
        public CameraFolder CameraFolder
        {
            get
            {
                // Each child-folder getter re-reads the children from the server on every access,
                // so cache the result when it is used repeatedly.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    // The first child of this type is returned. If there is none, the result is
                    // null, so callers must null-check.
                    if (item.ItemType == "CameraFolder") //CameraFolder.ItemTypeName
                    {
                        return new CameraFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> Child <see cref="CustomPropertiesFolder"/>
        /// </summary>
        public CustomPropertiesFolder CustomPropertiesFolder
        {
            get
            {
                // Same lookup rule: first match, or null.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    if (item.ItemType == "CustomPropertiesFolder") //CustomPropertiesFolder.ItemTypeName
                    {
                        return new CustomPropertiesFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> Child <see cref="HardwareDeviceEventFolder"/>
        /// </summary>
        public HardwareDeviceEventFolder HardwareDeviceEventFolder
        {
            get
            {
                // Same lookup rule: first match, or null.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    if (item.ItemType == "HardwareDeviceEventFolder") //HardwareDeviceEventFolder.ItemTypeName
                    {
                        return new HardwareDeviceEventFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> Child <see cref="HardwareDriverSettingsFolder"/>
        /// </summary>
        public HardwareDriverSettingsFolder HardwareDriverSettingsFolder
        {
            get
            {
                // Same lookup rule: first match, or null.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    if (item.ItemType == "HardwareDriverSettingsFolder") //HardwareDriverSettingsFolder.ItemTypeName
                    {
                        return new HardwareDriverSettingsFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> Child <see cref="HardwarePtzSettingsFolder"/>
        /// </summary>
        public HardwarePtzSettingsFolder HardwarePtzSettingsFolder
        {
            get
            {
                // Same lookup rule: first match, or null.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    if (item.ItemType == "HardwarePtzSettingsFolder") //HardwarePtzSettingsFolder.ItemTypeName
                    {
                        return new HardwarePtzSettingsFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> Child <see cref="InputEventFolder"/>
        /// </summary>
        public InputEventFolder InputEventFolder
        {
            get
            {
                // Same lookup rule: first match, or null.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    if (item.ItemType == "InputEventFolder") //InputEventFolder.ItemTypeName
                    {
                        return new InputEventFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> Child <see cref="MetadataFolder"/>
        /// </summary>
        public MetadataFolder MetadataFolder
        {
            get
            {
                // Same lookup rule: first match, or null.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    if (item.ItemType == "MetadataFolder") //MetadataFolder.ItemTypeName
                    {
                        return new MetadataFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> Child <see cref="MicrophoneFolder"/>
        /// </summary>
        public MicrophoneFolder MicrophoneFolder
        {
            get
            {
                // Same lookup rule: first match, or null.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    if (item.ItemType == "MicrophoneFolder") //MicrophoneFolder.ItemTypeName
                    {
                        return new MicrophoneFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> Child <see cref="OutputFolder"/>
        /// </summary>
        public OutputFolder OutputFolder
        {
            get
            {
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    if (item.ItemType == "OutputFolder") //OutputFolder.ItemTypeName
                    {
                        return new OutputFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> Child <see cref="SpeakerFolder"/>
        /// </summary>
        public SpeakerFolder SpeakerFolder
        {
            get
            {
                // Same lookup rule: first match, or null.
                VideoOS.ConfigurationApi.ClientService.ConfigurationItem[] children = Wrapper.Children();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in children)
                {
                    if (item.ItemType == "SpeakerFolder") //SpeakerFolder.ItemTypeName
                    {
                        return new SpeakerFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Enable/disable flag. Direct access to the underlying Configuration Api properties.
        /// </summary>
        public bool Enabled
        {
            // Enabled lives on the item's EnableProperty, not in the named property list that the
            // other accessors use.
            get { return Wrapper.ConfigurationItem.EnableProperty.Enabled; }
            set { Wrapper.ConfigurationItem.EnableProperty.Enabled = value; Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// <see cref="Hardware"/> Id property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get
            {
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> Address property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Address
        {
            get
            {
                return Wrapper.GetPropertyValue("Address");
            }
            // Address and UserName are plain strings; the change is only held locally, marked
            // dirty, until the item is saved.
            set { Wrapper.SetPropertyValue("Address", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// <see cref="Hardware"/> UserName property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string UserName
        {
            get
            {
                return Wrapper.GetPropertyValue("UserName");
            }
            set { Wrapper.SetPropertyValue("UserName", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// <see cref="Hardware"/> Model property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Model
        {
            get
            {
                return Wrapper.GetPropertyValue("Model");
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> PasswordLastModified property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime PasswordLastModified
        {
            get
            {
                DateTime returnMe;
                // Unlike the numeric getters, this parse uses the current culture. An empty or
                // unparseable value yields DateTime.MinValue, which therefore also means
                // "unknown".
                if (DateTime.TryParse(Wrapper.GetPropertyValue("PasswordLastModified"), out returnMe))
                    return returnMe;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> LastModified property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime returnMe;
                // Same rule as PasswordLastModified: DateTime.MinValue when the value is missing
                // or cannot be parsed.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out returnMe))
                    return returnMe;
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// <see cref="Hardware"/> HardwareDriverPath property - direct access to the underlying Configuration Api properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string HardwareDriverPath
        {
            get
            {
                return Wrapper.GetPropertyValue("HardwareDriverPath");
            }
        }

        /// <summary>
        /// Method to perform the ReadPasswordHardware operation. SecurityException will be thrown if access is denied.
        /// </summary>
        /// <returns>Instance of a <see cref="ServerTask"/> class. ServerTask returned will have to be executed, to transition from Progressing (still executing on the server) to Success or Error state.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ReadPasswordHardware()
        {
            try
            {
                // No parameters are set, so the template is executed straight away by the chained
                // second call.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = Wrapper.ExecuteMethod("ReadPasswordHardware")
                                                                                  .ExecuteMethod("ReadPasswordHardware"); //No I18N
                return new ServerTask(result);
            }
            catch (ArgumentException a)
            {
                // Only ArgumentException is caught here. SecurityException is not caught and
                // reaches the caller.
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'ReadPasswordHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Method to perform the ChangePasswordHardware operation. SecurityException will be thrown if access is denied.
        /// </summary>
        /// <param name="password">Parameter value</param>
        /// <param name="updatePasswordOnDevice">Parameter value</param>
        /// <returns>Instance of a <see cref="ServerTask"/> class. ServerTask returned will have to be executed, to transition from Progressing (still executing on the server) to Success or Error state.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangePasswordHardware(SecureString password,
                                                 bool updatePasswordOnDevice)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("ChangePasswordHardware"); //No I18N
                
                // The SecureString overload of SetProperty is used, so the password is not
                // converted to a plain string here.
                wrapper.SetProperty("Password", password); //No I18N
                // bool.ToString() yields "True" or "False", which the task's bool.TryParse reads
                // back.
                wrapper.SetProperty("UpdatePasswordOnDevice", updatePasswordOnDevice.ToString()); //No I18N

                // The second call submits the filled template to the server.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("ChangePasswordHardware"); //No I18N
                return new ServerTask(result);
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'ChangePasswordHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Returns a <see cref="ChangePasswordHardwareServerTask"/>
        /// </summary>
        /// <returns>Instance of a <see cref="ChangePasswordHardwareServerTask"/> class.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ChangePasswordHardwareServerTask ChangePasswordHardware()
        {
            try
            {
                // The template's password must be set before Execute is called on it.
                return new ChangePasswordHardwareServerTask(Wrapper.ExecuteMethod("ChangePasswordHardware")); //No I18N
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'ChangePasswordHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Method to perform the UpdateFirmwareHardware operation. SecurityException will be thrown if access is denied.
        /// </summary>
        /// <param name="storageId">Parameter value</param>
        /// <returns>Instance of a <see cref="ServerTask"/> class. ServerTask returned will have to be executed, to transition from Progressing (still executing on the server) to Success or Error state.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask UpdateFirmwareHardware(string storageId)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("UpdateFirmwareHardware"); //No I18N
                
                // StorageId is passed through unchecked.
                wrapper.SetProperty("StorageId", storageId); //No I18N

                // Submits the firmware update. The returned task must still be executed to reach
                // Success or Error.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("UpdateFirmwareHardware"); //No I18N
                return new ServerTask(result);
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'UpdateFirmwareHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Returns a <see cref="UpdateFirmwareHardwareServerTask"/>
        /// </summary>
        /// <returns>Instance of a <see cref="UpdateFirmwareHardwareServerTask"/> class.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public UpdateFirmwareHardwareServerTask UpdateFirmwareHardware()
        {
            try
            {
                return new UpdateFirmwareHardwareServerTask(Wrapper.ExecuteMethod("UpdateFirmwareHardware")); //No I18N
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'UpdateFirmwareHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Method to perform the MoveHardware operation. SecurityException will be thrown if access is denied.
        /// </summary>
        /// <param name="destinationRecordingServer">Parameter value</param>
        /// <returns>Instance of a <see cref="ServerTask"/> class. ServerTask returned will have to be executed, to transition from Progressing (still executing on the server) to Success or Error state.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask MoveHardware(string destinationRecordingServer)
        {
            try
            {
                // DestinationRecordingServer is sent as given; its format is not checked here.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("MoveHardware"); //No I18N
                
                wrapper.SetProperty("DestinationRecordingServer", destinationRecordingServer); //No I18N

                // The move happens only on this second call.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("MoveHardware"); //No I18N
                return new ServerTask(result);
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'MoveHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Returns a <see cref="MoveHardwareServerTask"/>
        /// </summary>
        /// <returns>Instance of a <see cref="MoveHardwareServerTask"/> class.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public MoveHardwareServerTask MoveHardware()
        {
            try
            {
                return new MoveHardwareServerTask(Wrapper.ExecuteMethod("MoveHardware")); //No I18N
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'MoveHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Method to perform the ReplaceHardware operation. SecurityException will be thrown if access is denied.
        /// </summary>
        /// <param name="address">Parameter value</param>
        /// <param name="port">Parameter value</param>
        /// <param name="useHttps">Parameter value</param>
        /// <param name="httpsPort">Parameter value</param>
        /// <param name="userName">Parameter value</param>
        /// <param name="password">Parameter value</param>
        /// <param name="driver">Parameter value</param>
        /// <param name="customDriverData">Parameter value</param>
        /// <param name="allowDeletingDisabledDevices">Parameter value</param>
        /// <returns>Instance of a <see cref="ServerTask"/> class. ServerTask returned will have to be executed, to transition from Progressing (still executing on the server) to Success or Error state.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ReplaceHardware(string address,
                                          int port,
                                          bool useHttps,
                                          int httpsPort,
                                          string userName,
                                          SecureString password,
                                          string driver,
                                          string customDriverData,
                                          bool allowDeletingDisabledDevices)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("ReplaceHardware"); //No I18N
                
                wrapper.SetProperty("Address", address); //No I18N
                // Ports use invariant formatting, e.g. 8080 stays "8080" with no group separator.
                wrapper.SetProperty("Port", port.ToString(CultureInfo.InvariantCulture));
                // The bool flags are sent as "True" or "False" via bool.ToString().
                wrapper.SetProperty("UseHttps", useHttps.ToString()); //No I18N
                wrapper.SetProperty("HttpsPort", httpsPort.ToString(CultureInfo.InvariantCulture));
                wrapper.SetProperty("UserName", userName); //No I18N
                // The password stays a SecureString on the way into the template.
                wrapper.SetProperty("Password", password); //No I18N
                wrapper.SetProperty("Driver", driver); //No I18N
                wrapper.SetProperty("CustomDriverData", customDriverData); //No I18N
                wrapper.SetProperty("AllowDeletingDisabledDevices", allowDeletingDisabledDevices.ToString()); //No I18N

                // All nine parameters are set before the template is executed. Any parameter left
                // unset is not sent with this call.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("ReplaceHardware"); //No I18N
                return new ServerTask(result);
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'ReplaceHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Returns a <see cref="ReplaceHardwareServerTask"/>
        /// </summary>
        /// <returns>Instance of a <see cref="ReplaceHardwareServerTask"/> class.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ReplaceHardwareServerTask ReplaceHardware()
        {
            try
            {
                return new ReplaceHardwareServerTask(Wrapper.ExecuteMethod("ReplaceHardware")); //No I18N
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'ReplaceHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Method to perform the ChangePasswordHardware operation. SecurityException will be thrown if access is denied.
        /// </summary>
        /// <param name="password">Parameter value</param>
        /// <returns>Instance of a <see cref="ServerTask"/> class. ServerTask returned will have to be executed, to transition from Progressing (still executing on the server) to Success or Error state.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangePasswordHardware(string password)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("ChangePasswordHardware"); //No I18N
                
                // This overload passes the password as a plain string and does not set
                // UpdatePasswordOnDevice.
                wrapper.SetProperty("Password", password); //No I18N

                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("ChangePasswordHardware"); //No I18N
                return new ServerTask(result);
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'ChangePasswordHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Method to perform the ChangePasswordHardware operation. SecurityException will be thrown if access is denied.
        /// </summary>
        /// <param name="password">Parameter value</param>
        /// <returns>Instance of a <see cref="ServerTask"/> class. ServerTask returned will have to be executed, to transition from Progressing (still executing on the server) to Success or Error state.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ChangePasswordHardware(SecureString password)
        {
            try
            {
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper wrapper = Wrapper.ExecuteMethod("ChangePasswordHardware"); //No I18N
                
                // SecureString variant without UpdatePasswordOnDevice. That parameter is left at
                // whatever the template holds.
                wrapper.SetProperty("Password", password); //No I18N

                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper result = wrapper.ExecuteMethod("ChangePasswordHardware"); //No I18N
                return new ServerTask(result);
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'ChangePasswordHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Returns a <see cref="UpdateHardwareServerTask"/>
        /// </summary>
        /// <returns>Instance of a <see cref="UpdateHardwareServerTask"/> class.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public UpdateHardwareServerTask UpdateHardware()
        {
            try
            {
                // The parameterless overload sends SessionDataId "0".
                VideoOS.ConfigurationApi.ClientService.Property[] prop = new[] {
                new VideoOS.ConfigurationApi.ClientService.Property(){
                                                                         Key = "SessionDataId", //No I18N
                                                            Value = 0.ToString(CultureInfo.InvariantCulture)}
                 };

                // Unlike the other task methods, the parameters go with this first call, and the
                // template is returned unexecuted.
                return new UpdateHardwareServerTask(Wrapper.ExecuteMethod("UpdateHardware", prop)); //No I18N
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'UpdateHardware\':" + a.Message); //No I18N
            }
            return null;
        }

        /// <summary>
        /// Returns a <see cref="UpdateHardwareServerTask"/>
        /// </summary>
        /// <param name="sessionDataId">Method parameter SessionDataId.</param>
        /// <returns>Instance of a <see cref="UpdateHardwareServerTask"/> class.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public UpdateHardwareServerTask UpdateHardware(long sessionDataId)
        {
            try
            {
                VideoOS.ConfigurationApi.ClientService.Property[] prop = new[] {
                new VideoOS.ConfigurationApi.ClientService.Property(){
                                                                         // The id is sent in invariant format, e.g.
                                                                         // 1234567890123 with no separators.
                                                                         Key = "SessionDataId", //No I18N
                                                            Value = sessionDataId.ToString(CultureInfo.InvariantCulture)}
                 };

                return new UpdateHardwareServerTask(Wrapper.ExecuteMethod("UpdateHardware", prop)); //No I18N
            }
            catch (ArgumentException a)
            {
                EnvironmentManager.Instance.Log(false, "Hardware", "Unable to call method \'UpdateHardware\':" + a.Message); //No I18N
            }
            return null;
        }


    }

    /// <summary>
    /// Item definition for ChangePasswordHardwareServerTask.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ChangePasswordHardwareServerTask : ServerTask
    {
        /// <summary>
        /// <see cref="ChangePasswordHardwareServerTask"/> Password property - direct access to the underlying Proxy properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Password
        {
            get
            {
                // Returns the password as a plain string. SecurePassword reads the same "Password"
                // key.
                return Wrapper.GetPropertyValue("Password");
            }
            set { Wrapper.SetPropertyValue("Password", value); Wrapper.IsDirty = true; }
        }

        internal ChangePasswordHardwareServerTask(VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper)
            :
            base(paramWrapper)
        {
        }

        /// <summary>
        /// Execute the ServerTask.
        /// </summary>
        /// <returns>Return the ServerTask in the current state - this might be Progressing, Success or Error - or be unavailable locally will return Unknown.</returns>
        public ServerTask Execute()
        {
            // Execute submits the task's current parameters and wraps the reply. That reply may
            // still be Progressing.
            return new ServerTask(Wrapper.ExecuteMethod("ChangePasswordHardware")); //No I18N
        }

        /// <summary>
        /// <see cref="ChangePasswordHardwareServerTask"/> SecurePassword property - direct access to the underlying Proxy properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public SecureString SecurePassword
        {
            get
            {
                // This reads the same key as Password, so setting either property affects both.
                return Wrapper.GetPropertySecureValue("Password");
            }
            set { Wrapper.SetPropertyValue("Password", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// <see cref="ChangePasswordHardwareServerTask"/> UpdatePasswordOnDevice property - direct access to the underlying Proxy properties.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool UpdatePasswordOnDevice
        {
            get
            {
                string s = Wrapper.GetPropertyValue("UpdatePasswordOnDevice");

                bool bUpdatePasswordOnDevice = false;
                // A missing or unparseable value reads as false.
                if (bool.TryParse(s, out bUpdatePasswordOnDevice))
                    return bUpdatePasswordOnDevice;
                return false;
            }
            set
            {
                // Stored as "True" or "False", matching the parse above.
                Wrapper.SetPropertyValue("UpdatePasswordOnDevice", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

    }

    /// <summary>
    /// Item definition for UpdateHardwareServerTask.
    /// </summary>
    public class UpdateHardwareServerTask : ServerTask
    {
        internal UpdateHardwareServerTask(VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper)
        { }

        /// <summary>
        /// Execute the ServerTask.
        /// </summary>
        /// <returns>Return the ServerTask in the current state - this might be Progressing, Success or Error - or be unavailable locally will return Unknown.</returns>
        public ServerTask Execute()
        {
            // Submits with the current SessionDataId, which the caller may have changed through
            // the setter.
            return new ServerTask(Wrapper.ExecuteMethod("UpdateHardware")); //No I18N
        }

        /// <summary>
        /// <see cref="UpdateHardwareServerTask"/> SessionDataId property - direct access to the underlying Proxy properties.
        /// </summary>
        public long SessionDataId
        {
            get
            {
                // long.Parse throws when the value is missing or not numeric. Unlike the other
                // getters, there is no fallback.
                return long.Parse(Wrapper.GetPropertyValue("SessionDataId"), CultureInfo.InvariantCulture);
            }
            set { Wrapper.SetPropertyValue("SessionDataId", value.ToString(CultureInfo.InvariantCulture)); Wrapper.IsDirty = true; }
        }


        /// <summary>
        /// Returns path of updated Hardware
        /// </summary>
        public string HardwarePath
        {
            get
            {
                // The path is read from the "HardwareId" key, not from a key named for the path.
                return Wrapper.GetPropertyValue("HardwareId");
            }
        }

        /// <summary>
        /// Returns Name of updated Hardware
        /// </summary>
        public string HardwareName
        {
            get
            {
                return Wrapper.GetPropertyValue("HardwareName");
            }
        }

        /// <summary>
        /// Was anything of interest updated?
        /// </summary>
        public bool AnyEventsUpdated
        {
            get
            {
                // This reflects the "HardwareChanged" flag, i.e. whether the hardware changed,
                // despite the property name.
                return Wrapper.GetPropertyValueBool("HardwareChanged");
            }
        }


        /// <summary>
        /// Returns a list of Hardware objects that was updated.
        /// </summary>
        public ReadOnlyCollection<UpdateHardwareDetail> UpdateHardwareDetails
        {
            get
            {
                // Each child of the executed task describes one change. The list is rebuilt from
                // the server on every access.
                List<UpdateHardwareDetail> _UpdateHardwareDetails = new List<UpdateHardwareDetail>();
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem changedHardware in Wrapper.Children())
                {
                    string devicePath;
                    // The return values of TryGetPropertyValue are ignored, so an absent key
                    // leaves whatever value the out parameter receives.
                    Utility.TryGetPropertyValue(changedHardware.Properties, "DevicePath", out devicePath);

                    string name;
                    Utility.TryGetPropertyValue(changedHardware.Properties, "DeviceName", out name);

                    string itemType;
                    string changeType;
                    // Note the pairing: ChangeType fills change and DeviceType fills itemType.
                    // These are passed in swapped order relative to the reads.
                    Utility.TryGetPropertyValue(changedHardware.Properties, "ChangeType", out changeType);
                    Utility.TryGetPropertyValue(changedHardware.Properties, "DeviceType", out itemType);

                    _UpdateHardwareDetails.Add(new UpdateHardwareDetail(devicePath, name, itemType, changeType));
                }

                // The list is wrapped read-only so callers cannot alter the reported changes.
                return new ReadOnlyCollection<UpdateHardwareDetail>(_UpdateHardwareDetails);
            }
        }
    }


    /// <summary>
    /// Class that describes one change as a result after UpdateHardwareServerTask
    /// has been successfully executed.
    /// </summary>
    public class UpdateHardwareDetail
    {
        internal UpdateHardwareDetail(string path, string name, string itemType, string change)
        {
            Path = path;
            Name = name;
            // The setters are private, so a detail is fixed once it is built from the task result.
            Change = change;
            ItemType = itemType;
        }

        /// <summary>
        /// Gets the path for this object
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets the name for this object
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the item type for this object
        /// </summary>
        public string ItemType { get; private set; }

        /// <summary>
        /// How has this item changed - added, removed or changed
        /// </summary>
        public string Change { get; private set; }
    }
}
