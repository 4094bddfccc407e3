using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    #region DataCollector registration

    /// <summary>
    /// A service application.
    /// </summary>
    [DataContract]
    public class ServiceApplication
    {
        /// <summary>
        /// Gets or sets the application name.
        /// </summary>
        /// <value>The name of the application.</value>
        [DataMember]
        public string ApplicationName 
        { 
            get; 
            set;
        }

        /// <summary>
        /// Gets or sets the upgrade code (msi guid).
        /// </summary>
        /// <value>The upgrade code.</value>
        [DataMember]
        public string UpgradeCode
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is installed.
        /// </summary>
        /// <value><c>true</c> if this instance is installed; otherwise, <c>false</c>.</value>
        [DataMember]
        public bool IsInstalled
        {
            get;
            set;
        }
    }

    #endregion

    #region Data collector configuration

    /// <summary>
    /// A contract for the configuration of a data collector.
    /// </summary>
    [DataContract]
    public class DataCollectorConfiguration
    {
        /// <summary>
        /// Gets or sets the configured counters.
        /// </summary>
        /// <value>The configured counters.</value>
        [DataMember]
        public PerformanceCounterConfiguration[] ConfiguredCounters 
        { 
            // The serializer does not run constructors, so this stays null when the server sends
            // no array.
            get; 
            set; 
        }       
    }

    /// <summary>
    /// Configuration of a single performance counter 
    /// </summary>
    [DataContract]
    public class PerformanceCounterConfiguration
    {
        /// <summary>
        /// Gets or sets the counter instance.
        /// </summary>
        /// <value>The counter instance.</value>
        [DataMember]
        public PerformanceCounterInstance CounterInstance
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the sample frequency.
        /// </summary>
        /// <value>The sample frequency.</value>
        [DataMember]
        public int SampleFrequency
        {
            get;
            set;
        }
    }

    #endregion

    #region Performance counter classes

    /// <summary>
    /// Identification of a Windows Performance counter.
    /// </summary>
    [DataContract]
    public class PerformanceCounterInstance
    {
        /// <summary>
        /// Path is not a DataMember and is never sent. Field initializers do not run on
        /// deserialization, but the serializer calls the setters below, so Path is rebuilt from the
        /// names that arrive.
        /// </summary>
        private string _path = "Unknown";

        [DataMember]
        public string CategoryName
        {
            get { return _categoryName; }
            set
            {
                _categoryName = value;
                // Each setter recomputes Path from all three names. After only CategoryName has
                // been set, Path is still "Unknown".
                RecalculatePath();
            }
        }
        [DataMember]
        public string CounterName
        {
            get { return _counterName; }
            set
            {
                _counterName = value;
                RecalculatePath();
            }
        }
        [DataMember]
        public string InstanceName
        {
            get { return _instancename; }
            set
            {
                _instancename = value;
                RecalculatePath();
            }
        }
        [DataMember]
        public PerformanceCounterType CounterType { get; set; }
        [DataMember]
        public bool CounterDirection { get; set; }
        [DataMember]
        public bool EnableHistory { get; set; }
        [DataMember]
        public bool TriggerStatePerValue { get; set; }
        /// <summary>
        /// These two properties have no DataMember attribute, so they are never serialized and keep
        /// their default values on the receiving side.
        /// </summary>
        public PerformanceCounterCategoryType CategoryType { get; set; }
        public int SampleFrequency { get; set; }

        private string _instancename;
        private string _counterName;
        private string _categoryName;

        private void RecalculatePath()
        {
            var path = "Unknown";
            // Both category and counter must be non-empty; the instance name alone never produces
            // a path.
            if (string.IsNullOrEmpty(CategoryName) == false &&
                string.IsNullOrEmpty(CounterName) == false
                )
            {
                if (string.IsNullOrEmpty(InstanceName) == false)
                {
                    // For example, category Processor, instance _Total and counter "% Processor
                    // Time" give \Processor(_Total)\% Processor Time. Names are inserted as they
                    // are, with no escaping of backslashes or parentheses.
                    path = String.Format(CultureInfo.InvariantCulture, @"\{0}({1})\{2}", CategoryName, InstanceName, CounterName);
                }
                else
                {
                    // Without an instance, for example \Memory\Available MBytes.
                    path = String.Format(CultureInfo.InvariantCulture, @"\{0}\{1}", CategoryName, CounterName);
                }
            }
            _path = path;
        }

        public string Path
        {
            get 
            {
                return _path;
            }
        }

        public override int GetHashCode()
        {
            return (CategoryName ?? string.Empty).GetHashCode() ^ (CounterName ?? string.Empty).GetHashCode() ^ (InstanceName ?? string.Empty).GetHashCode();
        }

        /// <summary>
        /// If both sides are null, the result is true. If only the left is null, it is false. A
        /// null right side reaches Equals, which returns false.
        /// </summary>
        public static bool operator ==(PerformanceCounterInstance p1, PerformanceCounterInstance p2)
        {
            if (ReferenceEquals(p1, p2))
            {
                return true;
            }
            if (ReferenceEquals(p1, null))
            {
                return false;
            }
            return p1.Equals(p2);
        }

        public static bool operator !=(PerformanceCounterInstance p1, PerformanceCounterInstance p2)
        {
            return (!(p1 == p2));
        }

        public override bool Equals(object obj)
        {
            var other = obj as PerformanceCounterInstance;
            if (other == null)
            {
                return false;
            }
            // Equality uses only the three names, compared ordinally and case-sensitively.
            // CounterType and the flags are ignored.
            return other.CategoryName == CategoryName && other.CounterName == CounterName && other.InstanceName == InstanceName;
        }
    }

   
    


    /// <summary>
    /// Contract for performance counter data.
    /// </summary>
    [DataContract]
    public class PerformanceCounterData
    {
        /// <summary>
        /// Gets or sets the data collector id.
        /// </summary>
        /// <value>The data collector id.</value>
        [DataMember]
        public int DataCollectorId { get; set; }

        /// <summary>
        /// Gets or sets the values.
        /// </summary>
        /// <value>The values.</value>
        [DataMember]
        public PerformanceCounterValue[] Values { get; set; }
    }

    /// <summary>
    /// Contract for a single performance counter value.
    /// </summary>
    [DataContract]
    public class PerformanceCounterValue
    {
        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        /// <value>The name of the category.</value>
        [DataMember]
        public string CategoryName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the counter.
        /// </summary>
        /// <value>The name of the counter.</value>
        [DataMember]
        public string CounterName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name of the instance.
        /// </summary>
        /// <value>The name of the instance.</value>
        [DataMember]
        public string InstanceName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the collection time.
        /// </summary>
        /// <value>The collection time.</value>
        [DataMember]
        public DateTime CollectionTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the raw value.
        /// </summary>
        /// <value>The raw value.</value>
        [DataMember]
        public long RawValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the calculated value.
        /// </summary>
        /// <value>The calculated value.</value>
        [DataMember]
        public float CalculatedValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets if this instance is to be marked for immediate send.
        /// </summary>
        /// <value>True if immediate send should be performed, otherwhise False</value>
        public bool SendImmediately
        {
            // Local flag only. It has no DataMember attribute and is never sent to the server.
            get;
            set;
        }
    }
    #endregion

    #region Machine properties
    /// <summary>
    /// Contract used for transporting a machine property.
    /// </summary>
    [DataContract]
    public class MachineProperty
    {
        /// <summary>
        /// Empty strings apply only when constructed in code. Deserialization skips constructors,
        /// so members missing from a message stay null.
        /// </summary>
        public MachineProperty()
            : this(string.Empty, string.Empty)
        {
        }

        public MachineProperty(string name, string value)
        {
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DataMember]
        public string Value { get; set; }
    }

    #endregion

    #region Counter state rules

    /// <summary>
    /// Contract for CounterStateRulesConfiguration
    /// </summary>
    [DataContract]
    public class CounterStateRulesConfiguration
    {
        /// <summary>
        /// Gets or sets the counter state rules.
        /// </summary>
        /// <value>The counter state rules.</value>
        [DataMember]
        public CounterStateRuleConfiguration[] CounterStateRules { get; set; }
    }

    /// <summary>
    /// Contract for CounterStateRuleConfiguration
    /// </summary>
    [DataContract]
    public class CounterStateRuleConfiguration
    {
        /// <summary>
        /// Gets or sets the counter path.
        /// </summary>
        /// <value>The counter path.</value>
        [DataMember]
        public string CounterPath { get; set; }
        /// <summary>
        /// Gets or sets the warning threshold.
        /// </summary>
        /// <value>The warning threshold.</value>
        [DataMember]
        public float WarningThreshold { get; set; }
        /// <summary>
        /// Gets or sets the critical threshold.
        /// </summary>
        /// <value>The critical threshold.</value>
        [DataMember]
        public float CriticalThreshold { get; set; }
        /// <summary>
        /// Gets or sets the time window.
        /// </summary>
        /// <value>The time window.</value>
        [DataMember]
        public int TimeWindow { get; set; }

        [DataMember]
        public string CounterRuleId { get; set; }

        /// <summary>
        /// The counter name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// The category name. 
        /// </summary>
        [DataMember]
        public string CategoryName { get; set; }
        [DataMember]
        public string CounterName { get; set; }

    }

    /// <summary>
    /// Contract for CounterStateChangeData
    /// </summary>
    [DataContract]
    public class CounterStateChangeData
    {
        /// <summary>
        /// Gets or sets the data collector id.
        /// </summary>
        /// <value>The data collector id.</value>
        [DataMember]
        public int DataCollectorId { get; set; }
        /// <summary>
        /// Gets or sets the counter rule id.
        /// </summary>
        /// <value>The counter rule id.</value>
        [DataMember]
        public string CounterRuleId { get; set; }
        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>The path.</value>
        [DataMember]
        public string CounterPath { get; set; }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        [DataMember]
        public int State { get; set; }
        /// <summary>
        /// Gets or sets the value that triggered the state change.
        /// </summary>
        /// <value>The trigger value.</value>
        [DataMember]
        public double TriggerValue { get; set; }
    }

    [DataContract]
    public class HistoricSampleRequestData
    {
        [DataMember]
        public int DataCollectorId { get; set; }
        [DataMember]
        public string CounterPath { get; set; }
        /// <summary>
        /// DataContractSerializer sends the DateTime Kind with the value, so a Utc or Local time
        /// arrives with that kind preserved.
        /// </summary>
        [DataMember]
        public DateTime FromTime { get; set; }
        [DataMember]
        public int MaxSampleCount { get; set; }
    }

    [DataContract]
    public class HistoricSample
    {
        [DataMember]
        public DateTime Time { get; set; }
        [DataMember]
        public float Value { get; set; }
    }

    /// <summary>
    /// Contract for deleting a CounterStateRuleConfiguration
    /// </summary>
    [DataContract]
    public class CounterStateRulesConfigurationUpdate
    {
        /// <summary>
        /// If true the rule has been deleted, otherwise it treated as an addition/udpate
        /// </summary>
        [DataMember]
        public bool Deleted { get; set; }

        /// <summary>
        /// The rule which has been added/updated.
        /// </summary>
        [DataMember]
        public CounterStateRuleConfiguration RuleConfig { get; set; }
    }

    #endregion

    #region SupportedSystemSettings

    /// <summary>
    /// Constains the supported system setting key names.
    /// Note: these are case-sensivitive and must be identical to system settings table names
    /// </summary>
    public static class SupportedSystemSettings
    {
        /// <summary>
        /// These are static readonly, not const, so other assemblies read the strings at run time
        /// and do not embed copies of them.
        /// </summary>
        public static readonly string ActivationCredentials = "ActivationCredentials";
        public static readonly string EnableAutomaticActivation = "EnableAutomaticActivation";
        public static readonly string PrivacyMaskColor = "PrivacyMaskColor";
        public static readonly string LogAuditTimeToKeepLogEntries = "LogAuditTimeToKeepLogEntries";
        public static readonly string LogRuleTimeToKeepLogEntries = "LogRuleTimeToKeepLogEntries";
        public static readonly string LogSystemTimeToKeepLogEntries = "LogSystemTimeToKeepLogEntries";
        // The management server's (082) network options read these (the setting names of 256's SettingList).
        public static readonly string ServerLanAddress = "ServerLanAddress";
        public static readonly string ServerWanAddress = "ServerWanAddress";
     }
   

    #endregion
}
