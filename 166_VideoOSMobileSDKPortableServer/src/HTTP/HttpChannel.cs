/*
 * Sends one command entry per HTTP POST and turns the reply into response messages. HttpChannel
 * builds the base address and creates an HttpEntry for each command. That entry serializes the
 * command entry, optionally encrypts its command, appends the BytesEoc terminator and posts it.
 * The reply body goes to a command separator, whose message events flow through OnNewMessage to
 * the channel's OnResponse callback. Failures become ResultError responses on that same callback,
 * so callers get results and errors on one path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;
using VideoOS.Mobile.Portable.Encryption;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.Serializers;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Base;

namespace VideoOS.Mobile.SDK.Portable.Server.HTTP
{
    /// <summary>
    /// A container for functions related to sending and receiving messages from HttpChannel
    /// </summary>
    internal class HttpEntry
    {
        private readonly IHttpChannel _httpChannel;
        private readonly CommunicationEntry _entry;
        private readonly Command _command;
        private readonly CommandsSeparator _commSeparator;
        /// <summary>
        /// Blocks Run until the request body has been sent; it is set in GetRequestStreamCallback,
        /// not when the response arrives.
        /// </summary>
        private readonly ManualResetEvent _requestCompleted;

        private readonly IReadOnlyDictionary<string, string> _headers;
        private readonly MessageTypes _messageType;

        public const int MinimalBufferSize = 1024 * 2;
        public const int MaximalBufferSize = 1024 * 1024;

        public HttpEntry(IHttpChannel httpChannel, CommunicationEntry entry, IReadOnlyDictionary<string, string> headers, MessageTypes messageType)
        {
            _httpChannel = httpChannel;
            _entry = entry;
            // Captured here because encryption later nulls _entry.Command; ProcessHttpException
            // falls back to this copy when it builds an error response.
            _command = entry?.Command;
            _headers = headers ?? new Dictionary<string, string>();
            _messageType = messageType;

            // The separator is chosen by the same content type that is sent in the request header,
            // so it parses JSON or XML to match the message type.
            _commSeparator = CommandSeparatorFactory.CreateSeparator(HttpChannelHelper.ContentTypeFromMessageType(_messageType));
            _commSeparator.MessageEvent += OnNewMessage;

            _commSeparator.ChannelEncryption += GetChanelEncryption;
            _requestCompleted = new ManualResetEvent(false);
        }

        private Tuple<DHEncryption, bool> GetChanelEncryption(string chanelId)
        {
            // Gives the separator the channel's current encryption object together with whether
            // command encryption is required.
            return new Tuple<DHEncryption, bool>(_httpChannel.EncryptionGetter?.Invoke(), _httpChannel.ConnectionEncryptionProperties().RequireCommandEncryption);
        }

        private void OnNewMessage(CommunicationEntry response)
        {
            _httpChannel.OnResponse?.Invoke(response);
        }

        /// <summary>
        /// Returns once the body has been posted or the attempt has failed; the response is handled
        /// later, asynchronously, in GetResponseCallback.
        /// </summary>
        public void Run(string extension = null)
        {
            string webAddress = "";
            try
            {
                webAddress = _httpChannel.WebAddress + (extension ?? string.Empty);

                var request = (HttpWebRequest)WebRequest.Create(webAddress);
                request.Method = "POST";
                request.ContentType = HttpChannelHelper.ContentTypeFromMessageType(_messageType);
                request.Accept = "application/xml";

                foreach (var headerPair in _headers)
                {
                    // The indexer overwrites any value already set for the same header name.
                    request.Headers[headerPair.Key] = headerPair.Value;
                }

                request.BeginGetRequestStream(GetRequestStreamCallback, request);
                _requestCompleted.WaitOne();
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "HttpEntry.Run() at " + webAddress, e.Message, null);
                // Failures while building or starting the request are reported as
                // ErrorCodes.Unknown responses, and in that case Run does not wait.
                ProcessHttpException(e, ErrorCodes.Unknown);
            }
        }

        private void GetRequestStreamCallback(IAsyncResult asynchronousResult)
        {
            string webAddress = "";
            try
            {
                var request = (HttpWebRequest)asynchronousResult.AsyncState;
                webAddress = request.RequestUri.ToString();

                var postStream = request.EndGetRequestStream(asynchronousResult);

                var command = _entry.Command;
                if (_httpChannel.ConnectionEncryptionProperties != null)
                {
                    var connectionProperties = _httpChannel.ConnectionEncryptionProperties();
                    // The command is encrypted only when the entry has a connection ID and the
                    // server supports command encryption. In addition, encryption must be required
                    // for all commands or this command's kind must be on the per-kind list.
                    if (!string.IsNullOrEmpty(_entry.ConnectionId) && connectionProperties.ServerSupportsCommandEncryption && (connectionProperties.RequireCommandEncryption || (!connectionProperties.RequireCommandEncryption && connectionProperties.CommandEncryptionList.Contains(command.GetCommandKind()))))
                    {
                        var serializer = new XmlSerializer(typeof(Command));

                        var sw = new EncodedStringWriter(System.Text.Encoding.UTF8);
                        var xw = XmlWriter.Create(sw);
                        // The command is first serialized to UTF-8 XML, so it is that text that
                        // gets encrypted.
                        serializer.Serialize(xw, command);

                        // Encrypt
                        _entry.Command = null;
                        // With Command cleared just above, the serialized entry carries only the
                        // encrypted text.
                        _entry.EncryptedCommand = _httpChannel.EncryptionGetter?.Invoke().Encrypt(sw.GetStringBuilder().ToString());
                    }
                }

                var contentType = HttpChannelHelper.ContentTypeFromMessageType(_messageType);
                var commandSerializer = MessageSerializerFactory.CreateSerializer<CommunicationEntry>(contentType);
                // The body is serialized with the same content type as the header, so the server
                // parses it in the declared format.
                commandSerializer.Serialize(_entry, postStream);

                // BytesEoc after the serialized entry marks the end of the command in the body.
                postStream.Write(HttpChannel.BytesEoc, 0, HttpChannel.BytesEoc.Length);
                // The request stream has to be closed before the response is requested.
                postStream.Dispose();

                request.BeginGetResponse(GetResponseCallback, request);
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "HttpEntry.GetRequestStreamCallback() at " + webAddress, e.Message, null);
                ProcessHttpException(e, ErrorCodes.Unknown);
            }

            // Release the WaitHandle
            _requestCompleted.Set();
        }

        private void GetResponseCallback(IAsyncResult asynchronousResult)
        {
            string webAddress = "";
            try
            {
                var request = (HttpWebRequest)asynchronousResult.AsyncState;

                // End the operation
                webAddress = request.RequestUri.ToString();
                // The whole body is first copied into memory, so the ByteBuffer can be sized to
                // its exact length.
                using (var response = (HttpWebResponse)request.EndGetResponse(asynchronousResult))
                {
                    ByteBuffer buffer = null;
                    using (var tempStream = new MemoryStream())
                    {
                        using (Stream responseStream = response.GetResponseStream())
                        {
                            responseStream.CopyTo(tempStream);
                        }

                        buffer = new ByteBuffer((int)tempStream.Length);
                        tempStream.Seek(0, SeekOrigin.Begin);
                        var read = 0;
                        // Each read fills the buffer from its end into its remaining space, and
                        // each chunk is passed to the separator with false. After the last read
                        // the separator is called once more with true.
                        while ((read = tempStream.Read(buffer.data, buffer.end, buffer.rest)) != 0)
                        {
                            buffer.lenWritten += read;
                            // commSeparator will notify user about message by raising event from ParseAndProcessBuffer method while ProcessBuffer is executed (we also process buffer here)
                            _commSeparator.ProcessBuffer(buffer, false);
                        }

                        _commSeparator.ProcessBuffer(buffer, true);
                    }
                }

                // A reply that produced no message, such as an empty body, is reported as a
                // ParserError response.
                if (_commSeparator.MessagesCount == 0)
                {
                    ProcessHttpException(new Exception("Incorrect server response"), ErrorCodes.ParserError);
                }
            }
            catch (Exception e)
            {
                Logger.Instance.Log(LogContent.Error, "HttpEntry.GetResponseCallback() at " + webAddress, e.Message, null);
                // Any failure while receiving or parsing the reply is reported as
                // ChannelNotAvailable.
                ProcessHttpException(e, ErrorCodes.ChannelNotAvailable);
            }
        }

        private void CheckBufferSize(ByteBuffer buffer)
        {
            if (buffer.rest == 0)
            {
                // The buffer is full, so we should expand the buffer's size
                int bufferSize = buffer.size;
                if (bufferSize >= MaximalBufferSize)
                    throw new Exception("Extreamly large server response - not supported by the SDK");

                bufferSize *= 5;

                buffer.Resize(bufferSize);
            }
        }

        /// <summary>
        /// Turns any failure into a normal ResultError response for the same command number and kind,
        /// so callers see errors on the response path.
        /// </summary>
        private void ProcessHttpException(Exception exception, ErrorCodes errorCode)
        {
            var response = new CommunicationEntry();
            // Falls back to the command captured at construction when encryption has cleared
            // _entry.Command.
            var command = _entry.Command ?? _command;
            var errorCommand = new Command { CommandNumber = command.CommandNumber };
            errorCommand.SetCommandKind(command.GetCommandKind());
            errorCommand.SetCommandType(Command.CommandTypes.Response);
            errorCommand.SetCommandResult(Command.CommandResultTypes.ResultError);
            errorCommand.SetErrorCode(errorCode);
            errorCommand.ErrorString = exception.Message;
            response.Command = errorCommand;

            OnNewMessage(response);
        }
    }

    /// <summary>
    /// Class HttpChannel is used for sending commands/messages to Management Server via HTTP protocol
    /// </summary>
    public class HttpChannel : IChannel, IHttpChannel
    {
        private readonly string _ipAddress;
        private readonly uint _port;
        private readonly string _extension;
        private readonly string _webAddress;
        private readonly ByteBuffer _buffer;

        public virtual string Protocol { get { return "http://"; } }

        private readonly XmlSerializer _serializer = new XmlSerializer(typeof(CommunicationEntry));
        public static readonly byte[] BytesEoc = new byte[] { 0x0D, 0x0A, 0x0D, 0x0A };

        public HttpChannel(string ipAddress, uint port, string extension, Func<DHEncryption> encryptionGetter)
        {
            _ipAddress = ipAddress;
            _port = port;
            _extension = extension;
            EncryptionGetter = encryptionGetter;
            _webAddress = Protocol + ipAddress + ":" + port + "/" + extension + "/";

            _buffer = new ByteBuffer(HttpEntry.MinimalBufferSize);
        }

        public void SendCommandEntry(CommunicationEntry entry, string address)
        {
            // Each command gets its own HttpEntry with the headers and message type current at
            // this call, and the call blocks until the request body has been posted.
            var httpEntry = new HttpEntry(this, entry, Headers, GetMesageTypeFunc());
            httpEntry.Run(address);
        }

        public Connection.OnReceivedResponse OnResponse { get; set; }
        /// <summary>
        /// A delegate that is invoked each time a command is sent, so the properties in effect at
        /// send time decide encryption.
        /// </summary>
        public Connection.ConnectionEncryptionProperties ConnectionEncryptionProperties { get; set; }
        public bool IsSynchronized { get { return true; } }
        public string WebAddress { get { return _webAddress; } }
        public ByteBuffer Buffer { get { return _buffer; } }
        public Func<DHEncryption> EncryptionGetter { get; }
        public XmlSerializer Serializer { get { return _serializer; } }
        public IReadOnlyDictionary<string, string> Headers { get; set; }
        public Func<MessageTypes> GetMesageTypeFunc { get; set; }
    }

    /// <summary>
    /// Class HttpSecureChannel is used for sending commands/messages to Management Server via HTTPS protocol
    /// </summary>
    public class HttpSecureChannel : HttpChannel
    {
        public override string Protocol { get { return "https://"; } }

        public HttpSecureChannel(string ipAddress, uint port, string extension, Func<DHEncryption> encryptionGetter) : base(ipAddress, port, extension, encryptionGetter) { }
    }

    /// <summary>
    /// Helper class for creating content type header items
    /// </summary>
    public static class HttpChannelHelper
    {
        /// <summary>
        /// Method creates content type header value from message type
        /// </summary>
        /// <param name="messageType"></param>
        /// <returns></returns>
        public static String ContentTypeFromMessageType(MessageTypes messageType)
        {
            // Any message type other than Json maps to text/xml.
            return messageType == MessageTypes.Json ? @"text/json" : @"text/xml";
        }
    }
}
