using System;
using System.Collections;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Response to a ServerRequest for an image, if invalid image contains null
    /// </summary>
    [Serializable]
    public class ImageViaIPResponse
    {
        /// <summary>
        /// IP address relating the image
        /// </summary>
        public string IP;

        /// <summary>
        /// image index1, i.e. when index1 request all images after index2, when index2 request all images after index1
        /// </summary>
        public int ix1;

        /// <summary>
        /// image index1, i.e. when index1 request all images after index2, when index2 request all images after index1
        /// </summary>
        public int ix2;

        /// <summary>
        /// The image
        /// </summary>
        public byte[] image;

        /// <summary>
        /// List of properties on the image
        /// </summary>
        public ArrayList headers;

        /// <summary>
        /// Both indices go back to the caller so it can ask for the next images after the index it
        /// used.
        /// </summary>
        public ImageViaIPResponse(string IP, int ix1, int ix2, byte[] image, ArrayList headers)
        {
            // The IP identifies which device the image belongs to.
            this.IP = IP;
            this.ix1 = ix1;
            this.ix2 = ix2;
            this.image = image;
            this.headers = headers;
        }
    }
}
