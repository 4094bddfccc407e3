/*
 * Static helpers that fill binary frame header extensions from video parameters, playback events,
 * video data, strings, raw bytes and location info. Each Generate method writes into a
 * caller-owned struct passed by ref and returns true only if it filled it. The caller then passes
 * that result to the matching AddExtension, which sets the extension's flag bit and adds its byte
 * size to the main or native header. String extensions are turned into bytes by ToByteArr as a
 * 4-byte State, a 4-byte Length, then the raw data, optionally after an inverter delegate has
 * changed the header fields.
 */
using System;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Params;

namespace VideoOS.Mobile.Portable.VideoChannel.Binary
{
    public class BinaryFrameGenerator
    {
        /// <summary>
        /// The four blocks run in this order so later ones win. A SrcRect bit replaces the
        /// full-stride rectangle written by the SrcStrides block, and a ResamplingTag bit replaces
        /// the 0 written by the DstStrides block. A group whose bit is clear keeps the zeros of the
        /// new struct.
        /// </summary>
        public static HeaderExtensionSize GenerateExtFromVideoParams(VideoParams videoParams)
        {
            HeaderExtensionSize headerSize = new HeaderExtensionSize();

            if (videoParams.CheckForMask(StreamParamsHelper.VideoParamMask.SrcStrides))
            {
                headerSize.SrcStrideX = (int) videoParams.SrcStrideX;
                headerSize.SrcStrideY = (int) videoParams.SrcStrideY;
                headerSize.SrcLeft = 0;
                headerSize.SrcTop = 0;
                // With strides of 640 by 480 and no SrcRect bit, the source rectangle becomes 0,
                // 0, 640, 480.
                headerSize.SrcRight = (int) videoParams.SrcStrideX;
                headerSize.SrcBottom = (int) videoParams.SrcStrideY;
            }

            if (videoParams.CheckForMask(StreamParamsHelper.VideoParamMask.SrcRect))
            {
                headerSize.SrcLeft = (int) videoParams.SrcRect.Left;
                headerSize.SrcTop = (int) videoParams.SrcRect.Top;
                headerSize.SrcRight = (int) videoParams.SrcRect.Right;
                headerSize.SrcBottom = (int) videoParams.SrcRect.Bottom;
            }

            if (videoParams.CheckForMask(StreamParamsHelper.VideoParamMask.DstStrides))
            {
                headerSize.DestStrideX = (int) videoParams.DestWidth;
                headerSize.DestStrideY = (int) videoParams.DestHeight;
                headerSize.ResamplingTag = 0;
                headerSize.Reserved0 = 0;
                // Reserved1 and Reserved2 repeat the destination width and height taken from
                // DestWidth and DestHeight.
                headerSize.Reserved1 = (int) videoParams.DestWidth;
                headerSize.Reserved2 = (int) videoParams.DestHeight;
            }

            if (videoParams.CheckForMask(StreamParamsHelper.VideoParamMask.ResamplingTag))
            {
                headerSize.ResamplingTag = videoParams.ResamplingTag;
            }

            return headerSize;
        }

        /// <summary>
        /// Only PlaybackStatusEventArgs fill the struct. A null or any other event object leaves it
        /// unchanged and returns false.
        /// </summary>
        public static bool GenerateFromEvents(ref HeaderExtensionPlaybackEvents playbackEvents, object events)
        {
            var bGenerated = false;

            if (events != null)
            {
                if (events is PlaybackStatusEventArgs playbackStatusEvents)
                {
                    playbackEvents.ChangedFlags = (uint) playbackStatusEvents.ChangedStatusFlags;
                    playbackEvents.CurrentFlags = (uint) playbackStatusEvents.CurrentStatusFlags;
                    bGenerated = true;
                }
            }

            return bGenerated;
        }

        public static bool GenerateFromVideoData(ref HeaderExtensionNativePlaybackSync playbackSync, VideoData videoData, bool generate)
        {
            // Needs the generate flag, sync data and a frame marked as a sync frame. Both times
            // pass through TimeConverter.ToLong and are stored as ulong.
            var bGenerated = generate && videoData.RawSyncData != null && videoData.RawSyncData.IsSyncFrame;

            if (bGenerated)
            {
                playbackSync.PrevousSyncTimeStamp = (ulong) TimeConverter.ToLong(videoData.RawSyncData.PreviousSyncTime);
                playbackSync.NextSyncTimeStamp = (ulong) TimeConverter.ToLong(videoData.RawSyncData.NextSyncTime);
            }

            return bGenerated;
        }
        
        public static bool GenerateFromVideoData(ref HeaderExtensionPlaybackInfo playbackInfo, VideoData videoData)
        {
            // A default DateTime counts as "no requested time", so the extension is skipped and
            // the struct is left as passed in.
            var bGenerated = videoData != null && videoData.RequestedTimeUTC != default(DateTime);

            if (bGenerated)
                playbackInfo.RequestedTimeStampUtcMs = (ulong)TimeConverter.ToLong(videoData.RequestedTimeUTC);

            return bGenerated;
        }

        public static bool GenerateFromVideoData(ref HeaderExtensionNativePlaybackMotionSeq playbackMotionSeq, VideoData videoData, bool generate)
        {
            var bGenerated = generate && videoData.RawPlayback != null;

            if (bGenerated)
            {
                // The motion flag is stored as 1 or 0 in a ushort field.
                playbackMotionSeq.HasMotion = videoData.RawPlayback.HasMotion ? (ushort)1 : (ushort)0;
                playbackMotionSeq.SequenceId = (ulong) videoData.RawPlayback.SequenceNumber;
            }
            
            return bGenerated;
        }

        public static bool GenerateFromVideoData(ref HeaderExtensionStreamInfo streamInfoHeader, VideoData videoData, bool generate)
        {
            var bGenerated = generate && videoData != null && videoData.RawVideo != null;

            if (bGenerated)
            {
                // TimeBetweenFrames is the span from BeginTimeUtc to EndTimeUtc in whole
                // milliseconds. An end 40.7 ms after the begin gives 40. Flags bit 0 marks that
                // the data contains a key frame.
                var streamInfo = new StreamInfo
                {
                    DataType = videoData.RawVideo.RawDataType,
                    TimeBetweenFrames = (uint)(videoData.EndTimeUtc - videoData.BeginTimeUtc).TotalMilliseconds,
                    Profile = videoData.RawVideo.Profile,
                    Level = videoData.RawVideo.Level,
                    Flags = (uint) (videoData.ContainsKeyFrame ? 1 : 0),
                    FramesCount = videoData.RawVideo.FramesCount
                };

                // ConvertTo replaces the whole struct, so anything the caller had put in it is
                // discarded.
                streamInfoHeader = streamInfo.ConvertTo();
            }
            
            return bGenerated;
        }

        /// <summary>
        /// State bit 0 marks the string as present. A null or whitespace value also sets bit 1,
        /// giving State 3, Length 0 and an empty Data, and still returns true. "hello" gives State
        /// 1, Length 5 and five ASCII bytes.
        /// </summary>
        public static bool GenerateFromString(ref HeaderExtensionNativeString extString, string value, bool generate)
        {
            var bGenerated = generate;

            if (generate)
            {
                extString.State = 1u;
                if (String.IsNullOrWhiteSpace(value))
                {
                    extString.State |= 2u;
                    extString.Length = 0;
                    extString.Data = new byte[0];
                    return bGenerated;
                }

                extString.Data = AsciiEncoding.Instance.GetBytes(value);
                extString.Length = (uint)extString.Data.Length;
            }

            return bGenerated;
        }

        public static bool GenerateFromByteArr(ref HeaderExtensionNativeString extString, byte[] value, bool generate)
        {
            // Unlike GenerateFromString, a null or empty array returns false and leaves the struct
            // untouched. Data refers to the caller's array, so later writes to that array show up
            // in the extension.
            var bGenerated = generate && value != null && value.Any();

            if (bGenerated)
            {
                extString.State = 1u;
                extString.Data = value;
                extString.Length = (uint)extString.Data.Length;
            }

            return bGenerated;
        }

        public static bool GenerateFromLocationInfo(ref HeaderExtensionLocationInfo headerLocationInfo, LocationInfo locationInfo)
        {
            var bGenerated = locationInfo != null;

            // The whole header struct is replaced by the converted one. A null locationInfo leaves
            // it unchanged.
            if (locationInfo != null)
                headerLocationInfo = locationInfo.ConvertTo();

            return bGenerated;
        }

        /// <summary>
        /// The OR makes the flag idempotent, but the size is added on every call. Each extension
        /// must therefore be added once, with bAdd set to the result of its Generate method.
        /// </summary>
        public static void AddExtension(ref MainHeaderExt header, bool bAdd, ushort flag, UInt32 size)
        {
            if (bAdd)
            {
                header.HeaderExtensionFlags |= flag;
                header.HeaderSizeBytes += size;
            }
        }
        
        /// <summary>
        /// Same rule for the native header: call this once per native extension, or its size is
        /// counted twice.
        /// </summary>
        public static void AddExtension(ref HeaderExtensionNative header, bool bAdd, UInt32 flag, UInt32 size)
        {
            if (bAdd)
            {
                header.NativeDataExtensionFlags |= flag;
                header.NativeDataHeaderSize += size;
            }
        }

        /// <summary>
        /// Decodes all of Data as ASCII and ignores the Length field.
        /// </summary>
        public static string GenerateFromHeaderExt(HeaderExtensionNativeString ext)
        {
            return AsciiEncoding.Instance.GetString(ext.Data);
        }

        /// <summary>
        /// The 8 covers the two 4-byte header fields that ToByteArr writes before the data. "AB"
        /// gives 10.
        /// </summary>
        public static int GetSize(HeaderExtensionNativeString ext)
        {
            return 8 + (ext.Data != null ? ext.Data.Length : 0);
        }

        /// <summary>
        /// Writes State, Length and Data back to back into an array sized by GetSize, using
        /// BitConverter's host byte order. State 1 with "AB" gives 4 + 4 + 2 bytes.
        /// </summary>
        public static byte[] ToByteArr(HeaderExtensionNativeString ext, int sizeOfT )
        {
            int index = 0;
            var arr = new byte[GetSize(ext)];
            // Header
            WriteBytes(ref index, arr, BitConverter.GetBytes(ext.State));
            WriteBytes(ref index, arr, BitConverter.GetBytes(ext.Length)); 
            WriteBytes(ref index, arr, ext.Data);

            return arr;
        }

        /// <summary>
        /// When invert is set, the inverter runs on ext first, so the header fields are serialized
        /// as the inverter leaves them.
        /// </summary>
        public static byte[] ToByteArr(HeaderExtensionNativeString ext, int sizeOfT, BinaryFrameHeaderHelper.Inverter<HeaderExtensionNativeString> inverter, bool invert = false)
        {
            if (invert)
                inverter.Invoke(ref ext);
            return ToByteArr(ext, sizeOfT);
        }


        /// <summary>
        /// Copies all of src at startIndex and advances the index by its length, so consecutive
        /// calls append. Array.Copy throws if dest lacks room.
        /// </summary>
        public static void WriteBytes(ref int startIndex, byte[] dest, byte[] src)
        {
            Array.Copy(src, 0, dest, startIndex, src.Length);
            startIndex += src.Length;
        }
    }
}
