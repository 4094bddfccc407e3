using System;

namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Attribute to be placed on a device driver interface definition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface, Inherited = false)]
    public sealed class DeviceInterfaceAttribute : Attribute
    {
        private Guid _guid;

        /// <summary>
        /// Constructed from GUID string 'XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX'.
        /// </summary>
        /// <param name="guid"></param>
        public DeviceInterfaceAttribute(string guid)
        {
            // Throws FormatException on a bad Guid string when the attribute is read.
            _guid = new Guid(guid);
        }

        /// <summary>
        /// GUID - shall match corresponding GUID of the driver interface (<see cref="IDevice"/>)
        /// </summary>
        public Guid Guid
        {
            get
            {
                return _guid;
            }
        }
    }
}
