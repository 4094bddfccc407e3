namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Video format to be used when feeding media from the device.
    /// </summary>
    /// <remarks>
    /// The identifiers set here define the compression formats that the recording server
    /// can handle. If a device driver emits frames in a format that is not known to the
    /// recording server (or if the codec identifier is set to <see cref="Unknown"/>), the
    /// recording server will recompress the data to jpeg (or mpeg-4 which is not yet
    /// available in VideoOS).
    /// </remarks>
    public enum Codec
    {
        /// <summary>
        /// Unknown or unspecified compression format.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Jpeg video compression is arguably the easiest to implement, since each image
        /// frame is treated as a jpeg image, indipendently of any other frames.
        /// This is what motion jpeg streaming is (streaming one jpeg image after the other).
        /// Since each jpegframe is independent of other frames, the recording server can
        /// (and will, on request) determine what part of the archived information is
        /// iframes by simply asking for the metadata associated with a jpeg frame. If the
        /// record server requests data directly off the media we compress for streaming,
        /// the stream is by nature independent, so the recording server will determine
        /// that all frames are independently keyframes.
        /// </summary>
        Jpeg = 1,
        /// <summary>
        /// Mpeg-1 is a legacy format, very slow adapting new information since the bulk of
        /// the stream is for serving legacy devices. From a VideoOS recording server's perspective
        /// this is similar to mpeg-4, just without the potential of associating metadata to
        /// individual frames.
        /// </summary>
        Mpeg_1 = 2,
        /// <summary>
        /// Mpeg-2 is also a legacy format, also very slow adapting new information since the bulk of
        /// the stream is for serving legacy devices. From a VideoOS recording server's perspective
        /// this is similar to mpeg-4, just without the potential of associating metadata to
        /// individual frames.
        /// </summary>
        Mpeg_2 = 3,
        /// <summary>
        /// Not used at the moment (use Mpeg_4_ASP, Simple profile/Advanced simple profile)
        /// This is the generic Mpeg-4 format, combines Mpeg-4 streams that does not
        /// specify the exact Mpeg-4 profile. They must be Advanced Simple profile,
        /// Short header or Simple profile. This may be useful metadata if the source device
        /// does not specify which mpeg-4 profile it outputs.
        /// </summary>
        Mpeg_4 = 4,
        /// <summary>
        /// Not used at the moment (use Mpeg_4_ASP)
        /// The original Mpeg-4 formats, also known as ASP (Advanced Simple Profile).
        /// </summary>
        Mpeg_4_SH = 5,
        /// <summary>
        /// ASP (Advanced Simple Profile)
        /// This is the original Mpeg-4 format.
        /// </summary>
        Mpeg_4_ASP = 6,
        /// <summary>
        /// Not used at the moment
        /// This would be the h263, as opposed to the h263+ codec.
        /// </summary>
        H263 = 7,
        /// <summary>
        /// Not used at the moment
        /// Wavelet based compression format, popular codec in industrial cameras.
        /// </summary>
        Jpeg2000 = 8,
        /// <summary>
        /// Not used at the moment
        /// h263+ is an improved h263 codec, characterized by not being able to address
        /// individual frames by timestamp, so the nearest keyframe to a timestamp has to
        /// be determined.
        /// For this codec, the recording server has to associate the flash time reference
        /// in the stream with datetime stamps, since seeking in the stream is not possible
        /// on a frame basis. When recorded, the recording server adds "per frame" absolute
        /// timestamps to the metadata/media format. These timestamps are not intented for
        /// external application, but are used by the recording server internally. When
        /// streaming media, these are removed.
        /// </summary>
        H263_PP = 9,
        /// <summary>
        /// h264
        /// Timestamped, frame based codec.
        /// </summary>
        H264 = 10,
        /// <summary>
        /// Not used at the moment
        /// Mpeg-4, simple profile.
        /// </summary>
        Mpeg_4_SP = 11,
        /// <summary>
        /// VC1
        /// </summary>
        VC1 = 12,
        /// <summary>
        /// H265
        /// </summary>
        H265 = 14,
        /// <summary>
        /// Uncompressed 4:2:2 video, Cb Y Cr Y with 8 bits a sample. Its code is the next free one.
        /// </summary>
        UncompressedCbYCrY8888 = 15
    }
}
