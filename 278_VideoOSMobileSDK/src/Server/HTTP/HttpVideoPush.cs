/*
 * Uploads pushed video frames over HTTP or HTTPS. Each SendFrame makes one POST to an address
 * built from the endpoint, the alias extension and the video id, with a body written by a
 * BinaryVideoPush, and waits for the reply only to close it. HttpVideoPush and HttpSecureVideoPush
 * differ only in the scheme they pass to the base class. PushVideo's queue thread is what feeds
 * frames in.
 */
using System;
using System.Linq;
using System.IO;
using System.Net;
using System.Xml.Serialization;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Utilities;

// Do not change the namespace even though the file is being moved
namespace VideoOS.Mobile.SDK.Server.HTTP
{
    class HttpVideoPushBase : IPushVideoSub, IDisposable
    {
        private bool _disposed;
        private readonly RequestStreamResponseUpload _response;
        private readonly string _extension;
        private readonly string _webAddress;
        private readonly BinaryVideoPush _binaryVideoPush;

        public HttpVideoPushBase(RequestStreamResponseUpload response, string extension, IConnectionEndPoint endPoint, string protocol)
        {
            _disposed = false;

            _response = response;
            _extension = extension;

            // One address per video: scheme, host, port, extension, the VideoID and a trailing
            // slash.
            _webAddress = protocol + endPoint.IpAddress + ":" + endPoint.Port + "/" + _extension + "/" + 
                _response.VideoID.ToString() + "/" ;
            // Kept for the object's lifetime so that the header frame counter keeps rising across
            // SendFrame calls.
            _binaryVideoPush = new BinaryVideoPush(_response.VideoID);
        }

        public void SendFrame(PushVideoFrame frame)
        {
            try
            {
                // create request
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(_webAddress);
                // A new request is made for every frame; its body is the binary header followed by
                // the frame bytes.
                webRequest.Method = "POST"; // Post goes here..
                webRequest.ContentType = "image/jpeg";

                //This gets the writable request stream
                using (Stream newStream = webRequest.GetRequestStream())
                {

                // push stream to HTTP Server
                _binaryVideoPush.Send(frame, newStream, null);

                //Close the Stream Object.
                newStream.Close();
                }

                //Take the response from the server as a HttpWebResponse.
                HttpWebResponse webResponse = (HttpWebResponse) webRequest.GetResponse();

                //Close this Response.
                webResponse.Close();
            }
            catch (Exception ex)
            {
                // Any failure is logged and that frame is dropped; the next call tries again with
                // a fresh request.
                VideoOS.Mobile.Log.Log.Error("HttpVideo.Run", ex.Message);
            }

        }
        public void Dispose()
        {
        }
    }


    class HttpVideoPush : HttpVideoPushBase
    {
        public HttpVideoPush(RequestStreamResponseUpload response, string extension, IConnectionEndPoint endPoint)
            : base(response, extension, endPoint, "http://")
        {
        }
    }

    class HttpSecureVideoPush : HttpVideoPushBase
    {
        public HttpSecureVideoPush(RequestStreamResponseUpload response, string extension, IConnectionEndPoint endPoint)
            : base(response, extension, endPoint, "https://")
        {
        }
    }
}
