using System.Runtime.Serialization;

namespace VideoOS.ConfigurationAPI
{
    /// <summary>
    /// Members are serialized by name, so renaming one breaks existing WCF clients.
    /// </summary>
    [DataContract]
    public enum Operator
    {
        /// <summary>
        /// Later members take implicit values 1 to 5, so reordering changes them.
        /// </summary>
        [EnumMember]
        Equals = 0,
        [EnumMember]
        NotEquals,
        [EnumMember]
        LessThan,
        [EnumMember]
        GreaterThan,
        [EnumMember]
        Contains,
        [EnumMember]
        BeginsWith,
        // Values the management server's (082) query filters use (SQL LIKE / NOT LIKE); appended so
        // that the numbers above stay.
        [EnumMember]
        Like,
        [EnumMember]
        NotLike,
    }
}
