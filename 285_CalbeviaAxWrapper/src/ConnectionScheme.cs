using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Calbevia.AxWrapper
{
    /// <summary>
    /// Connection Scheme
    /// </summary>
    [DataContract]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum ConnectionScheme
    {
        /// <summary>
        /// None
        /// </summary>
        [EnumMember(Value = "")]
        None = 0x0,

        /// <summary>
        /// Http
        /// </summary>
        [EnumMember(Value = "http")]
        Http = 0x1,

        /// <summary>
        /// Https
        /// </summary>
        [EnumMember(Value = "https")]
        Https = 0x2
    }
}
