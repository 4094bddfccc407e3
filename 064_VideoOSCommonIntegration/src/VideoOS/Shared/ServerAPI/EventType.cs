using System;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// EventType - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class EventType : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// Read-only wrapper; every property reads through to this object.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.EventTypeInfo _eventTypeInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Unique Id of the EventType
        /// </summary>
        public Guid EventTypeId
        {
            // This class does not override Equals, so equal ids do not make two EventType wrappers
            // equal.
            get { return _eventTypeInfo.EventTypeId; }
        }

        /// <summary>
        /// Name of the EventType
        /// </summary>
        public string Name
        {
            get { return _eventTypeInfo.Name; }
        }

        /// <summary>
        /// Description of the EventType
        /// </summary>
        public string Description
        {
            get { return _eventTypeInfo.Description; }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// Takes the configuration for the base and keeps the info here without checks.
        /// </summary>
        internal EventType(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.EventTypeInfo eventTypeInfo)
            :base(serverConfiguration)
        {
            _eventTypeInfo = eventTypeInfo;
        }
        #endregion
    }
}
