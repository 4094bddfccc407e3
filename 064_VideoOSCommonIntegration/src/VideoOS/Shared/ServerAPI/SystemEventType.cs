using System;

using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// SystemEventType - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class SystemEventType : ConfigurationItem, ISystemEventType
    {
        #region Private fields

        /// <summary>
        /// Read-only wrapper that also fulfils ISystemEventType.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.SystemEventTypeInfo _systemEventTypeInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Unique Id of the SystemEventType
        /// </summary>
        public Guid EventTypeId
        {
            // This class does not override Equals, so comparison is by reference, not by this id.
            get { return _systemEventTypeInfo.EventTypeId; }
        }

        /// <summary>
        /// Name of the SystemEventType
        /// </summary>
        public string Name
        {
            get { return _systemEventTypeInfo.Name; }
        }

        /// <summary>
        /// Description of the SystemEventType
        /// </summary>
        public string Description
        {
            get { return _systemEventTypeInfo.Description; }
        }

        /// <summary>
        /// Source of the SystemEventType
        /// </summary>
        public EventSource EventSource
        {
            // Returns the service-side EventSource value unchanged, so callers depend on the
            // service type directly.
            get { return _systemEventTypeInfo.EventSource; }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// Takes the configuration for the base and keeps the info here unvalidated.
        /// </summary>
        internal SystemEventType(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.SystemEventTypeInfo systemEventTypeInfo)
            : base(serverConfiguration)
        {
            _systemEventTypeInfo = systemEventTypeInfo;
        }
        #endregion
    }
}
