/*
 * Sends a stream to the recording server as a series of HTTP POSTs, one per chunk, to an address
 * built from the connection endpoint and the stream id. StartUpload picks a chunk size from the
 * network type and runs a background loop that reads a chunk, begins the request and blocks on a
 * per-chunk wait handle. OnGetRequestStream writes a binary frame header and the chunk, and
 * OnGetResponse sets the handle only on HTTP 200. Progress, failure and success are reported
 * through events, and CancelUpload stops the loop before its next read.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel.Binary;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.File
{
    public class UploadData : IDisposable, IDisposableQuiet
    {
        private bool _disposed;
        /// <summary>
        /// Longest time the upload loop waits for one chunk's response before reporting failure and
        /// stopping.
        /// </summary>
        private readonly TimeSpan _maxTransmitionDelay = new TimeSpan(0, 2, 0);

        /// <summary>
        /// File or photo stream that should be send to the Recording Server.
        /// </summary>
        private Stream _stream;

        private readonly Connection.Connection _connection;
        private readonly string _webAddress;
        private readonly Guid _streamId;
        private readonly Guid _exportId;
        /// <summary>
        /// Index of the chunk being sent; the callback puts it in the header's FrameCount, and the
        /// loop increments it only after that chunk's wait ends.
        /// </summary>
        private int _chunkNumber;
        /// <summary>
        /// Set by CancelUpload; the loop checks it before each read, and OnError checks it so a
        /// canceled upload raises no UploadFailed.
        /// </summary>
        private bool _canceled;
        /// <summary>
        /// Becomes true when the chunk being sent reaches the end of the stream, so OnSuccess
        /// raises UploadSuccessful only for the final chunk's 200 response.
        /// </summary>
        private bool _sendingLastChunk;

        /// <summary>
        /// Event invoked when upload fails.
        /// </summary>
        public event Action UploadFailed;

        /// <summary>
        /// Event invoked when the upload progress changes.
        /// </summary>
        public event Action<double> ProgressChanged;

        /// <summary>
        /// Event invoked when video frame footage is uploaded.
        /// </summary>
        public event Action UploadSuccessful;

        internal UploadData(RequestFootageStreamResponse response, Connection.Connection connection)
        {
            _disposed = false;

            _connection = connection;
            var endPoint = (IConnectionEndPoint)_connection;
            // The scheme follows the endpoint channel type, http for ChannelTypes.Http and https
            // for anything else, followed by address, port, a fixed path and the stream id.
            _webAddress = (endPoint.ChannelType == ChannelTypes.Http ? "http" : "https") +
                               "://" + endPoint.IpAddress + ":" + endPoint.Port +
                               "/MeltaLioMobile/Stream/" + response.StreamId + "/";

            _streamId = response.StreamId;
            _exportId = response.ExportId;
        }

        /// <summary>
        /// Only records the first call; the flags do not change what it does.
        /// </summary>
        protected void Dispose(bool disposing, bool quiet)
        {
            if (!_disposed)
            {
                _disposed = true;
            }
        }

        /// <summary>
        /// Uploads video frame footage.
        /// </summary>
        /// <param name="stream">Footage entry data.</param>
        /// <param name="connectionType">Type of network connection.</param>
        public void StartUpload(Stream stream, ConnectionType connectionType)
        {
            _stream = stream;

            // Faster connection types get larger chunks, from 16384 bytes for EDGE up to 524288
            // for Wireless; any other type keeps 8192.
            var chunkSize = 8192;
            switch (connectionType)
            {
                case ConnectionType.EDGE: chunkSize = 16384; break;
                case ConnectionType.ThreeG: chunkSize = 32768; break;
                case ConnectionType.HSDPA: chunkSize = 65536; break;
                case ConnectionType.HSPAPlus: chunkSize = 131072; break;
                case ConnectionType.LTE: chunkSize = 262144; break;
                case ConnectionType.Wireless: chunkSize = 524288; break;
            }

            // A null or empty stream starts nothing and raises no event, and the method returns at
            // once in every case because the loop runs on a task.
            if (stream != null && stream.Length > 0)
            {
                // One buffer is reused for every read; each chunk is copied out of it before its
                // request starts.
                var buffer = new byte[chunkSize];
                var totalBytesSend = 0;
                Task.Factory.StartNew(() =>
                {
                    _chunkNumber = 0;
                    int bytesRead;

                    // The loop ends on cancel or when Read returns zero at the end of the stream.
                    while (!_canceled && ((bytesRead = _stream.Read(buffer, 0, chunkSize)) > 0))
                    {
                        // read stream by chunks...
                        try
                        {
                            var request = (HttpWebRequest)WebRequest.Create(_webAddress);

                            request.Method = "POST";
                            request.ContentType = "application/octet-stream";

                            // Take and ToArray copy only the bytes read, so a short final chunk is
                            // sent at its real length.
                            var requestParams = new RequestStreamParams
                            {
                                Request = request,
                                Data = buffer.Take(bytesRead).ToArray(),
                                AllDone = new ManualResetEvent(false)
                            };

                            // Example: a 100000-byte stream over ThreeG is read as 32768, 32768,
                            // 32768 and 1696 bytes; at the fourth, 98304 plus 1696 equals the
                            // length, so it is marked last.
                            if (totalBytesSend + bytesRead >= stream.Length)
                            {
                                _sendingLastChunk = true;
                            }

                            // The request proceeds through OnGetRequestStream and OnGetResponse;
                            // the loop waits on the handle, so only one chunk is in flight and
                            // chunks reach the server in order.
                            request.BeginGetRequestStream(OnGetRequestStream, requestParams);

                            var waitHandle = requestParams.AllDone;
                            if (waitHandle != null)
                            {
                                // The handle is set only when the response is 200; an error in a
                                // callback does not set it, so the loop sees that failure when
                                // this wait expires after two minutes.
                                if (waitHandle.WaitOne(_maxTransmitionDelay))
                                {
                                    totalBytesSend += bytesRead;
                                    if(ProgressChanged != null)
                                    {
                                        // Percentage of the stream confirmed so far; in the
                                        // example above the first chunk reports 32.768.
                                        ProgressChanged((totalBytesSend / (double) _stream.Length) * 100);
                                    }
                                }
                                else
                                {
                                    OnError(null);
                                    return;
                                }

                                waitHandle.Dispose();
                            }

                            ++_chunkNumber;
                        }
                        catch (Exception e)
                        {
                            Logger.Instance.Log(LogContent.Error, "UploadData.StartUpload.Thread", e.Message);
                            // Any exception from reading or starting a request ends the loop after
                            // logging and raising UploadFailed.
                            OnError(e);
                            return;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Cancels uploading video frame footage.
        /// </summary>
        public bool CancelUpload()
        {
            // A read already under way finishes; the flag stops the loop before the next chunk.
            _canceled = true;

            // Returns true only when the server supports investigations and deleting the export by
            // its id reports NoError within 30 seconds; otherwise false, though the upload still
            // stops.
            return _connection.ServerFeatures.SupportsInvestigations &&
                   _connection.Investigations.DeleteInvestigation(_exportId, TimeSpan.FromSeconds(30)).ErrorCode ==
                   ErrorCodes.NoError;
        }

        /// <summary>
        /// Runs when the request stream is ready: writes the header, then the chunk bytes, closes
        /// the stream and begins reading the response.
        /// </summary>
        private void OnGetRequestStream(IAsyncResult asyncResultRequest)
        {
            try
            {
                var requestParams = (RequestStreamParams)asyncResultRequest.AsyncState;
                var request = requestParams.Request;
                var data = requestParams.Data;
                var waitHandle = requestParams.AllDone;

                //establish connection and send headers
                var postStream = request.EndGetRequestStream(asyncResultRequest);

                // The header carries the stream id, the chunk index as frame count, the chunk
                // length, the current UTC time and a fixed 36-byte header size.
                var mainHeader = new MainHeader
                {
                    VideoID = _streamId,
                    FrameCount = (uint)_chunkNumber,
                    FrameSizeBytes = (uint)data.Length,
                    TimeStampUtcMs = (ulong)TimeConverter.ToLong(DateTime.UtcNow),
                    HeaderSizeBytes = 36,
                    HeaderExtensionFlags = 0
                };

                // Serialized at MainHeader.StandardHeaderSize with BinaryFrameInvertor.Invert
                // applied, and written ahead of the payload.
                var mainHeaderArray = BinaryFrameHeaderHelper.Instance.WriteStruct(mainHeader, MainHeader.StandardHeaderSize, BinaryFrameInvertor.Invert);
                postStream.Write(mainHeaderArray, 0, mainHeaderArray.Count());

                postStream.Write(data, 0, data.Count());

                // The request body is closed before BeginGetResponse is called.
                postStream.Dispose();
                request.BeginGetResponse(OnGetResponse, requestParams);
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "UploadData.OnGetRequestStream", ex.Message);
                OnError(ex);
            }
        }

        /// <summary>
        /// Completes the response and passes the chunk's handle to OnSuccess only on status 200;
        /// other statuses and exceptions go to OnError.
        /// </summary>
        private void OnGetResponse(IAsyncResult asyncResultResponse)
        {
            EventWaitHandle result = null;
            try
            {
                var requestParams = (RequestStreamParams)asyncResultResponse.AsyncState;
                var request = requestParams.Request;
                var waitHandle = requestParams.AllDone;
                result = waitHandle;

                // End the operation
                var response = (HttpWebResponse)request.EndGetResponse(asyncResultResponse);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    OnSuccess(waitHandle);
                }
                else
                {
                    OnError(null);
                }

                response.Dispose();
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "UploadData.OnGetResponse", ex.Message);
                OnError(ex);
            }
        }

        private void OnError(Exception exception)
        {
            if (UploadFailed != null && !_canceled)
                UploadFailed();

            // Passes no handle, so nothing here wakes the upload loop.
            EndTheTransmision(null);
        }

        private void OnSuccess(EventWaitHandle waitHandle)
        {
            try
            {
                // Earlier chunks only release the loop; a handler exception is logged so the
                // handle is still set afterwards.
                if (_sendingLastChunk && UploadSuccessful != null)
                {
                    UploadSuccessful();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "UploadData.OnSuccess", ex.Message);
            }

            EndTheTransmision(waitHandle);
        }

        /// <summary>
        /// Setting the handle releases the upload loop to count progress and read the next chunk;
        /// null is ignored.
        /// </summary>
        private void EndTheTransmision(EventWaitHandle waitHandle)
        {
            try
            {
                if (waitHandle != null)
                {
                    waitHandle.Set();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.Log(LogContent.Error, "UploadData.EndTheTransmision", ex.Message);
            }
        }

        public void Dispose()
        {
            DisposeInternal(true, false);
        }

        private void DisposeInternal(bool disposing, bool quiet)
        {
            Dispose(disposing, quiet);
            // Finalization is suppressed after the dispose call.
            GC.SuppressFinalize(this);
        }

        public void DisposeQuiet()
        {
            DisposeInternal(true, true);
        }

        #region Nested type: RequestStreamParams
        /// <summary>
        /// Passed as AsyncState so both callbacks reach the same request, chunk copy and wait
        /// handle.
        /// </summary>
        private class RequestStreamParams
        {
            public HttpWebRequest Request { get; set; }
            public byte[] Data { get; set; }
            public EventWaitHandle AllDone { get; set; }
        }
        #endregion
    }
}
