/*
 * Defines the data-contract types exchanged with the management server's data collector service,
 * and a proxy that sends each IDataCollection call to that service. The proxy hands every
 * operation to the base class's CallWithRetry as a lambda over a
 * ManagementDataCollectorServiceClient, and it holds one per-instance lock for the whole call, so
 * calls on one proxy run one at a time. Most contract classes are plain property bags.
 * PerformanceCounterInstance is the exception: it keeps a derived Path and a cached instance GUID,
 * and every name setter rebuilds them, so Path matches the latest category, counter and instance
 * names whatever order they are set in.
 */
using System;
using VideoOS.WebService.Common.DataCollectorService;
using VideoOS.WebService.Common.Framework;
using System.Diagnostics;


namespace VideoOS.WebService.Common.DataCollectorService
{
    /// <summary>
    /// The contract name and namespace identify this type to DataContractSerializer on the wire, so
    /// the namespace must match what the peer expects. Changing it here, or on any sibling class
    /// that shares it, stops values from mapping between client and server.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class ServiceApplication
    {

        private string ApplicationNameField;

        private string UpgradeCodeField;

        private bool IsInstalledField;

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ApplicationName
        {
            get
            {
                return ApplicationNameField;
            }
            set
            {
                ApplicationNameField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UpgradeCode
        {
            get
            {
                return UpgradeCodeField;
            }
            set
            {
                UpgradeCodeField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool IsInstalled
        {
            get
            {
                return IsInstalledField;
            }
            set
            {
                IsInstalledField = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class DataCollectorConfiguration
    {

        /// <summary>
        /// Nothing here initializes this array, so it is null until a caller assigns it or the
        /// serializer fills it.
        /// </summary>
        private PerformanceCounterConfiguration[] ConfiguredCountersField;

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PerformanceCounterConfiguration[] ConfiguredCounters
        {
            get
            {
                return ConfiguredCountersField;
            }
            set
            {
                ConfiguredCountersField = value;
            }
        }
    }

    /// <summary>
    /// Pairs one counter identity with a sample frequency. Nothing in this class ties this
    /// SampleFrequency to the one on PerformanceCounterInstance.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class PerformanceCounterConfiguration
    {
        private PerformanceCounterInstance CounterInstanceField;

        private int SampleFrequencyField;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public PerformanceCounterInstance CounterInstance
        {
            get
            {
                return CounterInstanceField;
            }
            set
            {
                CounterInstanceField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SampleFrequency
        {
            get
            {
                return SampleFrequencyField;
            }
            set
            {
                SampleFrequencyField = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class PerformanceCounterInstance
    {
        /// <summary>
        /// Starts as "Unknown", the same value RecalculatePath produces when the names are
        /// incomplete. The initializer only applies to objects created with new, because
        /// DataContractSerializer skips constructors; a deserialized object gets its value from the
        /// first name setter the serializer calls.
        /// </summary>
        private string _path = "Unknown";
        /// <summary>
        /// Cache of the GUID found in square brackets in InstanceName, written only by the
        /// InstanceName setter; Guid.Empty means no GUID was found. RecalculatePath reads it, so it
        /// must be current before the path is rebuilt.
        /// </summary>
        private Guid _instanceId = Guid.Empty;

        /// <summary>
        /// Backing fields for the three names. In this class they are written only through the
        /// property setters, which keeps Path in step with them.
        /// </summary>
        string _instancename;
        string _counterName;
        string _categoryName;

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CategoryName
        {
            get
            {
                return _categoryName;
            }
            set
            {
                _categoryName = value;
                // Each name setter rebuilds Path right after storing its value. While only some
                // names are set, for example during deserialization, Path can be "Unknown"; it
                // becomes final once the last name is assigned.
                RecalculatePath();
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CounterName
        {
            get
            {
                return _counterName;
            }
            set
            {
                _counterName = value;
                RecalculatePath();
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string InstanceName
        {
            get
            {
                return _instancename;
            }
            set
            {
                _instancename = value;
                // The GUID is refreshed before RecalculatePath because that method checks
                // _instanceId to pick the bracketed format. A null name skips the parse, since
                // ExtractIdFromPath cannot take null, and resets the id to Guid.Empty.
                _instanceId = _instancename != null && InstanceNameContainsId(_instancename, out Guid id) ? id : Guid.Empty;
                RecalculatePath();
            }
        }

        /// <summary>
        /// Builds a backslash-separated counter path from the current names. Example: category
        /// "Processor", counter "% Processor Time" and no instance give \Processor\% Processor
        /// Time; with instance "_Total" the result is \Processor(_Total)\% Processor Time.
        /// </summary>
        private void RecalculatePath()
        {
            string newPath = "Unknown";

            // A category and a counter are both required. If either is null or empty the path
            // stays "Unknown", even when an instance name is set.
            if (!string.IsNullOrEmpty(CategoryName) && !string.IsNullOrEmpty(CounterName))
            {
                // When the instance name holds a bracketed GUID, only that GUID is written, inside
                // brackets, in the default lowercase hyphenated form. Any text around the brackets
                // is dropped, so "Cam [GUID]" and "Other [GUID]" yield the same path.
                if (string.IsNullOrEmpty(InstanceName))
                    newPath = string.Format(System.Globalization.CultureInfo.InvariantCulture,"\\{0}\\{1}", CategoryName, CounterName);
                else if (_instanceId != Guid.Empty)
                    newPath = string.Format(System.Globalization.CultureInfo.InvariantCulture,"\\{0}([{1}])\\{2}", CategoryName, _instanceId.ToString(), CounterName);
                else
                    newPath = string.Format(System.Globalization.CultureInfo.InvariantCulture,"\\{0}({1})\\{2}", CategoryName, InstanceName, CounterName);
            }

            _path = newPath;
        }

        /// <summary>
        /// Returns true and the parsed GUID only when the text inside the last bracket pair parses
        /// as a GUID; otherwise it returns false with id set to Guid.Empty. The path must not be
        /// null, because ExtractIdFromPath calls LastIndexOf on it.
        /// </summary>
        public static bool InstanceNameContainsId(string path, out Guid id)
        {
            return Guid.TryParse(ExtractIdFromPath(path), out id);
        }

        private static string ExtractIdFromPath(string path)
        {
            // Only the last '[' and the last ']' are used, so in "a[x][y]" the extracted text is
            // "y".
            var startIndex = path.LastIndexOf('[');
            var endIndex = path.LastIndexOf(']');
            
            // If either bracket is missing, or the last ']' comes before the last '[', the result
            // is empty. For "a]b[c", '[' is at 3 and ']' is at 1, so the result is string.Empty,
            // which Guid.TryParse rejects.
            if (startIndex != -1 && endIndex != -1 && startIndex < endIndex)
            {
                return path.Substring(startIndex + 1, endIndex - startIndex - 1);
            }
            return string.Empty;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PerformanceCounterType CounterType
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool CounterDirection
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool EnableHistory
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool TriggerStatePerValue
        {
            get;
            set;
        }

        /// <summary>
        /// This property has no DataMember attribute, so the serializer does not send it and a
        /// deserialized copy holds the default value. The same applies to SampleFrequency below and
        /// to Path.
        /// </summary>
        public PerformanceCounterCategoryType CategoryType
        {
            get;
            set;
        }

        public int SampleFrequency
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only and not serialized. A receiver gets Path back because deserialization assigns
        /// the three names through their setters, which rebuild it.
        /// </summary>
        public string Path { get => _path; }

        /// <summary>
        /// The hash comes from the same three names that Equals compares, so equal instances
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the three string hashes. Null and empty names hash alike here even though
            // Equals tells them apart, which is allowed. Because the hash depends on mutable
            // names, changing a name changes the hash of an instance already stored in a
            // hash-based collection.
            return (CategoryName ?? string.Empty).GetHashCode() ^ (CounterName ?? string.Empty).GetHashCode() ^ (InstanceName ?? string.Empty).GetHashCode();
        }

        /// <summary>
        /// Short-circuits on the same reference, which also covers both operands being null. After
        /// that, a null left side is unequal, and every other case goes to Equals.
        /// </summary>
        public static bool operator ==(PerformanceCounterInstance p1, PerformanceCounterInstance p2)
        {
            if (ReferenceEquals(p1, p2))
            {
                return true;
            }

            if (p1 is null)
            {
                return false;
            }

            // Here p1 is non-null, so Equals runs. Equals handles a null p2 by returning false.
            return p1.Equals(p2);
        }

        public static bool operator !=(PerformanceCounterInstance p1, PerformanceCounterInstance p2)
        {
            return !(p1 == p2);
        }

        public override bool Equals(object obj)
        {
            var instance = obj as PerformanceCounterInstance;
            // The cast makes this comparison use the overloaded == above. When instance is null,
            // ReferenceEquals(null, null) ends it at once; when it is non-null, the operator calls
            // instance.Equals(null), which takes this same null branch. Either way the recursion
            // stops after one nested step.
            if (instance == (PerformanceCounterInstance)null)
                return false;
            // String == is an ordinal, case-sensitive comparison, and null only equals null.
            // Counter type, direction, history and trigger flags, and the cached GUID are ignored,
            // so two instances with the same three names are equal.
            return instance.CategoryName == CategoryName &&
                   instance.CounterName == CounterName &&
                   instance.InstanceName == InstanceName;
        }
    }


    /// <summary>
    /// The data class for collected performance counter values.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class PerformanceCounterData
    {

        /// <summary>
        /// Collector identifier sent with every batch of values. The contract does not restrict its
        /// range.
        /// </summary>
        private int DataCollectorIdField;

        private PerformanceCounterValue[] ValuesField;

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataCollectorId
        {
            get
            {
                return DataCollectorIdField;
            }
            set
            {
                DataCollectorIdField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public PerformanceCounterValue[] Values
        {
            get
            {
                return ValuesField;
            }
            set
            {
                ValuesField = value;
            }
        }
    }

    /// <summary>
    /// The data class for a collected performance counter. Contains one collected value for one counter.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class PerformanceCounterValue
    {

        private string CategoryNameField;

        private string CounterNameField;

        private string InstanceNameField;

        private DateTime CollectionTimeField;

        private long RawValueField;

        private float CalculatedValueField;

        /// <summary>
        /// Has no DataMember attribute, so this flag stays on the local side and is never sent with
        /// the value.
        /// </summary>
        public bool SendImmediately
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CategoryName
        {
            get
            {
                return CategoryNameField;
            }
            set
            {
                CategoryNameField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CounterName
        {
            get
            {
                return CounterNameField;
            }
            set
            {
                CounterNameField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string InstanceName
        {
            get
            {
                return InstanceNameField;
            }
            set
            {
                InstanceNameField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime CollectionTime
        {
            get
            {
                return CollectionTimeField;
            }
            set
            {
                CollectionTimeField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long RawValue
        {
            get
            {
                return RawValueField;
            }
            set
            {
                RawValueField = value;
            }
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float CalculatedValue
        {
            get
            {
                return CalculatedValueField;
            }
            set
            {
                CalculatedValueField = value;
            }
        }
    }

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class MachineProperty
    {
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value { get; set; }

        /// <summary>
        /// The parameterless constructor starts both members as empty strings rather than null.
        /// Deserialized objects skip constructors and take whatever the message holds.
        /// </summary>
        public MachineProperty() : this(string.Empty, string.Empty)
        {

        }

        public MachineProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary> 
    /// Defines the counter state rules configuration class.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class CounterStateRulesConfiguration
    {
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public CounterStateRuleConfiguration[] CounterStateRules
        {
            get;
            set;
        }
    }

    /// <summary> 
    /// Defines the counter state rule configuration class.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class CounterStateRuleConfiguration
    {
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CounterPath
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float WarningThreshold
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public float CriticalThreshold
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int TimeWindow
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CounterRuleId
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CategoryName
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CounterName
        {
            get;
            set;
        }
    }

    /// <summary> 
    /// Defines counter state change
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class CounterStateChangeData
    {
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataCollectorId
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CounterRuleId
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CounterPath
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int State
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public double TriggerValue
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Defines the historic samples retrieval sample request info.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Management.Common")]
    public class HistoricSampleRequestData
    {
        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataCollectorId
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CounterPath
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public DateTime FromTime
        {
            get;
            set;
        }

        /// <remarks/>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int MaxSampleCount
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Sealed and built only through CreateNew. It uses the OAuth endpoint of the data collector
    /// service and gets the token cache and optional exception handler from the caller.
    /// </summary>
    public sealed class DataCollectorServiceProxy : WebServiceManagerBase<ManagementDataCollectorServiceClient,IDataCollection>,IDataCollection
    {
        /// <summary>
        /// One lock object per proxy instance. Every IDataCollection method holds it for the whole
        /// CallWithRetry call, so a slow or repeated remote call blocks every other caller of the
        /// same proxy, while separate proxies do not block each other.
        /// </summary>
        private readonly object _locker;

        /// <summary>
        /// The factory only forwards to the private constructor; it adds no checks of its own. The
        /// exception handler may be null.
        /// </summary>
        public static DataCollectorServiceProxy CreateNew(string hostName, int port,bool runSecure, VideoOS.IdentityServer.Common.Handlers.ITokenCache tokenCache,
                                                          IWebServiceManagerExceptionHandler exceptionHandler = null)
        {
            return new DataCollectorServiceProxy(hostName, port, runSecure, tokenCache, exceptionHandler);
        }

        private DataCollectorServiceProxy(string hostName, int port, bool runSecure, VideoOS.IdentityServer.Common.Handlers.ITokenCache tokenCache, IWebServiceManagerExceptionHandler exceptionHandler) :
            base(new UriBuilder(runSecure ? Uri.UriSchemeHttps : Uri.UriSchemeHttp, hostName,
                    port, "ManagementServer/DataCollectorServiceOAuth.svc").Uri, "http://schemas.videoos/DataCollectorServerService/2020/03/Vmo/01", tokenCache,exceptionHandler)
        {
            // Created in the constructor so that the lock exists before any IDataCollection method
            // can be called.
            _locker = new object();
        }

        /// <summary>
        /// Override this method to create a specific class
        /// </summary>
        /// <param name="binding">The binding to use for service client</param>
        /// <param name="remoteAddress">The remote address of the service to connect to</param>
        /// <returns>The correct service client instance</returns>
        protected override ManagementDataCollectorServiceClient CreateClientObject(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
        {
            // Only creates the client from the binding and address it is given; it does not open
            // the client or configure it further.
            ManagementDataCollectorServiceClient dataCollectorProxy = new ManagementDataCollectorServiceClient(binding,remoteAddress);
            return dataCollectorProxy;
        }

        #region IDataCollection
        public int RegisterDataCollector(string applicationId, string hostName)
        {
            // The lock is entered before CallWithRetry so that the whole call runs under it. The
            // lambda's parameter is the service client supplied by the base class, and the method
            // returns whatever that call returns.
            lock (_locker)
            {
                return CallWithRetry(c => c.RegisterDataCollector(applicationId, hostName));
            }
        }

        public int RegisterDataCollectorWithVersion(string applicationId, string hostName, int version)
        {
            lock (_locker)
            {
                return CallWithRetry(c => c.RegisterDataCollectorWithVersion(applicationId, hostName, version));
            }
        }

        public int RegisterDataCollectorNewApplicationId(string applicationId, string oldApplicationId, string hostName, int version)
        {
            lock (_locker)
            {
                // Passes the new and old application ids through in the order the service client
                // declares them. Swapping the two arguments would still compile.
                return CallWithRetry(c => c.RegisterDataCollectorNewApplicationId(applicationId, oldApplicationId, hostName ,version));
            }
        }

        public DataCollectorConfiguration GetDataCollectorConfiguration(int dataCollectorId)
        {
            lock (_locker)
            {
                return CallWithRetry(c => c.GetDataCollectorConfiguration(dataCollectorId));
            }
        }

        public CounterStateRulesConfiguration GetCounterStateRulesConfiguration(int dataCollectorId)
        {
            lock (_locker)
            {
                return CallWithRetry(c => c.GetCounterStateRulesConfiguration(dataCollectorId));
            }
        }

        public void AddPerformanceCounterData(PerformanceCounterData counterData)
        {
            lock (_locker)
            {
                // The block lambda returns no value, so this call goes to the CallWithRetry
                // overload that takes a void delegate, and nothing comes back to the caller.
                CallWithRetry((c) => { c.AddPerformanceCounterData(counterData); return; });
            }
        }

        public void AddPerformanceCounterDataWithConfigRefresh(PerformanceCounterData counterData)
        {
            lock (_locker)
            {
                CallWithRetry((c) => { c.AddPerformanceCounterDataWithConfigRefresh(counterData); return; });
            }
        }

        public void MarkPerformanceCounterDataAsObsolete(string[] instances)
        {
            lock (_locker)
            {
                // The array is passed through unchanged, including when it is null or empty.
                CallWithRetry((c) => { c.MarkPerformanceCounterDataAsObsolete(instances); return; });
            }
        }

        public ServiceApplication[] GetServiceApplicationList(int dataCollectorId)
        {
            lock (_locker)
            {
                return CallWithRetry(c => c.GetServiceApplicationList(dataCollectorId));
            }
        }

        public void RegisterServiceApplication(int dataCollectorId, ServiceApplication[] serviceApplications)
        {
            lock (_locker)
            {
                CallWithRetry((c) => { c.RegisterServiceApplication(dataCollectorId, serviceApplications); return; });
            }
        }

        public void UpdateMachineProperties(int dataCollectorId, MachineProperty[] machineProperties)
        {
            lock (_locker)
            {
                CallWithRetry((c) => { c.UpdateMachineProperties(dataCollectorId, machineProperties); return; });
            }
        }

        /// <summary>
        /// Returns whatever sample array the service client returns; the request count and start
        /// time are not checked here.
        /// </summary>
        public HistoricSample[] GetHistoricSamples(HistoricSampleRequestData data)
        {
            lock (_locker)
            {
                return CallWithRetry(c => c.GetHistoricSamples(data));
            }
        }

        public void RegisterStateChangeData(CounterStateChangeData data)
        {
            lock (_locker)
            {
                CallWithRetry((c) => { c.RegisterStateChangeData(data); return; });
            }
        }

        public void DeleteStateData(CounterStateChangeData data)
        {
            lock (_locker)
            {
                CallWithRetry((c) => { c.DeleteStateData(data); return; });
            }
        }

        public void DeleteStateDataFromDataCollector(int dataCollectorId, string[] activePaths)
        {
            lock (_locker)
            {
                // Sends the collector id together with the caller's list of paths. Any meaning of
                // that list beyond passing it through belongs to the service.
                CallWithRetry((c) => { c.DeleteStateDataFromDataCollector(dataCollectorId, activePaths); return; });
            }
        }

        #endregion
    }
}
