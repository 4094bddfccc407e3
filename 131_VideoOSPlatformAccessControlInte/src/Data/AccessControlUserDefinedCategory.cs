using System;
using System.Runtime.Serialization;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// User category class
    /// </summary>
    [DataContract(Name = "AccessControlUserDefinedCategory", Namespace = "urn:example-vendor")]
    public class AccessControlUserDefinedCategory : IExtensibleDataObject
    {
        /// <summary>
        /// Id
        /// </summary>
        [DataMember(Order = 1)]
        public Guid Id { get; private set; }
        
        /// <summary>
        /// Name
        /// </summary>
        [DataMember(Order = 2)]
        public string Name { get; private set; }

        /// <summary>
        /// Access control import type that this category refers to
        /// </summary>
        [DataMember(Order = 3)]
        public string AccessControlTypeString { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userDefinedCategory"></param>
        public AccessControlUserDefinedCategory(UserDefinedCategory userDefinedCategory)
        {
            // Id alone is the identity used by Equals and GetHashCode.
            this.Id = userDefinedCategory.Id;
            this.Name = userDefinedCategory.Name;
            // The type travels as a string because a Type object cannot pass through the data
            // contract.
            this.AccessControlTypeString = AccessControlTypeToStringConverter.TypeToString(userDefinedCategory.AccessControlType);
        }

        /// <summary>
        /// Get the AccessControl type that this category refers to
        /// (which is concreate class with interface IAccessControlPluginCategory)
        /// </summary>
        /// <returns></returns>
        public Type GetAccessControlType()
        {
            // The result depends on the converter recognising the stored string.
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
            AccessControlUserDefinedCategory accessControlUserDefinedCategory = obj as AccessControlUserDefinedCategory;

            if (accessControlUserDefinedCategory != null)
            {
                // Only Id is compared; categories with different names but the same Id are equal.
                return accessControlUserDefinedCategory.Id.Equals(this.Id);
            }
            return false;
        }

        /// <summary>
        /// Overwritten getHas returns hash code for AccessControlUserDefinedCategory object.
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Hashes the same value Equals compares, so equal categories share a hash.
            return this.Id.GetHashCode();
        }
        #endregion 
        #endregion


        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion
    }
}
