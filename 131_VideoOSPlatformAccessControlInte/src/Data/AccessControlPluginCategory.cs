using System;
using System.Runtime.Serialization;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Plugin category class
    /// </summary>
    [DataContract(Name = "AccessControlPluginCategory", Namespace = "urn:example-vendor")]
    public class AccessControlPluginCategory : IExtensibleDataObject
    {
        /// <summary>
        /// Plugin id
        /// </summary>
        [DataMember(Order = 1)]
        public Guid PluginId { get; private set; }

        /// <summary>
        /// Id
        /// </summary>
        [DataMember(Order = 2)]
        public string ExternalId { get; private set; }
        
        /// <summary>
        /// Name
        /// </summary>
        [DataMember(Order = 3)]
        public string Name { get; private set; }

        /// <summary>
        /// Access control import type that this category refers to
        /// </summary>
        [DataMember(Order = 4)]
        public string AccessControlTypeString { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="plugInCategory"></param>
        public AccessControlPluginCategory(PluginCategory plugInCategory)
        {
            // PluginId and ExternalId together form the identity used by Equals and GetHashCode,
            // so both must be set for the category to compare correctly.
            this.PluginId = plugInCategory.AccessControlPluginId;
            this.ExternalId = plugInCategory.ExternalId;
            this.Name = plugInCategory.Name;
            // The type is carried as a string because a Type object cannot travel through the data
            // contract; GetAccessControlType turns it back.
            this.AccessControlTypeString = AccessControlTypeToStringConverter.TypeToString(plugInCategory.AccessControlType);
        }

        /// <summary>
        /// Get the AccessControl type that this category refers to
        /// (which is concreate class with interface IAccessControlPluginCategory)
        /// </summary>
        /// <returns></returns>
        public Type GetAccessControlType()
        {
            // The result depends on the converter recognising the stored string; a string written
            // by another build may not map back to a type.
            return AccessControlTypeToStringConverter.TypeFromString(this.AccessControlTypeString);
        }

        #region Additional methods

        #region ToString method implementation
        /// <summary>
        /// ToString method implementation
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
        #endregion

        #region Overwritten equal methods

        /// <summary>
        /// Overwritten equals method
        /// </summary>
        /// <param name="obj"> object to compare</param>
        /// <returns>true if objects are equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            // Equality ignores Name and AccessControlTypeString; two categories with the same
            // plugin and external id are equal even if renamed.
            AccessControlPluginCategory accessControlPluginCategory = obj as AccessControlPluginCategory;
            if (accessControlPluginCategory != null)
            {
                // Throws NullReferenceException when the other object's ExternalId is null.
                return accessControlPluginCategory.PluginId.Equals(this.PluginId) && accessControlPluginCategory .ExternalId.Equals(this.ExternalId);
            }
            return false;
        }

        /// <summary>
        /// Overwritten getHas returns hash code for PluginCategory object.
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Concatenating the Guid text with ExternalId keeps the hash consistent with Equals,
            // which compares the same two values. For example, an ExternalId of "7" appended to
            // the Guid text is hashed as one string.
            return (this.PluginId.ToString() + this.ExternalId).GetHashCode();
        }
        #endregion
        #endregion

        
        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they are written back unchanged.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
