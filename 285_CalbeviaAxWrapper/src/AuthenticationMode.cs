using System;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Calbevia.AxWrapper
{
    /// <summary>
    /// Enterprise Server Authentication Mode
    /// </summary>
    [DataContract]
    [ComVisible(true)]
    [Guid("4ad85d4c-e089-4a63-8189-b7b75ed7a68b")]
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AuthenticationMode
    {
        /// <summary>
        /// Unknown
        /// </summary>
        [EnumMember(Value = "Unknown")]
        Unknown = -0x1,

        /// <summary>
        /// Basic
        /// </summary>
        [EnumMember(Value = "Basic")]
        Basic = 0x0,

        /// <summary>
        /// Windows
        /// </summary>
        [EnumMember(Value = "Windows")]
        Windows = 0x1,

        /// <summary>
        /// Windows Default
        /// </summary>
        [EnumMember(Value = "WindowsDefault")]
        WindowsDefault = 0x2
    }
}
