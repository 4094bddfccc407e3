using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.XPath;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// Contains a list of security tokens
    /// </summary>
    [Serializable]
    [DataContract]
    public class SecurityTokenCollectionModel
    {
        /// <summary>
        /// Gets or sets the list of security tokens.
        /// </summary>
        [DataMember]
        public IEnumerable<SecurityTokenDto> SecurityTokens { get; set; }

        /// <summary>
        /// Gets or sets a value containing the time of the last update of this data object. In UTC long format, converted with DateTime.ToBinary().
        /// </summary>
        [DataMember]
        public long LastUpdate { get; set; }

        /// <summary>
        /// Gets or sets a value containing the recommended date and time of a future update from the server. In UTC long format, converted with DateTime.ToBinary().
        /// </summary>
        [DataMember]
        public long NextUpdate { get; set; }
    }
}
