namespace VideoOS.Common.Integration.Media
{
    ///<summary>
    /// Represents a jpeg image.
    ///</summary>
    public interface IJpegImage : System.IDisposable
    {
        ///<summary>
        /// IByteData where the pixel data is contained. GenericVideoByteDataBlockData starts with one bye image data and continue to the end of the genericvideobytedatablock in the image.
        ///</summary>
        IByteData GenericVideoByteDataBlockData { get; }

        ///<summary>
        /// Offset in IByteData JPEG data begins.
        ///</summary>
        int RawJpegDataOffset { get; }

        ///<summary>
        /// Bytelength for JPEG image data.
        ///</summary>
        int RawJpegDataLength { get; }

        ///<summary>
        /// Width of the JPEG genericvideobytedatablock
        ///</summary>
        int Width { get; }

        ///<summary>
        /// Height of the JPEG genericvideobytedatablock
        ///</summary>
        int Height { get; }

        ///<summary>
        /// Gets copy of raw JPEG image. If a new array must be created containing the image data then this array will be returned. Avoid using
        /// this function, since it is likely to use unnecessary memory and processing power. If the underlying image object is capable of returning
        /// pointers to raw memory data, then GetRawJpeg will be more performant. Note that raw JPEG image does not contain image header width/height
        /// etc., so re-using JPEG image acquired with this function requires that the width and height is set.
        ///</summary>
        byte[] GetRawJpegCopy();
    }
}
