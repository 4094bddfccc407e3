using System;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using VideoOS.Mobile.Portable.Utilities.Json;

#pragma warning disable CS1591

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>   Class containing information about the configuration end point (management server) </summary>
    [DataContract]
    public class ServerEndpoint
    {
        /// <summary>   Gets or sets the type. </summary>
        [Newtonsoft.Json.JsonIgnore, XmlIgnore, VideoOS.Mobile.Portable.Utilities.Json.JsonIgnore]
        public ServerEndpointType Type { get; set; }

        /// <summary>   Gets or sets the type as a string. </summary>
        [JsonProperty("Type"), DataMember(Name = "Type"), JsonElement("Type")]
        public string TypeString
        {
            // Written as the enum name, such as the member name of the current value.
            get { return Type.ToString(); }
            set
            {
                ServerEndpointType type;
                // Parsing ignores case; unknown, null or empty text falls back to the enum's
                // default value instead of throwing.
                Type = Enum.TryParse(value, true, out type) ? type : default(ServerEndpointType);
            }
        }

        /// <summary>   Gets or sets the connection string. </summary>
        [DataMember(Name = "ConnectionString"), JsonProperty("ConnectionString"), JsonElement("ConnectionString"), XmlAttribute("ConnectionString")]
        public string ConnectionString { get; set; }
    }
}
