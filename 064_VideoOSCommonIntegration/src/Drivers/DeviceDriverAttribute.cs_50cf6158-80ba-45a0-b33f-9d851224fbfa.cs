using System;

using VideoOS.Common.Utilities;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Attribute to be placed on class being device driver for DRARIVEL features for Image server.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class DeviceDriverAttribute : Attribute
    {
        private Guid _guid;
        /// <summary>
        /// Constructed from GUID string 'XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX'.
        /// </summary>
        /// <param name="guid"></param>
        public DeviceDriverAttribute(string guid)
        {
            // Throws FormatException on a bad Guid string when the attribute is read.
            _guid = new Guid(guid);
        }
        /// <summary>
        /// GUID - must be same as on corresponding <see cref="IHardwareDefinition"/>.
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
