/*
 * Serves live video read from an HTTP URL. It does this by handing three callbacks to a
 * CycleTaskMember: InitProcessing opens a GET request, TaskFunc reads the response stream into a
 * fixed buffer, and DenitProcessing closes the stream. Start and Stop only pass the request on to
 * that task object. Each chunk is sent out through OnData as a single VideoData. Its time window
 * starts at the moment the chunk is sent out.
 */
using System;
using System.Net;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.VideoChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.VideoSource;

namespace VideoOS.Mobile.Server.Service.VideoSource
{
    internal class UrlLiveSource : IRsStream<VideoData>, IRsControl
    {
        private readonly string _urlWebAddress;

        private readonly CycleTaskMember _processingTask;

        private HttpWebResponse _response;
        private System.IO.Stream _streamResponse;
        readonly byte[] _buffer = new byte[BufferSize];
        /// <summary>
        /// The limit is half the buffer, and it is checked after every read. So the buffer is not
        /// yet full when the chunk is sent out.
        /// </summary>
        private const int BufferHalfSize = 1*1024*1024;
        private const int BufferSize = 2*1024*1024;
            
        private void InitProcessing()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_urlWebAddress);
            request.Method = "GET";
            request.ContentLength = 0;
            _response = (HttpWebResponse)request.GetResponse();
            _streamResponse = _response.GetResponseStream();
        }

        private void DenitProcessing()
        {
            _streamResponse.Close();
            _response.Close();
        }

        private void TaskFunc()
        {
            int bufferFillSize = 0;
            DateTime lastFrameTime = DateTime.UtcNow;
            while (_processingTask.IsCycling)
            {
                // Reading continues at the current fill level, into whatever room is left in the
                // buffer.
                int bytesRead = _streamResponse.Read(_buffer, bufferFillSize, BufferSize - bufferFillSize);
                bufferFillSize += bytesRead;
                // The chunk is sent out after 1 MiB has been gathered, at end of stream (a read of
                // 0 bytes), or after 250 ms. For example, three reads of 400 KiB give 1200 KiB,
                // which is past 1024 KiB, so the chunk goes out on the third read.
                if(bufferFillSize >= BufferHalfSize || bytesRead == 0 || DateTime.UtcNow - lastFrameTime > TimeSpan.FromMilliseconds(250))
                {
                    DateTime nowTime = DateTime.UtcNow;
                    // The handler is copied to a local first, so it cannot turn null between the
                    // check and the call.
                    var onDataTmp = OnData;
                    // Only the filled part of the buffer, bytes 0 to bufferFillSize, goes into the
                    // content. The end time is set to 15 ms after the begin time.
                    onDataTmp?.Invoke(new [] {new VideoData {Content = _buffer.SubArray(0, bufferFillSize), 
                        StreamType = StreamParamsHelper.StreamType.New,
                        BeginTimeUtc = nowTime,
                        EndTimeUtc = nowTime.AddMilliseconds(15)}});
                    break;
                }
              
            }
          
  

        }

        public UrlLiveSource(string urlWebAddress)
        {
            _urlWebAddress = urlWebAddress;
            _processingTask = new CycleTaskMember(TaskFunc, InitProcessing, DenitProcessing, 10);
        }


        public bool CreateRsChannel()
        {
            return true;
        }

        public bool InitRsChannel()
        {
            return true;
        }

        public bool CloseRsChannel()
        {
            Stop();
            return true;
        }

        public OnStreamData<VideoData> OnData { get; set; }

        public Mobile.VideoSource.OnEventData OnEvent { get; set; }

        public Mobile.VideoSource.OnFailCallback OnFail { get; set; }

        #region Implementation of IRsControl

        public bool IsPaused { get; set; }

        public void Start()
        {
            _processingTask.StartTask();
        }

        public void Stop()
        {
            _processingTask.SignalTaskToStop();
        }

        public Portable.MetaChannel.CommEntries.ConnectionQuality GetInputConnectionQuality()
        {
            // The quality values are fixed and are not measured from the stream.
            return new Portable.MetaChannel.CommEntries.ConnectionQuality {BandwidthInKB = 1,FPSInTausents = 1};
        }

        #endregion
        
    }
}
