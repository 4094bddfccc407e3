using System;

namespace VideoOS.Server.RecorderCommunication
{
    /// <summary>
    /// Holds relevant information about a recorder, which is used to determine whether the
    /// recorder is currently compatible with the Management Server.
    /// </summary>
    internal sealed class RecorderCompatibilityInfo
    {
        /// <summary>
        /// Gets the recorder ID.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets the recording server service ID.
        /// </summary>
        public Guid ServiceId { get; private set; }

        /// <summary>
        /// Gets the connected status.
        /// </summary>
        public bool Connected { get; private set; }

        /// <summary>
        /// Gets the configuration compatible flag: true if the Management Server configuration is compatible
        /// with the recorder, otherwise false.
        /// </summary>
        public bool IsConfigurationCompatible { get; private set; }

        /// <summary>
        /// Constructor that receives all information as arguments.
        /// </summary>
        /// <param name="recorderId">The recorder ID.</param>
        /// <param name="serviceId">The recording server service ID.</param>
        /// <param name="connected">True if the recorder is currently connected, otherwise false.</param>
        /// <param name="isConfigurationCompatible">True if the Management Server configuration is compatible
        /// with the recorder, otherwise false.</param>
        public RecorderCompatibilityInfo(Guid recorderId, Guid serviceId, bool connected, bool isConfigurationCompatible)
        {
            // All values are fixed at construction. The private setters mean a change in recorder
            // state calls for a new instance rather than mutation.
            Id = recorderId;
            ServiceId = serviceId;
            Connected = connected;
            IsConfigurationCompatible = isConfigurationCompatible;
        }
    }
}
