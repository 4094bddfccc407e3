/*
 * Builds and writes the replies to image browse requests on one device connection. For a recorded
 * GOP or a single frame, it runs a chain of checks under _privacyMaskLock (device browse right,
 * time restriction, data security roles, privacy mask support, playback restriction) and then
 * writes either the media or a restricted placeholder. WriteBrowseDataToStream turns each reply
 * into an ASCII prologue of "Name: value" lines followed by the payload, sent either as one block
 * or as a multipart body that can carry a signature part. After the lock is released, the outcome
 * goes to AuditLogBrowse, which groups allowed frames into time windows so that one audit entry
 * covers many frames. Status replies, mapping of JPEG recompression codes and one-off period audit
 * entries are handled here too.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.Logging;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Properties;
using VideoOS.Platform.Primitives;
using PrivacyMaskConfiguration = VideoOS.Common.Integration.Media.PrivacyMaskConfiguration;

namespace VideoOS.Recorder.WebServer
{
    internal partial class ImageServerRequestHandler:IRequestHandler
    {
        /// <summary>
        /// Write a browse response for a GOP returned by the database, applying access rights, time restrictions and the
        /// privacy mask configuration for the time of the data.
        /// </summary>
        /// <param name="requestId">Request ID for the image request.</param>
        /// <param name="dbResponse">Database response with IMediaResponse.</param>
        private void WriteBrowseGopResponse(String requestId, IMediaResponse dbResponse)
        {
            // A null database response gets the empty reply with zero times, and it returns before
            // any check or audit entry is made.
            if (dbResponse == null)
            {
                WriteBrowseNullDataToStream(requestId);
                return;
            }

            bool isAllowed = false;
            // FindMaskIfChanged and _lastPrivacyMaskHasMaskDefined carry state from one reply to
            // the next, so the checks, the mask update and the write all run as one step inside
            // the lock.
            lock (_privacyMaskLock)
            {
                // With no valid neighbour GOP, the current begin time stands in. The trace in
                // WriteBrowseDataToStream then reports this reply as first or last media, because
                // prevTime or nextTime equals the data time.
                DateTime prevTime = dbResponse.DtPrev.IsValid ? dbResponse.DtPrev.BeginTimestamp : dbResponse.Gop.BeginTimestamp;
                DateTime nextTime = dbResponse.DtNext.IsValid ? dbResponse.DtNext.BeginTimestamp : dbResponse.Gop.BeginTimestamp;

                string motionFlags = String.Empty;

                // The checks form a chain: each later check runs only while isAllowed is still
                // true, so the first one that fails decides the denial.
                isAllowed = _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(_activeSTI, _deviceSecurityBrowse, _requestedFeedId, dbResponse.Gop.BeginTimestamp);
                if (isAllowed)
                {
                    // The time restriction is tested over the whole GOP span, from its begin
                    // timestamp to its end timestamp.
                    isAllowed = CheckTimeRestriction(dbResponse.Gop.BeginTimestamp, dbResponse.Gop.EndTimestamp);
                }
                if (isAllowed)
                {
                    isAllowed = _dataSecurityExtension.IsAllowedBrowse(_activeSTI.Identity.MemberOfRoles, dbResponse.Gop.BeginTimestamp, dbResponse.Gop.EndTimestamp);
                }

                PrivacyMaskConfiguration maskCfg = null;
                if (isAllowed && _privacyMaskSearch != null)
                {
                    // A null result leaves _lastPrivacyMaskHasMaskDefined at its earlier value, so
                    // the decision below carries over from the last mask configuration that was
                    // returned.
                    maskCfg = _privacyMaskSearch.FindMaskIfChanged(dbResponse.Gop.BeginTimestamp);
                    // This applies only to clients without privacy mask capability when the config
                    // does not allow them anyway. Such a client is denied while the latest known
                    // mask defines a mask. Example: a defined mask is returned once for an early
                    // GOP and later lookups return null; every later GOP is denied until a
                    // configuration without a mask comes back.
                    if (!_clientCapPrivacyMask && !_recorderEnvironment.RecorderConfig.WebServer.AllowConnectIfPrivacyMaskNotSupported)
                    {
                        if (maskCfg != null)
                        {
                            _lastPrivacyMaskHasMaskDefined = maskCfg.IsMaskDefined;
                        }

                        isAllowed = !_lastPrivacyMaskHasMaskDefined;
                    }
                }

                // dataRestricted records that the playback-restricted path was taken. It only
                // reaches the reply on the denied branch, through RestrictedData.
                bool dataRestricted = false; ;
                if (isAllowed)
                {
                    // Both ends of the GOP are tested, so a restriction touching either its begin
                    // or its end marks the whole GOP. It then stays allowed only when the user
                    // holds the separate restricted-browse right in
                    // _deviceSecurityBrowseRestricted.
                    if (_restrictedMediaSearch.IsPlaybackRestricted(dbResponse.Gop.BeginTimestamp) ||
                        _restrictedMediaSearch.IsPlaybackRestricted(dbResponse.Gop.EndTimestamp)
                    )
                    {
                        isAllowed = _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(_activeSTI, _deviceSecurityBrowseRestricted, _requestedFeedId, dbResponse.Gop.BeginTimestamp);
                        dataRestricted= true;
                    }
                }

                if (isAllowed)
                {
                    // Multipart-capable clients get each frame as its own part, one motion
                    // character per frame, and the signature.
                    if (_clientCapMultiPartData)
                    {
                        if (dbResponse.MotionPrFrame != null)
                        {
                            // One character per frame, in frame order. Example: MotionPrFrame
                            // {true, false, true} gives "101".
                            for (int i = 0; i < dbResponse.MotionPrFrame.Length; i++)
                            {
                                motionFlags += dbResponse.MotionPrFrame[i] ? "1" : "0";
                            }
                        }

                        WriteBrowseDataToStream(requestId, dbResponse.Gop.BeginTimestamp, prevTime, nextTime, dbResponse.Gop.GetUnmanagedFrames(), dbResponse.Signature, motionFlags, dbResponse.RecordSeqNo, dbResponse.MotionLevel, false, maskCfg);
                    }
                    else
                    {
                        // A single-block reply carries one flag: "1" if any frame in the GOP has
                        // motion, otherwise "0".
                        if (dbResponse.MotionPrFrame != null)
                        {
                            motionFlags = dbResponse.MotionPrFrame.Any(m => m) ? "1" : "0";
                        }

                        // The frames are merged into one buffer, which is disposed once written.
                        // The signature is passed as null, so single-block replies never carry a
                        // signature part.
                        using (var streamData = Collector.ConvertFrames(dbResponse.Gop.GetUnmanagedFrames()))
                        {
                            WriteBrowseDataToStream(requestId, dbResponse.Gop.BeginTimestamp, prevTime, nextTime, new IReadOnlyBuffer[] { streamData }, null, motionFlags, dbResponse.RecordSeqNo, dbResponse.MotionLevel, false, maskCfg);
                        }
                    }
                    // The counters use the GOP's stored byte size and frame count, not the length
                    // of the merged buffer.
                    IncBrowsePerformaceCounters(dbResponse.Gop.DataSize, dbResponse.Gop.FrameCount);
                }
                else
                {
                    // A denied reply sends the empty mask configuration, if a mask search exists,
                    // instead of the real mask.
                    maskCfg = _privacyMaskSearch?.FindEmptyMask();

                    // The flag is set only when motion data existed. Otherwise motionFlags stays
                    // empty and no HasMotion header is written.
                    if (dbResponse.MotionPrFrame != null)
                    {
                        motionFlags = "0"; // Always return false results for motion in a restricted result.
                    }
                    // The placeholder takes its timestamp and sequence number from the first frame
                    // of the GOP.
                    var frame = dbResponse.Gop.GetFrame(0);

                    // The placeholder is written with dataRestricted true, so capable clients see
                    // "Restriction: time". The counters count it as one frame of its own length.
                    using (var rd = RestrictedData(frame.Timestamp, frame.SequenceNumber, dataRestricted))
                    {
                        WriteBrowseDataToStream(requestId, dbResponse.Gop.BeginTimestamp, prevTime, nextTime, new IReadOnlyBuffer[]{rd}, null, motionFlags, dbResponse.RecordSeqNo, dbResponse.MotionLevel, true, maskCfg);
                        IncBrowsePerformaceCounters(rd.Length, 1);
                    }
                }
            }
            
            // The audit runs outside the lock and uses the final isAllowed, after every check in
            // the chain.
            AuditLogBrowse(dbResponse.Gop.BeginTimestamp, isAllowed);
        }
        
        /// <summary>
        /// Single-frame counterpart of WriteBrowseGopResponse: the same check chain runs on the
        /// frame timestamp alone. Camera frames are recompressed to JPEG at compressionRate, audio
        /// and metadata frames pass through unchanged, and the neighbour times and sequence number
        /// come from frameInfo.
        /// </summary>
        private void WriteBrowseFrameOnlyResponse(string requestId, int compressionRate, FrameBrowseLayer.FrameInfo frameInfo)
        {
            if (frameInfo == null)
            {
                WriteBrowseNullDataToStream(requestId);
                return;
            }

            bool isAllowed = false;
            lock (_privacyMaskLock)
            {
                isAllowed = _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(_activeSTI, _deviceSecurityBrowse, _requestedFeedId, frameInfo.Frame.Timestamp);
                if (isAllowed)
                {
                    // Start and end are the same timestamp, so each range check covers a
                    // zero-length span at the frame time.
                    isAllowed = CheckTimeRestriction(frameInfo.Frame.Timestamp, frameInfo.Frame.Timestamp);
                }
                if (isAllowed)
                {
                    isAllowed = _dataSecurityExtension.IsAllowedBrowse(_activeSTI.Identity.MemberOfRoles, frameInfo.Frame.Timestamp, frameInfo.Frame.Timestamp);
                }

                PrivacyMaskConfiguration maskCfg = null;
                if (isAllowed && _privacyMaskSearch != null)
                {
                    // As in the GOP path, a null result keeps the previous mask-defined state for
                    // the decision below.
                    maskCfg = _privacyMaskSearch.FindMaskIfChanged(frameInfo.Frame.Timestamp);
                    if (!_clientCapPrivacyMask && !_recorderEnvironment.RecorderConfig.WebServer.AllowConnectIfPrivacyMaskNotSupported)
                    {
                        if (maskCfg != null)
                        {
                            _lastPrivacyMaskHasMaskDefined = maskCfg.IsMaskDefined;
                        }

                        isAllowed = !_lastPrivacyMaskHasMaskDefined;
                    }
                }

                bool dataRestricted = false;
                if (isAllowed)
                {
                    // Only the single frame timestamp is tested for playback restriction.
                    if (_restrictedMediaSearch.IsPlaybackRestricted(frameInfo.Frame.Timestamp))
                    {
                        isAllowed = _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceBrowseOnly(_activeSTI, _deviceSecurityBrowseRestricted, _requestedFeedId, frameInfo.Frame.Timestamp);
                        dataRestricted = true;
                    }
                }

                if (isAllowed)
                {
                    // The allowed branch writes a reply only for Camera, Microphone, Speaker and
                    // Metadata devices; other device types fall through without writing.
                    if(_deviceType == DeviceTypeEnum.Camera)
                    {
                        ReadOnlySharedBuffer outFrame = null;
                        if (frameInfo != null)
                        {
                            // The frame is recompressed with BrowseTranscoder at the requested
                            // rate and _transcodeSize. A null result leads to the empty reply
                            // below.
                            outFrame = ConvertToJpeg(BrowseTranscoder, BrowseVideoAnalysis, frameInfo.Frame, compressionRate, _transcodeSize);
                        }
                        if (outFrame == null)
                        {
                            // The empty reply is written here, yet the audit below still records
                            // the frame as allowed.
                            WriteBrowseNullDataToStream(requestId);
                        }
                        else
                        {
                            using (outFrame)
                            {
                                // Frame only mode, motion is not available and no motion flags to output
                                WriteBrowseDataToStream(requestId, frameInfo.Frame.Timestamp, frameInfo.PrevTime, frameInfo.NextTime, new IReadOnlyBuffer[]{outFrame}, null, string.Empty, frameInfo.FrameSequenceNumber, frameInfo.FrameMotionLevel, false, maskCfg);
                                IncBrowsePerformaceCounters(outFrame.Length, 1); // One jpeg image is one frame
                            }
                        }
                    }
                    else if(_deviceType == DeviceTypeEnum.Microphone || 
                            _deviceType == DeviceTypeEnum.Speaker ||
                            _deviceType == DeviceTypeEnum.Metadata)
                    {
                        // The frame's own data view is written as is and is not disposed here,
                        // because this method does not create it.
                        var outFrame = frameInfo.Frame.FrameDataView;
                        
                        WriteBrowseDataToStream(requestId, frameInfo.Frame.Timestamp, frameInfo.PrevTime, frameInfo.NextTime, new IReadOnlyBuffer[]{outFrame}, null, string.Empty, frameInfo.FrameSequenceNumber, frameInfo.FrameMotionLevel, false, maskCfg);
                        IncBrowsePerformaceCounters(outFrame.Length, 1); // One audio block is one frame
                    }
                }
                else
                {
                    // As in the GOP path, a denied frame gets the empty mask configuration in
                    // place of the real one.
                    maskCfg = _privacyMaskSearch?.FindEmptyMask();

                    // The placeholder carries dataRestricted, so the reply shows whether playback
                    // restriction caused the denial.
                    using (var rd = RestrictedData(frameInfo.Frame.Timestamp, frameInfo.Frame.SequenceNumber, dataRestricted))
                    {
                        // Frame only mode, motion is not available and no motion flags to output
                        WriteBrowseDataToStream(requestId, frameInfo.Frame.Timestamp, frameInfo.PrevTime, frameInfo.NextTime, new IReadOnlyBuffer[] { rd }, null, string.Empty, frameInfo.FrameSequenceNumber, frameInfo.FrameMotionLevel, true, maskCfg);
                        IncBrowsePerformaceCounters(rd.Length, 1);
                    }
                }
            }

            // This audit entry is made for every non-null frame, including camera frames whose
            // recompression gave nothing.
            AuditLogBrowse(frameInfo.Frame.Timestamp, isAllowed);
        }

        /// <summary>
        /// Builds the reply for "no data": zero Prev/Current/Next times and Content-length 0.
        /// </summary>
        private void WriteBrowseNullDataToStream(string requestId)
        {
            var header = new StringBuilder(512);
            header.Append("ImageResponse\r\n");
            header.Append("RequestId: " + requestId + "\r\n");
            header.Append("Prev: 0\r\n");
            header.Append("Current: 0\r\n");
            header.Append("Next: 0\r\n");
            header.Append("Content-length: 0\r\n");
            header.Append("Content-type: application/x-genericbytedata-octet-stream\r\n\r\n");

            // The extra CRLF pair sits where a payload would be and matches the "\r\n\r\n" trailer
            // that a single-block reply writes after its data.
            header.Append("\r\n\r\n");

            _connection.WriteAscii(header.ToString());
        }

        /// <summary>
        /// Produce the response to send the image to the client.  The format is to send a prologue as a string normally called "header".
        /// Then the binary data, either as a single block or as a multipart body, terminating with proper extra endings after the binary data.
        /// </summary>
        /// <param name="requestId">Request ID for the current image.</param>
        /// <param name="dataTime">Tracking time for the primary image.</param>
        /// <param name="prevTime">Reference to previous image.</param>
        /// <param name="nextTime">Reference to next image.</param>
        /// <param name="dataToStream">Actual image content.</param>
        /// <param name="signature">Signature with link to current image.</param>
        /// <param name="motionFlags">Motion flags to report, when the client asked for them.</param>
        /// <param name="sequenceNumber">Sequence number in the data where equal numbers indicate that the sequence is continuous.  Once there is a "hole" the new sequence is higher.</param>
        /// <param name="motionLevel">Motion level reported for the image.</param>
        /// <param name="dataRestricted">If true, the data is reported as restricted.</param>
        /// <param name="privacyMask">Privacy mask configuration to send to the client, if any.</param>
        private void WriteBrowseDataToStream(string requestId, DateTime dataTime, DateTime prevTime, DateTime nextTime, IReadOnlyBuffer[] dataToStream, ISignature signature, string motionFlags, long? sequenceNumber, int? motionLevel, bool dataRestricted, PrivacyMaskConfiguration privacyMask)
        {
            // The three times become invariant-culture epoch strings, used both in the trace and
            // in the Prev, Current and Next headers.
            string prevTimeMs = (ConvertEpochTime.DateTime2EpochTime(prevTime)).ToString(CultureInfo.InvariantCulture);
            string dataTimeMs = (ConvertEpochTime.DateTime2EpochTime(dataTime)).ToString(CultureInfo.InvariantCulture);
            string nextTimeMs = (ConvertEpochTime.DateTime2EpochTime(nextTime)).ToString(CultureInfo.InvariantCulture);


            // Output a bunch of information that the client may or may not use, based on the capabilities of that client.

            if (_connection.IsTraceEnabled)
            {
                // Trace text marks "First media" when prev equals current and "Last media" when
                // next equals current. The final newline is left out when payload tracing is on.
                string traceMsg = string.Format(CultureInfo.InvariantCulture,
                                                "Prev: {0:yyyy-MM-dd HH:mm:ss.fff} ({1}){2}\r\n" +
                                                "Curr: {3:yyyy-MM-dd HH:mm:ss.fff} ({4})\r\n" +
                                                "Next: {5:yyyy-MM-dd HH:mm:ss.fff} ({6}){7}{8}",
                                                prevTime, prevTimeMs, prevTime == dataTime ? " First media" : string.Empty,
                                                dataTime, dataTimeMs,
                                                nextTime, nextTimeMs, dataTime == nextTime ? " Last media" : string.Empty,
                                                _connection.IsPayloadTraceEnabled ? string.Empty : "\r\n"
                );
                _connection.TraceWriteDebug(traceMsg);
            }

            var header = new StringBuilder(1024);
            header.Append("ImageResponse\r\n");
            header.Append("RequestId: " + requestId + "\r\n");
            string priMaskPxp;
            // A PrivacyMask header appears only when a configuration is passed in. It is encoded
            // for the protocol version the client announced in _clientCapPrivacyMaskVersion.
            if (privacyMask != null)
            {
                priMaskPxp = PrivacyMaskTransportConverter.Transform(_clientCapPrivacyMaskVersion, privacyMask);
                header.Append("PrivacyMask: " + priMaskPxp + "\r\n");
            }

            // Only clients that announced the capability get this header: "time" for a restricted
            // placeholder, "none" for anything else.
            if(_clientCapDataRestriction)
            {
                header.Append("Restriction: " + (dataRestricted ? "time" : "none") + "\r\n");
            }

            header.Append("Prev: " + prevTimeMs + "\r\n");
            header.Append("Current: " + dataTimeMs + "\r\n");
            header.Append("Next: " + nextTimeMs + "\r\n");
            // SequenceNumber and MotionLevel headers are left out when their values are null.
            if(sequenceNumber.HasValue)
            {
                header.Append("SequenceNumber: " + sequenceNumber.Value.ToString(CultureInfo.InvariantCulture) + "\r\n");
            }
            if(motionLevel.HasValue)
            {
                header.Append("MotionLevel: " + motionLevel.Value.ToString(CultureInfo.InvariantCulture) + "\r\n");
            }
            // Frame-only replies pass an empty string, so HasMotion is written only for GOP
            // replies whose response had motion data.
            if (_includeMotionFlags && !string.IsNullOrEmpty(motionFlags))
            {
                header.Append("HasMotion: " + motionFlags + "\r\n");
            }
            if (_includeSignature)
            {
                // The header says "current" whenever a signature object is passed in. The
                // signature part itself is attached only when its SignatureTime differs from the
                // one last sent; a repeat time clears the local signature.
                string signatures = "none";
                if (signature != null)
                {
                    signatures = "current";
                    if (signature.SignatureTime != _lastSignatureTime)
                    {
                        _lastSignatureTime = signature.SignatureTime;
                    }
                    else
                    {
                        signature = null;
                    }
                }
                else
                {
                    // A reply without a signature resets the remembered time, so the next
                    // signature is sent even if its time matches one sent earlier.
                    _lastSignatureTime = DateTime.MinValue;
                }
                header.Append("Signatures: " + signatures + "\r\n");
            }

            // A single-block reply writes only dataToStream[0] between the prologue and the
            // trailer, with its length in Content-length.
            if (!_clientCapMultiPartData)
            {
                header.Append("Content-length: " + dataToStream[0].Length.ToString(CultureInfo.InvariantCulture) + "\r\n");
                header.Append("Content-type: application/x-genericbytedata-octet-stream\r\n\r\n");

                const string trailer = "\r\n\r\n";
                _connection.WriteDataResponseAscii(header.ToString(), dataToStream[0], trailer);
            }
            else
            {
                // Each buffer gets one header string: the first holds the full prologue plus the
                // multipart Content-type, and each begins a part with the boundary line and its
                // own length. WriteDataResponseAscii pairs headers and buffers by position.
                // Example: three frames and a signature give four headers and four buffers.
                var headers = new List<string>();
                header.Append("Content-type: multipart/related; boundary=m01e2N864aE6895X49a7T8a01s; " +
                              "type=\"application/x-genericbytedata-octet-stream\"\r\n");

                for (int i = 0; i < dataToStream.Length; i++)
                {
                    var sb = new StringBuilder(1024);

                    sb.Append(i == 0 ? header.ToString() : "");
                    sb.Append("\r\n--m01e2N864aE6895X49a7T8a01s\r\n");

                    sb.Append("Content-length: " + dataToStream[i].Length.ToString(CultureInfo.InvariantCulture) + "\r\n");
                    sb.Append("Content-type: application/x-genericbytedata-octet-stream\r\n\r\n");

                    headers.Add(sb.ToString());
                }

                if (signature != null)
                {
                    // The signature data is appended as the last part, after all frames, with its
                    // own content type.
                    var newDataToStream = new List<IReadOnlyBuffer>(dataToStream);
                    newDataToStream.Add(signature.SignatureData);
                    dataToStream = newDataToStream.ToArray();

                    // Signature block:
                    var sbSig = new StringBuilder(256);
                    sbSig.Append("\r\n--m01e2N864aE6895X49a7T8a01s\r\n");
                    sbSig.Append("Content-length: " + signature.SignatureData.Length.ToString(CultureInfo.InvariantCulture) + "\r\n");
                    sbSig.Append("Content-type: application/x-signature-octet-stream\r\n\r\n");
                    headers.Add(sbSig.ToString());
                }

                // The boundary with a trailing "--" closes the multipart body.
                const string trailer = "\r\n--m01e2N864aE6895X49a7T8a01s--\r\n\r\n";
                _connection.WriteDataResponseAscii(headers.ToArray(), dataToStream, trailer);
            }
        }
        
        /// <summary>
        /// Write the information to the network through the transfer mechanism.
        /// </summary>
        /// <param name="liveFeedStatus">Describing the live status for a number of cameras. </param>
        internal void WriteStatusResponse(LiveFeedStatus liveFeedStatus)
        {
            // The status is serialised by LiveFeedStatus and sent through WriteEncoded, not
            // through the ASCII prologue path used for images.
            byte[] dataStream = liveFeedStatus.GetBytes();
            _connection.WriteEncoded(dataStream, 0, dataStream.Length);

            string logInfo = liveFeedStatus.LogDescription();
            // A log line is written only when the status gives a non-empty description.
            if (!string.IsNullOrEmpty(logInfo))
            {
                Logger.LogInformation(
                    "DevId={DevIds} {Description}",
                    _device.Id.ToString(),
                    logInfo);
            }
        }

        /// <summary>
        /// Handle converting jpeg recompression request into appropriate pixel or frame size and quality parameters.
        /// </summary>
        /// <param name="nCompressionRate">Input request to scale image size or compression.  Negative numbers request scaling.</param>
        /// <param name="dPicResizeFactor">Input - current setting, ouput - new if a predefined number was picked for the integer level.
        /// Set to 1 if the resulting factor equals the original one.</param>
        /// <param name="iQualityLevel">New quality level of compression.</param>
        private static bool ConvertCompoundCompressionRateParameter(int nCompressionRate, ref double dPicResizeFactor, out int iQualityLevel)
        {
            // The old factor is kept so the end of the method can detect that nothing changed and
            // normalise the factor to 1.
            double dOldPicResizeFactor = dPicResizeFactor;
            iQualityLevel = 100;

            // A rate of exactly 100 means full quality with no resize, and it succeeds at once.
            if (nCompressionRate == 100)
            {
                dPicResizeFactor = 1;
                return(true); // Worked but not downsizing / downquality
            }

            bool bReturn = false;
            if (nCompressionRate < 0)
            {
                // Four negative codes map to table entries 101 to 104. Any other negative value
                // becomes -1, which skips all branches and returns false with quality 100.
                switch (nCompressionRate)
                {
                    // Negative values for specific image size requests:
                    case -6425: nCompressionRate = 101; break;
                    case -3225: nCompressionRate = 102; break;
                    case -2025: nCompressionRate = 103; break;
                    case -1620: nCompressionRate = 104; break;

                    default:
                        nCompressionRate = -1; // Return false for requests for jpeg compression/image scale values we do not accept
                        break;
                }
            }

            if (nCompressionRate >= 0)
            {
                if (nCompressionRate >= 100)
                {
                    if (nCompressionRate < 105)
                    {
                        // Example: -3225 maps to 102, so fidx is 2 and the quality comes from
                        // entry 2. With an input factor of 1280 and a table width of 320, the
                        // factor becomes 1280/320 = 4, and then 1/4 = 0.25 at the inversion below.
                        int fidx = nCompressionRate - 100;
                        iQualityLevel = RECOMPRESSION_JPEGQualityLevels[fidx];
                        if (RECOMPRESSION_ResizeDesiredPicWidths[fidx] != 0)
                        {
                            dPicResizeFactor /= RECOMPRESSION_ResizeDesiredPicWidths[fidx];
                        }
                        else
                        {
                            dPicResizeFactor = RECOMPRESSION_ResizeReductionFactors[fidx];
                        }

                        // This guard keeps the inversion below from dividing by zero by replacing
                        // a zero factor with 1.
                        if (dPicResizeFactor == 0)
                        {
                            dPicResizeFactor = 1;
                        }
                        dPicResizeFactor = (1 / dPicResizeFactor);
                        bReturn = true;
                    }
                }
                else if (nCompressionRate <= 100)
                {
                    iQualityLevel = nCompressionRate;
                    dPicResizeFactor = 1; 
                    bReturn = true;
                }
            }

            // Example: a factor of 0.5 that comes out unchanged is still reported as 1, the
            // standard no-resize value callers test for.
            if (dPicResizeFactor == dOldPicResizeFactor)
            {
                dPicResizeFactor = 1; // No resizing, set to the special standard case of 1.
            }

            return bReturn;
        }

        /// <summary>
        /// Sessions with _timeRestricted set skip per-frame auditing entirely. Denied frames go to
        /// the time-based denied audit, and allowed frames go to the windowed audit.
        /// </summary>
        private void AuditLogBrowse(DateTime imageTime, bool isAllowed)
        {
            if(_timeRestricted)
            {
                return;
            }
            if(isAllowed)
            {
                AuditLogBrowseAllowed(imageTime);
                return;
            }
            AuditLogBrowseDeniedTimeBased(imageTime);
        }
        
        /// <summary>
        /// Handle a write within the audit time window (=session to later decide if occured at all), or outside the current window
        /// (=new session that to decide) or after more than N frames (also considered a session) been displayed inside the window.
        /// </summary>
        private void AuditLogBrowseAllowed(DateTime imageTime)
        {
            // A new window starts when none is open or the frame falls outside the current one. It
            // spans from a quarter of the window size before the frame to three quarters after it.
            // Example: with a 60 second window and a frame at 12:00:00, the window runs from
            // 11:59:45 to 12:00:45.
            if (_framesSubmittedInWindowAllowed == 0 || (imageTime < _windowMinAllowed || imageTime > _windowMaxAllowed))
            {
                double timeWindowSecond = RecorderLogManager.AuditLogPlaybackWindowSizeInSec;
                _windowMinAllowed = imageTime.Subtract(TimeSpan.FromSeconds(timeWindowSecond * 0.25));
                _windowMaxAllowed = imageTime.AddSeconds(timeWindowSecond * 0.75);
                _haveLoggedAllowed = false;
                _framesSubmittedInWindowAllowed = 0;
            }

            // Frames inside the window are counted, and one entry is logged when the count reaches
            // AuditLogPlaybackFramesBeforeLogging. Example: with a threshold of 5, the fifth frame
            // logs and later frames in the same window do not.
            _framesSubmittedInWindowAllowed++;
            int timeWindowFrames = RecorderLogManager.AuditLogPlaybackFramesBeforeLogging;
            if (_framesSubmittedInWindowAllowed >= timeWindowFrames && !_haveLoggedAllowed)
            {
                _haveLoggedAllowed = true;
                string devName = _device.Name;
                // The logon is null when no active security token exists.
                string logon = _activeSTI?.Identity.DomainAccountName;
                LogEntryAudit le = null;
                // Each audited device type writes two records for the same window: a LogEntryAudit
                // later added to LogManager, and a direct AuditAndSystemLogger entry. Cluster and
                // Output produce neither.
                switch (_deviceType)
                {
                    case DeviceTypeEnum.Camera:
                        le = LogEntryAuditFactory.AuditPlaybackCameraRecordings(_requestedFeedId, devName, _windowMinAllowed, _windowMaxAllowed, RecorderInfo.DisplayName, logon, _connection.RemoteIPAddress);
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPlaybackCameraRecordings, _requestedFeedId, devName, RecorderInfo.DisplayName, ResourceType.Camera, SourceType.MobileServer, _connection.RemoteIPAddress, logon, AuditType.AccessedCameraRecordings, AccessGranted.Granted, () => LogDefinitions.AuditPlaybackCameraRecordings, _windowMinAllowed, _windowMaxAllowed);
                        break;
                    
                    case DeviceTypeEnum.Microphone:
                        le = LogEntryAuditFactory.AuditPlaybackMicrophoneRecordings(_requestedFeedId, devName, _windowMinAllowed, _windowMaxAllowed, RecorderInfo.DisplayName, logon, _connection.RemoteIPAddress);
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPlaybackMicrophoneRecordings, _requestedFeedId, devName, RecorderInfo.DisplayName, ResourceType.Microphone, SourceType.MobileServer, _connection.RemoteIPAddress, logon, AuditType.PlaybackMicrophoneRecordings, AccessGranted.Granted, () => LogDefinitions.AuditPlaybackMicrophoneRecordings, _windowMinAllowed, _windowMaxAllowed);
                        break;
                    
                    case DeviceTypeEnum.Speaker:
                        le = LogEntryAuditFactory.AuditPlaybackSpeakerRecordings(_requestedFeedId, devName, _windowMinAllowed, _windowMaxAllowed, RecorderInfo.DisplayName, logon, _connection.RemoteIPAddress);
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPlaybackSpeakerRecordings, _requestedFeedId, devName, RecorderInfo.DisplayName, ResourceType.Speaker, SourceType.MobileServer, _connection.RemoteIPAddress, logon, AuditType.PlaybackMicrophoneRecordings, AccessGranted.Granted, () => LogDefinitions.AuditPlaybackSpeakerRecordings, _windowMinAllowed, _windowMaxAllowed);
                        break;
                    
                    case DeviceTypeEnum.Metadata:
                        le = LogEntryAuditFactory.AuditPlaybackMetadataRecordings(_requestedFeedId, devName, _windowMinAllowed, _windowMaxAllowed, RecorderInfo.DisplayName, logon, _connection.RemoteIPAddress);
                        _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPlaybackMetadataRecordings, _requestedFeedId, devName, RecorderInfo.DisplayName, ResourceType.Metadata, SourceType.MobileServer, _connection.RemoteIPAddress, logon, AuditType.PlaybackMetadataRecordings, AccessGranted.Granted, () => LogDefinitions.AuditPlaybackMetadataRecordings, _windowMinAllowed, _windowMaxAllowed);
                        break;
                    
                    case DeviceTypeEnum.Cluster:
                        break;
                    case DeviceTypeEnum.Output:
                        break;
                }

                if (le != null)
                {
                    _recorderEnvironment.LogManager.AddAuditLogEntry(le);
                }
            }
        }

        /// <summary>
        /// Writes one audit entry for an explicit start and end time, without any window or frame
        /// counting. Both times are passed to AuditAndSystemLogger as invariant "yyyy-MM-dd
        /// HH:mm:ss" strings.
        /// </summary>
        private void AuditLogBrowseAllowedTimePeriod(DateTime startTime, DateTime endTime)
        {
            string devName = _device.Name;
            string logon = _activeSTI?.Identity.DomainAccountName;
            LogEntryAudit le = null;
            switch (_deviceType)
            {
                case DeviceTypeEnum.Camera:
                    le = LogEntryAuditFactory.AuditPlaybackCameraRecordingsOneLogOnly(_requestedFeedId, devName, startTime, endTime, RecorderInfo.DisplayName, logon, _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPlaybackCameraRecordingsOneLogOnly, _requestedFeedId, devName, RecorderInfo.DisplayName, ResourceType.Camera, SourceType.MobileServer, _connection.RemoteIPAddress, logon, AuditType.AccessedCameraRecordings, AccessGranted.Granted, () => LogDefinitions.AuditPlaybackCameraRecordingsOneLogOnly, startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    break;
                
                case DeviceTypeEnum.Microphone:
                    le = LogEntryAuditFactory.AuditPlaybackMicrophoneRecordingsOneLogOnly(_requestedFeedId, devName, startTime, endTime, RecorderInfo.DisplayName, logon, _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPlaybackMicrophoneRecordingsOneLogOnly, _requestedFeedId, devName, RecorderInfo.DisplayName, ResourceType.Microphone, SourceType.MobileServer, _connection.RemoteIPAddress, logon, AuditType.PlaybackMicrophoneRecordings, AccessGranted.Granted, () => LogDefinitions.AuditPlaybackMicrophoneRecordingsOneLogOnly, startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    break;
                
                case DeviceTypeEnum.Speaker:
                    le = LogEntryAuditFactory.AuditPlaybackSpeakerRecordingsOneLogOnly(_requestedFeedId, devName, startTime, endTime, RecorderInfo.DisplayName, logon, _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPlaybackSpeakerRecordingsOneLogOnly, _requestedFeedId, devName, RecorderInfo.DisplayName, ResourceType.Speaker, SourceType.MobileServer, _connection.RemoteIPAddress, logon, AuditType.PlaybackMicrophoneRecordings, AccessGranted.Granted, () => LogDefinitions.AuditPlaybackSpeakerRecordingsOneLogOnly, startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    break;
                
                case DeviceTypeEnum.Metadata:
                    le = LogEntryAuditFactory.AuditPlaybackMetadataRecordingsOneLogOnly(_requestedFeedId, devName, startTime, endTime, RecorderInfo.DisplayName, logon, _connection.RemoteIPAddress);
                    _recorderEnvironment.AuditAndSystemLogger.Log(LogEntryId.AuditPlaybackMetadataRecordingsOneLogOnly, _requestedFeedId, devName, RecorderInfo.DisplayName, ResourceType.Metadata, SourceType.MobileServer, _connection.RemoteIPAddress, logon, AuditType.PlaybackMetadataRecordings, AccessGranted.Granted, () => LogDefinitions.AuditPlaybackMetadataRecordingsOneLogOnly, startTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), endTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
                    break;
                
                case DeviceTypeEnum.Cluster:
                    break;
                case DeviceTypeEnum.Output:
                    break;
            }

            // The LogManager entry is added only when one of the device cases built it.
            if (le != null)
            {
                _recorderEnvironment.LogManager.AddAuditLogEntry(le);
            }
        }
    }
}
