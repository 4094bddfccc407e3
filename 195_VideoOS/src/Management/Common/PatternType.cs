using System.Runtime.Serialization;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Explicit is 0, so it is the default value of an unset field.
    /// </summary>
    [DataContract]
    public enum PatternType
    {
        [EnumMember]
        Explicit = 0,
        [EnumMember]
        Calculated = 1,
        // A value the management server's Configuration API (082) gives a new time profile; this build's own value.
        [EnumMember]
        Weekly = 2
    }
}
