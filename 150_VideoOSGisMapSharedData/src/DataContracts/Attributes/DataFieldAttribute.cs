using System;

namespace VideoOS.GisMapSharedData.DataContracts.Attributes
{
    /// <summary>
    /// This attribute is used to identify a data field that will be encoded/decoded by the datagram encoding mechanism.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class DatafieldAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DatafieldAttribute(){}
    }
}
