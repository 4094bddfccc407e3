/*
 * Holds uint identifiers for audio codecs. Each main codec is paired with subtype constants that
 * refine it. Codec values and subtype values are separate number spaces, so a subtype only has
 * meaning next to its codec.
 */
namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>
    /// Definitions according to MS WAVEFORMATEXTENSIBLE struct, see Microsoft header 'KS.h'
    /// Extended with definitions for special audio out codecs.
    /// </summary>
    public static class AudioCodecType
    {
        public const uint PCM = 0x00000001;
        public const uint PCMLaw = 0x00000002;
        /// <summary>
        /// Subtype values restart at 0x00000001 for every codec. PCMLawSubtypeYLaw and
        /// G711SubtypeYLaw therefore share a value and can only be told apart by the codec beside
        /// them.
        /// </summary>
        public const uint PCMLawSubtypeYLaw = 0x00000001;
        public const uint PCMLawSubtypeALaw = 0x00000002;
        public const uint G711 = 0x00000003;
        public const uint G711SubtypeYLaw = 0x00000001;
        public const uint G711SubtypeALaw = 0x00000002;
        public const uint G721 = 0x00000004;
        public const uint G721SubtypeLittleEndian = 0x00000001;
        /// <summary>
        /// Big-endian subtypes use their own range, starting at 0x00001f41 and counting up by one.
        /// Little-endian subtypes count up from 0x00000001.
        /// </summary>
        public const uint G721SubtypeBigEndian = 0x00001f41;
        public const uint G723 = 0x00000007;
        public const uint G723Subtype24BitLittleEndian = 0x00000001;
        public const uint G723Subtype40BitLittleEndian = 0x00000002;
        public const uint G723Subtype24BitBigEndian = 0x00001f41;
        public const uint G723Subtype40BitBigEndian = 0x00001f42;
        public const uint G726 = 0x00000009;
        public const uint G726Subtype16BitLittleEndian = 0x00000001;
        public const uint G726Subtype24BitLittleEndian = 0x00000002;
        public const uint G726Subtype32BitLittleEndian = 0x00000003;
        public const uint G726Subtype40BitLittleEndian = 0x00000004;
        public const uint G726Subtype16BitBigEndian = 0x00001f41;
        public const uint G726Subtype24BitBigEndian = 0x00001f42;
        public const uint G726Subtype32BitBigEndian = 0x00001f43;
        public const uint G726Subtype40BitBigEndian = 0x00001f44;
        public const uint AACMPEG2 = 0x00000011;
        public const uint AACMPEG4 = 0x00000012;
    }
}
