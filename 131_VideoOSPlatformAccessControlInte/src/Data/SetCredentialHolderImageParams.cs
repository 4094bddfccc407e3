using System;
using System.Drawing;
using System.Runtime.Serialization;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.Util;

namespace VideoOS.Platform.AccessControl.Internal.Data
{
    /// <summary>
    /// Set credentialholder image parameters
    /// </summary>
    [DataContract(Name = "SetCredentialHolderImageParams", Namespace = "urn:example-vendor")]
    public class SetCredentialHolderImageParams : IExtensibleDataObject
    {
        #region Private fields

        /// <summary>
        /// Not a data member, so it is null after deserialization until GetPicture rebuilds it from
        /// PictureData.
        /// </summary>
        private Image _picture;
        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Constructor. No image
        /// </summary>
        /// <param name="accessControlSystemId">System id</param>
        /// <param name="accessControlCredentialHolderId"></param>
        public SetCredentialHolderImageParams(Guid accessControlSystemId, string accessControlCredentialHolderId) :
            this( accessControlSystemId,  accessControlCredentialHolderId, null)
        {
        }

        /// <summary>
        ///Constructor
        /// </summary>
        /// <param name="accessControlSystemId">System id</param>
        /// <param name="accessControlCredentialHolderId">id</param>
        /// <param name="picture">Image</param>
        public SetCredentialHolderImageParams(Guid accessControlSystemId, string accessControlCredentialHolderId, Image picture)
        {
            AccessControlSystemId = accessControlSystemId;
            AccessControlCredentialHolderId = accessControlCredentialHolderId;
            // The caller's Image is kept by reference; disposing it later also invalidates this
            // cached picture.
            _picture = picture;

            // A null picture leaves PictureData null, which is how the no-image constructor sends
            // a request with no image.
            if (picture != null)
            {
                try
                {
                    // If conversion throws, PictureData stays null while _picture still holds the
                    // image, so the sender keeps an image that is never transmitted.
                    PictureData = ImageToByteDataConverter.ToByteData(picture);
                }
                catch (Exception)
                {
                    // If image is not valid, ignore the problem
                }
            }
        }
        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Access control system id
        /// </summary>
        [DataMember]
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// Access control credential holder id
        /// </summary>
        [DataMember]
        public string AccessControlCredentialHolderId { get; set; }

        /// <summary>
        /// Stored image data
        /// </summary>
        [DataMember]
        public byte[] PictureData { get; set; }
        #endregion Public properties

        #region Public Methods

        /// <summary>
        /// Method to get the image. If the image cannot be found or deserialized null is returned.
        /// </summary>
        /// <returns></returns>
        public Image GetPicture()
        {
            // The decoded image is cached, so PictureData is decoded at most once per instance.
            if (_picture == null)
            {
                // Null or empty data returns null without attempting to decode.
                if (PictureData != null && PictureData.Length > 0)
                {
                    try
                    {
                        // A decode failure leaves _picture null, so each later call tries to
                        // decode again.
                        _picture = ImageToByteDataConverter.FromByteData(PictureData);
                    }
                    catch (Exception)
                    {
                        // If image is not valid, ignore the problem and return a null image
                    }
                }                
            }
            // Returns null when there is no image or it could not be decoded.
            return _picture;
        }

        #endregion Public Methods

        #region IExtensibleDataObject Members

        /// <summary>
        /// Keeps unknown members from newer senders so they round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }

}
