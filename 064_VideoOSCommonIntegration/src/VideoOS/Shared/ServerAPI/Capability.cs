using System;


namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// Capabilities for a specific camera - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class Capability : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// One capability of a PTZ camera; the flags report which control modes it supports.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.CapabilityInfo _capabilityInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Unique Id of the Capability
        /// </summary>
        public Guid CapabilityId
        {
            get { return _capabilityInfo.CapabilityId; }
        }

        /// <summary>
        /// Name of Capability
        /// </summary>
        public string Name
        {
            // Ptz.GetCapability matches on this name ignoring case, and the capability collection
            // is keyed by it.
            get { return _capabilityInfo.Name; }
        }

        /// <summary>
        /// Absolute supported
        /// </summary>
        public bool Absolute
        {
            // Each flag is independent; a capability may support several modes at once.
            get { return _capabilityInfo.Absolute; }
        }

        /// <summary>
        /// Relative supported
        /// </summary>
        public bool Relative
        {
            get { return _capabilityInfo.Relative; }
        }

        /// <summary>
        /// Start supported
        /// </summary>
        public bool Start
        {
            get { return _capabilityInfo.Start; }
        }

        /// <summary>
        /// Stop supported
        /// </summary>
        public bool Stop
        {
            get { return _capabilityInfo.Stop; }
        }

        /// <summary>
        /// Speed supported
        /// </summary>
        public bool Speed
        {
            get { return _capabilityInfo.Speed; }
        }

        /// <summary>
        /// Automatic supported
        /// </summary>
        public bool Automatic
        {
            get { return _capabilityInfo.Automatic; }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// Takes the configuration for the base and keeps the info here unvalidated.
        /// </summary>
        internal Capability(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.CapabilityInfo capabilityInfo)
            : base(serverConfiguration)
        {
            _capabilityInfo = capabilityInfo;
        }
        #endregion
    }
}
