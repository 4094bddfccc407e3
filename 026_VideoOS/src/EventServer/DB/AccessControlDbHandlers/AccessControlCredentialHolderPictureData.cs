using System;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.EventServer.DB.AccessControlDbHandlers
{
    /// <summary>
    /// Encapsulation of access control credential holder picture data
    /// </summary>
    public class AccessControlCredentialHolderPictureData
    {
        /// <summary>
        /// Instantiates new instance of AccessControlCredentialHolderPictureData
        /// </summary>
        /// <param name="accessControlSystemId">id of the access control system from which the credential holder was retrieved</param>
        /// <param name="id">id of credential holder</param>
        /// <param name="pictureData">picture data</param>
        public AccessControlCredentialHolderPictureData(Guid accessControlSystemId, string id, byte[] pictureData)
        {
            // Keeps the given array as is, so later changes to it by the caller show through this
            // object.
            AccessControlSystemId = accessControlSystemId;
            CredentialHolderId = id;
            CredentialHolderPictureData = pictureData;
        }

        /// <summary>
        /// Get the access control system id for the credential holder
        /// </summary>
        public Guid AccessControlSystemId { get; private set; }

        /// <summary>
        /// Get the id of the credential holder
        /// </summary>
        public string CredentialHolderId { get; private set; }

        /// <summary>
        /// Get the picture data for the credential holder, bytes
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] CredentialHolderPictureData { get; private set; }
    }

}
