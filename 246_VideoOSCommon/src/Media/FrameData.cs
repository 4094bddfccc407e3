using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Video Codecs 
    /// </summary>
    public enum Codec
    {
        /// <summary>
        /// Unknown is 0, the enum default, so a Codec that was never assigned reads as Unknown
        /// rather than as a real codec. Every member has an explicit number. A value cast to or
        /// from int keeps its meaning only while these numbers stay fixed, so a new codec needs a
        /// new number rather than a reordering.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Jpeg is 1. IVideoFrameInfo also exposes IsJpeg as a shortcut for this case.
        /// </summary>
        Jpeg = 1,

        Mpeg_1 = 2,

        Mpeg_2 = 3,

        Mpeg_4 = 4,

        Mpeg_4_SH = 5,

        Mpeg_4_ASP = 6,

        H263 = 7,

        /// <summary>
        /// Jpeg2000 is its own value (8), so a check for Codec.Jpeg does not match it.
        /// </summary>
        Jpeg2000 = 8,

        H263_PP = 9,

        /// <summary>
        /// The numbers are not grouped by family. H263 is 7, H263_PP is 9 and H264 is 10, with
        /// Jpeg2000 in between, so a range test over the values does not select one family.
        /// </summary>
        H264 = 10,

        /// <summary>
        /// Mpeg_4_SP is 11, outside the 4 to 6 run of the other Mpeg_4 members. A range test for
        /// the Mpeg_4 family misses it.
        /// </summary>
        Mpeg_4_SP = 11,

        VC1 = 12,
    }

    /// <summary>
    /// The different sub codecs
    /// </summary>
    public enum SubCodec
    {
        /// <summary>
        /// Unspecified is the only named member and is 0, the enum default. Any other number
        /// arriving here has no name in this enum.
        /// </summary>
        Unspecified = 0,
    }

    /// <summary>
    /// The video scan method
    /// </summary>
    public enum InterlacingType
    {
        /// <summary>
        /// Unspecified is 0, the default, so a frame that never set its scan method reports
        /// Unspecified, not NonInterlaced.
        /// </summary>
        Unspecified = 0,

        NonInterlaced = 1,

        /// <summary>
        /// There are two interlaced members, one for each field. A test for interlacing has to
        /// accept both values, not only Interlaced_TopField.
        /// </summary>
        Interlaced_TopField = 2,

        Interlaced_BottomField = 3,
    }

    /// <summary>
    /// This interface is an abstraction to a group of frames
    /// </summary>
    public interface IFrameGroup
    {
        /// <summary>
        /// Return the number of frames in this frame group
        /// </summary>
        int FrameCount { get; }

        /// <summary>
        /// Return a specific frame by index
        /// </summary>
        /// <param name="index">Index for the frame to return</param>
        IFrame GetFrame(int index);

        /// <summary>
        /// Gets the frame group info.
        /// </summary>
        IFrameInfo GetFrameInfo();

        /// <summary>
        /// Return the timestamp for the first frame in this group
        /// </summary>
        DateTime BeginTimestamp { get; }

        /// <summary>
        /// Returns the timestamp for the last frame in this group
        /// </summary>
        DateTime EndTimestamp { get; }
    }

    /// <summary>
    /// This interface is an abstraction on one video/audio/frame.
    /// 
    /// A frame contains all the byte data for the specific media type.
    /// 
    /// </summary>
    public interface IFrame
    {
        /// <summary>
        /// The timestamp is in UTC format.
        /// </summary>
        DateTime Timestamp { get; }

        /// <summary>
        /// The timestamp is in UTC format.
        /// </summary>
        DateTime SyncTimestamp { get; }

        /// <summary>
        /// Is this a key frame.
        /// </summary>
        bool IsKeyFrame { get; }

        /// <summary>
        /// Sequence number.
        /// Increasing by one for each new frame.
        /// </summary>
        int SequenceNumber { get; }

        /// <summary>
        /// Gets the binary frame data
        /// </summary>
        /// <returns>The store frame data</returns>
        IByteData GetFrameData();

        /// <summary>
        /// Gets the additional frame data
        /// </summary>
        /// <returns>The data as defined by the GXP communication specification</returns>
        IFrameInfo GetFrameInfo();

        /// <summary>
        /// Gets the metadata for a specific type id
        /// </summary>
        IMetaData GetMetaData(System.Guid metaDataId);

        /// <summary>
        /// Gets all the metadata on the frame
        /// </summary>
        IMetaData[] GetMetaDataCollection();

        /// <summary>
        /// Will release internal data (buffer) etc until the frame is disposed.
        /// 
        /// A frame is an abstraction for reading frame(s) from database (file), 
        /// which is using memory for buffering read (incoming) frames.
        /// This method allows the release of this memory.
        /// Releasing dramatically improves performance when working with large number of frames.
        /// 
        /// GetFrameData must not be called after this typically only called by the system.
        /// </summary>
        void OnProcessingDone();
    }

    /// <summary> 
    /// Interface to meta data. This is an abstraction for binary data used for adding metadata to video streams.
    /// There are support routine in this interface for converting binary data to base64 (string) format, for allowing XML encoding.
    /// </summary>
    public interface IMetaData
    {
        /// <summary>
        /// Get the id identifying the metadata
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Set the metadata as XML
        /// </summary>
        void SetAsXml(string xmlData);

        /// <summary>
        /// Set the metadata as string. Automatically does XML encoding.
        /// </summary>
        void SetAsStringAndXmlEncode(string data);

        /// <summary>
        /// Set the metadata as byte array. Automatically does base64 encoding.
        /// Use metaData.SetAsXml(Convert.ToBase64String(byteArray, 0, totalBytesRead));
        /// </summary>
        void SetAsBinaryAndBase64Encode(byte[] data);

        /// <summary>
        /// Sets as start or end of sequence or if start = false, not in sequence
        /// </summary>
        void SetSequence(bool start);

        /// <summary>
        /// Is metadata empty
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Returns the (StringMetaData) data as string.
        /// </summary>
        string GetAsString();

        /// <summary>
        /// Returns the (BinaryMetaData) data as byte array.
        /// </summary>
        byte[] GetAsBuffer();

        /// <summary>
        /// Is this data part of a sequence
        /// </summary>
        bool IsSequence{get;}

        /// <summary>
        /// Is the frame in a sequence (not the start or end of a sequence)
        /// </summary>
        bool IsInSequence { get; }
    }
}
