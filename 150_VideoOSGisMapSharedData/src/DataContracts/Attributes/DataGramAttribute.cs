using System;

namespace VideoOS.GisMapSharedData.DataContracts.Attributes
{
    /// <summary>
    /// This attribute is used to identify Outer Datagram types
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    public sealed class DatagramAttribute : Attribute
    {
        /// <summary>
        /// Properties
        /// </summary>
        public Type DatagramType { get; private set; }

        /// <summary>
        /// Constructors
        /// </summary>
        /// <param name="datagramType">DatagramType of the method target</param>
        public DatagramAttribute(Type datagramType)
        {
            // Reject a null type eagerly, so DatagramType is never null on any constructed
            // attribute.
            if (datagramType == null)
            {
                throw new ArgumentNullException("datagramType");
            }
            // The setter is private, so the type cannot change after construction.
            this.DatagramType = datagramType;
        }
    }
}
