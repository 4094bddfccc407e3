/*
 * Performs one command round trip. Run serializes a CommunicationEntry to UTF-8 XML in a fixed
 * buffer and POSTs it without the byte order mark, with the _bytesEOC terminator appended. It then
 * streams the reply back into the same buffer for a CommandsSeparator, which raises OnNewMessage
 * once per complete entry.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Log;

namespace VideoOS.Mobile.SDK.Server.HTTP
{
    class HttpEntry
    {
        #region variables

        private readonly string _webAddress;
        private readonly CommunicationEntry _entry;
        private readonly Connection.OnReceivedResponse _onResponse;

        private readonly ByteBuffer _buffer;
        private readonly XmlSerializer _serializer;
        private readonly byte[] _bytesEOC;

        private readonly CommandsSeparator _commSeparator;

        #endregion

        public HttpEntry(string webAddress, CommunicationEntry entry, Connection.OnReceivedResponse onResponse)
        {
            _webAddress = webAddress;
            _entry = entry;
            _onResponse = onResponse;

            // The serialized request must fit in this buffer. A larger one makes the fixed-size
            // MemoryStream throw, which is caught and only logged.
            _buffer = new ByteBuffer(0x100000);
            _serializer = new XmlSerializer(typeof (CommunicationEntry));
            _bytesEOC = new byte[] {13, 10, 13, 10};

            _commSeparator = new CommandsSeparator(true); //HTTP
            _commSeparator.MessageEvent += OnNewMessage;
        }
        private void OnNewMessage(CommunicationEntry response)
        {
            if (_onResponse != null)
                _onResponse(response);
        }

        public void Run()
        {
            try
            {
                Stream memStream = new MemoryStream(_buffer.data, 0, _buffer.data.Length);
                XmlTextWriter xtw = new XmlTextWriter(memStream, Encoding.UTF8);
                byte[] byteOrderMarkUtf8 = Encoding.UTF8.GetPreamble();

                _serializer.Serialize(xtw, _entry);

                // create request
                HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create(_webAddress);

                webRequest.Method = "POST"; // Post goes here..
                webRequest.ContentType = "text/xml";
                // Example: if serialization ends at position 503 and the UTF-8 preamble is 3
                // bytes, there are 500 XML bytes plus 4 terminator bytes, so ContentLength is 504.
                webRequest.ContentLength = (int)memStream.Position - byteOrderMarkUtf8.Length + _bytesEOC.Length;

                //This gets the writable request stream
                using (Stream newStream = webRequest.GetRequestStream())
                {

                // Writing starts after the preamble, which matches the length declared above.
                newStream.Write(_buffer.data, byteOrderMarkUtf8.Length, (int)memStream.Position - byteOrderMarkUtf8.Length);

                newStream.Write(_bytesEOC, 0, _bytesEOC.Length);

                memStream.Close();

                //Close the Stream Object.
                newStream.Close();
                }
                // Emptied so that the response can be read into the buffer from the start.
                _buffer.Clear();

                //Take the response from the server as a HttpWebResponse.
                using (HttpWebResponse webResponse =
                    (HttpWebResponse) webRequest.GetResponse())
                {

                Stream socketStream = webResponse.GetResponseStream();

                int nread;
                // Each read lands at _buffer.end and takes up to _buffer.rest bytes. The separator
                // runs after every read because one read may hold part of an entry or several
                // entries.
                while ((nread = socketStream.Read(_buffer.data, _buffer.end, _buffer.rest)) != 0)
                {
                    _buffer.lenWritten += nread;
                    _commSeparator.ProcessBuffer(_buffer);
                }

                socketStream.Close();
                webResponse.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure ends the request with a log line only; no response callback is
                // raised.
                Log.Log.Error("HttpEntry.Run()", ex.Message);
            }
        }
    }
}
