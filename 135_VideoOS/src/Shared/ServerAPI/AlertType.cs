using System;
using VideoOS.Common.Proxy.Server;

namespace VideoOS.Shared.ServerAPI
{
    using AlertTypeInfo = VideoOS.Common.Proxy.Server.WCF.AlertTypeInfo;
    /// <summary>
    /// Represents a specific alert type.
    /// </summary>
    public sealed class AlertType : ConfigurationItem
    {
        /// <summary>
        /// Read-only view; all values come from the info passed in and never change through this
        /// class.
        /// </summary>
        private AlertTypeInfo _alertTypeInfo;

        /// <summary>
        /// Gets the id of this object.
        /// </summary>
        public Guid AlertTypeId
        {
            get { return _alertTypeInfo.AlertTypeId; }
        }

        /// <summary>
        /// Gets the name of this object.
        /// </summary>
        public string Name
        {
            get { return _alertTypeInfo.Name; }
        }

        /// <summary>
        /// Gets the description of this object.
        /// </summary>
        public string Description
        {
            get { return _alertTypeInfo.Description; }
        }

        internal AlertType(ServerConfiguration serverConfiguration, AlertTypeInfo alertTypeInfo)
            : base(serverConfiguration)
        {
            // The info object is stored and read directly, so later changes to it show through
            // these properties.
            _alertTypeInfo = alertTypeInfo;
        }
    }
}
