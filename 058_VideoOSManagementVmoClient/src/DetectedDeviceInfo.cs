/*
 * Reads a detected device's values from the object's property collection on every access, parsing
 * the address, recording server and state from stored text. Only State can be written, and Update
 * then sends the object to the repository. The collection type loads these objects under a parent
 * through the load delegate it is handed.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A device that a recording server found on its network (the server's DetectedDeviceInfo entity,
    /// a child of the management server). Its address travels as one http URI of host and port.
    /// </summary>
    [EntityName("DetectedDeviceInfo")]
    public class DetectedDeviceInfo : VmoObjectGuidBased, IUpdatable
    {
        internal DetectedDeviceInfo(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        public string IPAddress => new Uri(GetPropertyValue<string>("Address")).Host;

        public int Port => new Uri(GetPropertyValue<string>("Address")).Port;

        public string MacAddress => GetPropertyValue<string>("MacAddress");

        public string Driver => GetPropertyValue<string>("Driver");

        public int DriverNumber => GetPropertyValue<int>("DriverNumber");

        public string UserName => GetPropertyValue<string>("UserName");

        public string Password => GetPropertyValue<string>("Password");

        /// <summary>
        /// new Guid throws FormatException when the stored text is not in a GUID format.
        /// </summary>
        public Guid RecordingServer => new Guid(GetPropertyValue<string>("RecordingServer"));

        public AutomaticDiscoveryState State
        {
            // Enum.Parse is case-sensitive and throws ArgumentException for a name the enum lacks.
            // The setter stores ToString() output, which this getter parses back.
            get => (AutomaticDiscoveryState)Enum.Parse(typeof(AutomaticDiscoveryState), GetPropertyValue<string>("State"));
            set => SetPropertyValue("State", value.ToString());
        }

        public void Update()
        {
            // The check runs first, so when it throws nothing reaches the repository.
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }
    }

    public class DetectedDeviceInfoCollection : VmoObjectGuidBasedCollection<DetectedDeviceInfo>
    {
        internal DetectedDeviceInfoCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
}
