/*
 * Serves a live push stream over one HTTP connection. HandleRequest checks the /live URL and
 * security token, then HandleRequestInternal registers a FeedDataHandler under the control id and
 * loops, writing multipart/x-mixed-replace parts. Each wake-up drains the handler's updated feeds
 * and sends media frames, each with a stats part, or I/O state as XML; after 10 seconds without a
 * signal it sends a keep-alive part instead. RegisteredControlChannels is a process-wide, locked
 * map from control id to the handler currently serving it, so other code can look that handler up.
 * Stop sets a volatile flag that the loop checks once per iteration.
 */
using System;
using System.Threading;
using System.Text.RegularExpressions;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Drivers;
using System.Globalization;
using VideoOS.Recorder.WebApi;
using System.Collections.Generic;

namespace VideoOS.Recorder.WebServer
{
    internal class LiveFeedHttpRequestHandler : IRequestHandler
    {
        private WebConnection _connection;
        private IRecorderEnvironment _recorderEnvironment;
        /// <summary>
        /// Written by Stop on another thread and read by the streaming loop, hence volatile.
        /// </summary>
        private volatile bool _stopped;
        private ManualResetEvent _stopEvent = new ManualResetEvent(false);


        public LiveFeedHttpRequestHandler(WebConnection connection, IRecorderEnvironment providers)
        {
            _connection = connection;
            _recorderEnvironment = providers;
        }

        /// <summary>
        /// Throws before writing anything if the reader is null or Stop was already called;
        /// otherwise it blocks in the streaming loop until the handler is stopped or a write
        /// throws.
        /// </summary>
        public void HandleRequest(IWebRequestReader requestReader)
        {
            if (requestReader == null)
            {
                throw new ArgumentNullException("requestReader");
            }

            if (_stopped)
            {
                throw new InvalidOperationException("Request handler has been stopped");
            }

            // The path contains ControlId, ClientId and SecurityToken. Parse them from the url.
            Guid controlId = Guid.Empty;
            // The parameters must appear in exactly this order; groups 2 and 6 hold the control id
            // and the token.
            Regex urlParser = new Regex(@"^/live\?(controlid)=(.*)&(clientid)=(.*)&(securitytoken)=(.*)");
            Match groups = urlParser.Match(requestReader.Url);
            try
            {
                // If the URL does not match, the group values are empty, so the Guid constructor
                // throws FormatException and the request ends as 400 Bad URL; a control id that is
                // not a Guid ends the same way.
                controlId = new Guid(groups.Groups[2].Value);
                string securityKey = groups.Groups[6].Value;
                if (!_recorderEnvironment.SecurityProvider.VerifySecurityToken(securityKey))
                {
                    // This is not a FormatException, so it passes the catch below and reaches the
                    // caller as a 400.
                    throw new WebHttpException(400, "Token invalid");
                }
            }
            catch (FormatException)
            {
                throw new WebHttpException(400, "Bad URL");
            }

            // Headers are read only after the URL and token have been accepted.
            requestReader.ReadMessageHeaders();

            // The comparison ignores case, so a value of keep-alive also qualifies.
            bool requestKeepALive = string.Equals(requestReader.MessageHeaders["Connection"], "Keep-Alive", StringComparison.OrdinalIgnoreCase);

            HandleRequestInternal(controlId, requestKeepALive);
        }

        private void HandleRequestInternal(Guid controlId, bool requestKeepALive)
        {
            // The handler starts with no feeds and is disposed when the loop returns or throws.
            using (FeedDataHandler handler = new FeedDataHandler(controlId, _recorderEnvironment.DeviceProvider, new FeedData[0]))
            {
                // Registering under the client-supplied control id lets other code find this
                // handler through RegisteredControlChannels.Get; a later request with the same id
                // replaces the mapping.
                RegisteredControlChannels.Register(controlId, handler);

                if (requestKeepALive)
                {
                    _connection.RequestKeepAlive();
                }

                // The boundary is declared and the first delimiter is sent right away, so each
                // part written later starts with its own headers and ends with the next delimiter.
                string responseHeaderString = "HTTP/1.0 200 OK\r\n" +
                                              "ControlID: " + handler.FeedId + "\r\n" +
                                              "Content-Type: multipart/x-mixed-replace;boundary=--myboundary\r\n\r\n" +
                                              "--myboundary\r\n";

                _connection.WriteUtf8(responseHeaderString);

                List<MediaInfo> mediaInfos = new List<MediaInfo>();

                // Left only through the stop check or an exception, for example from a failed
                // write.
                while (true)
                {
                    if (_stopped)
                        return;

                    // Waits up to 10000 ms; a timeout leads to a keep-alive part, so an idle
                    // client still gets data at least every 10 seconds.
                    var messageResult = WaitHandle.WaitAny(handler.EventHandles, 10000, false);

                    try
                    {
                        if (messageResult != System.Threading.WaitHandle.WaitTimeout)
                        {
                            // Only a signal on the first handle leads to sending; a signal on any
                            // other index is consumed with nothing written.
                            if (messageResult == 0)
                            {
                                List<FeedData> updatedFeeds = handler.GetUpdatedFeedsAndClear();
                                for (int index = 0; index < updatedFeeds.Count; index++)
                                {
                                    var feedData = updatedFeeds[index];

                                    if (feedData is MediaFeedData)
                                    {
                                        mediaInfos.Clear();
                                        var mediaFeedData = feedData as MediaFeedData;
                                        // The lock keeps the frame and LastFrameIndex consistent
                                        // while frames are collected; sending happens only after
                                        // it is released, so no network write runs inside the
                                        // lock.
                                        lock (mediaFeedData)
                                        {
                                            if (mediaFeedData.Frame == null)
                                            {
                                                // Moves on to the next updated feed; leaving the
                                                // block releases the lock.
                                                continue;
                                            }
                                            // Catches up on every frame since the last one sent:
                                            // with LastFrameIndex 5 and a current FrameIndex of 8,
                                            // frames 6 and 7 come from the parent GOP, 8 is the
                                            // current frame itself, and LastFrameIndex ends at 8.
                                            // If the index has not advanced, nothing is sent.
                                            while (mediaFeedData.Frame.FrameIndex > mediaFeedData.LastFrameIndex)
                                            {
                                                var frame = mediaFeedData.Frame.FrameIndex == mediaFeedData.LastFrameIndex + 1
                                                    ? mediaFeedData.Frame
                                                    : mediaFeedData.Frame.ParentGop.GetGenericFrame(mediaFeedData.LastFrameIndex + 1);

                                                mediaFeedData.LastFrameIndex = frame.FrameIndex;
                                                var mediaInfo = new MediaInfo(frame, mediaFeedData.AverageFrameSize, mediaFeedData.ActualFps, mediaFeedData.RecPipe);
                                                // Taking a reference inside the lock keeps each
                                                // frame alive after the lock is released, until it
                                                // has been written.
                                                mediaInfo.Frame.IncrementReferenceCount();

                                                mediaInfos.Add(mediaInfo);
                                            }
                                        }

                                        if (mediaInfos.Count > 0)
                                        {
                                            try
                                            {
                                                foreach (var mediaInfo in mediaInfos)
                                                {
                                                    SendMediaData(mediaInfo, mediaFeedData.ID);
                                                }
                                            }
                                            finally
                                            {
                                                // Runs even if a send throws, so every reference
                                                // taken above is released and the list is empty for
                                                // the next feed.
                                                foreach (var mediaInfo in mediaInfos)
                                                {
                                                    mediaInfo.Frame.DecrementReferenceCount();
                                                }
                                                mediaInfos.Clear();
                                            }
                                        }
                                    }
                                    else if (feedData is IOFeedData)
                                    {
                                        var ioFeedData = feedData as IOFeedData;
                                        // I/O feeds need no reference counting; their current
                                        // state is formatted and written directly.
                                        SendIOChanges(ioFeedData.Data.IOState, ioFeedData.Data.StateChanged, ioFeedData.ID);
                                    }
                                }
                            }
                        }
                        else
                        {
                            SendKeepAlive();
                        }
                    }
                    catch (System.OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (System.Exception)
                    {
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// Writes one text/xml part holding the feed id, the IOState name and the changed flag;
        /// Content-Length is the character count of the XML string.
        /// </summary>
        private void SendIOChanges(IOState state, bool stateChanged, Guid feedId)
        {
            string stateString = state.ToString();

            string data = String.Format(CultureInfo.InvariantCulture,
                "<io><deviceid>{0}</deviceid><state>{1}</state><statechanged>{2}</statechanged></io>",
                feedId, stateString, stateChanged.ToString(CultureInfo.InvariantCulture));
            string header = "Content-Type: text/xml\r\n" +
                            "DeviceID: " + feedId + "\r\n" +
                            "Content-Length: " + data.Length.ToString(CultureInfo.InvariantCulture) + "\r\n\r\n";
            data = header + data + "\r\n" + "--myboundary\r\n";

            _connection.WriteUtf8(data);
        }
        /// <summary>
        /// The body is a fixed keepalive element with no DeviceID header, followed by the usual
        /// delimiter.
        /// </summary>
        private void SendKeepAlive()
        {
            string data = @"<keepalive/>";
            string header = "Content-Type: text/xml\r\n" +
                            "Content-Length: " + data.Length.ToString(CultureInfo.InvariantCulture) + "\r\n\r\n";
            data = header + data + "\r\n" + "--myboundary\r\n";

            _connection.WriteUtf8(data);
        }

        public void Close()
        {
        }

        /// <summary>
        /// Each frame becomes two parts written in one call: a text/xml feedstats part with the
        /// average frame size, actual fps and pipe values captured when the frame was collected,
        /// then the frame data as an octet-stream part whose Content-Length is the length of
        /// FrameDataView.
        /// </summary>
        private void SendMediaData(MediaInfo mediaInfo, Guid feedId)
        {
            var data = mediaInfo.Frame.FrameDataView;

            string statsData = String.Format(CultureInfo.InvariantCulture,
                "<feedstats><deviceid>{0}</deviceid><aveframesize>{1}</aveframesize><actualfps>{2}</actualfps><recpipe>{3}</recpipe></feedstats>",
                feedId, mediaInfo.AverageFrameSize, mediaInfo.ActualFps, mediaInfo.RecPipe);

            string statsHeader = "Content-Type: text/xml\r\n" +
                                 "DeviceID: " + feedId + "\r\n" +
                                 "Content-Length: " + statsData.Length.ToString(CultureInfo.InvariantCulture) +
                                 "\r\n\r\n";

            statsData = statsHeader + statsData + "\r\n" + "--myboundary\r\n";


            string header = statsData +
                            "DeviceID: " + feedId + "\r\n" +
                            "Content-Type: application/x-genericbytedata-octet-stream\r\n" +
                            "Content-Length: " + data.Length.ToString(CultureInfo.InvariantCulture) + "\r\n\r\n";

            string footer = "\r\n" + "--myboundary\r\n";

            _connection.WriteDataResponseUtf8(header, data, footer);
        }

        /// <summary>
        /// Sets the event and the flag and returns at once; the loop sees the flag only at the top
        /// of an iteration, after the current wait (up to 10 seconds) or send has finished.
        /// </summary>
        public void Stop(bool waitForTermination)
        {
            _stopEvent.Set();
            _stopped = true;
        }

        /// <summary>
        /// Always returns false, so no device id is ever matched to this handler.
        /// </summary>
        public bool IsHandlerForDevice(Guid idDevice)
        {
            return false;
        }
    }

    /// <summary>
    /// A process-wide map shared by all live-feed connections; every access locks the table, so
    /// registrations and lookups from different threads cannot interleave.
    /// </summary>
    internal static class RegisteredControlChannels
    {
        private static System.Collections.Hashtable controlChannels = new System.Collections.Hashtable();

        public static IFeedDataHandler Get(Guid ID)
        {
            lock (controlChannels)
            {
                // Returns null when no handler is registered for the id.
                return controlChannels[ID] as IFeedDataHandler;
            }
        }

        public static void Register(Guid ID, IFeedDataHandler handler)
        {
            lock (controlChannels)
            {
                if (!controlChannels.Contains(ID))
                {
                    controlChannels[ID] = handler;
                }
                else
                {
                    // When registering a second handler for the same device
                    // we simply overwrite the mapping, i.e. the last client 
                    // to open the html page will get the output.
                    controlChannels[ID] = handler;
                }
            }
        }

        /// <summary>
        /// Removes the entry only while it still points to this handler, so a handler that a newer
        /// registration has replaced cannot remove that newer one.
        /// </summary>
        public static void UnRegister(Guid ID, IFeedDataHandler handler)
        {
            lock (controlChannels)
            {
                if (controlChannels[ID] == handler)
                {
                    controlChannels.Remove(ID);
                }
            }
        }
    }
}
