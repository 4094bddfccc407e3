using System;
using System.Drawing;
using System.Runtime.Serialization;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Access Control CredentialHolder data.
    /// May be used to provide additional properties or overridden imagery
    /// related to a Credential Holder already known by Calbevia Meltalio.
    /// </summary>
    [DataContract(Name = "AccessControlCredentialHolder", Namespace = "urn:calbevia-systems")]
    public class AccessControlCredentialHolder : IExtensibleDataObject
    {
        /// <summary>
        /// This is a decoded-image cache and is not a data member. After deserialization it is null
        /// until GetPicture decodes PictureData.
        /// </summary>
        private Image _picture;

        /// <summary>
        /// Access Control System ID.
        /// </summary>
        [DataMember(Order = 1)]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// ID of Credential Holder for which to provide additional data.   
        /// </summary>
        [DataMember(Order = 2)]
        public string AccessControlCredentialHolderId { get; set; }

        /// <summary>
        /// Role or roles of this credential holder.
        /// </summary>
        [DataMember(Order = 3)]
        public string[] CredentialHolderRoles { get; set; }

        /// <summary>
        /// Name of Credential Holder for which to provide additional data.   
        /// </summary>
        [DataMember(Order = 4)]
        public string Name { get; set; }

        /// <summary>
        /// Picture of Credential Holder for which to provide additional data.   
        /// </summary>
        [DataMember(Order = 5)]
        public byte[] PictureData { get; set; }
        /// <summary>
        /// Additional properties content for this Credential Holder data (if any).
        /// </summary>
        [DataMember(Order = 6)]
        public Property[] Properties { get; set; }
        /// <summary>
        /// Whether this Credential Holder's picture should override the one already known by Calbevia Meltalio.
        /// </summary>
        [DataMember(Order = 7)]
        public bool PictureOverridden { get; set; }

        /// <summary>
        /// Server timestamp recorded when data was accepted into Calbevia Meltalio server.
        /// </summary>
        [DataMember(Order = 8)]
        public DateTime ReceivedTime { get; set; }
        /// <summary>
        /// Internally assigned sequence number (in Calbevia Meltalio).
        /// </summary>
        [DataMember(Order = 9)]
        public long SeqNo { get; set; }

        /// <summary>
        /// Create empty AccessControlCredentialHolder.
        /// </summary>
        public AccessControlCredentialHolder()
        {
        }

        /// <summary>
        /// Create AccessControlCredentialHolder based on existing Credential Holder to override.
        /// </summary>
        /// <param name="accessControlSystemId"></param>
        /// <param name="accessControlCredentialHolderId"></param>
        /// <param name="name"></param>
        /// <param name="credentialHolderRoles"></param>
        /// <param name="picture"></param>
        /// <param name="properties"></param>
        /// <param name="pictureOverridden"></param>
        public AccessControlCredentialHolder(
            Guid accessControlSystemId, string accessControlCredentialHolderId, 
            string name, string[] credentialHolderRoles, 
            Image picture, Property[] properties, bool pictureOverridden)
        {
            AccessControlSystemId = accessControlSystemId;
            AccessControlCredentialHolderId = accessControlCredentialHolderId;
            Name = name;
            CredentialHolderRoles = credentialHolderRoles;
            _picture = picture;
            Properties = properties;
            PictureOverridden = pictureOverridden;
            // Encoding failures are swallowed. The object is still built, with PictureData left
            // null while the in-memory picture is kept.
            if (picture != null)
            {
                try
                {
                    PictureData = ImageToByteDataConverter.ToByteData(picture);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Get image used for Callstation and PropertyResolvers.
        /// </summary>
        /// <returns></returns>
        public Image GetPicture()
        {
            // The image is decoded lazily and then cached. Null or empty data yields null. A
            // decode failure also returns null, and decoding is tried again on the next call.
            if (_picture == null && PictureData != null && PictureData.Length > 0)
            {
                try
                {
                    _picture = ImageToByteDataConverter.FromByteData(PictureData);
                }
                catch (Exception)
                {
                }
            }
            return _picture;
        }

        /// <summary>
        /// Invalidate and delete existing cache of image -
        /// for example to make callstation 
        /// update status image after Property Update.
        /// </summary>
        public void InvalidatePicture()
        {
            // The next GetPicture call decodes again from PictureData.
            _picture = null;
        }

        /// <summary>Input and output extensibility for data contract serialization.</summary>
        /// <returns>Input and output extensibility for data contract serialization.</returns>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
