/*
 * Reads the recorder's identity, runtime tuning, network bindings and encryption settings from the
 * recorder XML element. Initialize fills every value in one pass. It throws
 * RecorderConfigurationInvalidException for a missing or invalid ClientRegistrationId, for
 * one-sided multi-address IPv4/IPv6 lists and for encryption without a certificate hash. The two
 * address lists are shared by in-process recorder instances, and IPv4Address and IPv6Address pick
 * the entry whose index equals the current instance id.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    internal sealed class MainConfig : IMainConfig
    {
        public Guid RecorderId { get; set; }

        /// <summary>
        /// For all other instances of recorder than the main, ServiceId and RecorderId are different.
        /// </summary>
        public Guid ServiceId { get; set; }

        public string DisplayName { get; set; }

        public TimeSpan GarbageCollectInterval { get; private set; }
        public TimeSpan MemoryLogInterval { get; private set; }
        public int UnmanagedMemoryPressure { get; private set; }
        public Guid ClientRegistrationId { get; private set; }
        public EncryptionConfiguration ServerEncryptionConfiguration { get; private set; }
        public int MinThreadPoolWorkerThreads { get; private set; }
        public int MinThreadPoolIOCompletionPortThreads { get; private set; }
        public int HardwareStartupMaxDelay { get; private set; }
        public int ShutdownMaxTimeToWait { get; private set; }
        public int RetryOutputDeactivationCount { get; private set; }
        public int RetryOutputDeactivationInterval { get; private set; }
        public int MaxVideoStreamsPerProxy { get; private set; }

        /// <summary>
        /// Example: with two IPv4 addresses, instance 0 gets the first, instance 1 the second and
        /// instance 2 falls back to IPAddress.Any. An empty list gives Any to every instance,
        /// because the Count == 0 test runs before Count - 1 is used.
        /// </summary>
        public IPAddress IPv4Address
        {
            get {
                if (IPAddressesIPv4 == null || IPAddressesIPv4.Count == 0 || RecorderProcessParameters.Instance.InstanceId > IPAddressesIPv4.Count - 1)
                    return IPAddress.Any;
                return IPAddressesIPv4[RecorderProcessParameters.Instance.InstanceId];
            } 
        }

        public IPAddress IPv6Address
        {
            get
            {
                if (IPAddressesIPv6 == null || IPAddressesIPv6.Count == 0 || RecorderProcessParameters.Instance.InstanceId > IPAddressesIPv6.Count - 1)
                    return IPAddress.IPv6Any;
                return IPAddressesIPv6[RecorderProcessParameters.Instance.InstanceId];
            }
        }

        /// <summary>
        /// Never null; each stays empty unless the ipv4addresses or ipv6addresses element lists
        /// addresses.
        /// </summary>
        public Collection<IPAddress> IPAddressesIPv4 { get; } = new Collection<IPAddress>();
        public Collection<IPAddress> IPAddressesIPv6 { get; } = new Collection<IPAddress>();

        /// <summary>
        /// Initializes config from the recorder child XmlElement.
        /// </summary>
        /// <param name="recorderNode">Recorder XmlElement to parse</param>
        public void Initialize(XmlElement recorderNode)
        {
            RecorderId = new Guid(recorderNode.ReadChildElementValueAsString("id"));

            // ServiceId defaults to RecorderId and is overridden only when the optional serviceid
            // element exists; new Guid throws FormatException for text that is not a GUID.
            ServiceId = RecorderId;
            XmlNode serviceIdNode = recorderNode["serviceid"];
            if (serviceIdNode != null)
            {
                ServiceId = new Guid(serviceIdNode.InnerText);
            }

            // Both intervals are read as milliseconds.
            GarbageCollectInterval = TimeSpan.FromMilliseconds(recorderNode.ReadChildElementValueAsInt32("garbagecollectinterval"));
            MemoryLogInterval = TimeSpan.FromMilliseconds(recorderNode.ReadChildElementValueAsInt32("memoryloginterval"));
            UnmanagedMemoryPressure = recorderNode.ReadChildElementValueAsInt32("unmanagedmemorypressure");

            var threadPoolNode = recorderNode.GetChildElement("threadpool");
            // Both thread pool minimums are limited to 0..1000; the hardware startup delay below
            // is limited to 0..10000.
            MinThreadPoolWorkerThreads = threadPoolNode.ReadAttributeAsInt32("minWorkerThreads", 0, 1000);
            MinThreadPoolIOCompletionPortThreads = threadPoolNode.ReadAttributeAsInt32("minCompletionPortThreads", 0, 1000);

            var hardwareStartupNode = recorderNode.GetChildElement("hardwarestartup");
            HardwareStartupMaxDelay = hardwareStartupNode.ReadAttributeAsInt32("maxDelay", 0, 10000);

            // Optional: without the element an output's deactivation is not retried.
            var outputDeactivationNode = recorderNode["outputdeactivation"];
            if (outputDeactivationNode != null)
            {
                RetryOutputDeactivationCount = outputDeactivationNode.ReadAttributeAsInt32("retryCount", 0, int.MaxValue);
                RetryOutputDeactivationInterval = outputDeactivationNode.ReadAttributeAsInt32("retryInterval", 0, int.MaxValue);
            }

            var shutdownNode = recorderNode.GetChildElement("shutdownProcedure");
            // Lower bound 1, so the shutdown wait cannot be set to zero.
            ShutdownMaxTimeToWait = shutdownNode.ReadAttributeAsInt32("maxTimeToWait", 1, int.MaxValue);

            DisplayName = recorderNode.ReadChildElementValueAsString("displayname");

            // The XmlElement indexer yields null for a missing element; PopulateIpAddresses then
            // adds nothing, and the list stays empty.
            PopulateIpAddresses(IPAddressesIPv4, recorderNode["ipv4addresses"]);
            PopulateIpAddresses(IPAddressesIPv6, recorderNode["ipv6addresses"]);

            // 1 address or equal and valid number of address in both ipv4 and ipv6.
            // If valid configuration, each instance of recorder will select matching ip addresses from each "list" (item 0 is main).
            if (!(Socket.OSSupportsIPv4 && IPAddressesIPv4 != null && IPAddressesIPv4.Count >= 2 && Socket.OSSupportsIPv6))
            { }
            else
            {
                // Reached only when the OS supports both families and at least two IPv4 addresses
                // are given; then fewer than two IPv6 addresses throws.
                if (!(IPAddressesIPv6 == null || IPAddressesIPv6.Count < 2))
                { }
                else throw new RecorderConfigurationInvalidException("Mismatch between IPv4Addresses and IPv6Addresses in the configuration file. More IPv4 addresses has been specified than IPv6 addresses.");
            }
            // Mirror check for IPv6. Example: 3 IPv4 and 1 IPv6 address fail the first check. 3
            // and 2 pass both, since only a count of at least two is tested, and instance 2 then
            // binds its IPv4 address and IPv6Any. A single address in either list never triggers
            // either check.
            if (Socket.OSSupportsIPv6 && IPAddressesIPv6 != null && IPAddressesIPv6.Count >= 2 && Socket.OSSupportsIPv4)
            {
                if (!(IPAddressesIPv4 == null || IPAddressesIPv4.Count < 2))
                { }
                else throw new RecorderConfigurationInvalidException("Mismatch between IPv4Addresses and IPv6Addresses in the configuration file. More IPv6 addresses has been specified than IPv4 addresses.");
            }

            // A missing or non-GUID ClientRegistrationId stops start-up.
            if (Guid.TryParse(recorderNode.ReadChildElementValueAsString("ClientRegistrationId"), out var id))
            {
                ClientRegistrationId = id;
            }
            else
            {
                throw new RecorderConfigurationInvalidException(FormattableString.Invariant($"This recorder has not been registered properly. The recorder must be registered by Server Configurator before it can start."));
            }

            var serverEncryptionElement = recorderNode.GetChildElement("serverEncryption");
            var encryptionEnabled = serverEncryptionElement.ReadAttributeAsBoolean("enabled");
            var certificateHash = "";

            // When encryption is disabled, the hash is never read and stays empty; when it is
            // enabled, an empty hash is rejected.
            if (encryptionEnabled)
            {
                certificateHash = serverEncryptionElement.ReadAttributeAsString("certificateHash");

                if (string.IsNullOrEmpty(certificateHash))
                {
                    throw new RecorderConfigurationInvalidException("Encryption is enabled but certificate hash is missing");
                }
            }

            ServerEncryptionConfiguration = new EncryptionConfiguration(encryptionEnabled, certificateHash);

            var proxyServerSplitting = recorderNode.GetChildElement("proxyServerSplitting");
            // At least 1 video stream per proxy.
            MaxVideoStreamsPerProxy = proxyServerSplitting.ReadAttributeAsInt32("maxVideoStreamsPerProxy", 1, int.MaxValue);

        }

        private static void PopulateIpAddresses(Collection<IPAddress> collection, XmlNode ipAddressSettings)
        {
            // A null or childless node leaves the collection unchanged. Only element children are
            // parsed, so comment and whitespace nodes are skipped.
            if (ipAddressSettings != null && ipAddressSettings.HasChildNodes)
            {
                foreach (XmlNode parameterNode in ipAddressSettings)
                {
                    if (parameterNode.NodeType == XmlNodeType.Element)
                    {
                        // IPAddress.Parse throws FormatException for text that is not an address,
                        // which aborts Initialize.
                        collection.Add(IPAddress.Parse(parameterNode.InnerText));
                    }
                }
            }
        }
    }
}
