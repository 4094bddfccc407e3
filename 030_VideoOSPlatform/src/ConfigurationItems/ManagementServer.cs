using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ManagementServer ConfigurationItem
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ManagementServer: IConfigurationItem
    {
        /// <summary>
        /// ManagementServer constructor
        /// </summary>
        /// <param name="serverId">Server id</param>
        /// <param name="managementServer">ConfigurationItem</param>
        public ManagementServer(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem managementServer)
            : base(serverId, managementServer)
        {
        }

        /// <summary>
        /// ManagementServer constructor
        /// </summary>
        /// <param name="fqid">FQID</param>
        public ManagementServer(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// ManagementServer constructor
        /// </summary>
        /// <param name="serverId">Server id</param>
        public ManagementServer(ServerId serverId)
            : base(serverId, "/")
        {
        }

        /// <summary>
        /// Gets a value indicating whether Smart Client logon is allowed on this management server.
        /// </summary>
        internal bool IsSmartClientAllowed
        {
            get
            {
                // Each of these three properties makes a fresh server round trip through
                // IsClientAllowed on every read. Nothing is cached.
                return IsClientAllowed("SmartClient");
            }
        }

        /// <summary>
        /// Gets a value indicating whether Web Client logon is allowed on this management server.
        /// </summary>
        internal bool IsWebClientAllowed
        {
            get
            {
                return IsClientAllowed("WebClient");
            }
        }

        /// <summary>
        /// Gets a value indicating whether Mobile Client logon is allowed on this management server.
        /// </summary>
        internal bool IsMobileClientAllowed
        {
            get
            {
                return IsClientAllowed("MobileClient");
            }
        }

        /// <summary>
        /// Reports whether the given client application type may log on. Without a valid wrapper
        /// the answer is always true. When the server throws ArgumentException, the answer is also
        /// true. Any other exception gives false, so a transport or server fault turns into a
        /// refusal.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private bool IsClientAllowed(string clientType)
        {
            // An invalid wrapper means the local management server exists but has not been added
            // to the system. Logon is then allowed, so an unregistered server never blocks a
            // client.
            if (!Wrapper.IsValid)
            {
                // the local management server exists but is not added to the system
                return true;
            }

            // The two catch clauses give opposite answers. ArgumentException is treated as an
            // older protocol and allows logon, while every other failure denies it. Keep this
            // order, because a general catch placed first would turn the older-protocol case into
            // a denial.
            try
            {
                // The call is made in two steps. The first ExecuteMethod returns an invokable item
                // whose parameters are set. Invoking ClientLogOnSupported on that item then
                // returns the result item.
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper clientLogOnSupportedWrapper = Wrapper.ExecuteMethod("ClientLogOnSupported");
                // The client type string must match what the server expects, as in "SmartClient",
                // "WebClient" or "MobileClient" from the properties above.
                clientLogOnSupportedWrapper.SetProperty("ClientApplicationType", clientType);
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper resultWrapper = clientLogOnSupportedWrapper.ExecuteMethod("ClientLogOnSupported");
                // The flag is read from the result item's ClientLogOnAllowed property. Only this
                // method turns that flag into a bool. The public overloads return the task item
                // instead.
                return resultWrapper.GetPropertyValueBool("ClientLogOnAllowed");
            }
            catch (ArgumentException)
            {
                // protocol supported to old, assume allowed
                return true;
            }
            catch (Exception)
            {
                // Every other failure counts as a refusal, so an unreachable server reports that
                // no client kind is allowed.
                return false;
            }
        }

        /// <summary>
        /// Returns the Access Control System folder, contains all Access Control Systems
        /// </summary>
        public AccessControlSystemFolder AccessControlSystemFolder 
        { 
            get 
            {
                // Every folder getter enumerates all children again on each read and returns a new
                // wrapper for the first child whose ItemType matches. Reading the same folder
                // twice gives two separate objects.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "AccessControlSystemFolder")
                        return new AccessControlSystemFolder(this.ServerId, configItem);
                }
                // Null means the server exposes no child of this type. Callers must check for null
                // before using the folder.
                return null;
            } 
        }
        /// <summary>
        /// Returns the Alarm Definition folder, contains all Alarm Definitions
        /// </summary>
        public AlarmDefinitionFolder AlarmDefinitionFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "AlarmDefinitionFolder")
                        return new AlarmDefinitionFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Analytics Event folder, contains all Analytics Events
        /// </summary>
        public AnalyticsEventFolder AnalyticsEventFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "AnalyticsEventFolder")
                        return new AnalyticsEventFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Basic Owner Information folder, contains all Basic Owner Informations
        /// </summary>
        public BasicOwnerInformationFolder BasicOwnerInformationFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "BasicOwnerInformationFolder")
                        return new BasicOwnerInformationFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Basic User folder, contains all Basic Users
        /// </summary>
        public BasicUserFolder BasicUserFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "BasicUserFolder")
                        return new BasicUserFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Camera Group folder, contains all Camera Groups
        /// </summary>
        public CameraGroupFolder CameraGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "CameraGroupFolder")
                        return new CameraGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Client Profile folder, contains all Client Profiles
        /// </summary>
        public ClientProfileFolder ClientProfileFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "ClientProfileFolder")
                        return new ClientProfileFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Event Type Group folder, contains all Event Type Groups
        /// </summary>
        public EventTypeGroupFolder EventTypeGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "EventTypeGroupFolder")
                        return new EventTypeGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Failover Group folder, contains all Failover Groups
        /// </summary>
        public FailoverGroupFolder FailoverGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "FailoverGroupFolder")
                        return new FailoverGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Generic Event Data Source folder, contains all Generic Event Data Sources
        /// </summary>
        public GenericEventDataSourceFolder GenericEventDataSourceFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "GenericEventDataSourceFolder")
                        return new GenericEventDataSourceFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Generic Event folder, contains all Generic Events
        /// </summary>
        public GenericEventFolder GenericEventFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "GenericEventFolder")
                        return new GenericEventFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Gis Map Location folder, contains all Gis Map Locations
        /// </summary>
        public GisMapLocationFolder GisMapLocationFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "GisMapLocationFolder")
                        return new GisMapLocationFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Input Event Group folder, contains all Input Event Groups
        /// </summary>
        public InputEventGroupFolder InputEventGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "InputEventGroupFolder")
                        return new InputEventGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Layout Group folder, contains all Layout Groups
        /// </summary>
        public LayoutGroupFolder LayoutGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "LayoutGroupFolder")
                        return new LayoutGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the License Information folder, contains all License Informations
        /// </summary>
        public LicenseInformationFolder LicenseInformationFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "LicenseInformationFolder")
                        return new LicenseInformationFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Login Provider folder, contains all Login Providers
        /// </summary>
        public LoginProviderFolder LoginProviderFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "LoginProviderFolder")
                        return new LoginProviderFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Lpr Match List folder, contains all Lpr Match Lists
        /// </summary>
        public LprMatchListFolder LprMatchListFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "LprMatchListFolder")
                        return new LprMatchListFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Matrix folder, contains all Matrixs
        /// </summary>
        public MatrixFolder MatrixFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "MatrixFolder")
                        return new MatrixFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Metadata Group folder, contains all Metadata Groups
        /// </summary>
        public MetadataGroupFolder MetadataGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "MetadataGroupFolder")
                        return new MetadataGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Microphone Group folder, contains all Microphone Groups
        /// </summary>
        public MicrophoneGroupFolder MicrophoneGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "MicrophoneGroupFolder")
                        return new MicrophoneGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Output Group folder, contains all Output Groups
        /// </summary>
        public OutputGroupFolder OutputGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "OutputGroupFolder")
                        return new OutputGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Recording Server folder, contains all Recording Servers
        /// </summary>
        public RecordingServerFolder RecordingServerFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "RecordingServerFolder")
                        return new RecordingServerFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Role folder, contains all Roles
        /// </summary>
        public RoleFolder RoleFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "RoleFolder")
                        return new RoleFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Save Searches folder, contains all Save Searchess
        /// </summary>
        public SaveSearchesFolder SaveSearchesFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "SaveSearchesFolder")
                        return new SaveSearchesFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Site folder, contains all Sites
        /// </summary>
        public SiteFolder SiteFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "SiteFolder")
                        return new SiteFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Speaker Group folder, contains all Speaker Groups
        /// </summary>
        public SpeakerGroupFolder SpeakerGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "SpeakerGroupFolder")
                        return new SpeakerGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the State Group folder, contains all State Groups
        /// </summary>
        public StateGroupFolder StateGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "StateGroupFolder")
                        return new StateGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the System Address folder, contains all System Addresss
        /// </summary>
        public SystemAddressFolder SystemAddressFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "SystemAddressFolder")
                        return new SystemAddressFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Time Profile folder, contains all Time Profiles
        /// </summary>
        public TimeProfileFolder TimeProfileFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "TimeProfileFolder")
                        return new TimeProfileFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Tool Option folder, contains all Tool Options
        /// </summary>
        public ToolOptionFolder ToolOptionFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "ToolOptionFolder")
                        return new ToolOptionFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the User Defined Event folder, contains all User Defined Events
        /// </summary>
        public UserDefinedEventFolder UserDefinedEventFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "UserDefinedEventFolder")
                        return new UserDefinedEventFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the Video Wall folder, contains all Video Walls
        /// </summary>
        public VideoWallFolder VideoWallFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "VideoWallFolder")
                        return new VideoWallFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        /// <summary>
        /// Returns the View Group folder, contains all View Groups
        /// </summary>
        public ViewGroupFolder ViewGroupFolder 
        { 
            get 
            {
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem configItem in Wrapper.Children())
                {
                    if (configItem.ItemType == "ViewGroupFolder")
                        return new ViewGroupFolder(this.ServerId, configItem);
                }
                return null;
            } 
        }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the Id property
        /// </summary>
        public string Id { get { return Wrapper.GetPropertyValue("Id"); } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the LastModified property
        /// </summary>
        public DateTime LastModified { get { DateTime tmpDateTime;
                                             // An empty or unparsable timestamp yields
                                             // DateTime.MinValue rather than an exception.
                                             // MinValue therefore also stands for "unknown".
                                             return DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out tmpDateTime) ? tmpDateTime : DateTime.MinValue;
                                           } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the TimeZone property
        /// </summary>
        public string TimeZone { get { return Wrapper.GetPropertyValue("TimeZone"); } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the ComputerName property
        /// </summary>
        public string ComputerName { get { return Wrapper.GetPropertyValue("ComputerName"); } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the DomainName property
        /// </summary>
        public string DomainName { get { return Wrapper.GetPropertyValue("DomainName"); } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the LastStatusHandshake property
        /// </summary>
        public DateTime LastStatusHandshake { get { DateTime tmpDateTime;
                                                    // As with LastModified, a missing or unparsable
                                                    // handshake time reads as DateTime.MinValue.
                                                    return DateTime.TryParse(Wrapper.GetPropertyValue("LastStatusHandshake"), out tmpDateTime) ? tmpDateTime : DateTime.MinValue;
                                                  } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the PhysicalMemory property
        /// </summary>
        public int PhysicalMemory { get { string val = Wrapper.GetPropertyValue("PhysicalMemory");
                                          // A missing or non-numeric value reads as 0, so 0 cannot
                                          // be told apart from "not reported". For example, "8192"
                                          // gives 8192, and "" or "8 GB" gives 0.
                                          int tmpNumber = 0;
                                          if(int.TryParse(val, out tmpNumber))
                                            return tmpNumber;
                                          return 0;
                                        } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the Platform property
        /// </summary>
        public string Platform { get { return Wrapper.GetPropertyValue("Platform"); } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the Processors property
        /// </summary>
        public int Processors { get { string val = Wrapper.GetPropertyValue("Processors");
                                      // Parsing follows the same rule as PhysicalMemory, so an
                                      // unparsable processor count reads as 0.
                                      int tmpNumber = 0;
                                      if(int.TryParse(val, out tmpNumber))
                                        return tmpNumber;
                                      return 0;
                                    } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the ServiceAccount property
        /// </summary>
        public string ServiceAccount { get { return Wrapper.GetPropertyValue("ServiceAccount"); } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the SynchronizationStatus property
        /// </summary>
        public int SynchronizationStatus { get { string val = Wrapper.GetPropertyValue("SynchronizationStatus");
                                                 // An unparsable status reads as 0 under the same
                                                 // rule, so 0 can mean either a real status or a
                                                 // missing value.
                                                 int tmpNumber = 0;
                                                 if(int.TryParse(val, out tmpNumber))
                                                   return tmpNumber;
                                                 return 0;
                                               } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the MasterSiteAddress property
        /// </summary>
        public string MasterSiteAddress { get { return Wrapper.GetPropertyValue("MasterSiteAddress"); } }
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Returns the Version property
        /// </summary>
        public string Version { get { return Wrapper.GetPropertyValue("Version"); } }
        /// <summary>
        /// The invokable item from the first call is invoked again at once with no parameters set.
        /// Only ArgumentException is caught, which is logged before null is returned. Other
        /// exceptions reach the caller.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the LoadTasks method on ManagementServer
        /// </summary>
        public ClassCollectionServerTask LoadTasks() 
        { 
            try 
            { 
                // The double ExecuteMethod first fetches the invokable item and then runs it.
                return new ClassCollectionServerTask(Wrapper.ExecuteMethod("LoadTasks").ExecuteMethod("LoadTasks"));
            }
            catch (ArgumentException ex) 
            {
                EnvironmentManager.Instance.Log(false, "ManagementServer", "Unable to call method 'LoadTasks':" + ex.Message);
            }
            return null; 
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the ClientLogOnSupported method on ManagementServer
        /// </summary>
        public ServerTask ClientLogOnSupported(string clientApplicationType, string userName) 
        { 
            // All parameters are set before the second ExecuteMethod, because that call is what
            // sends the request.
            try 
            { 
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper invokableWrapper2 = Wrapper.ExecuteMethod("ClientLogOnSupported");
                invokableWrapper2.SetProperty("ClientApplicationType", clientApplicationType);
                invokableWrapper2.SetProperty("UserName", userName);
                return new ServerTask(invokableWrapper2.ExecuteMethod("ClientLogOnSupported"));
            }
            catch (ArgumentException ex) 
            {
                EnvironmentManager.Instance.Log(false, "ManagementServer", "Unable to call method 'ClientLogOnSupported':" + ex.Message);
            }
            return null; 
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the ClientLogOnSupported method on ManagementServer
        /// </summary>
        public ClientLogOnSupportedServerTask ClientLogOnSupported() 
        { 
            try 
            { 
                return new ClientLogOnSupportedServerTask(Wrapper.ExecuteMethod("ClientLogOnSupported"));
            }
            catch (ArgumentException ex) 
            {
                EnvironmentManager.Instance.Log(false, "ManagementServer", "Unable to call method 'ClientLogOnSupported':" + ex.Message);
            }
            return null; 
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the UploadFileChunk method on ManagementServer
        /// </summary>
        public ServerTask UploadFileChunk(string transferId, string chunkData, int offset, int size, string checksum) 
        { 
            // Offset and size are sent as invariant-culture strings, so the culture of the client
            // machine cannot change the digits sent. For example, 1048576 is always sent as
            // "1048576".
            try 
            { 
                VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper invokableWrapper2 = Wrapper.ExecuteMethod("UploadFileChunk");
                invokableWrapper2.SetProperty("TransferId", transferId);
                invokableWrapper2.SetProperty("ChunkData", chunkData);
                // Offset and size are passed through as given, with no check here. Range checks
                // happen on the server, if at all.
                invokableWrapper2.SetProperty("Offset", offset.ToString(System.Globalization.CultureInfo.InvariantCulture));
                invokableWrapper2.SetProperty("Size", size.ToString(System.Globalization.CultureInfo.InvariantCulture));
                invokableWrapper2.SetProperty("Checksum", checksum);
                return new ServerTask(invokableWrapper2.ExecuteMethod("UploadFileChunk"));
            }
            catch (ArgumentException ex) 
            {
                EnvironmentManager.Instance.Log(false, "ManagementServer", "Unable to call method 'UploadFileChunk':" + ex.Message);
            }
            return null; 
        }
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        /// <summary>
        /// Invoke the UploadFileChunk method on ManagementServer
        /// </summary>
        public UploadFileChunkServerTask UploadFileChunk() 
        { 
            // This overload returns the un-run UploadFileChunk item so a caller can fill in the
            // chunk fields itself.
            try 
            { 
                return new UploadFileChunkServerTask(Wrapper.ExecuteMethod("UploadFileChunk"));
            }
            catch (ArgumentException ex) 
            {
                EnvironmentManager.Instance.Log(false, "ManagementServer", "Unable to call method 'UploadFileChunk':" + ex.Message);
            }
            return null; 
        }
    }
}
