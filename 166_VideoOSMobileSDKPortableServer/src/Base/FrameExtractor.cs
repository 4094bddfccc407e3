namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    using System;

    using VideoOS.Mobile.Portable.Log;
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.VideoChannel.Binary;

    public class FrameExtractor
    {
        /// <summary>
        /// Extract the main header from a buffer
        /// </summary>
        /// <param name="buffer">Buffer that may contain start of a frame.</param>      
        /// <param name="networkByteOrder">Whether or not the order of bytes on this platform, is the same as the network byte order</param>
        /// <returns>MainHeader of the outcomming frame</returns>

        public static MainHeaderExt ExtractMainHeader(ByteBuffer buffer, bool networkByteOrder = false)
        {
            MainHeaderExt vHeader = new MainHeaderExt();
            BinaryFrameHeaderHelper.Instance.
            ByteArrToStructure(buffer.data, (int)buffer.begin, ref vHeader, 40);
            if (networkByteOrder)
            {
                BinaryFrameInvertor.Invert(ref vHeader);
            }

            // For backward compatibility allow old version headers of 36 bytes.
            if (vHeader.HeaderVersion >= 36)
            {
                vHeader.HeaderSizeBytes = vHeader.HeaderVersion;
            }

            return vHeader;
        }

        /// <summary>
        /// Extract different headers from the frame
        /// </summary>
        /// <param name="buffer">Buffer that may contain start of a frame.</param>
        /// <param name="newFrame">Callback that will be called with the Data frame if extraction was OK. Can be null if the caller just wants to extract the headers for other purposes.</param>
        /// <param name="networkByteOrder">Whether or not the order of bytes on this platform, is the same as the network byte order</param>
        public static bool ExtractFrame(ByteBuffer buffer, Video.OnVideoFrame newFrame, bool networkByteOrder = false)
        {
            var firstHeader = ExtractMainHeader(buffer, networkByteOrder);
            return ExtractFrame(buffer, newFrame, firstHeader, networkByteOrder);
        }

        /// <summary>
        /// Returns false when the sizes do not check out or an exception happens; the frame is
        /// still sent to the callback when only CheckSizes fails, unless it runs past the bytes
        /// written.
        /// </summary>
        public static bool ExtractFrame(ByteBuffer buffer, Video.OnVideoFrame newFrame, MainHeaderExt tHeader, bool networkByteOrder = false)
        {
            bool ok = true;
            try
            {
                HeadersExtractor headersExtractor = ExtractHeader(buffer, tHeader, networkByteOrder);

                ok = headersExtractor.CheckSizes();
                if (tHeader.FrameSizeBytes > buffer.lenWritten - tHeader.HeaderSizeBytes)
                    return false;

                Video.VideoFrame frame = new Video.VideoFrame
                {
                    MainHeader = tHeader,
                    HeaderExtensionSize = headersExtractor.HeaderExtensionSize,
                    HeaderExtensionLiveEvents = headersExtractor.HeaderExtensionLives,
                    HeaderExtensionPlaybackEvents = headersExtractor.HeaderExtensionPlaybacks,
                    HeaderExtensionPlaybackInfo = headersExtractor.HeaderExtensionPlaybackInfo,
                    HeaderExtensionNative = headersExtractor.HeaderExtensionNative,
                    HeaderExtensionStreamInfo = headersExtractor.StreamInfo,
                    HeaderExtensionCarouselInfo = headersExtractor.CarouselInfo,
                    HeaderExtensionLocationInfo = headersExtractor.LocationInfoInfo,
                    Data = new byte[tHeader.FrameSizeBytes]
                };

                Array.Copy(buffer.data, buffer.begin + (int)tHeader.HeaderSizeBytes, frame.Data, 0, (int)tHeader.FrameSizeBytes);

                if (newFrame != null)
                    newFrame(frame);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "FrameExtractor.ExtractFrame", ex.Message);
                ok = false;
            }
            return ok;
        }

        public static HeadersExtractor ExtractHeader(ByteBuffer buffer, MainHeaderExt tHeader, bool networkByteOrder = false)
        {
            HeadersExtractor headersExtractor = new HeadersExtractor(tHeader, buffer, networkByteOrder);

            // The extensions are read one after another in this fixed order, and they must stay in
            // the order they appear in the stream.
            headersExtractor.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.SIZE, ref headersExtractor.HeaderExtensionSize, BinaryFrameHeaderSizes.headerExtSizeSize, BinaryFrameInvertor.Invert);

            headersExtractor.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.LIVEEVT, ref headersExtractor.HeaderExtensionLives, BinaryFrameHeaderSizes.headerExtLiveSize, BinaryFrameInvertor.Invert);

            headersExtractor.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.PLAYEVT, ref headersExtractor.HeaderExtensionPlaybacks, BinaryFrameHeaderSizes.headerExtPlaySize, BinaryFrameInvertor.Invert);

            headersExtractor.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.PLAYINFO, ref headersExtractor.HeaderExtensionPlaybackInfo, BinaryFrameHeaderSizes.headerExtPlayInfoSize, BinaryFrameInvertor.Invert);

            headersExtractor.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.NATIVE, ref headersExtractor.HeaderExtensionNative, BinaryFrameHeaderSizes.headerExtNativeSize, BinaryFrameInvertor.Invert);
            // The native sub-extensions come right after the NATIVE extension block and are read
            // from it.
            headersExtractor.ExtractNative(BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.PLAYBACK_SYNC, ref headersExtractor.HeaderExtensionNativePlaybackSync, BinaryFrameHeaderSizes.headerExtNativePlaybackSync, BinaryFrameInvertor.Invert);
            headersExtractor.ExtractNative(BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.MOTIONSEQ, ref headersExtractor.HeaderExtensionNativePlaybackMotionSeq, BinaryFrameHeaderSizes.headerExtNativePlaybackMotionSeq, BinaryFrameInvertor.Invert);
            headersExtractor.ExtractNativeVariable(BinaryFrameHeaderHelper.ExtractFromByteArrCount, BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.PRIVACYMSK, ref headersExtractor.HeaderExtensionNativePrivacyMask);
            headersExtractor.ExtractNativeVariable(BinaryFrameHeaderHelper.ExtractFromByteArrCount, BinaryFrameHeaderHelper.NativeHeaderExtensionFlags.GOV_SIGNATURE, ref headersExtractor.HeaderExtensionNativeSignature);

            headersExtractor.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.STREAM, ref headersExtractor.StreamInfo, BinaryFrameHeaderSizes.headerExtStreamSize, BinaryFrameInvertor.Invert);

            headersExtractor.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.CAROUSEL, ref headersExtractor.CarouselInfo, BinaryFrameHeaderSizes.headerExtCarouselSize, BinaryFrameInvertor.Invert);
       
            headersExtractor.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.LOCATION, ref headersExtractor.LocationInfoInfo, BinaryFrameHeaderSizes.headerExtLocationInfoSize, BinaryFrameInvertor.Invert);

            headersExtractor.ExtractHeader(BinaryFrameHeaderHelper.HeaderExtensionFlags.DYNAMIC, ref headersExtractor.DinamicInfo, BinaryFrameHeaderSizes.headerExtDynamicSize, BinaryFrameInvertor.Invert);
            // Reads DataCount device-state entries, all with the one DataType given in the dynamic
            // header.
            for (var i = 0; i < headersExtractor.DinamicInfo.DataCount; i++)
            {
                var deviceState = new HeaderTypeDeviceStateInfo();
                headersExtractor.ExtractDynamicType((BinaryFrameHeaderHelper.DynamicTypes)headersExtractor.DinamicInfo.DataType, ref deviceState, BinaryFrameInvertor.Invert);
                headersExtractor.DeviceStateInfoList.Add(deviceState);
            }
            return headersExtractor;
        }

        public static bool CheckExtensionPresence(UInt16 extensionFlags, BinaryFrameHeaderHelper.HeaderExtensionFlags checkFlag)
        {
            // Every bit in checkFlag must be set, so a flag made of several bits needs all of them
            // set.
            return (extensionFlags & (UInt16)checkFlag) == (UInt16)checkFlag;
        }

        public static bool CheckNativePresence(UInt32 nativeFlags, BinaryFrameHeaderHelper.NativeHeaderExtensionFlags checkFlag)
        {
            return (nativeFlags & (UInt32)checkFlag) == (UInt32)checkFlag;
        }
    }
}
