using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// ElementInsertionMethod Enum
    /// </summary>
    [DataContract(Name = "ElementInsertionMethodInfo")]
    public enum ElementInsertionMethod
    {
        /// <summary>
        /// This is the preferred type, with layout elements linked to the view on positions. 
        /// </summary>
        [EnumMember]
        Linked = 0,
        /// <summary>
        /// This is not a valid value yet due to incomplete parent/child server model and sharding model.
        /// </summary>
        [EnumMember]
        Independent = 1,
    }
}
