using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Container class for image data
    /// </summary>
    public class ImageContainer
    {
        /// <summary>
        /// The image bytes are stored as given, with no copy.
        /// </summary>
        byte[] _img;
        FQID _id;

        public ImageContainer(FQID id, byte[] img)
        {
            _img = img;
            _id = id;
        }

        /// <summary>
        /// Jpeg image data
        /// </summary>
        public byte[] Image { get { return _img; } }

        /// <summary>
        /// Id of the image. The ObjectId is the Id of the camera.
        /// </summary>
        public FQID Id { get { return _id; } }

        /// <summary>
        /// Convenience property to dynamically provide the camera name.
        /// </summary>
        public string CameraName { get { return CommonData.GetCameraName(_id.ObjectId); } }
    }
}
