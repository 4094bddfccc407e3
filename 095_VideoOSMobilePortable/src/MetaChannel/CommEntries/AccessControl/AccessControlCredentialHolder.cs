using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlCredentialHolder
    /// </summary>
    public class AccessControlCredentialHolder
    {
        /// <summary>
        /// The name of the AccessControlCredentialHolder as saved in Access Control system configuration
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Picture of the holder as saved in the Access Control system configuration
        /// </summary>
        public byte[] PictureData { get; set; }

        /// <summary>
        /// Optional information about the holder role
        /// </summary>
        public List<string> CredentialHolderRoles { get; set; }

        /// <summary>
        /// Optional parameters related to the credential holder
        /// Key is the parameter's name, value is the parameter's value
        /// </summary>
        public Dictionary<string, string> Properties { get; set; }
    }
}
