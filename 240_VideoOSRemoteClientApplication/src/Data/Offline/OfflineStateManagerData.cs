using System;
using System.Xml;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    /// <summary>
    /// OfflineStateManagerData Class.
    /// </summary>
    internal class OfflineStateManagerData
    {
        /// <summary>
        /// Gets or sets the GeneralId from XML database.
        /// </summary>
        public System.Guid ServerGeneralId { get; set; }

        /// <summary>
        /// Gets or sets the local machine general ID.
        /// </summary>
        /// <value>
        /// The local machine general id.
        /// </value>
        public System.String LocalMachineGeneralId { get; set; }

        /// <summary>
        /// Gets or sets the local machine user ID.
        /// </summary>
        /// <value>
        /// The local machine user id.
        /// </value>
        public System.String LocalMachineUserId { get; set; }

        /// <summary>
        /// Gets or sets the server general XML node.
        /// </summary>
        /// <value>
        /// The server general.
        /// </value>
        public XmlNode ServerGeneral { get; set; }

        /// <summary>
        /// Gets or sets the local machine general.
        /// </summary>
        /// <value>
        /// The local machine general.
        /// </value>
        public XmlNode LocalMachineGeneral { get; set; }

        /// <summary>
        /// Gets or sets the local machine user.
        /// </summary>
        /// <value>
        /// The local machine user.
        /// </value>
        public XmlNode LocalMachineUser { get; set; }

        /// <summary>
        /// Gets or sets the local machine server user.
        /// </summary>
        /// <value>
        /// The local machine server user.
        /// </value>
        public XmlNode LocalMachineServerUser { get; set; }
    }
}
