using VideoOS.Platform;
using VideoOS.Platform.Data;

namespace VideoOS.Event.PlatformPlugin.Client.AlarmView
{
    /// <summary>
    /// Keeps an Image in memory of bytes to use for Snapshots
    /// </summary>
    public class ImageContainer
    {
        private byte[] _img;
        private FQID _id;

        /// <summary>
        /// Creates the ImageContainer
        /// </summary>
        /// <param name="id">Keeps the FQID (mainly for name() function)</param>
        /// <param name="img">The image memory</param>
        public ImageContainer(FQID id, byte[] img)
        {
            // Both are kept as given. The byte array is not copied, so later changes by the caller
            // show up in Image.
            _img = img;
            _id = id;
        }

        /// <summary>
        /// The image as bytes
        /// </summary>
        public byte[] Image
        {
            get { return _img; }
        }

        /// <summary>
        /// The FQID of this image container (this can relate to a camera FQID)
        /// </summary>
        public FQID Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Gives back the image container name
        /// </summary>
        public string CameraName
        {
            // The name is looked up on every read, and the id must not be null.
            get { return CommonData.GetName(_id.ObjectId); }
        }
    }
}
