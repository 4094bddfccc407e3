using System;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// AlertType - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class AlertType : ConfigurationItem
    {
        #region Private fields

        /// <summary>
        /// Read-only wrapper; every property reads through to this object.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.AlertTypeInfo _alertTypeInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Unique Id of the AlertType
        /// </summary>
        public Guid AlertTypeId
        {
            // This class does not override Equals, so two AlertType wrappers with the same id are
            // only equal if they are the same instance.
            get { return _alertTypeInfo.AlertTypeId; }
        }

        /// <summary>
        /// Name of the AlertType
        /// </summary>
        public string Name
        {
            get { return _alertTypeInfo.Name; }
        }

        /// <summary>
        /// Description of the AlertType
        /// </summary>
        public string Description
        {
            get { return _alertTypeInfo.Description; }
        }
        #endregion

        #region Internal constructor

        /// <summary>
        /// Takes the configuration for the base and keeps the info here; nothing is validated on
        /// construction.
        /// </summary>
        internal AlertType(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.AlertTypeInfo alertTypeInfo)
            :base(serverConfiguration)
        {
            _alertTypeInfo = alertTypeInfo;
        }
        #endregion
    }
}
