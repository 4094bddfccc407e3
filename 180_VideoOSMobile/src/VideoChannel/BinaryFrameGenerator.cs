/*
 * Fills frame header extension structs from video parameters, status event args, video data and
 * strings. Each GenerateFrom method returns whether it filled its struct, and the caller can pass
 * that result straight to AddExtension, which sets the extension flag and grows the header size.
 * It also serializes and parses the variable-length string extension, laid out as a 4-byte State,
 * a 4-byte Length and then the Data bytes, with optional byte-order inversion. WriteBytes and
 * ReadBytes advance a shared index passed by ref, so consecutive calls read or write adjacent
 * regions.
 */
using TimeConverter = VideoOS.Mobile.Portable.Utilities.TimeConverter;
using NativeHeaderExtPlaybackSeq = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtPlaybackSeq;
using NativeHeaderExtPlaybackSync = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtPlaybackSync;
using NativeHeaderExtString = VideoOS.Mobile.Portable.VideoChannel.Binary.NativeHeaderExtString;
using System;
using System.Linq;
using System.Text;

using BinaryFrameHeader = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeader;
using BinaryFrameHeaderExtSizes = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtSizes;
using BinaryFrameHeaderExtLiveEvents = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtLiveEvents;
using BinaryFrameHeaderExtPlaybackEvents = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtPlaybackEvents;
using BinaryFrameHeaderExtNative = VideoOS.Mobile.Portable.VideoChannel.Binary.BinaryFrameHeaderExtNative;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.VideoChannel
{
    public class BinaryFrameGenerator
    {
        /// <summary>
        /// The masks are checked in order, and later sections overwrite fields set by earlier ones.
        /// SrcStrides sets the source rectangle to the full stride; for example, 640x480 gives
        /// 0,0,640,480. SrcRect then replaces that rectangle if it is present. Fields whose mask is
        /// absent keep their default values.
        /// </summary>
        public static BinaryFrameHeaderExtSizes GenerateExtFromVideoParams(VideoParams videoParams)
        {
            var extSizes = new BinaryFrameHeaderExtSizes();

            if (videoParams.CheckForMask(VideoParamsHelper.ParamMask.SrcStrides))
            {
                extSizes.SrcStrideX = videoParams.SrcStrideX;
                extSizes.SrcStrideY = videoParams.SrcStrideY;

                extSizes.SrcLeft   = 0;
                extSizes.SrcTop    = 0;
                extSizes.SrcRight  = videoParams.SrcStrideX;
                extSizes.SrcBottom = videoParams.SrcStrideY;
            }
            if (videoParams.CheckForMask(VideoParamsHelper.ParamMask.SrcRect))
            {
                extSizes.SrcLeft = videoParams.SrcRect.Left;
                extSizes.SrcTop = videoParams.SrcRect.Top;
                extSizes.SrcRight = videoParams.SrcRect.Right;
                extSizes.SrcBottom = videoParams.SrcRect.Bottom;
            }
            // The destination size is stored both as the strides and in Reserved1 and Reserved2,
            // and ResamplingTag is zeroed. The ResamplingTag check below therefore has to come
            // after this block, or the zero would overwrite the supplied tag.
            if (videoParams.CheckForMask(VideoParamsHelper.ParamMask.DstStrides))
            { 
                extSizes.DestStrideX = videoParams.DestWidth;
                extSizes.DestStrideY = videoParams.DestHeight;

                extSizes.ResamplingTag = 0;
                extSizes.Reserved0 = 0;
                extSizes.Reserved1 = videoParams.DestWidth;
                extSizes.Reserved2 = videoParams.DestHeight;
            }
            if (videoParams.CheckForMask(VideoParamsHelper.ParamMask.ResamplingTag))
            {
                extSizes.ResamplingTag = (uint)videoParams.ResamplingTag;
            }
            return extSizes;
        }

        /// <summary>
        /// Returns false and leaves the struct untouched when events is null or is not a
        /// LiveStatusEventArgs. The status flag enums are cast through int to uint.
        /// </summary>
        public static bool GenerateFromEvents(ref BinaryFrameHeaderExtLiveEvents liveEvents, object events)
        {
            var bRes = false;
            if (events != null)
            {
                var liveEventsTmp = events as VideoOS.Platform.Live.LiveStatusEventArgs;
                if (liveEventsTmp != null)
                {
                    liveEvents.ChangedFlags = (uint)(int)liveEventsTmp.ChangedStatusFlags;
                    liveEvents.CurrentFlags = (uint)(int)liveEventsTmp.CurrentStatusFlags;
                    bRes = true;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Same pattern as the live overload, but it accepts only PlaybackStatusEventArgs.
        /// </summary>
        public static bool GenerateFromEvents(ref BinaryFrameHeaderExtPlaybackEvents playbackEvents, object events)
        {
            var bRes = false;
            if (events != null)
            {
                var PlaybackEventsTmp = events as PlaybackStatusEventArgs;
                if (PlaybackEventsTmp != null)
                {
                    playbackEvents.ChangedFlags = (uint)(int)PlaybackEventsTmp.ChangedStatusFlags;
                    playbackEvents.CurrentFlags = (uint)(int)PlaybackEventsTmp.CurrentStatusFlags;
                    bRes = true;
                }
            }
            return bRes;
        }

        public static bool GenerateFromVideoData(ref NativeHeaderExtPlaybackSync playbackSync, VideoData videoData, bool generate)
        {
            // Fills the struct only when generate is true, sync data exists and the frame is
            // flagged as a sync frame. Both times are converted with TimeConverter.ToLong and then
            // cast to ulong.
            bool res = generate && (videoData.RawSyncData != null) && videoData.RawSyncData.IsSyncFrame;
            if (res)
            {
                playbackSync.PrevousSyncTimeStamp = (ulong)TimeConverter.ToLong(videoData.RawSyncData.PreviousSyncTime);
                playbackSync.NextSyncTimeStamp = (ulong)TimeConverter.ToLong(videoData.RawSyncData.NextSyncTime);
            }
            return res;
        }

        public static bool GenerateFromVideoData(ref NativeHeaderExtPlaybackSeq playbackSeq, VideoData videoData, bool generate)
        {
            // Requires RawPlayback to be present. HasMotion is stored as 1 or 0 and the sequence
            // number as a ulong.
            bool res = generate && (null != videoData.RawPlayback);
            if (res)
            {
                playbackSeq.HasMotion = videoData.RawPlayback.HasMotion ? (ushort)1 : (ushort)0;
                playbackSeq.SequenceId = (ulong)videoData.RawPlayback.SequenceNumber;
            }
            return res;
        }

        /// <summary>
        /// State bit 1 marks the extension as present. For a null or whitespace value, bit 2 is
        /// also set, giving State 3, Length 0 and Data null. Otherwise the text is ASCII-encoded,
        /// and characters outside ASCII become '?'.
        /// </summary>
        public static bool GenerateFromString(ref NativeHeaderExtString extString, string value, bool generate)
        {
            bool bRes = generate;
            if (bRes)
            {
                extString.State = 1u;
                if (string.IsNullOrWhiteSpace(value))
                {
                    extString.State |= 2u;
                    extString.Length = 0;
                    extString.Data = null;
                }
                else
                { 
                    extString.Data   = System.Text.Encoding.ASCII.GetBytes(value);
                    extString.Length = (uint)extString.Data.Length;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Unlike GenerateFromString, a null or empty array returns false instead of producing an
        /// extension marked empty. Data holds the caller's array reference.
        /// </summary>
        public static bool GenerateFromByteArr(ref NativeHeaderExtString extString, byte[] value, bool generate)
        {
            bool bRes = generate && (value != null) && value.Any();
            if (bRes)
            {
                extString.State  = 1u;
                extString.Data   = value;
                extString.Length = (uint)extString.Data.Length;
            }
            return bRes;
        }


        /// <summary>
        /// Does nothing when bAdd is false, so a GenerateFrom result can be passed in directly. The
        /// flag is OR-ed in but the size is added every time, so calling twice with the same flag
        /// counts the size twice.
        /// </summary>
        public static void AddExtension(ref BinaryFrameHeader header, bool bAdd, ushort flag, ushort size)
        {
            if (bAdd)
            {
                header.HeaderExtensionFlags |= flag;
                header.HeaderSizeBytes += size;
            }
        }

        /// <summary>
        /// Same as the overload above, but works on the native extension header's flags and size.
        /// </summary>
        public static void AddExtension(ref BinaryFrameHeaderExtNative header, bool bAdd, uint flag, uint size)
        {
            if (bAdd)
            {
                header.NativeDataExtensionFlags |= flag;
                header.NativeDataHeaderSize += size;
            }
        }

        /* Strings extractions */

        public static string GenerateFromHeaderExt(NativeHeaderExtString ext)
        {
            // Decodes Data as ASCII; Length is not consulted.
            return System.Text.Encoding.ASCII.GetString(ext.Data);
        }

        public static int GetSize(NativeHeaderExtString ext)
        {
            // The 8 bytes are for State and Length at 4 bytes each. For example, a 5-byte payload
            // gives 13.
            return 8 + (ext.Data != null ? ext.Data.Length : 0);
        }

        /// <summary>
        /// Converts binary extension to array of bytes.
        /// MUST BE normalized to network byte order
        /// </summary>
        /// <param name="ext">extension header</param>
        public static byte[] ToByteArr(NativeHeaderExtString ext)
        {
            // BitConverter writes in the machine's native byte order, so any conversion to network
            // order has to be applied to State and Length before this call. The buffer is sized
            // exactly by GetSize.
            int curIndex = 0;
            byte[] retBuffer = new byte[BinaryFrameGenerator.GetSize(ext)];
            BinaryFrameGenerator.WriteBytes(ref curIndex, retBuffer, BitConverter.GetBytes(ext.State));
            BinaryFrameGenerator.WriteBytes(ref curIndex, retBuffer, BitConverter.GetBytes(ext.Length));
            if (ext.Data != null)
                BinaryFrameGenerator.WriteBytes(ref curIndex, retBuffer, ext.Data);

            return retBuffer;
        }
        /// <summary>
        /// Converts binary extension to array of bytes.
        /// If neccessary result buffer will be inverted to network byte order
        /// </summary>
        /// <param name="ext">extension header</param>
        /// <param name="invert">true - invert, false - leave as is</param>
        public static byte[] ToByteArr(NativeHeaderExtString ext, BinaryFrameHeaderHelper.Inverter<NativeHeaderExtString> inverter, bool invert = false)
        {
            // The inverter runs before serialization, so the written State and Length are the
            // inverted values.
            if (invert)
                inverter(ref ext);
            return ToByteArr(ext);
        }

        public static void WriteBytes(ref int startIndex, byte[] dest, byte[] src)
        {
            // There is no bounds check here, so Array.Copy throws if dest is too short. Advancing
            // the index by src.Length lets the next write append directly after this one.
            Array.Copy(src, 0, dest, startIndex, src.Length);
            startIndex += src.Length;
        }

        public static int ExtractFromByteArr(byte[] buffer, int startIndex, ref NativeHeaderExtString extString, bool networkByteOrder)
        {
            // State and Length are read in native order. When networkByteOrder is set they are
            // inverted before Length is used to size the Data read, because an unswapped Length
            // would give a wrong count. The method returns the index just past the data; for
            // example, start 10 with Length 5 returns 23.
            extString.State  = BitConverter.ToUInt32(ReadBytes(buffer, ref startIndex, 4), 0);
            extString.Length = BitConverter.ToUInt32(ReadBytes(buffer, ref startIndex, 4), 0);
            if (networkByteOrder)
                BinaryFrameInvertor.Invert(ref extString);
            extString.Data = ReadBytes(buffer, ref startIndex, (int)extString.Length);

            return startIndex;
        }

        public static int ExtractFromByteArrCount(byte[] buffer, int startIndex, ref NativeHeaderExtString extString, bool networkByteOrder)
        {
            int newIndex = ExtractFromByteArr(buffer, startIndex, ref extString, networkByteOrder);
            // Returns the number of bytes consumed, for example 13 for a 5-byte payload.
            return newIndex - startIndex;
        }
        
        public static byte[] ReadBytes(byte[] src, ref int startIndex, int count)
        {
            if (src == null)
                throw new ArgumentNullException("src");
            // A startIndex equal to src.Length is accepted only with a count of 0, which returns
            // an empty array and leaves the index unchanged.
            if (startIndex < 0 || startIndex > src.Length)
                throw new ArgumentOutOfRangeException("startIndex");
            if (count < 0 || count > src.Length - startIndex)
                throw new ArgumentOutOfRangeException("count");
            byte[] dest = new byte[count];
            Array.Copy(src, startIndex, dest, 0, count);
            startIndex += count;
            return dest;
        }
    }
}
