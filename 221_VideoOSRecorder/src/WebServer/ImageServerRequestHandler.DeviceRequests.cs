/*
 * Turns XML method calls into replies on the client connection, all written through
 * WriteMethodResponse, and streams live frames as framed binary messages. HandleAviInformation
 * reports size, colour depth and an estimated frame rate for a recorded time range. HandleOutput
 * triggers a device output chosen by ID or by display name. HandleAlarms lists event sequences and
 * sets each one's trigger time from overlapping video sequences. WriteLiveResponse applies the
 * permission, data-restriction and privacy-mask checks under _privacyMaskLock, then sends the
 * frame (raw or JPEG) or a restricted image through WriteLiveDataToStream.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Exceptions;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Integration.Security;
using VideoOS.Common.Media;
using VideoOS.Common.ServerLog;
using VideoOS.Platform.Primitives;
using VideoOS.Recorder.ObjectModel;
using System.Xml;
using System.Globalization;
using System.Text;
using VideoOS.Common.Integration.Logging;
using PrivacyMaskConfiguration = VideoOS.Common.Integration.Media.PrivacyMaskConfiguration;

namespace VideoOS.Recorder.WebServer
{
    internal partial class ImageServerRequestHandler : IRequestHandler
    {
        /// <summary>
        /// Requests regarding information about a requested video format.
        /// </summary>
        private void HandleAviInformation(XmlElement methodcall)
        {
            // The requestid element is echoed back in every reply so the client can match the
            // response to its call.
            string requestId = Convert.ToString(methodcall["requestid"].InnerText);

            Logger.LogInformation("HandleAviInformation entered");

            // A missing session token or no recorded-export right gives a reply with no content,
            // not an error.
            if (_activeSTI == null ||
                _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICERECORDEDEXPORT", _requestedFeedId) ==
                false)
            {
                WriteMethodResponse(requestId, "aviinformation", null);
                Logger.LogWarning("HandleAviInformation return: _activeSTI is null or insufficient permissions.");
                return;
            }

            // Start time

            var startTime = new DateTime(0);
            // The start value is parsed as an invariant-culture Int64 and converted by
            // ConvertEpochTime; a malformed number throws here, outside the try below, so it goes
            // to the caller rather than producing the zeroed reply.
            XmlElement val1 = methodcall["start"];
            if (val1 != null)
            {
                string xmlTimeStr = methodcall["start"].InnerText;
                Logger.LogDebug("HandleAviInformation calculating start time (Xml time = {XmlTime})",
                    string.IsNullOrEmpty(xmlTimeStr) ? "<undefined>" : xmlTimeStr);
                // Start time
                var millisecSince1970 = Convert.ToInt64(xmlTimeStr, CultureInfo.InvariantCulture);
                startTime = ConvertEpochTime.EpochTime2DateTime(millisecSince1970);
            }
            else
            {
                // A missing start element is reported as HTTP 400 instead of assuming a default
                // time.
                throw new WebHttpException(400, ExceptionMessage.AviInformationParameterNotGiven("start"));
            }

            // End time

            var endTime = new DateTime(0);
            // The stop element is handled exactly like start, with its own 400 error when absent.
            val1 = methodcall["stop"];
            if (val1 != null)
            {
                string xmlTimeStr = methodcall["stop"].InnerText;
                Logger.LogDebug("HandleAviInformation calculating end time (Xml time = {XmlTime})",
                    string.IsNullOrEmpty(xmlTimeStr) ? "<undefined>" : xmlTimeStr);
                // End time
                var millisecSince1970 = Convert.ToInt64(xmlTimeStr, CultureInfo.InvariantCulture);
                endTime = ConvertEpochTime.EpochTime2DateTime(millisecSince1970);
            }
            else
            {
                throw new WebHttpException(400, ExceptionMessage.AviInformationParameterNotGiven("stop"));
            }

            // Everything from here on is inside a catch-all that turns any failure except
            // OutOfMemoryException into a reply of all zeros.
            try
            {
                // Calc. frame rate.
                Logger.LogDebug("HandleAviInformation getting GOP. StartTime {StartTime}", startTime);
                bool success = false;
                var gopStartTime = DateTime.MaxValue;
                VideoFrameInfo gopVideoFrameInfo = null;
                // The first GOP at or after startTime must exist and begin before endTime;
                // otherwise there is no media in the range.
                if (MediaStorageReader.MoveTo(startTime, RequestMediaSearchCriteria.MovedTimeForward))
                {
                    using (GenericGop gop = MediaStorageReader.GetGop())
                    {
                        if (gop != null)
                        {
                            gopStartTime = gop.BeginTimestamp;
                            success = gopStartTime < endTime;
                            // Width, height and channel count in the reply come only from the
                            // first frame of this first GOP, even when later sequences differ.
                            gopVideoFrameInfo = BrowseVideoAnalysis.FindVideoFrameInfo(gop.GetFrame(0));
                        }
                    }
                }

                // The exception thrown here is caught by the general handler below, so the client
                // gets the zeroed width, height, depth and fps.
                if (!success)
                {
                    if (gopStartTime >= endTime)
                    {
                        Logger.LogWarning("HandleAviInformation failed to get GOP. Gop.BeginTimestamp ({GopBeginTimestamp}) was later than endTime ({EndTime}).",
                            gopStartTime, endTime);
                    }
                    throw new MediaApplicationException("No media within given time");
                }

                // At most 100 event sequences are read for the range, and only these are used for
                // the frame-rate estimate.
                var list = MediaStorageReader.GetSequences(RequestMediaDataType.Event, RequestMediaSearchCriteria.MovedTimeForward, startTime, endTime, 100);
                Logger.LogDebug("HandleAviInformation is getting all sequences, count = {Count}", list.Count);
                float fps = 0;

                // When no sequence is found, the estimate is left at a fixed 15 fps and the frame
                // size from the first GOP is still reported.
                if (list.Count != 0)
                {
                    Logger.LogDebug("HandleAviInformation is modifying list start and end times.");
                    // The first and last sequences are clipped to the requested range, so GOPs
                    // outside it are not walked.
                    if (list[0].StartTime < startTime) list[0].StartTime = startTime;
                    if (list[list.Count - 1].EndTime > endTime) list[list.Count - 1].EndTime = endTime;

                    // Only the newest 10 GOP intervals of a sequence are averaged; older ones are
                    // dropped from the queue.
                    var framesToTake = 10;
                    Logger.LogDebug("HandleAviInformation is looping sequences");
                    foreach (var sequence in list)
                    {
                        Logger.LogDebug("HandleAviInformation processing sequence entry (start {StartTime}; end {EndTime}).", sequence.StartTime, sequence.EndTime);
                        var queue = new List<FpsInfo>();
                        float localfps = 0;

                        var prevStart = DateTime.MaxValue;
                        var currentStart = DateTime.MaxValue;
                        int frameCount = 0;
                        success = false;
                        // The first GOP gives an initial estimate from its own duration, e.g. 30
                        // frames from 0 to 2000 ms gives 1000*30/2000 = 15 fps; GOPs whose end is
                        // not after their start leave it at 0.
                        if (MediaStorageReader.MoveTo(sequence.StartTime, RequestMediaSearchCriteria.MovedTimeForward))
                        {
                            using (GenericGop gop = MediaStorageReader.GetGop())
                            {
                                if (gop != null)
                                {
                                    success = true;
                                    currentStart = gop.BeginTimestamp;
                                    var end = gop.EndTimestamp;
                                    frameCount = gop.FrameCount;
                                    if (end > currentStart)
                                        localfps = ((1000f * frameCount) / (float)(end - currentStart).TotalMilliseconds);
                                }
                            }
                        }
                        if (!success) Logger.LogDebug("HandleAviInformation: MediaDbUtil.MoveTo unsuccessful.");
                        // Each step reads the next GOP, stopping once a GOP starts at or after the
                        // sequence end or when reading fails.
                        while (success && currentStart < sequence.EndTime) // Go throug all GOPs in the sequence
                        {
                            var prevGopStart = currentStart;
                            var prevFrameCount = frameCount;

                            success = false;
                            if (MediaStorageReader.MoveNext())
                            {
                                using (GenericGop gop = MediaStorageReader.GetGop())
                                {
                                    if (gop != null)
                                    {
                                        success = true;
                                        currentStart = gop.BeginTimestamp;
                                        frameCount = gop.FrameCount;
                                    }
                                }
                            }
                            if (success)
                            {
                                if (currentStart <= sequence.EndTime)
                                {
                                    // Each entry pairs the gap between two GOP start times with
                                    // the frame count of the earlier GOP, so the gap covers
                                    // exactly those frames.
                                    queue.Add(new FpsInfo(currentStart - prevGopStart, prevFrameCount));
                                    // Keeps a sliding window: on the 11th entry the oldest is
                                    // removed, so the average follows the newest part of the
                                    // sequence.
                                    if (queue.Count > framesToTake) queue.RemoveAt(0);
                                }
                            }
                            else Logger.LogDebug("HandleAviInformation: MediaDbUtil.MoveNext unsuccessful.");
                        }

                        // Calc the average fps in the last GOPs
                        if (queue.Count > 0)
                        {
                            // The window average replaces the first-GOP estimate, e.g. three
                            // entries of 1000 ms and 25 frames give 1000*75/3000 = 25 fps.
                            var span = TimeSpan.Zero;
                            int totalFrames = 0;
                            foreach (var info in queue)
                            {
                                span += info.frameSpan;
                                totalFrames += info.frameCount;
                            }
                            localfps = 1000f * totalFrames / (float)span.TotalMilliseconds;
                        }

                        // The reported rate is the highest estimate over all sequences, not their
                        // average.
                        fps = Math.Max(localfps, fps);
                    }
                }
                else fps = 15f;

                StringBuilder content = new StringBuilder();

                content.AppendFormat("<width>{0}</width>", gopVideoFrameInfo.Width);
                content.AppendFormat("<height>{0}</height>", gopVideoFrameInfo.Height);
                // Depth is 8 bits per colour channel, e.g. 3 channels gives 24.
                content.AppendFormat("<depth>{0}</depth>", 8 * gopVideoFrameInfo.ColorChannels);
                // Formatted with three decimals and a dot, e.g. 25 becomes "25.000", whatever the
                // server culture.
                content.AppendFormat("<fps>{0}</fps>", fps.ToString("F3", CultureInfo.InvariantCulture));

                Logger.LogDebug("HandleAviInformation.WriteMethodResponse");
                WriteMethodResponse(requestId, "aviinformation", content.ToString());
            }
            catch (OutOfMemoryException)
            {
                // rethrow the exception so it can be handled by the caller
                throw;
            }
            catch (Exception error)
            {
                // Any failure in the calculation, including having no media in the range, is
                // logged and answered with zero values rather than an HTTP error.
                Logger.LogWarning("AviInformationCommand error: {Exception}", error);

                StringBuilder content = new StringBuilder();
                content.Append("<width>0</width>");
                content.Append("<height>0</height>");
                content.Append("<depth>0</depth>");
                content.Append("<fps>0.0</fps>");

                Logger.LogDebug("aviinformation: {AviInformation}", content);

                Logger.LogError("HandleAviInformation failed with the following exception: {Exception}", error);
                WriteMethodResponse(requestId, "aviinformation", content.ToString());
            }
        }

        /// <summary>
        /// Triggering custom event occurs through sending output outputname=OutputName.
        /// </summary>
        private void HandleOutput(XmlElement methodcall)
        {
            // The outputname value may be either a GUID or a display name.
            string requestId = Convert.ToString(methodcall["requestid"].InnerText);

            string outputName = Convert.ToString(methodcall["outputname"].InnerText);

            Guid outputId;
            // A string that parses to the all-zero GUID is treated like a non-GUID and goes to the
            // name lookup.
            if (!Guid.TryParse(outputName, out outputId))
                outputId = Guid.Empty; // outputName is not a Guid (or was malformed to an empty Guid).

            if (outputId == Guid.Empty)
            {
                // Look if we can find a match based on the output display name.
                Guid[] outputIds = _recorderEnvironment.ConfigurationLookupProvider
                    .FindDeviceIDsFromDisplayName(outputName);
                // Only use the output ID if the search returned exactly one result.
                if (outputIds.Length == 1)
                    outputId = outputIds[0];
            }

            // When neither parsing nor the name lookup found an ID (no match, or several matches),
            // nothing is triggered and the plain reply is sent.
            if (outputId != Guid.Empty)
            {
                if (_activeSTI == null ||
                    _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICEACTIVEOUTPUT", outputId) ==
                    false)
                {
                    WriteMethodResponse(requestId, "output", null);
                    return;
                }

                // Only started devices are returned; for any other device the call ends with the
                // same plain reply as a successful trigger.
                Device device = _recorderEnvironment.DeviceProvider.GetStartedDevice(outputId);
                if (device != null)
                {
                    // lock device to avoid multiple simutanous triggers at the same device
                    lock (device)
                    {
                        // The lock on the device object serialises concurrent requests for the
                        // same output, and devices without a trigger-capable output handler are
                        // skipped silently.
                        if (device.OutputHandler != null && device.OutputHandler.TriggerSupported)
                        {
                            // Each successful trigger is recorded both in the log manager and in
                            // the audit and system log, with the caller's account name and IP
                            // address.
                            device.OutputHandler.Trigger();
                            LogEntryAudit logEntry =
                                LogEntryAuditFactory.AuditOutputActivated(outputId, device.Name, RecorderInfo.DisplayName, _activeSTI.Identity.DomainAccountName, _connection.RemoteIPAddress);
                            _recorderEnvironment.LogManager.AddLogEntry(logEntry);

                            _recorderEnvironment.AuditAndSystemLogger.Log(
                                LogEntryId.AuditOutputActivated,
                                outputId,
                                device.Name,
                                RecorderInfo.DisplayName,
                                ResourceType.Output,
                                SourceType.Recorder,
                                _connection.RemoteIPAddress,
                                _activeSTI.Identity.DomainAccountName,
                                AuditType.Switch,
                                AccessGranted.Granted,
                                () => VideoOS.Common.Integration.Properties.LogDefinitions.AuditOutputActivated,
                                device.Name);
                        }
                    }
                }
            }

            // The client gets the same contentless reply whether or not the output fired, so the
            // reply does not confirm the trigger.
            WriteMethodResponse(requestId, "output", null);
        }

        /// <summary>
        /// User requests to find alarms
        /// </summary>
        private void HandleAlarms(XmlElement methodcall)
        {
            // Reads event sequences in one of two modes and writes them as alarm elements with
            // start, trigger and end times.
            Logger.LogDebug("HandleAlarms");

            string requestId = Convert.ToString(methodcall["requestid"].InnerText);

            if (_activeSTI == null ||
                _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, "DEVICERECORDEDGETSEQUENCES", _requestedFeedId) == false)
            {
                WriteMethodResponse(requestId, "alarms", null);
                return;
            }

            List<SequenceEntry> alarms = null;

            // Center-time mode is used when centertime is present; numalarms and timespan are then
            // read as well.
            if (methodcall["centertime"] != null)
            {
                // Calculate recieving alarms filtered by time.
                string timeNowString = methodcall["centertime"].InnerText;
                string alarmNumberString = methodcall["numalarms"].InnerText;
                string timeSpanString = methodcall["timespan"].InnerText;

                DateTime timeNow =
                    ConvertEpochTime.EpochTime2DateTime(Convert.ToInt64(timeNowString,
                        CultureInfo.InvariantCulture));
                int alarmNumber = Convert.ToInt32(alarmNumberString, CultureInfo.InvariantCulture);
                // The timespan is converted at 10000 ticks per millisecond, e.g. 500 becomes
                // 5,000,000 ticks, which is half a second.
                TimeSpan timeSpan =
                    TimeSpan.FromTicks(10000 * Convert.ToInt64(timeSpanString, CultureInfo.InvariantCulture));

                // alarms
                alarms = MediaStorageReader.GetSequences(RequestMediaDataType.Event,
                    RequestMediaSearchCriteria.MovedTimeBackward, timeNow - timeSpan, timeNow, alarmNumber);
                // The backward search before the centre and the forward search after it are each
                // capped at numalarms, so up to twice that many entries can be returned.
                List<SequenceEntry> nextAlarms = MediaStorageReader.GetSequences(
                    RequestMediaDataType.Event, RequestMediaSearchCriteria.MovedTimeForward, timeNow,
                    timeNow + timeSpan, alarmNumber);
                alarms.AddRange(nextAlarms);
            }
            else
            {
                // Calculate recieving alarms filtered by starttims and endtime.
                string startTimeString = methodcall["starttime"].InnerText;
                string stopTimeString = methodcall["stoptime"].InnerText;

                DateTime startTime =
                    ConvertEpochTime.EpochTime2DateTime(Convert.ToInt64(startTimeString,
                        CultureInfo.InvariantCulture));
                DateTime endTime = ConvertEpochTime.EpochTime2DateTime(
                    Convert.ToInt64(stopTimeString, CultureInfo.InvariantCulture));

                // In start/stop mode the count is effectively unlimited.
                const int maxAlarms = Int32.MaxValue;
                alarms = MediaStorageReader.GetSequences(RequestMediaDataType.Event, RequestMediaSearchCriteria.MovedTimeBackward, startTime, endTime, maxAlarms);
            }

            // Sorting comes first because the duplicate pass below only compares neighbouring
            // entries.
            alarms.Sort(new SequenceEntryComparer());
            var removeAlarms = new List<SequenceEntry>();
            // Of two neighbours with equal StartTime the one with the shorter end is dropped, e.g.
            // 10:00–10:05 and 10:00–10:07 drops the first; equal ends drop the second.
            for (int aCount = 0; aCount < alarms.Count - 1; aCount++)
            {
                if (alarms[aCount].StartTime == alarms[aCount + 1].StartTime)
                {
                    if (alarms[aCount].EndTime < alarms[aCount + 1].EndTime)
                    {
                        removeAlarms.Add(alarms[aCount]);
                    }
                    else
                    {
                        removeAlarms.Add(alarms[aCount + 1]);
                    }
                }
            }
            if (removeAlarms.Count > 0)
            {
                Logger.LogDebug("Duplicate alarms, removing {Removing} item(s)", removeAlarms.Count);
                foreach (var removeAlarm in removeAlarms)
                {
                    alarms.Remove(removeAlarm);
                }
            }

            // Make all alarms start at the same time as a prebuffer sequence and set the trigger time to event start time
            if (alarms.Count > 0)
            {
                // Video sequences are searched over the span from the first alarm's start to the
                // last alarm's end, capped at 32767 entries.
                var startTime = alarms.First().StartTime;
                var endTime = alarms.Last().EndTime;
                var prebufferSequences = MediaStorageReader.GetSequences
                   (RequestMediaDataType.Video, RequestMediaSearchCriteria.MovedTimeForward, startTime, endTime, 32767);
                prebufferSequences.Sort(new SequenceEntryComparer());
                foreach (var alarm in alarms)
                {
                    // Each alarm's trigger time becomes the start of the first video sequence, in
                    // sorted order, that begins within the alarm's own start and end (both
                    // inclusive); with none, it is the alarm's start.
                    var videoSequence =
                        prebufferSequences.FirstOrDefault(m => alarm.StartTime <= m.StartTime && m.StartTime <= alarm.EndTime);
                    if (videoSequence != null)
                        alarm.TriggerTime = videoSequence.StartTime;
                    else
                        alarm.TriggerTime = alarm.StartTime;
                }
            }

            StringBuilder content = new StringBuilder();
            content.Append("<alarms>");
            foreach (SequenceEntry alarm in alarms)
            {
                // Times are written as epoch values from ConvertEpochTime in invariant culture,
                // and numImages is always the literal "?".
                content.Append("<alarm startTime=\"");
                content.Append(ConvertEpochTime.DateTime2EpochTime(alarm.StartTime).ToString(CultureInfo.InvariantCulture));
                content.Append("\" alarmTime=\"");
                content.Append(ConvertEpochTime.DateTime2EpochTime(alarm.TriggerTime).ToString(CultureInfo.InvariantCulture));
                content.Append("\" endTime=\"");
                content.Append(ConvertEpochTime.DateTime2EpochTime(alarm.EndTime).ToString(CultureInfo.InvariantCulture));
                content.Append("\" numImages=\"?\"");
                content.Append("/>");
            }
            content.Append("</alarms>");

            // Log get sequences requested
            if ((alarms.Count > 0) && (_device != null))
            {
                // An audit entry is written only when some alarm was found and a device is set;
                // the user name stays null when there is no session token.
                String username = _activeSTI?.Identity.DomainAccountName;
                DateTime firstTime = alarms.First().StartTime;
                DateTime lastTime = alarms.Last().EndTime;
                LogEntryAudit logEntry = LogEntryAuditFactory.AuditRecordingSequencesRequested(
                    _requestedFeedId, _device.Name, (int)alarms.Count, firstTime, lastTime,
                    RecorderInfo.DisplayName, username, _connection.RemoteIPAddress);
                _recorderEnvironment.LogManager.AddLogEntry(logEntry);

                _recorderEnvironment.AuditAndSystemLogger.Log(
                    LogEntryId.AuditRecordingSequencesRequested,
                    _requestedFeedId,
                    _device.Name,
                    RecorderInfo.DisplayName,
                    ResourceType.Device,
                    SourceType.Recorder,
                    _connection.RemoteIPAddress,
                    username,
                    AuditType.Browsing,
                    AccessGranted.Granted,
                    () => VideoOS.Common.Integration.Properties.LogDefinitions.AuditRecordingSequencesRequested,
                    alarms.Count.ToString(CultureInfo.InvariantCulture), firstTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), lastTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));
            }

            // The alarms element is written even when empty, so an empty list is a normal reply.
            WriteMethodResponse(requestId, "alarms", content.ToString());
        }

        /// <summary>
        /// Without an explicit size, quality and width come from the combined compression value,
        /// with the width starting at the GOP's first-frame width; if that conversion returns false
        /// the result is null and callers must handle it.
        /// </summary>
        private static JpegWithTime ConvertToJpeg(ILiveTranscoder transcoder, ISimpleVideoAnalysis videoAnalysis, GenericFrame frame, int compressionRate, TranscodeSize transcodeSize)
        {
            JpegWithTime jpeg = null;
            if (transcodeSize == null)
            {
                int newQuality;
                VideoFrameInfo videoFrameInfo = videoAnalysis.FindVideoFrameInfo(frame.ParentGop.GetFrame(0));
                Double newWidth = videoFrameInfo.Width;
                if (ConvertCompoundCompressionRateParameter(compressionRate, ref newWidth, out newQuality))
                    jpeg = transcoder.ConvertToJpeg(frame.ParentGop, frame.FrameIndex, newQuality, newWidth, null, videoFrameInfo, false);
            }
            else
            {
                jpeg = transcoder.ConvertToJpeg(frame.ParentGop, frame.FrameIndex, transcodeSize.Width, transcodeSize.Height, transcodeSize.KeepAspectRatio, transcodeSize.AllowUpsizing, null, false);
            }
            return jpeg;
        }

        /// <summary>
        /// Same choice as the live overload but through the browse transcoder, returning a plain
        /// shared buffer rather than a JPEG with its own timestamp.
        /// </summary>
        private static ReadOnlySharedBuffer ConvertToJpeg(IBrowseTranscoder transcoder, ISimpleVideoAnalysis videoAnalysis, GenericFrame frame, int compressionRate, TranscodeSize transcodeSize)
        {
            ReadOnlySharedBuffer jpeg = null;
            if (transcodeSize == null)
            {
                int newQuality;
                VideoFrameInfo videoFrameInfo = videoAnalysis.FindVideoFrameInfo(frame.ParentGop.GetFrame(0));
                Double newWidth = videoFrameInfo.Width;
                if (ConvertCompoundCompressionRateParameter(compressionRate, ref newWidth, out newQuality))
                    jpeg = transcoder.ConvertToJpeg(frame.ParentGop, frame.FrameIndex, newQuality, newWidth, null, videoFrameInfo);
            }
            else
            {
                jpeg = transcoder.ConvertToJpeg(frame.ParentGop, frame.FrameIndex, transcodeSize.Width, transcodeSize.Height, transcodeSize.KeepAspectRatio, transcodeSize.AllowUpsizing, null);
            }
            return jpeg;
        }

        /// <summary>
        /// Every XML reply in this class goes through here, so changing the envelope affects all
        /// methods at once.
        /// </summary>
        public void WriteMethodResponse(string requestId, string methodName, string content)
        {
            /*
             *  <?xml version="1.0" encoding="UTF-8"?> 
             *  <methodresponse> 
             *   <requestid>2</requestid> 
             *   <methodname>[[[ name ]]]</methodname> 
             *   ... 
             *  </methodresponse> 
             */

            StringBuilder builder = new StringBuilder(256);
            builder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            builder.Append("<methodresponse>");
            builder.Append("<requestid>");
            // Only the echoed request ID is XML-escaped; methodName is written as is.
            builder.Append(System.Security.SecurityElement.Escape(requestId));
            builder.Append("</requestid>");
            builder.Append("<methodname>");
            builder.Append(methodName);
            builder.Append("</methodname>");
            // content is appended verbatim, so callers must pass a well-formed XML fragment; null
            // gives an envelope with just requestid and methodname, which is how refusals are
            // sent.
            if (content != null)
            {
                builder.Append(content);
            }

            builder.Append("</methodresponse>");
            // The blank line after the closing tag ends the reply on the connection.
            builder.Append("\r\n\r\n");
            _connection.WriteUtf8(builder.ToString());
        }

        /// <summary>
        /// Runs the checks in a fixed order under _privacyMaskLock (device permission, data
        /// security, privacy mask, live restriction) and sends the frame, a JPEG or a restricted
        /// image; AuditLogLive receives the final decision.
        /// </summary>
        internal void WriteLiveResponse(string requestId, GenericFrame frame, bool transcodeToJpeg, ILiveTranscoder liveTranscoder, ISimpleVideoAnalysis videoAnalysis, int liveCompressionRate)
        {
            bool allowedToView = false;
            // The lock keeps _lastPrivacyMaskHasMaskDefined consistent between frames of the same
            // connection.
            lock (_privacyMaskLock)
            {
                // Check if the user has view permission on ALL.
                bool nonPmOnViewCheck;
                // nonPmOnViewCheck is an out value of the permission check and decides on its own
                // whether the connection is closed.
                allowedToView = _recorderEnvironment.SecurityProvider.IsAllowedOnDevice(_activeSTI, _deviceSecurityLive, _requestedFeedId, out nonPmOnViewCheck);
                // Closing is only signalled; this frame is still processed and, if not allowed,
                // answered with restricted data.
                if (nonPmOnViewCheck)
                    _connection.SignalClose(); // close connection when user has no permission for this operation
                // If the client does not support data restriction but the server does, check if client user has permission to view data even if restricted.
                if (allowedToView)
                    allowedToView = _dataSecurityExtension.IsAllowedLive(_activeSTI.Identity.MemberOfRoles, frame.Timestamp);

                // Check if the device has a PrivacyMask for the frame and if user has permissions to view it.
                PrivacyMaskConfiguration privacyMask = null;
                // A null from FindMaskIfChanged leaves _lastPrivacyMaskHasMaskDefined unchanged,
                // so the state of the previous mask still applies.
                if ((allowedToView) && (_privacyMaskSearch != null))
                {
                    privacyMask = _privacyMaskSearch.FindMaskIfChanged(frame.Timestamp);
                    // A client without privacy-mask support may only view when the configuration
                    // allows it or the last known mask has no mask area defined.
                    if (_clientCapPrivacyMask == false && _recorderEnvironment.RecorderConfig.WebServer.AllowConnectIfPrivacyMaskNotSupported == false)
                    {
                        if (privacyMask != null) _lastPrivacyMaskHasMaskDefined = privacyMask.IsMaskDefined;
                        allowedToView = !_lastPrivacyMaskHasMaskDefined;
                    }
                }

                // Check if any data restriction is in place if it should be considered (client is expected to take care of it in error cases).
                Boolean restricted = false;
                // When live data is restricted, a separate restricted-live permission is needed,
                // and the restricted flag is passed on to the substitute image.
                if (allowedToView && (_restrictedMediaSearch.IsLiveRestricted))
                {
                    allowedToView = _recorderEnvironment.SecurityProvider.IsAllowedOnDeviceLiveOnly(_activeSTI, _deviceSecurityLiveRestricted, _requestedFeedId);
                    restricted = true;
                }

                if (allowedToView)
                {
                    if (transcodeToJpeg)
                    {
                        // When the JPEG conversion returns null, nothing is written for this frame
                        // and no counters change.
                        using (JpegWithTime jpegAndTime = ConvertToJpeg(liveTranscoder, videoAnalysis, frame, liveCompressionRate, _transcodeSize))
                        {
                            if (jpegAndTime != null)
                            {
                                // The check is repeated with the JPEG's own timestamp, since it
                                // can differ from the source frame's.
                                allowedToView = _dataSecurityExtension.IsAllowedLive(_activeSTI.Identity.MemberOfRoles, jpegAndTime.Timestamp);
                                if (allowedToView)
                                {
                                    // Write (OK) 
                                    WriteLiveDataToStream(requestId, jpegAndTime.Timestamp, jpegAndTime.JpegData, false, privacyMask);
                                    IncLivePerformanceCounters(jpegAndTime.JpegData.Length);
                                }
                                else
                                {
                                    // Live restricted, but client have asked for image data. Filter is unnecessary (empty mask), but code will be fine with this.
                                    privacyMask = _privacyMaskSearch?.FindEmptyMask();
                                    // A restricted image after a failed JPEG-time check is built
                                    // with the restriction flag false, unlike the earlier denial
                                    // path.
                                    using (ReadOnlySharedBuffer restrictedImage = RestrictedData(jpegAndTime.Timestamp, frame.SequenceNumber, false))
                                    {
                                        // Write (image is restricted) 
                                        WriteLiveDataToStream(requestId, jpegAndTime.Timestamp, restrictedImage, true, privacyMask);
                                        IncLivePerformanceCounters(restrictedImage.Length);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Write (OK)
                        IReadOnlyBuffer frameData = frame.FrameDataView;
                        // Without transcoding, the original encoded frame bytes are sent
                        // unchanged.
                        WriteLiveDataToStream(requestId, frame.Timestamp, frameData, false, privacyMask);
                        IncLivePerformanceCounters(frameData.Length);
                    }
                }
                else
                {
                    // Write (restricted)
                    privacyMask = _privacyMaskSearch?.FindEmptyMask();
                    // Denied frames are still answered, with an image from RestrictedData and an
                    // empty privacy mask, so the client sees a result for each frame.
                    using (ReadOnlySharedBuffer restrictedImage = RestrictedData(frame.Timestamp, frame.SequenceNumber, restricted))
                    {
                        WriteLiveDataToStream(requestId, frame.Timestamp, restrictedImage, true, privacyMask);
                        IncLivePerformanceCounters(restrictedImage.Length);
                    }
                }
            }
            // Auditing happens outside the lock with whatever allowedToView ended up as after all
            // checks.
            AuditLogLive(allowedToView);
        }

        /// <summary>
        /// Writes one live message: text header lines, a blank line, the binary payload and a
        /// trailer of two CRLF pairs.
        /// </summary>
        private void WriteLiveDataToStream(string requestId, DateTime frameTime, IReadOnlyBuffer dataToStream, bool dataRestricted, PrivacyMaskConfiguration privacyMask)
        {
            // A null buffer writes nothing, with no header at all.
            if (dataToStream == null) return;

            string epochTime = ConvertEpochTime.DateTime2EpochTime(frameTime).ToString(CultureInfo.InvariantCulture);
            if (_connection.IsTraceEnabled)
            {
                string trace = string.Format(CultureInfo.InvariantCulture, "Live: {0:yyyy-MM-dd HH:mm:ss.fff} ({1})", frameTime, epochTime);
                _connection.TraceWriteDebug(trace);
            }

            var headerBuilder = new StringBuilder(512);
            // Header lines are name and value pairs, each ended by CRLF.
            headerBuilder.Append("ImageResponse" + "\r\n");
            headerBuilder.Append("RequestId" + ": " + requestId + "\r\n");
            if (privacyMask != null)
            {
                // The mask is converted for the privacy-mask version the client announced.
                string transformedPrivacyMask = PrivacyMaskTransportConverter.Transform(_clientCapPrivacyMaskVersion, privacyMask);
                headerBuilder.Append("PrivacyMask" + ": " + transformedPrivacyMask + "\r\n");
            }
            // The Restriction line is sent only to clients that announced data-restriction
            // support, as "time" or "none".
            if (this._clientCapDataRestriction)
            {
                headerBuilder.Append("Restriction" + ": " + (dataRestricted ? "time" : "none") + "\r\n");
            }
            // Prev and Next are always 0 here; only Current carries the frame's epoch time.
            headerBuilder.Append("Prev" + ": 0" + "\r\n");
            headerBuilder.Append("Current" + ": " + epochTime + "\r\n");
            headerBuilder.Append("Next" + ": 0" + "\r\n");
            // Content-length is the payload's Length, which the client needs to know where the
            // binary data ends.
            headerBuilder.Append("Content-length: " + dataToStream.Length.ToString(CultureInfo.InvariantCulture) + "\r\n");
            headerBuilder.Append("Content-type: application/x-genericbytedata-octet-stream\r\n\r\n");

            string trailer = "\r\n\r\n";

            // Header, payload and trailer are handed to the connection together in one call.
            _connection.WriteDataResponseAscii(headerBuilder.ToString(), dataToStream, trailer);
        }
    }
}
