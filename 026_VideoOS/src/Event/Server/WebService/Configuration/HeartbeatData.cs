using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.Event.Server.WebService.Configuration
{
	/// <summary>
	/// The Heartbeat element data. The heartbeat data is used to present a description of a
    /// element that has been generating heartbeats.
	/// </summary>	
	[DataContract(Name = "HeartbeatData", Namespace = "http://videoos.net/2/CentralServerConfigurationCommand")]
    public class HeartbeatData : IExtensibleDataObject
    {
        /// <summary>
        /// Backing store for unknown members received in a newer contract; it is only written
        /// through ExtensionData by the serializer or callers.
        /// </summary>
        private ExtensionDataObject _extensionData;
		/// <summary>
        /// The heartbeat type. This type, together with the element id, is used to distinguish the heartbeat.
        /// </summary>
		[DataMember()]
        public string TypeId { get; set; }
        /// <summary>
        /// The heartbeat type data is used to present today timestamp of last heartbeat.
        /// </summary>	
        [DataMember()]
        public string Data { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public virtual ExtensionDataObject ExtensionData
        {
            // Returns whatever the serializer captured, which is null when the message held no
            // unrecognised members.
            get
            {
                return _extensionData;
            }

            set
            {
                _extensionData = value;
            }
        }
	}

}
